/*
 * Contract for an event type lookup entry: id, name and sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IEventType : IBaseObj
    {
        int EventTypeId { get; set; }
        string EventTypeName { get; set; }
        int SortOrder { get; set; }

    }

}
