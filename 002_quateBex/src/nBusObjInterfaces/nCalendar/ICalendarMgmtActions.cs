/*
 * Set of flags for calendar actions: iCal use and adding events, games, practices, discussions,
 * assignments and assessments.
 */

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarMgmtActions : IBaseObj
    {
        bool allowICal { get; set; }
        bool addEvent { get; set; }
        bool addGame { get; set; }
        bool addPractice { get; set; }
        bool addDiscussion { get; set; }
        bool addAssignment { get; set; }
        bool addAssessment { get; set; }
    }
}
