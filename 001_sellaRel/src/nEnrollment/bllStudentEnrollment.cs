using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using System.Resources;

namespace sellaRel.nEnrollment
{
    using quateBex;
    using quateBex.nDalInterfaces;
    using System.Runtime.Serialization;
    using clEnum;

    public class StudentDepartmentEnrollment : BaseObj
    {
        int _departmentId;
        string _department;
        List<StudentEnrollment> _courseList;

        [DataMemberAttribute]
        [DALColumn("department_id")]
        public int DepartmentId { get => _departmentId; set => _departmentId = value; }
        [DALColumn("department")]
        [DataMemberAttribute]
        public string Department { get => _department; set => _department = value; }
        [DataMemberAttribute]
        public List<StudentEnrollment> CourseList { get => _courseList; set => _courseList = value; }


        public static List<StudentDepartmentEnrollment> EnrollmentList(int schoolId, int loggedInUserId, int durationId, int studentId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StudentDepartmentEnrollment.EnrollmentList", cEnum.ActionType.BLSelect);
            List<StudentDepartmentEnrollment> enrolled = new List<StudentDepartmentEnrollment>();
            using (DataSet ds = ((IDbDataProviderForEnrollment)DbProviderFactory.GetDbProvider(schoolId)).EnrollmentList(durationId, studentId))
            {
                List<StudentEnrollment> courses = cCBO.FillList<StudentEnrollment>(ds.CreateDataReader());

                foreach(StudentDepartmentEnrollment enrollment in cCBO.FillList<StudentDepartmentEnrollment>(ds.CreateDataReader())
                                                                        .GroupBy(x => x.DepartmentId).Select(x => x.First()))
                {
                    enrollment.CourseList = new List<StudentEnrollment>(courses.Where(x => x.SectionId > 0 && enrollment.DepartmentId == x.DepartmentId));
                    enrolled.Add(enrollment);
                }
            }
            return enrolled;
        }


        // Members that only Enrollment.cs had (that copy stays out of the build).
        /// <summary>
        /// Builds the department view of a student's enrollments for one duration. requestedInd is
        /// passed through to the provider unchanged.
        /// </summary>
        public static System.Collections.Generic.List<StudentDepartmentEnrollment> EnrollmentList(int schoolId, int loggedInUserId, int durationId, int studentId, bool requestedInd)
        {
            List<StudentDepartmentEnrollment> deptList = new List<StudentDepartmentEnrollment>();
            IDbDataProviderForEnrollment d = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForEnrollment;
            // The DataSet is disposed when the using block ends, so both readers over it must be
            // created and fully read inside the block.
            using (System.Data.DataSet data = d.EnrollmentList(durationId, studentId, requestedInd))
            {
                // Each CreateDataReader call gives a fresh reader over the same tables, so the
                // same rows are mapped twice: as StudentEnrollment here, and as
                // StudentDepartmentEnrollment in the loop below. In the loop the department rows
                // are grouped by DepartmentId and only the first row of each group is kept, so
                // department name and id come from that first row. For example, rows for
                // departments 3, 3 and 5 give two departments, 3 and 5.
                List<StudentEnrollment> allCoursesOffered = cCBO.FillList<StudentEnrollment>(data.CreateDataReader());
                //create a list of departments:
                foreach (StudentDepartmentEnrollment dept in (from x in cCBO.FillList<StudentDepartmentEnrollment>(data.CreateDataReader())
                                                              group x by x.DepartmentId into groupedDepartment
                                                              select groupedDepartment.FirstOrDefault()))
                {
                    //for each department, create a list of enrollment courses within that department
                    dept.CourseList = new List<StudentEnrollment>(from x in allCoursesOffered where (x.SectionId > 0 && dept.DepartmentId == x.DepartmentId) select x);
                    // A department is added even when none of its rows has SectionId greater than
                    // zero. In that case its CourseList is empty rather than null.
                    deptList.Add(dept);
                }
            }
            // Enumerable.GroupBy yields groups in the order their keys first appear, so
            // departments keep the order of the provider's rows.
            return deptList;
        }
    }

