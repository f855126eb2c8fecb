/*
 * Defines an admissions test with a description, a sort order, an int in-use value and an XML list
 * string.
 */
namespace quateBex.nBusObjInterfaces.nAdmissionsTest
{
  public interface IAdmissionsTest : IBaseObj
  {
    int? AdmissionsTestId { get; set; }
    string Description { get; set; }
    int SortOrder { get; set; }
    int InUse { get; set; }
    string XMLList { get; set; }
  }
}
