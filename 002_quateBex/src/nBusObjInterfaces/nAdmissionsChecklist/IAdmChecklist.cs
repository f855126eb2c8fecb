/*
 * Defines an admissions checklist with a name and sort order, inactive and lock indicators held as
 * ints, and an optional process id.
 */
namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
  public interface IAdmChecklist : IBaseObj
  {
    int? ChecklistId { get; set; }
    string Name { get; set; }
    int? SortOrder { get; set; }
    int InactiveInd { get; set; }
    int LockInd { get; set; }
    int? AdmProcessId { get; set; }
  }
}
