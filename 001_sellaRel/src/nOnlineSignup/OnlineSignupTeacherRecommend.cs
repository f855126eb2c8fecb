/*
 * Loads teacher course recommendations for sign-up, either as a flat list of offerings or grouped
 * per student. Both loaders go through the school's IDbDataProviderForOnlineSignup provider and
 * cCBO. The grouped loader reads one DataSet several times: first to build one
 * OnlineSignupTeacherRecommendStudent per student, then to attach that student's distinct
 * offerings as TeacherRecommendList.
 */
using quateBex;
using quateBex.nDalInterfaces;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace sellaRel.nOnlineSignup
{
    [DataContract]
    public class OnlineSignupTeacherRecommend : BaseObj
    {
        #region Columns

        [DALColumn("student_user_id")]
        [DataMember]
        public int StudentUserId { get; set; }

        [DALColumn("offering_id")]
        [DataMember]
        public int? OfferingId { get; set; }

        [DALColumn("course_title")]
        [DataMember]
        public string CourseTitle { get; set; }

        /// <summary>
        /// The lead_section_id for the offering
        /// </summary>
        [DALColumn("lead_section_id")]
        [DataMember]
        public int? LeadSectionId { get; set; }


        [DALColumn("recommended_by")]
        [DataMember]
        public string RecommendedBy { get; set; }

        [DALColumn("denied_by")]
        [DataMember]
        public string DeniedBy { get; set; }

        [DALColumn("requested_by")]
        [DataMember]
        public string RequestedBy { get; set; }

        [DALColumn("required_by")]
        [DataMember]
        public string RequiredBy { get; set; }

        [DALColumn("approved_by")]
        [DataMember]
        public string ApprovedBy { get; set; }

        [DALColumn("enrolled")]
        [DataMember]
        public string Enrolled { get; set; }

        #endregion

        /// <summary>
        /// Recommended courses are fetched by duration and optional lead section only; the student
        /// id never reaches the query.
        /// </summary>
        public static List<OnlineSignupTeacherRecommend> OnlineSignupRecommendCoursesList(int schoolId, int durationId, int? leadSectionId, int? studentUserId)
        {
            List<OnlineSignupTeacherRecommend> retVal;
            using (var reader = ((IDbDataProviderForOnlineSignup)DbProviderFactory.GetDbProvider(schoolId)).OnlineSignupRecommendCoursesList(durationId, leadSectionId))
            {
                retVal = cCBO.FillList<OnlineSignupTeacherRecommend>(reader);
                // When a student id is given, it is stamped onto every row, overwriting the
                // student_user_id the reader supplied. With null, the mapped values are kept.
                if (studentUserId != null)
                {
                    retVal.ForEach(r =>
                                       {
                                           r.StudentUserId = (int)studentUserId;
                                       });
                }
            }

            return retVal;
        }

        public static List<OnlineSignupTeacherRecommendStudent> OnlineSignupTeacherRecommendList(int schoolId, int durationId, int leadSectionId, int viewerId)
        {
            var studentList = new List<OnlineSignupTeacherRecommendStudent>();
            using (var studentDs = ((IDbDataProviderForOnlineSignup)DbProviderFactory.GetDbProvider(schoolId)).OnlineSignupTeacherRecommend(durationId, leadSectionId, viewerId))
            {
                var students = cCBO.FillList<OnlineSignupTeacherRecommendStudent>(studentDs.CreateDataReader());
                // Keeps the first row per StudentUserId, so a student with five rows becomes one
                // entry whose name and thumbnail come from that first row.
                var studentGroups = students.GroupBy(x => x.StudentUserId).Select(x => x.First());
                foreach (var student in studentGroups)
                {
                    // Each pass creates a fresh reader over the same DataSet and maps every row
                    // again, because a data reader can only be read forward once.
                    var offerings = cCBO.FillList<OnlineSignupTeacherRecommend>(studentDs.CreateDataReader());
                    // Keeps this student's rows that have an offering and drops repeats by
                    // offering id. For example, rows with offerings 7, 7 and 9 plus one null
                    // become two recommendations, 7 and 9, each taken from the first row seen.
                    student.TeacherRecommendList = new List<OnlineSignupTeacherRecommend>(offerings.Where(x => student.StudentUserId == x.StudentUserId && x.OfferingId.HasValue).GroupBy(x => x.OfferingId).Select(x => x.First()));
                    studentList.Add(student);
                }
            }
            return studentList;
        }
    }
}
