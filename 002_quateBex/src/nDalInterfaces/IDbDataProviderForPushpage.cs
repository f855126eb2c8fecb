/*
 * Defines data access for email newsletter pages: building templates and issues, filling them with
 * news, links, downloads, events, media, polls and announcements, sending them to distribution
 * groups in batched jobs, and tracking reads, link clicks, bounces and opt-outs. Lookups return
 * forward-only IDataReader objects or disconnected DataSet and DataTable results. Saves take flat
 * scalar arguments, business-object interfaces from clBOI.nPushpage, or XML strings that carry a
 * whole list in one argument. The batch methods all take the same job ID and job index ID, so a
 * caller working through a send carries both into every batch call.
 */
using System;
using System.Data;

using clEnum;

using clBOI = quateBex.nBusObjInterfaces;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForPushpage
    {

        //*** Templates / Issues / Pushpage Config ***
        int PushpageIdentityGet();
        IDataReader PushpageTemplatesGet(int Status);
        /// <summary>
        /// Every filter is a non-nullable value, so callers must pass both dates and a value for
        /// each int filter. Volume and issue are filtered here by int IDs, while PushpageSave takes
        /// them as strings.
        /// </summary>
        IDataReader PushpageIssuesGet(int TemplateID,
                                      int Status,
                                      DateTime StartDate,
                                      DateTime EndDate,
                                      string SearchText,                                
                                      int VolumeID,
                                      int VolumeIssueID,
                                      int PublishStatus, int ViewerID);
        IDataReader PushpageTemplatesDDLBGet(int ViewerID, bool RequireIssues);
        IDataReader PushpageIssuesDDLBGet(int TemplateID, int ViewerID);
        IDataReader PushpageIssuesPlusVolIssDDLBGet(int TemplateID, int ViewerID);
        IDataReader PushpageGet(int TemplateIssueID);
        /// <summary>
        /// Takes TemplateIssueID as input yet returns an int, and that return value is the only
        /// data this call hands back. TemplateId, PublishDate, ExpireDate and responsive are
        /// nullable, so each can be passed as null, and responsive therefore has three states
        /// rather than two. Style, content and lock data travel as XML strings.
        /// </summary>
        int PushpageSave(int TemplateIssueID,
                         string Title,
                         Nullable<int> TemplateId,
                         int PageTemplate,                        
                         bool Active,
                         string StyleXml,
                         string ContentXml,
                         string LockXml,
                         Nullable<DateTime> PublishDate,
                         Nullable<DateTime> ExpireDate,
                         string Volume,
                         string VolumeIssue,
                         int LastModifyUserID,
                         Nullable<bool> responsive);
        void PushpageDelete(int TemplateIssueID);
        /// <summary>
        /// Each of these reads keys on a single TemplateIssueID and returns its own reader, so a
        /// page that needs content, click-throughs, style and options together makes one call per
        /// part.
        /// </summary>
        IDataReader PushpageContentGet(int TemplateIssueID);
        IDataReader PushpageClickThrusGet(int TemplateIssueID);
        IDataReader PushpageClickThruDataGet(int TemplateIssueID);
        IDataReader PushpageClickThruOptionsGet(int TemplateIssueID);
        IDataReader PushpageStyleGet(int TemplateIssueID);
        IDataReader PushpageOptionsGet(int TemplateIssueID);
        IDataReader PushpageTemplateContentSettingsGet(int TemplateIssueID);

        /// <summary>
        /// Page and group access arrive as ints and the page content as an XML string, written
        /// together with the modifying user's ID.
        /// </summary>
        void PushpageTemplateContentSettingsSave(int TemplateIssueID,
                                                 int PageContentAccess,
                                                 int GroupContentAccess,
                                                 string PageContentXML,
                                                 int LastModifyUserID);
        IDataReader PushpagePageContentCategoriesGet();
        IDataReader PushpageTemplateContentGroupsGet(int TemplateID, int ContentID, int UserID);
        /// <summary>
        /// Two overloads are chosen by argument type: an int user ID selects this form and a Guid
        /// send ID selects the next. A caller holding the send ID as a string, the form
        /// PushpageUserDistributionGroupsGet takes, must parse it to a Guid first.
        /// </summary>
        IDataReader PushpagePlaceholdDataGet(int UserID);
        IDataReader PushpagePlaceholdDataGet(Guid SendID);
        /// <summary>
        /// Sets a template's active flag through a call separate from PushpageSave's Active
        /// argument, and records the user who changed it.
        /// </summary>
        void PushpageTemplateActivate(int TemplateID, bool Active, int LastModifyUserID);
        bool PushpageIsIssueRunning(int IssueID);
        IDataReader PushpageVolumeDDLBGet();
        IDataReader PushpageVolumeIssueDDLBGet();

        /// <summary>
        /// Each content kind (news, links, downloads, events, media, polls, announcements) comes in
        /// three overloads: a category ID with a date range, a context label and value with a date
        /// range, or a single ContentXML string with no dates. Links add a serverLevel to every
        /// form and media adds a leading ContentID, so those two families do not share the others'
        /// argument lists.
        /// </summary>
        IDataReader PushpageNewsGet(int CategoryID, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageNewsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageNewsGet(string ContentXML);
        IDataReader PushpageLinksGet(int CategoryID, DateTime StartDate, DateTime EndDate, int serverLevel);
        IDataReader PushpageLinksGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate, int serverLevel);
        IDataReader PushpageLinksGet(string ContentXML, int serverLevel);
        IDataReader PushpageDownloadsGet(int CategoryID, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageDownloadsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageDownloadsGet(string ContentXML);
        IDataReader PushpageEventsGet(int CategoryID, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageEventsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageEventsGet(string ContentXML);
        IDataReader PushpageMediaGet(int ContentID, int CategoryID, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageMediaGet(int ContentID, int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageMediaGet(int ContentID, string ContentXML);
        IDataReader PushpagePollsGet(int CategoryID, DateTime StartDate, DateTime EndDate);
        IDataReader PushpagePollsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate);
        IDataReader PushpagePollsGet(string ContentXML);
        IDataReader PushpageAnnouncementGet(int CategoryID, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageAnnouncementGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageAnnouncementGet(string ContentXML);

        /// <summary>
        /// Theme reads follow the per-issue reads above: one call returns the list, and separate
        /// calls return a theme's record, content and style by ThemeID.
        /// </summary>
        IDataReader PushpageThemesGet();
        IDataReader PushpageThemeGet(int ThemeID);
        IDataReader PushpageThemeContentGet(int ThemeID);
        IDataReader PushpageThemeStyleGet(int ThemeID);

        //*** Bounce Management ***
        IDataReader BounceParametersGet();
        /// <summary>
        /// Bounce and email settings are saved from a whole business object plus the acting user's
        /// ID, while the worklists below take plain filters.
        /// </summary>
        void BounceParametersUpdate(int loggedInUserId, clBOI.nPushpage.IBounceParameter bounceParameters);
        /// <summary>
        /// All five filters are non-nullable ints or a string, so every one must be supplied.
        /// </summary>
        IDataReader BounceWorklistGet(string lastName, int badType, int bounceType, int bounceValue, int jobID);
        /// <summary>
        /// Returns a disconnected DataSet rather than a reader, so the result can be kept and read
        /// after the call, and it may hold more than one table.
        /// </summary>
        DataSet BounceDescriptionsGet(int UserID);
        /// <summary>
        /// Updates many users in one call from a single XML string rather than making one call per
        /// user.
        /// </summary>
        void BounceWorklistUpdate(int loggedInUserID, string userXML);
        IDataReader CombinedBouncesGet(string lastName, int communicationType, int bounceType, int emailType, int bounceCount);
        IDataReader BounceDetailsGet(int userId, int communicationType, int bounceType, string email);
        /// <summary>
        /// Nine positional arguments: the user plus four value-and-flag pairs (email with
        /// editEmail, ccEmail with editCCEmail, emailBad with toggleEmailBad, ccEmailBad with
        /// toggleCCEmailBad). The bools share a type, so swapping two of them still compiles but
        /// changes the update.
        /// </summary>
        void CombinedWorklistUpdate(int userId,
                                    string email,
                                    bool editEmail,
                                    string ccEmail,
                                    bool editCCEmail,
                                    bool toggleEmailBad,
                                    bool emailBad,
                                    bool toggleCCEmailBad,
                                    bool ccEmailBad);

        //*** Email Settings ***
        IDataReader EmailSettingsGet();
        void EmailSettingsUpdate(int loggedInUserId, clBOI.nPushpage.IEmailSetting emailSettings);

        //*** Jobs / Distribution and Tracking ***
        IDataReader PushpageJobsGet(int Type, int status, int SearchType, string SearchValue, DateTime StartDate, DateTime EndDate, int ViewerID);
        IDataReader JobRolesGet();
        IDataReader JobUserSearch(string searchField, string searchValue, int RoleID);
        /// <summary>
        /// Returns nothing, unlike DistributionGroupSave, so this call gives no key back for a
        /// saved job.
        /// </summary>
        void PushpageJobSave(int loggedInUserID, clBOI.nPushpage.IJob job);
        IDataReader PushpageJobGet(int jobID, int viewerID);
        /// <summary>
        /// batchSize is passed to this read, and PushpageBatchLogSend takes batchSize again with
        /// the batch number, so the caller passes the same size to both for one batch.
        /// </summary>
        IDataReader PushpageBatchRecipientsGet(int jobID, int jobIndexID, int batchSize);
        /// <summary>
        /// The results of sending one batch arrive as a single sendLogXML string, keyed by job, job
        /// index, batch ID and batch number.
        /// </summary>
        void PushpageBatchLogSend(int jobID, int jobIndexID, int jobBatchID, int batchNum, int batchSize, string sendLogXML);
        /// <summary>
        /// The only batch call that returns a value.
        /// </summary>
        int PushpageBatchComplete(int jobID, int jobIndexID, int jobBatchID);
        void PushpageJobStatusChange(int loggedInUserID, int jobID, int jobStatus);
        void PushpageJobDelete(int jobID);
        /// <summary>
        /// Resends a job to the users listed in userXML. filter is the same kind of int that
        /// PushpageJobResendUsersGet takes.
        /// </summary>
        void PushpageJobResend(int loggedInUserID, int jobID, string userXML, int filter);

        IDataReader DistributionGroupsConvertGet();
        /// <summary>
        /// Takes the groups to convert as one XML string together with the acting user.
        /// </summary>
        void DistributionGroupsConvert(string listXML, int loggedInUserId);
        IDataReader DistributionGroupsGet(int type, int active, string search);
        IDataReader DistributionGroupListsAvailable(string listXML, int viewerID);
        /// <summary>
        /// Returns an int, unlike PushpageJobSave, and takes the whole group as a business object.
        /// </summary>
        int DistributionGroupSave(int loggedInUserID, clBOI.nPushpage.IDistributionGroup distributionGroup);
        /// <summary>
        /// Returns one disconnected DataTable built from a group ID plus list and user XML, with
        /// report and jobID as further int inputs.
        /// </summary>
        DataTable DistributionGroupPreviewGet(int DistributionGroupID, string listXML, string userXML, int report, int jobID, int viewerID);
        IDataReader DistributionGroupGet(int DistributionGroupID, int ViewerID);
        IDataReader DistributionGroupListsGet(int DistributionGroupID, int ViewerID);
        IDataReader DistributionGroupUsersGet(int DistributionGroupID, int ViewerID);
        void DistributionGroupDelete(int loggedInUserId, int distributionGroupID);
        IDataReader DistributionGroupsDDLBGet(int GroupType, int ViewerID, int TemplateID);
        void DistributionGroupStatusChange(int loggedInUserID, int distributionGroupID, int Status);
        IDataReader DistributionGroupCountsGet(int DistributionGroupID);

        IDataReader PushpageEditorGroupsGet(int userID);
        IDataReader PushpageEditorUsersGet();

        IDataReader PushpageEditorGroupUsersGet(int groupID);
        IDataReader PushpageEditorGroupDetailsGet(int groupID);
        IDataReader PushpageEditorGroupTemplatesGet(int groupID);
        IDataReader PushpageEditorGroupSendTestAccessGet(int groupID);
        IDataReader PushpageEditorGroupSendAccessGet(int groupID);
        /// <summary>
        /// Saves access for many groups and users in one call, with both lists passed as XML
        /// strings.
        /// </summary>
        void PushpageEditorUserAccessSave(int loggedInUserId, string groupXML, string userXML);
        /// <summary>
        /// Each of the three access levels travels with its own XML list: tempateAccess with
        /// templateXML, sendTestAccess with sendTestXML and sendAccess with sendXML. Membership
        /// comes in userXML. All are positional ints and strings, so a misordered pair still
        /// compiles.
        /// </summary>
        void PushpageEditorGroupSave(int loggedInUserID,
                                     int groupID,
                                     string groupDescription,
                                     string userXML,
                                     int tempateAccess,
                                     string templateXML,
                                     int sendTestAccess,
                                     string sendTestXML,
                                     int sendAccess,
                                     string sendXML);
        void PushpageEditorGroupDelete(int loggedInUserID, int groupID);
        /// <summary>
        /// Takes the same groupID, userXML and templateXML that PushpageEditorGroupSave writes, and
        /// returns rows rather than a bool.
        /// </summary>
        IDataReader PushpageEditorGroupValidate(int groupID, string userXML, string templateXML);

        /// <summary>
        /// The job report reads share one shape: the job ID, the viewer's ID and a filterJobID, so
        /// a single set of arguments serves them all. PushpageJobUserClicksGet adds a linkLabelID.
        /// </summary>
        IDataReader PushpageJobUsersSentGet(int jobID, int viewerID, int filterJobID);
        IDataReader PushpageJobUsersReadGet(int jobID, int viewerID, int filterJobID);
        IDataReader PushpageJobEmailsSentGet(int jobID, int viewerID, int filterJobID);
        IDataReader PushpageJobEmailsBouncedGet(int jobID, int viewerID, int filterJobID);
        IDataReader PushpageJobOptOuts(int jobID, int viewerID, int filterJobID);
        IDataReader PushpageJobSummaryGet(int jobID, int viewerID, int filterJobID);
        IDataReader PushpageJobClicksGet(int jobID, int viewerID, int filterJobID);
        IDataReader PushpageJobUserClicksGet(int jobID, int linkLabelID, int viewerID, int filterJobID);
        IDataReader PushpageJobResendsGet(int jobiD, int viewerID, int filterJobID);
        IDataReader PushpageJobUnhandledBounceGet(int jobiD, int viewerID, int filterJobID);
        /// <summary>
        /// Of the resend lookups, this one takes filter, search and show, the updated-users read
        /// takes userXML, and the counts read needs only the job.
        /// </summary>
        IDataReader PushpageJobResendUsersGet(int jobID, int filter, string search, int show);
        IDataReader PushpageJobResendUpdatedUsersGet(int jobID, string userXML);
        IDataReader PushpageJobResendCountsGet(int jobID);
        /// <summary>
        /// Read and link logging are keyed by a Guid send ID. The link log takes a URL already
        /// split into domain, path, an SSL flag, a label and a query string.
        /// </summary>
        void PushpageReadLogSet(Guid SendID);
        void PushpageLinkLogSet(Guid SendID, string Domain, string Path, Boolean Ssl, string Label, string QueryString);

        //*** Opt Outs ***
        IDataReader OptOutSettingsGet();
        void OptOutSettingsUpdate(int loggedInUserId, clBOI.nPushpage.IOptOutSetting optOutSettings);
        /// <summary>
        /// SendID is a string here and in PushpageUserOptOutSave, while the logging calls and
        /// PushpagePlaceholdDataGet take a Guid, so the two forms must carry the same value.
        /// </summary>
        IDataReader PushpageUserDistributionGroupsGet(string SendID);
        void PushpageUserOptOutSave(string SendID, int GroupID, bool PushpageUnsubscribe);

        /// <summary>
        /// Recipient updates arrive as one XML string for a given emailType.
        /// </summary>
        void UpdateRecipientStatus(string recipientXml, int emailType);
        /// <summary>
        /// blackListStatusId is nullable, so null can be passed as well as a status value.
        /// </summary>
        IDataReader GetBounceListByBlacklistStatus(int? blackListStatusId);
        void UpdateBounceBlackListStatus(int school_id, int bounceId, int blackListStatusId);
        /// <summary>
        /// Returns an int after writing a log entry. school_id may be null, and the request and
        /// response are passed as strings along with a CSLogType enum value.
        /// </summary>
        int InsertToJALREZOLog(int? school_id, clEnum.cEnum.CSLogType cs_log_type_id, string api_request, string api_response);

        /// <summary>
        /// TemplateId, PublishDate and ExpireDate are nullable, so a save can leave them unset.
        /// Style, content and lock data travel as three separate XML strings, and LastModifyUserID
        /// records who made the change.
        /// </summary>
        int PushpageSave(int TemplateIssueID, string Title, int? TemplateId, int PageTemplate, bool Active, string StyleXml, string ContentXml, string LockXml, DateTime? PublishDate, DateTime? ExpireDate, string Volume, string VolumeIssue, int LastModifyUserID);

        IDataReader PushpageLinksGet(int CategoryID, DateTime StartDate, DateTime EndDate);

        IDataReader PushpageLinksGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate);

        IDataReader PushpageLinksGet(string ContentXML);
    }
}
