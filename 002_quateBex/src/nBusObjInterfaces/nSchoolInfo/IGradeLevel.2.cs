/*
 * Grade level record on IBaseObj, where grade_id is nullable but the level number is not.
 */
namespace quateBex.nBusObjInterfaces.nSchoolInfo {
    public interface IGradeLevel : IBaseObj {
        //GRADE ID
        int? grade_id { get; set; }
        //GRADE_LEVEL
        int grade_level { get; set; }
        //GRADE_NAME
        string grade_name { get; set; }
    }
}
