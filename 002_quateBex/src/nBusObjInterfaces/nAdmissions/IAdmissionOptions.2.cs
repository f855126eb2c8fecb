/*
 * School-level admission settings: begin month, a nullable staff visibility flag, and progress and
 * decision texts.
 */
using quateBex.nBusObjInterfaces;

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
