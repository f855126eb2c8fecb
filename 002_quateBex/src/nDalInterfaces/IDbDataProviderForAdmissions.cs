/*
 * Gathers the data operations behind admissions. These include creating online application
 * accounts and new candidates, keeping each part of a prospect's record, processing submitted
 * forms and contracts, and running mail merge jobs. Most prospect records follow one shape: Get
 * returns a reader or DataSet, Save returns an int, and Delete returns nothing. Related lists such
 * as fees, sub-tests, interests and custom fields are passed as XML strings that the caller
 * builds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nAdmissions.Process;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAdmissions
    {
        /// <summary>
        /// Takes the candidate's details, one relative's name, email and relationship, and a
        /// username in a single call, and returns one int.
        /// </summary>
        int CreateOnlineAppAccount(string candidateFirstName, string candidateLastName, string candidateNickName, DateTime candidateDOB,
            string enteringYear, int enteringGradeId, string relFirstName, string relLastName, string relEmail, int relationshipId, string username, int loggedInUserId);
        /// <summary>
        /// Unlike CreateOnlineAppAccount, this returns a reader and takes no relative data.
        /// prospectUserId is nullable, so callers may pass null.
        /// </summary>
        IDataReader ApplyNewCandidate(string candidateFirstName, string candidateLastName, string candidateNickName, DateTime candidateDOB,
            string enteringYear, int enteringGradeId, int loggedInUserId, int? prospectUserId);
        
        IDataReader AdmissionOptionsGet();
        void AdmissionOptionsSave(IAdmissionOptions options);

        /// <summary>
        /// Overloaded with the next line. Supplying a referenceId picks the two-argument form.
        /// </summary>
        IDataReader ProspectReferenceGet(int prospectInstanceId);
        IDataReader ProspectReferenceGet(int prospectInstanceId, int referenceId);
        void ProspectReferenceDelete(int prospectInstanceId, int referenceId, int loggedInUserId);
        int ProspectReferenceSave(IProspectReference reference);

        IDataReader ProspectInterviewGet(int prospectInstanceId, int? interviewId);
        void ProspectInterviewDelete(int prospectInstanceId, int interviewId, int loggedInUserId);
        int ProspectInterviewSave(IProspectInterview interview);

        IDataReader ProspectVisitGet(int prospectInstanceId, int? visitId);
        int ProspectVisitSave(IProspectVisit visit);
        void ProspectVisitDelete(int visitId, int loggedInUserId);

        IDataReader ProspectInterestGet(int userId);
        void ProspectInterestSave(int userId, string interestXML, int lastModifyUserId);

        IDataReader ProspectTestGet(int? testScoreId, int userId);
        int ProspectTestSave(IProspectTest test, string subTestXML);
        void ProspectTestDelete(int testScoreId, int userId, int loggedInUserId);
        IDataReader ProspectSubTestGet(int testId);


        /// <summary>
        /// Returns a disconnected DataSet rather than a forward-only reader, so its tables can be
        /// read more than once after the call returns.
        /// </summary>
        DataSet ProspectInfoGet(int prospectInstanceId, int userId);
        /// <summary>
        /// Educational consultant and custom field data arrive as XML strings next to the IProspect
        /// object, so their contents are not checked at compile time.
        /// </summary>
        int ProspectInfoSave(IProspect info, string educationalConsultantXml, string customFieldXml);
        /// <summary>
        /// Returns a DataSet even though it is a save, so the caller gets data back from the write.
        /// </summary>
        DataSet ProspectFamilyPhotoSave(IProspect info, string fileXml, int loggedInUserId);

        IDataReader ProspectSendingSchoolGet(int? prospectSendingSchoolId, int userId);
        int ProspectSendingSchoolSave(IProspectSendingSchool sendingSchool);
        void ProspectSendingSchoolDelete(int prospectSendingSchoolId, int userId, int loggedInUserId);

        IDataReader ProspectContractGet(int userId, int? contractId);
        int ProspectContractSave(IProspectContract contract, string feesXML);
        void ProspectContractDelete(int userId, int contractId, int loggedInUserId, int masterUserId);

        IDataReader ProspectFinancialAidGet(int userId, int? FinaidId);
        int ProspectFinancialAidSave(IProspectFinancialAid finaid);
        void ProspectFinancialAidDelete(int FinaidId, int masterUserId);
        
        
        DataSet ProspectChecklistGet(int prospectInstanceId, int? publishInd);
        int ProspectChecklistItemUpdate(IProspectChecklistItem checklist);
        void ProspectChecklistChange(int prospectInstanceId, int checklistId, int modifyUserId, int? officerId);

        IDataReader ProspectDataCollectionPkItems(int prospectInstanceId, int dataCollectionTypeId, int? dataCollectionPk);

        /// <summary>
        /// The null default for appPk comes from this interface declaration. Calls made through an
        /// IDbDataProviderForAdmissions reference use it whatever default the implementing class
        /// declares, so callers can pass only prospectInstanceId.
        /// </summary>
        IDataReader ProspectApplicationGet(int? prospectInstanceId, int? appPk = null);
        int ProspectApplicationSave(IProspectApplication application);
        void ProspectApplicationDelete(int prospectApplicationId, int loggedInUserId);
        void ProspectApplicationDataSave(int prospectApplicationId, int loggedInUserId, int fieldBlockId, string data);


        IDataReader ProspectDecisionGet(int prospectInstanceId, int? decisionId, int? publishInd, int? userId);
        int ProspectDecisionSave(IProspectDecision decision);
        void ProspectDecisionDelete(int decisionId, int loggedInUserId);


        IDataReader ProspectStatusHistoryGet(int userId, int? prospectInstanceId);

        IDataReader ProspectConnectionsGet(int prospectInstanceId, int? pk);
        int ProspectConnectionsSave(IProspectConnections connections);
        void ProspectConnectionsDelete(int connectionsId, int loggedInUserId);
        void HistoricConnectionsDelete(int relId, int userId);

        IDataReader ProspectCommunicationGet(int prospectInstanceId);
        void ProspectCommunicationDelete(IProspectCommunication communication, int loggedInUserId);
        int ProspectCommunicationSave(IProspectCommunication communication);
        /// <summary>
        /// Second overload of ProspectCommunicationGet, declared apart from the one-argument form
        /// above, that adds a communicationId.
        /// </summary>
        IDataReader ProspectCommunicationGet(int prospectInstanceId, int communicationId);
		
		
        IDataReader SubmittedFormsGet(int? appFormId, int? formType);
        IDataReader SubmittedApplicationsGet(int? appFormId, int? formType);
        IDataReader CandidateOverviewGet(int applicationId);
        IDataReader CandidateRelationshipsGet(int? userId, int appFormId, int appId, int loggedInUserId);
        IDataReader ProcessAnomalyGet(int? prospectInstanceId, int? existingUserId, int appId);
        /// <summary>
        /// Returns an untyped List&lt;object&gt;, so callers must cast each element to the type
        /// they expect.
        /// </summary>
        List<object> ApplicationProcessSave(string RelXML, string AnomXML, int lastModifyUserId, int appId);
        /// <summary>
        /// Gives the same untyped List&lt;object&gt; result as ApplicationProcessSave, but takes
        /// one IFormProcess instead of XML strings and ids.
        /// </summary>
        List<object> InquiryProcessSave(IFormProcess formProcess);
        void ProcessContract(int schoolId, int contractId, int loggedInUserId);

        /// <summary>
        /// fromDate, toDate and jobId are nullable, so callers may pass null for any of them.
        /// </summary>
        IDataReader MailMergeJobsGet(int userId, int applicationCategoryId, DateTime? fromDate, DateTime? toDate, string template, int? jobId);
        IDataReader MailMergeTemplatesGet(int applicationCategoryId, int userId);
        /// <summary>
        /// savedListId is nullable, and the user ids travel as the string userIdList together with
        /// userIdListDelim rather than as a typed collection.
        /// </summary>
        int MailMergeJobSave(int userId, string mergeDescription, int templateId, int applicationCategoryId,
            int? savedListId, string userIdList, string userIdListDelim, int commType);
        IDataReader MailMergeTemplateManageGet(int applicationCategoryId, int userId);
        IDataReader MailMergeTemplateUserGet(int applicationCategoryId, int userId, int templateType, int templateStyle, int status);
        IDataReader MailMergeEmailRecipGet(int applicationCategoryId, int userIdXml, short toEmail, int templateStyle, int status);

        IDataReader ContractDetailGet(int contractId);

        IDataReader ProspectEventGet(int prospectInstanceId, int? pk);
        int ProspectEventSave(IProspectEvent events);
        void ProspectEventDelete(IProspectEvent prospectEvent, int masterUserId);
        
    }
}
