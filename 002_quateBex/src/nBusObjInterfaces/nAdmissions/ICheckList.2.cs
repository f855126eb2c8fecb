/*
 * A named admissions check list identified by an integer CheckListId.
 */
using quateBex.nBusObjInterfaces;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface ICheckList : IBaseObj
  {
    int CheckListId { get; set; }
    string Name { get; set; }
  }
}
