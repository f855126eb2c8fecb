/*
 * A student's graduation year and grade level, all held as strings.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IStudentInfo
    {
        string GradYear { get; set; }
        string GradeLevel { get; set; }
        string GradeLevelDescription { get; set; }
    }
}
