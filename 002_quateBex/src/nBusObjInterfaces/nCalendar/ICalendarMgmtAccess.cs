/*
 * Pairs a persona and a role, each by id and description, with a sort order and a selected flag.
 */

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarMgmtAccess : IBaseObj
    {
        string PersonaDesc { get; set; }
        int PersonaId { get; set; }
        string RoleDesc { get; set; }
        int RoleId { get; set; }
        int SortOrder { get; set; }
        bool SelectedInd { get; set; }
    }
}
