
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IPollItem : IBaseObj
    {
        /// <summary>
        /// Poll/Survey Item Id
        /// </summary>
        int PollId { get; set; }

        /// <summary>
        /// Question of the Poll/Survey
        /// </summary>
        string Question { get; set; }

        /// <summary>
        /// Number of answers available for the Poll/Survey
        /// </summary>
        int AnswerNumber { get; set; }

        /// <summary>
        /// To inform if someone already submitted ( already took this Poll/survey)
        /// </summary>
        bool Submitted { get; set; }
    }
}
