/*
 * Links a filter id to one role, given by id and description.
 */

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarMgmtFilterAccess : IBaseObj
    {
        int FilterId { get; set; }
        string RoleDesc { get; set; }
        int RoleId { get; set; }
    }
}
