/*
 * Builds and hands out cSqlDataProvider instances, each tied to one school id and to the database
 * holding that school, and runs the stored procedures for profile publishing, role-to-role access,
 * admin checks, user details and user searches on that database. Instance(int) picks one of three
 * routes by configuration: a per-school cache when school_config_ind is "1", a school-map key
 * cache when SchoolMap.UseSchoolMap() holds, or else two shared providers built through
 * cDatabaseFactory with no location. GetDBConnectionByLoc caches connections by location, so
 * schools that resolve to the same location share one cConnection but still get separate
 * providers. Every procedure method reads SchoolId for @school_id, so a provider's school id
 * decides which school's rows each call touches. Methods that return IDataReader pass an open
 * reader to the caller, who must close it.
 */
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using clEnum;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using clConn.nConn;
using System.Collections.Concurrent;

namespace quateBex
{
    /// <summary>
    /// data provider code, this object is methods to pass data from the DAL layer to SQL server
    /// </summary>
    [ExcludeFromCodeCoverage]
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
        // Shared provider returned by Instance() and, when neither the school config nor the
        // school map is in use, by Instance(int) for every id other than 0 and 999;
        // ResetNoSchoolIDSDP clears it so the next call rebuilds it.
        protected static cSqlDataProvider _NoSchoolIDSDP;
        // Shared provider for school ids 999 and 0 on the non-config, non-map route of
        // Instance(int); it is built once and nothing in this code clears it.
        protected static cSqlDataProvider _999SchoolIDSDP;
        // Copied from the cConnection; only the (int, cConnection) constructor sets it, so
        // providers from the other constructors leave it null.
        private readonly string _dbName;
        // Stays 0 for providers built by the location or parameterless constructors, and every
        // procedure below then sends 0 as @school_id.
        private readonly int _schoolId;
        private static Func<cEnum.OfferingTypeEnum, int> v;

        public override int SchoolId { get { return _schoolId; } }
        // ConfigName and DbName both return _dbName; neither has a value of its own.
        public string ConfigName { get { return _dbName; } }
        public string DbName { get { return _dbName; } }


        // Used by the school-config and school-map routes of Instance(int); it copies the
        // connection's name and both database handles, so two providers built from one cached
        // cConnection take their handles from the same object.
        private cSqlDataProvider(int schoolId, cConnection connection)
        {
            _schoolId = schoolId;
            _dbName = connection.dbName;
            _db = connection.DB;
            _dbReadOnly = connection.DBReadOnly;
        }

        // Backs Instance(string loc): it builds its own cConnection instead of going through
        // GetDBConnectionByLoc, and sets neither _schoolId nor _dbName.
        private cSqlDataProvider(string loc)
        {
            cConnection connection = new cConnection(loc);

            _db = connection.DB;
            _dbReadOnly = connection.DBReadOnly;
        }

        // Backs Instance() and points both the read-write and read-only handles at the one
        // database that cDatabaseFactory creates.
        private cSqlDataProvider()
        {
            // setup Enterprise Library Database Object
            cDatabaseFactory.SetDatabaseProviderFactory(new DatabaseProviderFactory(), false);
            // The provider factory is set on the line before, so CreateDatabase has a factory to
            // build from.
            _db = cDatabaseFactory.CreateDatabase();
            // There is no separate read-only connection on this path, so read-only work goes to
            // the same database as writes.
            _dbReadOnly = _db;
        }

        // Same setup as the parameterless constructor, but it keeps the school id, so procedures
        // send that id while still running against the factory's default database.
        private cSqlDataProvider(int schoolId)
        {
            // setup Enterprise Library Database Object
            cDatabaseFactory.SetDatabaseProviderFactory(new DatabaseProviderFactory(), false);
            _schoolId = schoolId;
            _db = cDatabaseFactory.CreateDatabase();
            _dbReadOnly = _db;
        }
        
