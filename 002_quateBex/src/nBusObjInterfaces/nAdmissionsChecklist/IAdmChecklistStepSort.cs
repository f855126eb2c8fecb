/*
 * Carries a checklist's step order as read-only XML, together with candidate apply options.
 */
namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
  public interface IAdmChecklistStepSort : IBaseObj
  {
    IAdmChecklistCandidateApply CandidateApplyOptions { get; set; }
    int? ChecklistId { get; }
    string SortXml { get; }
  }
}
