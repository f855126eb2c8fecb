using System;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;

namespace quateBex.nBusObjInterfaces.nAcademics
{
  public interface IAssignment2 : IBaseObj
  {
    int AssignmentId { get; set; }
    int AssignmentTypeId { get; set; }
    string ShortDescription { get; set; }
    string LongDescription { get; set; }
    DateTime RetireDate { get; set; }
    bool IncGradeBook { get; set; }
    string AbbrDescription { get; set; }
    decimal MaxPoints { get; set; }
    decimal Factor { get; set; }
    bool ExtraCredit { get; set; }
    bool IncCumGrade { get; set; }
    bool PublishGrade { get; set; }
    bool DropboxInd { get; set; }
    int DropboxNumFiles { get; set; }
    DateTime DropboxLateTime { get; set; }
    bool HasGrades { get; set; }
    string GroupXml { get; }
    /// <summary>
    /// XML used by the class to control which sections are assigned this assignment
    /// the information is not used by the object directly.
    /// </summary>
    string SectionAddXml { get; }
    /// <summary>
    /// Indicates if assignment is an assessment
    /// </summary>
    bool AssessmentInd { get; set; }
    int MaxScore { get; set; }
    /// <summary>
    /// Indicates if Points based or Score Besed (points | 0 = points, 1 = score)
    /// </summary>
    int MaxScoreInd { get; set; }
    /// <summary>
    /// Time to complete in minutes
    /// </summary>
    int TimeToComplete { get; set; }
    /// <summary>
    /// Number of attempts allowed for this assessment
    /// </summary>
    int NumberOfAttempts { get; set; }
    /// <summary>
    /// Indicates if the the questions should be randomized and the answers
    /// for each question randomized as well.
    /// </summary>
    bool RandomizeQuestions { get; set; }
    /// <summary>
    /// Indicates if the question will all be shown at once for a student
    /// in the Test Taking Process. Otherwise it will be one question at a time.
    /// </summary>
    bool QuestionsTogether { get; set; }
    bool DiscussionInd { get; set; }
    bool ShareDiscussion { get; set; }
    bool AlwaysShowDiscussion { get; set; }
    bool AllowDiscussionAttach { get; set; }
    string Embed{ get; set; }
  }
}
