/*
 * A grade level record with snake_case names; grade_id is nullable, the others are not.
 */
namespace quateBex.nBusObjInterfaces.nSchoolInfo
{
    public interface IGradeLevel : IBaseObj
    {
        int? grade_id { get; set; }
        int grade_level { get; set; }
        string grade_name { get; set; }
    }
}
