using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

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
