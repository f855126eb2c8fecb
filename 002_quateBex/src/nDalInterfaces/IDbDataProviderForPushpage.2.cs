/*
 * Sets out the database calls behind newsletter pages: templates and issues with their content,
 * style, options and click-through data, content feeds drawn into issues, themes, bounce handling,
 * e-mail and opt-out settings, send jobs with batching and sent reports, distribution groups and
 * editor groups. Most reads hand back an IDataReader, which is forward-only and keeps its
 * connection open until the caller closes it. A few calls return a DataSet or DataTable, which
 * arrives fully loaded and disconnected. Lists of users, groups, templates and settings travel as
 * XML strings, so one call can read or write many rows. Many calls also take a viewer ID, so the
 * same query can return different rows for different users.
 */
using System;
using System.Data;

using clEnum;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nBusObjInterfaces.nPushpage;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForPushpage Interface
    /// 
    /// Programmer Notes : Data Access Layer - Interface to be used with the Provider Layer to wrap functionality of the BPProvider which uses the
    /// Enterprise Library 
    /// </summary>
    public interface IDbDataProviderForPushpage
    {

        /// <summary>
        /// Takes no arguments and returns a plain int, so the caller gets a value without a reader
        /// to close.
        /// </summary>
        int PushpageIdentityGet();

        IDataReader PushpageTemplatesGet(int Status);
        /// <summary>
        /// Every filter is a plain value type, so callers must pass something for each one even
        /// when they are not filtering on it. VolumeID and VolumeIssueID are numeric here, while
        /// PushpageSave takes Volume and VolumeIssue as strings.
        /// </summary>
        IDataReader PushpageIssuesGet(int TemplateID, int Status, DateTime StartDate, DateTime EndDate, string SearchText, int VolumeID, int VolumeIssueID, int PublishStatus, int ViewerID);
        /// <summary>
        /// RequireIssues is the only switch beyond the viewer, and ViewerID ties the list to the
        /// person viewing it.
        /// </summary>
        IDataReader PushpageTemplatesDDLBGet(int ViewerID, bool RequireIssues);
        IDataReader PushpageIssuesDDLBGet(int TemplateID, int ViewerID);
        /// <summary>
        /// Takes the same arguments as PushpageIssuesDDLBGet, so a caller can switch between the
        /// two without changing what it passes.
        /// </summary>
        IDataReader PushpageIssuesPlusVolIssDDLBGet(int TemplateID, int ViewerID);

        /// <summary>
        /// This read and the ones through PushpageStyleGet all key on one TemplateIssueID, so an
        /// issue is assembled from several readers. Close each reader when done, since it holds its
        /// connection until then.
        /// </summary>
        IDataReader PushpageGet(int TemplateIssueID);
        /// <summary>
        /// TemplateId, PublishDate and ExpireDate are nullable, so a save can leave them unset.
        /// Style, content and lock data travel as three separate XML strings, and LastModifyUserID
        /// records who made the change.
        /// </summary>
        int PushpageSave(int TemplateIssueID, string Title, int? TemplateId, int PageTemplate, bool Active, string StyleXml, string ContentXml, string LockXml, DateTime? PublishDate, DateTime? ExpireDate, string Volume, string VolumeIssue, int LastModifyUserID);
        /// <summary>
        /// Unlike the save, the delete takes only the issue key and no modifying user.
        /// </summary>
        void PushpageDelete(int TemplateIssueID);
        IDataReader PushpageContentGet(int TemplateIssueID);
        IDataReader PushpageClickThrusGet(int TemplateIssueID);
        IDataReader PushpageClickThruDataGet(int TemplateIssueID);
        IDataReader PushpageClickThruOptionsGet(int TemplateIssueID);
        IDataReader PushpageStyleGet(int TemplateIssueID);

        IDataReader PushpageOptionsGet(int TemplateIssueID);
        IDataReader PushpageTemplateContentSettingsGet(int TemplateIssueID);
        /// <summary>
        /// Page and group content access go as ints beside one XML string of page content. They are
        /// keyed by the same TemplateIssueID that PushpageTemplateContentSettingsGet reads.
        /// </summary>
        void PushpageTemplateContentSettingsSave(int TemplateIssueID, int PageContentAccess, int GroupContentAccess, string PageContentXML, int LastModifyUserID);

        IDataReader PushpagePageContentCategoriesGet();
        IDataReader PushpageTemplateContentGroupsGet(int TemplateID, int ContentID, int UserID);

        /// <summary>
        /// Keyed by user. The overload below takes a Guid SendID instead, the same Guid type that
        /// keys the read and link logging calls.
        /// </summary>
        IDataReader PushpagePlaceholdDataGet(int UserID);

        IDataReader PushpagePlaceholdDataGet(Guid SendID);

        /// <summary>
        /// Active is passed as a bool, so this one call can switch a template either on or off.
        /// </summary>
        void PushpageTemplateActivate(int TemplateID, bool Active, int LastModifyUserID);
        /// <summary>
        /// Returns a bool directly, so no reader has to be opened to ask this.
        /// </summary>
        bool PushpageIsIssueRunning(int IssueID);

        IDataReader PushpageVolumeDDLBGet();
        IDataReader PushpageVolumeIssueDDLBGet();

        /// <summary>
        /// Each feed type from news through announcements has three overloads: by category within a
        /// date range, by a context label and value within a date range, or by a single XML string
        /// that carries the selection.
        /// </summary>
        IDataReader PushpageNewsGet(int CategoryID, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageNewsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageNewsGet(string ContentXML);

        IDataReader PushpageLinksGet(int CategoryID, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageLinksGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageLinksGet(string ContentXML);

        IDataReader PushpageDownloadsGet(int CategoryID, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageDownloadsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageDownloadsGet(string ContentXML);

        IDataReader PushpageEventsGet(int CategoryID, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageEventsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate);
        IDataReader PushpageEventsGet(string ContentXML);

        /// <summary>
        /// Media follows the same three shapes, but every overload also takes a leading ContentID.
        /// </summary>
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
        /// Theme reads follow the issue reads: a list, then one theme, its content and its style,
        /// each keyed by ThemeID.
        /// </summary>
        IDataReader PushpageThemesGet();
        IDataReader PushpageThemeGet(int ThemeID);
        IDataReader PushpageThemeContentGet(int ThemeID);
        IDataReader PushpageThemeStyleGet(int ThemeID);

        //Bounces
        IDataReader BounceParametersGet();
        /// <summary>
        /// Takes the settings object whole, plus the ID of the user making the change.
        /// EmailSettingsUpdate and OptOutSettingsUpdate follow the same shape.
        /// </summary>
        void BounceParametersUpdate(int loggedInUserId, IBounceParameter bounceParameters);

        IDataReader BounceWorklistGet(string lastName, int badType, int bounceType, int bounceValue, int jobID);
        /// <summary>
        /// Returns a DataSet rather than a reader, so all description tables come back loaded at
        /// once with no connection left open.
        /// </summary>
        DataSet BounceDescriptionsGet(int UserID);
        /// <summary>
        /// All worklist changes for many users go in one XML string, so one call applies the whole
        /// batch.
        /// </summary>
        void BounceWorklistUpdate(int loggedInUserID, string userXML);

        IDataReader CombinedBouncesGet(string lastName, int communicationType, int bounceType, int emailType, int bounceCount);
        /// <summary>
        /// Narrows the combined list to one user, communication type, bounce type and address.
        /// </summary>
        IDataReader BounceDetailsGet(int userId, int communicationType, int bounceType, string email);
        /// <summary>
        /// Values arrive in pairs, each flag beside its value: editEmail with email, toggleEmailBad
        /// with emailBad, and the same for the CC fields. One call can therefore carry any mix of
        /// changes.
        /// </summary>
        void CombinedWorklistUpdate(int userId, string email, bool editEmail, string ccEmail, bool editCCEmail, bool toggleEmailBad, bool emailBad, bool toggleCCEmailBad, bool ccEmailBad);

        // Email Settings
        IDataReader EmailSettingsGet();
        void EmailSettingsUpdate(int loggedInUserId, IEmailSetting emailSettings);

        //Jobs
        IDataReader PushpageJobsGet(int Type, int status, int SearchType, string SearchValue, DateTime StartDate, DateTime EndDate, int ViewerID);
        IDataReader JobRolesGet();
        IDataReader JobUserSearch(string searchField, string searchValue, int RoleID);

        /// <summary>
        /// The job goes as one object together with the acting user's ID. Nothing is returned,
        /// unlike DistributionGroupSave, which returns an int.
        /// </summary>
        void PushpageJobSave(int loggedInUserID, IJob job);
        IDataReader PushpageJobGet(int jobID, int viewerID);
        //Batching
        IDataReader PushpageBatchRecipientsGet(int jobID, int jobIndexID, int batchSize);
        /// <summary>
        /// Pairs with PushpageBatchRecipientsGet: both take jobID, jobIndexID and batchSize. The
        /// log adds the batch ID, the batch number and an XML send log, so a batch's results are
        /// recorded against the same keys its recipients were fetched with.
        /// </summary>
        void PushpageBatchLogSend(int jobID, int jobIndexID, int jobBatchID, int batchNum, int batchSize, string sendLogXML);
        //Status
        void PushpageJobStatusChange(int loggedInUserID, int jobID, int jobStatus);
        //Delete
        void PushpageJobDelete(int jobID);
        //Job users
        void PushpageJobResend(int loggedInUserID, int jobID, string userXML, int filter);

        //Distribution Group listing
        IDataReader DistributionGroupsConvertGet();
        /// <summary>
        /// Takes its list selection as one XML string together with the acting user's ID.
        /// </summary>
        void DistributionGroupsConvert(string listXML, int loggedInUserId);
        /// <summary>
        /// type and active are ints rather than bools, so either filter can take more than two
        /// values.
        /// </summary>
        IDataReader DistributionGroupsGet(int type, int active, string search);
        IDataReader DistributionGroupListsAvailable(string listXML, int viewerID);
        /// <summary>
        /// Returns an int, unlike the other distribution group writes, which return nothing.
        /// </summary>
        int DistributionGroupSave(int loggedInUserID, IDistributionGroup distributionGroup);
        /// <summary>
        /// Returns a DataTable, loaded and disconnected. It is built from a group ID, list and user
        /// XML, a report switch, a job ID and the viewer.
        /// </summary>
        DataTable DistributionGroupPreviewGet(int DistributionGroupID, string listXML, string userXML, int report, int jobID, int viewerID);
        IDataReader DistributionGroupGet(int DistributionGroupID, int ViewerID);
        IDataReader DistributionGroupListsGet(int DistributionGroupID, int ViewerID);
        IDataReader DistributionGroupUsersGet(int DistributionGroupID, int ViewerID);
        void DistributionGroupDelete(int loggedInUserId, int distributionGroupID);
        /// <summary>
        /// TemplateID lets the group list depend on the template as well as on GroupType and the
        /// viewer.
        /// </summary>
        IDataReader DistributionGroupsDDLBGet(int GroupType, int ViewerID, int TemplateID);
        void DistributionGroupStatusChange(int loggedInUserID, int distributionGroupID, int Status);
        IDataReader DistributionGroupCountsGet(int DistributionGroupID);

        // Editor Groups
        IDataReader PushpageEditorGroupsGet(int userID);
        IDataReader PushpageEditorUsersGet();
        IDataReader PushpageEditorGroupUsersGet(int groupID);
        IDataReader PushpageEditorGroupDetailsGet(int groupID);
        IDataReader PushpageEditorGroupTemplatesGet(int groupID);
        IDataReader PushpageEditorGroupSendTestAccessGet(int groupID);
        IDataReader PushpageEditorGroupSendAccessGet(int groupID);
        /// <summary>
        /// Access is saved from two XML strings, one of groups and one of users, in a single call.
        /// </summary>
        void PushpageEditorUserAccessSave(int loggedInUserId, string groupXML, string userXML);
        /// <summary>
        /// Each access kind comes as an int level beside an XML list: templates, send-test and
        /// send. One call therefore stores the group's description, members and all three access
        /// sets.
        /// </summary>
        void PushpageEditorGroupSave(int loggedInUserID, int groupID, string groupDescription, string userXML, int tempateAccess, string templateXML,
            int sendTestAccess, string sendTestXML, int sendAccess, string sendXML);
        void PushpageEditorGroupDelete(int loggedInUserID, int groupID);
        /// <summary>
        /// Takes the same group ID, user XML and template XML that the save takes.
        /// </summary>
        IDataReader PushpageEditorGroupValidate(int groupID, string userXML, string templateXML);

        //Sent Reports
        IDataReader PushpageJobUsersSentGet(int jobID, int viewerID, int filterJobID);
        /// <summary>
        /// Every sent report shares the same three keys, jobID, viewerID and filterJobID, so
        /// callers can pass one set of arguments to each. PushpageJobUserClicksGet adds linkLabelID
        /// to narrow the result to one link.
        /// </summary>
        IDataReader PushpageJobUsersReadGet(int jobID, int viewerID, int filterJobID);
        IDataReader PushpageJobEmailsSentGet(int jobID, int viewerID, int filterJobID);
        IDataReader PushpageJobEmailsBouncedGet(int jobID, int viewerID, int filterJobID);
        IDataReader PushpageJobOptOuts(int jobID, int viewerID, int filterJobID);
        IDataReader PushpageJobSummaryGet(int jobID, int viewerID, int filterJobID);
        IDataReader PushpageJobClicksGet(int jobID, int viewerID, int filterJobID);
        IDataReader PushpageJobUserClicksGet(int jobID, int linkLabelID, int viewerID, int filterJobID);
        IDataReader PushpageJobResendsGet(int jobiD, int viewerID, int filterJobID);
        IDataReader PushpageJobUnhandledBounceGet(int jobiD, int viewerID, int filterJobID);

        //Job resend
        IDataReader PushpageJobResendUsersGet(int jobID, int filter, string search, int show);
        /// <summary>
        /// The users to read back for the job are passed as one XML string.
        /// </summary>
        IDataReader PushpageJobResendUpdatedUsersGet(int jobID, string userXML);
        IDataReader PushpageJobResendCountsGet(int jobID);
        //Read Logging
        void PushpageReadLogSet(Guid SendID);
        /// <summary>
        /// Logs one link use against a SendID. The URL arrives split into domain, path, SSL flag,
        /// label and query string, so each part is stored separately rather than as one string.
        /// </summary>
        void PushpageLinkLogSet(Guid SendID, string Domain, string Path, bool Ssl, string Label, string QueryString);

        // OptOut Settings
        IDataReader OptOutSettingsGet();
        void OptOutSettingsUpdate(int loggedInUserId, IOptOutSetting optOutSettings);

        // Pushpage User - Distribution Groups
        IDataReader PushpageUserDistributionGroupsGet(string SendID);
        /// <summary>
        /// SendID is a string here and in PushpageUserDistributionGroupsGet, while the read and
        /// link logs take it as a Guid, so callers pass its text form. PushpageUnsubscribe sets the
        /// opt-out for one GroupID.
        /// </summary>
        void PushpageUserOptOutSave(string SendID, int GroupID, bool PushpageUnsubscribe);
    }
}
