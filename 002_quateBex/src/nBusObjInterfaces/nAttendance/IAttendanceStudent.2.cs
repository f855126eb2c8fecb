using System;

namespace quateBex.nBusObjInterfaces.nAttendance
{
    public interface IAttendanceStudent : IBaseObj
    {
        int AbsenceId { get; set; }
        int SectionId { get; set; }
        int StudentUserId { get; set; }
        DateTime CalendarDate { get; set; }
        int ExcuseTypeId { get; set; }
        string Comment { get; set; }
        bool AttendanceType { get; set; }
        string SchoolYearLabel { get; set; }
        DateTime StartDate { get; set; }
        DateTime? EndDate { get; set; }
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
        string StudentListXml { get; set; }
        int UserId { get; set; }
    }
}
