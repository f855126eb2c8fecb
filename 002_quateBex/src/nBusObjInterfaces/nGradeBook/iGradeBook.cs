/*
 * Contract for one student's gradebook entry on an assignment: the points earned, the grade
 * value and scale, the comment and the attendance, exempt, incomplete, late and missing flags.
 */
namespace quateBex.nBusObjInterfaces.nGradeBook
{
    public interface iGradeBook : IBaseObj
    {
        int AssignmentId { get; set; }
        int StudentUserId { get; set; }
        int ValueId { get; set; }
        decimal PointsEarned { get; set; }
        string Comment { get; set; }
        bool AttendanceRequired { get; set; }
        bool Exempt { get; set; }
        bool Incomplete { get; set; }
        bool Late { get; set; }
        string AA { get; set; }
        string AD { get; set; }
        string DisplayName { get; set; }
        int ScaleId { get; set; }
        int DaysLate { get; set; }
        bool Missing { get; set; }
    }
}
