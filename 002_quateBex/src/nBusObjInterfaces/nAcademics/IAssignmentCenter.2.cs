/*
 * Describes one row of an assignment listing for a section: the assignment and its index id, dates
 * assigned and due, type, enrolled and graded counts, and status. Most indicators are declared as
 * int rather than bool, including IncGradeBook, PublishGrade and DropBoxInd, which IAssignment2
 * declares as bool. AssessmentId is the only property that can be null.
 */
using System;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;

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
    int? AssessmentId { get; set; }
    int AssessmentLocked { get; set; }
    int ShowReport { get; set; }
    int HasGrade { get; set; }
    DateTime LocalNow { get; set; }
    int Major { get; set; }
    int DiscussionInd { get; set; }
  }
}
