/*
 * Lookup entry for a checklist item category, with a name, sort order, lock indicator and Cid.
 */
namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
  public interface IAdmChecklistItemCategory : IBaseObj
  {
    int? ChecklistItemCategoryId { get; set; }
    string Name { get; set; }
    int? SortOrder { get; set; }
    int LockInd { get; set; }
    string Cid { get; set; }
  }
}
