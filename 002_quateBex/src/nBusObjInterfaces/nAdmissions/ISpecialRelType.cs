/*
 * Lookup entry for a special relationship type, with a description and a sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface ISpecialRelType : IBaseObj
  {
    int? SpecialRelId { get; set; }
    string SpecRelDesc { get; set; }
    int SortOrder { get; set; }
  }
}