        // Chooses the provider for a school id from configuration, checked in this order: the
        // school_config_ind app setting, then the school map, then the two shared providers. Only
        // the first two routes look up a database by school; the last one always uses the
        // factory's default database and differs only in which shared instance it returns.
        public static cSqlDataProvider Instance(int SchoolID)
        {
            // build a data connection based on school ID
            if (ConfigurationManager.AppSettings["school_config_ind"] == "1")
            {
                // This cache is keyed by school id: a hit returns the same provider every time, so
                // the database lookup for a cached id runs only once.
                if (_schoolIdToSqlDataProvider.ContainsKey(SchoolID))
                {
                    return _schoolIdToSqlDataProvider[SchoolID];
                }

                // On a miss the school id is turned into a database location, and the connection
                // comes from the location cache, so schools that resolve to the same location
                // reuse one cConnection.
                string loc = GetDbForSchoolId(SchoolID);

                cConnection connection = GetDBConnectionByLoc(loc);
                cSqlDataProvider sdp = new cSqlDataProvider(SchoolID, connection);
                // TryAdd leaves an existing entry in place, so if another call cached this id
                // first, this call still returns its own new provider while the cache keeps the
                // earlier one.
                _schoolIdToSqlDataProvider.TryAdd(SchoolID, sdp);

                return sdp;
            }
            else if (SchoolMap.UseSchoolMap())
            {
                // On this route the map key, not the school id, is the cache key; an empty key
                // means nothing is looked up or stored, so every call with an empty key builds a
                // fresh provider.
                var key = GetKeyForSchoolMap();

                if (!string.IsNullOrEmpty(key) && _schoolMapKeySqlDataProviders.ContainsKey(key))
                {
                    return _schoolMapKeySqlDataProviders[key];
                }

                SchoolMap map = GetCurrentSchoolMap();

                // A map that carries a connection string takes precedence: the connection and
                // provider are both built from map.SchoolId, so the SchoolID argument plays no
                // part on this branch and the location cache is bypassed.
                if (!string.IsNullOrEmpty(map.ConnectionString))
                {
                    var connection = new cConnection(map.SchoolId);
                    var sdp = new cSqlDataProvider(map.SchoolId, connection);

                    if (!string.IsNullOrEmpty(key))
                    {
                        _schoolMapKeySqlDataProviders.TryAdd(key, sdp);
                    }

                    return sdp;
                }

                // If the map has no connection string, the passed SchoolID goes through the
                // map-based location lookup, and its connection comes from the location cache.
                string loc = GetDbForSchoolIdByMap(SchoolID);

                var cNew = GetDBConnectionByLoc(loc);
                var s = new cSqlDataProvider(SchoolID, cNew);

                if (!string.IsNullOrEmpty(key))
                {
                    _schoolMapKeySqlDataProviders.TryAdd(key, s);
                }

                return s;
            }
            else
            {
                // With neither config nor map in use, ids 999 and 0 share one provider and all
                // other ids share another; the 999/0 one is created the first time it is
                // requested, and the other is rebuilt whenever a different id is requested.
                if (SchoolID == 999 || SchoolID == 0)
                {
                    if (_999SchoolIDSDP == null)
                    {
                        // The id passed on the call that creates this provider becomes its
                        // SchoolId; for example, calling Instance(0) and then Instance(999)
                        // returns a provider whose SchoolId is 0 both times.
                        _999SchoolIDSDP = new cSqlDataProvider(SchoolID);
                    }
                    return _999SchoolIDSDP;

                }
                else
                {
                    if (_NoSchoolIDSDP == null || _NoSchoolIDSDP.SchoolId != SchoolID)
                    {
                        // Instance() returns this same field, so calling Instance(12) before
                        // Instance() leaves SchoolId 12 for both.
                        _NoSchoolIDSDP = new cSqlDataProvider(SchoolID);
                    }
                    return _NoSchoolIDSDP;

                }
            }
        }

        // Returns the shared no-school provider, and creates it with the parameterless constructor
        // only if Instance(int) has not already filled the same field.
        public static cSqlDataProvider Instance()
        {
            if (_NoSchoolIDSDP == null)
            {
                _NoSchoolIDSDP = new cSqlDataProvider();
            }

            return _NoSchoolIDSDP;
        }

        // Drops the shared no-school provider so the next Instance() or non-999 Instance(int) call
        // builds a new one; the 999/0 provider and all cache entries stay as they are.
        public static void ResetNoSchoolIDSDP()
        {
            _NoSchoolIDSDP = null;
        }
        // Resolves a school id to the location string that GetDBConnectionByLoc uses as its cache
        // key.
        private static string GetDbForSchoolId(int schoolId)
        {
            return cConnection.GetDbForSchoolId(schoolId);
        }

