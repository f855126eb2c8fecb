/*
 * Chooses and caches a cSqlDataProvider for each school, then runs that school's stored procedures
 * through the provider's Enterprise Library Database. The static Instance overloads read
 * appSettings and pick one of four ways to key providers: by school id, by a school map key, by a
 * database location string, or into two shared singletons. GetDBConnectionByLoc adds a second
 * cache, so providers that point at the same location share one cConnection. Each instance fixes
 * its _db and school id when it is built, and almost every data method sends that id as
 * @school_id, so the instance a caller gets decides which school's rows are touched. Methods that
 * return an IDataReader hand the open reader to the caller, who must dispose it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clConn.nConn;

namespace quateBex
{
    public partial class cSqlDataProvider :
        nDalInterfaces.IDbDataProvider,
        nDalInterfaces.IDbDataProviderForAthletics,
        nDalInterfaces.IDbDataProviderForAuthorization,
        nDalInterfaces.IDbDataProviderForCalendar,
        nDalInterfaces.IDbDataProviderForAddress,
        nDalInterfaces.IDbDataProviderForEducation,
        nDalInterfaces.IDbDataProviderForEmergencyContact,
        nDalInterfaces.IDbDataProviderForMedia,
        nDalInterfaces.IDbDataProviderForOccupation,
        nDalInterfaces.IDbDataProviderForPhone,
        nDalInterfaces.IDbDataProviderForRelationship,
        nDalInterfaces.IDbDataProviderForRole,
        nDalInterfaces.IDbDataProviderForSchoolInfo,
        nDalInterfaces.IDbDataProviderForSecurity,
        nDalInterfaces.IDbDataProviderForUser,
        nDalInterfaces.IDbDataProviderForVendor,
        nDalInterfaces.IDbDataProviderForCM,
        nDalInterfaces.IDbDataProviderForCMPhoto,
        nDalInterfaces.IDbDataProviderForAudio,
        nDalInterfaces.IDbDataProviderForVideo,
        nDalInterfaces.IDbDataProviderForPoll,
        nDalInterfaces.IDbDataProviderForTrivia,
        nDalInterfaces.IDbDataProviderForListManager,
        nDalInterfaces.IDbDataProviderForPushpage,
        nDalInterfaces.IDbDataProviderForStyle,
        nDalInterfaces.IDbDataProviderForUserFiles,
        nDalInterfaces.IDbDataProviderForGroups,
        nDalInterfaces.IDbDataProviderForNotification,
        nDalInterfaces.IDbDataProviderForSearch,
        nDalInterfaces.IDbDataProviderForAssignment,
        nDalInterfaces.IDbDataProviderForPortal,
        nDalInterfaces.IDbDataProviderForPerformanceHistory,
        nDalInterfaces.IDbDataProviderForMessagePodium,
        nDalInterfaces.IDbDataProviderForMessage,
        nDalInterfaces.IDbDataProviderForText,
        nDalInterfaces.IDbDataProviderForNews,
        nDalInterfaces.IDbDataProviderForEvents,
        nDalInterfaces.IDbDataProviderForMobile,
        nDalInterfaces.IDbDataProviderForSchedule,
        nDalInterfaces.IDbDataProviderForAnnouncement,
        nDalInterfaces.IDbDataProviderForFormsCommerce,
        nDalInterfaces.IDbDataProviderForDirectory,
        nDalInterfaces.IDbDataProviderForAttendance,
        nDalInterfaces.IDbDataProviderForLink,
        nDalInterfaces.IDbDataProviderForDownload,
        nDalInterfaces.IDbDataProviderForImpersonate,
        nDalInterfaces.IDbDataProviderForWhConsole,
        nDalInterfaces.IDbDataProviderForP3Engine,
        nDalInterfaces.IDbDataProviderForGradeBook,
        nDalInterfaces.IDbDataProviderForReport,
        nDalInterfaces.IDbDataProviderForDV,
        nDalInterfaces.IDbDataProviderForAssignmentType,
        nDalInterfaces.IDbDataProviderForGrading,
        nDalInterfaces.IDbDataProviderForDataDirect,
        nDalInterfaces.IDbDataProviderForSyllabus,
        nDalInterfaces.IDbDataProviderForGradingRubric,
        nDalInterfaces.IDbDataProviderForExpectations,
        nDalInterfaces.IDbDataProviderForNewsComment,
        nDalInterfaces.IDbDataProviderForTopic,
        nDalInterfaces.IDbDataProviderForBroadcast,
        nDalInterfaces.IDbDataProviderForOfficialNote,
        nDalInterfaces.IDbDataProviderForWidget,
        nDalInterfaces.IDbDataProviderForPageEngine,
        nDalInterfaces.IDbDataProviderForDiscussion,
        nDalInterfaces.IDbDataProviderForAdmissions,
        nDalInterfaces.IDbDataProviderForRssReader,
        nDalInterfaces.IDbDataProviderForGuidedTour,
        nDalInterfaces.IDbDataProviderForOnlineSignup,
        nDalInterfaces.IDbDataProviderForOnlineApplication,
        nDalInterfaces.IDbDataProviderForList,
        nDalInterfaces.IDbDataProviderForFaq,
        nDalInterfaces.IDbDataProviderForOffer,
        nDalInterfaces.IDbDataProviderForContent,
        nDalInterfaces.IDbDataProviderForFormContentType,
        nDalInterfaces.IDbDataProviderForAffinity,
        nDalInterfaces.IDbDataProviderForAnnualFund,
        nDalInterfaces.IDbDataProviderForBusinessIndex,
        nDalInterfaces.IDbDataProviderForSchool,
        nDalInterfaces.IDbDataProviderForResourceBoard,
        nDalInterfaces.IDbDataProviderForEmergencyBulletin,
        nDalInterfaces.IDbDataProviderForPlayingField,
        nDalInterfaces.IDbDataProviderForMonitorTeam,
        nDalInterfaces.IDbDataProviderForEnrollment,
        nDalInterfaces.IDbDataProviderForIntermediateLM,
        nDalInterfaces.IDbDataProviderForLearningProfile,
        nDalInterfaces.IDbDataProviderForAssessnent,
        nDalInterfaces.IDbDataProviderForEnrollmentContract,
        nDalInterfaces.IDbDataProviderForAward,
        nDalInterfaces.IDbDataProviderForAdmissionsTest,
        nDalInterfaces.IDbDataProviderForScheduleMaker,
        nDalInterfaces.IDbDataProviderForDuplicateUsers,
        nDalInterfaces.IDbDataProviderForLogging,
        nDalInterfaces.IDbDataProviderForBulletinBoard,
        nDalInterfaces.IDbDataProviderForAppTester,
        nDalInterfaces.IDbDataProviderForAdmChecklist,
        nDalInterfaces.IDbDataProviderForInquiry,
        nDalInterfaces.IDbDataProviderForPeopleFinder,
        nDalInterfaces.IDbDataProviderForAssignmentCenter,
        nDalInterfaces.IDbDataProviderForGroupPageAccess,
        nDalInterfaces.IDbDataProviderForScoreboardSettings,
        nDalInterfaces.IDbDataProviderForTestScores,
        nDalInterfaces.IDbDataProviderForInterests,
        nDalInterfaces.IDbDataProviderForProspectChecklist,
        nDalInterfaces.IDbDataProviderPreferenceSetting,
        nDalInterfaces.IDbDataProviderForAdmProcessFile,
        nDalInterfaces.IDbDataProviderForEEConnect,
        nDalInterfaces.IDbDataProviderForAdmNeedsChecklist,
        nDalInterfaces.IDbDataProviderForVenue,
        nDalInterfaces.IDbDataProviderForSchoolForm,
        nDalInterfaces.IDbDataProviderForMedical,
        nDalInterfaces.IDbDataProviderForTransferSchool
    {
        // Shared fallback provider used when neither school_config_ind nor school_map_ind selects
        // a per-school instance and the id is neither 999 nor 0. Instance() returns the same
        // field, so its SchoolId is the last such id, or 0 when Instance() creates it.
        protected static cSqlDataProvider _NoSchoolIDSDP;
        // Fallback provider for ids 999 and 0, built by the first such call and keeping that
        // caller's id. Example: if Instance(0) runs first, a later Instance(999) gets the same
        // object and still sends 0 as @school_id.
        protected static cSqlDataProvider _999SchoolIDSDP;

        // Database that every command is built on and run against; each constructor sets it once.
        protected Database _db;
        // Only the (schoolId, cConnection) constructor sets this. Providers built from a location
        // string or from the configuration default leave it null, so ConfigName and DbName then
        // return null.
        private readonly string _dbName;
        // Sent as @school_id by the data methods. It stays 0 for providers made by Instance() or
        // by Instance(string loc), because their constructors never assign it.
        private readonly int _schoolId;

        // Fixed at construction; a cached provider keeps the id it was built with, even when a
        // later Instance call passes a different id.
        public int SchoolId
        {
            get { return _schoolId; }
        }

        // Returns the same value as DbName, since both read _dbName.
        public string ConfigName
        {
            get { return _dbName; }
        }

        public string DbName
        {
            get { return _dbName; }
        }

        // Used by the per-school and school-map paths. The database comes from a cConnection that
        // GetDBConnectionByLoc may share with other providers on the same location, while the id
        // stays private to this provider.
        private cSqlDataProvider(int schoolId, cConnection connection)
        {
            _schoolId = schoolId;
            _dbName = connection.dbName;
            _db = connection.DB;
        }

        // Builds its own cConnection directly rather than through the connection cache. It sets
        // neither the school id nor the database name.
        private cSqlDataProvider(string loc)
        {
            var connection = new cConnection(loc);
            _db = connection.DB;
        }

        // Passing false means setting the provider factory again does not throw if another
        // constructor already set it. CreateDatabase with no name then returns the default
        // database named in configuration.
        private cSqlDataProvider()
        {
            DatabaseFactory.SetDatabaseProviderFactory(new DatabaseProviderFactory(), false);
            _db = DatabaseFactory.CreateDatabase();
        }

        // Uses the same default configured database as the parameterless constructor, but records
        // the school id so that @school_id carries it.
        private cSqlDataProvider(int schoolId)
        {
            DatabaseFactory.SetDatabaseProviderFactory(new DatabaseProviderFactory(), false);
            _schoolId = schoolId;
            _db = DatabaseFactory.CreateDatabase();
        }

        /// <summary>
        /// This code here is meant to look up the correct DB settings for a school using its ID.
        /// </summary>
        /// <param name="SchoolID">The integer id of the school</param>
        /// <returns>customized SQL data provider for a given school id</returns>
        public static cSqlDataProvider Instance(int SchoolID)
        {
            // First mode: with school_config_ind set to "1", providers are cached by school id, so
            // each id resolves its database location once and reuses that provider afterwards. A
            // missing key reads as null, which does not equal "1", so the check falls through to
            // the next mode.
            if (ConfigurationManager.AppSettings["school_config_ind"] == "1")
            {
                if (_schoolIdToSqlDataProvider.ContainsKey(SchoolID))
                {
                    return _schoolIdToSqlDataProvider[SchoolID];
                }
                else
                {
                    // Resolves the school's database location, then reuses or creates the
                    // connection for it. Two schools that share a location share one cConnection
                    // but still get separate providers, each with its own id.
                    string dbLoc = GetDbForSchoolId(SchoolID);
                    cConnection connectionId = GetDBConnectionByLoc(dbLoc);
                    var sqldp = new cSqlDataProvider(SchoolID, connectionId);
                    // The membership check and this add are separate steps. If two calls miss at
                    // once, both build a provider and TryAdd keeps only the first, but each caller
                    // still returns the one it built.
                    _schoolIdToSqlDataProvider.TryAdd(SchoolID, sqldp);
                    return sqldp;
                }
            }
            else if (ConfigurationManager.AppSettings["school_map_ind"] == "1" && ConfigurationManager.AppSettings["schoolid"] == null)
            {
                // Second mode, taken only when school_map_ind is "1" and no schoolid setting
                // exists. The cache is keyed by the school map key, not by SchoolID, so a cached
                // provider is returned even when SchoolID differs from the id it was built with.
                string key = GetKeyForSchoolMap();
                if (!String.IsNullOrEmpty(key) && _schoolMapKeySqlDataProviders.ContainsKey(key))
                {
                    return _schoolMapKeySqlDataProviders[key];
                }
                else
                {
                    // On a cache miss the location comes from the map lookup for SchoolID rather
                    // than from GetDbForSchoolId.
                    string dbLoc = GetDbForSchoolIdByMap(SchoolID);
                    cConnection connectionId = GetDBConnectionByLoc(dbLoc);
                    var sqldp = new cSqlDataProvider(SchoolID, connectionId);
                    // A null or empty key means the new provider is not cached, so every call in
                    // that state builds a fresh provider. Its connection can still come from the
                    // shared connection cache.
                    if (!String.IsNullOrEmpty(key))
                    {
                        _schoolMapKeySqlDataProviders.TryAdd(key, sqldp);
                    }
                    return sqldp;
                }
            }
            else
            {
                // Third mode: no per-school lookup at all. Every id collapses into one of two
                // singletons that use the default configured database. Example: Instance(42)
                // followed by Instance(57) rebuilds _NoSchoolIDSDP, so the second has SchoolId 57.
                if (SchoolID == 999 || SchoolID == 0)
                {
                    if (_999SchoolIDSDP == null)
                        _999SchoolIDSDP = new cSqlDataProvider(SchoolID);
                    return _999SchoolIDSDP;
                }
                else
                {
                    // The provider is rebuilt whenever another id reaches this line.
                    if (_NoSchoolIDSDP == null || _NoSchoolIDSDP.SchoolId != SchoolID)
                        _NoSchoolIDSDP = new cSqlDataProvider(SchoolID);
                    return _NoSchoolIDSDP;
                }
            }
        }

        /// <summary>
        /// This method will return a SQL Data Provider that
        /// is not configured to a particular school.
        /// </summary>
        public static cSqlDataProvider Instance()
        {
            // Shares _NoSchoolIDSDP with the fallback path of Instance(int). If that path created
            // it first, the provider returned here carries that call's school id rather than 0.
            if (_NoSchoolIDSDP == null)
                _NoSchoolIDSDP = new cSqlDataProvider();
            return _NoSchoolIDSDP;
        }

        private static string GetDbForSchoolId(int schoolId)
        {
            return cConnection.GetDbForSchoolId(schoolId);
        }

        private static string GetDbForSchoolIdByMap(int schoolId)
        {
            return cConnection.GetDbForSchoolIdByMap(schoolId);
        }

        // Key for the school-map cache. Instance(int) treats a null or empty result as a signal
        // not to cache.
        private static string GetKeyForSchoolMap()
        {
            return SchoolMap.GetSchoolMapKey();
        }

        private static int GetIdForSchoolName(string schoolName)
        {
            return cConnection.GetIdForSchoolName(schoolName);
        }
        
        // The bool only gives this overload a signature distinct from Instance(string loc), since
        // both would otherwise take a single string. The name is turned into an id, which then
        // follows the same appSettings-driven choice as Instance(int).
        public static  cSqlDataProvider Instance(string schoolName, bool notused)
        {
            var schoolId = GetIdForSchoolName(schoolName);
            return cSqlDataProvider.Instance(schoolId);
        }

        // Caches by location string, separately from the school caches. A provider built here has
        // SchoolId 0 and DbName null, so school-scoped methods on it send 0 as @school_id.
        public static cSqlDataProvider Instance(string loc)
        {
            if (_DBLocSqlDataProvider.ContainsKey(loc))
            {
                return _DBLocSqlDataProvider[loc];
            }
            else
            {
                var sqldp = new cSqlDataProvider(loc);
                _DBLocSqlDataProvider.TryAdd(loc, sqldp);
                return sqldp;
            }
        }

        // Connection cache shared by both school-based modes, keyed by the exact location string.
        // A null loc throws NullReferenceException at loc.ToString(), since ToString on a string
        // returns the string itself.
        public static cConnection GetDBConnectionByLoc(string loc)
        {
            cConnection connection;
            if (_dbNameToConnection.ContainsKey(loc.ToString()))
            {       //if loc is in dictionary, assign it to connection
                connection = _dbNameToConnection[loc.ToString()];
            }
            else
            {       //else get connection using loc and add it to dictionary
                // If two calls miss together, both build a connection and TryAdd keeps only the
                // first. The second caller still returns the connection it built.
                connection = new cConnection(loc);
                _dbNameToConnection.TryAdd(loc, connection);
            }
            return connection;
        }

        // Unlike the reader methods, ExecuteDataSet buffers every result set in memory, so the
        // caller has no reader to close when the method returns.
        public DataSet ProfilePublishFieldListGet(int profPubMask)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.pd_pub_prof_fields_get"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@prof_pub_mask", DbType.Int32, profPubMask);

                return _db.ExecuteDataSet(dbComm);
            }
        }

        // The reader stays open after the using block disposes the command. The caller must close
        // it to release the underlying connection, and the same holds for every IDataReader method
        // below.
        public IDataReader ProfilePublishDefaultMasksGet(int roleID, int otherRoleID)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.app_user_default_pub_fields_display"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@role_id", DbType.Int32, roleID);
                _db.AddInParameter(dbComm, "@other_role_id", DbType.Int32, otherRoleID);

                return _db.ExecuteReader(dbComm);
            }
        }

        // publishFields is sent typed as DbType.Xml. action and lastModify pass through unchanged,
        // and what each action value means is left to the procedure.
        public void ProfilePublishDefaultMasksSave(int roleID, int otherRoleID, int userID, string publishFields, int action, int lastModify)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.app_user_default_pub_fields_update"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@role_id", DbType.Int32, roleID);
                _db.AddInParameter(dbComm, "@other_role_id", DbType.Int32, otherRoleID);
                _db.AddInParameter(dbComm, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbComm, "@publish_fields", DbType.Xml, publishFields);
                _db.AddInParameter(dbComm, "@action", DbType.Int32, action);
                _db.AddInParameter(dbComm, "@last_modify_user_id", DbType.Int32, lastModify);

                _db.ExecuteNonQuery(dbComm);
            }
        }

        // Reads the per-role profile settings that ProfileFieldMasksSave writes for this
        // provider's school.
        public IDataReader ProfileFieldMasksGet(int roleID)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.app_role_school_profilesettings_view"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@role_id", DbType.Int32, roleID);

                return _db.ExecuteReader(dbComm);
            }
        }

        // email and region_ddlb go through cNull.GetNull, while profileFields is sent as given
        // with type DbType.Xml.
        public void ProfileFieldMasksSave(int roleID, string profileFields, string email,string region_ddlb, int lastModify)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.app_role_school_profilesettings_update"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@role_id", DbType.Int32, roleID);
                _db.AddInParameter(dbComm, "@profile_fields", DbType.Xml, profileFields);
                _db.AddInParameter(dbComm, "@email", DbType.String, cNull.GetNull(email));
                _db.AddInParameter(dbComm, "@region_ddlb", DbType.String, cNull.GetNull(region_ddlb));

                _db.AddInParameter(dbComm, "@last_modify_user_id", DbType.Int32, lastModify);

                _db.ExecuteNonQuery(dbComm);
            }
        }

        // Here roleID goes to @role_id1 and role2ID to @role_id2, in the order the names suggest.
        // ProfileRelationshipMasksSave fills the same two parameters in crossed order, so match
        // arguments carefully when pairing a read with a save.
        public IDataReader ProfileRelationshipMasksGet(int roleID, int role2ID)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.app_role_rel_settings"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@role_id1", DbType.Int32, roleID);
                _db.AddInParameter(dbComm, "@role_id2", DbType.Int32, role2ID);

                return _db.ExecuteReader(dbComm);
            }
        }

        public void ProfileRelationshipMasksSave(int roleID, int otherRoleID, string profileFields, int restrictAll, int lastModify)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.app_role_to_role_access_save"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                // otherRoleID goes to @role_id1 and roleID to @role_id2, the reverse of the
                // parameter order. ProfileRelationshipMasksRemove maps them the same way, so a
                // save and a remove called with the same arguments name the same role pair.
                _db.AddInParameter(dbComm, "@role_id1", DbType.Int32, otherRoleID);
                _db.AddInParameter(dbComm, "@role_id2", DbType.Int32, roleID);
                _db.AddInParameter(dbComm, "@profile_fields", DbType.Xml, profileFields);
                _db.AddInParameter(dbComm, "@restrict_all", DbType.Int32, restrictAll);

                _db.AddInParameter(dbComm, "@last_modify_user_id", DbType.Int32, lastModify);

                _db.ExecuteNonQuery(dbComm);
            }
        }

        public void ProfileRelationshipMasksRemove(int roleID, int otherRoleID, int lastModify)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.app_role_to_role_access_remove"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                // Uses the same crossed mapping as ProfileRelationshipMasksSave.
                _db.AddInParameter(dbComm, "@role_id1", DbType.Int32, otherRoleID);
                _db.AddInParameter(dbComm, "@role_id2", DbType.Int32, roleID);
                _db.AddInParameter(dbComm, "@last_modify_user_id", DbType.Int32, lastModify);

                _db.ExecuteNonQuery(dbComm);
            }
        }

        // Convert.ToBoolean turns a numeric scalar of 0 into false and any other number into true,
        // so 1 gives true. A null result, when no row comes back, gives false, while a DBNull
        // value throws InvalidCastException.
        public bool UserIsAdmin(int userID, int taskID)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.app_role_admin_status"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbComm, "@task_id", DbType.Int32, taskID);

                return Convert.ToBoolean(_db.ExecuteScalar(dbComm));
            }
        }

        // Converts the scalar to bool the same way as UserIsAdmin, but sends no task id, only the
        // school and the user.
        public bool UserIsAdminInCategory(int userID)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.app_role_category_admin_check"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@user_id", DbType.Int32, userID);

                return Convert.ToBoolean(_db.ExecuteScalar(dbComm));
            }
        }

        // showID passes straight through. The published, mentor and mentee variants below call
        // separate procedures with the same three parameters.
        public IDataReader ProfileUserFields(int userID, int showID)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.app_user_profile_fields"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbComm, "@show_id", DbType.Int32, showID);

                return _db.ExecuteReader(dbComm);
            }
        }

        public IDataReader PublishedUserFields(int userID, int showID)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.app_user_publish_fields"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbComm, "@show_id", DbType.Int32, showID);

                return _db.ExecuteReader(dbComm);
            }
        }

        public IDataReader PublishedUserFieldsMentor(int userID, int showID)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.app_user_publish_fields_mentor"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbComm, "@show_id", DbType.Int32, showID);

                return _db.ExecuteReader(dbComm);
            }
        }

        public IDataReader PublishedUserFieldsMentee(int userID, int showID)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.app_user_publish_fields_mentee"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbComm, "@show_id", DbType.Int32, showID);

                return _db.ExecuteReader(dbComm);
            }
        }

        // Parameters are added in a different order from the neighbouring methods. Stored
        // procedure parameters on SQL Server bind by name, so the order does not matter.
        public IDataReader UserProfileFields(int userID)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.pd_publish_editfields"))
            {
                _db.AddInParameter(dbComm, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);

                return _db.ExecuteReader(dbComm);
            }
        }

        public IDataReader PublishedUserRoleFields(int userID, int roleID)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.pd_publish_fields"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbComm, "@role_id", DbType.Int32, roleID);

                return _db.ExecuteReader(dbComm);
            }
        }

        // userID is a plain int wrapped in cNull.GetNull, while viewerID is nullable. Callers can
        // leave out hostID and viewerID.
        public IDataReader UserDetail(int userID, string hostID, int? viewerID)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.ws_user_detail"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@user_id", DbType.Int32, cNull.GetNull(userID));
                _db.AddInParameter(dbComm, "@host_id", DbType.String, cNull.GetNull(hostID));
                _db.AddInParameter(dbComm, "@viewer_id", DbType.Int32, cNull.GetNull(viewerID));

                return _db.ExecuteReader(dbComm);
            }
        }

        // Ignores this provider's SchoolId and always sends 999. It also passes DBNull for
        // @host_id and adds no @viewer_id parameter at all.
        public IDataReader WhUserDetail(int userID)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.ws_user_detail"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, 999);
                _db.AddInParameter(dbComm, "@user_id", DbType.Int32, cNull.GetNull(userID));
                _db.AddInParameter(dbComm, "@host_id", DbType.String, DBNull.Value);

                return _db.ExecuteReader(dbComm);
            }
        }

        // Takes only the school id, so the result depends only on which provider instance the
        // caller obtained.
        public IDataReader UserDirectorySettingsView()
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.pd_directory_settings_view"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);

                return _db.ExecuteReader(dbComm);
            }
        }

        // The seven search strings go through cNull.GetNull, while the user id, the startUser and
        // endUser bounds and usePublish are sent as given. A grad-year range travels as two
        // strings, not integers.
        public IDataReader UserGetDirectory(int loggedInUserId, string roleId, string LastName, string FirstName, string email, string maidenname, string gradYear, string endGradYear, int startUser, int endUser, bool usePublish)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.pd_directory_search"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbComm, "@use_publish", DbType.Boolean, usePublish);

                _db.AddInParameter(dbComm, "@search_roleid", DbType.String, cNull.GetNull(roleId));
                _db.AddInParameter(dbComm, "@search_lastname", DbType.String, cNull.GetNull(LastName));
                _db.AddInParameter(dbComm, "@search_firstname", DbType.String, cNull.GetNull(FirstName));
                _db.AddInParameter(dbComm, "@search_email", DbType.String, cNull.GetNull(email));
                _db.AddInParameter(dbComm, "@search_maiden", DbType.String, cNull.GetNull(maidenname));
                _db.AddInParameter(dbComm, "@search_gradyear", DbType.String, cNull.GetNull(gradYear));
                _db.AddInParameter(dbComm, "@search_gradyear2", DbType.String, cNull.GetNull(endGradYear));

                _db.AddInParameter(dbComm, "@start_user", DbType.Int32, startUser);
                _db.AddInParameter(dbComm, "@end_user", DbType.Int32, endUser);

                return _db.ExecuteReader(dbComm);
            }
        }

        // Unlike the other searches, none of these strings go through cNull.GetNull, so they reach
        // the parameters exactly as passed. excludeUserId is sent as @user_id.
        public IDataReader UserSearch(string searchField, string searchValue, string roleId, int excludeUserId)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.pd_user_search_mini"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@search", DbType.String, searchField);
                _db.AddInParameter(dbComm, "@search_val", DbType.String, searchValue);
                _db.AddInParameter(dbComm, "@search_role", DbType.String, roleId);
                _db.AddInParameter(dbComm, "@user_id",DbType.Int32, excludeUserId);

                return _db.ExecuteReader(dbComm);

            }
        }

        // schoolYearLabel goes through cNull.GetNull, and currentEnrollment is sent as the
        // @current_enrollment_only flag.
        public IDataReader UserGroupChildrenGet(int userId, string schoolYearLabel, bool currentEnrollment)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.pd_groups_controlbar_children"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbComm, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                _db.AddInParameter(dbComm, "@current_enrollment_only", DbType.Boolean, currentEnrollment);

                return _db.ExecuteReader(dbComm);
            }
        }

        // SearchValue and SearchType are sent without cNull.GetNull, so they reach the procedure
        // exactly as given, alongside this provider's school id.
        public IDataReader UserGetAllForRelationShipAdd(int loggedInUserId, string SearchValue, int SearchType)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.user_relationships_add_existing_get"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@search_value", DbType.String, SearchValue);
                _db.AddInParameter(dbComm, "@search_type", DbType.Int32, SearchType);

                return _db.ExecuteReader(dbComm);
            }
        }

        // Every filter passes through cNull.GetNull, including the non-nullable ModifiedDate and
        // the paging ints. StartPage goes to @page_num and PageSize to @page_size.
        public IDataReader UserGet(string LastName, string FirstName, string middlename, string email, string maidenname,
            string nickname, string gradYear, DateTime ModifiedDate, int StartPage, int PageSize)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.ws_user_getlist_paged"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbComm, "@lastname", DbType.String, cNull.GetNull(LastName));
                _db.AddInParameter(dbComm, "@firstname", DbType.String, cNull.GetNull(FirstName));
                _db.AddInParameter(dbComm, "@middlename", DbType.String, cNull.GetNull(middlename));
                _db.AddInParameter(dbComm, "@email", DbType.String, cNull.GetNull(email));
                _db.AddInParameter(dbComm, "@maidenname", DbType.String, cNull.GetNull(maidenname));
                _db.AddInParameter(dbComm, "@nickname", DbType.String, cNull.GetNull(nickname));
                _db.AddInParameter(dbComm, "@grad_year", DbType.String, cNull.GetNull(gradYear));
                _db.AddInParameter(dbComm, "@modified_date", DbType.DateTime, cNull.GetNull(ModifiedDate));
                _db.AddInParameter(dbComm, "@page_num", DbType.Int32, cNull.GetNull(StartPage));
                _db.AddInParameter(dbComm, "@page_size", DbType.Int32, cNull.GetNull(PageSize));

                return _db.ExecuteReader(dbComm);
            }
        }

        // vendor and integrationType become their underlying int values through Convert.ToInt32
        // before being sent as ids. Renumbering either enum therefore changes the ids the
        // procedure receives.
        public IDataReader UserChangedGet(string roleId, string baseRoleId,
                DateTime startDate, DateTime endDate,
                clEnum.cEnum.IntgVendor vendor, clEnum.cEnum.IntgIntegrationType integrationType, string apiUrl)
        {
            using (DbCommand dbComm = _db.GetStoredProcCommand("dbo.user_changed_get"))
            {
                _db.AddInParameter(dbComm, "@school_id", DbType.Int32, this.SchoolId);
                
                _db.AddInParameter(dbComm, "@role_id", DbType.String, cNull.GetNull(roleId));
                _db.AddInParameter(dbComm, "@base_role_id", DbType.String, cNull.GetNull(baseRoleId));
                _db.AddInParameter(dbComm, "@start_date", DbType.DateTime, cNull.GetNull(startDate));
                _db.AddInParameter(dbComm, "@end_date", DbType.DateTime, cNull.GetNull(endDate));

                _db.AddInParameter(dbComm, "@vendor_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(vendor)));
                _db.AddInParameter(dbComm, "@integration_type_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(integrationType)));
                _db.AddInParameter(dbComm, "@api_url", DbType.String, cNull.GetNull(apiUrl));

                return _db.ExecuteReader(dbComm);
            }
        }
    }
}
