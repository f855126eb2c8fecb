/*
 * Contract for admissions settings: a beginning month number, a nullable staff-visibility flag and
 * two candidate text strings.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IAdmissionOptions : IBaseObj
    {
        int BeginMonth { get; set; }
        bool? ViewOtherStaffInd { get; set; }
        
        string CandidateProgressText { get; set; }
        string CandidateDecisionText { get; set; }

    }

}
