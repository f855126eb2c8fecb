/*
 * A named event type with an id and a sort order.
 */
using quateBex.nBusObjInterfaces;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface IEventType : IBaseObj
  {
    int EventTypeId { get; set; }
    string EventTypeName { get; set; }
    int SortOrder { get; set; }
  }
}
