/*
 * Wraps stored procedures for site panels, discussion messages, online application accounts,
 * school admission options, prospect references and prospect interviews. Every method builds a
 * stored procedure command from the shared _db object, adds this provider's SchoolId as @school_id
 * in most calls, adds its own arguments, and runs the command. Deletes and option saves use
 * ExecuteNonQuery. New ids come back through ExecuteScalar or an output parameter. Lookups hand an
 * open IDataReader to the caller, who must dispose it. The methods share only _db and SchoolId,
 * and they need no call order among themselves.
 */
#region Namespace
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clBusObjInterfaces = quateBex.nBusObjInterfaces;
using clAppInterfaces = quateBex.nDalInterfaces;
using System.Runtime;
#endregion

namespace quateBex
{
	/// <summary>
	/// Summary description for SqlDataProvider.
	/// </summary>
	public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase, clAppInterfaces.IDbDataProvider,
		clAppInterfaces.IDbDataProviderForAthletics, clAppInterfaces.IDbDataProviderForAuthorization, clAppInterfaces.IDbDataProviderForCalendar, clAppInterfaces.IDbDataProviderForAddress, clAppInterfaces.IDbDataProviderForEducation,
		clAppInterfaces.IDbDataProviderForEmergencyContact, clAppInterfaces.IDbDataProviderForMedia, clAppInterfaces.IDbDataProviderForOccupation, clAppInterfaces.IDbDataProviderForPhone, clAppInterfaces.IDbDataProviderForRelationship,
		clAppInterfaces.IDbDataProviderForRole, clAppInterfaces.IDbDataProviderForSchoolInfo, clAppInterfaces.IDbDataProviderForSecurity, clAppInterfaces.IDbDataProviderForUser, clAppInterfaces.IDbDataProviderForVendor,
		clAppInterfaces.IDbDataProviderForCM, clAppInterfaces.IDbDataProviderForCMPhoto, clAppInterfaces.IDbDataProviderForAudio, clAppInterfaces.IDbDataProviderForVideo, clAppInterfaces.IDbDataProviderForPoll,
		clAppInterfaces.IDbDataProviderForTrivia, clAppInterfaces.IDbDataProviderForListManager, clAppInterfaces.IDbDataProviderForPushpage, clAppInterfaces.IDbDataProviderForStyle, clAppInterfaces.IDbDataProviderForUserFiles,
		clAppInterfaces.IDbDataProviderForGroups, clAppInterfaces.IDbDataProviderForNotification, clAppInterfaces.IDbDataProviderForSearch, clAppInterfaces.IDbDataProviderForAssignment, clAppInterfaces.IDbDataProviderForPortal,
		clAppInterfaces.IDbDataProviderForPerformanceHistory, clAppInterfaces.IDbDataProviderForMessagePodium, clAppInterfaces.IDbDataProviderForMessage, clAppInterfaces.IDbDataProviderForText, clAppInterfaces.IDbDataProviderForNews,
		clAppInterfaces.IDbDataProviderForEvents, clAppInterfaces.IDbDataProviderForMobile, clAppInterfaces.IDbDataProviderForSchedule, clAppInterfaces.IDbDataProviderForAnnouncement, clAppInterfaces.IDbDataProviderForFormsCommerce,
		clAppInterfaces.IDbDataProviderForDirectory, clAppInterfaces.IDbDataProviderForAttendance, clAppInterfaces.IDbDataProviderForLink, clAppInterfaces.IDbDataProviderForDownload, clAppInterfaces.IDbDataProviderForImpersonate,
		clAppInterfaces.IDbDataProviderForWhConsole,
		clAppInterfaces.IDbDataProviderForP3Engine, clAppInterfaces.IDbDataProviderForGradeBook, clAppInterfaces.IDbDataProviderForReport, clAppInterfaces.IDbDataProviderForDV, clAppInterfaces.IDbDataProviderForAssignmentType, clAppInterfaces.IDbDataProviderForGrading, clAppInterfaces.IDbDataProviderForDataDirect,
		clAppInterfaces.IDbDataProviderForSyllabus, clAppInterfaces.IDbDataProviderForGradingRubric, clAppInterfaces.IDbDataProviderForExpectations, clAppInterfaces.IDbDataProviderForNewsComment, clAppInterfaces.IDbDataProviderForTopic, clAppInterfaces.IDbDataProviderForBroadcast,
		clAppInterfaces.IDbDataProviderForOfficialNote, clAppInterfaces.IDbDataProviderForWidget, clAppInterfaces.IDbDataProviderForPageEngine, clAppInterfaces.IDbDataProviderForDiscussion, clAppInterfaces.IDbDataProviderForAdmissions, clAppInterfaces.IDbDataProviderForRssReader,
		clAppInterfaces.IDbDataProviderForGuidedTour,
		clAppInterfaces.IDbDataProviderForOnlineSignup, clAppInterfaces.IDbDataProviderForOnlineApplication,
		clAppInterfaces.IDbDataProviderForList, clAppInterfaces.IDbDataProviderForFaq, clAppInterfaces.IDbDataProviderForOffer, clAppInterfaces.IDbDataProviderForContent,
		clAppInterfaces.IDbDataProviderForFormContentType, clAppInterfaces.IDbDataProviderForAffinity, clAppInterfaces.IDbDataProviderForAnnualFund, clAppInterfaces.IDbDataProviderForBusinessIndex, clAppInterfaces.IDbDataProviderForSchool, clAppInterfaces.IDbDataProviderForResourceBoard,
		clAppInterfaces.IDbDataProviderForEmergencyBulletin, clAppInterfaces.IDbDataProviderForPlayingField, clAppInterfaces.IDbDataProviderForMonitorTeam, clAppInterfaces.IDbDataProviderForEnrollment, clAppInterfaces.IDbDataProviderForIntermediateLM, clAppInterfaces.IDbDataProviderForLearningProfile,
		clAppInterfaces.IDbDataProviderForAssessment, clAppInterfaces.IDbDataProviderForEnrollmentContract, clAppInterfaces.IDbDataProviderForAward, clAppInterfaces.IDbDataProviderForAdmissionsTest, clAppInterfaces.IDbDataProviderForScheduleMaker,
		clAppInterfaces.IDbDataProviderForDuplicateUsers, clAppInterfaces.IDbDataProviderForLogging, clAppInterfaces.IDbDataProviderForBulletinBoard, clAppInterfaces.IDbDataProviderForAppTester, clAppInterfaces.IDbDataProviderForAdmChecklist,
		clAppInterfaces.IDbDataProviderForInquiry, clAppInterfaces.IDbDataProviderForPeopleFinder, clAppInterfaces.IDbDataProviderForAssignmentCenter, clAppInterfaces.IDbDataProviderForGroupPageAccess, clAppInterfaces.IDbDataProviderForScoreboardSettings, clAppInterfaces.IDbDataProviderForTestScores,
		clAppInterfaces.IDbDataProviderForInterests, clAppInterfaces.IDbDataProviderForProspectChecklist, clAppInterfaces.IDbDataProviderPreferenceSetting, clAppInterfaces.IDbDataProviderForAdmProcessFile, clAppInterfaces.IDbDataProviderForEEConnect, clAppInterfaces.IDbDataProviderForAdmNeedsChecklist,
		clAppInterfaces.IDbDataProviderForVenue, clAppInterfaces.IDbDataProviderForSchoolForm, clAppInterfaces.IDbDataProviderForMedical, clAppInterfaces.IDbDataProviderForTransferSchool, clAppInterfaces.IDbDataProviderForGoogleApi,
		clAppInterfaces.IDbDataProviderForPersonnelTypes, clAppInterfaces.IDbDataProviderForRegister, clAppInterfaces.IDbDataProviderForDorm, clAppInterfaces.IDbDataProviderForFinancials, clAppInterfaces.IDbDataProviderForPaymentServices,
		clAppInterfaces.IDbDataProviderForCustomFields, clAppInterfaces.IDbDataProviderForLti, clAppInterfaces.IDbDataProviderForConduct, clAppInterfaces.IDbDataProviderForFilterableViews, clAppInterfaces.IDbDataProviderForAdvisory,
		clAppInterfaces.IDbDataProviderForConnectRE, clAppInterfaces.IDbDataProviderForBackgroundJobs, clAppInterfaces.IDbDataProviderForAdmProfileSettings, clAppInterfaces.IDbDataProviderForSmartTuition, clAppInterfaces.IDbDataProviderForSsatb
	{
		#region Interface members
        
		#region IDbDataProviderForPageEngine members
        // Runs dbo.site_panel_delete for one panel and returns the panel id taken from the
        // argument, not a value produced by the database. sitePanel.SitePanelId must have a value:
        // reading .Value on a null id throws InvalidOperationException while parameters are built,
        // before any database call is made.
        public int SitePanelDelete(int loggedInUser, clBusObjInterfaces.nPageEngine.ISitePanel sitePanel)
        {
            int siteId;

            using (DbCommand sitePanelDeleteCmd = this._db.GetStoredProcCommand("dbo.site_panel_delete"))
            {
                this._db.AddInParameter(sitePanelDeleteCmd, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(sitePanelDeleteCmd, "@site_panel_id", DbType.Int32, sitePanel.SitePanelId.Value);
                _db.ExecuteNonQuery(sitePanelDeleteCmd);
                // The id is copied only after ExecuteNonQuery returns, so a delete that throws
                // leaves the using block without returning anything.
                siteId = sitePanel.SitePanelId.Value;
            }

            return siteId;
        }

        // Sends a pending action code for one site panel through
        // dbo.site_panel_activate_delete_pending and records loggedInUser as the last modifier.
        // The action integer is passed unchanged as @pending_action, with no range check here. As
        // in SitePanelDelete, the return value is the caller's own SitePanelId, and a null id
        // throws before the command runs. Unlike the delete, no @school_id is sent.
        public int SitePanelUpdatePending(int loggedInUser, clBusObjInterfaces.nPageEngine.ISitePanel sitePanel, int action)
        {
            int sitePanelId;

            using (DbCommand sitePanelDeleteCmd = this._db.GetStoredProcCommand("dbo.site_panel_activate_delete_pending"))
            {
                this._db.AddInParameter(sitePanelDeleteCmd, "@site_panel_id", DbType.Int32, sitePanel.SitePanelId.Value);
                this._db.AddInParameter(sitePanelDeleteCmd, "@pending_action", DbType.Int32, action);
                this._db.AddInParameter(sitePanelDeleteCmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(sitePanelDeleteCmd);
                sitePanelId = sitePanel.SitePanelId.Value;
            }

            return sitePanelId;
        }

        #endregion

        #region IDbDataProviderForDiscussion members
        // Deletes a discussion message through dbo.cm_message_delete, sending the acting user, the
        // message id and the context label id and value. Nothing is read back, so the caller
        // learns of a problem only if the call throws.
        public void DiscussionThreadDelete(int loggedInUserId, int messageId, int contextLabelId, int contextValue)
        {
            using (DbCommand discussionThreadDeleteCmd = this._db.GetStoredProcCommand("dbo.cm_message_delete"))
            {
                this._db.AddInParameter(discussionThreadDeleteCmd, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(discussionThreadDeleteCmd, "@user_id", DbType.Int32, loggedInUserId);
                this._db.AddInParameter(discussionThreadDeleteCmd, "@message_id", DbType.Int32, messageId);
                this._db.AddInParameter(discussionThreadDeleteCmd, "@context_label_id", DbType.Int32, contextLabelId);
                this._db.AddInParameter(discussionThreadDeleteCmd, "@context_value", DbType.Int32, contextValue);
                this._db.ExecuteNonQuery(discussionThreadDeleteCmd);
            }
        }

        // Inserts or updates a discussion message with dbo.cm_message_save and returns its id from
        // the @return_id output parameter. Attachments travel as one XML document in
        // @attachment_xml. Every row the procedure returns is collected into insertedDownloads.
        // The rows must be read and the reader closed before the output id can be fetched.
        public int DiscussionThreadSave(int loggedInUserId, clBusObjInterfaces.nContent.IDiscussionThread discussion, string attachmentXML, ref Dictionary<string, int> insertedDownloads)
        {
            int messageId = 0;
            using (DbCommand discussionThreadSaveCmd = this._db.GetStoredProcCommand("dbo.cm_message_save"))
            {
                this._db.AddInParameter(discussionThreadSaveCmd, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(discussionThreadSaveCmd, "@user_id", DbType.Int32, discussion.UserId);
                this._db.AddInParameter(discussionThreadSaveCmd, "@message_type", DbType.Int32, discussion.MessageType);
                // Only MessageId goes through cNull.GetNull. ParentMessageId and the other ids are
                // sent exactly as they are.
                this._db.AddInParameter(discussionThreadSaveCmd, "@message_id", DbType.Int32, cNull.GetNull(discussion.MessageId));
                this._db.AddInParameter(discussionThreadSaveCmd, "@parent_message_id", DbType.Int32, discussion.ParentMessageId);
                this._db.AddInParameter(discussionThreadSaveCmd, "@context_label_id", DbType.Int32, discussion.ContextLabelId);
                this._db.AddInParameter(discussionThreadSaveCmd, "@context_value", DbType.Int32, discussion.ContextValue);
                this._db.AddInParameter(discussionThreadSaveCmd, "@message_text", DbType.String, discussion.Message);
                this._db.AddInParameter(discussionThreadSaveCmd, "@approval_ind", DbType.Boolean, discussion.ApprovalInd);
                this._db.AddInParameter(discussionThreadSaveCmd, "@publish_ind", DbType.Boolean, discussion.PublishInd);
                this._db.AddInParameter(discussionThreadSaveCmd, "@email_ind", DbType.Boolean, discussion.EmailInd);
                // Size 4 matches the four bytes of an Int32. The saved message id is read from
                // this parameter after the reader is closed.
                this._db.AddOutParameter(discussionThreadSaveCmd, "@return_id", DbType.Int32, 4);
                // @section_id is sent only for a positive SectionId. With a SectionId of 0 or
                // below, the command carries no such parameter at all.
                if (discussion.SectionId > 0)
                {
                    this._db.AddInParameter(discussionThreadSaveCmd, "@section_id", DbType.Int32, discussion.SectionId);
                }
                this._db.AddInParameter(discussionThreadSaveCmd, "@attachment_xml", DbType.Xml, attachmentXML);
                this._db.AddInParameter(discussionThreadSaveCmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                using (IDataReader dr = this._db.ExecuteReader(discussionThreadSaveCmd))
                {
                    // The caller's dictionary is always replaced with a new one, which comes back
                    // empty when the procedure returns no rows. Each row maps column 1, as a
                    // string, to column 0 cast to int. Two rows with the same column 1 text make
                    // Dictionary.Add throw ArgumentException, and a column 0 that is not an int
                    // makes the cast throw.
                    insertedDownloads = new Dictionary<string, int>();
                    while (dr.Read())
                    {
                        insertedDownloads.Add(dr[1].ToString(), (int)dr[0]);
                    }
                    // With SqlClient, output parameter values are filled in only once the reader
                    // is closed, so this close must happen before @return_id is read below.
                    dr.Close();
                }
                // Convert.ToInt32 turns the output value into the returned id. If the procedure
                // leaves it as DBNull, this line throws InvalidCastException.
                messageId = Convert.ToInt32(this._db.GetParameterValue(discussionThreadSaveCmd, "@return_id"));
                return messageId;
            }
        }

        // Reads one message's detail from dbo.cm_message_view_detail for the given viewer, and
        // forwards topicMessage unchanged as @topic_message. The reader is returned open and holds
        // the connection, so the caller owns it and must dispose it. Disposing the command at the
        // end of this block does not close the reader.
        public IDataReader DiscussionMessageGet(int messageId, bool topicMessage, int viewerId)
        {
            using (DbCommand discussionMessageGetCmd = this._db.GetStoredProcCommand("dbo.cm_message_view_detail"))
            {
                this._db.AddInParameter(discussionMessageGetCmd, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(discussionMessageGetCmd, "@message_id", DbType.Int32, messageId);
                this._db.AddInParameter(discussionMessageGetCmd, "@topic_message", DbType.Boolean, topicMessage);
                this._db.AddInParameter(discussionMessageGetCmd, "@viewer_id", DbType.Int32, viewerId);

                return this._db.ExecuteReader(discussionMessageGetCmd);
            }
        }

        // Loads discussion items for a content entry and index through
        // dbo.cm_discussion_thread_get. The view date is always sent, while the user filter and
        // the section view flag are added only when they carry a usable value. The open reader is
        // the caller's to dispose.
        public IDataReader DiscussionItemsGet(int contentId, int contentIndexId, int viewerId, DateTime? viewDate, int? userId, bool? sectionView)
        {
            using (DbCommand discussionThreadGetCmd = this._db.GetStoredProcCommand("dbo.cm_discussion_thread_get"))
            {
                this._db.AddInParameter(discussionThreadGetCmd, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(discussionThreadGetCmd, "@content_id", DbType.Int32, contentId);
                this._db.AddInParameter(discussionThreadGetCmd, "@content_index_id", DbType.Int32, contentIndexId);
                this._db.AddInParameter(discussionThreadGetCmd, "@viewer_id", DbType.Int32, viewerId);

                // A null viewDate falls back to DateTime.Now, which is the server's local clock
                // rather than UTC, so @view_date is always sent. For example, a call with a null
                // viewDate at 14:05 server time sends 14:05 of that day.
                if (viewDate.HasValue)
                {
                    this._db.AddInParameter(discussionThreadGetCmd, "@view_date", DbType.DateTime, viewDate.Value);
                }
                else
                {
                    this._db.AddInParameter(discussionThreadGetCmd, "@view_date", DbType.DateTime, DateTime.Now);
                }

                // A null userId and a userId of 0 behave alike: both leave @user_id out. Only a
                // positive id, such as 42, is added as a filter.
                if (userId.HasValue && userId.Value > 0)
                {
                    this._db.AddInParameter(discussionThreadGetCmd, "@user_id", DbType.Int32, userId.Value);
                }

                // Only null skips this flag. A false value is still sent as @teacher_view = false,
                // which is not the same as sending no parameter.
                if (sectionView.HasValue)
                {
                    this._db.AddInParameter(discussionThreadGetCmd, "@teacher_view", DbType.Boolean, sectionView.Value);
                }

                return this._db.ExecuteReader(discussionThreadGetCmd);
            }
        }

        // Builds its parameters the same way as DiscussionItemsGet but calls
        // dbo.cm_discussion_thread_refresh_get. Here viewDate is a required DateTime with no
        // DateTime.Now fallback, so the caller always chooses the date sent. The open reader is
        // the caller's to dispose.
        public IDataReader DiscussionItemsRefresh(int contentId, int contentIndexId, int viewerId, DateTime viewDate, int? userId, bool? sectionView)
        {
            using (DbCommand discussionThreadRefreshGetCmd = this._db.GetStoredProcCommand("dbo.cm_discussion_thread_refresh_get"))
            {
                this._db.AddInParameter(discussionThreadRefreshGetCmd, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(discussionThreadRefreshGetCmd, "@content_id", DbType.Int32, contentId);
                this._db.AddInParameter(discussionThreadRefreshGetCmd, "@content_index_id", DbType.Int32, contentIndexId);
                this._db.AddInParameter(discussionThreadRefreshGetCmd, "@viewer_id", DbType.Int32, viewerId);
                this._db.AddInParameter(discussionThreadRefreshGetCmd, "@view_date", DbType.DateTime, viewDate);

                // Follows the same rule as DiscussionItemsGet: a null or non-positive userId sends
                // no @user_id parameter.
                if (userId.HasValue && userId.Value > 0)
                {
                    this._db.AddInParameter(discussionThreadRefreshGetCmd, "@user_id", DbType.Int32, userId.Value);
                }

                if (sectionView.HasValue)
                {
                    this._db.AddInParameter(discussionThreadRefreshGetCmd, "@teacher_view", DbType.Boolean, sectionView.Value);
                }

                return this._db.ExecuteReader(discussionThreadRefreshGetCmd);
            }
        }
        #endregion

        #region IDbDataProviderForOnlineApplication members   
        // Creates a candidate and a related contact account with dbo.si_adm_create_new_user and
        // returns the new candidate id, which ExecuteScalar takes from the first column of the
        // first row. The contact is described by name, email, relationship and user name rather
        // than by an existing user id. That is how this call differs from ApplyNewCandidate, which
        // uses the same procedure.
        public int CreateOnlineAppAccount(string candidateFirstName, string candidateLastName, string candidateNickName, DateTime candidateDOB, string enteringYear, int enteringGradeId,
                                    string relFirstName, string relLastName, string relEmail, int relationshipId, string username, int loggedInUserId)
        {
            using (DbCommand insertNewUserCmd = _db.GetStoredProcCommand("dbo.si_adm_create_new_user"))
            {
                _db.AddInParameter(insertNewUserCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(insertNewUserCmd, "@candidate_firstname", DbType.String, candidateFirstName);
                _db.AddInParameter(insertNewUserCmd, "@candidate_lastname", DbType.String, candidateLastName);
                _db.AddInParameter(insertNewUserCmd, "@candidate_dob", DbType.String, candidateDOB);
                // Only the nickname goes through cNull.GetNull. The other text fields are passed
                // exactly as given.
                _db.AddInParameter(insertNewUserCmd, "@candidate_nickname", DbType.String, cNull.GetNull(candidateNickName));
                _db.AddInParameter(insertNewUserCmd, "@entering_grade_id", DbType.Int32, enteringGradeId);
                _db.AddInParameter(insertNewUserCmd, "@entering_year", DbType.String, enteringYear);
                _db.AddInParameter(insertNewUserCmd, "@rel_firstname", DbType.String, relFirstName);
                _db.AddInParameter(insertNewUserCmd, "@rel_lastname", DbType.String, relLastName);
                _db.AddInParameter(insertNewUserCmd, "@rel_email", DbType.String, relEmail);
                _db.AddInParameter(insertNewUserCmd, "@relationship_id", DbType.Int32, relationshipId);
                _db.AddInParameter(insertNewUserCmd, "@rel_user_name", DbType.String, username);
                _db.AddInParameter(insertNewUserCmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // The unboxing cast needs a boxed int. If the procedure returns no rows,
                // ExecuteScalar gives null and the cast throws NullReferenceException. A DBNull or
                // any other type throws InvalidCastException.
                int candidateId = (int)_db.ExecuteScalar(insertNewUserCmd);
                return candidateId;
            }
        }
        #endregion
		#endregion

		#region clsGlobal.IAdmissionsDataProvider Members
		// Calls the same dbo.si_adm_create_new_user procedure as CreateOnlineAppAccount, but on
		// behalf of a logged-in user. The acting user is sent as @rel_user_id instead of a
		// contact's name and email. Whatever the procedure returns comes back as an open reader,
		// which the caller must read and dispose.
		public IDataReader ApplyNewCandidate(string candidateFirstName, string candidateLastName, string candidateNickName, DateTime candidateDOB, string enteringYear, int enteringGradeId, int loggedInUserId, int? prospectUserId)
		{
			using (DbCommand admissionsGetCmd = this._db.GetStoredProcCommand("dbo.si_adm_create_new_user"))
			{
				this._db.AddInParameter(admissionsGetCmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(admissionsGetCmd, "@candidate_firstname", DbType.String, candidateFirstName);
				this._db.AddInParameter(admissionsGetCmd, "@candidate_lastname", DbType.String, candidateLastName);
				this._db.AddInParameter(admissionsGetCmd, "@candidate_dob", DbType.String, candidateDOB);
				this._db.AddInParameter(admissionsGetCmd, "@candidate_nickname", DbType.String, cNull.GetNull(candidateNickName));
				this._db.AddInParameter(admissionsGetCmd, "@entering_grade_id", DbType.Int32, enteringGradeId);
				this._db.AddInParameter(admissionsGetCmd, "@entering_year", DbType.String, enteringYear);
				this._db.AddInParameter(admissionsGetCmd, "@rel_user_id", DbType.Int32, loggedInUserId);
				// The relationship id is fixed at 6 on every call. CreateOnlineAppAccount, by
				// contrast, takes the relationship id as an argument.
				this._db.AddInParameter(admissionsGetCmd, "@relationship_id", DbType.Int32, 6);
				this._db.AddInParameter(admissionsGetCmd, "@origin", DbType.Int32, 2); // admissions portal
				// prospectUserId goes through cNull.GetNull. When it has a value, that existing
				// user is passed as @candidate_user_id.
				this._db.AddInParameter(admissionsGetCmd, "@candidate_user_id", DbType.Int32, cNull.GetNull(prospectUserId));
				this._db.AddInParameter(admissionsGetCmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

				return this._db.ExecuteReader(admissionsGetCmd);
			}
		}

		// Reads this school's admission options from dbo.si_adm_school_options_get. SchoolId is
		// the only input, and the open reader is the caller's to dispose.
		public IDataReader AdmissionOptionsGet()
		{
			using (DbCommand admissionsGetCmd = this._db.GetStoredProcCommand("dbo.si_adm_school_options_get"))
			{
				this._db.AddInParameter(admissionsGetCmd, "@school_id", DbType.Int32, SchoolId);
				return this._db.ExecuteReader(admissionsGetCmd);
			}
		}

		// Saves the school's admission options through dbo.si_adm_school_options_save. The acting
		// user comes from options.last_modify_user_id rather than from a separate argument, so the
		// options object must carry it before the call.
		public void AdmissionOptionsSave(clBusObjInterfaces.nAdmissions.IAdmissionOptions options)
		{
			using (DbCommand admissionsGetCmd = this._db.GetStoredProcCommand("dbo.si_adm_school_options_save"))
			{
				this._db.AddInParameter(admissionsGetCmd, "@school_id", DbType.Int32, SchoolId);
				this._db.AddInParameter(admissionsGetCmd, "@begin_month", DbType.Int32, options.BeginMonth);
				this._db.AddInParameter(admissionsGetCmd, "@view_other_staff_ind", DbType.Boolean, options.ViewOtherStaffInd);
				this._db.AddInParameter(admissionsGetCmd, "@progress_text", DbType.String, cNull.GetNull(options.CandidateProgressText));
				this._db.AddInParameter(admissionsGetCmd, "@onBoard_ind", DbType.Int32, 1); // AudienceType.Admissions
				this._db.AddInParameter(admissionsGetCmd, "@last_modify_user_id", DbType.Int32, options.last_modify_user_id);
				this._db.AddInParameter(admissionsGetCmd, "@decision_text", DbType.String, cNull.GetNull(options.CandidateDecisionText));
				// cNull.ConvertToCommaSepString first joins FieldsToNull into one string, and the
				// result then goes through cNull.GetNull. The procedure therefore receives the
				// whole list in a single parameter: two field names, for instance, arrive as one
				// comma separated text value.
				this._db.AddInParameter(admissionsGetCmd, "@fields_to_null", DbType.String, cNull.GetNull(cNull.ConvertToCommaSepString(options.FieldsToNull)));
				this._db.ExecuteNonQuery(admissionsGetCmd);
			}
		}
		#endregion

		#region IDbDataProviderForReferences Members

		// Returns every reference of one prospect instance from
		// dbo.si_adm_prospect_references_get. The overload below adds a reference id and calls a
		// separate single-reference procedure instead.
		public IDataReader ProspectReferenceGet(int prospectInstanceId)
		{
			using (DbCommand getReferencesCmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_references_get"))
			{
				this._db.AddInParameter(getReferencesCmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(getReferencesCmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);

				return this._db.ExecuteReader(getReferencesCmd);
			}
		}

		// Reads a single reference through dbo.si_adm_prospect_reference_get, sending both the
		// prospect instance id and the reference id along with SchoolId. The open reader is the
		// caller's to dispose.
		public IDataReader ProspectReferenceGet(int prospectInstanceId, int referenceId)
		{
			using (DbCommand getReferenceCmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_reference_get"))
			{
				this._db.AddInParameter(getReferenceCmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(getReferenceCmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
				this._db.AddInParameter(getReferenceCmd, "@reference_id", DbType.Int32, referenceId);

				return this._db.ExecuteReader(getReferenceCmd);
			}
		}

		// Deletes one prospect reference with dbo.si_adm_prospect_reference_delete and records
		// loggedInUserId as the last modifier. Nothing is read back from the procedure.
		public void ProspectReferenceDelete(int prospectInstanceId, int referenceId, int loggedInUserId)
		{
			using (DbCommand deleteReferenceCmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_reference_delete"))
			{
				this._db.AddInParameter(deleteReferenceCmd, "@school_id", DbType.Int32, SchoolId);
				this._db.AddInParameter(deleteReferenceCmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
				this._db.AddInParameter(deleteReferenceCmd, "@reference_id", DbType.Int32, referenceId);
				this._db.AddInParameter(deleteReferenceCmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
				this._db.AddInParameter(deleteReferenceCmd, "@onboard_ind", DbType.Int32, 1); //All prospect actions from admissions portal originate from candidates. AudienceType.Admissions

				this._db.ExecuteNonQuery(deleteReferenceCmd);
			}
		}

		// Saves a prospect reference with dbo.si_adm_prospect_reference_save and returns the id
		// written to the @new_id output parameter. ExecuteNonQuery has filled that value in by the
		// time GetParameterValue reads it. reference.ReferenceType and reference.AttachmentFile
		// must both be non-null: their members are read while parameters are built, and a null
		// throws NullReferenceException before the command runs.
		public int ProspectReferenceSave(clBusObjInterfaces.nAdmissions.IProspectReference reference)
		{
			using (DbCommand referenceSaveCmd = this._db.GetStoredProcCommand("dbo.si_adm_prospect_reference_save"))
			{
				this._db.AddInParameter(referenceSaveCmd, "@school_id", DbType.Int32, SchoolId);
				this._db.AddInParameter(referenceSaveCmd, "@prospect_instance_id", DbType.Int32, reference.ProspectInstanceId);
				// ReferenceId goes through cNull.ConvertNullToZero, whereas the optional fields
				// around it go through cNull.GetNull.
				this._db.AddInParameter(referenceSaveCmd, "@reference_id", DbType.Int32, cNull.ConvertNullToZero(reference.ReferenceId));
				this._db.AddInParameter(referenceSaveCmd, "@reference_type_id", DbType.Int32, reference.ReferenceType.ReferenceTypeId);
				this._db.AddInParameter(referenceSaveCmd, "@reference_type_detail", DbType.String, cNull.GetNull(reference.ReferenceTypeDetail));
				this._db.AddInParameter(referenceSaveCmd, "@reference_date", DbType.DateTime, cNull.GetNull(reference.ReferenceDate));
				this._db.AddInParameter(referenceSaveCmd, "@reference_name", DbType.String, cNull.GetNull(reference.ReferenceName));
				this._db.AddInParameter(referenceSaveCmd, "@relationship_years", DbType.String, cNull.GetNull(reference.RelationshipYears));
				this._db.AddInParameter(referenceSaveCmd, "@relationship_months", DbType.String, cNull.GetNull(reference.RelationshipMonths));
				this._db.AddInParameter(referenceSaveCmd, "@rating", DbType.Byte, cNull.GetNull_Obsolete<byte>(reference.Rating));
				this._db.AddInParameter(referenceSaveCmd, "@email_address", DbType.String, cNull.GetNull(reference.EmailAddress));
				this._db.AddInParameter(referenceSaveCmd, "@phone_number", DbType.String, cNull.GetNull(reference.PhoneNumber));
				this._db.AddInParameter(referenceSaveCmd, "@addressline1", DbType.String, cNull.GetNull(reference.AddressLine1));
				this._db.AddInParameter(referenceSaveCmd, "@addressline2", DbType.String, cNull.GetNull(reference.AddressLine2));
				this._db.AddInParameter(referenceSaveCmd, "@city", DbType.String, cNull.GetNull(reference.City));
				this._db.AddInParameter(referenceSaveCmd, "@state", DbType.String, cNull.GetNull(reference.State));
				this._db.AddInParameter(referenceSaveCmd, "@zip", DbType.String, cNull.GetNull(reference.Zip));
				this._db.AddInParameter(referenceSaveCmd, "@country", DbType.String, cNull.GetNull(reference.Country));
				this._db.AddInParameter(referenceSaveCmd, "@attachment", DbType.String, cNull.GetNull(reference.AttachmentFile.Attachment));
				this._db.AddInParameter(referenceSaveCmd, "@comment", DbType.String, cNull.GetNull(reference.Comment));
				this._db.AddInParameter(referenceSaveCmd, "@last_modify_user_id", DbType.Int32, reference.last_modify_user_id);
				// The attachment edit flag and the onBoard indicator are fixed at 1 for every
				// save, whatever reference is passed in. The checklist item id and status that
				// follow are sent as given.
				this._db.AddInParameter(referenceSaveCmd, "@attach_edit", DbType.Boolean, 1);
				this._db.AddInParameter(referenceSaveCmd, "@onBoard_ind", DbType.Int32, 1);
				this._db.AddInParameter(referenceSaveCmd, "@checklist_item_id", DbType.Int32, reference.ChecklistItemId);
				this._db.AddInParameter(referenceSaveCmd, "@checklist_item_status", DbType.Int32, reference.ChecklistItemStatus);
				// Size 4 matches an Int32. Convert.ToInt32 below throws InvalidCastException if
				// the procedure leaves this value as DBNull.
				this._db.AddOutParameter(referenceSaveCmd, "@new_id", DbType.Int32, 4);

				this._db.ExecuteNonQuery(referenceSaveCmd);
				return Convert.ToInt32(this._db.GetParameterValue(referenceSaveCmd, "@new_id"));
			}
		}
		#endregion

		#region IDbDataProviderForProspectInterviews Members
		// Reads interview settings for a prospect instance from
		// dbo.si_adm_prospect_interview_get_settings. interviewId is optional and goes through
		// cNull.GetNull. The open reader is returned for the caller to read and dispose.
		public IDataReader ProspectInterviewGet(int prospectInstanceId, int? interviewId)
		{
			using (DbCommand prospectInterviewGetCmd = this._db.GetStoredProcCommand("dbo.si_adm_prospect_interview_get_settings"))
			{
				this._db.AddInParameter(prospectInterviewGetCmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(prospectInterviewGetCmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
				this._db.AddInParameter(prospectInterviewGetCmd, "@interview_id", DbType.Int32, cNull.GetNull(interviewId));

				return this._db.ExecuteReader(prospectInterviewGetCmd);
			}
		}

		// Deletes one interview of a prospect instance through
		// dbo.si_adm_prospect_interview_delete and records loggedInUserId as the last modifier.
		// Nothing is read back from the procedure.
		public void ProspectInterviewDelete(int prospectInstanceId, int interviewId, int loggedInUserId)
		{
			using (DbCommand prospectInterviewDeleteCmd = this._db.GetStoredProcCommand("dbo.si_adm_prospect_interview_delete"))
			{
				this._db.AddInParameter(prospectInterviewDeleteCmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(prospectInterviewDeleteCmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
				this._db.AddInParameter(prospectInterviewDeleteCmd, "@interview_id", DbType.Int32, interviewId);
				this._db.AddInParameter(prospectInterviewDeleteCmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
				this._db.AddInParameter(prospectInterviewDeleteCmd, "@onBoard_ind", DbType.Int32, 1); //All prospect actions from admissions portal originate from candidates. AudienceType.Admissions

				this._db.ExecuteNonQuery(prospectInterviewDeleteCmd);
			}
		}

		#endregion
	}
}
