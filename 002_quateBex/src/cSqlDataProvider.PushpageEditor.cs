/*
 * Runs stored procedures that manage newsletter editor permissions, report per-job delivery, log
 * reads and link clicks, handle opt-outs and resend preparation, copy style templates, and query
 * or bulk-save course assignments. Almost every call is scoped to the current school by binding
 * this.SchoolId as @school_id. Each method follows one pattern: build a stored-procedure command
 * through _db, bind named parameters, execute, then return a reader, a DataSet, an output value or
 * nothing. Reader results come back from inside the using block, so the caller owns the open
 * reader and must close it. Apart from SchoolId and _db, no state is shared between calls.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

using clEnum;
using quateBex.nBusObjInterfaces.nPushpage;
using quateBex.nDalInterfaces;


namespace quateBex
{
    /// <summary>
    /// Data provider for SQL server
    /// </summary>
    public partial class cSqlDataProvider :  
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
        IDbDataProviderForAssessnent,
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
        IDbDataProviderForTransferSchool
    {
        #region Pushpage Editor
        // Reads the template access rows for one editor group in the current school. The command
        // is disposed when the method returns, but the returned reader stays open, so the caller
        // must read and close it.
        public IDataReader PushpageEditorGroupTemplatesGet(int groupID)
        {
            // Disposing the command only releases the command object and does not close the reader
            // handed back below.
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.editor_access_pu_template_get"))
            {
                // SchoolId comes from the instance rather than a parameter, so one provider
                // instance always reads within the school it was set up for.
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@group_id", DbType.Int32, groupID);

                // Returns the reader directly with no buffering, so every row is fetched lazily as
                // the caller reads.
                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Same shape as the template lookup, but it runs the procedure for the group's send-test
        // access, keyed by school and group.
        public IDataReader PushpageEditorGroupSendTestAccessGet(int groupID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.editor_access_pu_send_test_access"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@group_id", DbType.Int32, groupID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Reads the group's full send access, as opposed to send-test access, using the same
        // school and group key pair.
        public IDataReader PushpageEditorGroupSendAccessGet(int groupID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.editor_access_pu_send_access"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@group_id", DbType.Int32, groupID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Saves user-to-group editor access in one round trip. Group and user sets are passed as
        // XML documents instead of one call per row, so the procedure sees the whole change at
        // once.
        public void PushpageEditorUserAccessSave(int loggedInUserId, string groupXML, string userXML)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.editor_access_users_save"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                // Both XML strings are bound as DbType.Xml, so the server parses them, and a
                // string that is not well-formed XML makes the command fail when it executes.
                _db.AddInParameter(ThisCommand, "@group_xml", DbType.Xml, groupXML);
                _db.AddInParameter(ThisCommand, "@users_xml", DbType.Xml, userXML);
                _db.AddInParameter(ThisCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(ThisCommand);
            }

        }


        // Saves one editor group with all of its access settings in a single procedure call. Each
        // area (templates, send test, send) comes as a level value plus an XML list, and the
        // procedure receives them side by side.
        public void PushpageEditorGroupSave(int loggedInUserID, int groupID, string groupDescription, string userXML,
                                             int tempateAccess, string templateXML, int sendTestAccess, string sendTestXML, 
                                             int sendAccess, string sendXML)
        {

            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.editor_access_group_save"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@group_id", DbType.Int32, groupID);
                _db.AddInParameter(ThisCommand, "@group_description", DbType.String, groupDescription);
                // The association id is not taken from the caller; it is always fixed to
                // Association.Mobile, cast to its integer value.
                _db.AddInParameter(ThisCommand, "@association_id", DbType.Int32, (Int32)Association.Mobile);
                _db.AddInParameter(ThisCommand, "@users_xml", DbType.Xml, userXML);
                // The three access levels arrive as int but are bound as DbType.Int16.
                _db.AddInParameter(ThisCommand, "@template_access", DbType.Int16, tempateAccess);
                _db.AddInParameter(ThisCommand, "@template_xml", DbType.Xml, templateXML);
                _db.AddInParameter(ThisCommand, "@send_test_access", DbType.Int16, sendTestAccess);
                _db.AddInParameter(ThisCommand, "@send_test_xml", DbType.Xml, sendTestXML);
                _db.AddInParameter(ThisCommand, "@send_access", DbType.Int16, sendAccess);
                _db.AddInParameter(ThisCommand, "@send_xml", DbType.Xml, sendXML);
                _db.AddInParameter(ThisCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);

                _db.ExecuteNonQuery(ThisCommand);
            }
        }

        // Deletes one editor group in the current school. The acting user id is sent along as
        // @last_modify_user_id.
        public void PushpageEditorGroupDelete(int loggedInUserID, int groupID)
        {

            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.editor_access_group_delete"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@group_id", DbType.Int32, groupID);
                _db.AddInParameter(ThisCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);

                _db.ExecuteNonQuery(ThisCommand);
            }
        }

       

        // Runs a check of proposed users and templates against a group before anything is saved,
        // and returns the procedure's findings as a reader. It writes nothing itself, so it can
        // run any number of times.
        public IDataReader PushpageEditorGroupValidate(int groupID, string userXML, string templateXML)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.editor_access_user_template_check"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@group_id", DbType.Int32, groupID);
                _db.AddInParameter(ThisCommand, "@users_xml", DbType.Xml, userXML);
                _db.AddInParameter(ThisCommand, "@template_xml", DbType.Xml, templateXML);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        #endregion

        #region Pushpage Reporting

        #region Job Details


        // Reads the users a job was sent to. This and the other job-detail readers below all take
        // the same job id, viewer id and filter job id, and differ only in which procedure they
        // run.
        public IDataReader PushpageJobUsersSentGet(int jobID, int viewerID, int filterJobID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_job_details_users_sent"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(ThisCommand, "@filter_job_id", DbType.Int32, filterJobID);
                // The viewer id is passed so the procedure can shape the result for the person
                // looking at the report; nothing in this method filters rows itself.
                _db.AddInParameter(ThisCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Reads the users who opened the job's message, with the same school, job, filter and
        // viewer parameters as the sent list.
        public IDataReader PushpageJobUsersReadGet(int jobID, int viewerID, int filterJobID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_job_details_users_read"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(ThisCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(ThisCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Reads the individual emails sent for the job, as distinct from the per-user sent list
        // above.
        public IDataReader PushpageJobEmailsSentGet(int jobID, int viewerID, int filterJobID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_job_details_emails_sent"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(ThisCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(ThisCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Reads the job's bounced emails. Unhandled bounces come from a separate procedure further
        // down.
        public IDataReader PushpageJobEmailsBouncedGet(int jobID, int viewerID, int filterJobID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_job_details_emails_bounced"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(ThisCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(ThisCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Reads recipients who opted out through this job. The name lacks the Get suffix used by
        // its neighbours, but the call pattern is identical.
        public IDataReader PushpageJobOptOuts(int jobID, int viewerID, int filterJobID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_job_details_opt_out"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(ThisCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(ThisCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Forwards unchanged to PushpageJobEmailsSummaryGet, so both names return the same summary
        // reader for the same arguments.
        public IDataReader PushpageJobSummaryGet(int jobID, int viewerID, int filterJobID)
        {
            return PushpageJobEmailsSummaryGet(jobID, viewerID, filterJobID);
        }

        // Runs the job summary procedure. Any change here also changes PushpageJobSummaryGet,
        // which calls this method.
        public IDataReader PushpageJobEmailsSummaryGet(int jobID, int viewerID, int filterJobID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_job_details_summary"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(ThisCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(ThisCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(ThisCommand);
            }

        }


        // Reads click data for the job as a whole. The per-link user breakdown is in
        // PushpageJobUserClicksGet.
        public IDataReader PushpageJobClicksGet(int jobID, int viewerID, int filterJobID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_job_details_clicks"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(ThisCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(ThisCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Reads which users clicked one tracked link in a job. It takes the same parameters as the
        // job-wide click report plus the link label id.
        public IDataReader PushpageJobUserClicksGet(int jobID, int linkLabelID, int viewerID, int filterJobID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_job_details_users_clicks"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@job_id", DbType.Int32, jobID);
                // The link label id selects the one link whose clickers are listed; all other
                // parameters match the other job-detail calls.
                _db.AddInParameter(ThisCommand, "@link_label_id", DbType.Int32, linkLabelID);
                _db.AddInParameter(ThisCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(ThisCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Reads the resends recorded for a job. The job id parameter is spelled jobiD here and in
        // the unhandled-bounce method, but it binds to @job_id just the same.
        public IDataReader PushpageJobResendsGet(int jobiD, int viewerID, int filterJobID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_job_details_resends"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@job_id", DbType.Int32, jobiD);
                _db.AddInParameter(ThisCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(ThisCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Reads bounced emails from the unhandled-bounce procedure, kept apart from the bounced
        // list above.
        public IDataReader PushpageJobUnhandledBounceGet(int jobiD, int viewerID, int filterJobID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_job_details_emails_unhandled"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@job_id", DbType.Int32, jobiD);
                _db.AddInParameter(ThisCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(ThisCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        #endregion 

        #region Logging

        // Records that a sent message was read, identified only by its send GUID. No school id is
        // bound here, unlike almost every other call in this class.
        public void PushpageReadLogSet(Guid SendID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_send_log_read_save"))
            {
                // The send id is bound as DbType.Guid, while the opt-out methods below take the
                // same kind of id as a string.
                _db.AddInParameter(ThisCommand, "@send_id", DbType.Guid, SendID);
                _db.ExecuteNonQuery(ThisCommand);
            }
        }

        // Logs one link click for a sent message, binding the link's domain, path, SSL flag, label
        // and query string together with the send GUID.
        public void PushpageLinkLogSet(Guid SendID, string Domain, string Path, bool Ssl, string Label, string QueryString)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_link_log_save"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@send_id", DbType.Guid, SendID);
                _db.AddInParameter(ThisCommand, "@domain_name", DbType.String, Domain);
                _db.AddInParameter(ThisCommand, "@path_name", DbType.String, Path);
                _db.AddInParameter(ThisCommand, "@ssl_ind", DbType.Boolean, Ssl);
                // Label and query string go through cNull.CheckNull before binding, while domain
                // and path are bound as given.
                _db.AddInParameter(ThisCommand, "@label_desc", DbType.String, cNull.CheckNull(Label));
                _db.AddInParameter(ThisCommand, "@query_desc", DbType.String, cNull.CheckNull(QueryString));
                _db.ExecuteNonQuery(ThisCommand);
            }
        }

        #endregion

        #region Opt Out

        // Reads the current school's opt-out settings, keyed only by school id.
        public IDataReader OptOutSettingsGet()
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_opt_out_settings_get"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Saves the school's opt-out settings from an IOptOutSetting. The object's properties are
        // read with no null check, so a null optOutSettings throws before any command runs.
        public void OptOutSettingsUpdate(int loggedInUserId, IOptOutSetting optOutSettings)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_opt_out_settings_save"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, SchoolId);
                // These three values map one to one onto procedure parameters; adding a setting
                // means adding a property and a parameter here.
                _db.AddInParameter(ThisCommand, "@pu_show_unsubscribe_all", DbType.Boolean, optOutSettings.ShowUnsubscribeAll);
                _db.AddInParameter(ThisCommand, "@pu_unsubscribe_all_text", DbType.String, optOutSettings.UnsubscribeAllText);
                _db.AddInParameter(ThisCommand, "@pu_unsubscribe_selected", DbType.String, optOutSettings.UnsubscribeSelected);
                _db.AddInParameter(ThisCommand, "@last_modify_user_id", DbType.String, loggedInUserId);

                _db.ExecuteNonQuery(ThisCommand);
            }
        }

        // Reads the distribution groups linked to the recipient of a sent message, found by send
        // id and school.
        public IDataReader PushpageUserDistributionGroupsGet(string SendID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_user_distribution_group_get"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, SchoolId);
                // In this method and PushpageUserOptOutSave the send id is a string bound as
                // DbType.String, not the Guid used by the logging methods.
                _db.AddInParameter(ThisCommand, "@send_id", DbType.String, SendID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Saves one recipient's opt-out choice for one distribution group. Opting out of several
        // groups takes one call per group.
        public void PushpageUserOptOutSave(string SendID, int GroupID, bool PushpageUnsubscribe)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_user_dg_opt_out_save"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(ThisCommand, "@send_id", DbType.String, SendID);
                _db.AddInParameter(ThisCommand, "@dg_id", DbType.Int32, GroupID);
                // The flag is sent as a boolean, so the same procedure both sets and clears the
                // unsubscribe for that group.
                _db.AddInParameter(ThisCommand, "@pushpage_unsubscribe", DbType.Boolean, PushpageUnsubscribe);

                _db.ExecuteNonQuery(ThisCommand);
            }
        }
        #endregion

        #region Resend Prepare

        // Reads the candidate recipients for a resend of a job, narrowed by a filter code, an
        // optional search string and a show mode.
        public IDataReader PushpageJobResendUsersGet(int jobID, int filter, string search, int show)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_resend_prepare_get"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(ThisCommand, "@filter", DbType.Int32, filter);
                // The search text passes through cNull.GetNull before binding, while the other
                // arguments are bound as given.
                _db.AddInParameter(ThisCommand, "@search", DbType.String, cNull.GetNull(search));
                _db.AddInParameter(ThisCommand, "@show", DbType.Byte, show);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Takes the caller's XML list of chosen users and returns the final recipient set the
        // procedure derives for the resend.
        public IDataReader PushpageJobResendUpdatedUsersGet(int jobID, string userXML)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_resend_final_get"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(ThisCommand, "@user_xml", DbType.Xml, userXML);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        // Reads the resend counts for a job, keyed only by school and job.
        public IDataReader PushpageJobResendCountsGet(int jobID)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.pu_resend_count_get"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@job_id", DbType.Int32, jobID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        #endregion
        #endregion

        #region Style

        // Lists the style templates available to the current school.
        public IDataReader StyleSheetsGet()
        {
            using (DbCommand cm = _db.GetStoredProcCommand("dbo.style_templates_get"))
            {
                _db.AddInParameter(cm, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(cm);
            }
        }

        // Reads the stored data of one style template for the current school. Together with
        // StyleTemplateDataCopy it lets template data be read out and written back as a new
        // template.
        public IDataReader StyleTemplateDataGet(int StyleID)
        {
            using (DbCommand cm = _db.GetStoredProcCommand("dbo.style_template_extract"))
            {
                _db.AddInParameter(cm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cm, "@style_id", DbType.Int32, StyleID);

                return _db.ExecuteReader(cm);
            }
        }

        // Copies a style template by passing each related table's data as its own XML parameter,
        // plus a short description, and returns the new id from the procedure.
        public int StyleTemplateDataCopy(string ShortDescription, string StyleSchoolXml, string StyleSchoolHtmlXml, string ArgSavedXml, string StyleCategoryXml, string StyleCategorySettingsXml, string StyleClassXml, string StylelSchoolClassXml)
        {
            using (DbCommand cm = _db.GetStoredProcCommand("dbo.style_template_copy"))
            {
                _db.AddInParameter(cm, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cm, "@short_description", DbType.String, ShortDescription);
                _db.AddInParameter(cm, "@app_style_school", DbType.Xml, StyleSchoolXml);
                _db.AddInParameter(cm, "@app_style_school_html", DbType.Xml, StyleSchoolHtmlXml);
                _db.AddInParameter(cm, "@app_arg_saved", DbType.Xml, ArgSavedXml);
                _db.AddInParameter(cm, "@app_style_category", DbType.Xml, StyleCategoryXml);
                _db.AddInParameter(cm, "@app_style_category_settings", DbType.Xml, StyleCategorySettingsXml);
                _db.AddInParameter(cm, "@app_style_class", DbType.Xml, StyleClassXml);
                _db.AddInParameter(cm, "@app_style_school_class", DbType.Xml, StylelSchoolClassXml);
                // The output parameter is declared as a four-byte Int32 so the procedure can write
                // the new id back into the command.
                _db.AddOutParameter(cm, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cm);

                // Output values are only filled after the command has run, so this read must stay
                // after ExecuteNonQuery. If the procedure leaves @return_id null, Convert.ToInt32
                // throws on the DBNull value.
                return Convert.ToInt32(_db.GetParameterValue(cm, "@return_id"));

            }
        }

        #endregion

        #region nCM: Assignment

        // Searches one section's assignments. It binds only the optional filters the caller
        // actually supplied, so any omitted argument is simply not sent and the procedure's own
        // handling of a missing argument applies.
        public IDataReader AssignmentsForSectionGet(int sectionId, string assignmentTypeXml, string statusFilterXml, int? dateSort, DateTime? startDate, DateTime? endDate, int? personaId, int userId, int viewerId)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.cm_assignments_by_course_view"))
            {               
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@section_id", DbType.Int32, sectionId);

                // Null and empty string are treated alike: with either, @assignment_type_xml is
                // not bound at all. The same holds for the status filter below.
                if (!String.IsNullOrEmpty(assignmentTypeXml))
                {
                    _db.AddInParameter(ThisCommand, "@assignment_type_xml", DbType.String, assignmentTypeXml);
                }

                if (!String.IsNullOrEmpty(statusFilterXml))
                {
                    _db.AddInParameter(ThisCommand, "@filter_xml", DbType.String, statusFilterXml);
                }

                // Worked cases: dateSort 2 sends @date_sort 2 whatever the dates are; no dateSort
                // and no dates sends eDateRangeSort.MostRecent; no dateSort with only a start date
                // sends no @date_sort, so the date range alone limits the result.
                if (dateSort != null)
                {
                    _db.AddInParameter(ThisCommand, "@date_sort", DbType.Int16, dateSort.Value);
                }
                else
                {
                    // if no date sort is specified, and if no date restriction, set to default
                    if (startDate == null && endDate == null)
                        _db.AddInParameter(ThisCommand, "@date_sort", DbType.Int16, (int)Assignment.eDateRangeSort.MostRecent);
                }

                // Each date bound is independent, so a start without an end, or an end without a
                // start, is sent as an open-ended range.
                if (startDate != null)
                {
                    _db.AddInParameter(ThisCommand, "@start_date", DbType.DateTime, startDate.Value);
                }

                if (endDate != null)
                {
                    _db.AddInParameter(ThisCommand, "@end_date", DbType.DateTime, endDate.Value);
                }
                //user who will be assigned to the resulting assignments
                _db.AddInParameter(ThisCommand, "@user_id", DbType.Int32, userId);
                //the user viewing the results of the search
                _db.AddInParameter(ThisCommand, "@viewer_id", DbType.Int32, viewerId);

                // The persona id is bound only when present and is narrowed to DbType.Int16.
                if (personaId != null)
                {
                    _db.AddInParameter(ThisCommand, "@persona_id", DbType.Int16, personaId.Value);
                }

                return _db.ExecuteReader(ThisCommand);
            }


        }

        #region Bulk Assignment Save

        // Saves many assignments in one call and returns a DataSet. Unlike the reader methods, the
        // result is fully loaded and disconnected, so there is no open reader for the caller to
        // close.
        public DataSet AssignmentBulkSave(int loggedInUserId, string assignmentXML, string groupXML)
        {
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.cm_assignment_save_bulk"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                // Both XML arguments pass through cNull.GetNull before being bound as DbType.Xml.
                _db.AddInParameter(ThisCommand, "@xml", DbType.Xml, cNull.GetNull(assignmentXML));
                _db.AddInParameter(ThisCommand, "@groups_xml", DbType.Xml, cNull.GetNull(groupXML));
                _db.AddInParameter(ThisCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // ExecuteDataSet collects every result set the procedure returns into its own
                // DataTable, in order.
                return _db.ExecuteDataSet(ThisCommand);
            }
        }

        #endregion

        #region Assignment View

        // Loads a section's assignments into a DataSet, with the view type choosing which form the
        // procedure returns.
        public DataSet AssignmentSectionSearch(int sectionID, int viewType)
        {
           using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.cm_assignment_view"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);  
                _db.AddInParameter(ThisCommand, "@section_id", DbType.Int32, sectionID);
                // The view type is passed through unchecked as @view, so any integer reaches the
                // procedure.
                _db.AddInParameter(ThisCommand, "@view", DbType.Int32, viewType);

                return _db.ExecuteDataSet(ThisCommand);
            }
        }

        /// <summary>
        /// Retrieves the assignment details for a specified CMAssignment
        /// </summary>
        public IDataReader AssignmentGet(int assignmentID)
        {
            // Reads a single assignment by id within the current school, and the returned reader
            // must be closed by the caller.
            using (DbCommand ThisCommand = _db.GetStoredProcCommand("dbo.cm_assignment_item_view"))
            {
                _db.AddInParameter(ThisCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(ThisCommand, "@assignment_id", DbType.Int32, assignmentID);

                return _db.ExecuteReader(ThisCommand);
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Update the status of the recipents based on their last sent email 
        /// </summary>
        /// <param name="recipientXml">Recipeint records in Xml format</param>
        /// <param name="emailType">Email type</param>

        public void UpdateRecipientStatus(string recipientXml, int emailType)
        {
            // Unlike most methods here, no school id is bound. The procedure receives only the
            // recipient XML, sent as a plain string, and the email type.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_recipient_status_update"))
            {
                _db.AddInParameter(dbCommand, "@recipient_xml", DbType.String, recipientXml);
                _db.AddInParameter(dbCommand, "@email_type", DbType.Int32, emailType);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // A null blackListStatusId leaves the parameter off the command, so the procedure's
        // default applies. For example, null sends no status, while 2 binds @blacklist_status_id =
        // 2. No school id is sent, so this code does not limit the list to the provider's school.
        public IDataReader GetBounceListByBlacklistStatus(int? blackListStatusId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_bounce_get_by_blacklist_status"))
            {
                if (blackListStatusId.HasValue)
                    _db.AddInParameter(dbCommand, "@blacklist_status_id", DbType.Int16, blackListStatusId.Value);
                    
                return _db.ExecuteReader(dbCommand);
            }
        }

        // The school id comes from the caller rather than from SchoolId. The bounce being updated
        // can therefore belong to whichever school the caller names, such as a school read from a
        // row of GetBounceListByBlacklistStatus.
        public void UpdateBounceBlackListStatus(int school_id, int bounceId, int blackListStatusId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_bounce_update_blacklist_status"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, school_id);
                _db.AddInParameter(dbCommand, "@bounce_id", DbType.Int32, bounceId);
                _db.AddInParameter(dbCommand, "@blacklist_status_id", DbType.Int32, blackListStatusId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Writes one log row and returns its new id from the @cs_log_id output parameter. The log
        // type enum is cast to its int value before binding. The request and response texts are
        // bound as given.
        public int InsertToJALREZOLog(int? school_id, cEnum.CSLogType cs_log_type_id, string api_request, string api_response)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cs_log_save"))
            {
                //optional/nullable parameters
                if (school_id.HasValue)
                    _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, school_id.Value);
                
                // The school parameter above is skipped when null, but the type, request and
                // response are always sent.
                _db.AddInParameter(dbCommand, "@cs_log_type_id", DbType.Int32, (int)cs_log_type_id);
                _db.AddInParameter(dbCommand, "@api_request", DbType.String, api_request);
                _db.AddInParameter(dbCommand, "@api_response", DbType.String, api_response);
                // The output parameter is declared with size 4, the byte width of an Int32. It
                // must be on the command before execution so that the procedure can fill it.
                _db.AddOutParameter(dbCommand, "@cs_log_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);
                // The value is read only after ExecuteNonQuery has returned. If the procedure
                // leaves @cs_log_id unset, it comes back as DBNull, and Convert.ToInt32 throws
                // InvalidCastException instead of returning 0.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@cs_log_id"));
            }
        } 

        // Looks up default times for an association, a school year label and a content item. The
        // sections arrive as an XML string, bound with DbType.Xml, and the result is an open
        // reader owned by the caller.
        public IDataReader AssignmentDefaultTimeGet(int associationId, string schoolYearLabel, int contentId, string sectionList)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_default_times_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, associationId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(dbCommand, "@section_list", DbType.Xml, sectionList);
                return this._db.ExecuteReader(dbCommand);
            }
        }
    }
}
