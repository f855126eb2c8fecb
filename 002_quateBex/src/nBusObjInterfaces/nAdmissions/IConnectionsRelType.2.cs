/*
 * A connection relationship type with a nullable id, a description and a sort order.
 */
using quateBex.nBusObjInterfaces;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface IConnectionsRelType : IBaseObj
  {
    int? ConnectionsRelTypeId { get; set; }
    string ConnRelDesc { get; set; }
    int SortOrder { get; set; }
  }
}
