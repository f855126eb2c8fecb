/*
 * Contract for an assessment linked to an assignment through AssignmentId. It holds a description,
 * an XML string and flags that control what is shown, such as time, score, retry, answers and
 * results.
 */
namespace quateBex.nBusObjInterfaces.nAcademics
{
    public interface IAssessment : IBaseObj
    {
        int AssignmentId { get; set; }
        int AssessmentId { get; set; }
        string AssessmentDescription { get; set; }
        string AssessmentXML { get; set; }
        bool ShowTime { get; set; }
        bool ShowScore { get; set; }
        bool ShowTryAgain { get; set; }
        bool ShowAnswers { get; set; }
        bool ShowOnComplete { get; set; }
        bool RestrictResults { get; set; }
        bool ScoreOnly { get; set; }     
    }

}
