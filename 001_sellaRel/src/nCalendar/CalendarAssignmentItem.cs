/*
 * Carries one assignment as shown on a calendar, with each property filled from the result column
 * named in its DALColumn attribute and exposed for serialization through DataMember. Besides the
 * assignment's dates and descriptions, it holds enrollment and graded counts and boolean flags for
 * what the assignment offers, such as a drop box, discussion, download, link or grade.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;

namespace sellaRel.nCalendar
{
    [DataContract]
    public class CalendarAssignmentItem : BaseObj, ICalendarAssignmentItem
    {
        [DALColumn("assessment_id")]
        [DataMember]
        public int AssessmentId { get; set; }
        [DALColumn("assessment_ind")]
        [DataMember]
        public bool AssessmentInd { get; set; }
        [DALColumn("assessment_locked")]
        [DataMember]
        public bool AssessmentLocked { get; set; }
        [DALColumn("assignment_id")]
        [DataMember]
        public int AssignmentId { get; set; }
        [DALColumn("assignment_index_id")]
        [DataMember]
        public int AssignmentIndexId { get; set; }
        /// <summary>
        /// Nullable, unlike the other numeric fields, so a missing status stays null instead of
        /// becoming 0.
        /// </summary>
        [DALColumn("assignment_status")]
        [DataMember]
        public int? AssignmentStatus { get; set; }
        [DALColumn("assignment_type")]
        [DataMember]
        public string AssignmentType { get; set; }
        [DALColumn("date_assigned")]
        [DataMember]
        public DateTime DateAssigned { get; set; }
        /// <summary>
        /// DateDue may be null while DateAssigned always has a value, so callers must handle an
        /// assignment without a due date.
        /// </summary>
        [DALColumn("date_due")]
        [DataMember]
        public DateTime? DateDue { get; set; }
        [DALColumn("discussion_ind")]
        [DataMember]
        public bool DiscussionInd { get; set; }
        [DALColumn("drop_box_ind")]
        [DataMember]
        public bool DropBoxInd { get; set; }
        [DALColumn("lti_ind")]
        [DataMember]
        public bool LtiInd { get; set; }
        [DALColumn("enroll_count")]
        [DataMember]
        public int EnrollCount { get; set; }
        /// <summary>
        /// Reads the same assignment_id column as AssignmentId, so for a loaded row EventId always
        /// equals AssignmentId.
        /// </summary>
        [DALColumn("assignment_id")]
        [DataMember]
        public int EventId { get; set; }
        [DALColumn("graded_count")]
        [DataMember]
        public int GradedCount { get; set; }
        /// <summary>
        /// Filled from section_id, so GroupId holds the section key.
        /// </summary>
        [DALColumn("section_id")]
        [DataMember]
        public int GroupId { get; set; }
        [DALColumn("group_name")]
        [DataMember]
        public string GroupName { get; set; }
        [DALColumn("has_download")]
        [DataMember]
        public bool HasDownload { get; set; }
        [DALColumn("has_grade")]
        [DataMember]
        public bool HasGrade { get; set; }
        [DALColumn("has_link")]
        [DataMember]
        public bool HasLink { get; set; }
        [DALColumn("inc_grade_book")]
        [DataMember]
        public bool IncGradeBook { get; set; }
        [DALColumn("long_description")]
        [DataMember]
        public string LongDescription { get; set; }
        [DALColumn("presetid")]
        [DataMember]
        public int PresetId { get; set; }
        [DALColumn("publish_grade")]
        [DataMember]
        public bool PublishGrade { get; set; }
        [DALColumn("show_report")]
        [DataMember]
        public bool ShowReport { get; set; }
        /// <summary>
        /// Title comes from short_description, while LongDescription holds long_description.
        /// </summary>
        [DALColumn("short_description")]
        [DataMember]
        public string Title { get; set; }
        [DALColumn("userid")]
        [DataMember]
        public int UserId { get; set; }
    }
}
