/*
 * Defines one step of a checklist, with a sort order, an optional prerequisite step, an optional
 * status change and new status, and required and deleted flags.
 */
namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
  public interface IAdmChecklistStep : IBaseObj
  {
    int? ChecklistStepId { get; set; }
    int ChecklistId { get; set; }
    string ChecklistStepDesc { get; set; }
    int? SortOrder { get; set; }
    int? PreRequisiteStep { get; set; }
    int? StatusChange { get; set; }
    int? NewStatusTypeId { get; set; }
    bool Required { get; set; }
    bool Deleted { get; set; }
    int? AdmProcessStepPreRequisiteStepId { get; set; }
  }
}
