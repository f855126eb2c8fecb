/*
 * Wraps a set of SQL Server stored procedures for one school. Each method builds a
 * stored-procedure command from the shared Enterprise Library database object _db, always adds the
 * base class's SchoolId as @school_id, maps its arguments or the members of a business interface
 * to named parameters, and runs the command once. Reads come back either as an open IDataReader,
 * which the caller must close to release its connection, or as a fully loaded DataSet. Writes run
 * as non-queries, and only AssessmentSave, AssessmentResultSave and AssessmentCanTake read a value
 * back from the procedure. The methods keep no state of their own between calls, so their order
 * does not matter here; the assessment-result methods all key on the assignment index id.
 */
using System;
using System.Xml;

using System.Data;

using quateBex.nProvider;
using quateBex.nDalInterfaces;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    #region class cSqlDataProvider

    public partial class cSqlDataProvider : cSqlDataProviderBase, IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessment, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool, IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes, IDbDataProviderForRegister, IDbDataProviderForDorm, IDbDataProviderForFinancials, IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields, IDbDataProviderForLti, IDbDataProviderForConduct, IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory, IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb
    {
        #region emergencybulletin

        // Deletes one bulletin, identified only by eb.BroadcastId; no other member of eb is read.
        // The result is always 0 whatever the procedure does, so a caller cannot tell from it
        // whether a row was removed. A database error surfaces instead as an exception from
        // ExecuteNonQuery.
        public int EmergencyBulletinDelete(int loggedInUser, nBusObjInterfaces.nEmergencyBulletin.IEmergencyBulletin eb)
        {
            // The using block disposes the command when the method returns, and the same pattern
            // wraps every call in the file. For the methods that return a reader, disposing the
            // command does not close that reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emergency_bulletin_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@broadcast_id", DbType.Int32, eb.BroadcastId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(dbCommand);
                return 0;
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public IDataReader EmergencyBulletinActiveView(int userId)
        {
            // Returns an open reader over the bulletins the procedure selects for this user. The
            // caller owns the reader and must close or dispose it, because with the Enterprise
            // Library outside a transaction, closing the reader is what closes the connection that
            // was opened for it.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emergency_bulletin_active_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public IDataReader EmergencyBulletinActiveViewSite(int siteId)
        {
            // Same shape as EmergencyBulletinActiveView, but keyed by site instead of by user. The
            // reader is again left open for the caller to close.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emergency_bulletin_active_view_site"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, siteId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="broadcastId"></param>
        /// <param name="userId"></param>
        public void EmergencyBulletinDeactivate(int broadcastId, int userId)
        {
            // Sends the acting user as @user_id, whereas EmergencyBulletinDelete sends it as
            // @last_modify_user_id, so the two procedures expect different parameter names for
            // that role.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emergency_bulletin_deactivate"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@broadcast_id", DbType.Int32, broadcastId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region playingfield

        /// <summary>
        /// </summary>
        /// <param name="roomId"></param>
        /// <param name="roomName"></param>
        /// <param name="roomNumber"></param>
        /// <param name="roomCapactiy"></param>
        /// <param name="directions"></param>
        /// <param name="lastModifyUserId"></param>
        public void PlayingFieldSave(int roomId, string roomName, string roomNumber, string roomCapactiy, string directions, int lastModifyUserId)
        {
            // The procedure's parameters use room naming, so roomId, roomName and roomNumber carry
            // the field's values. Capacity is passed as a string, not a number, so no numeric
            // check happens here; a value such as "25" or an empty string goes through as text.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_field_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@room_id", DbType.Int32, roomId);
                _db.AddInParameter(dbCommand, "@room_name", DbType.String, roomName);
                _db.AddInParameter(dbCommand, "@room_number", DbType.String, roomNumber);
                _db.AddInParameter(dbCommand, "@room_capacity", DbType.String, roomCapactiy);
                _db.AddInParameter(dbCommand, "@directions", DbType.String, directions);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        // The id goes as @field_id here, while the save procedure takes @room_id, so the two
        // procedures name their key parameter differently.
        public void PlayingFieldDelete(int fieldId, int lastModifyUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_field_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@field_id", DbType.Int32, fieldId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion
        #region monitorteam

        // Loads every result set the procedure returns for one category into a DataSet in a single
        // round trip. Unlike the reader methods, the connection is finished with by the time this
        // returns, and the caller works on disconnected tables.
        public DataSet MonitorTeamList(int categoryId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_comment_monitoring_team_view "))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, categoryId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Sends the team's settings together with its members and comment types in one call, so
        // the procedure receives the whole team at once. The result is always 0, never an id read
        // back from the procedure.
        public int MonitorTeamSave(int loggedInUser, nBusObjInterfaces.nMonitorTeam.IMonitorTeam mt)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_comment_monitoring_team_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Only a positive id is sent. For MonitorTeamId 0 the parameter is left off, so
                // the procedure sees no value and applies whatever default it declares;
                // MonitorTeamId 12 sends @monitor_team_id = 12.
                if (mt.MonitorTeamId > 0)
                {
                    _db.AddInParameter(dbCommand, "@monitor_team_id", DbType.Int32, mt.MonitorTeamId);
                }
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, mt.SortOrder);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, mt.ShortDescription);
                _db.AddInParameter(dbCommand, "@email_access", DbType.Boolean, mt.EmailAccess);
                _db.AddInParameter(dbCommand, "@approval_access", DbType.Boolean, mt.ApprovalAccess);
                // Members and comment types travel as XML text typed DbType.String, not DbType.Xml
                // as PauseAssessments and FeeRuleSave use. The strings are passed exactly as the
                // team object builds them, with no parsing or checking here.
                _db.AddInParameter(dbCommand, "@member", DbType.String, mt.MembersXml);
                _db.AddInParameter(dbCommand, "@comment_type", DbType.String, mt.CommentTypeXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, mt.CategoryId);

                _db.ExecuteNonQuery(dbCommand);
                return 0;
            }
        }

        // Takes the acting user from the team's last_modify_user_id instead of from a separate
        // argument, so the caller must set that member before calling; whatever it holds is sent
        // as is.
        public void MonitorTeamDelete(nBusObjInterfaces.nMonitorTeam.IMonitorTeam team)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_comment_monitoring_team_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@monitor_team_id", DbType.Int32, team.MonitorTeamId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, team.last_modify_user_id);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // memberId is sent as @user_id and the acting user as @last_modify_user_id. Swapping the
        // two int arguments still compiles, so the argument order matters.
        public void MonitorTeamMemberDelete(int monitorTeamId, int memberId, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_comment_monitoring_team_member_delete "))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@monitor_team_id", DbType.Int32, monitorTeamId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, memberId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion
        #region formengine
        /// <summary>
        /// </summary>
        /// <param name="formTypeId"></param>
        /// <param name="statusInd"></param>
        /// <returns></returns>
        public IDataReader FormList(int formTypeId, int statusInd)
        {
            // Returns an open reader of forms filtered by form type and status. Both filters are
            // always sent exactly as given, and the caller must close the reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_form_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@form_type_id", DbType.Int32, formTypeId);
                _db.AddInParameter(dbCommand, "@status_ind", DbType.Int32, statusInd);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads one user's general details for a form, keyed by user, form and form instance
        // together. All three ids are always sent, including zeros, and the returned reader must
        // be closed by the caller.
        public IDataReader FormUserDetail(int userId, int formId, int formInstanceId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_form_user_general_detail"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@form_id", DbType.Int32, formId);
                _db.AddInParameter(dbCommand, "@form_instance_id", DbType.Int32, formInstanceId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Fetches the field settings for a form and one of its instances, returning every result
        // set the procedure produces as a table of the DataSet.
        public DataSet FormFieldView(int formId, int formInstanceId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_form_field_setting_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@form_id", DbType.Int32, formId);
                _db.AddInParameter(dbCommand, "@form_instance_id", DbType.Int32, formInstanceId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="loggedInUser"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public int FormInstanceSave(int loggedInUser, nBusObjInterfaces.nLearningProfile.IFormInstance instance)
        {
            // Saves a user's filled-in form. All field values go as one XML string in @xml, and
            // the optional members are sent only when set. The method always returns 0, so any id
            // the procedure creates for a new instance is not passed back from here.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_form_user_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, instance.UserId);
                _db.AddInParameter(dbCommand, "@form_id", DbType.Int32, instance.FormId);
                // FormInstanceId and AuthorId are nullable, and a null leaves the parameter off
                // entirely. For example, a save with no instance id sends only the school, user,
                // form, begin date, status and XML.
                if (instance.FormInstanceId != null)
                {
                    _db.AddInParameter(dbCommand, "@form_instance_id", DbType.Int32, instance.FormInstanceId);
                }
                if (instance.AuthorId != null)
                {
                    _db.AddInParameter(dbCommand, "@author_id", DbType.Int32, instance.AuthorId);
                }
                // ActiveBeginDate is always sent, while ActiveEndDate is added only when it has a
                // value, so an open-ended form leaves @active_end_date off.
                _db.AddInParameter(dbCommand, "@active_begin_date", DbType.DateTime, instance.ActiveBeginDate);
                if (instance.ActiveEndDate != null)
                {
                    _db.AddInParameter(dbCommand, "@active_end_date", DbType.DateTime, instance.ActiveEndDate.Value);
                }
                // StatusInd is sent as DbType.Byte, so its value must fit 0 to 255, although
                // FormList sends @status_ind as Int32.
                _db.AddInParameter(dbCommand, "@status_ind", DbType.Byte, instance.StatusInd);
                _db.AddInParameter(dbCommand, "@xml", DbType.String, instance.FieldValueXml);

                _db.ExecuteNonQuery(dbCommand);
                return 0;
            }
        }

        #endregion


        #region assessment
        // Writes the assessment and returns the id the procedure places in the output parameter
        // @return_id, rather than echoing assessment.AssessmentId.
        public int AssessmentSave(nBusObjInterfaces.nAcademics.IAssessment assessment)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ac_assessment_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@assessment_id", DbType.Int32, assessment.AssessmentId);
                _db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assessment.AssignmentId);
                _db.AddInParameter(dbCommand, "@assessment_description", DbType.String, assessment.AssessmentDescription);
                _db.AddInParameter(dbCommand, "@assessment_xml", DbType.String, assessment.AssessmentXML);
                _db.AddInParameter(dbCommand, "@show_time", DbType.Boolean, assessment.ShowTime);
                _db.AddInParameter(dbCommand, "@show_score", DbType.Boolean, assessment.ShowScore);
                _db.AddInParameter(dbCommand, "@show_try_again", DbType.Boolean, assessment.ShowTryAgain);
                // The names differ between the object and the procedure: ShowAnswers maps to
                // @reveal_answer and ShowOnComplete maps to @show_report.
                _db.AddInParameter(dbCommand, "@reveal_answer", DbType.Boolean, assessment.ShowAnswers);
                _db.AddInParameter(dbCommand, "@show_report", DbType.Boolean, assessment.ShowOnComplete);
                _db.AddInParameter(dbCommand, "@restrict_results", DbType.Boolean, assessment.RestrictResults);
                _db.AddInParameter(dbCommand, "@score_only", DbType.Boolean, assessment.ScoreOnly);
                // last_modify_user_id is nullable and read with .Value, so an assessment without
                // it throws InvalidOperationException before any database call is made.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, assessment.last_modify_user_id.Value);
                // The output parameter has size 4, the byte width of an Int32. Its value is read
                // only after ExecuteNonQuery, because output values are filled in once the
                // procedure finishes.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);
                // Convert.ToInt32 unboxes the output value. If the procedure leaves it as DBNull,
                // the conversion throws InvalidCastException instead of returning 0.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        // Returns an open reader for one assessment, optionally narrowed to a user and an
        // assignment index. The caller must close the reader.
        public IDataReader AssessmentGet(int assessmentId, int? userId, int? assignmentIndexId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ac_assessment_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@assessment_id", DbType.Int32, assessmentId);
                // Each nullable filter is added only when it has a value. AssessmentGet(5, null,
                // 9) sends @assessment_id 5 and @assignment_index_id 9 but no @user_id, so the
                // procedure applies its own default for the missing one.
                if (userId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId.Value);
                }

                if (assignmentIndexId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignmentIndexId.Value);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

        #region assessmentResult
        // Saves one user's attempt and returns the int that cNull.CheckNullInteger makes of the
        // scalar the procedure selects. The flags go straight through apart from renames:
        // allowRetake becomes @force_retake and saveForLater becomes @paused_ind.
        public int AssessmentResultSave(int assessmentId, int userId, int assignmentIndexId,
            string resultsXML, int assessmentResultId, int lastModifiedId, bool finalSubmission, bool postToGradebook,
            float? totalPoints, bool exempt, bool incomplete, bool missing, bool late, int daysLate,
            DateTime resultTime, bool allowRetake, bool saveForLater, bool teacherReview)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ac_assessment_results_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@assessment_id", DbType.Int32, assessmentId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignmentIndexId);
                // The results XML and the result id pass through cNull.GetNull, while
                // assessmentId, userId and assignmentIndexId are sent exactly as given.
                _db.AddInParameter(dbCommand, "@results_xml", DbType.String, cNull.GetNull(resultsXML));
                _db.AddInParameter(dbCommand, "@assessment_results_id", DbType.Int32, cNull.GetNull(assessmentResultId));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifiedId);
                _db.AddInParameter(dbCommand, "@final_submission", DbType.Boolean, finalSubmission);
                _db.AddInParameter(dbCommand, "@post_to_gradebook", DbType.Boolean, postToGradebook);
                // totalPoints is widened from float? to double? to match the Double parameter. For
                // example, 7.5f becomes exactly 7.5, but 0.1f carries its float rounding into the
                // double, roughly 0.100000001.
                _db.AddInParameter(dbCommand, "@total_points", DbType.Double, cNull.GetNull((double?)totalPoints));
                _db.AddInParameter(dbCommand, "@exempt", DbType.Boolean, exempt);
                _db.AddInParameter(dbCommand, "@incomplete", DbType.Boolean, incomplete);
                _db.AddInParameter(dbCommand, "@missing", DbType.Boolean, missing);
                _db.AddInParameter(dbCommand, "late", DbType.Boolean, late);
                _db.AddInParameter(dbCommand, "@days_late", DbType.Int32, daysLate);
                _db.AddInParameter(dbCommand, "@results_time", DbType.Time, resultTime);
                _db.AddInParameter(dbCommand, "@force_retake", DbType.Boolean, allowRetake);
                _db.AddInParameter(dbCommand, "@paused_ind", DbType.Boolean, saveForLater);
                _db.AddInParameter(dbCommand, "@teacher_review", DbType.Boolean, teacherReview);

                // ExecuteScalar keeps only the first column of the first row; any further columns,
                // rows or result sets the procedure returns are discarded.
                return cNull.CheckNullInteger(_db.ExecuteScalar(dbCommand));
            }
        }

        // Returns an open reader of results. The four key ids pass through cNull.GetNull, and
        // assessmentResultId goes to @last_assessment_results_id, while viewerID is always sent
        // unchanged.
        public IDataReader AssessmentResultGet(int assessmentId, int userId, int assignmentIndexId, int assessmentResultId, int viewerID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ac_assessment_results_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, cNull.GetNull(assignmentIndexId));
                _db.AddInParameter(dbCommand, "@assessment_id", DbType.Int32, cNull.GetNull(assessmentId));
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(dbCommand, "@last_assessment_results_id", DbType.Int32, cNull.GetNull(assessmentResultId));
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Convert.ToBoolean turns the procedure's scalar into the answer. A value of 1 gives true
        // and 0 gives false, and no row at all, a null scalar, gives false. A DBNull in the first
        // cell throws InvalidCastException.
        public bool AssessmentCanTake(int assessmentId, int userId, int assignmentIndexId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ac_assessment_allow_take"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@assessment_id", DbType.Int32, assessmentId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignmentIndexId);

                return Convert.ToBoolean(_db.ExecuteScalar(dbCommand));
            }
        }

        // Commits results across one whole assignment index in a single procedure call. Unlike
        // AssessmentResultSave, it takes no user or assessment id, so its scope is everything
        // under that index for this school.
        public void AssessmentResultBulkCommit(int assignmentIndexId, int lastModifyUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ac_assessment_results_bulk_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignmentIndexId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Returns an open reader with the result breakdown for one assignment index; the caller
        // must close it to free the connection.
        public IDataReader AssessmentBreakdownGet(int assignmentIndexId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ac_assessment_breakdown_results_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignmentIndexId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Sends the pause data for one assignment index as a single XML document typed DbType.Xml.
        // Nothing here checks that the string is well formed, so a malformed document is rejected
        // only when the database parses it.
        public void PauseAssessments(string resultXML, int assignmentIndexId, int lastModifyUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ac_assessment_results_pause"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignmentIndexId);
                _db.AddInParameter(dbCommand, "@result_xml", DbType.Xml, resultXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion

        #region logging

        // Writes one activity-log row from appLogMessage. The task and sub-task names and the IP
        // address go through cNull.CheckNull. The server, pool and application names go through
        // cNull.GetNull after a cast to object, which selects that overload. The ids are sent as
        // given.
        public void AppLogSet(nLog.ApplicationLogMessage appLogMessage)
        {
            using (DbCommand dbCommand = this._db.GetStoredProcCommand("dbo.pd_log_user_action2"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, appLogMessage.user_id);
                _db.AddInParameter(dbCommand, "@master_user_id", DbType.Int32, appLogMessage.master_user_id);
                _db.AddInParameter(dbCommand, "@task_id", DbType.Int32, appLogMessage.task_id);
                _db.AddInParameter(dbCommand, "@task_name", DbType.String, cNull.CheckNull(appLogMessage.task_name));
                _db.AddInParameter(dbCommand, "@sub_task_id", DbType.Int32, appLogMessage.sub_task_id);
                _db.AddInParameter(dbCommand, "@sub_task_name", DbType.String, cNull.CheckNull(appLogMessage.sub_task_name));
                // @task_args is always sent as DBNull, so this method never writes argument text
                // to the log.
                _db.AddInParameter(dbCommand, "@task_args", DbType.String, DBNull.Value);
                _db.AddInParameter(dbCommand, "@ip_address", DbType.String, cNull.CheckNull(appLogMessage.ip));
                _db.AddInParameter(dbCommand, "@webserver", DbType.String, cNull.GetNull((object)appLogMessage.web_server));
                _db.AddInParameter(dbCommand, "@app_pool", DbType.String, cNull.GetNull((object)appLogMessage.app_pool));
                _db.AddInParameter(dbCommand, "@app_name", DbType.String, cNull.GetNull((object)appLogMessage.app_name));
                // A site id is added only when it is positive. A site_id of 0 or less leaves the
                // parameter off for the procedure's own default, while site_id 3 sends @site_id =
                // 3.
                if (appLogMessage.site_id > 0)
                    _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, appLogMessage.site_id);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region Order Appointment Forms

        // Returns an open reader of the fee rules for one order form type; the caller must close
        // the reader.
        public IDataReader FeeRuleGet(int formTypeId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_fee_rule_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_form_type_id", DbType.Int32, formTypeId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves the rules as one XML list typed DbType.Xml. Unlike FeeRuleGet, no form type id is
        // sent, so apart from the XML content the call is scoped only by SchoolId.
        public void FeeRuleSave(string rulesXml, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_fee_rule_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@xml_list", DbType.Xml, rulesXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion


    }
    #endregion


}