    public class StudentEnrollment : BaseObj
    {
        string _schoolYearLabel;
        int _studentUserId;
        int _offeringType;
        int _offeringId;
        int _levelNum;
        string _levelDescription;
        int _durationId;
        string _durationDescription;
        DateTime _durationBegin;
        DateTime _durationEnd;
        int _departmentId;
        int _sectionId;
        string _courseTitle;
        int _blockId;
        string _teacherName;
        string _building;
        string _roomNumber;
        int _courseLength;
        int _numStudents;
        bool _previouslyTaken;

        [DataMemberAttribute]
        [DALColumn("school_year_label")]
        public string SchoolYearLabel { get => _schoolYearLabel; set => _schoolYearLabel = value; }
        [DALColumn("student_user_id")]
        [DataMemberAttribute]
        public int StudentUserId { get => _studentUserId; set => _studentUserId = value; }
        [DALColumn("offering_type")]
        public int OfferingType { get => _offeringType; set => _offeringType = value; }
        [DALColumn("offering_id")]
        public int OfferingId { get => _offeringId; set => _offeringId = value; }
        [DALColumn("level_num")]
        [DataMemberAttribute]
        public int LevelNum { get => _levelNum; set => _levelNum = value; }
        [DALColumn("level_description")]
        [DataMemberAttribute]
        public string LevelDescription { get => _levelDescription; set => _levelDescription = value; }
        [DALColumn("duration_id")]
        [DataMemberAttribute]
        public int DurationId { get => _durationId; set => _durationId = value; }
        [DataMemberAttribute]
        [DALColumn("duration_description")]
        public string DurationDescription { get => _durationDescription; set => _durationDescription = value; }
        [DataMemberAttribute]
        [DALColumn("duration_begin_date")]
        public DateTime DurationBegin { get => _durationBegin; set => _durationBegin = value; }
        [DataMemberAttribute]
        [DALColumn("duration_end_date")]
        public DateTime DurationEnd { get => _durationEnd; set => _durationEnd = value; }
        [DALColumn("department_id")]
        [DataMemberAttribute]
        public int DepartmentId { get => _departmentId; set => _departmentId = value; }
        [DALColumn("section_id")]
        [DataMemberAttribute]
        public int SectionId { get => _sectionId; set => _sectionId = value; }
        [DALColumn("course_title")]
        [DataMemberAttribute]
        public string CourseTitle { get => _courseTitle; set => _courseTitle = value; }
        [DataMemberAttribute]
        [DALColumn("block_id")]
        public int BlockId { get => _blockId; set => _blockId = value; }
        [DALColumn("teacher_name")]
        [DataMemberAttribute]
        public string TeacherName { get => _teacherName; set => _teacherName = value; }
        [DataMemberAttribute]
        [DALColumn("building_name")]
        public string BuildingName { get => _building; set => _building = value; }
        [DataMemberAttribute]
        [DALColumn("room_number")]
        public string RoomNumber { get => _roomNumber; set => _roomNumber = value; }
        [DALColumn("course_length")]
        [DataMemberAttribute]
        public int CourseLength { get => _courseLength; set => _courseLength = value; }
        [DataMemberAttribute]
        [DALColumn("num_students")]
        public int NumStudents { get => _numStudents; set => _numStudents = value; }
        [DataMemberAttribute]
        [DALColumn("previously_taken")]
        public bool PreviouslyTaken { get => _previouslyTaken; set => _previouslyTaken = value; }

        public static List<StudentEnrollment> StudentEnrollmentList(int schoolId, int loggedInUserId, string schoolYearLabel, int studentId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StudentEnrollment.StudentEnrollmentList", cEnum.ActionType.BLSelect);
            return cCBO.FillList<StudentEnrollment>(((IDbDataProviderForEnrollment)DbProviderFactory.GetDbProvider(schoolId)).StudentEnrollmentList(schoolYearLabel, studentId));
        }

        public static void DropEnrollments(int schoolId, int studentId, int durationId, int sectionId, int offeringId, DateTime? dropDate, bool changedSections, bool scheduleError, string comment, int loggedInUserId) {
            ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).EnrollmentDrop(studentId, durationId, offeringId, sectionId, dropDate, changedSections, scheduleError, comment, loggedInUserId);
        }
    }
}
