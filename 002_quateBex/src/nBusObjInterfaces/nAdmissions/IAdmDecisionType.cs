/*
 * Contract for an admission decision lookup entry. It holds a name, a sort order and flags for
 * showing the decline-reason and declined-school fields.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IAdmDecisionType : IBaseObj
    {
        int AdmDecisionTypeId { get; set; } 
        string AdmDecisionTypeName { get; set; } 
        int SortOrder { get; set; } 
        bool DisplayDeclineReason { get; set; }     
        bool DisplayDeclineSchool { get; set; }

    }

}
