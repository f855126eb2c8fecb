/*
 * Lookup entry for a checklist status, with a name, sort order and lock indicator.
 */
namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
  public interface IAdmChecklistStatus : IBaseObj
  {
    int? StatusTypeId { get; set; }
    string Name { get; set; }
    int? SortOrder { get; set; }
    int LockInd { get; set; }
  }
}
