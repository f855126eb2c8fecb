using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;

namespace quateBex.nBusObjInterfaces.nAcademics
{
  public interface IAssessment : IBaseObj
  {
    /// <summary>
    /// Reference to the Assignment
    /// </summary>
    int AssignmentId { get; set; }
    /// <summary>
    /// Take note AssessmentId and AssignmentId are the same value
    /// </summary>
    int AssessmentId { get; set; }
    string AssessmentDescription { get; set; }
    string AssessmentXML { get; set; }
    bool ShowTime { get; set; }
    bool ShowScore { get; set; }
    bool ShowTryAgain { get; set; }
    bool ShowAnswers { get; set; }
    bool ShowOnComplete { get; set; }
    bool RestrictResults { get; set; }

    /// <summary>
    /// Previous called CopyToSIS -- should just be SIS-only answers and score, no question content
    /// </summary>
    bool ScoreOnly { get; set; }
  }
}
