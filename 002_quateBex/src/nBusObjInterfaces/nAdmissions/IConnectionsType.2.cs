/*
 * A connection type with an id, a description and a sort order.
 */
using quateBex.nBusObjInterfaces;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface IConnectionsType : IBaseObj
  {
    int ConnectionsTypeId { get; set; }
    string Desc { get; set; }
    int SortOrder { get; set; }
  }
}
