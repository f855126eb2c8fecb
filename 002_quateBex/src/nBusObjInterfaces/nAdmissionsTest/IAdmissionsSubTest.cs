/*
 * Lookup entry for an admissions sub-test, with a description and an optional sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissionsTest
{
  public interface IAdmissionsSubTest : IBaseObj
  {
    int SubTestId { get; set; }
    int? SortOrder { get; set; }
    string Description { get; set; }
  }
}
