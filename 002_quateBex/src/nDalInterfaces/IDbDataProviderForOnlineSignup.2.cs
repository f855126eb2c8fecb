using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Interface for Online Signup
    /// </summary>
    public interface IDbDataProviderForOnlineSignup
    {
        /// <summary>
        /// Saves the selection order.
        /// </summary>
        /// <param name="studentUserId">The student user id.</param>
        /// <param name="requestOrder">The request order.</param>
        /// <param name="masterUserId">The master user id.</param>
        void OnlineSignupSelectionOrderSave(int studentUserId, string requestOrder, int masterUserId);

        /// <summary>
        /// Selection Recommend Bulk Save
        /// </summary>
        /// <param name="studentUserId">student user ids.</param>
        /// <returns></returns>
        void OnlineSignupRecommendBulkSave(string studentUserId, string leadSectionId, int loggedInUserId, int masterUserId, int bulkType);

        /// <summary>
        /// bulk save online signup
        /// </summary>
        /// <param name="studentUserId">student user ids.</param>
        void OnlineSignupBulkSave(string studentUserId, string gradeId, string sectionId, string addSectionId, int loggedInUserId, int masterUserId, int? levelNum);
        
        /// <summary>
        /// Online Signups the selection alternate order save.
        /// </summary>
        /// <param name="studentUserId">online signup data id</param>
        /// <param name="requestLeadSectionId">request section id</param>
        /// <param name="alternateRequestOrder">the alernative request order xml</param>
        /// <param name="masterUserId">master user id.</param>
        void OnlineSignupSelectionAlternateOrderSave(int studentUserId, int requestLeadSectionId, string alternateRequestOrder, int masterUserId);

        /// <summary>
        /// Online Signups the acion save.
        /// </summary>
        /// <param name="studentUserId">online signup data id</param>
        /// <param name="LeadSectionId">The requested section</param>
        /// <param name="ActionInd">the action ind value - 0 = defer, 1 = Accepted, 2 = Denied, 3 = Alternate, 4 = Recommend, 5 = Undo Defered</param>
        /// <param name="RequestNote">The request note details.</param>
        /// <param name="durationId">the duration id.</param>
        /// <param name="RequestOrder">the request order</param>
        /// <param name="masterUserId">master user id.</param>
        void OnlineSignupSelectionSave(int studentUserId, int LeadSectionId, int ActionInd, string RequestNote , int durationId,
            int RequestOrder, int masterUserId, int loggedInUserId);

        /// <summary>
        /// Online Signups the selection alternate 
        /// </summary>
        /// <param name="studentUserId">online signup data id</param>
        /// <param name="requestLeadSectionId">request section id</param>
        /// <param name="alternateLeadSectionId">The alternate lead section id</param>
        /// <param name="alternatePreferenceOrder">The alternate preference order</param>
        /// <param name="masterUserId">master user id.</param>
        void OnlineSignupSelectionAlternateSave(int studentUserId, int requestLeadSectionId, int alternateLeadSectionId,
            int? alternatePreferenceOrder, int masterUserId);
    }
}
