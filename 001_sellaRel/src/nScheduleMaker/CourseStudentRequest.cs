/*
 * Loads, for one course offering and duration, the students who requested the course together with
 * each student's requests, and saves the enrollment or drop of a single request. The provider
 * returns one DataSet whose first table is read three times: for the course title, for the
 * distinct students, and for the request rows. The request rows are then attached to their
 * students by UserId. A FulfilledRequest update sends one member element as XML to the section's
 * save call.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Runtime.Serialization;
using quateBex;

#endregion

namespace sellaRel.nScheduleMaker
{
    [DataContract]
    public class CourseStudentRequest : BaseObj
    {
        [DataMember]
        [DALColumn("course_title")]
        public string CourseTitle { get; set; }

        [DataMember]
        public List<StudentRequest> StudentRequestList { get; set; }

        #region Static Methods
        public static CourseStudentRequest FulfilledRequestByBlock(int schoolId, int offeringId, int durationId)
        {
            CourseStudentRequest courseStudentRequest;

            // create dataset to return students list and fulfilled requests list
            using (DataSet ds = DbProviderFactory.GetDbProvider(schoolId).ScheduleMakerFulfilledRequestByBlock(offeringId, durationId))
            {
                // FillType maps the first table onto the course object, which supplies
                // CourseTitle.
                courseStudentRequest = cCBO.FillType<CourseStudentRequest>(ds.Tables[0].CreateDataReader());
                // Rows repeat for each request, so students are grouped by UserId and the first
                // row of each group is kept. Groups come out in the order each id first appears;
                // for example, rows for users 7, 9, 7 give students 7 and 9.
                courseStudentRequest.StudentRequestList = new List<StudentRequest>(from x in cCBO.FillList<StudentRequest>(ds.Tables[0].CreateDataReader())
                                                                         group x by x.UserId
                                                                             into g
                                                                             select g.First());

                // Fulfilled requests
                List<FulfilledRequest> fulfilledRequestList = cCBO.FillList<FulfilledRequest>(ds.Tables[0].CreateDataReader());
                foreach (
                    StudentRequest student in
                        courseStudentRequest.StudentRequestList)
                {
                    // Each student gets the request rows whose UserId matches; with the rows
                    // above, student 7 gets two requests and student 9 gets one.
                    student.RequestList =
                        new List<FulfilledRequest>(
                            fulfilledRequestList.Where(
                                x => x.UserId == student.UserId));
                }
            }

            return courseStudentRequest;
        }

        #endregion


        // Members that only StudentRequestView.cs had (that copy stays out of the build).
        public CourseStudentRequest() { }
    }

    [DataContract]
    public class StudentRequest
    {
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
        public string UnfulfilledCourseList{ get; set; }

        [DataMember]
        public List<FulfilledRequest> RequestList { get; set; }
    }

    [DataContract]
    public class FulfilledRequest : BaseObj
    {
        [DataMember]
        [DALColumn("student_user_id")]
        public int UserId { get; set; }
        [DataMember]
        [DALColumn("block_id")]
        public int? BlockId { get; set; }
        [DataMember]
        [DALColumn("section_id")]
        public int SectionId { get; set; }
        [DataMember]
        [DALColumn("offering_id")]
        public int OfferingId { get; set; }
        [DataMember]
        [DALColumn("request_course_title")]
        public string CourseTitle { get; set; }
        [DataMember]
        [DALColumn("fulfilled")]
        public bool Fulfilled { get; set; }
        [DataMember]
        [DALColumn("has_grades")]
        public bool HasGrades { get; set; }
        [DataMember]
        [DALColumn("room_number")]
        public string RoomNumber { get; set; }
        [DataMember]
        [DALColumn("building_name")]
        public string BuildingName { get; set; }
        [DataMember]
        [DALColumn("teacher_lastname")]
        public string TeacherLastname { get; set; }
        [DataMember]
        [DALColumn("required_ind")]
        public bool RequiredInd { get; set; }
        [DataMember]
        [DALColumn("preference_order")]
        public int? PreferenceOrder { get; set; }

        [DataMember]
        public DateTime AddDropDate { get; set; }
        [DataMember]
        public int DropType { get; set; }
        
        #region Local Methods

        /// <summary>
        /// Saves this one request as a members document holding a single member, for example
        /// &lt;members&gt;&lt;member user_id="42" delete_ind="true" drop_date="..." drop_type="2"
        /// /&gt;&lt;/members&gt;.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            XElement studentsDoc = new XElement("members");
            XElement studentDoc = new XElement("member");
            studentDoc.SetAttributeValue("user_id", UserId);
            // Fulfilled decides the action: a fulfilled request is dropped and marked delete_ind
            // true, and an unfulfilled one is enrolled with delete_ind false.
            studentDoc.SetAttributeValue("delete_ind", Fulfilled);

            if (Fulfilled)
            {
                // The date is written with ToShortDateString, so its text follows the current
                // culture and the time of day is not sent.
                studentDoc.SetAttributeValue("drop_date", AddDropDate.ToShortDateString());
                studentDoc.SetAttributeValue("drop_type", DropType);
            }
            else
            {
                studentDoc.SetAttributeValue("enroll_date", AddDropDate.ToShortDateString());
            }

            studentsDoc.Add(studentDoc);

            // school_id must be set; SectionId picks the section, and loggedInUserId is passed as
            // the user making the change.
            DbProviderFactory.GetDbProvider(this.school_id.Value).ScheduleMakerFulfilledRequestByBlockSave(SectionId, loggedInUserId, studentsDoc.ToString());

            // Returns the section id as the result, not a row count.
            return SectionId;
        }
        #endregion
    }
}
