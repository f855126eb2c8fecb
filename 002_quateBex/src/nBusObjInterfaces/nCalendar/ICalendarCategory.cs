/*
 * Holds a calendar category's id, name, description, sort position and two flags, AddInd and
 * SortInd.
 */

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarCategory : IBaseObj
    {
        int CategoryId { get; set; }
        string CategoryName { get; set; }
        int SortOrder { get; set; }
        bool AddInd { get; set; }
        bool SortInd { get; set; }
        string CategoryDesc { get; set; }
    }
}
