/*
 * Saves and reads assessments and the results users submit against an assignment index. It also
 * checks whether a user may take an assessment and commits results in bulk.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nAcademics;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAssessnent
    {
        int AssessmentSave(IAssessment assessment);
        IDataReader AssessmentGet(int assessmentId);
        /// <summary>
        /// One call carries the result XML together with gradebook flags such as exempt,
        /// incomplete, missing and late, plus daysLate, resultTime and allowRetake. It returns an
        /// int.
        /// </summary>
        int AssessmentResultSave(int assessmentId, int userId, int assignmentIndexId, string resultsXML, int assessmentResultId, int lastModifiedId, bool finalSubmission, bool postToGradebook, float gradebookGrade, bool exempt, bool incomplete, bool missing, bool late, int daysLate, System.DateTime resultTime, bool allowRetake);
        IDataReader AssessmentResultGet(int assessmentId, int userId, int assignmentIndexId, int assessmentResultId, int viewerId);
        bool AssessmentCanTake(int assessmentId, int userId, int assignmentIndexId);
        void AssessmentResultBulkCommit(int assignmentIndexId, int lastModifyUserId);

        IDataReader AssessmentBreakdownGet(int assignmentIndexId);
    }
}
