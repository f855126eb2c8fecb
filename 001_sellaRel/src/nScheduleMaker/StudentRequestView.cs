/*
 * Reads the fulfilled requests for one offering and duration into a course header that holds a
 * list of students, each with their own requests. The first table of the DataSet is read three
 * times: once for the header, once for the students and once for the requests.
 */
namespace sellaRel.nScheduleMaker
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;
    using System.Runtime.Serialization;

    using clEnum;
    using quateBex;

    public class CourseStudentRequest : BaseObj
    {
        #region Constructor
        public CourseStudentRequest() { }
        #endregion
        #region Methods

        public static CourseStudentRequest FulfilledRequestByBlock(int schoolId, int offeringId, int durationId)
        {
            using (DataSet ds = DbProviderFactory.GetDbProvider(schoolId).ScheduleMakerFulfilledRequestByBlock(offeringId, durationId))
            {
                // The course header is filled from the first table, whose rows repeat the course
                // fields.
                var block = cCBO.FillType<CourseStudentRequest>(ds.Tables[0].CreateDataReader());

                // The table holds one row per request, so the rows are grouped by UserId and only
                // the first row of each group is kept as that student.
                block.StudentRequestList = new List<StudentRequest>(cCBO.FillList<StudentRequest>(ds.Tables[0].CreateDataReader())
                    .GroupBy(x => x.UserId)
                    .Select(x => x.First()));

                var reqs = cCBO.FillList<FulfilledRequest>(ds.Tables[0].CreateDataReader());

                foreach (StudentRequest student in block.StudentRequestList)
                {
                    // Each student gets the requests whose UserId matches. A student with several
                    // rows gets all of them.
                    student.RequestList = new List<FulfilledRequest>(reqs.Where(x => x.UserId == student.UserId));
                }

                return block;
            }
        }

        #endregion
        #region Properties
        [DataMember]
        [DALColumn("course_title")]
        public string CourseTitle { get; set; }

        [DataMember]
        public List<StudentRequest> StudentRequestList { get; set; }

        #endregion
    }

    /// <summary>
    /// One student in the result of FulfilledRequestByBlock. RequestList is filled afterwards
    /// rather than from a column.
    /// </summary>
    public class StudentRequest
    {
        #region Properties

        [DataMember]
        [DALColumn("student_user_id")]
        public int UserId { get; set; }

        [DataMember]
        [DALColumn("student_name")]
        public string UserName { get; set; }

        [DataMember]
        [DALColumn("thumb_filename")]
        public string ThumbFilename { get; set; }

        [DataMember]
        [DALColumn("num_unfulfilled")]
        public int NumUnfulfilled { get; set; }

        [DataMember]
        [DALColumn("unfulfilled_course_list")]
        public string UnfulfilledCourseList { get; set; }

        [DataMember]
        public List<FulfilledRequest> RequestList { get; set; }

        #endregion
    }
}
