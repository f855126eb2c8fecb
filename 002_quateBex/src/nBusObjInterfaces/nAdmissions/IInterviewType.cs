/*
 * Contract for an interview type lookup entry: id, name and sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IInterviewType : IBaseObj
    {
        int InterviewTypeId { get; set; }
        string InterviewTypeName { get; set; }
        int SortOrder { get; set; }
    }

}
