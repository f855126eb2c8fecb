/*
 * Declares the data-access contract behind the portal. One aggregate interface inherits a long
 * list of per-feature interfaces, so a single provider must implement every feature's calls, while
 * callers can depend on just the narrow interface they use. Reads return an IDataReader, which the
 * caller consumes forward-only and disposes, or a DataSet when several tables come back together.
 * Writes take entity interfaces or XML strings, usually with the acting user's id, and many saves
 * return an int.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// A class implementing this must supply every member of every listed interface, so adding a
    /// base here extends all implementers. A member with the same name and parameters in two bases
    /// makes calls through IDbDataProvider ambiguous, so names need to stay distinct across
    /// features.
    /// </summary>
    public interface IDbDataProvider : IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact,IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole , IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor,IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo,IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory,IDbDataProviderForMessagePodium,IDbDataProviderForMessage,IDbDataProviderForText,IDbDataProviderForNews,IDbDataProviderForEvents,IDbDataProviderForMobile,IDbDataProviderForSchedule,IDbDataProviderForAnnouncement,IDbDataProviderForFormsCommerce,IDbDataProviderForDirectory,IDbDataProviderForAttendance,IDbDataProviderForLink,IDbDataProviderForDownload,IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport,
        IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations
        , IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine,IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader,
        IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent
        , IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam,
        IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessment, IDbDataProviderForEnrollmentContract
        , IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist
        , IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting
        , IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool
        , IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes
        , IDbDataProviderForRegister, IDbDataProviderForDorm, IDbDataProviderForFinancials, IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields
        , IDbDataProviderForLti, IDbDataProviderForConduct, IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory, IDbDataProviderForConnectRE
        , IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings
        , IDbDataProviderForSmartTuition
        , IDbDataProviderForSsatb
    {
        
        // Read-only through this contract, so code holding a provider cannot change which school
        // it works with.
        int SchoolId { get; }
        
        IDataReader CdnUrlGet();
    }

   
    /// <summary>
    /// Addresses are tied to users through an address type. AddressAdd takes the type links as XML,
    /// the index calls add or remove single links, and delete is keyed by user, address and type
    /// together rather than by address alone.
    /// </summary>
    public interface IDbDataProviderForAddress
    {
        IDataReader AddressGet(int AddressId);
        IDataReader AddressGetUserID(int UserID);
        IDataReader AddressTypeGet();
        
        /// <summary>
        /// This overloads the parameterless AddressTypeGet above, and the call is chosen by
        /// argument count, so a call with no arguments never reaches this one.
        /// </summary>
        IDataReader AddressTypeGet(int UserID, int AddressTypeId, int AddressId);
       
        int AddressSharedCount(int AddressId);
        int AddressAdd(int ModifyUserId, IAddress address, string AddressTypeXML);
        void AddressUpdate(int loggedInUserId, IAddress address);
  
        void AddressDelete(int ModifyUserId,int UserId, int AddressId, int AddressTypeId, int iOpt);
     
        void AddressIndexAdd(int ModifyUserId, IAddressTypeLink addressLink);
        void AddressIndexDelete(int UserId,int addressId, int addressTypeId);
    
        IDataReader CountryGet();
   
        IDataReader StateProvinceGet(string countryCode);
   
        IDataReader AddressTypeLinkExtendedGet(int UserID);
        int AddressCopyShare(int modifyUserId, int userId, int addressId, int addressTypeId, int copyShare);
        /// <summary>
        /// Takes the owner's id and a separate viewer id. The nullable addressId has no default, so
        /// it must be passed explicitly, even as null.
        /// </summary>
        IDataReader AddressPlusTypeGetByUser(int userId, int viewerID, int? addressId);
        IDataReader AddressPlusTypeGet(int AddressId);

    }   
	
	
	/// <summary>
	/// Checklists hold steps and steps hold items, and items can be indexed to categories. Reads
	/// narrow by checklist, then step, then item, and every step or item save or delete also takes
	/// an apply-options object alongside the entity.
	/// </summary>
	public interface IDbDataProviderForAdmChecklist
    {
        //Manage checklists
        IDataReader AdmChecklistListGet(int? checklistId, string searchText, bool? inactive);
        /// <summary>
        /// Copy takes the logged-in user id as its own argument, whereas AdmChecklistSave takes
        /// only the checklist and has no separate user argument.
        /// </summary>
        int AdmChecklistCopy(quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklist checklist, int loggedInUserId);
        int AdmChecklistSave(quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklist checklist);
        void AdmChecklistDelete(quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklist checklist, int loggedInUserId);

        //checklist administration
        IDataReader AdmChecklistStatusListGet();
        /// <summary>
        /// The whole status list goes in as one XML string, so it is sent in a single call rather
        /// than row by row.
        /// </summary>
        void AdmChecklistStatusListUpdate(string plansXml, int loggedInUserId);

        //maintain sections/steps
        int AdmChecklistStepSave(quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistStep checklistStep, quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistCandidateApply applyOptions);
        /// <summary>
        /// Returns a DataSet, which can hold several result tables and stays usable after the
        /// connection closes. The nullable step id has no default and must be passed, even as null.
        /// </summary>
        DataSet AdmChecklistDetailsGet(int checklistId, int? checklistStepId);
        void AdmChecklistStepDelete(quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistStep checklistStep, quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistCandidateApply applyOptions, int loggedInUserId);
        void AdmChecklistStepItemSortSave(quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistStepSort checklistSort);

        //maintain checklist items
        int AdmChecklistItemSave(quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistItem checklistItem, quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistCandidateApply applyOptions);
        /// <summary>
        /// An item is addressed inside its checklist and step, which are both required; only the
        /// item id is optional.
        /// </summary>
        IDataReader AdmChecklistItemGet(int checklistId, int checklistStepId, int? checklistItemId);
        void AdmChecklistItemDelete(quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistItem checklistItem, quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistCandidateApply applyOptions, int loggedInUserId);

        //maintain categories
        IDataReader AdmChecklistItemCategoryListGet();
        IDataReader AdmChecklistItemCategoryIndexGet(int? checklistId);
        /// <summary>
        /// Categories and their checklist index travel as two XML strings in the same call, so both
        /// are sent together.
        /// </summary>
        void AdmChecklistItemCategoryIndexUpdate(string categoryXml, string indexXml, int loggedInUserId);
    }
	
	/// <summary>
	/// NeedsChecklistSave takes the same IFormProcess type that InquiryProcessSave takes in the
	/// admissions interface. Candidate reads are keyed by prospect instance and logged-in user.
	/// </summary>
	public interface IDbDataProviderForAdmNeedsChecklist
    {
        IDataReader ChecklistCandidateGet(int prospectInstanceId, int loggedInUserId);
        IDataReader NeedsChecklistGet(int? id);
        void NeedsChecklistSave(quateBex.nBusObjInterfaces.nAdmissions.Process.IFormProcess checklistProcess);
    }
    /// <summary>
    /// Reads go from the parameterless file list to one prospect instance's detail. Processing
    /// sends the chosen files as XML and returns a reader, so results come back from that same
    /// call.
    /// </summary>
    public interface IDbDataProviderForAdmProcessFile
    {
        IDataReader ProspectChecklistFilesGet();
        IDataReader ProspectChecklistFilesDetailGet(int prospectInstanceId);
        IDataReader ProspectChecklistFilesProcess(int prospectInstanceId, int loggedInUserId, string filesXml);
    }
    public interface IDbDataProviderForAdmProfileSettings
    {
        IDataReader AdmProfileSettingTypeListGet(int settingTypeId);
        void AdmProfileSettingTypeListUpdate(int settingTypeId, string admProfileSettingTypeXml, int userId, int loggedInUserId);
    }
    /// <summary>
    /// Prospect records hang off different keys by section. References, interviews, visits,
    /// decisions, connections, communications and events take prospectInstanceId, while interests,
    /// tests, sending schools and contracts take userId, and status history and info take both.
    /// </summary>
    public interface IDbDataProviderForAdmissions
    {
        /* OnlineApp */
        /* @CandidateDOB, @EnteringYear, @EnterintGradeId */
        int CreateOnlineAppAccount(string candidateFirstName, string candidateLastName, string candidateNickName, System.DateTime candidateDOB, string enteringYear, int enteringGradeId,
            string relFirstName, string relLastName, string relEmail, int relationshipId, string username, int loggedInUserId);
        /// <summary>
        /// Takes the same candidate fields as CreateOnlineAppAccount but no relative or username,
        /// and returns a reader instead of an int. prospectUserId is nullable with no default, so
        /// it must be given, even as null.
        /// </summary>
        IDataReader ApplyNewCandidate(string candidateFirstName, string candidateLastName, string candidateNickName, DateTime candidateDOB, string enteringYear, int enteringGradeId, int loggedInUserId, int? prospectUserId);
        IDataReader AdmissionOptionsGet();
        void AdmissionOptionsSave(quateBex.nBusObjInterfaces.nAdmissions.IAdmissionOptions options);
        /* Reference */
        IDataReader ProspectReferenceGet(int prospectInstanceId);
        /// <summary>
        /// The overload is chosen by argument count: two ints reach this form and one int reaches
        /// the single-argument form.
        /// </summary>
        IDataReader ProspectReferenceGet(int prospectInstanceId, int referenceId);
        void ProspectReferenceDelete(int prospectInstanceId, int referenceId, int loggedInUserId);
        int ProspectReferenceSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectReference reference);
        /* Interview */
        IDataReader ProspectInterviewGet(int prospectInstanceId, int? interviewId);
        void ProspectInterviewDelete(int prospectInstanceId, int interviewId, int loggedInUserId);
        int ProspectInterviewSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectInterview interview);
        /* Visit */
        IDataReader ProspectVisitGet(int prospectInstanceId, int? visitId);
        int ProspectVisitSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectVisit visit);
        /// <summary>
        /// Keyed by visit id alone, unlike the interview and reference deletes, which also take the
        /// prospect instance id.
        /// </summary>
        void ProspectVisitDelete(int visitId, int loggedInUserId);
        /* Interest */
        IDataReader ProspectInterestGet(int userId);
        /// <summary>
        /// Interests go in as one XML string, and the call takes both a last-modify user id and a
        /// master user id.
        /// </summary>
        void ProspectInterestSave(int userId, string interestXML, int lastModifyUserId, int masterUserId);
        /* Test */
        IDataReader ProspectTestGet(int? testScoreId, int userId);
        /// <summary>
        /// Sub-test rows go in as XML together with the test in one call. ProspectSubTestGet reads
        /// them back by test id, not by test score id.
        /// </summary>
        int ProspectTestSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectTest test, string subTestXML);
        void ProspectTestDelete(int testScoreId, int userId, int loggedInUserId);
        IDataReader ProspectSubTestGet(int testId);
        /* Info */
        DataSet ProspectInfoGet(int prospectInstanceId, int userId);
        int ProspectInfoSave(quateBex.nBusObjInterfaces.nAdmissions.IProspect info, string educationalConsultantXml, string customFieldXml);
        DataSet ProspectFamilyPhotoSave(quateBex.nBusObjInterfaces.nAdmissions.IProspect info, string fileXml, int loggedInUserId);
        /* Sending School */
        IDataReader ProspectSendingSchoolGet(int? prospectSendingSchoolId, int userId);
        int ProspectSendingSchoolSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectSendingSchool sendingSchool);
        void ProspectSendingSchoolDelete(int prospectSendingSchoolId, int userId, int loggedInUserId);
        /* Contract */
        IDataReader ProspectContractGet(int userId, int? contractId);
        int ProspectContractSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectContract contract, string feesXML);
        void ProspectContractDelete(int userId, int contractId, int loggedInUserId, int masterUserId);
        int ContractTypeSave(quateBex.nBusObjInterfaces.nAdmissions.IContractType contractType);
        /* Financial Aid */
        IDataReader ProspectFinancialAidGet(int? userId, int? FinaidId, string schoolYearLabel);
        IDataReader ProspectFinancialAidPrep(int userId, int financialAidTypeId, string schoolYearLabel, quateBex.nBusObjInterfaces.nAdmissions.IProspectFinancialAid finaid);
        int ProspectFinancialAidSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectFinancialAid finaid);
        void ProspectFinancialAidDelete(int FinaidId, int masterUserId);
        IDataReader FinAidDecisionTypeGet(int? id);
        int FinAidDecisionTypeSave(quateBex.nBusObjInterfaces.nAdmissions.IFinAidDecisionType decision, int loggedInUserId);
        /* Application */
        IDataReader ProspectApplicationGet(int? prospectInstanceId, int? appPk = null);
        int ProspectApplicationSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectApplication application);
        void ProspectApplicationDelete(int prospectApplicationId, int loggedInUserId);
        /// <summary>
        /// Application data is written one field block at a time as a string, so a full application
        /// takes one call per block.
        /// </summary>
        void ProspectApplicationDataSave(int prospectApplicationId, int loggedInUserId, int fieldBlockId, string data);

        /* Decision */
        IDataReader ProspectDecisionGet(int prospectInstanceId, int? decisionId, int? publishInd, int? userId);
        int ProspectDecisionSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectDecision decision);
        void ProspectDecisionDelete(int decisionId, int loggedInUserId);

        /* Status History */
        IDataReader ProspectStatusHistoryGet(int userId, int? prospectInstanceId);
        /* Connections */
        IDataReader ProspectConnectionsGet(int prospectInstanceId, int? pk);
        int ProspectConnectionsSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectConnections connections);
        void ProspectConnectionsDelete(int connectionsId, int loggedInUserId);
        void HistoricConnectionsDelete(int relId, int userId);

        /* Communication */
        IDataReader ProspectCommunicationGet(int prospectInstanceId);
        /// <summary>
        /// Delete takes the whole communication object, while the reads take plain ids.
        /// ProspectCommunicationGet has one-id and two-id forms, told apart by argument count.
        /// </summary>
        void ProspectCommunicationDelete(quateBex.nBusObjInterfaces.nAdmissions.IProspectCommunication communication, int loggedInUserId);
        int ProspectCommunicationSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectCommunication communication);
        IDataReader ProspectCommunicationGet(int prospectInstanceId, int communicationId);

        /* Adm Processing */
        IDataReader SubmittedFormsGet(int? appFormId, int? formType);
        IDataReader SubmittedApplicationsGet(int? appFormId, int? formType);
        IDataReader CandidateOverviewGet(int applicationId);
        IDataReader CandidateRelationshipsGet(int? appId, int? prospectInstanceId, int loggedInUserId);
        IDataReader ProcessAnomalyGet(int? existingUserId, int appId);
        /// <summary>
        /// Returns a List&lt;object&gt;, so callers must know the position and type of each
        /// returned value and cast it. Relationships and anomalies arrive as XML strings, and
        /// overrideMask is nullable.
        /// </summary>
        List<object> ApplicationProcessSave(string RelXML, string AnomXML, int lastModifyUserId, int appId, int? overrideMask);
        /// <summary>
        /// Returns the same untyped List&lt;object&gt; as ApplicationProcessSave, and takes the
        /// IFormProcess type that NeedsChecklistSave also uses.
        /// </summary>
        List<object> InquiryProcessSave(quateBex.nBusObjInterfaces.nAdmissions.Process.IFormProcess formProcess);
        void ProcessContract(int contractId, int loggedInUserId);

        /* Mail Merge */
        IDataReader MailMergeJobsGet(int userId, int applicationCategoryId, DateTime? fromDate, DateTime? toDate, string template, int? jobId);
        IDataReader MailMergeTemplatesGet(int applicationCategoryId, int userId);
        /// <summary>
        /// User ids come in one delimited string, with the delimiter passed as its own argument.
        /// savedListId is nullable.
        /// </summary>
        int MailMergeJobSave(int userId, string mergeDescription, int templateId, int applicationCategoryId, int? savedListId, string userIdList, string userIdListDelim, int commType);
        IDataReader MailMergeTemplateManageGet(int applicationCategoryId, int userId);
        IDataReader MailMergeTemplateUserGet(int applicationCategoryId, int userId, int templateType, int templateStyle, int status);
        IDataReader MailMergeEmailRecipGet(int applicationCategoryId, int userIdXml, short toEmail, int templateStyle, int status);
        /* Contract Letter */
        IDataReader ContractDetailGet(int contractId);

        /// <summary>
        /// Events follow the interview pattern: they are read by prospect instance with a nullable
        /// key and saved from the entity for an int. Delete takes the entity plus a master user id.
        /// </summary>
        IDataReader ProspectEventGet(int prospectInstanceId, int? pk);
        int ProspectEventSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectEvent events);
        void ProspectEventDelete(quateBex.nBusObjInterfaces.nAdmissions.IProspectEvent prospectEvent, int masterUserId);


        void ProspectInterestSave(int userId, string interestXML, int lastModifyUserId);

        IDataReader ProspectFinancialAidGet(int userId, int? FinaidId);

        DataSet ProspectChecklistGet(int prospectInstanceId, int? publishInd);

        IDataReader CandidateRelationshipsGet(int? userId, int appFormId, int appId, int loggedInUserId);

        IDataReader ProcessAnomalyGet(int? prospectInstanceId, int? existingUserId, int appId);

        List<object> ApplicationProcessSave(string RelXML, string AnomXML, int lastModifyUserId, int appId);

        void ProcessContract(int schoolId, int contractId, int loggedInUserId);
    }
    /// <summary>
    /// Tests and sub-tests are both read by test id, and the in-use checks return an int.
    /// AdmissionsTestDelete does not take that result, so any check before a delete is left to the
    /// caller.
    /// </summary>
    public interface IDbDataProviderForAdmissionsTest
    {
        /* Test Data Provider*/
        IDataReader AdmissionsTestGet(int? testId);
        int AdmissionsTestSave(quateBex.nBusObjInterfaces.nAdmissionsTest.IAdmissionsTest test);
        int AdmissionsTestInUse(int testId);
        void AdmissionsTestDelete(int testId);
        IDataReader AdmissionsSubTestGet(int testId); /* Subtests */
        int AdmissionsSubTestInUse(int testId);
    }
    public interface IDbDataProviderForAdvisory   
    {
        IDataReader AdvisorList(int loggedInUserId, string schoolYearLabel);
    }
    public interface IDbDataProviderForAffinity
    {
        /// <summary>
        /// rowsPerPage and pageNumber are nullable, as in the announcement and annual fund category
        /// lists, so paging can be left unset. Both still have to be passed, even as null.
        /// </summary>
        IDataReader AffinityCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader AffinityCategoryDetail(int loggedInUserId, int categoryId);
        int AffinityCategorySave(int loggedInUserId, int categoryId, quateBex.nBusObjInterfaces.nContent.IAffinityCategory category);
        void AffinityCategoryDelete(int loggedInUserId, int categoryId);
        IDataReader AffinityManageGet(int groupId, int dateFilter);
        void SaveAffinitySortOrder(int loggedInUserId, int categoryId, string xml);
        void SaveAffinityMember(int loggedInUserId, int groupId, string affinityXml);
        /// <summary>
        /// A save that returns an IDataReader, so the caller reads results back from the same call
        /// and must dispose the reader.
        /// </summary>
        IDataReader AffinityBioSave(int loggedInUserId, quateBex.nBusObjInterfaces.nContent.IAffinity affinity);
        void AffinityItemDelete(int loggedInUserId, int id, int groupId);
        IDataReader AffinityGet(int groupid);
    }
    public interface IDbDataProviderForAnnouncement 
    {
        IDataReader AnnouncementGet(int loggedInUserId, int announcementId);
        /// <summary>
        /// startDate and endDate are non-nullable, so every call must give a full date range.
        /// </summary>
        IDataReader AnnouncementItemListAll(int loggedInUserId, string groundId, DateTime startDate, DateTime endDate);
        IDataReader AnnouncementCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader AnnouncementCategoryListAll(int loggedInUserId);
        IDataReader AnnouncementCategoryDetailView(int categoryId, int contentId);
        int AnnouncementCategorySave(int loggedInUserId, quateBex.nBusObjInterfaces.nContent.IAnnouncementCategory category);
        void AnnouncementCategoryDelete(int loggedInUserId, int categoryId, string annXml, bool fromApp);
        /// <summary>
        /// Returns a DataSet for one management view. The accessLevel, groupId, contextLabelId and
        /// contextValue arguments recur in AnnouncementEditGet, and groupId and contextValue recur
        /// in AnnouncementDelete.
        /// </summary>
        DataSet AnnouncementManageGet(int loggedInUserId, int accessLevel, int groupId, int contextLabelId, int contextValue);
        void AnnouncementDelete(int loggedInUserId, int groupId, int announcementId, int option, int contextValue);
        IDataReader AnnouncementEditGet(int loggedInUserId, int accessLevel, int groupId, int contextLabelId, int contextValue, int announcementId);
        void AnnouncementSave(int loggedInUserId, string selectGroups, quateBex.nBusObjInterfaces.nContent.IAnnouncement announcement);
    }
   
	public interface IDbDataProviderForAnnualFund
    {
        IDataReader AnnualFundCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader AnnualFundItemsViewPC(int groupId);
    }
	public interface IDbDataProviderForAppTester
    {
        /// <summary>
        /// Returns the int that ReleaseTestDataBase takes, so the two calls work as a pair around
        /// one test run.
        /// </summary>
        int ReserveTestDataBase();
        void ReleaseTestDataBase(int TestDataBaseNumber);
    }
    /// <summary>
    /// Results are keyed by assessment, user and assignment index together, and AssessmentCanTake,
    /// AssessmentResultSave and AssessmentResultGet all take that triple. Bulk commit, breakdown
    /// and pause work on a whole assignment index instead.
    /// </summary>
    public interface IDbDataProviderForAssessment
    {
        int AssessmentSave(quateBex.nBusObjInterfaces.nAcademics.IAssessment assessment);
        IDataReader AssessmentGet(int assessmentId, int? userId, int? assignmentIndexId);
        // The one-argument form that only IDbDataProviderForAssessnent has; Assessment calls it through IDbDataProvider.
        IDataReader AssessmentGet(int assessmentId);
        /// <summary>
        /// Eighteen positional parameters, nine of them bool. The compiler cannot catch a swap of
        /// adjacent bools such as exempt, incomplete, missing and late, so named arguments make
        /// call sites explicit. Only totalPoints is nullable.
        /// </summary>
        int AssessmentResultSave(int assessmentId, int userId, int assignmentIndexId, string resultsXML, int assessmentResultId, int lastModifiedId, bool finalSubmission, bool postToGradebook, float? totalPoints, bool exempt, bool incomplete, bool missing, bool late, int daysLate, DateTime resultTime, bool allowRetake, bool saveForLater, bool teacherReview);
        IDataReader AssessmentResultGet(int assessmentId, int userId, int assignmentIndexId, int assessmentResultId, int viewerId);
        bool AssessmentCanTake(int assessmentId, int userId, int assignmentIndexId);
        void AssessmentResultBulkCommit(int assignmentIndexId, int lastModifyUserId);
        IDataReader AssessmentBreakdownGet(int assignmentIndexId);
        void PauseAssessments(string resultXml, int assignmentIndexId, int lastModifyUserId);
    }
}
