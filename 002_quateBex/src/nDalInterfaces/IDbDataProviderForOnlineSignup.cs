/*
 * Declares course signup calls. Per-student writes save selections with their order and alternates
 * with their own order, while bulk saves and recommendations take their ids as strings. Request
 * exceptions are saved too, and reads cover exception setup, recommended courses and teacher
 * recommendations.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForOnlineSignup
    {
        void OnlineSignupSelectionOrderSave(int studentUserId, string requestOrder, int masterUserId);
        /// <summary>
        /// studentUserId and leadSectionId are strings here, while the single-student saves take
        /// ints, so bulk calls pass their ids as strings.
        /// </summary>
        void OnlineSignupRecommendBulkSave(string studentUserId, string leadSectionId, int loggedInUserId,
            int masterUserId, int bulkType);
        void OnlineSignupBulkSave(string studentUserId, string gradeId, string sectionId, string addSectionId,
            int loggedInUserId, int masterUserId, int? levelNum, string schoolYearLabel);
        void OnlineSignupSelectionAlternateOrderSave(int studentUserId, int requestLeadSectionId, string alternateRequestOrder, int masterUserId);

        void OnlineSignupSelectionSave(int studentUserId, int LeadSectionId, int ActionInd,
                                 string RequestNote, int durationId, int RequestOrder, int masterUserId, int loggedInUserId);
        /// <summary>
        /// alternatePreferenceOrder is nullable, so an alternate can be saved without a preference
        /// position.
        /// </summary>
        void OnlineSignupSelectionAlternateSave(int studentUserId, int requestLeadSectionId, int alternateLeadSectionId,
            int? alternatePreferenceOrder, int masterUserId);

        IDataReader OnlineSignupSetupExceptionGet();

        IDataReader OnlineSignupExceptionOptions();

        void OnlineSignupExceptionSave(int requestExceptionId, int requestExceptionOptionId, int masterUserId);

        IDataReader OnlineSignupRecommendCoursesList(int durationId, int? leadSectionId);

        DataSet OnlineSignupTeacherRecommend(int durationId, int leadSectionId, int viewerId);

        /// <summary>
        /// bulk save online signup
        /// </summary>
        /// <param name="studentUserId">student user ids.</param>
        void OnlineSignupBulkSave(string studentUserId, string gradeId, string sectionId, string addSectionId, int loggedInUserId, int masterUserId, int? levelNum);
    }
}
