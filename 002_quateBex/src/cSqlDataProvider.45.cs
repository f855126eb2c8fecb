/*
 * Wraps a set of stored procedures behind typed methods of this partial data provider. Each method
 * builds one stored-procedure command from the shared _db object, adds named parameters and runs
 * it once. Nearly every call sends SchoolId, inherited from the base provider, as @school_id so
 * the procedure works on the current school; the test-pool and possible-content calls are the
 * exceptions. Readers are handed back open, and the caller must read and dispose them, while
 * DataSet results are fully loaded before the method returns. Optional inputs are either left off
 * the command or sent as DBNull, and three default bulletin board methods share one procedure,
 * choosing its action by which parameters they add.
 */
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nBusObjInterfaces.nInquiry;
using quateBex.nBusObjInterfaces.nLog;
using quateBex.nBusObjInterfaces.nPortal;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;

namespace quateBex
{
   /// <summary>
   /// This abstracts out the DAL specifics. Data retrieval abstracts result in DataReaders.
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
        // Loads the master-schedule department seat figures for one school year, offering type,
        // level and duration into a DataSet. All result sets are read into tables before the
        // method returns, so the caller holds no open connection. durationId is sent as given, so
        // -1 reaches the procedure as -1, not as DBNull.
        public DataSet DepartmentSeatGet(string schoolYear, int offeringType, int levelNum, int durationId)
        {
            DataSet result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_schedulemaker_master_schedule_department_seat "))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYear);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                // ExecuteDataSet runs the procedure and fills every result set it returns. The
                // using block then disposes only the command object.
                result = _db.ExecuteDataSet(dbCommand);
            }
            return result;
        }


        // Saves a student scheduling job for the given year, offering type, level and duration,
        // together with the enrollment and room-capacity flags, the acting user and a snapshot
        // name. It returns nothing, so any outcome must be read back through other calls.
        public void ScheduleMakerStudentJobSave(string schoolYear, int offeringType, int levelNum, int durationId, bool enrollmentInd, bool ignoreRoomCapacityInd, int lastModifyUserId, string snapshotName)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_schedulemaker_student_job_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYear);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
                // -1 is the marker for no duration. Example: durationId = -1 sends @duration_id as
                // DBNull, while durationId = 3 sends 3. Any other negative value is passed through
                // unchanged.
                if (durationId == -1)
                {
                    _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, DBNull.Value);
                }
                else
                {
                    _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                }
                // The caller's enrollmentInd travels under the SQL name @clear_enrollment_ind. The
                // C# and SQL names differ, so search for both when tracing this flag.
                _db.AddInParameter(dbCommand, "@clear_enrollment_ind", DbType.Boolean, enrollmentInd);
                _db.AddInParameter(dbCommand, "@ignore_room_capacity_ind", DbType.Boolean, ignoreRoomCapacityInd);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.AddInParameter(dbCommand, "@snapshot_name", DbType.String, snapshotName);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Mirrors DepartmentSeatGet parameter for parameter but calls the student-schedule seat
        // procedure, so a parameter added to one usually needs adding to the other. durationId is
        // again sent as given, with no -1 mapping.
        public DataSet DepartmentSeatStudentGet(string schoolYear, int offeringType, int levelNum, int durationId)
        {
            DataSet result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_schedulemaker_student_schedule_department_seat  "))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYear);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                result = _db.ExecuteDataSet(dbCommand);
            }
            return result;
        }

        // Returns an open reader over the school's potential duplicate users, with only @school_id
        // sent.
        public IDataReader DuplicateUsersGet()
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.potential_duplicate_users_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The using block disposes the command object, not the reader, so the caller must
                // close the returned reader to release its connection.
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Reads the users matched against userId as possible duplicates, with loggedInUserId sent
        // as @viewer_id. A null dupGroup still adds the parameter, filled with DBNull, unlike the
        // inquiry readers further down, which leave optional parameters off entirely.
        public IDataReader PotentialDuplicateUserDetailGet(int userId, int loggedInUserId, int? dupGroup)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.potential_dup_users_matched_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                // The cast to object gives the conditional a common type, since a boxed int and
                // DBNull.Value share no other; without it the expression does not compile.
                _db.AddInParameter(dbCommand, "@dup_group", DbType.Int32, dupGroup.HasValue ? (object)dupGroup.Value : DBNull.Value);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Merges a duplicate pair. removeUserId goes in @user_id1 and keepUser.UserId in
        // @user_id2, together with keepUser's PreserveDBFieldsXml and the acting user. The two ids
        // travel in fixed slots, so callers must not swap them, and keepUser must be non-null or
        // reading UserId throws NullReferenceException before any command runs.
        public void DuplicateUserManage(int lastModifyUserId, int removeUserId, IPotentialDuplicateUserDetail keepUser)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.potential_dup_users_manage_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id1", DbType.Int32, removeUserId);
                _db.AddInParameter(dbCommand, "@user_id2", DbType.Int32, keepUser.UserId);
                _db.AddInParameter(dbCommand, "@preserve_fields", DbType.String, keepUser.PreserveDBFieldsXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Returns an open reader over the school's log definitions; the caller disposes it.
        public IDataReader SchoolLogsGet()
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_school_log_def_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Writes one messaging audit entry from onMessageLog, scoped to this.SchoolId and the
        // entry's SiteId. The C# and SQL names differ: AuditItemId goes as @pk, Description as
        // @object_name, AdditionalInfo as @object_info and UserId as @log_user_id. The method
        // always returns 0 whatever the procedure does, so the return value carries no id or row
        // count.
        public int OnMessageLogSave(IOnMessageLog onMessageLog)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.om_audit_log_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, onMessageLog.SiteId);
                _db.AddInParameter(dbCommand, "@pk", DbType.Int32, onMessageLog.AuditItemId);
                _db.AddInParameter(dbCommand, "@object_name", DbType.String, onMessageLog.Description);
                _db.AddInParameter(dbCommand, "@object_info", DbType.String, onMessageLog.AdditionalInfo);
                _db.AddInParameter(dbCommand, "@om_audit_object_type_id", DbType.Int32, onMessageLog.AuditTypeId);
                _db.AddInParameter(dbCommand, "@om_audit_action_id", DbType.Int32, onMessageLog.AuditActionId);
                _db.AddInParameter(dbCommand, "@log_user_id", DbType.Int32, onMessageLog.UserId);
                _db.ExecuteNonQuery(dbCommand);
            }
            return 0;
        }

        // Lists messaging audit entries for a site, adding each filter only when it is set.
        // filter, typeList and actionList must be non-null, because .Length is read on each; an
        // empty string leaves that parameter off the command. Example: filter "", typeList "",
        // actionList "", startDate set and endDate null sends only @school_id, @site_id and
        // @start_date.
        public IDataReader OnMessageLogList(int siteId, string filter, DateTime? startDate, DateTime? endDate, string typeList, string actionList)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.om_audit_log_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, siteId);
                if (filter.Length > 0)
                {
                    _db.AddInParameter(dbCommand, "@filter", DbType.String, filter);
                }
                if (typeList.Length > 0)
                {
                    // typeList and actionList go through as single strings. Any splitting of these
                    // lists into separate values is left to the procedure.
                    _db.AddInParameter(dbCommand, "@type_list", DbType.String, typeList);
                }
                if (actionList.Length > 0)
                {
                    _db.AddInParameter(dbCommand, "@action_list", DbType.String, actionList);
                }
                // The dates are tested with HasValue, not with a sentinel value, so any DateTime,
                // including DateTime.MinValue, is sent once it is present.
                if (startDate.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@start_date", DbType.DateTime, startDate.Value);
                }
                if (endDate.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, endDate.Value);
                }
                // The reader comes back open after the command is disposed, and the caller must
                // close it.
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Reads the pending changes recorded for one audited object, identified by its key pk and
        // its object type. The type argument is sent as @object_type_id.
        public IDataReader onMessagePendingList(int pk, int type)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.om_audit_get_pending_changes"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@pk", DbType.Int32, pk);
                _db.AddInParameter(dbCommand, "@object_type_id", DbType.Int32, type);
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Runs what_test_instance with no parameters, not even @school_id, and turns its single
        // scalar into an int with cNull.CheckNullInteger. Unlike the other procedure names here it
        // has no dbo. prefix, so SQL Server resolves it through the connection user's default
        // schema.
        public int ReserveTestDataBase()
        {
            int result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("what_test_instance"))
            {
                result = cNull.CheckNullInteger(_db.ExecuteScalar(dbCommand));
            }
            return result;
        }

        // Sends testdbid as @poolnum to dbo.drop_testing_instance, again with no school scope.
        // With ReserveTestDataBase it makes the reserve and release pair for the test database
        // pool.
        public void ReleaseTestDataBase(int testdbid)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.drop_testing_instance"))
            {
                _db.AddInParameter(dbCommand, "@poolnum", DbType.Int32, testdbid);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Saves a section's bulletin board layout for an association. The four flags PendingInd,
        // ChangeLayout, PublishBulletinBoard and CancelPending are sent on every call, so the
        // caller must set each one correctly, not only the one it means to act on.
        public void BulletinBoardLayoutSave(IBulletinBoard bulletinBoard, int lastModifyUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_bulletin_board_layout_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, bulletinBoard.SectionId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, bulletinBoard.AssociationId);
                _db.AddInParameter(dbCommand, "@layout_id", DbType.Int32, bulletinBoard.LayoutId);
                // LayoutXml passes through cNull.GetNull before it is sent as DbType.Xml; any text
                // that does get through must be well-formed XML for SQL Server's xml type to
                // accept it.
                _db.AddInParameter(dbCommand, "@layout_xml", DbType.Xml, cNull.GetNull(bulletinBoard.LayoutXml));
                _db.AddInParameter(dbCommand, "@pending_ind", DbType.Boolean, bulletinBoard.PendingInd);
                _db.AddInParameter(dbCommand, "@change_layout", DbType.Boolean, bulletinBoard.ChangeLayout);
                _db.AddInParameter(dbCommand, "@publish_bulletin_board", DbType.Boolean, bulletinBoard.PublishBulletinBoard);
                _db.AddInParameter(dbCommand, "@cancel_pending", DbType.Boolean, bulletinBoard.CancelPending);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads the default bulletin board layouts for a user, with the same userId filling both
        // @user_id and @last_modify_user_id.
        public IDataReader DefaultBulletinBoardsGet(int userId)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_association_bb_layout_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, userId);
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Reads one default layout by its bulletin board layout id within the current school,
        // returned as an open reader.
        public IDataReader BulletinBoardLayoutGet(int bulletinBoardLayoutId)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_association_bb_layout_get_by_id"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@bb_layout_id", DbType.Int32, bulletinBoardLayoutId);
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Sends only @association_id, with no @school_id, so the association id alone decides
        // which content rows come back.
        public IDataReader BulletinBoardPossibleContentGet(int assocationId)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.bulletin_board_possible_content_get"))
            {
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, assocationId);
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Updates an existing default layout. BulletinBoardLayoutId picks the row, and LayoutId,
        // LayoutXml and ChangeLayout carry the new content. This method,
        // BulletinBoardCreateDefault and BulletinBoardRemoveDefault all call
        // dbo.app_association_bb_layout_save and differ only in the parameters they add, so adding
        // a parameter here changes what the procedure sees from only this caller.
        public void BulletinBoardDefaultLayoutSave(IBulletinBoard bulletinBoard)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_association_bb_layout_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@bb_layout_id", DbType.Int32, bulletinBoard.BulletinBoardLayoutId);
                _db.AddInParameter(dbCommand, "@layout_id", DbType.Int32, bulletinBoard.LayoutId);
                _db.AddInParameter(dbCommand, "@layout_xml", DbType.Xml, cNull.GetNull(bulletinBoard.LayoutXml));
                _db.AddInParameter(dbCommand, "@change_layout", DbType.Boolean, bulletinBoard.ChangeLayout);
                // last_modify_user_id is nullable and read with .Value, so it must be set. A null
                // throws InvalidOperationException before the procedure runs, and the same holds
                // in the create and remove methods below.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, bulletinBoard.last_modify_user_id.Value);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Creates a default layout for AssociationId at LevelNum. It sends no @bb_layout_id and no
        // layout content, which is what separates this call from the update, and it returns the
        // scalar the procedure produces.
        public int BulletinBoardCreateDefault(IBulletinBoard bulletinBoard)
        {
            int result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_association_bb_layout_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, bulletinBoard.AssociationId);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, bulletinBoard.LevelNum);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, bulletinBoard.last_modify_user_id.Value);
                // The direct (int) cast needs the first column of the first row to be a boxed int.
                // A null result throws NullReferenceException, and DBNull or another numeric type
                // such as a decimal throws InvalidCastException.
                result = (int)_db.ExecuteScalar(dbCommand);
            }
            return result;
        }

        // Resets a default layout by sending its BulletinBoardLayoutId with @reset_to_default
        // fixed to true and no layout id, XML or change flag.
        public void BulletinBoardRemoveDefault(IBulletinBoard bulletinBoard)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_association_bb_layout_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@bb_layout_id", DbType.Int32, bulletinBoard.BulletinBoardLayoutId);
                _db.AddInParameter(dbCommand, "@reset_to_default", DbType.Boolean, true);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, bulletinBoard.last_modify_user_id.Value);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads the school's current-grade entries. With sendingGradeId set it sends
        // @sending_grade_id; with null it leaves the parameter off entirely rather than sending
        // DBNull. InqReferralTypeGet and InqSourceGet below follow the same pattern.
        public IDataReader InqCurrentGradeGet(int? sendingGradeId)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.in_application_current_grade_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                if (sendingGradeId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@sending_grade_id", DbType.Int32, sendingGradeId);
                }
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Sends the whole grade list at once as one XML string in @xml_list, together with the
        // acting user. The string is typed DbType.Xml, so malformed XML is rejected by SQL Server
        // when the command runs.
        public void InqCurrentGradeListUpdate(string gradesXml, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.inq_current_grades_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@xml_list", DbType.Xml, gradesXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads the school's referral types, sending @how_hear_id only when howHearId has a value.
        public IDataReader InqReferralTypeGet(int? howHearId)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.in_application_how_hear_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                if (howHearId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@how_hear_id", DbType.Int32, howHearId);
                }
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Saves the full referral type list from one XML string, in the same shape of call as
        // InqCurrentGradeListUpdate.
        public void InqReferralTypeListUpdate(string referraltypesXml, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.inq_referral_types_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@xml_list", DbType.Xml, referraltypesXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads the school's inquiry sources, sending @inquiry_source_id only when sourceId has a
        // value.
        public IDataReader InqSourceGet(int? sourceId)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_inquiry_source_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                if (sourceId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@inquiry_source_id", DbType.Int32, sourceId);
                }
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Saves the full source list from one XML string, in the same shape of call as the grade
        // and referral list saves.
        public void InqSourceListUpdate(string sourcesXml, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.inq_sources_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@xml_list", DbType.Xml, sourcesXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads the school's inquiry migration status as an open reader for the caller to dispose.
        public IDataReader OnboardInquiryMigrationStatusGet(int loggedInUserId)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.adm_inquiry_migrate_status"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Imports the inquiry form for the school on behalf of loggedInUserId, sent as @user_id.
        public void OnboardInquiryFormImport(int loggedInUserId, bool? reImport)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_import_inquiry_form_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                // @reimport is added only when reImport has a value. Example: null leaves it off,
                // false sends false, and true sends true, so null and false reach the procedure
                // differently.
                if (reImport.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@reimport", DbType.Boolean, reImport);
                }
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Runs the inquiry data migration for the school. The acting user goes under
        // @logged_in_user_id here, not @user_id as in OnboardInquiryFormImport.
        public void OnboardInquiryDataMigrate(int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_inquiry_import_migrate"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@logged_in_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Deletes one inquiry. ApplicationRequestId is sent as @inq_id, together with the
        // request's last_modify_user_id and master_user_id. request must be non-null, or reading
        // its properties throws before any command runs.
        public void ApplicationRequestDelete(IApplicationRequest request)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.in_inquiry_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@inq_id", DbType.Int32, request.ApplicationRequestId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, request.last_modify_user_id);
                _db.AddInParameter(dbCommand, "@master_user_id", DbType.Int32, request.master_user_id);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Loads the people-finder tasks for one finder type and user into a DataSet, so all result
        // sets are read before the method returns. finderTypeId goes as @pf_type_id and
        // loggedInUserId as @user_id.
        public DataSet RoleGroupTaskListGet(int finderTypeId, int loggedInUserId)
        {
            DataSet result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.people_search_tasks_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@pf_type_id", DbType.Int32, finderTypeId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                result = _db.ExecuteDataSet(dbCommand);
            }
            return result;
        }

        // Reads the people-finder user selection for pfTypeId as an open reader, using the same
        // @pf_type_id and @user_id pair as RoleGroupTaskListGet. The caller disposes the reader.
        public IDataReader UserSelectionGet(int pfTypeId, int loggedInUserId)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pf_user_selection_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@pf_type_id", DbType.Int32, pfTypeId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }
    }
}
