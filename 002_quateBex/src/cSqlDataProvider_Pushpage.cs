/*
 * Wraps the newsletter stored procedures in thin methods that build a DbCommand through _db, bind
 * parameters and either execute it or hand back its results. Every call except the theme reads
 * sends this.SchoolId as @school_id, so the instance's school scopes each read and write. Each
 * content type (news, links, downloads, events, media, polls, announcements) is read in one of
 * three ways: by category and date window, by context label and value and date window, or by an
 * XML selection sent to a separate data procedure. Methods that return an IDataReader leave it
 * open for the caller, while the write methods return nothing and report failure only by throwing.
 */
#region Change Log 
#endregion
#region Using Directives

using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;				//Needed for List
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using nBusObjInterfaces = quateBex.nBusObjInterfaces;

#endregion

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar,
            IDbDataProviderForAddress, IDbDataProviderForEducation,
            IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone,
            IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser,
            IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll,
            IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle,
            IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch,
            IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium,
            IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile,
            IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory,
            IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload

            , IDbDataProviderForImpersonate

            , IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport

            , IDbDataProviderForDV

            , IDbDataProviderForAssignmentType        

            ,IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric


            , IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast
            , IDbDataProviderForOfficialNote,IDbDataProviderForWidget
            
            , IDbDataProviderForPageEngine
            , IDbDataProviderForDiscussion
            
            , IDbDataProviderForAdmissions
            
            , IDbDataProviderForRssReader
            
            , IDbDataProviderForGuidedTour
            
            , IDbDataProviderForOnlineSignup,IDbDataProviderForOnlineApplication,IDbDataProviderForList

            , IDbDataProviderForFaq
            , IDbDataProviderForOffer
            , IDbDataProviderForContent
            , IDbDataProviderForFormContentType
            , IDbDataProviderForAffinity
            , IDbDataProviderForAnnualFund
            , IDbDataProviderForBusinessIndex
            , IDbDataProviderForSchool   
            
            , IDbDataProviderForResourceBoard,
            IDbDataProviderForEmergencyBulletin,
            IDbDataProviderForPlayingField
               
            , IDbDataProviderForMonitorTeam
            , IDbDataProviderForEnrollment
            , IDbDataProviderForIntermediateLM


            , IDbDataProviderForLearningProfile, IDbDataProviderForAssessnent, IDbDataProviderForEnrollmentContract
            , IDbDataProviderForAward
            , IDbDataProviderForAdmissionsTest
            , IDbDataProviderForScheduleMaker
            , IDbDataProviderForDuplicateUsers
            , IDbDataProviderForLogging
            , IDbDataProviderForBulletinBoard
            , IDbDataProviderForAppTester
            , IDbDataProviderForAdmChecklist
            , IDbDataProviderForInquiry
            , IDbDataProviderForPeopleFinder
            , IDbDataProviderForAssignmentCenter
            , IDbDataProviderForGroupPageAccess
            , IDbDataProviderForScoreboardSettings
            , IDbDataProviderForTestScores
            , IDbDataProviderForInterests
            , IDbDataProviderForProspectChecklist
            , IDbDataProviderPreferenceSetting
            , IDbDataProviderForAdmProcessFile
            , IDbDataProviderForEEConnect
            , IDbDataProviderForAdmNeedsChecklist
            , IDbDataProviderForVenue
            , IDbDataProviderForSchoolForm
            , IDbDataProviderForMedical
              //Transfer School Info
            , IDbDataProviderForTransferSchool
    {
        #region PUSHPAGE
        #region Release 2.0

        #region Pushpage Templates

        // Saves the access settings and content XML of one template issue in a single
        // ExecuteNonQuery. No row count or output is read back, so a call that matches nothing
        // looks the same to the caller as one that saved.
        public void PushpageTemplateContentSettingsSave(int TemplateIssueID, int PageContentAccess, int GroupContentAccess, string PageContentXML
                                                                   , int LastModifyUserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_template_content_settings_save"))
            {
                // The school comes from the instance, not from an argument, so this method has no
                // way to save settings under a school other than the provider's own.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateIssueID);
                _db.AddInParameter(cmd, "@page_content_access", DbType.Int32, PageContentAccess);
                _db.AddInParameter(cmd, "@group_content_access", DbType.Int32, GroupContentAccess);
                // Only the XML argument is passed through cNull.CheckNull before binding, and all
                // the integers are bound as given. The XML is bound as DbType.String here, while
                // the content readers below bind their XML as DbType.Xml.
                _db.AddInParameter(cmd, "@page_content_xml", DbType.String, cNull.CheckNull(PageContentXML));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, LastModifyUserID);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region Puspage Template Content

        // Sends only the school, so the categories returned depend on the school alone and not on
        // any user or template.
        public System.Data.IDataReader PushpagePageContentCategoriesGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_ti_detail_page_content_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // Disposing the command at the end of the using block does not close the reader
                // being returned. The caller owns that reader and must close it to release the
                // connection that Enterprise Library opened for it.
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region

        // Reads the content picker rows for one template, content item and user. TemplateID is
        // bound as @ti_id, the same template-issue key that the settings save and the activation
        // save use.
        public System.Data.IDataReader PushpageTemplateContentGroupsGet(int TemplateID, int ContentID, int UserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_ti_content_picker_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateID);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, ContentID);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region Pushpage Placeholder

        // User overload: it sends the user ID and binds @send_id explicitly as DBNull, so the
        // procedure always receives all three parameters and can tell a preview from a send. For
        // example, PushpagePlaceholdDataGet(42) sends user 42 with a null send.
        public System.Data.IDataReader PushpagePlaceholdDataGet(int UserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_placeholder_data_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                // The parameter is bound as DBNull.Value rather than left out, so both overloads
                // present the same three-parameter call to dbo.pu_placeholder_data_get.
                _db.AddInParameter(cmd, "@send_id", DbType.Guid, DBNull.Value);
                return _db.ExecuteReader(cmd);
            }
        }

        // Send overload: PushpagePlaceholdDataGet(g) sends user 0 with send g, the mirror image of
        // the user overload's call.
        public System.Data.IDataReader PushpagePlaceholdDataGet(Guid SendID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_placeholder_data_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, 0); //User ID never used when passing in send id.
                _db.AddInParameter(cmd, "@send_id", DbType.Guid, SendID);
                return _db.ExecuteReader(cmd);
            }
        }

        // One method serves both activation and deactivation. Active true or false is bound as a
        // Boolean to the same procedure, together with the template key and the modifying user.
        public void PushpageTemplateActivate(int TemplateID, bool Active, int LastModifyUserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_template_active_ind_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateID);
                _db.AddInParameter(cmd, "@active_ind", DbType.Boolean, Active);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, LastModifyUserID);
                _db.ExecuteNonQuery(cmd);
            }
        }


        #endregion

        #region Pushpage General

        // Reads the first column of the first row and converts it with Convert.ToBoolean. No rows
        // gives null and so false, 0 gives false, 1 gives true and the text "True" gives true,
        // while DBNull.Value or any other text throws.
        public Boolean PushpageIsIssueRunning(int IssueID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_issue_job_status_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@issue_id", DbType.Int32, IssueID);
                return Convert.ToBoolean(_db.ExecuteScalar(cmd)); ;
            }
        }

        // Takes only the school and returns the procedure's rows as an open reader, which the
        // caller must close.
        public System.Data.IDataReader PushpageVolumeDDLBGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_pu_volume"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(cmd);

            }
        }

        // Same shape as the volume list: school-scoped, no other filters, and an open reader
        // returned for the caller to close.
        public System.Data.IDataReader PushpageVolumeIssueDDLBGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_pu_volume_issue"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(cmd);

            }
        }

        #endregion

        #region Pushpage Content

        #region News

        // Category overload: @context_label_id and @context_value are never added, so the
        // procedure receives only the school, the category and the date window.
        public System.Data.IDataReader PushpageNewsGet(int CategoryID, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_news_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, CategoryID);
                // DbType.Date binds only the date part, so a StartDate of 9:30 on a day selects
                // the same window as midnight on that day. EndDate is cut the same way.
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }

        // Context overload against the same procedure: here @category_id is never added, and the
        // label and value pair takes its place as the filter.
        public System.Data.IDataReader PushpageNewsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_news_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }

        // XML overload: it calls a separate data procedure and binds the selection as DbType.Xml.
        // Malformed XML is rejected by the server when the parameter is converted, before the
        // procedure body runs.
        public System.Data.IDataReader PushpageNewsGet(string ContentXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_news_data_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_xml", DbType.Xml, ContentXML);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region Links

        // Links follow the news pattern exactly: the category overload and the context overload
        // share dbo.pu_links_get and differ only in which filter parameters are present.
        public System.Data.IDataReader PushpageLinksGet(int CategoryID, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_links_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }

        // Context overload for links: @category_id is absent, and both dates are bound date-only
        // as in the category overload.
        public System.Data.IDataReader PushpageLinksGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_links_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads the links named in the XML selection through the separate links data procedure,
        // with the XML bound as DbType.Xml.
        public System.Data.IDataReader PushpageLinksGet(string ContentXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_links_data_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_xml", DbType.Xml, ContentXML);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #region Downloads

        // Downloads use the same three-way pattern: this category overload and the context
        // overload below both call dbo.pu_download_get.
        public System.Data.IDataReader PushpageDownloadsGet(int CategoryID, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_download_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }

        // Context overload for downloads. It sends no @category_id, so the label and value pair is
        // the only content filter besides the date window.
        public System.Data.IDataReader PushpageDownloadsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_download_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads the downloads chosen in the XML selection from dbo.pu_download_data_get, scoped to
        // the school like every other content read.
        public System.Data.IDataReader PushpageDownloadsGet(string ContentXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_download_data_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_xml", DbType.Xml, ContentXML);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #region Events

        // Events category overload. The date window is bound date-only, so events are selected by
        // whole days between StartDate and EndDate as the procedure applies them.
        public System.Data.IDataReader PushpageEventsGet(int CategoryID, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_events_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }

        // Events context overload against dbo.pu_events_get, sending the label and value pair in
        // place of a category.
        public System.Data.IDataReader PushpageEventsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_events_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads the events named in the XML selection from the separate events data procedure.
        public System.Data.IDataReader PushpageEventsGet(string ContentXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_events_data_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_xml", DbType.Xml, ContentXML);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #region Media

        // Media differs from the other content types by sending @content_id ahead of the filters.
        // It is bound in both date overloads alongside either the category or the context pair.
        public System.Data.IDataReader PushpageMediaGet(int ContentID, int CategoryID, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_media_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, ContentID);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }

        // Context overload for media: it binds @content_id, then the label and value pair, then
        // the date-only window.
        public System.Data.IDataReader PushpageMediaGet(int ContentID, int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_media_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, ContentID);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }


        public System.Data.IDataReader PushpageMediaGet(int ContentID, string ContentXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_media_data_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_xml", DbType.Xml, ContentXML);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #region Polls

        // Polls category overload against dbo.pu_poll_get, with the context parameters never
        // added.
        public System.Data.IDataReader PushpagePollsGet(int CategoryID, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_poll_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }

        // Polls context overload. It shares the procedure with the category overload, so the
        // procedure tells the two calls apart only by which parameters arrive.
        public System.Data.IDataReader PushpagePollsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_poll_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads the polls named in the XML selection from dbo.pu_poll_data_get, binding the XML as
        // DbType.Xml.
        public System.Data.IDataReader PushpagePollsGet(string ContentXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_poll_data_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_xml", DbType.Xml, ContentXML);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #region Announcement

        // Announcements category overload, following the same layout as the other content types.
        public System.Data.IDataReader PushpageAnnouncementGet(int CategoryID, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_announcement_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }

        // Announcements context overload, sending the label and value pair and the date-only
        // window to dbo.pu_announcement_get.
        public System.Data.IDataReader PushpageAnnouncementGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_announcement_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads the announcements chosen in the XML selection from the separate announcement data
        // procedure.
        public System.Data.IDataReader PushpageAnnouncementGet(string ContentXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_announcement_data_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_xml", DbType.Xml, ContentXML);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #endregion
        #region Pushpage Theme

        // The four theme reads are the only calls here that send no @school_id. This one sends no
        // parameters at all, so its result cannot vary by school through anything bound here.
        public System.Data.IDataReader PushpageThemesGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_themes_get"))
            {
                return _db.ExecuteReader(cmd);
            }
        }

        // The three detail reads take the same ThemeID, so one ID passed to each returns that
        // theme's detail, content and style rows as three separate open readers, each of which
        // must be closed.
        public System.Data.IDataReader PushpageThemeGet(int ThemeID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_theme_detail_get"))
            {
                _db.AddInParameter(cmd, "@theme_id", DbType.Int32, ThemeID);
                return _db.ExecuteReader(cmd);
            }
        }

        // Content rows for the theme, keyed only by ThemeID.
        public System.Data.IDataReader PushpageThemeContentGet(int ThemeID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_theme_detail_content_get"))
            {
                _db.AddInParameter(cmd, "@theme_id", DbType.Int32, ThemeID);
                return _db.ExecuteReader(cmd);
            }
        }

        // Style rows for the theme, keyed only by ThemeID.
        public System.Data.IDataReader PushpageThemeStyleGet(int ThemeID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_theme_detail_style_get"))
            {
                _db.AddInParameter(cmd, "@theme_id", DbType.Int32, ThemeID);
                return _db.ExecuteReader(cmd);
            }
        }


        #endregion




        #endregion

        #region 3.0 Release

        #region Bounce Parameters

        // Reads the school's bounce settings as an open reader; only the school is sent.
        public System.Data.IDataReader BounceParametersGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_pp_bounce_parameters"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Writes the bounce settings from an IBounceParameter in one call. A null bounceParameters
        // throws a NullReferenceException while the soft count is read, before anything reaches
        // the database.
        public void BounceParametersUpdate(int loggedInUserID, nBusObjInterfaces.nPushpage.IBounceParameter bounceParameters)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_pp_ins_upd_bounce_param"))
            {

                _db.AddInParameter(cmd, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                // Both bounce counts pass through cNull.GetNull before binding, whereas
                // SendIDInHeader is bound as given.
                _db.AddInParameter(cmd, "@numsoft", DbType.Int32, cNull.GetNull(bounceParameters.SoftBounceNumber));
                _db.AddInParameter(cmd, "@numhard", DbType.Int32, cNull.GetNull(bounceParameters.HardBounceNumber));
                // Always sent as false, whatever the passed settings hold, so this flag can never
                // be switched on through this method.
                _db.AddInParameter(cmd, "@subject_id_ind", DbType.Boolean, false);
                _db.AddInParameter(cmd, "@header_id_ind", DbType.Int32, bounceParameters.SendIDInHeader);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Filters the bad-address worklist by the school, a last name and four integer filters.
        // Only lastName goes through cNull.GetNull; the integers are bound as given, so a 0
        // reaches the procedure as 0, not as null.
        public System.Data.IDataReader BounceWorklistGet(String lastName, int badType, int bounceType, int bounceValue, int jobID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_pp_bounce_worklist"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@last_name", DbType.String, cNull.GetNull(lastName));
                _db.AddInParameter(cmd, "@bad_type", DbType.Int32, badType);
                _db.AddInParameter(cmd, "@bounce_type", DbType.Int32, bounceType);
                _db.AddInParameter(cmd, "@bounce_value", DbType.Int32, bounceValue);
                _db.AddInParameter(cmd, "@job_id", DbType.Int32, jobID);
                return _db.ExecuteReader(cmd);

            }
        }

        // Unlike the reader methods, ExecuteDataSet loads every result set into memory and closes
        // the connection before returning, so the caller has nothing left to close. The tables
        // take the DataAdapter's default names, Table, Table1 and so on.
        public System.Data.DataSet BounceDescriptionsGet(int UserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_pp_bounce_description"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                return _db.ExecuteDataSet(cmd);

            }
        }

        // Updates many worklist entries in one call by passing them together as a single XML
        // string. It is bound as DbType.String rather than DbType.Xml, so the procedure receives
        // it as text.
        public void BounceWorklistUpdate(int loggedInUserID, string userXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_pp_update_email_bad"))
            {

                _db.AddInParameter(cmd, "@school_id", System.Data.DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);
                _db.AddInParameter(cmd, "@users", DbType.String, userXML);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
