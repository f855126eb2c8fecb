/*
 * Reads a student's course enrollments through the school's enrollment provider and shapes them
 * for display. EnrollmentList reads one result set twice, once as course rows and once as
 * department rows. It keeps one entry per department and attaches to it that department's courses
 * that have a section. StudentEnrollmentList returns the mapped rows unchanged, and
 * DropEnrollments passes its arguments to the groups provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;
using sellaRel.nBase;
using sellaRel.nEnum;
using sellaRel.nTools;
using sellaRel.nUtilities;
using sellaRel.nConn;
using System.Resources;

namespace sellaRel.nEnrollment
{
    [DataContract]
    public class StudentDepartmentEnrollment : BaseObj
    {
        [DataMember, DALColumn("department_id")]
        public int DepartmentId { get; set; }
        [DataMember, DALColumn("department")]
        public string Department { get; set; }
        [DataMember]
        public List<StudentEnrollment> CourseList { get; set; }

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

    /// <summary>
    /// One course enrollment row, with each property filled from the provider column named in its
    /// DALColumn attribute.
    /// </summary>
    [DataContract]
    public class StudentEnrollment : BaseObj
    {

        [DataMember, DALColumn("school_year_label")]
        public string SchoolYearLabel { get; set; }
        [DataMember, DALColumn("student_user_id")]
        public int StudentUserId { get; set; }
        [DataMember, DALColumn("offering_type")]
        public int OfferingType { get; set; }
        [DataMember, DALColumn("offering_id")]
        public int OfferingId { get; set; }
        [DataMember, DALColumn("level_num")]
        public int LevelNum { get; set; }
        [DataMember, DALColumn("level_description")]
        public string LevelDescription { get; set; }
        [DataMember, DALColumn("duration_id")]
        public int DurationId { get; set; }
        [DataMember, DALColumn("duration_description")]
        public string DurationDescription { get; set; }
        [DataMember, DALColumn("duration_begin_date")]
        public DateTime DurationBegin { get; set; }
        [DataMember, DALColumn("duration_end_date")]
        public DateTime DurationEnd { get; set; }
        [DataMember, DALColumn("department_id")]
        public int DepartmentId { get; set; } 
        [DataMember, DALColumn("section_id")]
        public int SectionId { get; set; }
        [DataMember, DALColumn("course_title")]
        public string CourseTitle { get; set; }
        [DataMember, DALColumn("block_id")]
        public int BlockId { get; set; }
        [DataMember, DALColumn("teacher_name")]
        public string TeacherName { get; set; }
        [DataMember, DALColumn("building_name")]
        public string BuildingName { get; set; }
        [DataMember, DALColumn("room_number")]
        public string RoomNumber { get; set; }
        [DataMember, DALColumn("course_length")]
        public int CourseLength { get; set; }
        [DataMember, DALColumn("num_students")]
        public int NumStudents { get; set; }
        [DataMember, DALColumn("previously_taken")]
        public bool PreviouslyTaken { get; set; }

        /// <summary>
        /// Returns the provider's rows for one school year label and student, mapped one to one
        /// with no grouping or filtering.
        /// </summary>
        public static List<StudentEnrollment> StudentEnrollmentList(int schoolId, int loggedInUserId, string schoolYearLabel, int studentId)
        {
            IDbDataProviderForEnrollment d = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForEnrollment;
            return cCBO.FillList<StudentEnrollment>(d.StudentEnrollmentList(schoolYearLabel, studentId));
        }

        /// <summary>
        /// Uses the groups provider, not the enrollment provider. Note that the provider takes
        /// offeringId before sectionId, the reverse of this method's parameter order, so keep that
        /// order when editing the call.
        /// </summary>
        public static void DropEnrollments(int schoolId, int studentId, int durationId, int sectionId, int offeringId, DateTime? dropDate, bool changedSections, bool scheduleError, string comment, int loggedInUserId)
        {
            IDbDataProviderForGroups d = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForGroups;
            d.EnrollmentDrop(studentId, durationId, offeringId, sectionId, dropDate, changedSections, scheduleError, comment, loggedInUserId);
        }

    }

}
