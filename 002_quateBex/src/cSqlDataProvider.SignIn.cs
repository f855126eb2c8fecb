/*
 * Runs stored procedures for sign-in logging and sign-in actions, download and content access
 * checks, grade levels, rooms, school days, custom school messages, vendor look-ups, saved list
 * runs and template issues. Every method builds a fresh command on the shared _db object, binds
 * parameters by name, runs it once and returns the raw result. The only state the methods share is
 * _db and SchoolId. Most calls bind @school_id from SchoolId first, but the role and vendor checks
 * bind no school. Basic lists need two calls in order: BasicListSqlGet fetches the list's SQL
 * text, then BasicListRun executes that text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;

using quateBex.nDalInterfaces;
using quateBex.nProvider;

using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace quateBex
{
	public partial class cSqlDataProvider : cSqlDataProviderBase, IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessment, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool, IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes, IDbDataProviderForRegister, IDbDataProviderForDorm, IDbDataProviderForFinancials, IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields, IDbDataProviderForLti, IDbDataProviderForConduct, IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory, IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb
	{
        #region Authentication

        /// <summary>
        /// This method retrieves a request for password message from the database.
        /// </summary>
        /// <param name="MessageID"></param>
        /// <returns>IDataReader representing a DataTable</returns>
        public IDataReader AuthenticateRequestMessageGet(int MessageID)
        {
			// The using block disposes only the command. The returned reader still holds its open
			// connection, so the caller owns the reader and must close or dispose it once it has
			// read the rows; the same holds for every method here that returns an IDataReader.
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_signin_message_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@message_id", DbType.String, MessageID);
				return _db.ExecuteReader(cmd);
			}
        } // AuthenticateRequestMessageGet()

        /// <summary>
        /// Write a log for each login attempt
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="userName"></param>
        /// <param name="result"></param>
        /// <param name="clientIpAddress"></param>
        public int AuthenticateUserLog(int userId, string userName, int result, string clientIpAddress, int? vendor_id )
        {
			// Records one sign-in attempt and returns the first column of the first row as an int.
			// If the procedure yields no rows, ExecuteScalar gives null and Convert.ToInt32 turns
			// that into 0. A DBNull value in that column throws InvalidCastException instead.
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_user_authenticate_log"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                this._db.AddInParameter(cmd, "@username", DbType.String, userName);
                // userId and clientIpAddress pass through cNull.GetNull, while userName and result
                // are bound exactly as given.
                this._db.AddInParameter(cmd, "@client_ip_address", DbType.String, cNull.GetNull(clientIpAddress));
				this._db.AddInParameter(cmd, "@result", DbType.Int32, result);
                this._db.AddInParameter(cmd, "@vendor_id", DbType.Int32, vendor_id);
				
				return  Convert.ToInt32(_db.ExecuteScalar(cmd));
			}
        } // AuthenticateUserLog()

        // Logs a sign-in attempt the same way as AuthenticateUserLog, but to its own procedure. It
        // carries the server name in place of a vendor id and reads nothing back, because it runs
        // as a non-query.
        public void WHAuthenticateUserLog(int userId, string userName, int result, string clientIpAddress, string serverName)
        {
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_user_authenticate_log_wh"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                this._db.AddInParameter(cmd, "@username", DbType.String, userName);
                this._db.AddInParameter(cmd, "@client_ip_address", DbType.String, cNull.GetNull(clientIpAddress));
				this._db.AddInParameter(cmd, "@result", DbType.Int32, result);
				this._db.AddInParameter(cmd, "@server_name", DbType.String, serverName);

				_db.ExecuteNonQuery(cmd);
			}
        } // WHAuthenticateUserLog()

        // Logs a request for sign-in information, keyed by request type and the e-mail entered.
        // Here @request_email and @client_ip_address are bound as given, unlike the sign-in logs,
        // which pass the address through cNull.GetNull.
        public void AuthenticateRequestLog(int userId, int requestType, string requestEmail, string clientIpAddress)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_user_signin_info_request_log"))
            {
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                this._db.AddInParameter(cmd, "@request_type", DbType.Int32, requestType);
                this._db.AddInParameter(cmd, "@request_email", DbType.String, requestEmail);
                this._db.AddInParameter(cmd, "@client_ip_address", DbType.String, clientIpAddress);

                _db.ExecuteNonQuery(cmd);
            }
        } // AuthenticateRequestLog()

        /// <summary>
        /// This method retrieves the LDAP specific data for a given user
        /// </summary>
        /// <param name="UserID;Email;"></param>
        /// <returns>IDataReader representing a DataTable</returns>
        public IDataReader LDAPDetailGet(int UserID, string Email)
        {
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_authenticate_school_ldap_get"))
			{
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.String, cNull.GetNull(UserID));

				return _db.ExecuteReader(cmd);
			}
        } // LDAPDetailGet()

        /// <summary>
        /// This method retrieves the account lock out message configured by the school
        /// </summary>
        /// <param name="MessageID"></param>
        /// <returns>IDataReader representing a DataTable</returns>
        public IDataReader NotificationSigninGet(int MessageID, int LockOutUserID)
        {
			// Both ids are bound as given, so a caller passing 0 sends the value 0 rather than
			// leaving the parameter out.
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_signin_admin_message_get"))
			{
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@message_id", DbType.Int32, MessageID);
                this._db.AddInParameter(cmd, "@signin_user_id", DbType.Int32, LockOutUserID);
				return _db.ExecuteReader(cmd);
			}
        } // NotificationSigninGet()

        /// <summary>
        /// This method retrieves the vendor configure data for external authentication.
        /// </summary>
        /// <param name="VendorID"></param>
        /// <returns>IDataReader representing a DataTable</returns>
        public IDataReader ExternalAuthnDetailGet (int VendorID)
        {
			// The pair of school id and vendor id selects the vendor's authentication
			// configuration, which comes back as an open reader for the caller to consume.
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_ss_auth_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@vendor_id", DbType.Int32, VendorID);
				return _db.ExecuteReader(cmd);
			}
        } // ExternalAuthnDetailGet()

        #region SignIn Actions

        // Returns the sign-in actions recorded for one user of the current school. UserID is bound
        // as given, with no cNull.GetNull step, unlike SignInActionLog.
        public IDataReader SignInActionsGet(int UserID)
        {
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.auth_action_user_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
				return _db.ExecuteReader(cmd);
			}
        } // SignInActionsGet()

        public void SignInActionLog(int userId, int ActionType, int ActionID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.auth_action_user_log"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                this._db.AddInParameter(cmd, "@action_type", DbType.Int32, ActionType);
				// @action_id is sent only when ActionType is 0; for any other type ActionID is
				// ignored and the procedure uses its own default. For example, ActionType 2 with
				// ActionID 7 sends only school, user and type, and the 7 never reaches the
				// database.
				if (ActionType == 0)
				{
					this._db.AddInParameter(cmd, "@action_id", DbType.Int32, ActionID);
				}
				_db.ExecuteNonQuery(cmd);
            }
        } // SignInActionLog()

		public void SignInActionAuthEmailSave(int userId, string email, string ccEmail, Boolean editEmail, Boolean editCCemail)
		{
			// The two edit flags say which of the main and CC addresses are being changed in this
			// save.
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.auth_email_save"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
				this._db.AddInParameter(cmd, "@email", DbType.String, cNull.GetNull(email));
				this._db.AddInParameter(cmd, "@cc_email", DbType.String, cNull.GetNull(ccEmail));
				this._db.AddInParameter(cmd, "@edit_email", DbType.Boolean, editEmail);
				this._db.AddInParameter(cmd, "@edit_cc_email", DbType.Boolean, editCCemail);
				//auto-clear any previous bad email flags
				this._db.AddInParameter(cmd, "@toggle_email_bad", DbType.Boolean, editEmail);
				this._db.AddInParameter(cmd, "@email_bad", DbType.Boolean, false);
				// The CC toggle follows editCCemail just as the main toggle follows editEmail. So
				// with editEmail true and editCCemail false, only the main address is asked to
				// drop its bad flag.
				this._db.AddInParameter(cmd, "@toggle_cc_email_bad", DbType.Boolean, editCCemail);
				this._db.AddInParameter(cmd, "@cc_email_bad", DbType.Boolean, false);

				// The same user id fills both @user_id and @last_modify_user_id, so the change is
				// always recorded as made by the user whose addresses are saved.
				this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(userId));

				_db.ExecuteNonQuery(cmd);
			}
		}
		#endregion

        #endregion  // Authentication

        #region File Access

        /// <summary>
        /// Checks if a user has access to a specific file
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public bool CheckDownloadAccess(int UserId, string FileName)
        {
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_download_security_check"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // For UserId 0 or below, for example 0 or -1, @user_id is not added at all. The
                // procedure then falls back on whatever default it declares for that parameter, so
                // be careful when changing this threshold.
                if (UserId > 0)
                {
                    this._db.AddInParameter(cmd, "@user_id", DbType.Int32, UserId);
                }
                this._db.AddInParameter(cmd, "@filename", DbType.String, FileName);

				// The first column of the first row is converted to bool: a non-zero number or
				// true grants access, and zero or false denies it. No rows at all gives null,
				// which Convert.ToBoolean turns into false, so an empty result also denies access.
				return Convert.ToBoolean(_db.ExecuteScalar(cmd));
			}
        } // CheckDownloadAccess()

        public bool HasContentAccess(int userId, int contentId, int contentItemId)
        {
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_content_security_check_generic"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				// Follows the same rule as CheckDownloadAccess: a userId of 0 or below omits
				// @user_id. Both content ids are always sent, even when they are 0.
				if (userId > 0)
				{
					this._db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
				}
				this._db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                this._db.AddInParameter(cmd, "@content_item_id", DbType.Int32, contentItemId);

                // As in CheckDownloadAccess, an empty result gives null and converts to false,
                // while a DBNull throws InvalidCastException.
                return Convert.ToBoolean(_db.ExecuteScalar(cmd));
			}
        } // HasContentAccess()

        #endregion  // File Access

        #region Register

		public string SchoolMailboxGet()
		{
			string strSchoolMailbox = string.Empty;
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_pp_school_mailbox"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				// ExecuteScalar returns null when the procedure yields no row, and the method then
				// keeps string.Empty. A DBNull in the first column also becomes an empty string
				// through Convert.ToString, so callers cannot tell the two cases apart.
				object objResult = _db.ExecuteScalar(cmd);
				if (objResult != null)
				{
					strSchoolMailbox = Convert.ToString(objResult);
				}
				return strSchoolMailbox;
			}
		} // SchoolMailboxGet()

		#endregion // Register

		#region Grade Level

		public IDataReader GradeLevelNameList(int loggedInUserId)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_grade_level_names_list"))
			{
				// Only the school id is bound; the list of grade level names depends on the school
				// alone.
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				return _db.ExecuteReader(cmd);
			}
		} // GradeLevelNameList()

		public IDataReader GradeLevelsGet(int? levelNum, int? durationId, bool? admissionInd)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_grade_levels_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				// All three filters are nullable and each passes through cNull.GetNull. This lets
				// a caller supply any subset of level number, duration id and admission flag, for
				// example GradeLevelsGet(null, 3, true).
				this._db.AddInParameter(cmd, "@level_num", DbType.Int32, cNull.GetNull(levelNum));
				this._db.AddInParameter(cmd, "@duration_id", DbType.Int32, cNull.GetNull(durationId));
				this._db.AddInParameter(cmd, "@adm_ind", DbType.Boolean, cNull.GetNull(admissionInd));
				return _db.ExecuteReader(cmd);
			}
		} // GradeLevelsGet()

		public IDataReader GradeLevelsGetFsdPC ( string levelNumCsv)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_staff_faculty_grades_ddl"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				// levelNumCsv is passed whole as a single string in @grade_level. No splitting or
				// checking happens here; the procedure receives the text exactly as the caller
				// built it.
				this._db.AddInParameter(cmd, "@grade_level", DbType.String, levelNumCsv);
				return _db.ExecuteReader(cmd);
			}
		} // GradeLevelsGetFsdPC()

		#endregion //  Grade Level

		#region Room/Classroom

		public IDataReader RoomGet()
		{
			// Room data is read from the event buildings procedure, scoped only by school.
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_event_buildings"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				return _db.ExecuteReader(cmd);
			}
		} // RoomGet()

		#endregion //  Room/Classroom
        
		#region School Info for Application

		public IDataReader SchoolLevelDaysGet(Int32 facultyId, DateTime myDayDate)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.school_days_myday "))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@faculty_user_id", DbType.Int32, facultyId);
				// @myday_date is bound as DbType.Date, so only the calendar day of myDayDate
				// reaches the procedure. For example, a time of 14:30 on a given day gives the
				// same rows as midnight on that day.
				this._db.AddInParameter(cmd, "@myday_date", DbType.Date, cNull.GetNull(myDayDate));
				return _db.ExecuteReader(cmd);
			}
		} // SchoolLevelDaysGet()

        public IDataReader SchoolServerDateGet()
        {
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.school_datetime_test_get "))
			{
				// Returns the school's date and time as a reader scoped by school id only, with no
				// user or date input.
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				return _db.ExecuteReader(cmd);
			}
        } // SchoolServerDateGet()

        #endregion //  School Info for Application

		#region Custom Message

		public IDataReader CustomMessagesGet(int messageCategoryID, int isCustomized)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_school_message_manage_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				// messageCategoryID passes through cNull.GetNull, while isCustomized is sent as
				// given in the int parameter @edited. Callers therefore choose the edited filter
				// by number rather than by bool.
				this._db.AddInParameter(cmd, "@message_category_id", DbType.Int32, cNull.GetNull(messageCategoryID));
				this._db.AddInParameter(cmd, "@edited", DbType.Int32, isCustomized);
				return _db.ExecuteReader(cmd);
			}
		} // CustomMessagesGet() 

		public IDataReader CustomMessageGet(int messageID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_school_message_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@message_id", DbType.Int32, cNull.GetNull(messageID));
				return _db.ExecuteReader(cmd);
			}
		} // CustomMessageGet() 

		public void CustomMessageSave(int messageID, string customText, int lastModifyID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_school_message_save"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				// messageID becomes @custom_message_id, and lastModifyID is sent as given to
				// record who made the change. Only customText passes through cNull.GetNull.
				this._db.AddInParameter(cmd, "@custom_message_id", DbType.Int32, messageID);
				this._db.AddInParameter(cmd, "@custom_message_text", DbType.String, cNull.GetNull(customText));
				this._db.AddInParameter(cmd, "@modify_user_id", DbType.Int32, lastModifyID);

				_db.ExecuteNonQuery(cmd);
			}
		} // CustomMessageSave() 

		#endregion

		#region Authenticate PASS Users

		/// <summary>
		/// Retrieves vendor-specific authentication data if the password supplied
		/// by the external application is valid.
		/// </summary>
		/// <param name="productAuthnKey"></param>
		/// <param name="schoolname"></param>
		/// <param name="username"></param>
		/// <param name="password"></param>
		/// <returns></returns>
		public IDataReader ValidateUserByRole(
			string productAuthnKey,
			string schoolname,
			string username,
			string password
		)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ws_check_user_by_vendor_role"))
			{
				// Unlike the school-scoped calls, no @school_id is bound. The school is named by
				// the schoolname string, and the product key, username and password are sent
				// exactly as given for the procedure to check together.
				this._db.AddInParameter(cmd, "@product", DbType.String, productAuthnKey);
				this._db.AddInParameter(cmd, "@schoolname", DbType.String, schoolname);
				this._db.AddInParameter(cmd, "@username", DbType.String, username);
				this._db.AddInParameter(cmd, "@password", DbType.String, password);

				return _db.ExecuteReader(cmd);
			}
		} // ValidateUserByRole()

		#endregion // Authenticate PASS Users

		#region PASS/WS Vendors

		/// <summary>
		/// Retrieves vendor authorized API functions.
		/// </summary>
		public IDataReader VendorAuthorizationGet(int pVendorId)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.[intg_object_action_vendor_get]"))
			{
				// Takes only the vendor id, with no school scope. The bracketed name is the same
				// procedure name in quoted form.
				this._db.AddInParameter(cmd, "@vendor_id", DbType.Int32, pVendorId);
	
				return _db.ExecuteReader(cmd);
			}
		} // VendorAuthorizationGet()

		/// <summary>
		/// Retrieves vendor id.
		/// </summary>
		public int GetVendorId(string pProductAuthnKey)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.[intg_vendor_id_get]"))
			{
				this._db.AddInParameter(cmd, "@product_authn_key", DbType.String, pProductAuthnKey);
	
				// If no vendor matches the key and the procedure returns no row, ExecuteScalar
				// gives null and the method returns 0. A DBNull in the first column throws
				// InvalidCastException instead of returning 0.
				return Convert.ToInt32(_db.ExecuteScalar(cmd));
			}
		} // GetVendorId()

		/// <summary>
		/// Retrieves dataset containing basic list/advanced list run configuration for given list Id
		/// </summary>
		/// <param name="userID">Logged in user</param>
		/// <param name="savedListID">Basic list/Advanced list Id</param>
		/// <returns>IDataReader that represents basic list/advanced list run configuration in the order (list_isAdvanced, list_row_limit, list_parameter_flag, obj_detail_run_id)</returns>
		public IDataReader ListDetailsGet(int userID, int savedListID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_list_user_lists_get"))
			{
				// The saved list id and user id are bound beside the school id. The procedure
				// receives no other filter, so any access rule for the list rests with it.
				this._db.AddInParameter(cmd, "@school_id",	DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id",		DbType.Int32, userID);
				this._db.AddInParameter(cmd, "@saved_list_id",	DbType.Int32, savedListID);

				return _db.ExecuteReader(cmd);
			}
		} // ListDetailsGet()
		
		/// <summary>
		///  Retrieves dataset containing dynamic advnaced list data along with column id, alias etc
		/// </summary>
		/// <param name="userID">Logged in user</param>
		/// <param name="savedListID">Advanced list ID</param>
		/// <param name="numberOfRows">Optional number of rows to return</param>
		/// <returns>Dataset of retrieved data</returns>
		public DataSet AdvancedListRun(int userID, int savedListID, int numberOfRows)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.da_alm_run_saved"))
			{
				this._db.AddInParameter(cmd, "@school_id",		DbType.Int32, this.SchoolId);               
				this._db.AddInParameter(cmd, "@user_id",			DbType.Int32, userID);
				this._db.AddInParameter(cmd, "@saved_list_id",	DbType.Int32, savedListID);
                // @return_rows is sent only when numberOfRows is positive; 0 or a negative value
                // omits it, leaving the row limit to the procedure's default. For example,
                // numberOfRows 25 sends 25, and numberOfRows 0 sends nothing.
                if ( numberOfRows > 0 )
                {
                    this._db.AddInParameter(cmd, "@return_rows",	DbType.Int32, numberOfRows);
                }
				// ExecuteDataSet reads every result set into memory and releases the connection
				// before returning. Unlike the reader methods, this leaves the caller nothing to
				// close.
				return _db.ExecuteDataSet(cmd);
			}
		} // AdvancedListRun()

		/// <summary>
		/// Returns SQL involved in dynamically running Basic List
		/// </summary>
		/// <param name="userID">User Id</param>
		/// <param name="savedListID">Saved list ID</param>
		/// <returns> IDataReader that represents basic list SQL with parameters in order (list_SQL, param_based) </returns>
		public IDataReader BasicListSqlGet(int userID, int savedListID)
		{
			// This is the first step of a basic list run: it returns the list's SQL text, which
			// the caller passes to BasicListRun. @saved_list_id is bound before @user_id here,
			// which has no effect because parameters are matched by name.
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_list_saved_run_get"))
			{
				this._db.AddInParameter(cmd, "@school_id",		DbType.Int32, this.SchoolId);               
				this._db.AddInParameter(cmd, "@saved_list_id",	DbType.Int32, savedListID);
				this._db.AddInParameter(cmd, "@user_id",		DbType.Int32, userID);

				return _db.ExecuteReader(cmd);
			}
		} // BasicListSqlGet() 

		/// <summary>
		/// Returns dynamic basic list run data based on given SQL
		/// </summary>
		/// <param name="listSql">SQL to run</param>
		/// <returns>Dataset of retrieved data</returns>
		public DataSet BasicListRun(string listSql)
		{
			// The command text is the SQL string itself, run as text rather than as a stored
			// procedure. Only @school_id is bound, so it is the only parameter that SQL can refer
			// to; any other parameter it names fails at execution.
			using (DbCommand cmd = _db.GetSqlStringCommand(listSql))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);                  

				// Like AdvancedListRun, the whole result is buffered into a DataSet, so a list
				// with many rows is held in memory all at once.
				return _db.ExecuteDataSet(cmd);
			}//cmd
		} // BasicListRun()

		#endregion // Vendors
        
		#region Pushpage

		public Int32 PushpageIdentityGet()
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_ti_identity_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);

				// Returns the first column as an int; an empty result gives null and becomes 0,
				// while a DBNull throws InvalidCastException.
				return Convert.ToInt32(_db.ExecuteScalar(cmd));
			}
		} // PushpageIdentityGet()

		public IDataReader PushpageTemplatesGet(Int32 Status)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_templates_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				// Status is sent as given in @temp_status, with no default or range check in this
				// method.
				this._db.AddInParameter(cmd, "@temp_status", DbType.Int32, Status);

				return _db.ExecuteReader(cmd);
			}
		} // PushpageTemplatesGet()

		public IDataReader PushpageIssuesGet(Int32 TemplateID, Int32 Status, DateTime StartDate, DateTime EndDate, String SearchText, Int32 VolumeID, Int32 VolumeIssueID, Int32 PublishStatus, Int32 ViewerID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_issues_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@template_id", DbType.Int32, TemplateID);
				this._db.AddInParameter(cmd, "@issue_status", DbType.Int32, Status);
				// Both dates are bound as DbType.Date, so their times are dropped. DateTime cannot
				// be null, so both bounds are always sent. Every other filter is also sent as
				// given, except SearchText, which passes through cNull.GetNull.
				this._db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
				this._db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
				this._db.AddInParameter(cmd, "@search_text", DbType.String, cNull.GetNull(SearchText));
                this._db.AddInParameter(cmd, "@volume_id", DbType.Int32, VolumeID);
                this._db.AddInParameter(cmd, "@volume_issue_id", DbType.Int32, VolumeIssueID);
				this._db.AddInParameter(cmd, "@publish_status", DbType.Int32, PublishStatus);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, ViewerID);
				return _db.ExecuteReader(cmd);
			}
		} // PushpageIssuesGet()

		public IDataReader PushpageTemplatesDDLBGet(Int32 ViewerID, bool RequireIssues)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_pu_template"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				// A true RequireIssues sends 1 and a false one sends -1 rather than 0. For
				// example, PushpageTemplatesDDLBGet(12, false) sends @issues_only = -1 and
				// @viewer_id = 12.
				if (RequireIssues)
				{
					this._db.AddInParameter(cmd, "@issues_only", DbType.Int32, 1);
				}
				else
				{
					this._db.AddInParameter(cmd, "@issues_only", DbType.Int32, -1);
				}
				this._db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);
				return _db.ExecuteReader(cmd);
			}
		} // PushpageTemplatesDDLBGet()

		public IDataReader PushpageIssuesDDLBGet(Int32 TemplateID, Int32 ViewerID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_pu_template_issue"))
			{
				// The template id and viewer id are bound as given beside the school id, and the
				// issues come back as an open reader.
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@template_id", DbType.Int32, TemplateID);
				this._db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);

				return _db.ExecuteReader(cmd);
			}
		} // PushpageIssuesDDLBGet()

		public IDataReader PushpageIssuesPlusVolIssDDLBGet(Int32 TemplateID, Int32 ViewerID)
		{
			// Takes the same parameters as PushpageIssuesDDLBGet; only the procedure differs, so
			// changes to one parameter list usually belong in both.
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_pu_template_vol_issue"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@template_id", DbType.Int32, TemplateID);
				this._db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);

				return _db.ExecuteReader(cmd);
			}
		} // PushpageIssuesPlusVolIssDDLBGet()

		public IDataReader PushpageGet(int TemplateIssueID)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_ti_detail_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				// TemplateIssueID is bound under the name @ti_id; the procedure returns the detail
				// for that one template issue within the current school.
				this._db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateIssueID);
				return _db.ExecuteReader(cmd);
			}
		} // PushpageGet()

		#endregion // Pushpage

        // Unlike most methods here, the school comes from the SchoolID argument and not from the
        // provider's SchoolId, so this call can read another school's rows. LockOutUserID is bound
        // to @signin_user_id, so the id passed in is the one the procedure filters on.
        public IDataReader NotificationSigninGet(int SchoolID,
                                                 int MessageID,
                                                 int LockOutUserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_signin_admin_message_get"))
            {
                _db.AddInParameter(cmd,
                                   "@school_id",
                                   DbType.Int32,
                                   SchoolID);
                _db.AddInParameter(cmd,
                                   "@message_id",
                                   DbType.Int32,
                                   MessageID);
                _db.AddInParameter(cmd,
                                   "@signin_user_id",
                                   DbType.Int32,
                                   LockOutUserID);
                return _db.ExecuteReader(cmd);
            }
        }

        // The SchoolId parameter hides the provider's SchoolId field inside this method. The check
        // therefore runs against the school passed in, not the provider's school.
        public bool CheckDownloadAccess(int SchoolId, int UserId, string FileName)
        {
            
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_download_security_check"))
            {
               _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
               // A UserId of 0 or less leaves @user_id off the command, so an anonymous or unknown
               // caller is checked without a user. For example, UserId 0 sends only the school and
               // file name.
               if (UserId > 0)
                   _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserId);
               _db.AddInParameter(cmd, "@filename", DbType.String, FileName);
               // Convert.ToBoolean turns the scalar into the answer. A null result, meaning no row
               // came back, becomes false. A numeric 1 becomes true and 0 becomes false.
               return Convert.ToBoolean(_db.ExecuteScalar(cmd));
            }
            
        }

        // The school comes from the schoolId argument, not the provider's field. @myday_date is
        // typed DbType.Date, so any time of day on myDayDate is dropped and only the calendar day
        // is sent.
        public IDataReader SchoolLevelDaysGet(int schoolId, int facultyId, DateTime myDayDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.school_days_myday "))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@faculty_user_id",
                                   DbType.Int32,
                                   facultyId);
                _db.AddInParameter(cmd,
                                   "@myday_date",
                                   DbType.Date,
                                   cNull.GetNull(myDayDate));
                return _db.ExecuteReader(cmd);
            }
        }

        // The school comes from the schoolId argument, not the provider's SchoolId, and nothing
        // else is bound.
        public IDataReader SchoolServerDateGet(int schoolId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.school_datetime_test_get "))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);

                return _db.ExecuteReader(cmd);
            }
        }

        // Saves one template issue and returns the first column of the first result row as an int,
        // or 0 if the procedure returns no row. String values pass through cNull.CheckNull, and
        // the optional values are handled as follows.
        public int PushpageSave(int TemplateIssueID,
                                string Title,
                                int? TemplateId,
                                int PageTemplate,
                                bool Active,
                                string StyleXml,
                                string ContentXml,
                                string LockXML,
                                DateTime? PublishDate,
                                DateTime? ExpireDate,
                                string Volume,
                                string VolumeIssue,
                                int LastModifyUserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_template_issue_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateIssueID);
                _db.AddInParameter(cmd, "@ti_name", DbType.String, Title);
                // A null TemplateId is still sent, explicitly as DBNull.Value, so the procedure
                // always receives @template_id.
                if (TemplateId.HasValue)
                {
                    _db.AddInParameter(cmd, "@template_id", DbType.Int32, TemplateId);
                }
                else
                {
                    _db.AddInParameter(cmd, "@template_id", DbType.Int32, DBNull.Value);
                }
                _db.AddInParameter(cmd, "@layout_id", DbType.Int32, PageTemplate);
                _db.AddInParameter(cmd, "@active_ind", DbType.Boolean, Active);
                _db.AddInParameter(cmd, "@style_xml", DbType.String, cNull.CheckNull(StyleXml));
                _db.AddInParameter(cmd, "@content_xml", DbType.String, cNull.CheckNull(ContentXml));
                _db.AddInParameter(cmd, "@lock_xml", DbType.String, cNull.CheckNull(LockXML));
                // A null PublishDate or ExpireDate leaves that parameter off the command entirely
                // instead of sending NULL. A set value is typed DbType.Date, so its time of day is
                // dropped.
                if (PublishDate.HasValue)
                {
                    _db.AddInParameter(cmd, "@publish_date", DbType.Date, PublishDate);
                }
                if (ExpireDate.HasValue)
                {
                    _db.AddInParameter(cmd, "@expire_date", DbType.Date, ExpireDate);
                }
                _db.AddInParameter(cmd, "@volume_description", DbType.String, cNull.CheckNull(Volume));
                _db.AddInParameter(cmd, "@volume_issue_description", DbType.String, cNull.CheckNull(VolumeIssue));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, LastModifyUserID);

                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }
	}
}
