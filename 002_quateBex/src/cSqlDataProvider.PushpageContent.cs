/*
 * Reads and writes e-mail newsletter issue data for one school through stored procedures called on
 * the Enterprise Library Database object _db. Each method builds a stored-procedure command, adds
 * @school_id from SchoolId so the call is scoped to one school, adds its own parameters, and runs
 * the command as a scalar, a non-query or a reader. Writes return nothing or a single value. Reads
 * hand back an open IDataReader that the caller must read and close. Most content reads come in
 * three overloads: by category, by context label and value, or by a content XML document sent to a
 * separate *_data_get procedure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nProvider;
using quateBex.nDalInterfaces;
using System.Xml;
using System.Web;
using clEnum;
using System.Data.Common;

namespace quateBex
{
    /// <summary>
    /// Implements IDbDataProvider accessor interfaces by using SQL Server gateway via
    /// ADO.NET data access 
    /// </summary>
    public partial class cSqlDataProvider : cSqlDataProviderBase,
                                    IDbDataProvider,
                                    IDbDataProviderForAthletics,
                                    IDbDataProviderForAuthorization,
                                    IDbDataProviderForCalendar,
                                    IDbDataProviderForAddress,
                                    IDbDataProviderForEducation,
                                    IDbDataProviderForEmergencyContact,
                                    IDbDataProviderForMedia,
                                    IDbDataProviderForOccupation,
                                    IDbDataProviderForPhone,
                                    IDbDataProviderForRelationship,
                                    IDbDataProviderForRole,
                                    IDbDataProviderForSchoolInfo,
                                    IDbDataProviderForSecurity,
                                    IDbDataProviderForUser,
                                    IDbDataProviderForVendor,
                                    IDbDataProviderForCM,
                                    IDbDataProviderForCMPhoto,
                                    IDbDataProviderForAudio,
                                    IDbDataProviderForVideo,
                                    IDbDataProviderForPoll,
                                    IDbDataProviderForTrivia,
                                    IDbDataProviderForListManager,
                                    IDbDataProviderForPushpage,
                                    IDbDataProviderForStyle,
                                    IDbDataProviderForUserFiles,
                                    IDbDataProviderForGroups,
                                    IDbDataProviderForNotification,
                                    IDbDataProviderForSearch,
                                    IDbDataProviderForAssignment,
                                    IDbDataProviderForPortal,
                                    IDbDataProviderForPerformanceHistory,
                                    IDbDataProviderForMessagePodium,
                                    IDbDataProviderForMessage,
                                    IDbDataProviderForText,
                                    IDbDataProviderForNews,
                                    IDbDataProviderForEvents,
                                    IDbDataProviderForMobile,
                                    IDbDataProviderForSchedule,
                                    IDbDataProviderForAnnouncement,
                                    IDbDataProviderForFormsCommerce,
                                    IDbDataProviderForDirectory,
                                    IDbDataProviderForAttendance,
                                    IDbDataProviderForLink,
                                    IDbDataProviderForDownload,
                                    IDbDataProviderForImpersonate,
                                    IDbDataProviderForWhConsole,
                                    IDbDataProviderForP3Engine,
                                    IDbDataProviderForGradeBook,
                                    IDbDataProviderForReport,
                                    IDbDataProviderForDV,
                                    IDbDataProviderForAssignmentType,
                                    IDbDataProviderForGrading,
                                    IDbDataProviderForDataDirect,
                                    IDbDataProviderForSyllabus,
                                    IDbDataProviderForGradingRubric,
                                    IDbDataProviderForExpectations,
                                    IDbDataProviderForNewsComment,
                                    IDbDataProviderForTopic,
                                    IDbDataProviderForBroadcast,
                                    IDbDataProviderForOfficialNote,
                                    IDbDataProviderForWidget,
                                    IDbDataProviderForPageEngine,
                                    IDbDataProviderForDiscussion,
                                    IDbDataProviderForAdmissions,
                                    IDbDataProviderForRssReader,
                                    IDbDataProviderForGuidedTour,
                                    IDbDataProviderForOnlineSignup,
                                    IDbDataProviderForOnlineApplication,
                                    IDbDataProviderForList,
                                    IDbDataProviderForFaq,
                                    IDbDataProviderForOffer,
                                    IDbDataProviderForContent,
                                    IDbDataProviderForFormContentType,
                                    IDbDataProviderForAffinity,
                                    IDbDataProviderForAnnualFund,
                                    IDbDataProviderForBusinessIndex,
                                    IDbDataProviderForSchool,
                                    IDbDataProviderForResourceBoard,
                                    IDbDataProviderForEmergencyBulletin,
                                    IDbDataProviderForPlayingField,
                                    IDbDataProviderForMonitorTeam,
                                    IDbDataProviderForEnrollment,
                                    IDbDataProviderForIntermediateLM,
                                    IDbDataProviderForLearningProfile,
                                    IDbDataProviderForAssessment,
                                    IDbDataProviderForEnrollmentContract,
                                    IDbDataProviderForAward,
                                    IDbDataProviderForAdmissionsTest,
                                    IDbDataProviderForScheduleMaker,
                                    IDbDataProviderForDuplicateUsers,
                                    IDbDataProviderForLogging,
                                    IDbDataProviderForBulletinBoard,
                                    IDbDataProviderForAppTester,
                                    IDbDataProviderForAdmChecklist,
                                    IDbDataProviderForInquiry,
                                    IDbDataProviderForPeopleFinder,
                                    IDbDataProviderForAssignmentCenter,
                                    IDbDataProviderForGroupPageAccess,
                                    IDbDataProviderForScoreboardSettings,
                                    IDbDataProviderForTestScores,
                                    IDbDataProviderForInterests,
                                    IDbDataProviderForProspectChecklist,
                                    IDbDataProviderPreferenceSetting,
                                    IDbDataProviderForAdmProcessFile,
                                    IDbDataProviderForEEConnect,
                                    IDbDataProviderForAdmNeedsChecklist,
                                    IDbDataProviderForVenue,
                                    IDbDataProviderForSchoolForm,
                                    IDbDataProviderForMedical,
                                    IDbDataProviderForTransferSchool,
                                    IDbDataProviderForGoogleApi,
                                    IDbDataProviderForPersonnelTypes,
                                    IDbDataProviderForRegister,
                                    IDbDataProviderForDorm,
                                    IDbDataProviderForFinancials,
                                    IDbDataProviderForPaymentServices,
                                    IDbDataProviderForCustomFields,
                                    IDbDataProviderForLti,
                                    IDbDataProviderForConduct,
                                    IDbDataProviderForFilterableViews,
                                    IDbDataProviderForAdvisory,
                                    IDbDataProviderForConnectRE,
                                    IDbDataProviderForBackgroundJobs,
                                    IDbDataProviderForAdmProfileSettings,
                                    IDbDataProviderForSmartTuition,
                                    IDbDataProviderForSsatb
    {
        #region IDbDataProviderForPushpage

        /// <summary>
        /// Saves a pushpage.
        /// </summary>
        /// <param name="TemplateIssueID">Template Issue ID of pushpage to save.</param>
        public int PushpageSave(int TemplateIssueID, string Title, int? TemplateId, int PageTemplate, bool Active, string StyleXml, string ContentXml, string LockXML, DateTime? PublishDate, DateTime? ExpireDate, string Volume, string VolumeIssue, int LastModifyUserID, bool? responsive)
        {
            // The command is disposed when the block ends. The scalar is read and converted before
            // that, so the returned value does not depend on the command afterwards.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_template_issue_save"))
            {
                // @school_id goes first in every method here and ties the write to the school this
                // provider serves. TemplateIssueID is sent unchanged as @ti_id, which picks the
                // issue the procedure saves.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ti_id", DbType.Int32, TemplateIssueID);
                _db.AddInParameter(dbCommand, "@ti_name", DbType.String, Title);
                // A missing template is sent as an explicit DBNull, so @template_id is always
                // present and the procedure gets SQL NULL. This differs from the dates below,
                // where a missing value omits the parameter.
                if (TemplateId.HasValue)
                    _db.AddInParameter(dbCommand, "@template_id", DbType.Int32, TemplateId);
                else
                    _db.AddInParameter(dbCommand, "@template_id", DbType.Int32, DBNull.Value);
                // PageTemplate is bound to @layout_id, not to @template_id. The two parameters
                // carry different arguments, so swapping them would change what the procedure
                // receives for each.
                _db.AddInParameter(dbCommand, "@layout_id", DbType.Int32, PageTemplate);
                _db.AddInParameter(dbCommand, "@active_ind", DbType.Boolean, Active);
                // The three XML strings pass through cNull.CheckNull before binding. They are
                // typed DbType.String rather than DbType.Xml, so the procedure receives them as
                // plain text rather than as XML.
                _db.AddInParameter(dbCommand, "@style_xml", DbType.String, cNull.CheckNull(StyleXml));
                _db.AddInParameter(dbCommand, "@content_xml", DbType.String, cNull.CheckNull(ContentXml));
                _db.AddInParameter(dbCommand, "@lock_xml", DbType.String, cNull.CheckNull(LockXML));
                // A null publish or expire date adds no parameter at all, so the procedure's own
                // default for @publish_date or @expire_date applies. DbType.Date keeps only the
                // calendar day, so a value at mid-afternoon is sent as that day with no time.
                if (PublishDate.HasValue)
                    _db.AddInParameter(dbCommand, "@publish_date", DbType.Date, PublishDate);
                if (ExpireDate.HasValue)
                    _db.AddInParameter(dbCommand, "@expire_date", DbType.Date, ExpireDate);
                // The volume and volume-issue descriptions are free text and also go through
                // cNull.CheckNull. They pair with the lists read by PushpageVolumeDDLBGet and
                // PushpageVolumeIssueDDLBGet further down.
                _db.AddInParameter(dbCommand, "@volume_description", DbType.String, cNull.CheckNull(Volume));
                _db.AddInParameter(dbCommand, "@volume_issue_description", DbType.String, cNull.CheckNull(VolumeIssue));
                // The modifying user is always sent, for new and existing issues alike, with no
                // null case.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, LastModifyUserID);
                // When responsive is null the parameter is left off, so the procedure uses its
                // default. When it has a value, the unwrapped bool is bound.
                if(responsive.HasValue)
                    _db.AddInParameter(dbCommand, "@responsive", DbType.Boolean, responsive.Value);

                // ExecuteScalar yields the first column of the first row. Convert.ToInt32 turns a
                // null result (no rows) into 0 and throws InvalidCastException when that cell is
                // DBNull, so a caller can see 0 or an exception instead of a positive value.
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        /// <summary>
        /// Deletes a pushpage.
        /// </summary>
        /// <param name="TemplateIssueId">Issue ID of pushpage to delete.</param>
        public void PushpageDelete(int TemplateIssueId)
        {
            // The delete is keyed by both the school and the issue id, so an id belonging to
            // another school is sent with this school's id instead.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_template_issue_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ti_id", DbType.Int32, TemplateIssueId);

                // The affected-row count from ExecuteNonQuery is not used, so the caller gets no
                // signal whether any row matched.
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Gets the contents of a pushpage.
        /// </summary>
        /// <param name="TemplateIssueID">Template ID of page to get.</param>
        public IDataReader PushpageContentGet(int TemplateIssueID)
        {
            // This returns a reader over the issue's stored content. The using block disposes only
            // the command, and the reader stays open. Closing the reader releases the connection
            // the library opened for it, so the caller must wrap the reader in a using block or
            // close it. The same holds for every reader-returning method below.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_ti_detail_content_get"))
            {
                // The school and issue pair is the whole key here, and it is sent the same way by
                // the click-thru, options and style reads that follow.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ti_id", DbType.Int32, TemplateIssueID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Returns the information for the Grid.
        /// </summary>
        /// <returns></returns>
        public IDataReader PushpageClickThrusGet(int TemplateIssueID)
        {
            // This feeds the click-thru grid for one issue. It differs from the next method only
            // in the procedure called, so the two readers come back with different result sets for
            // the same arguments.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_ti_detail_clickthru_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ti_id", DbType.Int32, TemplateIssueID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Returns the information for Clickthru Data and Settings.
        /// </summary>
        /// <param name="TemplateIssueID"></param>
        /// <returns></returns>
        public IDataReader PushpageClickThruDataGet(int TemplateIssueID)
        {
            // This reads the click-thru data and settings for the same school and issue pair.
            // Which rows and columns come back is set entirely by pu_ti_detail_clickthru_data_get.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_ti_detail_clickthru_data_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ti_id", DbType.Int32, TemplateIssueID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Returns the information for the Clickthru Options
        /// </summary>
        /// <param name="TemplateIssueID"></param>
        /// <returns></returns>
        public IDataReader PushpageClickThruOptionsGet(int TemplateIssueID)
        {
            // This calls pu_ti_detail_options_get with the same two parameters as
            // PushpageOptionsGet below, so both methods return the same result set. A change to
            // the call in one should be mirrored in the other if they are to stay equal.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_ti_detail_options_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ti_id", DbType.Int32, TemplateIssueID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Returns the Style Underline Background and Placeholders Data
        /// </summary>
        /// <param name="TemplateIssueID"></param>
        /// <returns></returns>
        public IDataReader PushpageStyleGet(int TemplateIssueID)
        {
            // The style read for one issue returns whatever pu_ti_detail_style_get selects for
            // that school and issue. It takes the same key as the other detail reads, so all the
            // detail screens for one issue line up by @ti_id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_ti_detail_style_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ti_id", DbType.Int32, TemplateIssueID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Get the Options
        /// </summary>
        /// <param name="TemplateIssueID"></param>
        /// <returns></returns>
        public IDataReader PushpageOptionsGet(int TemplateIssueID)
        {
            // This is the same procedure and parameters as PushpageClickThruOptionsGet. Both names
            // reach identical data.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_ti_detail_options_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ti_id", DbType.Int32, TemplateIssueID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Get Pushpage Content Settings
        /// </summary>
        /// <param name="TemplateIssueID"></param>
        /// <returns></returns>
        public IDataReader PushpageTemplateContentSettingsGet(int TemplateIssueID)
        {
            // This reads the content-access settings that PushpageTemplateContentSettingsSave
            // writes, keyed by the same school and issue pair.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_template_content_settings_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ti_id", DbType.Int32, TemplateIssueID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save the Pushpage Content Settings
        /// </summary>
        /// <param name="TemplateIssueID"></param>
        /// <param name="PageContentAccess"></param>
        /// <param name="GroupContentAccess"></param>
        /// <param name="PageContentXML"></param>
        /// <param name="LastModifyUserID"></param>
        public void PushpageTemplateContentSettingsSave(int TemplateIssueID, int PageContentAccess, int GroupContentAccess, string PageContentXML, int LastModifyUserID)
        {
            // This is the write side of PushpageTemplateContentSettingsGet. The two access values
            // go over as integers unchanged, so their meaning is whatever the procedure and the
            // callers agree on.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_template_content_settings_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ti_id", DbType.Int32, TemplateIssueID);
                _db.AddInParameter(dbCommand, "@page_content_access", DbType.Int32, PageContentAccess);
                _db.AddInParameter(dbCommand, "@group_content_access", DbType.Int32, GroupContentAccess);
                // The page-content XML is sent as DbType.String after cNull.CheckNull, like the
                // XML in PushpageSave, not as DbType.Xml as in the *_data_get reads.
                _db.AddInParameter(dbCommand, "@page_content_xml", DbType.String, cNull.CheckNull(PageContentXML));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, LastModifyUserID);

                // No value comes back, so a failed save only shows up as an exception raised by
                // the call.
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// View Page Content Categories
        /// </summary>
        /// <returns></returns>
        public IDataReader PushpagePageContentCategoriesGet()
        {
            // Only @school_id is sent, so this returns the school's whole category list rather
            // than one issue's.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_ti_detail_page_content_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Get Available Pushpages
        /// </summary>
        /// <param name="TemplateID"></param>
        /// <param name="ContentID"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public IDataReader PushpageTemplateContentGroupsGet(int TemplateID, int ContentID, int UserID)
        {
            // TemplateID is bound to @ti_id, the parameter the issue methods use. ContentID and
            // UserID let the procedure return picker rows for one content type and one user.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_ti_content_picker_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ti_id", DbType.Int32, TemplateID);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, ContentID);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Get Placeholder Data
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public IDataReader PushpagePlaceholdDataGet(int UserID)
        {
            // Both PushpagePlaceholdDataGet overloads call the same procedure with all three
            // parameters present. This one fills @user_id and sends @send_id as DBNull, so the
            // lookup is by user.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_placeholder_data_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);
                // DBNull is bound explicitly rather than the parameter being omitted, so the
                // procedure always sees @send_id, here as SQL NULL.
                _db.AddInParameter(dbCommand, "@send_id", DbType.Guid, DBNull.Value);
                return _db.ExecuteReader(dbCommand);
            }
        }
        /// <summary>
        /// Get Placeholder Data
        /// </summary>
        /// <param name="SendID"></param>
        /// <returns></returns>
        public IDataReader PushpagePlaceholdDataGet(Guid SendID)
        {
            // The Guid overload looks placeholders up by send instead. @user_id is fixed at 0 and
            // the real key is the SendID value.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_placeholder_data_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The user id is hard-coded as 0 rather than DBNull, so the procedure receives a
                // zero integer, not NULL, in this overload.
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, 0);
                _db.AddInParameter(dbCommand, "@send_id", DbType.Guid, SendID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Enables or Disables a Pushpage Template
        /// </summary>
        /// <param name="TemplateID"></param>
        /// <param name="Active"></param>
        /// <param name="LastModifyUserID"></param>
        public void PushpageTemplateActivate(int TemplateID, bool Active, int LastModifyUserID)
        {
            // TemplateID is bound to @ti_id. The procedure sets the active flag to Active and
            // records LastModifyUserID, and nothing comes back.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_template_active_ind_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ti_id", DbType.Int32, TemplateID);
                _db.AddInParameter(dbCommand, "@active_ind", DbType.Boolean, Active);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, LastModifyUserID);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Determines if there is an issue job running.
        /// </summary>
        /// <param name="IssueID"></param>
        /// <returns></returns>
        public bool PushpageIsIssueRunning(int IssueID)
        {
            // The running check is keyed by @issue_id, not @ti_id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_issue_job_status_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@issue_id", DbType.Int32, IssueID);
                // Convert.ToBoolean maps the scalar as follows: a null result (no rows) gives
                // false, a numeric 0 gives false, any other number such as 1 gives true, and a
                // string must read True or False. A DBNull cell throws InvalidCastException.
                return Convert.ToBoolean(_db.ExecuteScalar(dbCommand));
            }
        }

        /// <summary>
        /// Gets the volume drop down
        /// </summary>
        /// <returns></returns>
        public IDataReader PushpageVolumeDDLBGet()
        {
            // This fills the volume drop-down for the whole school and takes no issue filter. It
            // pairs with the volume description saved in PushpageSave.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ddlb_pu_volume"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets the volume issue drop down
        /// </summary>
        /// <returns></returns>
        public IDataReader PushpageVolumeIssueDDLBGet()
        {
            // This fills the volume-issue drop-down for the school, like the volume list above,
            // with no per-issue filter.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ddlb_pu_volume_issue"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets the page news
        /// </summary>
        /// <param name="CategoryID"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public IDataReader PushpageNewsGet(int CategoryID, DateTime StartDate, DateTime EndDate)
        {
            // The category overload and the context overload below share pu_news_get. Each sends
            // only its own filter parameters, so the omitted ones take the procedure's defaults.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_news_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, CategoryID);
                // Both ends of the range are sent as DbType.Date, so any time of day is dropped.
                // An EndDate late in the afternoon becomes that day's date, and whether the end
                // day is included is decided in the procedure.
                _db.AddInParameter(dbCommand, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets context news
        /// </summary>
        /// <param name="ContextLabelID"></param>
        /// <param name="ContextValue"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public IDataReader PushpageNewsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            // The context overload replaces @category_id with @context_label_id and
            // @context_value. The pair is passed as given, with no checking here.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_news_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(dbCommand, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets news by content XML
        /// </summary>
        /// <param name="ContentXML"></param>
        /// <returns></returns>
        public IDataReader PushpageNewsGet(string ContentXML)
        {
            // The XML overload switches to pu_news_data_get and sends no date range. The content
            // XML alone selects the news, and it is typed DbType.Xml, so it must be well-formed
            // XML for the call to succeed.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_news_data_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@content_xml", DbType.Xml, ContentXML);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets the page links by content filter
        /// </summary>
        /// <param name="CategoryID"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="serverLevel"></param>
        /// <returns></returns>
        public IDataReader PushpageLinksGet(int CategoryID, DateTime StartDate, DateTime EndDate, int serverLevel)
        {
            // Links add @server_level to the category filter, and it is passed through unchanged.
            // Every links overload carries it.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_links_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(dbCommand, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, EndDate);
                // serverLevel is forwarded unchanged, so its valid values are whatever
                // pu_links_get accepts.
                _db.AddInParameter(dbCommand, "@server_level", DbType.Int32, serverLevel);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets the page links by context filter
        /// </summary>
        /// <param name="ContextLabelID"></param>
        /// <param name="ContextValue"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="serverLevel"></param>
        /// <returns></returns>
        public IDataReader PushpageLinksGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate, int serverLevel)
        {
            // This overload keeps the same procedure as the category version. Only the filter pair
            // differs, and the date range and server level are sent the same way.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_links_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(dbCommand, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, EndDate);
                _db.AddInParameter(dbCommand, "@server_level", DbType.Int32, serverLevel);
                return _db.ExecuteReader(dbCommand);
            }
        }
        
        /// <summary>
        /// Gets a list of page links by page content xml
        /// </summary>
        /// <param name="ContentXML"></param>
        /// <param name="serverLevel"></param>
        /// <returns></returns>
        public IDataReader PushpageLinksGet(string ContentXML, int serverLevel)
        {
            // The XML read for links goes to pu_links_data_get and keeps @server_level beside the
            // XML, unlike the news, downloads and events XML reads, which send only the school and
            // the XML.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_links_data_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@content_xml", DbType.Xml, ContentXML);
                _db.AddInParameter(dbCommand, "@server_level", DbType.Int32, serverLevel);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets a list of page downloads
        /// </summary>
        /// <param name="CategoryID"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public IDataReader PushpageDownloadsGet(int CategoryID, DateTime StartDate, DateTime EndDate)
        {
            // Downloads follow the same three-overload shape as news. The category and context
            // overloads share pu_download_get and differ only in which filter parameters they add.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_download_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(dbCommand, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets the page downloads by helper context
        /// </summary>
        /// <param name="ContextLabelID"></param>
        /// <param name="ContextValue"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public IDataReader PushpageDownloadsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            // The context pair stands in for @category_id, and the omitted category takes the
            // procedure's default.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_download_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(dbCommand, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets a list of page downloads by page content xml
        /// </summary>
        /// <param name="ContentXML"></param>
        /// <returns></returns>
        public IDataReader PushpageDownloadsGet(string ContentXML)
        {
            // The XML version uses pu_download_data_get with no dates. Selection comes wholly from
            // the DbType.Xml content.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_download_data_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@content_xml", DbType.Xml, ContentXML);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets a list of page events
        /// </summary>
        /// <param name="CategoryID"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public IDataReader PushpageEventsGet(int CategoryID, DateTime StartDate, DateTime EndDate)
        {
            // Events repeat the news pattern. pu_events_get is filtered by category here and by
            // context in the next overload, with whole-day dates in both.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_events_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(dbCommand, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets page events by context
        /// </summary>
        /// <param name="ContextLabelID"></param>
        /// <param name="ContextValue"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public IDataReader PushpageEventsGet(int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            // In this overload @category_id is left off, so a procedure default applies.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_events_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(dbCommand, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets a list of page events by content xml
        /// </summary>
        /// <param name="ContentXML"></param>
        /// <returns></returns>
        public IDataReader PushpageEventsGet(string ContentXML)
        {
            // pu_events_data_get takes only the school and the content XML, so no date range
            // narrows the result.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_events_data_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@content_xml", DbType.Xml, ContentXML);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets a list of page media
        /// </summary>
        /// <param name="ContentID"></param>
        /// <param name="CategoryID"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public IDataReader PushpageMediaGet(int ContentID, int CategoryID, DateTime StartDate, DateTime EndDate)
        {
            // Media adds @content_id ahead of the filter. The category and context overloads of
            // pu_media_get both send it, together with whole-day start and end dates.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_media_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, ContentID);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(dbCommand, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets a list of media with context
        /// </summary>
        /// <param name="ContentID"></param>
        /// <param name="ContextLabelID"></param>
        /// <param name="ContextValue"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public IDataReader PushpageMediaGet(int ContentID, int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            // The context overload of media keeps @content_id and swaps the category for the label
            // and value pair.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_media_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, ContentID);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, ContextLabelID);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, ContextValue);
                _db.AddInParameter(dbCommand, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets a lsit of media based on the content xml
        /// </summary>
        /// <param name="ContentID"></param>
        /// <param name="ContentXML"></param>
        /// <returns></returns>
        public IDataReader PushpageMediaGet(int ContentID, string ContentXML)
        {
            // This overload calls pu_media_data_get with only the school and the content XML. The
            // selection is driven by the XML, which is typed DbType.Xml.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_media_data_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@content_xml", DbType.Xml, ContentXML);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets a list of polls
        /// </summary>
        /// <param name="CategoryID"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public IDataReader PushpagePollsGet(int CategoryID, DateTime StartDate, DateTime EndDate)
        {
            // Polls have only the category overload. pu_poll_get receives the category and a
            // whole-day date range for the school.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_poll_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(dbCommand, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.Date, EndDate);
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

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
    }
}
