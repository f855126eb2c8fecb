/*
 * Describes a department: description, academic flag, greeting, optional sort order, inactive and
 * publish flags, a schedule weight, and a read-only XML level list.
 */
namespace quateBex.nBusObjInterfaces.nSchool
{
    public interface IDepartment : IBaseObj
    {
        int DepartmentId { get; set; }
        string ShortDescription { get; set; }
        bool AcademicInd { get; set; }
        string Greeting { get; set; }
        int? SortOrder { get; set; }
        bool Inactive { get; set; }
        bool PublishInd { get; set; }
        string LevelListXml { get;  }
        int ScheduleWeight { get; set; }
    }
}