        // Map-based counterpart, used only when the school map is on and the current map has no
        // connection string.
        private static string GetDbForSchoolIdByMap(int schoolId)
        {
            return cConnection.GetDbForSchoolIdByMap(schoolId);
        }

        // Identifies the current school map in _schoolMapKeySqlDataProviders; Instance(int) treats
        // an empty result as not cacheable.
        private static string GetKeyForSchoolMap()
        {
            return SchoolMap.GetSchoolMapKey();
        }

        // Read after a miss in the key cache; its ConnectionString and SchoolId decide which
        // branch Instance(int) takes.
        private static SchoolMap GetCurrentSchoolMap()
        {
            return SchoolMap.CurrentSchoolMap();
        }

        // Turns a school name into the id that Instance(string, bool) passes on to Instance(int).
        private static int GetIdForSchoolName(string schoolName)
        {
            return cConnection.GetIdForSchoolName(schoolName);
        }

        // Looks up the id by name and then follows the same routing as Instance(int); the bool is
        // never read and only sets this overload apart from Instance(string loc).
        public static cSqlDataProvider Instance(string schoolName, bool notused)
        {
            return Instance(GetIdForSchoolName(schoolName));
        }

        // Caches one provider per location string; these providers have SchoolId 0 and a null
        // DbName because the location constructor sets neither.
        public static cSqlDataProvider Instance(string loc)
        {
            if (_DBLocSqlDataProvider.ContainsKey(loc))
            {
                return _DBLocSqlDataProvider[loc];
            }

            cSqlDataProvider sdp = new cSqlDataProvider(loc);
            _DBLocSqlDataProvider.TryAdd(loc, sdp);

            return sdp;
        }

        // Returns the cached cConnection for a location and creates and caches it on first use.
        // loc must not be null, because loc.ToString() runs before any lookup; on a string,
        // ToString returns the same text, so the lookup key and the TryAdd key match.
        public static cConnection GetDBConnectionByLoc(string loc)
        {
            cConnection connection;
            if (_dbNameToConnection.ContainsKey(loc.ToString()))
            {
                connection = _dbNameToConnection[loc.ToString()];
            }
            else
            {
                connection = new cConnection(loc);
                // If another call stored this location first, TryAdd keeps that entry and this
                // call returns the connection it just created.
                _dbNameToConnection.TryAdd(loc, connection);

            }

            return connection;
        }
        
        // Exposes the read-write handle that every procedure method below runs on; none of them
        // uses the read-only handle.
        public cDatabase Database
        {
            get { return _db; }
        }

