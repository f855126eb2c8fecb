/*
 * One row of the assignment center (dbo.cm_assignment_center_get through the assignment center data
 * provider): an assignment as given to one section, with its dates, type, counts and status
 * indicators. The calendar view fills a list of them with cCBO.FillList and turns the rows that
 * match a selected section filter into calendar items.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nAcademics;

namespace sellaRel.nAcademics
{
    /// <summary>
    /// Each property is filled from the result column named in its DALColumn attribute, and
    /// DataMember puts it in the serialized form under the property's own name. Renaming a column
    /// string breaks the fill, and renaming a property changes the contract that callers receive.
    /// </summary>
    [DataContract]
    public class AssignmentCenter : BaseObj, IAssignmentCenter
    {
        [DataMember]
        [DALColumn("group_name")]
        public string GroupName { get; set; }

        [DataMember]
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        [DataMember]
        [DALColumn("assignment_id")]
        public int AssignmentId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string ShortDescription { get; set; }

        [DataMember]
        [DALColumn("date_assigned")]
        public DateTime DateAssigned { get; set; }

        [DataMember]
        [DALColumn("date_due")]
        public DateTime DateDue { get; set; }

        [DataMember]
        [DALColumn("drop_box_late_time")]
        public DateTime DropBoxLateTime { get; set; }

        [DataMember]
        [DALColumn("long_description")]
        public string LongDescription { get; set; }

        /// <summary>
        /// AssignmentIndexId keys the assignment as given, kept apart from AssignmentId.
        /// </summary>
        [DataMember]
        [DALColumn("assignment_index_id")]
        public int AssignmentIndexId { get; set; }

        [DataMember]
        [DALColumn("assignment_type")]
        public string AssignmentType { get; set; }

        /// <summary>
        /// This and the indicator columns after it are plain ints, not bools, so code tests them as
        /// numbers just as they are read.
        /// </summary>
        [DataMember]
        [DALColumn("inc_grade_book")]
        public int IncGradeBook { get; set; }

        [DataMember]
        [DALColumn("publish_grade")]
        public int PublishGrade { get; set; }

        [DataMember]
        [DALColumn("enroll_count")]
        public int EnrollCount { get; set; }

        [DataMember]
        [DALColumn("graded_count")]
        public int GradedCount { get; set; }

        [DataMember]
        [DALColumn("drop_box_id")]
        public int DropBoxId { get; set; }

        [DataMember]
        [DALColumn("drop_box_ind")]
        public int DropBoxInd { get; set; }

        [DataMember]
        [DALColumn("has_link")]
        public int HasLink { get; set; }

        [DataMember]
        [DALColumn("has_download")]
        public int HasDownload { get; set; }

        [DataMember]
        [DALColumn("assignment_status")]
        public int AssignmentStatus { get; set; }

        [DataMember]
        [DALColumn("assessment_ind")]
        public int AssessmentInd { get; set; }

        /// <summary>
        /// AssessmentId is the only nullable member, so a row without an assessment leaves it null.
        /// Reading .Value without checking HasValue first throws.
        /// </summary>
        [DataMember]
        [DALColumn("assessment_id")]
        public int? AssessmentId { get; set; }

        [DataMember]
        [DALColumn("assessment_locked")]
        public int AssessmentLocked { get; set; }

        [DataMember]
        [DALColumn("show_report")]
        public int ShowReport { get; set; }

        [DataMember]
        [DALColumn("has_grade")]
        public int HasGrade { get; set; }

        /// <summary>
        /// LocalNow comes with each row from the result set, not from the clock of the process that
        /// reads it.
        /// </summary>
        [DataMember]
        [DALColumn("local_now")]
        public DateTime LocalNow { get; set; }

        [DataMember]
        [DALColumn("major")]
        public int Major { get; set; }

        /// <summary>
        /// DiscussionInd is the last mapped column. A column added to the procedure's result needs
        /// its own property here with a matching DALColumn name before it is read.
        /// </summary>
        [DataMember]
        [DALColumn("discussion_ind")]
        public int DiscussionInd { get; set; }
    }
}
