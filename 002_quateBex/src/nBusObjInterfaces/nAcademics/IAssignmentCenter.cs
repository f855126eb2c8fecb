/*
 * Contract for one row of an assignment center listing: an assignment as given to a section. It
 * holds assigned, due and drop-box late dates, the type name, and counts of enrolled and graded
 * students. It also holds status values and a LocalNow timestamp.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAcademics
{
    public interface IAssignmentCenter : IBaseObj
    {
        string GroupName { get; set; }
        int SectionId { get; set; }
        int AssignmentId { get; set; }
        string ShortDescription { get; set; }
        DateTime DateAssigned { get; set; }
        DateTime DateDue { get; set; }
        DateTime DropBoxLateTime { get; set; }
        string LongDescription { get; set; }
        int AssignmentIndexId { get; set; }
        string AssignmentType { get; set; }
        /// <summary>
        /// These indicator fields are ints rather than bools, so callers test them as numbers, not
        /// as true or false.
        /// </summary>
        int IncGradeBook { get; set; }
        int PublishGrade { get; set; }
        int EnrollCount { get; set; }
        int GradedCount { get; set; }
        int DropBoxId { get; set; }
        int DropBoxInd { get; set; }
        int HasLink { get; set; }
        int HasDownload { get; set; }
        int AssignmentStatus { get; set; }
        int AssessmentInd { get; set; }
        /// <summary>
        /// AssessmentId is the only nullable id in this row, so a row can carry no assessment.
        /// </summary>
        int? AssessmentId { get; set; }
        int AssessmentLocked { get; set; }
        int ShowReport { get; set; }
        int HasGrade { get; set; }
        DateTime LocalNow { get; set; }
        int Major { get; set; }
        int DiscussionInd { get; set; }

    }

}
