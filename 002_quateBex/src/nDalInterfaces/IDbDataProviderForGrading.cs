/*
 * Declares the standards-based grading reads and writes. The reads return IDataReader for My Day
 * grade plans, for the sections on a grade plan, and for the standard grades and students of a
 * section and plan. The writes record a single standard score, a review status, or assessment
 * data, or apply a formula. Every write carries masterUserId. Several writes take student or grade
 * identifiers as strings, so the caller formats them before the call.
 */
using System;
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// GradingRecordStandardSave takes sectionId as a string and studentUserId as a nullable int.
    /// The review and assessment saves instead take an int section and a string of student ids, and
    /// they return a reader. GradingFormulaApply takes a nullable formulaId with formulaXml passed
    /// beside it. On GradingMyDayGradeplans, both mydayDate and sectionId are nullable.
    /// </summary>
    public interface IDbDataProviderForGrading
    {
        /// <summary>
        /// sproc asmt_sp_select_my_day_gradeplans
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="mydayDate"></param>
        /// <param name="sectionId"></param>
        /// <returns></returns>
        IDataReader GradingMyDayGradeplans(int userId, DateTime? mydayDate, int? sectionId);

        /// <summary>
        /// sproc asmt_sp_select_sections_gradeplan
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="GradePlanId"></param>
        /// <returns></returns>
        IDataReader GradingSectionsByGradeplan(int userId, int GradePlanId);

        /// <summary>
        /// sproc asmt_sp_select_standard_gradeplan_grades
        /// </summary>
        /// <param name="GradePlanId"></param>
        /// <returns></returns>
        IDataReader GradingRecordStandardGrade(int GradePlanId, int SectionId);

        /// <summary>
        /// sproc asmt_sp_select_standard_gradeplan_students
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="gradePlanId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        IDataReader GradingRecordStandardStudent(int sectionId, int gradePlanId, int loggedInUserId);

        /// <summary>
        /// /// sproc asmt_sp_update_standard_gradeplan_data
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="gradeId"></param>
        /// <param name="studentUserId"></param>
        /// <param name="gradeType"></param>
        /// <param name="score"></param>
        /// <param name="comment"></param>
        /// <param name="incomplete"></param>
        /// <param name="masterUserId"></param>
        void GradingRecordStandardSave(string sectionId, int gradeId, int? studentUserId, byte gradeType, string score, string comment, bool incomplete, int masterUserId);

        /// <summary>
        /// sproc asmt_sp_update_standard_gradeplan_review_data
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="gradePlanId"></param>
        /// <param name="reviewStatus"></param>
        /// <param name="studentUserId"></param>
        /// <param name="masterUserId"></param>
        /// <returns></returns>
        IDataReader GradingRecordStandardReviewSave(int sectionId, int gradePlanId, byte reviewStatus, string studentUserId, int masterUserId);

        /// <summary>
        /// sproc asmt_sp_update_assessment_gradeplan_data
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="gradePlanId"></param>
        /// <param name="gradeId"></param>
        /// <param name="studentUserId"></param>
        /// <param name="reviewStatus"></param>
        /// <param name="masterUserId"></param>
        /// <returns></returns>
        IDataReader GradingRecordAssessmentSave(int sectionId, int gradePlanId, string gradeId, string studentUserId, int? reviewStatus, int masterUserId);

        /// <summary>
        /// sproc asmt_sp_apply_standard_gradeplan_formula
        /// </summary>
        /// <param name="gradeId"></param>
        /// <param name="sectionId"></param>
        /// <param name="studentXml"></param>
        /// <param name="formulaId"></param>
        /// <param name="formulaXml"></param>
        /// <returns></returns>
        IDataReader GradingFormulaApply(int gradeId, int sectionId, string studentXml, int? formulaId, string formulaXml, int masterUserId);
    }
}
