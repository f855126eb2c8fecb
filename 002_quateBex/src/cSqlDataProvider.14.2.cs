/*
 * Wraps the school platform's stored procedures as one method per operation: sign-in actions,
 * directory and external sign-in settings, vendor checks, download checks, custom messages, grade
 * levels, rooms, saved lists and page templates with their issues. Each method builds a command
 * from the shared _db database object, binds its parameters, runs it once and disposes the command
 * in a using block. Most methods bind the provider's own SchoolId, so one instance only reaches
 * one school's rows; a few take a school id argument or bind no school at all. Reader methods hand
 * back an open IDataReader that the caller must close. Scalar and DataSet methods have already
 * read everything before they return.
 */
namespace quateBex
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using nDalInterfaces;

    public partial class cSqlDataProvider : IDbDataProvider,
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
                                           IDbDataProviderForZalroRio,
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
        // Reads the directory sign-in settings for the provider's school and the given user.
        // Disposing the command at the end of the using block does not close the returned reader.
        // The caller owns the reader and must close it, and with Enterprise Library that also
        // releases the connection. The same ownership rule holds for every method below that
        // returns an IDataReader.
        public IDataReader LDAPDetailGet(int UserID,
                                         string Email)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_authenticate_school_ldap_get"))
            {
                _db.AddInParameter(cmd,
                                   "@school_id",
                                   DbType.Int32,
                                   SchoolId);
                _db.AddInParameter(cmd,
                                   "@user_id",
                                   DbType.String,
                                   cNull.GetNull(UserID));
                return _db.ExecuteReader(cmd);
            }
        }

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

        // Reads the external sign-in settings for one vendor within the provider's school. Both
        // the school and the vendor id are always bound, so a vendor id from another school
        // returns that vendor's rows for this school only.
        public IDataReader ExternalAuthnDetailGet(int VendorID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_ss_auth_get"))
            {
                _db.AddInParameter(cmd,
                                   "@school_id",
                                   DbType.Int32,
                                   SchoolId);
                _db.AddInParameter(cmd,
                                   "@vendor_id",
                                   DbType.Int32,
                                   VendorID);
                return _db.ExecuteReader(cmd);
            }
        }
        
        // Reads the sign-in actions for one user in the provider's school and returns an open
        // reader. UserID is bound as given, without any null conversion.
        public IDataReader SignInActionsGet(int UserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.auth_action_user_get"))
            {
                _db.AddInParameter(cmd,
                                   "@school_id",
                                   DbType.Int32,
                                   SchoolId);
                _db.AddInParameter(cmd,
                                   "@user_id",
                                   DbType.Int32,
                                   UserID);
                return _db.ExecuteReader(cmd);
            }
        }

        // Writes one sign-in action record for the user in the provider's school. The method
        // returns nothing, so it gives no sign of whether a row was written.
        public void SignInActionLog(int userId, int ActionType, int ActionID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.auth_action_user_log"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(cmd, "@action_type", DbType.Int32, ActionType);
                // @action_id is bound only when ActionType is 0. For any other action type the
                // parameter is left off the command and the ActionID argument is ignored. For
                // example, ActionType 2 with ActionID 15 sends only school, user and action type.
                if (ActionType == 0)
                    _db.AddInParameter(cmd, "@action_id", DbType.Int32, ActionID);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // The same userId fills both @user_id and @last_modify_user_id, so the saved email
        // settings are always recorded as changed by the user they belong to. Callers that save on
        // someone else's behalf cannot record a different editor through this method.
        public void SignInActionAuthEmailSave(int userId, string email, string ccEmail, bool editEmail, bool editCCemail)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.auth_email_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(cmd, "@email", DbType.String, cNull.GetNull(email));
                _db.AddInParameter(cmd, "@cc_email", DbType.String, cNull.GetNull(ccEmail));
                // The two edit flags are sent as given, separately from the address values, so the
                // procedure receives both the addresses and the flags saying which of them to
                // apply.
                _db.AddInParameter(cmd, "@edit_email", DbType.Boolean, editEmail);
                _db.AddInParameter(cmd, "@edit_cc_email", DbType.Boolean, editCCemail);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(userId));
                _db.ExecuteNonQuery(cmd);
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

        // Returns the school's mailbox as a string and never returns null. When the procedure
        // yields nothing, the result is the empty string set up front.
        public string SchoolMailboxGet()
        {
            string result = string.Empty;


            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_pp_school_mailbox"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                object school = _db.ExecuteScalar(cmd);

                // ExecuteScalar returns null when there is no row. A database NULL comes back as
                // DBNull, and Convert.ToString turns DBNull into an empty string, so both cases
                // end as "".
                if (school != null)
                    result = Convert.ToString(school);

                return result;
            }
        }

        // All three filters are nullable. A null argument is passed through cNull.GetNull rather
        // than bound as a plain value, so callers can ask for grade levels without narrowing by
        // level, duration or admission flag.
        public IDataReader GradeLevelsGet(int? levelNum, int? durationId, bool? admissionInd)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_grade_levels_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, cNull.GetNull(levelNum));
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, cNull.GetNull(durationId));
                _db.AddInParameter(cmd, "@adm_ind", DbType.Boolean, cNull.GetNull(admissionInd));
                return _db.ExecuteReader(cmd);
            }
        }

        // The whole levelNumCsv string is bound unchanged as one @grade_level value. Nothing in
        // this method splits it or checks its format.
        public IDataReader GradeLevelsGetFsdPC(string levelNumCsv)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_staff_faculty_grades_ddl"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@grade_level", DbType.String, levelNumCsv);
                return _db.ExecuteReader(cmd);
            }
        }

        // Takes no filters and reads the building and room rows for the provider's school only.
        public IDataReader RoomGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_event_buildings"))
            {
                _db.AddInParameter(cmd,
                                   "@school_id",
                                   DbType.Int32,
                                   SchoolId);

                return _db.ExecuteReader(cmd);
            }
        }

        // messageCategoryID goes through cNull.GetNull. isCustomized is bound directly as the
        // integer @edited, so the caller's number reaches the procedure unchanged.
        public IDataReader CustomMessagesGet(int messageCategoryID, int isCustomized)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_school_message_manage_get"))
            {
                _db.AddInParameter(cmd,
                                   "@school_id",
                                   DbType.Int32,
                                   SchoolId);
                _db.AddInParameter(cmd,
                                   "@message_category_id",
                                   DbType.Int32,
                                   cNull.GetNull(messageCategoryID));
                _db.AddInParameter(cmd,
                                   "@edited",
                                   DbType.Int32,
                                   isCustomized);

                return _db.ExecuteReader(cmd);
            }
        }

        // Reads a single school message by id, scoped to the provider's school, so an id belonging
        // to another school does not reach that school's rows through this call.
        public IDataReader CustomMessageGet(int messageID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_school_message_get"))
            {
                _db.AddInParameter(cmd,
                                   "@school_id",
                                   DbType.Int32,
                                   SchoolId);
                _db.AddInParameter(cmd,
                                   "@message_id",
                                   DbType.Int32,
                                   cNull.GetNull(messageID));
                return _db.ExecuteReader(cmd);
            }
        }

        // Saves custom text for one message. customText goes through cNull.GetNull, while the
        // message id and modifying user id are bound as given. The procedure's result is not read.
        public void CustomMessageSave(int messageID, string customText, int lastModifyID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_school_message_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd,
                                   "@custom_message_id",
                                   DbType.Int32,
                                   messageID);
                _db.AddInParameter(cmd,
                                   "@custom_message_text",
                                   DbType.String,
                                   cNull.GetNull(customText));
                _db.AddInParameter(cmd,
                                   "@modify_user_id",
                                   DbType.Int32,
                                   lastModifyID);
                _db.ExecuteNonQuery(cmd);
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

        /// <summary>
        /// Validates a user login by vendor role
        /// </summary>
        public IDataReader ValidateUserByRole(string productAuthnKey, string schoolname, string username, string password)
        {
            // This check is not scoped by the provider's SchoolId. The school is named by the
            // schoolname string, and the product key, user name and password are passed exactly as
            // received.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ws_check_user_by_vendor_role"))
            {
                _db.AddInParameter(cmd, "@product", DbType.String, productAuthnKey);
                _db.AddInParameter(cmd, "@schoolname", DbType.String, schoolname);
                _db.AddInParameter(cmd, "@username", DbType.String, username);
                _db.AddInParameter(cmd, "@password", DbType.String, password);

                return _db.ExecuteReader(cmd);
            }
        }

        // Only the vendor id is bound. The permissions read here are therefore the same for every
        // school this provider might serve.
        public IDataReader VendorAuthorizationGet(int pVendorId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.[intg_object_action_vendor_get]"))
            {
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, pVendorId);

                return _db.ExecuteReader(cmd);
            }
        }

        // Looks up a vendor id from a product key without any school scoping. Convert.ToInt32
        // turns a missing row (null scalar) into 0, so an unknown key gives 0 rather than an
        // exception.
        public int GetVendorId(string pProductAuthnKey)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.[intg_vendor_id_get]"))
            {
                _db.AddInParameter(cmd, "@product_authn_key", DbType.String, pProductAuthnKey);
                
                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        // Reads the details of one saved list. The list id is always paired with the school and
        // the user, so a list is only returned within that school and user context.
        public IDataReader ListDetailsGet(int userID, int savedListID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_list_user_lists_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(cmd, "@saved_list_id", DbType.Int32, savedListID);

                return _db.ExecuteReader(cmd);
            }
        }

        // Runs a saved list and loads every result set into a DataSet before returning. Because
        // the data is fully read, disposing the command afterwards leaves the returned data
        // intact.
        public System.Data.DataSet AdvancedListRun(int userID, int savedListID, int numberOfRows)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.da_alm_run_saved"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(cmd, "@saved_list_id", DbType.Int32, savedListID);
                // @return_rows is only sent for a positive count. A count of 0 or less leaves it
                // off, so no row limit is passed. For example, numberOfRows 50 sends 50, and 0
                // sends nothing.
                if (numberOfRows > 0)
                {
                    _db.AddInParameter(cmd, "@return_rows", DbType.Int32, numberOfRows);
                }

                return _db.ExecuteDataSet(cmd);
            }
        }

        // Reads the stored text of a basic saved list for the school, list and user. Its output is
        // the kind of SQL text that BasicListRun accepts.
        public IDataReader BasicListSqlGet(int userID, int savedListID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_list_saved_run_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@saved_list_id", DbType.Int32, savedListID);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userID);
                return _db.ExecuteReader(cmd);
            }
        }

        // Runs listSql as a plain text command, not a stored procedure, and returns all its result
        // sets as a DataSet. Only @school_id is bound, with the provider's SchoolId, so the
        // statement can refer to @school_id but any other parameter it names has no value.
        public System.Data.DataSet BasicListRun(string listSql)
        {
            using (DbCommand cmd = _db.GetSqlStringCommand(listSql))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        // Returns the scalar from the identity procedure for the provider's school as an int. A
        // missing row gives 0, because Convert.ToInt32 maps null to 0.
        public int PushpageIdentityGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_ti_identity_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);

                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        // Status is bound as @temp_status without conversion, so the caller's status code reaches
        // the procedure as is.
        public IDataReader PushpageTemplatesGet(int Status)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_templates_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@temp_status", DbType.Int32, Status);

                return _db.ExecuteReader(cmd);
            }
        }

        // Every filter is always bound, including zeros and the two dates, so the procedure
        // receives exactly the values given and no filter is omitted here. The command is named
        // azureCmd but is built and disposed the same way as the others.
        public IDataReader PushpageIssuesGet(int TemplateID,
                                     int Status,
                                     DateTime StartDate,
                                     DateTime EndDate,
                                     string SearchText,
                                     int VolumeID,
                                     int VolumeIssueID,
                                     int PublishStatus,
                                     int ViewerID)
        {
            using (DbCommand azureCmd = _db.GetStoredProcCommand("dbo.pu_issues_get"))
            {
                _db.AddInParameter(azureCmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(azureCmd, "@template_id", DbType.Int32, TemplateID);
                _db.AddInParameter(azureCmd, "@issue_status", DbType.Int32, Status);
                // Both dates are typed DbType.Date, so the time portion of StartDate and EndDate
                // is dropped before they are sent.
                _db.AddInParameter(azureCmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(azureCmd, "@end_date", DbType.Date, EndDate);
                // SearchText is the only filter passed through cNull.GetNull. The numeric filters
                // are bound raw.
                _db.AddInParameter(azureCmd, "@search_text", DbType.String, cNull.GetNull(SearchText));
                _db.AddInParameter(azureCmd, "@volume_id", DbType.Int32, VolumeID);
                _db.AddInParameter(azureCmd, "@volume_issue_id", DbType.Int32, VolumeIssueID);
                _db.AddInParameter(azureCmd, "@publish_status", DbType.Int32, PublishStatus);
                _db.AddInParameter(azureCmd, "@user_id", DbType.Int32, ViewerID);
                return _db.ExecuteReader(azureCmd);
            }
        }

      

        // Builds a template drop-down list for a viewer. RequireIssues is turned into an integer
        // flag rather than bound as a boolean.
        public IDataReader PushpageTemplatesDDLBGet(int ViewerID, bool RequireIssues)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_pu_template"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // true becomes 1 and false becomes -1; 0 is never sent. For example, RequireIssues
                // false sends @issues_only = -1.
                if (RequireIssues){
                    _db.AddInParameter(cmd, "@issues_only", DbType.Int32, 1);
                }
                else{
                    _db.AddInParameter(cmd, "@issues_only", DbType.Int32, -1);
                }
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads the issues of one template for a drop-down list, filtered by template and viewer
        // within the provider's school.
        public IDataReader PushpageIssuesDDLBGet(int TemplateID, int ViewerID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_pu_template_issue"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@template_id", DbType.Int32, TemplateID);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);
                return _db.ExecuteReader(cmd);
            }
        }

        // Takes the same inputs as PushpageIssuesDDLBGet but runs the procedure for issues listed
        // with their volume and issue labels.
        public IDataReader PushpageIssuesPlusVolIssDDLBGet(int TemplateID, int ViewerID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_pu_template_vol_issue"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@template_id", DbType.Int32, TemplateID);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads the detail rows of one template issue. The issue id is always paired with the
        // provider's school.
        public IDataReader PushpageGet(int TemplateIssueID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_ti_detail_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateIssueID);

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

        // Deletes one template issue within the provider's school. Nothing is returned, so the
        // caller cannot tell whether a row was removed.
        public void PushpageDelete(int TemplateIssueId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_template_issue_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateIssueId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Reads only the content detail of a template issue, scoped to the provider's school.
        public IDataReader PushpageContentGet(int TemplateIssueID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_ti_detail_content_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateIssueID);

                return _db.ExecuteReader(cmd);
            }
        }

        // Reads the click-through entries for one template issue in the provider's school.
        public IDataReader PushpageClickThrusGet(int TemplateIssueID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_ti_detail_clickthru_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateIssueID);

                return _db.ExecuteReader(cmd);
            }
        }

        // Reads the click-through data for one template issue. It uses a separate procedure from
        // PushpageClickThrusGet, so its columns need not match.
        public IDataReader PushpageClickThruDataGet(int TemplateIssueID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_ti_detail_clickthru_data_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateIssueID);

                return _db.ExecuteReader(cmd);
            }
        }

        // Runs dbo.pu_ti_detail_options_get, the same procedure as PushpageOptionsGet, so both
        // methods return the same rows for the same issue id.
        public IDataReader PushpageClickThruOptionsGet(int TemplateIssueID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_ti_detail_options_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateIssueID);

                return _db.ExecuteReader(cmd);
            }
        }

        // Reads the style detail of one template issue, scoped to the provider's school.
        public IDataReader PushpageStyleGet(int TemplateIssueID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_ti_detail_style_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateIssueID);

                return _db.ExecuteReader(cmd);
            }
        }

        // Reads the options detail of one template issue in the provider's school.
        public IDataReader PushpageOptionsGet(int TemplateIssueID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_ti_detail_options_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateIssueID);

                return _db.ExecuteReader(cmd);
            }
        }
        // Reads the content settings for the template behind a template issue. The lookup is keyed
        // by the issue id (@ti_id), not by a template id.
        public IDataReader PushpageTemplateContentSettingsGet(int TemplateIssueID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pu_template_content_settings_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@ti_id", DbType.Int32, TemplateIssueID);
                return _db.ExecuteReader(cmd);
            }
        }
    }
}
