/*
 * Wraps the messaging stored procedures: every method gets a command from
 * _db.GetStoredProcCommand, binds SchoolId as @school_id first, adds its own parameters, then
 * either runs the procedure for its side effects or hands back results. Most reads return an open
 * IDataReader. The recipient preview returns a buffered DataTable instead, and the distribution
 * group save returns the id written to an output parameter. No method keeps state of its own
 * between calls beyond what SchoolId and _db supply.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;


using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nGradeBook;
using quateBex.nBusObjInterfaces.nPushpage;

namespace quateBex
{
	#region class : cSqlDataProvider
	public partial class cSqlDataProvider:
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
		#region CombinedWloWorklist
		// Lists the bounce worklist. Only lastName goes through cNull.GetNull; the four integer
		// filters are always bound as given. bounceCount is bound under the name @bounce_value.
		public IDataReader CombinedBouncesGet(string lastName, int communicationType, int bounceType, int emailType, int bounceCount)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.bounce_worklist_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@last_name", DbType.String, cNull.GetNull(lastName));
				_db.AddInParameter(cmd, "@communication_type", DbType.Int32, communicationType);
				_db.AddInParameter(cmd, "@bounce_type", DbType.Int32, bounceType);
				_db.AddInParameter(cmd, "@email_type", DbType.Int32, emailType);
				_db.AddInParameter(cmd, "@bounce_value", DbType.Int32, bounceCount);

				// The using block disposes the command as the method returns, but the reader
				// passes to the caller. The caller must dispose it to release the connection it
				// holds. The same holds for every method here that returns an IDataReader.
				return (_db.ExecuteReader(cmd));
			}
		}

		// Reads bounce details for one user and address. Unlike lastName above, email is bound
		// directly rather than through cNull.GetNull.
		public IDataReader BounceDetailsGet(int userId, int communicationType, int bounceType, string email)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.bounce_worklist_details_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
				_db.AddInParameter(cmd, "@communication_type", DbType.Int32, communicationType);
				_db.AddInParameter(cmd, "@bounce_type", DbType.Int32, bounceType);
				_db.AddInParameter(cmd, "@email_address", DbType.String, email);

				return (_db.ExecuteReader(cmd));
			}
		}
		
		// Saves addresses for one user. The procedure receives all nine values on every call,
		// grouped as email with editEmail, ccEmail with editCCEmail, emailBad with toggleEmailBad,
		// and ccEmailBad with toggleCCEmailBad. A caller changing one field therefore still sets
		// the others.
		public void CombinedWorklistUpdate(
			int userId, 
			string email, 
			bool editEmail,
			string ccEmail,
			bool editCCEmail,
			bool toggleEmailBad,
			bool emailBad,
			bool toggleCCEmailBad,
			bool ccEmailBad)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.auth_email_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
				_db.AddInParameter(cmd, "@email", DbType.String, cNull.GetNull(email));
				_db.AddInParameter(cmd, "@edit_email", DbType.Boolean, editEmail);
				_db.AddInParameter(cmd, "@cc_email", DbType.String, cNull.GetNull(ccEmail));
				_db.AddInParameter(cmd, "@edit_cc_email", DbType.Boolean, editCCEmail);
				_db.AddInParameter(cmd, "@toggle_email_bad", DbType.Boolean, toggleEmailBad);
				_db.AddInParameter(cmd, "@email_bad", DbType.Boolean, emailBad);
				_db.AddInParameter(cmd, "@toggle_cc_email_bad", DbType.Boolean, toggleCCEmailBad);
				_db.AddInParameter(cmd, "@cc_email_bad", DbType.Boolean, ccEmailBad);
				// This is the same userId bound above as @user_id; the method has no separate
				// argument for the person making the change.
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(userId));

				_db.ExecuteNonQuery(cmd);
			}
		}
		#endregion

		#region Pushpage
		#region Inbox
		// Reads the bulk e-mail settings written by EmailSettingsUpdate, sending nothing but
		// SchoolId.
		public IDataReader EmailSettingsGet()
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_email_setting_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

				return (_db.ExecuteReader(cmd));
			}
		}

		// Writes the settings read by EmailSettingsGet. emailSettings is dereferenced for every
		// property, so it must not be null. Its strings are bound as given, without cNull.GetNull.
		// Names differ between sides: SendAsHTML goes to @pu_multipart_ind and SendAsLinkText to
		// @pu_alt_link_text.
		public void EmailSettingsUpdate(int loggedInUserID, quateBex.nBusObjInterfaces.nPushpage.IEmailSetting emailSettings)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_email_setting_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@pu_multipart_ind", DbType.Boolean, emailSettings.SendAsHTML);
				_db.AddInParameter(cmd, "@pu_alt_text", DbType.String, emailSettings.AlternativeText);
				_db.AddInParameter(cmd, "@pu_alt_link", DbType.String, emailSettings.AlternativeLink);
				_db.AddInParameter(cmd, "@pu_alt_link_text", DbType.String, emailSettings.SendAsLinkText);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);

				_db.ExecuteNonQuery(cmd);
			}
		}

		// Searches mailing jobs for the manage list. Only SearchValue goes through cNull.GetNull.
		// The type, status and search type integers and both dates are always bound, so every call
		// carries a date range. If the database is SQL Server, DbType.DateTime maps to datetime,
		// which rejects dates before 1753, so DateTime.MinValue cannot serve as an open bound.
		public IDataReader PushpageJobsGet(int Type, int Status, int SearchType, string SearchValue, System.DateTime StartDate, System.DateTime EndDate, int ViewerID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_job_manage_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@type", DbType.Int32, Type);
				_db.AddInParameter(cmd, "@status", DbType.Int32, Status);
				_db.AddInParameter(cmd, "@search_type", DbType.Int32, SearchType);
				_db.AddInParameter(cmd, "@search_value", DbType.String, cNull.GetNull(SearchValue));
				_db.AddInParameter(cmd, "@start_date", DbType.DateTime, StartDate);
				_db.AddInParameter(cmd, "@end_date", DbType.DateTime, EndDate);
				_db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);

				return (_db.ExecuteReader(cmd));
			}
		}
		#region User Lookup
		// Searches users for a job. searchField names the field to search and is bound as given,
		// while searchValue goes through cNull.GetNull. RoleID is bound as @role_id; JobRolesGet
		// reads roles through the matching search procedure.
		public IDataReader JobUserSearch(string searchField, string searchValue, int RoleID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_pp_user_search"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@search_field", DbType.String, searchField);
				_db.AddInParameter(cmd, "@search_value", DbType.String, cNull.GetNull(searchValue));
				_db.AddInParameter(cmd, "@role_id", DbType.Int32, RoleID);

				return (_db.ExecuteReader(cmd));
			}
		}

		// Reads the roles for the user search, scoped by SchoolId alone.
		public IDataReader JobRolesGet()
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_pp_search_user_role"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

				return (_db.ExecuteReader(cmd));
			}

		}
		#endregion User Lookup
		#region Job Details
		// Saves a job's details in one call. JobID, DistributionGroupID, TestInstructions and
		// TestEmailList go through cNull.GetNull, while the name, addresses, subject and issue id
		// are bound as given. SaveType is sent as DbType.Byte, so its value has to fit in 0 to
		// 255. No output parameter is read, so unlike DistributionGroupSave the caller gets no id
		// back.
		public void PushpageJobSave(int loggedInUserID, quateBex.nBusObjInterfaces.nPushpage.IJob job)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_job_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@job_id", DbType.Int32, cNull.GetNull(job.JobID));
				_db.AddInParameter(cmd, "@job_name", DbType.String, job.JobName);
				_db.AddInParameter(cmd, "@job_type", DbType.Byte, job.SaveType);
				_db.AddInParameter(cmd, "@issue_id", DbType.Int32, job.IssueID);
				_db.AddInParameter(cmd, "@multipart_ind", DbType.Boolean, job.Multipart);
				_db.AddInParameter(cmd, "@from_email", DbType.String, job.FromEmail);
				_db.AddInParameter(cmd, "@from_name", DbType.String, job.FromName);
				_db.AddInParameter(cmd, "@reply_email", DbType.String, job.ReplyEmail);
				_db.AddInParameter(cmd, "@subject", DbType.String, job.Subject);
				_db.AddInParameter(cmd, "@distribution_group_id", DbType.Int32, cNull.GetNull(job.DistributionGroupID));
				// ScheduledDate is always bound, never through cNull.GetNull, so every save
				// carries a schedule date.
				_db.AddInParameter(cmd, "@scheduled_date", DbType.DateTime, job.ScheduledDate);
				_db.AddInParameter(cmd, "@test_instructions", DbType.String, cNull.GetNull(job.TestInstructions));
				_db.AddInParameter(cmd, "@test_email_list", DbType.String, cNull.GetNull(job.TestEmailList));
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);
				// Stored procedure parameters are matched by name, so adding @send_confirm last
				// has no effect on how it is bound.
				_db.AddInParameter(cmd, "@send_confirm", DbType.Boolean, job.SendConfirmation);
				_db.ExecuteNonQuery(cmd);
			}
		}

		// Loads one job for editing. viewerID is sent along with it, as in PushpageJobsGet.
		public IDataReader PushpageJobGet(int jobID, int viewerID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_job_edit_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@job_id", DbType.Int32, jobID);
				_db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);

				return (_db.ExecuteReader(cmd));
			}
		}
		#endregion Job Details
		#region Job Status -- Pass 3 (Sending)
		// Fetches a batch of recipients for a job being sent. batchSize is passed as @batch_size.
		// PushpageBatchLogSend takes the same jobID and jobIndexID when a batch result is
		// recorded.
		public IDataReader PushpageBatchRecipientsGet(int jobID, int jobIndexID, int batchSize)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_job_batch_users_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@job_id", DbType.Int32, jobID);
				_db.AddInParameter(cmd, "@job_index_id", DbType.Int32, jobIndexID);
				_db.AddInParameter(cmd, "@batch_size", DbType.Int32, batchSize);

				return (_db.ExecuteReader(cmd));
			}
		}

		// Records one sent batch, identified by jobBatchID and batchNum within the job and job
		// index. sendLogXML is bound as DbType.Xml, so it must be well-formed XML or the server
		// rejects the call and nothing is logged.
		public void PushpageBatchLogSend(int jobID, int jobIndexID, int jobBatchID, int batchNum, int batchSize, string sendLogXML)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_job_batch_log_send"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@job_id", DbType.Int32, jobID);
				_db.AddInParameter(cmd, "@job_index_id", DbType.Int32, jobIndexID);
				_db.AddInParameter(cmd, "@job_batch_id", DbType.Int32, jobBatchID);
				_db.AddInParameter(cmd, "@batch_num", DbType.Int32, batchNum);
				_db.AddInParameter(cmd, "@batch_size", DbType.Int32, batchSize);
				_db.AddInParameter(cmd, "@send_log_xml", DbType.Xml, sendLogXML);

				_db.ExecuteNonQuery(cmd);
			}
		}
		#endregion Job Status -- Pass 3 (Sending)
		#region Status Buttons
		// Sets a job's status, recording loggedInUserID as the modifier. jobStatus is bound as a
		// plain integer.
		public void PushpageJobStatusChange(int loggedInUserID, int jobID, int jobStatus)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_job_change_status"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@job_id", DbType.Int32, jobID);
				_db.AddInParameter(cmd, "@job_status", DbType.Int32, jobStatus);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);

				_db.ExecuteNonQuery(cmd);
			}
		}

		// Deletes a job by id. Unlike the status change and resend calls, no modifying user is
		// passed.
		public void PushpageJobDelete(int jobID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_job_delete"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@job_id", DbType.Int32, jobID);

				_db.ExecuteNonQuery(cmd);
			}
		}

		// Creates a resend of an existing job. userXML is bound as DbType.Xml and must be
		// well-formed. filter is a plain integer passed alongside it.
		public void PushpageJobResend(int loggedInUserID, int jobID, string userXML, int filter)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_resend_job_create"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@job_id", DbType.Int32, jobID);
				_db.AddInParameter(cmd, "@filter", DbType.Int32, filter);
				_db.AddInParameter(cmd, "@user_xml", DbType.Xml, userXML);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);

				_db.ExecuteNonQuery(cmd);
			}
		}
		#endregion Status Buttons
		#endregion Inbox
		#region Distribution Groups
		// Lists distribution groups for the manage page. Active is an int, not a bool, and Search
		// goes through cNull.GetNull.
		public IDataReader DistributionGroupsGet(int Type, int Active, string Search)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_distribution_group_manage_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@type", DbType.Int32, Type);
				_db.AddInParameter(cmd, "@active", DbType.Int32, Active);
				_db.AddInParameter(cmd, "@search", DbType.String, cNull.GetNull(Search));

				return (_db.ExecuteReader(cmd));
			}
		}

		// Reads lists available to a viewer, given listXML. The list XML is bound as DbType.Xml,
		// so it must be well-formed.
		public IDataReader DistributionGroupListsAvailable(string listXML, int viewerID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_available_lists_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@list_xml", DbType.Xml, listXML);
				_db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);

				return (_db.ExecuteReader(cmd));
			}
		}

		// Reads groups through the old-copy procedure that pairs with DistributionGroupsConvert,
		// scoped by SchoolId only.
		public IDataReader DistributionGroupsConvertGet()
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_distribution_group_old_copy_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

				return (_db.ExecuteReader(cmd));
			}
		}

		// Runs the old-copy procedure with the chosen lists as XML and the user making the change.
		public void DistributionGroupsConvert(string listXML, int loggedInUserId)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_distribution_group_old_copy"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@list_xml", DbType.Xml, listXML);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

				_db.ExecuteNonQuery(cmd);
			}
		}

		// Saves a group and returns the id the procedure writes to @new_id. GroupID goes through
		// cNull.GetNull. ListXML and UserXML are bound as DbType.Xml here, although
		// DistributionGroupPreviewGet sends the same @job_list and @job_user names as strings.
		public int DistributionGroupSave(int loggedInUserID, quateBex.nBusObjInterfaces.nPushpage.IDistributionGroup distributionGroup)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_distribution_group_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@distribution_group_id", DbType.Int32, cNull.GetNull(distributionGroup.GroupID));
				_db.AddInParameter(cmd, "@distribution_group_name", DbType.String, distributionGroup.GroupName);
				_db.AddInParameter(cmd, "@distribution_group_type", DbType.Int32, distributionGroup.GroupType);
				_db.AddInParameter(cmd, "@job_list", DbType.Xml, distributionGroup.ListXML);
				_db.AddInParameter(cmd, "@job_user", DbType.Xml, distributionGroup.UserXML);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);
				// Size 4 is the byte width of an Int32. The procedure must assign @new_id:
				// Convert.ToInt32 cannot convert DBNull, so an unset output throws after the save
				// has already run.
				_db.AddOutParameter(cmd, "@new_id", DbType.Int32, 4);

				// Execute
				_db.ExecuteNonQuery(cmd);

				// Return
				return (Convert.ToInt32(_db.GetParameterValue(cmd, "@new_id")));
			}
		}

		// Builds the recipient preview. Unlike the other reads, it calls ExecuteDataSet, which
		// loads every result set into memory and closes the connection before returning. The
		// caller therefore gets a detached DataTable with nothing to close. DistributionGroupID,
		// listXML, userXML and jobID all go through cNull.GetNull.
		public DataTable DistributionGroupPreviewGet(int DistributionGroupID, string listXML, string userXML, int report, int jobID, int viewerID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_recipient_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@distribution_group_id", DbType.Int32, cNull.GetNull(DistributionGroupID));
				_db.AddInParameter(cmd, "@job_list", DbType.String, cNull.GetNull(listXML));
				_db.AddInParameter(cmd, "@job_user", DbType.String, cNull.GetNull(userXML));
				_db.AddInParameter(cmd, "@report", DbType.Int32, report);
				_db.AddInParameter(cmd, "@job_id", DbType.Int32, cNull.GetNull(jobID));
				_db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);

				DataSet ds = _db.ExecuteDataSet(cmd);
				// Only the first result set is returned and any others are dropped. If the
				// procedure returns none, Tables[0] throws.
				return (ds.Tables[0]);
			}
		}
		#region Pushpage Distribution Group -- Maintain
		// Reads one group for the viewer. DistributionGroupListsGet and DistributionGroupUsersGet
		// take the same id and viewer, so loading a group for editing takes three separate
		// readers.
		public IDataReader DistributionGroupGet(int DistributionGroupID, int ViewerID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_distribution_group_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@distribution_group_id", DbType.Int32, DistributionGroupID);
				_db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);

				return (_db.ExecuteReader(cmd));
			}
		}

		// Reads the lists attached to the group. The id is bound directly here, not through
		// cNull.GetNull as in DistributionGroupSave.
		public IDataReader DistributionGroupListsGet(int DistributionGroupID, int ViewerID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_distribution_group_lists_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@distribution_group_id", DbType.Int32, DistributionGroupID);
				_db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);

				return (_db.ExecuteReader(cmd));
			}
		}

		// Reads the individual users attached to the group.
		public IDataReader DistributionGroupUsersGet(int DistributionGroupID, int ViewerID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_distribution_group_users_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@distribution_group_id", DbType.Int32, DistributionGroupID);
				_db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);

				return (_db.ExecuteReader(cmd));
			}
		}

		// Deletes a group, recording loggedInUserId as the modifier.
		public void DistributionGroupDelete(int loggedInUserId, int distributionGroupID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_distribution_group_delete"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@distribution_group_id", DbType.Int32, distributionGroupID);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

				_db.ExecuteNonQuery(cmd);
			}
		}

		// Fills a drop-down of groups of one type. TemplateID is added before ViewerID, the
		// reverse of the argument order; binding is by name, so the order has no effect.
		public IDataReader DistributionGroupsDDLBGet(int GroupType, int ViewerID, int TemplateID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_distribution_group_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@distribution_group_type", DbType.Int32, GroupType);
				_db.AddInParameter(cmd, "@template_id", DbType.Int32, TemplateID);
				_db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);

				return (_db.ExecuteReader(cmd));
			}
		}

		// Reads counts for one group by id alone, with no viewer.
		public IDataReader DistributionGroupCountsGet(int DistributionGroupID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_distribution_group_count_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@distribution_group_id", DbType.Int32, DistributionGroupID);

				return (_db.ExecuteReader(cmd));
			}
		}

		// Lists editor access groups for userID. @association_id is fixed at 11 here and in
		// PushpageEditorUsersGet, so a change to it must be made in both.
		public IDataReader PushpageEditorGroupsGet(int userID)
		{
			//dbo.editor_access_group_viewall
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.editor_access_group_viewall"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@association_id", DbType.Int32, (int)Association.Mobile);
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, userID);

				return (_db.ExecuteReader(cmd));
			}
		}

		// Sets a group's status, recording loggedInUserID as the modifier. Status is bound as a
		// plain integer.
		public void DistributionGroupStatusChange(int loggedInUserID, int distributionGroupID, int Status)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_distribution_group_change_status"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@distribution_group_id", DbType.Int32, distributionGroupID);
				_db.AddInParameter(cmd, "@distribution_group_status", DbType.Int32, Status);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);

				_db.ExecuteNonQuery(cmd);
			}
		}
		#endregion Pushpage Distribution Group -- Maintain
		#region Pushpage Editor Groups( Access Control)

		// Lists editor access users for the school, using the same fixed association id as
		// PushpageEditorGroupsGet.
		public IDataReader PushpageEditorUsersGet()
		{
			//dbo.editor_access_user_viewall.
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.editor_access_user_viewall"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@association_id", DbType.Int32, (int)Association.Mobile);

				return (_db.ExecuteReader(cmd));
			}
		}


		// Reads the users in one editor group. It takes only the group id, with no viewer or
		// association.
		public IDataReader PushpageEditorGroupUsersGet(int groupID)
		{
			//dbo.editor_access_group_user_view
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.editor_access_group_user_view"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@group_id", DbType.Int32, groupID);

				return (_db.ExecuteReader(cmd));
			}
		}

		// Reads one editor group's details. PushpageEditorGroupUsersGet takes the same group id
		// for its members.
		public IDataReader PushpageEditorGroupDetailsGet(int groupID)
		{
			//dbo.editor_access_group_view
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.editor_access_group_view"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@group_id", DbType.Int32, groupID);

				return (_db.ExecuteReader(cmd));
			}
		}

		#endregion


		#endregion Distribution Groups
		#endregion Pushpage

        public System.Data.IDataReader BounceParametersGet()
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pd_pp_bounce_parameters"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbcmd);
            }
        }

        public void BounceParametersUpdate(int loggedInUserID, IBounceParameter bounceParameters)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pd_pp_ins_upd_bounce_param"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@numsoft", DbType.Int32, cNull.GetNull(bounceParameters.SoftBounceNumber));
                _db.AddInParameter(dbcmd, "@numhard", DbType.Int32, cNull.GetNull(bounceParameters.HardBounceNumber));
                _db.AddInParameter(dbcmd, "@subject_id_ind", DbType.Boolean, false);
                _db.AddInParameter(dbcmd, "@header_id_ind", DbType.Int32, bounceParameters.SendIDInHeader);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);

                _db.ExecuteNonQuery(dbcmd);
            }
        }

        /// <summary>
        /// The four int filters are sent unchanged, and only lastName passes through cNull.GetNull.
        /// </summary>
        public System.Data.IDataReader BounceWorklistGet(string lastName, int badType, int bounceType, int bounceValue, int jobID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pd_pp_bounce_worklist"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@last_name", DbType.String, cNull.GetNull(lastName));
                _db.AddInParameter(dbcmd, "@bad_type", DbType.Int32, badType);
                _db.AddInParameter(dbcmd, "@bounce_type", DbType.Int32, bounceType);
                _db.AddInParameter(dbcmd, "@bounce_value", DbType.Int32, bounceValue);
                _db.AddInParameter(dbcmd, "@job_id", DbType.Int32, jobID);
                return _db.ExecuteReader(dbcmd);
            }
        }

        /// <summary>
        /// ExecuteDataSet reads every result set into memory before returning. Unlike the reader
        /// methods, nothing stays open, and the tables remain usable after the call.
        /// </summary>
        public System.Data.DataSet BounceDescriptionsGet(int UserID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pd_pp_bounce_description"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@user_id", DbType.Int32, UserID);
                return _db.ExecuteDataSet(dbcmd);
            }
        }

        /// <summary>
        /// The users payload is bound as DbType.String rather than DbType.Xml, so it reaches the
        /// procedure as plain text. loggedInUserID is recorded separately as the modifier.
        /// </summary>
        public void BounceWorklistUpdate(int loggedInUserID, string userXML)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pd_pp_update_email_bad"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@last_modify_user_id", DbType.Int32, loggedInUserID);
                _db.AddInParameter(dbcmd, "@users", DbType.String, userXML);

                _db.ExecuteNonQuery(dbcmd);
            }
        }

        /// <summary>
        /// The returned int is the jobBatchID argument itself, not a database value: called with
        /// 42, it returns 42 whatever the procedure does. The row count from ExecuteNonQuery is
        /// discarded.
        /// </summary>
        public int PushpageBatchComplete(int jobID, int jobIndexID, int jobBatchID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_job_batch_complete"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbcmd, "@job_index_id", DbType.Int32, jobIndexID);
                _db.AddInParameter(dbcmd, "@job_batch_id", DbType.Int32, jobBatchID);

                _db.ExecuteNonQuery(dbcmd);
            }
            return jobBatchID;
        }
	}
	#endregion class cSqlDataProvider
}
