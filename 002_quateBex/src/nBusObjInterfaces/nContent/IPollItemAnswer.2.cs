
namespace quateBex.nBusObjInterfaces.nContent
{
    /// <summary>
    /// Answer to an item in the survey ( specifically to a Poll/Survey item)
    /// </summary>
    public interface IPollItemAnswer
    {
        /// <summary>
        /// Gets/sets Poll Item Id
        /// </summary>
        int PollId { get; set; }

        /// <summary>
        /// Gets/sets answer number. Count determines the number of answers.
        /// </summary>
        int AnswerNbr { get; set; }

        /// <summary>
        /// Gets/sets answer pie color in Hexadecimal
        /// </summary>
        string AnswerColor { get; set; }

        /// <summary>
        /// Gets/sets the number of people who responded (select) the answer.
        /// </summary>
        int Responses { get; set; }

        /// <summary>
        /// Gets/sets the number of people who took the survey.
        /// </summary>
        int TotalVotes { get; set; }
    }
}
