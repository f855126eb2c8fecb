/*
 * Each public method wraps one stored procedure in the shared `_db` object. It builds a
 * stored-procedure command and adds the school from this.SchoolId, which every method does except
 * the read-log writer. It then binds the caller's arguments as named parameters and runs the
 * command in one of three ways. Reads return an open IDataReader to the caller, the recipient
 * preview returns a fully loaded DataTable, and writes return nothing except the group save, which
 * reads back an output id. Nothing is cached between calls beyond `_db` and SchoolId, so methods
 * can be called in any order, and each call makes its own round trip.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex.nDalInterfaces;
using quateBex.nProvider;

namespace quateBex
{ 
#region Provider Classes

    #region DAL SQL SERVER DATA PROVIDER
    /// <summary>
    /// The DALSqlDataProvider class demonstrates Provider model pattern used to call stored procs and/or ad-hoc SQL commands on a SQL Server database.
    /// </summary>
    public partial class cSqlDataProvider : cSqlDataProviderBase, IDbDataProvider, IDbDataProviderForAthletics,
        IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress,
        IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia,
        IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship,
        IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity,
        IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto,
        IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia,
        IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles,
        IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch,
        IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory,
        IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews,
        IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule,
        IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, 
		IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate,
		IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport,
		IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect,
		IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations,
        IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast,
        IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion,
        IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup,
        IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer,
        IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity,
        IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, 
        IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam,
        IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile,
        IDbDataProviderForAssessment, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward,
        IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, 
        IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, 
        IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, 
        IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, 
        IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests,
        IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile,
        IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue,
        IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool, IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes,
        IDbDataProviderForRegister, IDbDataProviderForDorm, IDbDataProviderForFinancials, IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields,
        IDbDataProviderForLti, IDbDataProviderForConduct, IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory, IDbDataProviderForConnectRE,
        IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb
    {
        #region PUSHPAGE UPGRADE

        #region DISTRIBUTION GROUP

        /// <summary>
        /// PUSHPAGE
        /// Gets the old distribution groups to convert
        /// </summary>
        /// <returns></returns>
        public IDataReader DistributionGroupsConvertGet()
        {
            // The command is disposed when this using block ends, but the IDataReader returned
            // from it is not. The caller owns the reader and must dispose it, and its connection
            // stays busy while it is open. The same holds for every reader-returning method below.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_distribution_group_old_copy_get"))
            {
                // Only SchoolId is sent, with no viewer or user, so the rows returned depend on
                // the school alone.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);

                // An empty result is not an error: the reader's first Read simply returns false.
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Runs as one procedure call and returns nothing. The row count from ExecuteNonQuery is
        // discarded, so a caller learns of failure only through the exception it throws.
        public void DistributionGroupsConvert(String listXML, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_distribution_group_old_copy"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                // Bound as an xml-typed parameter, so text that is not well-formed XML is rejected
                // by SQL Server when the command runs, not here.
                _db.AddInParameter(dbCommand, "@list_xml", DbType.Xml, listXML);
                // Recorded as the modifying user; every write method below passes the logged-in
                // user the same way.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Writes the group's name, type, list XML and user XML in a single call and returns the id
        // the procedure reports through @new_id.
        public int DistributionGroupSave(Int32 loggedInUserID, nBusObjInterfaces.nPushpage.IDistributionGroup distributionGroup)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_distribution_group_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                // GroupID is passed through cNull.GetNull, while GroupType and the two XML members
                // are bound exactly as given.
                _db.AddInParameter(dbCommand, "@distribution_group_id", DbType.Int32, cNull.GetNull(distributionGroup.GroupID));
                _db.AddInParameter(dbCommand, "@distribution_group_name", DbType.String, distributionGroup.GroupName);
                _db.AddInParameter(dbCommand, "@distribution_group_type", DbType.Int32, distributionGroup.GroupType);
                // @job_list and @job_user both carry XML text bound as DbType.Xml, so each must be
                // well-formed when the command executes.
                _db.AddInParameter(dbCommand, "@job_list", DbType.Xml, distributionGroup.ListXML);
                _db.AddInParameter(dbCommand, "@job_user", DbType.Xml, distributionGroup.UserXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);

                // Declared as output with size 4, the byte size of an Int32. It must exist before
                // execution, or GetParameterValue below finds no parameter of that name.
                _db.AddOutParameter(dbCommand, "@new_id", DbType.Int32, 4);

                // Must run before @new_id is read, because output values are only filled in once
                // the command has executed.
                _db.ExecuteNonQuery(dbCommand);

                // If the procedure leaves @new_id as DBNull, Convert.ToInt32 throws
                // InvalidCastException, so that case surfaces as an exception rather than as zero.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@new_id"));
            }
        }

        // Unlike the other reads, this loads the whole result with ExecuteDataSet. The caller gets
        // a disconnected DataTable and has no reader to dispose.
        public System.Data.DataTable DistributionGroupPreviewGet(Int32 DistributionGroupID, string listXML, string userXML, int report, int jobID, int viewerID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_recipient_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                // The group id, both XML strings and the job id are wrapped with cNull.GetNull,
                // while report and viewerID are bound as given.
                _db.AddInParameter(dbCommand, "@distribution_group_id", DbType.Int32, cNull.GetNull(DistributionGroupID));
                // Here the list and user XML are bound as DbType.String, so they travel as text
                // rather than as the xml-typed parameters DistributionGroupSave uses.
                _db.AddInParameter(dbCommand, "@job_list", DbType.String, cNull.GetNull(listXML));
                _db.AddInParameter(dbCommand, "@job_user", DbType.String, cNull.GetNull(userXML));
                _db.AddInParameter(dbCommand, "@report", DbType.Int32, report);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, cNull.GetNull(jobID));
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);

                DataSet _ds;
                // ExecuteDataSet reads every result set the procedure returns into memory at once,
                // so a large recipient list is held whole.
                _ds = _db.ExecuteDataSet(dbCommand);
                
                // Only the first result set is returned and any later ones are dropped. If the
                // procedure returns no result set, Tables[0] throws IndexOutOfRangeException.
                return _ds.Tables[0];
            }
        }

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Gets the distribution group
        /// </summary>
        /// <param name="DistributionGroupID"></param>
        /// <param name="ViewerID"></param>
        /// <returns></returns>
        public IDataReader DistributionGroupGet(int DistributionGroupID, int ViewerID)
        {
            // The group id is bound as given here, not through cNull.GetNull as in the save and
            // the preview.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_distribution_group_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@distribution_group_id", DbType.Int32, DistributionGroupID);
                // The same school, group and viewer trio is sent by the lists and users reads
                // below, so all three can be called for one group with identical arguments.
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, ViewerID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Gets distribution group lists
        /// </summary>
        /// <param name="DistributionGroupID"></param>
        /// <param name="ViewerID"></param>
        /// <returns></returns>
        public IDataReader DistributionGroupListsGet(int DistributionGroupID, int ViewerID)
        {
            // Details, lists and users come from three separate calls with no transaction spanning
            // them, so a save made between those calls can leave their results out of step.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_distribution_group_lists_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@distribution_group_id", DbType.Int32, DistributionGroupID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, ViewerID);

                // The caller must dispose this reader before opening many more on the same
                // connection string, since each open reader holds a pooled connection.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Gets distribution group users
        /// </summary>
        /// <param name="DistributionGroupID"></param>
        /// <param name="ViewerID"></param>
        /// <returns></returns>
        public IDataReader DistributionGroupUsersGet(int DistributionGroupID, int ViewerID)
        {
            // Same arguments and result handling as DistributionGroupListsGet; only the procedure
            // name differs.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_distribution_group_users_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@distribution_group_id", DbType.Int32, DistributionGroupID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, ViewerID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Deletes distribution group
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="distributionGroupID"></param>
        public void DistributionGroupDelete(int loggedInUserId, int distributionGroupID)
        {
            // Returns nothing and discards the row count, so a group id that matches nothing
            // raises no error here; only an error from the procedure reaches the caller.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_distribution_group_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@distribution_group_id", DbType.Int32, distributionGroupID);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Filters by group type, template and viewer in one call. Parameters bind by name for
        // stored procedures, so the order they are added in does not matter.
        public IDataReader DistributionGroupsDDLBGet(int GroupType, int ViewerID, int TemplateID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ddlb_distribution_group_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@distribution_group_type", DbType.Int32, GroupType);
                // TemplateID and ViewerID are both ints, so swapping them at a call site compiles
                // but queries with the wrong values. The signature order is type, viewer,
                // template.
                _db.AddInParameter(dbCommand, "@template_id", DbType.Int32, TemplateID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, ViewerID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Takes no viewer id, unlike the other group reads, so the counts depend only on school
        // and group.
        public IDataReader DistributionGroupCountsGet(int DistributionGroupID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_distribution_group_count_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@distribution_group_id", DbType.Int32, DistributionGroupID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Returns the editor-access groups for one user within this school.
        public IDataReader PushpageEditorGroupsGet(Int32 userID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.editor_access_group_viewall"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                // The same literal is passed by PushpageEditorUsersGet and
                // PushpageEditorGroupSave. Keep all three identical, or they will send different
                // association values.
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, 11); // pushpage...
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);

                return _db.ExecuteReader(dbCommand);
            }

        }

        // Status is passed through as a raw int with no checking on this side; which values are
        // accepted is decided by the procedure.
        public void DistributionGroupStatusChange(int loggedInUserID, int distributionGroupID, int Status)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_distribution_group_change_status"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@distribution_group_id", DbType.Int32, distributionGroupID);
                _db.AddInParameter(dbCommand, "@distribution_group_status", DbType.Int32, Status);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);

                // Returns nothing, so this method cannot tell the caller whether any row's status
                // changed.
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion DISTRIBUTION GROUP

        #region EDITOR ACCESS
        // Has no group or user filter, so it returns all editor users for the school under the
        // same association literal as the group calls.
        public IDataReader PushpageEditorUsersGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.editor_access_user_viewall"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, 11); // pushpage...

                return _db.ExecuteReader(dbCommand);
            }

        }

        // This and the next four reads take only school and group id, with no association literal,
        // unlike the viewall and save calls.
        public IDataReader PushpageEditorGroupUsersGet(Int32 groupID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.editor_access_group_user_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // A screen showing one group needs several of these per-group reads, each a separate round
        // trip with its own reader to dispose.
        public IDataReader PushpageEditorGroupDetailsGet(Int32 groupID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.editor_access_group_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // This read and the two after it follow the same three access areas (template, send-test
        // and send) that PushpageEditorGroupSave writes as flag-and-XML pairs.
        public IDataReader PushpageEditorGroupTemplatesGet(Int32 groupID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.editor_access_pu_template_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Same shape as PushpageEditorGroupTemplatesGet, against the send-test procedure.
        public IDataReader PushpageEditorGroupSendTestAccessGet(Int32 groupID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.editor_access_pu_send_test_access"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Same shape again, against the send procedure.
        public IDataReader PushpageEditorGroupSendAccessGet(Int32 groupID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.editor_access_pu_send_access"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Both XML documents go in one procedure call; there is no per-user loop on this side.
        public void PushpageEditorUserAccessSave(int loggedInUserId, string groupXML, string userXML)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.editor_access_users_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                // Both documents are bound as DbType.Xml, so malformed text fails at the server
                // when the command runs, not while the parameter is added.
                _db.AddInParameter(dbCommand, "@group_xml", DbType.Xml, groupXML);
                _db.AddInParameter(dbCommand, "@users_xml", DbType.Xml, userXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Declares no output parameter, unlike DistributionGroupSave, so this method cannot report
        // an id back to its caller.
        public void PushpageEditorGroupSave(Int32 loggedInUserID, Int32 groupID, string groupDescription, string userXML,
                    int tempateAccess, string templateXML, int sendTestAccess, string sendTestXML, int sendAccess, string sendXML)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.editor_access_group_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupID);
                _db.AddInParameter(dbCommand, "@group_description", DbType.String, groupDescription);
                // Same literal as in PushpageEditorGroupsGet and PushpageEditorUsersGet; keep all
                // three in step.
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, 11); // pushpage...
                _db.AddInParameter(dbCommand, "@users_xml", DbType.Xml, userXML);
                // The three access flags arrive as int but are bound as Int16, so each must lie
                // between -32768 and 32767. A larger value fails when the parameter is converted
                // for execution.
                _db.AddInParameter(dbCommand, "@template_access", DbType.Int16, tempateAccess);
                // Each flag travels next to its XML list, giving template, send-test and send
                // access each a flag-and-document pair.
                _db.AddInParameter(dbCommand, "@template_xml", DbType.Xml, templateXML);
                _db.AddInParameter(dbCommand, "@send_test_access", DbType.Int16, sendTestAccess);
                _db.AddInParameter(dbCommand, "@send_test_xml", DbType.Xml, sendTestXML);
                _db.AddInParameter(dbCommand, "@send_access", DbType.Int16, sendAccess);
                _db.AddInParameter(dbCommand, "@send_xml", DbType.Xml, sendXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Deletes by school and group id only; unlike the save, no association id is sent.
        public void PushpageEditorGroupDelete(Int32 loggedInUserID, Int32 groupID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.editor_access_group_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupID);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Takes the same users and template XML that PushpageEditorGroupSave sends, but returns
        // rows instead of writing. A caller can therefore run it with those values first and act
        // on what comes back.
        public IDataReader PushpageEditorGroupValidate(int groupID, string userXML, string templateXML)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.editor_access_user_template_check"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupID);
                _db.AddInParameter(dbCommand, "@users_xml", DbType.Xml, userXML);
                _db.AddInParameter(dbCommand, "@template_xml", DbType.Xml, templateXML);

                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion EDITOR ACCESS

        #region REPORTS

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Gets recipients who are sent in email blast
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        public IDataReader PushpageJobUsersSentGet(int jobID, int viewerID, int filterJobID)
        {
            // Every report method below sends the same four values (school, job, filter job and
            // viewer) and differs only in the procedure it runs.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_job_details_users_sent"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobID);
                // Bound by name, so adding @filter_job_id before @viewer_id, rather than in the
                // signature order of job, viewer, filter, is harmless.
                _db.AddInParameter(dbCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Gets recipients that opened/read email blast
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        public IDataReader PushpageJobUsersReadGet(int jobID, int viewerID, int filterJobID)
        {
            // Same four parameters as PushpageJobUsersSentGet; only the procedure differs.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_job_details_users_read"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Gets recipients that received email blast
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        public IDataReader PushpageJobEmailsSentGet(int jobID, int viewerID, int filterJobID)
        {
            // Same four-parameter pattern, against the emails-sent procedure.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_job_details_emails_sent"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Gets recipients whose email bounced from email blast
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        public IDataReader PushpageJobEmailsBouncedGet(int jobID, int viewerID, int filterJobID)
        {
            // Same four-parameter pattern, against the bounced procedure.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_job_details_emails_bounced"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Gets recipients who opted out of email blast
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        public IDataReader PushpageJobOptOuts(int jobID, int viewerID, int filterJobID)
        {
            // Lacks the Get suffix of its siblings but behaves the same way, returning an open
            // reader over the opt-out procedure.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_job_details_opt_out"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Forwards all three arguments unchanged to PushpageJobEmailsSummaryGet, so both names run
        // the same procedure; a change to that method changes both.
        public IDataReader PushpageJobSummaryGet(int jobID, int viewerID, int filterJobID)
        {
            // Argument order is kept as job, viewer, filter, and this method's caller owns the
            // returned reader.
            return this.PushpageJobEmailsSummaryGet(jobID, viewerID, filterJobID);
        }

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Gets summary stats for email blast
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        public IDataReader PushpageJobEmailsSummaryGet(int jobID, int viewerID, int filterJobID)
        {
            // Same four-parameter pattern, against the summary procedure. PushpageJobSummaryGet
            // reaches this method as well.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_job_details_summary"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Gets Links received from email blast
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        public IDataReader PushpageJobClicksGet(int jobID, int viewerID, int filterJobID)
        {
            // Has no link filter, whereas PushpageJobUserClicksGet adds a link label id to narrow
            // the result.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_job_details_clicks"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Gets users who clicked links in their email blast
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="linkLabelID"></param>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        public IDataReader PushpageJobUserClicksGet(int jobID, int linkLabelID, int viewerID, int filterJobID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_job_details_users_clicks"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobID);
                // The only report that adds a fifth value. In the signature it sits second,
                // between job and viewer, so callers must pass it in that position.
                _db.AddInParameter(dbCommand, "@link_label_id", DbType.Int32, linkLabelID);
                _db.AddInParameter(dbCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Gets resends of email blasts
        /// </summary>
        /// <param name="jobiD"></param>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        public IDataReader PushpageJobResendsGet(int jobiD, int viewerID, int filterJobID)
        {
            // jobiD is bound to @job_id like jobID in the other reports.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_job_details_resends"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobiD);
                _db.AddInParameter(dbCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// PUSHPAGE UPGRADE
        /// Gets unhandled bounced email blasts
        /// </summary>
        /// <param name="jobiD"></param>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        public IDataReader PushpageJobUnhandledBounceGet(int jobiD, int viewerID, int filterJobID)
        {
            // Same four-parameter pattern, against the unhandled-bounce procedure.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_job_details_emails_unhandled"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobiD);
                _db.AddInParameter(dbCommand, "@filter_job_id", DbType.Int32, filterJobID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);

                return _db.ExecuteReader(dbCommand);
            }
        }


        // The one method here that sends no @school_id; the send Guid alone identifies the record
        // being logged.
        public void PushpageReadLogSet(Guid SendID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_send_log_read_save"))
            {
                // DbType.Guid maps to SQL Server's uniqueidentifier type.
                _db.AddInParameter(dbCommand, "@send_id", DbType.Guid, SendID);

                // Returns nothing. Calling it again with the same Guid runs the procedure again,
                // and how repeats are recorded is left to the procedure.
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion REPORTS

        #endregion PUSHPAGE UPGRADE
    }
    #endregion
#endregion
}
