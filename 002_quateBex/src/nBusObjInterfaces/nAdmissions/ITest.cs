/*
 * Lookup entry for an admissions test, with a name and a sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface ITest : IBaseObj
  {
    int TestId { get; set; }
    string TestName { get; set; }
    int SortOrder { get; set; }
  }
}
