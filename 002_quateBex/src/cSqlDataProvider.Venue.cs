/*
 * Sends school-scoped requests to database stored procedures through the Enterprise Library
 * Database object _db. The requests cover account-creation settings, schedule blocks, buildings
 * and rooms, schedule-maker jobs and rosters, duplicate-user review, audit logs, test database
 * pooling and schedule sets. Each method builds a stored-procedure command inside a using block,
 * adds typed input parameters and runs it. It then either hands back a data reader or DataSet for
 * the caller to consume, or returns a fixed or output value after a non-query. Every procedure
 * call except the two test-database ones passes the provider's SchoolId as @school_id, so that
 * property must be set before those are called.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using quateBex.nDalInterfaces;
using clEnum;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using quateBex.nBusObjInterfaces.nSchedule;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nBusObjInterfaces.nOnlineApplication.CreateAccount;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nBusObjInterfaces.nVenue;
using IBlock = quateBex.nBusObjInterfaces.nSchool.IBlock;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization,
        IDbDataProviderForCalendar,
        IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact
        , IDbDataProviderForMedia
        , IDbDataProviderForOccupation, IDbDataProviderForPhone
        , IDbDataProviderForRelationship, IDbDataProviderForRole
        , IDbDataProviderForSchoolInfo
        , IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor
        , IDbDataProviderForCM
        , IDbDataProviderForCMPhoto
        , IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia
        , IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle
        , IDbDataProviderForUserFiles
        , IDbDataProviderForGroups
        , IDbDataProviderForNotification
        , IDbDataProviderForSearch
        , IDbDataProviderForAssignment
        , IDbDataProviderForPortal
        , IDbDataProviderForPerformanceHistory
        , IDbDataProviderForMessagePodium
        , IDbDataProviderForMessage
        , IDbDataProviderForText
        , IDbDataProviderForNews
        , IDbDataProviderForEvents
        , IDbDataProviderForMobile
        , IDbDataProviderForSchedule
        , IDbDataProviderForAnnouncement
        , IDbDataProviderForFormsCommerce
        , IDbDataProviderForDirectory
        , IDbDataProviderForAttendance
        , IDbDataProviderForLink
        , IDbDataProviderForDownload
        , IDbDataProviderForImpersonate
        , IDbDataProviderForWhConsole
        , IDbDataProviderForP3Engine
        , IDbDataProviderForGradeBook
        , IDbDataProviderForReport
        , IDbDataProviderForDV
        , IDbDataProviderForAssignmentType
        , IDbDataProviderForGrading
        , IDbDataProviderForDataDirect
        , IDbDataProviderForSyllabus
        , IDbDataProviderForGradingRubric
        , IDbDataProviderForExpectations
        , IDbDataProviderForNewsComment
        , IDbDataProviderForTopic
        , IDbDataProviderForBroadcast
        , IDbDataProviderForOfficialNote
        , IDbDataProviderForWidget
        , IDbDataProviderForPageEngine
        , IDbDataProviderForDiscussion
        , IDbDataProviderForAdmissions
        , IDbDataProviderForRssReader
        , IDbDataProviderForGuidedTour
        , IDbDataProviderForOnlineSignup
        , IDbDataProviderForOnlineApplication
        , IDbDataProviderForList
        , IDbDataProviderForFaq
        , IDbDataProviderForOffer
        , IDbDataProviderForContent
        , IDbDataProviderForFormContentType
        , IDbDataProviderForAffinity
        , IDbDataProviderForAnnualFund
        , IDbDataProviderForBusinessIndex
        , IDbDataProviderForSchool, IDbDataProviderForResourceBoard
        , IDbDataProviderForEmergencyBulletin
        , IDbDataProviderForPlayingField
        , IDbDataProviderForMonitorTeam
        , IDbDataProviderForEnrollment
        , IDbDataProviderForIntermediateLM
        , IDbDataProviderForLearningProfile
        , IDbDataProviderForAssessnent
        , IDbDataProviderForEnrollmentContract
        , IDbDataProviderForAward
        , IDbDataProviderForAdmissionsTest
        , IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging
        , IDbDataProviderForBulletinBoard
        , IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry
        , IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess
        , IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests
        , IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile
        , IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue
        , IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool
    {
        #region Online Application - Create Account --------------------------------------------------------

        // Writes the create-account settings and the school-year XML for the current school. The
        // returned number is the provider's SchoolId echoed back, not a value read from the
        // procedure, so callers get the same id they already scoped the call by.
        public int CreateAcctSettingsSave(ICreateAcctSettings createAcctSettings, string schoolYearXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_create_acct_settings_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@enable_create_acct", DbType.Boolean, createAcctSettings.EnableCreateAcct);
                // The three text fields and the XML go through cNull.GetNull before binding, while
                // the enable flag and the user id are bound as they are.
                _db.AddInParameter(cmd, "@login_apply_text", DbType.String, cNull.GetNull(createAcctSettings.LoginApplyText));
                _db.AddInParameter(cmd, "@create_acct_text", DbType.String, cNull.GetNull(createAcctSettings.CreateAcctText));
                _db.AddInParameter(cmd, "@forgot_login_text", DbType.String, cNull.GetNull(createAcctSettings.ForgotLoginText));
                _db.AddInParameter(cmd, "@school_year_xml", DbType.Xml, cNull.GetNull(schoolYearXML));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, createAcctSettings.last_modify_user_id);
                
                // Nothing is read back from the procedure, so the only sign of failure is an
                // exception thrown from this call.
                _db.ExecuteNonQuery(cmd);

                return SchoolId;
            }
        }


        #endregion Online Application - Create Account -----------------------------------------------------

        #region School Info --------------------------------------------------------------------------------

        // Returns an open reader over the school's schedule blocks for one level. The command is
        // disposed when the method returns from inside the using block, while the reader is handed
        // to the caller, who must read and close it.
        public IDataReader BlockList(int levelNum)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_block_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                IDataReader rdr = _db.ExecuteReader(cmd);
                return rdr;
            }
        }

        // Inserts or updates one block from the IBlock's fields, stamping loggedInUser as the
        // modifier. The result is 0 whenever ExecuteNonQuery returns, and a database error
        // propagates as an exception rather than as a different code.
        public int BlockSave(int loggedInUser, IBlock block)
        {
            int returnValue;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_block_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@block_id", DbType.Int32, block.BlockId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, block.LevelNum);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, block.OfferingType);
                _db.AddInParameter(cmd, "@block_description", DbType.String, block.BlockDescription);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, block.SortOrder);
                _db.AddInParameter(cmd, "@inactive", DbType.Boolean, block.Inactive);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // BlockTypeId is the one block field sent through cNull.GetNull; the other block
                // fields are bound directly.
                _db.AddInParameter(cmd, "@block_type_id", DbType.Int32, cNull.GetNull(block.BlockTypeId));

                _db.ExecuteNonQuery(cmd);
                returnValue = 0;
            }
            return returnValue;
        }

        // Deletes a block identified by BlockId alone, so the other IBlock fields play no part.
        // Like BlockSave, it returns 0 on completion and lets exceptions propagate.
        public int BlockDelete(int loggedInUser, IBlock block)
        {
            int returnValue;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_block_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@block_id", DbType.Int32, block.BlockId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(cmd);
                returnValue = 0;
            }
            return returnValue;
        }

        // Updates block ordering in one call. Only block.SortXml is read from the IBlock, together
        // with the school and the acting user, so the object here carries that sort text rather
        // than a single block's fields.
        public void BlockSaveSort(int loggedInUser, IBlock block)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_blocks_sort_update"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@sort_xml", DbType.String, block.SortXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Same caller-owned reader contract as BlockList, but filtered by both level and offering
        // type and run through the active-block view procedure.
        public IDataReader BlockListActive(int levelNum, int offeringType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_block_view_active"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);

                IDataReader rdr = _db.ExecuteReader(cmd);
                return rdr;
            }
        }

        #endregion School Info ------------------------------------------------------------------------------

        #region Venue --------------------------------------------------------------------------------

        // Returns a reader over the school's building offering types; SchoolId is the only input.
        public IDataReader BuildingOfferingTypeList()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.building_offering_type_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                IDataReader rdr = _db.ExecuteReader(cmd);
                return rdr;
            }
        }

        // Reads one building by id through the building prep procedure; the caller owns and closes
        // the returned reader.
        public IDataReader BuildingGet(int buildingId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_building_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@building_id", DbType.Int32, buildingId);
                IDataReader rdr = _db.ExecuteReader(cmd);
                return rdr;
            }
        }

        // Reads the school's buildings through the combined building-and-room procedure; SchoolId
        // is the only input.
        public IDataReader BuildingList()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.building_and_room_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                IDataReader rdr = _db.ExecuteReader(cmd);
                return rdr;
            }
        }

        // Turns building types into a comma-separated string of their underlying integer values.
        // For example, two members with values 1 and 3 give "1,3". A null sequence gives an empty
        // string, and so does an empty sequence, since string.Join has nothing to join.
        private string BuildTypeList(IEnumerable<cEnum.BuildingType> list)
        {
            return (list != null) ? string.Join(",", list.Select(n => (int)n)) : "";
        }

        // Deletes a building by BuildingId only and returns 0 when the call completes; errors
        // surface as exceptions.
        public int BuildingDelete(int loggedInUser, IBuilding building)
        {
            int returnValue;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.building_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@building_id", DbType.Int32, building.BuildingId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(cmd);
                returnValue = 0;
            }
            return returnValue;
        }

        // Reads one room by id; the reader contract is the same as for BuildingGet.
        public IDataReader RoomGet(int roomId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_room_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@room_id", DbType.Int32, roomId);
                IDataReader rdr = _db.ExecuteReader(cmd);
                return rdr;
            }
        }

        // Saves a room and returns the id the procedure leaves in @room_id. The current RoomId
        // goes in through the in/out parameter, and the value read back after execution is
        // returned, whatever RoomId was sent.
        public int RoomSave(int loggedInUser, IRoom room)
        {
            // Kept in one constant so the name used to add the parameter and the name used to read
            // it back cannot drift apart.
            const string ROOM_OUT_PARAM = "@room_id";

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_room_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@building_id", DbType.Int32, room.BuildingId);
                // Registered as in/out so the procedure can both receive the existing RoomId and
                // write an id back into the same parameter.
                _db.AddInOutParameter(cmd, ROOM_OUT_PARAM, DbType.Int32, room.RoomId);
                _db.AddInParameter(cmd, "@room_number", DbType.String, room.Number);
                _db.AddInParameter(cmd, "@room_name", DbType.String, room.Name);
                _db.AddInParameter(cmd, "@room_capacity", DbType.String, room.Capacity);
                _db.AddInParameter(cmd, "@directions", DbType.String, room.Directions);
                _db.AddInParameter(cmd, "@long_description", DbType.String, room.LongDescription);
                _db.AddInParameter(cmd, "@room_code", DbType.String, room.Code);
                _db.AddInParameter(cmd, "@room_type_id", DbType.Int32, room.RoomTypeId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, room.OfferingType);
                _db.AddInParameter(cmd, "@offering_id", DbType.Int32, room.OfferingId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, room.Level);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                _db.ExecuteNonQuery(cmd);

                // The output value is only available after ExecuteNonQuery has run. This read must
                // therefore stay after the execute call and inside the using block, while the
                // command still exists.
                int result = Convert.ToInt32(_db.GetParameterValue(cmd, ROOM_OUT_PARAM));
                return result;
            }
        }

        // Deletes a room and returns 0 on completion; only RoomId is taken from the IRoom.
        public int RoomDelete(int loggedInUser, IRoom room)
        {
            int returnValue;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pb_room_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@room_id", DbType.Int32, room.RoomId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(cmd);
                returnValue = 0;
            }
            return returnValue;
        }

        #endregion Venue --------------------------------------------------------------------------------

        #region Schedule Maker --------------------------------------------------------------------------------

        // Saves the section list for one course offering and duration, sent as XML. Nothing is
        // returned, so failures show only as exceptions.
        public void ScheduleMakerSectionSave(int durationId, int offeringId, string sectionList, int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedulemaker_course_sections_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@offering_id", DbType.Int32, offeringId);
                _db.AddInParameter(cmd, "@section_list", DbType.Xml, sectionList);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Records a schedule-maker job for one school year label, offering type, level and
        // duration, with masterUserId as the modifier.
        public void ScheduleMakerJobSave(string schoolYearlabel, int offeringTypeId, int levelNum, int durationId, int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedulemaker_job_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearlabel);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringTypeId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Loads the generated grid detail for an offering and duration as a DataSet filled by
        // ExecuteDataSet. Unlike the reader methods, the caller gets data it can use without
        // keeping a reader open.
        public DataSet ScheduleMakerFulfilledRequestByBlock(int offeringId, int durationId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedulemaker_generate_grid_detail"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@offering_id", DbType.Int32, offeringId);
                DataSet result = _db.ExecuteDataSet(cmd);
                return result;
            }
        }

        // Logs a view of the schedule-maker job; masterUserId is sent as @viewer_id, not as a
        // modifier.
        public void ScheduleMakerJobViewLogSave(int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedulemaker_job_view_log_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Writes one section's roster from membersXml through the roster save procedure.
        // @owner_xml is always sent as DBNull, so this path supplies members only.
        public void ScheduleMakerFulfilledRequestByBlockSave(int sectionId, int lastModifyUserId, string membersXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.manage_roster_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@member_xml", DbType.Xml, membersXml);
                _db.AddInParameter(cmd, "@owner_xml", DbType.Xml, DBNull.Value);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion Schedule Maker -----------------------------------------------------------------------------

        #region Duplicate Users --------------------------------------------------------------------------------

        // Returns a reader over the school's potential duplicate users; SchoolId is the only
        // input.
        public IDataReader DuplicateUsersGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.potential_duplicate_users_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                IDataReader rdr = _db.ExecuteReader(cmd);
                return rdr;
            }
        }

        // Reads the matches for one user, optionally narrowed to a duplicate group, and passes the
        // viewer id along.
        public IDataReader PotentialDuplicateUserDetailGet(int userId, int loggedInUserId, int? dupGroup)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.potential_dup_users_matched_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                // The cast to object gives both branches of the conditional a common type; without
                // it, int and DBNull would not combine. A null dupGroup becomes DBNull.Value,
                // while dupGroup = 5 sends 5.
                _db.AddInParameter(cmd, "@dup_group", DbType.Int32, dupGroup.HasValue ? dupGroup.Value : (object)DBNull.Value);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, loggedInUserId);
                IDataReader rdr = _db.ExecuteReader(cmd);
                return rdr;
            }
        }

        // Sends a pair of user ids with the acting user to the manage procedure. The action taken
        // on the pair is decided inside the procedure; this method only forwards the ids.
        public void DuplicateUserManage(int lastModifyUserId, int userId1, int userId2)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.potential_dup_users_manage_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id1", DbType.Int32, userId1);
                _db.AddInParameter(cmd, "@user_id2", DbType.Int32, userId2);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion Duplicate Users -----------------------------------------------------------------------------

        #region Logging  ---------------------------------------------------------------------------------------

        // Returns a reader over the school's log definitions; SchoolId is the only input.
        public IDataReader SchoolLogsGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_school_log_def_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                IDataReader rdr = _db.ExecuteReader(cmd);
                return rdr;
            }
        }

        /// <summary>
        /// Add a new log record
        /// </summary>
        public int OnMessageLogSave(quateBex.nBusObjInterfaces.nLog.IOnMessageLog onMessageLog)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.om_audit_log_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // AuditItemId is sent as @pk, and Description and AdditionalInfo go to the object
                // name and object info parameters.
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, onMessageLog.SiteId);
                _db.AddInParameter(cmd, "@pk", DbType.Int32, onMessageLog.AuditItemId);
                _db.AddInParameter(cmd, "@object_name", DbType.String, onMessageLog.Description);
                _db.AddInParameter(cmd, "@object_info", DbType.String, onMessageLog.AdditionalInfo);                
                _db.AddInParameter(cmd, "@om_audit_object_type_id", DbType.Int32, onMessageLog.AuditTypeId);
                _db.AddInParameter(cmd, "@om_audit_action_id", DbType.Int32, onMessageLog.AuditActionId);
                _db.AddInParameter(cmd, "@log_user_id", DbType.Int32, onMessageLog.UserId);
                _db.ExecuteNonQuery(cmd);
            }
            
            // Always 0 once the insert call returns; no record id is read back.
            return 0;
        }


        // Builds a filtered audit-log query. School and site are always sent, while each optional
        // filter is added only when it carries a value. An absent filter therefore reaches the
        // procedure as a missing parameter rather than as an empty or null one.
        public IDataReader OnMessageLogList(int siteId, string filter, DateTime? startDate, DateTime? endDate, string typeList, string actionList)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.om_audit_log_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);

                // filter, typeList and actionList must not be null, because .Length is read
                // directly; an empty string means no filter. For example, filter "" with startDate
                // null and endDate set adds only @school_id, @site_id and @end_date, plus any
                // non-empty lists.
                if (filter.Length > 0)
                {
                    _db.AddInParameter(cmd, "@filter", DbType.String, filter);
                }

                if (typeList.Length > 0)
                {
                    _db.AddInParameter(cmd, "@type_list", DbType.String, typeList);
                }

                if (actionList.Length > 0)
                {
                    _db.AddInParameter(cmd, "@action_list", DbType.String, actionList);
                }

                // Each date is added only when its nullable has a value, so either end of the
                // range can be left open on its own.
                if (startDate.HasValue)
                {
                    _db.AddInParameter(cmd, "@start_date", DbType.DateTime, startDate.Value);
                }

                if (endDate.HasValue)
                {
                    _db.AddInParameter(cmd, "@end_date", DbType.DateTime, endDate.Value);
                }

                // The reader leaves the using block while the command is disposed; the caller
                // reads and closes it.
                IDataReader rdr = _db.ExecuteReader(cmd);
                return rdr;
            }
        }

        // Reads pending changes for one audited object, identified by pk together with its object
        // type id.
        public IDataReader onMessagePendingList(int pk, int type)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.om_audit_get_pending_changes"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
                _db.AddInParameter(cmd, "@object_type_id", DbType.Int32, type);
                IDataReader rdr = _db.ExecuteReader(cmd);
                return rdr;
            }
        }
        #endregion Logging -----------------------------------------------------------------------------

        #region Setup IntegrationTest --------------------------------------------------------------------------------

        // Runs the pool procedure and returns its scalar result, converted through
        // cNull.CheckNullInteger. No parameters are sent, so the call does not depend on SchoolId.
        public int ReserveTestDataBase()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("what_test_instance"))
            {
                return cNull.CheckNullInteger(_db.ExecuteScalar(cmd));
            }
        }

        // Passes testdbid to the drop procedure as @poolnum; no school scoping is applied here
        // either.
        public void ReleaseTestDataBase( int testdbid )
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.drop_testing_instance"))
            {
                _db.AddInParameter(cmd, "@poolnum", DbType.Int32, testdbid);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion Setup IntegrationTest --------------------------------------------------------------------

        #region ScheduleSet --------------------------------------------------------------------------------

        // Returns a reader over schedule sets for one school year label, offering type and level.
        public IDataReader ScheduleSetList(string schoolYearLabel, int offeringType, int levelNum)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_sets_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                IDataReader rdr = _db.ExecuteReader(cmd);
                return rdr;
            }
        }
        
        // Deletes a schedule set by ScheduleSetId, sent as @schedule_set, and returns 0 when the
        // call completes; errors surface as exceptions.
        public int ScheduleSetDelete(int loggedInUser, IScheduleSet set)
        {
            int returnValue;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_set_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@schedule_set", DbType.Int32, set.ScheduleSetId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                
                _db.ExecuteNonQuery(cmd);
                returnValue = 0;
            }
            return returnValue;
        }

        #endregion ScheduleSet -----------------------------------------------------------------------------

    }
}
