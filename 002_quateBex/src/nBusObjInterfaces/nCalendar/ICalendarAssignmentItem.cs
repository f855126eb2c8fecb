/*
 * Holds one assignment as shown on a user's calendar: its group, title, type, index, dates and
 * description, flags for assessment, discussion, drop box, LTI, links, downloads and grading, and
 * enrolment and graded counts. Most values are required; only the status and due date may be
 * absent.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCalendar
{
    public interface ICalendarAssignmentItem : IBaseObj
    {
        int UserId { get; set; }
        int GroupId { get; set; }
        string GroupName { get; set; }
        int AssignmentId { get; set; }
        /// <summary>
        /// The only nullable int in the contract, so an item can have no status.
        /// </summary>
        int? AssignmentStatus { get; set; }
        string Title { get; set; }
        string AssignmentType { get; set; }
        int AssignmentIndexId { get; set; }
        bool AssessmentInd { get; set; }
        int AssessmentId { get; set; }
        bool AssessmentLocked { get; set; }
        bool DiscussionInd { get; set; }
        DateTime DateAssigned { get; set; }
        /// <summary>
        /// Nullable while DateAssigned is not, so an assignment may have no due date.
        /// </summary>
        DateTime? DateDue { get; set; }
        string LongDescription { get; set; }
        int PresetId { get; set; }
        bool DropBoxInd { get; set; }
        bool LtiInd { get; set; }
        bool HasLink { get; set; }
        bool HasDownload { get; set; }
        bool HasGrade { get; set; }
        bool IncGradeBook { get; set; }
        bool PublishGrade { get; set; }
        int EnrollCount { get; set; }
        int GradedCount { get; set; }
        bool ShowReport { get; set; }
    }
}