        #region Profile and Permissions
        // The only method in this region that returns a DataSet: ExecuteDataSet reads all results
        // before it returns, so, unlike the reader methods, nothing stays open for the caller.
        public DataSet ProfilePublishFieldListGet(int profPubMask)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_pub_prof_fields_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@prof_pub_mask", DbType.Int32, profPubMask);
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Reads the default publish masks for one pair of roles; roleID goes to @role_id and
        // otherRoleID to @other_role_id, the same order ProfilePublishDefaultMasksSave uses, and
        // the caller must close the returned reader.
        public IDataReader ProfilePublishDefaultMasksGet(int roleID, int otherRoleID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_default_pub_fields_display"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@role_id", DbType.Int32, roleID);
                _db.AddInParameter(dbCommand, "@other_role_id", DbType.Int32, otherRoleID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Writes the default publish masks for the role pair that ProfilePublishDefaultMasksGet
        // reads; action is passed through as an int for the procedure to interpret, and lastModify
        // is recorded as @last_modify_user_id.
        public void ProfilePublishDefaultMasksSave(int roleID, int otherRoleID, int userID, string publishFields, int action, int lastModify)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_default_pub_fields_update"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@role_id", DbType.Int32, roleID);
                _db.AddInParameter(dbCommand, "@other_role_id", DbType.Int32, otherRoleID);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);
                // This is sent as an XML-typed parameter, so publishFields must hold well-formed
                // XML text.
                _db.AddInParameter(dbCommand, "@publish_fields", DbType.Xml, publishFields);
                _db.AddInParameter(dbCommand, "@action", DbType.Int32, action);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModify);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads the profile field settings for one role in this school; ProfileFieldMasksSave
        // writes the same role's settings.
        public IDataReader ProfileFieldMasksGet(int roleID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_role_school_profilesettings_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@role_id", DbType.Int32, roleID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves a role's profile field settings; profileFields is sent as XML, while email and
        // region_ddlb go through cNull.GetNull before they become string parameters.
        public void ProfileFieldMasksSave(int roleID, string profileFields, string email, string region_ddlb, int lastModify)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_role_school_profilesettings_update"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@role_id", DbType.Int32, roleID);
                _db.AddInParameter(dbCommand, "@profile_fields", DbType.Xml, profileFields);
                _db.AddInParameter(dbCommand, "@email", DbType.String, cNull.GetNull(email));
                _db.AddInParameter(dbCommand, "@region_ddlb", DbType.String, cNull.GetNull(region_ddlb));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModify);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // roleID goes to @role_id1 and role2ID to @role_id2, in parameter-list order.
        public IDataReader ProfileRelationshipMasksGet(int roleID, int role2ID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_role_rel_settings"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@role_id1", DbType.Int32, roleID);
                _db.AddInParameter(dbCommand, "@role_id2", DbType.Int32, role2ID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // The role ids are swapped relative to the parameter list: otherRoleID is sent as
        // @role_id1 and roleID as @role_id2. For example, Save(5, 7, ...) sends @role_id1 = 7 and
        // @role_id2 = 5, the same pair that ProfileRelationshipMasksGet(7, 5) sends.
        public void ProfileRelationshipMasksSave(int roleID, int otherRoleID, string profileFields, int restrictAll, int lastModify)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_role_to_role_access_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@role_id1", DbType.Int32, otherRoleID);
                _db.AddInParameter(dbCommand, "@role_id2", DbType.Int32, roleID);
                _db.AddInParameter(dbCommand, "@profile_fields", DbType.Xml, profileFields);
                _db.AddInParameter(dbCommand, "@restrict_all", DbType.Int32, restrictAll);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModify);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Uses the same swapped order as ProfileRelationshipMasksSave, so Remove(5, 7, ...) sends
        // the same pair that Save(5, 7, ...) wrote.
        public void ProfileRelationshipMasksRemove(int roleID, int otherRoleID, int lastModify)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_role_to_role_access_remove"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@role_id1", DbType.Int32, otherRoleID);
                _db.AddInParameter(dbCommand, "@role_id2", DbType.Int32, roleID);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModify);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Turns the procedure's single scalar into a bool with Convert.ToBoolean: 1 or true gives
        // true, 0 gives false, a null result gives false, and a DBNull value throws
        // InvalidCastException.
        public bool UserIsAdmin(int userID, int taskID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_role_admin_status"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbCommand, "@task_id", DbType.Int32, taskID);
                return Convert.ToBoolean(_db.ExecuteScalar(dbCommand));
            }
        }

        // Same scalar-to-bool conversion as UserIsAdmin, but only the school and user are sent,
        // with no task id.
        public bool UserIsAdminInCategory(int userID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_role_category_admin_check"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);
                return Convert.ToBoolean(_db.ExecuteScalar(dbCommand));
            }
        }

        // ProfileUserFields and the three PublishedUserFields variants send the same three
        // parameters and differ only in the procedure they call, so a change to their inputs has
        // to be made in all four.
        public IDataReader ProfileUserFields(int userID, int showID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_profile_fields"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbCommand, "@show_id", DbType.Int32, showID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader PublishedUserFields(int userID, int showID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_publish_fields"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbCommand, "@show_id", DbType.Int32, showID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader PublishedUserFieldsMentor(int userID, int showID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_publish_fields_mentor"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbCommand, "@show_id", DbType.Int32, showID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader PublishedUserFieldsMentee(int userID, int showID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_user_publish_fields_mentee"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbCommand, "@show_id", DbType.Int32, showID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Sends @user_id before @school_id; the parameters are named, so their order does not
        // change how the procedure binds them.
        public IDataReader UserProfileFields(int userID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_publish_editfields"))
            {
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Takes a role id where the other publish readers take a show id.
        public IDataReader PublishedUserRoleFields(int userID, int roleID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_publish_fields"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbCommand, "@role_id", DbType.Int32, roleID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // userID and the nullable viewerID both pass through cNull.GetNull and hostID is sent as a
        // string; viewerID's type allows a caller to leave it null.
        public IDataReader UserDetail(int userID, string hostID, int? viewerID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_user_detail"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(userID));
                _db.AddInParameter(dbCommand, "@host_id", DbType.String, cNull.GetNull(hostID));
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, cNull.GetNull(viewerID));
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Runs the same user-detail procedure, but with the school id fixed at 999 instead of this
        // provider's SchoolId and an explicit DBNull host id, and no @viewer_id is added. It still
        // runs on this provider's database, not on the shared 999 provider.
        public IDataReader WhUserDetail(int userID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_user_detail"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, 999);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(userID));
                _db.AddInParameter(dbCommand, "@host_id", DbType.String, System.DBNull.Value);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads this school's directory settings; it takes no user or search input.
        public IDataReader UserDirectorySettingsView()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_settings_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Every text filter goes through cNull.GetNull, while startUser, endUser and usePublish
        // are sent as they are. gradYear and endGradYear go as strings to @search_gradyear and
        // @search_gradyear2, and roleId is a string rather than an int.
        public IDataReader UserGetDirectory(int loggedInUserId,
                                            string roleId,
                                            string LastName,
                                            string FirstName,
                                            string email,
                                            string maidenname,
                                            string gradYear,
                                            string endGradYear,
                                            int startUser,
                                            int endUser,
                                            bool usePublish)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_directory_search"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@use_publish", DbType.Boolean, usePublish);
                _db.AddInParameter(dbCommand, "@search_roleid", DbType.String, cNull.GetNull(roleId));
                _db.AddInParameter(dbCommand, "@search_lastname", DbType.String, cNull.GetNull(LastName));
                _db.AddInParameter(dbCommand, "@search_firstname", DbType.String, cNull.GetNull(FirstName));
                _db.AddInParameter(dbCommand, "@search_email", DbType.String, cNull.GetNull(email));
                _db.AddInParameter(dbCommand, "@search_maiden", DbType.String, cNull.GetNull(maidenname));
                _db.AddInParameter(dbCommand, "@search_gradyear", DbType.String, cNull.GetNull(gradYear));
                _db.AddInParameter(dbCommand, "@search_gradyear2", DbType.String, cNull.GetNull(endGradYear));
                _db.AddInParameter(dbCommand, "@start_user", DbType.Int32, startUser);
                _db.AddInParameter(dbCommand, "@end_user", DbType.Int32, endUser);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // searchField, searchValue and roleId go directly to @search, @search_val and @search_role
        // without passing through cNull.GetNull, unlike the directory search.
        public IDataReader UserSearch(string searchField, string searchValue, string roleId, int excludeUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_search_mini"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@search", DbType.String, searchField);
                _db.AddInParameter(dbCommand, "@search_val", DbType.String, searchValue);
                _db.AddInParameter(dbCommand, "@search_role", DbType.String, roleId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, excludeUserId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Sends the raw search text, SearchType as an int selector and SearchRoles as a string of
        // role ids; GradYear is always sent as an int, so this call has no null option for it.
        public IDataReader UserGetByRole(string SearchValue, int SearchType, string SearchRoles, int GradYear)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.user_search_by_role"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@search_string", DbType.String, SearchValue);
                _db.AddInParameter(dbCommand, "@search_string_type", DbType.Int32, SearchType);
                _db.AddInParameter(dbCommand, "@role_id", DbType.String, SearchRoles);
                _db.AddInParameter(dbCommand, "@grad_year", DbType.Int32, GradYear);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // schoolYearLabel passes through cNull.GetNull, and currentEnrollment is sent as
        // @current_enrollment_only.
        public IDataReader UserGroupChildrenGet(int userId, string schoolYearLabel, bool currentEnrollment)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_groups_controlbar_children"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                _db.AddInParameter(dbCommand, "@current_enrollment_only", DbType.Boolean, currentEnrollment);
                return _db.ExecuteReader(dbCommand);
            }
        }


        // Sends the school id with the raw search value and search type, and returns the reader
        // for the caller to close.
        public IDataReader UserGetAllForRelationShipAdd(int loggedInUserId, string SearchValue, int SearchType)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.user_relationships_add_existing_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@search_value", DbType.String, SearchValue);
                _db.AddInParameter(dbCommand, "@search_type", DbType.Int32, SearchType);
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion
    }
}
