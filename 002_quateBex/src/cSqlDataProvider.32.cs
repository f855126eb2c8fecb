/*
 * Turns each public method into exactly one stored procedure call and hands the raw result back,
 * either as an open data reader or as a completed non-query. Every method follows the same
 * sequence: build a stored procedure command from a Database object, bind named input parameters,
 * execute, and let the using block dispose the command. Most school-scoped calls bind SchoolId
 * from the provider instance, so one provider object serves one school. User status, API routes,
 * school parameters and culture lookups go through _dbReadOnly; everything else goes through _db,
 * including the reads in the style, browser and gradebook regions. Nothing here reads rows, maps
 * results or retries; callers own the readers and interpret the columns.
 */
using System;
using System.Data;
using System.Data.Common;
using quateBex.nBusObjInterfaces.nP3Engine;
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using clEnum.nAccountInfo.nAddress;
using clEnum.nAccountInfo.nEmergencyContact;
using clEnum.nAccountInfo.nPhone;
using clEnum.nScholasticManager.wSpecific.nAssignment;
using quateBex.nBusObjInterfaces.nGradeBook;


namespace quateBex
{
    /// <summary>
    /// Sql Provider
    /// </summary>
    public partial class cSqlDataProvider : cSqlDataProviderBase,

        // DB implementations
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
        #region Get Data from DB - P3 core

        /// <summary>
        /// Gets master task loaded for p3 php core
        /// </summary>
        /// <returns>Data Reader</returns>
        public IDataReader P3MasterTaskLoad(int user_id, int? nav_loc)
        {
            // Creates the command on _db. The using block disposes only the command when the
            // method returns, not the reader it produces, so the reader stays open for the caller.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.app_master_task_load_p3"))
            {
                // SchoolId is read from the provider instance, so the tasks returned are always
                // scoped to the school the provider serves, never to one chosen by the caller.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, user_id);
                // nav_loc is nullable and goes through cNull.GetNull_Obsolete rather than being
                // bound directly, so that helper decides how a missing navigation location reaches
                // @navloc.
                _db.AddInParameter(cmd, "@navloc", DbType.Int32, cNull.GetNull_Obsolete<int>(nav_loc));
                // The caller owns the returned reader and must close or dispose it. Under the Data
                // Access Application Block, closing the reader is what releases its connection.
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Gets master task loaded for p3 php core
        /// </summary>
        /// <returns>Data Reader</returns>
        public IDataReader P3MasterTaskLoadForWhUser(int user_id, int? nav_loc)
        {
            // Uses the same parameter set as P3MasterTaskLoad and differs only in the procedure
            // name, so a change to one parameter list usually has to be mirrored in the other.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.app_master_task_load_p3_wh"))
            {
                // Unlike the other wh methods below, this one still sends @school_id, so the
                // provider's school still limits the result.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, user_id);
                _db.AddInParameter(cmd, "@navloc", DbType.Int32, cNull.GetNull_Obsolete<int>(nav_loc));
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Gets the user's status for the given token
        /// </summary>
        /// <param name="token"></param>
        /// <returns>Data Reader</returns>
        public IDataReader P3UserStatus(string token)
        {
            // Goes through _dbReadOnly rather than _db, so this lookup runs against whatever
            // connection that Database object is configured with.
            using (DbCommand cmd = _dbReadOnly.GetStoredProcCommand(@"dbo.app_user_status"))
            {
                _dbReadOnly.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // The token string is bound as given; no trimming, validation or null handling
                // happens before the procedure sees it.
                _dbReadOnly.AddInParameter(cmd, "@token", DbType.String, token);
                return _dbReadOnly.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Gets user API routes. This contains a collection of API URIs
        /// with security/provisioning params the user's allowed to use
        /// </summary>
        /// <param name="user_id"></param>
        /// <returns>A data reader containing API route definitions</returns>
        public IDataReader GetApiRoutesForUser(int user_id)
        {
            // Uses the read-only Database object again. The user and the provider's school
            // together select the routes, and the reader is returned unread, so the caller decides
            // how to turn the route definitions into objects.
            using (DbCommand cmd = _dbReadOnly.GetStoredProcCommand(@"dbo.api_routes_user"))
            {
                _dbReadOnly.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _dbReadOnly.AddInParameter(cmd, "@user_id", DbType.Int32, user_id);
                return _dbReadOnly.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Gets wh user API routes. This contains a collection of API URIs
        /// with security/provisioning params the user's allowed to use
        /// </summary>
        /// <param name="user_id"></param>
        /// <returns>A data reader containing API route definitions</returns>
        public IDataReader GetApiRoutesForWhUser(int user_id)
        {
            // Binds no @school_id, unlike GetApiRoutesForUser, so the routes for a wh user are
            // selected by user_id alone and do not depend on the provider's school.
            using (DbCommand cmd = _dbReadOnly.GetStoredProcCommand(@"dbo.api_routes_user_wh"))
            {
                _dbReadOnly.AddInParameter(cmd, "@user_id", DbType.Int32, user_id);
                return _dbReadOnly.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Gets the school's parameters
        /// </summary>
        /// <returns>Data Reader</returns>
        public IDataReader GetSchoolParamP3()
        {
            // Only the school id is sent, and the parameters come back as rows the caller reads.
            // Adding a parameter therefore means changing the procedure and the reading code, not
            // this method.
            using (DbCommand cmd = _dbReadOnly.GetStoredProcCommand(@"dbo.p3_school_param"))
            {
                _dbReadOnly.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _dbReadOnly.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Gets the school's Culture
        /// </summary>
        /// <returns>Data Reader</returns>
        public IDataReader GetSchoolCulture()
        {
            // Reads through _dbReadOnly, while SetSchoolCulture writes through _db, so a value
            // saved with the setter is read back over a different Database object.
            using (DbCommand cmd = _dbReadOnly.GetStoredProcCommand(@"dbo.app_culture_setting_get"))
            {
                _dbReadOnly.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _dbReadOnly.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Sets the school's Culture
        /// </summary>
        /// <returns>Int</returns>
        public int SetSchoolCulture(int loggedInUserId, int culture, int hoursFromServer, string timezone, string bbSiteID)
        {
            // Saves culture, the server hour offset, timezone and site id in a single procedure
            // call for the provider's school.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.app_culture_setting_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Only the modifying user id goes through cNull.GetNull. The remaining values are
                // bound exactly as passed, including a null timezone or bbSiteID string.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(cmd, "@culture", DbType.Int32, culture);
                // hoursFromServer is bound as an Int32, so only whole-hour offsets can be stored;
                // a fractional offset would have to be rounded by the caller first.
                _db.AddInParameter(cmd, "@hours_from_server", DbType.Int32, hoursFromServer);
                _db.AddInParameter(cmd, "@timezone", DbType.String, timezone);
                _db.AddInParameter(cmd, "@bb_site_id", DbType.String, bbSiteID);
                _db.ExecuteNonQuery(cmd);
                // Always returns 1 once ExecuteNonQuery completes, no matter how many rows the
                // procedure touched. A database failure surfaces as an exception, not as a
                // different return value.
                return 1;
            }
        }

        /// <summary>
        /// Gets a list of personas that the user can switch to. If only one
        /// is active, they won't be able to switch to it
        /// </summary>
        /// <param name="user_id">Int</param>
        /// <returns>Data Reader</returns>
        public IDataReader GetPersonasForUser(int user_id)
        {
            // Uses _db rather than _dbReadOnly even though it only reads, so it runs on the same
            // Database object as the write methods.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.app_persona_options"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, user_id);
                // The reader holds every persona row the procedure returns. Any rule about a
                // single active persona is applied by the procedure or the caller, not by this
                // method.
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Gets a list of personas that the user can switch to. If only one
        /// is active, they won't be able to switch to it
        /// </summary>
        /// <param name="user_id">Int</param>
        /// <returns>Data Reader</returns>
        public IDataReader GetPersonasForWhUser(int user_id)
        {
            // Like GetApiRoutesForWhUser, sends no @school_id, so the persona options depend only
            // on user_id.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.app_persona_options_wh"))
            {
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, user_id);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Gets a user's pined tasks
        /// </summary>
        /// <returns>datareader of Pinned Tasks</returns>
        public IDataReader GetTaskFavorites(int user_id)
        {
            // Pinned tasks are filtered by both the provider's school and user_id, so the same
            // user seen through another school's provider gets a separate list.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.app_task_favorite_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, user_id);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Gets parent's children's persona_ids
        /// </summary>
        /// <param name="user_id"></param>
        /// <returns>datareader</returns>
        public IDataReader GetParentChildren(int user_id)
        {
            // Both the provider's school and the parent's user_id are sent, so children are looked
            // up only within that school.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.pd_r_user_relation_children"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, user_id);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region Set Data to DB - P3 core

        #region Styles

        // Reads branding styles for the provider's school through _db, and P3StyleSave is the
        // matching write. Neither method takes a user or style id, so this code can only select
        // one style record per school.
        public IDataReader P3StyleGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.style_p3_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                // The caller must dispose the returned reader; the using block around the command
                // does not close it.
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Adds user core customizations
        /// </summary>
        /// <param name="styleXml">String</param>
        /// <param name="logo">String</param>
        /// <param name="logoId">Nullable int</param>
        /// <param name="loggedInUserId">Int</param>
        /// <returns>Int</returns>
        public int P3StyleSave(string styleXml, string logo, int? logoId, string logoNavUrl, int? ioslogoId, string iosLogoShortName, int? faviconId, int loggedInUserId)
        {
            // All style values go in one procedure call, so callers must supply the full set each
            // time; there is no parameter for saving only one of them.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.style_p3_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Every argument is wrapped in cNull.GetNull, including the non-nullable
                // loggedInUserId. That helper, not this method, decides null and empty handling
                // for all nine values.
                _db.AddInParameter(cmd, "@style_xml", DbType.String, cNull.GetNull(styleXml));
                _db.AddInParameter(cmd, "@logo", DbType.String, cNull.GetNull(logo));
                _db.AddInParameter(cmd, "@logo_id", DbType.Int32, cNull.GetNull(logoId));
                _db.AddInParameter(cmd, "@logo_nav_url", DbType.String, cNull.GetNull(logoNavUrl));
                _db.AddInParameter(cmd, "@ios_logo_id", DbType.Int32, cNull.GetNull(ioslogoId));
                _db.AddInParameter(cmd, "@ios_logo_shortname", DbType.String, cNull.GetNull(iosLogoShortName));
                _db.AddInParameter(cmd, "@favicon_id", DbType.Int32, cNull.GetNull(faviconId));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));

                _db.ExecuteNonQuery(cmd);

                // Returns the constant 1 after the non-query completes, so callers cannot learn
                // from it whether a row was inserted or updated.
                return 1;
            }
        }
        #endregion

        #region App Categories

        /// <summary>
        /// Gets the app categories for school
        /// </summary>
        public IDataReader AppCategoryGet()
        {
            // Selects categories only by the provider's school. No user filter is applied, so
            // every user in that school gets the same reader contents.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.app_school_categories"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region Resource Source Versioning

        /// <summary>
        /// Gets the current version for a given update type
        /// </summary>
        public IDataReader AppSourceVersionCurrent(string source_type)
        {
            // Binds no @school_id. Source versions are looked up by source_type alone, so the
            // result is the same for every school's provider.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.app_source_version_current"))
            {
                _db.AddInParameter(cmd, "@source_type", DbType.String, source_type);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Sets a given app version and source type. If one doesn't exist it'll be created.
        /// </summary>
        /// <param name="version">nBusObjInterfaces.nP3Engine.iSourceVersion</param>
        /// <returns>int</returns>
        public int AppSourceVersionSet(ISourceVersion version)
        {
            // version must not be null, because its Version and SourceType are read directly while
            // the parameters are built; a null argument throws before the procedure runs.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.app_source_version_set"))
            {
                _db.AddInParameter(cmd, "@version", DbType.String, version.Version);
                // The source_type and version pair is the whole input. Nothing in this call ties
                // the version to the provider's school.
                _db.AddInParameter(cmd, "@source_type", DbType.String, version.SourceType);

                _db.ExecuteNonQuery(cmd);

                // Returns the constant 1 again; whether the procedure created or updated a row is
                // not reported.
                return 1;
            }
        }
        #endregion

        #region School Status

        /// <summary>
        /// Gets front-end school status
        /// </summary>
        public IDataReader SchoolStatusGet()
        {
            // Reads the front-end status for the provider's school; SchoolStatusSave writes the
            // same single value.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.p3_school_status_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Sets front-end schools status
        /// </summary>
        /// <param name="status"></param>
        /// <returns>int</returns>
        public int SchoolStatusSave(ISchoolStatus status)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.p3_school_status_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // The status is cast to int, so its numeric code is what gets sent. The numbering
                // of PodiumFrontEndStatus's type must stay in step with what the procedure
                // expects.
                _db.AddInParameter(cmd, "@podium_frontend_status", DbType.Int32, (int)status.PodiumFrontEndStatus);

                _db.ExecuteNonQuery(cmd);

                // Returns 1 after any successful save, including one that changed nothing.
                return 1;
            }
        }
        #endregion

        /// <summary>
        /// Gets allowed browsers, optionall filtered by OS
        /// </summary>
        /// <param name="os"></param>
        /// <returns></returns>
        public IDataReader BrowsersGet(string os)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.browser_list_get"))
            {
                // For a null or empty os, no @os parameter is added at all, so the procedure is
                // called without that argument rather than with an empty string. For example,
                // BrowsersGet("") and BrowsersGet(null) make the same call.
                if (!string.IsNullOrEmpty(os))
                {
                    _db.AddInParameter(cmd, "@os", DbType.String, os);
                }

                // The reader is returned open; any filtering by os was already done by the
                // procedure.
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Gets recommended browsers by OS
        /// </summary>
        /// <param name="os"></param>
        /// <returns></returns>
        public IDataReader BrowsersRecommendedGet(string os)
        {
            // Unlike BrowsersGet, os is always bound here, so a null or empty os is sent as given
            // rather than omitted.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.browser_recommended_get"))
            {
                _db.AddInParameter(cmd, "@os", DbType.String, os);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Gets the throw(n)/catch(n)/die lookup values
        /// </summary>
        /// <param name="os">String</param>
        /// <param name="browserName">String</param>
        /// <param name="majorVersion">Int</param>
        /// <returns>IDataReader: [throw_n, catch_n, die, is_ie, is_srv_2k3, is_srv_2k8, is_srv_2k12]</returns>
        public IDataReader BrowserLookup(string os, string browserName, int majorVersion)
        {
            // All three lookup keys are bound unconditionally. majorVersion is an int, so callers
            // must reduce a version string such as 11.0.9600 to 11 before calling.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.browser_lookup"))
            {
                _db.AddInParameter(cmd, "@os", DbType.String, os);
                _db.AddInParameter(cmd, "@browser_name", DbType.String, browserName);
                _db.AddInParameter(cmd, "@major_version", DbType.Int32, majorVersion);

                // The reader carries the columns listed in the summary; this method neither reads
                // nor checks them.
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Gets the root CDN URL
        /// </summary>
        /// <returns></returns>
        public IDataReader CdnUrlGet()
        {
            // Takes no parameters and no school id, so every caller gets the same rows.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.cdn_url_get"))
            {
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region GradeBook Data Code
        /// <summary>
        /// Implementation of si_gradebook_main_detail_limited
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="markingPeriodId"></param>
        /// <param name="xml"></param>
        /// <returns></returns>
        public IDataReader GradeBookMainGetLimited(int sectionId, int markingPeriodId, string xml)
        {
            // Sends the xml argument as DbType.String rather than DbType.Xml, so it reaches the
            // procedure as text and the provider does not check it as XML.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_gradebook_main_detail_limited"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@marking_period_id", DbType.Int32, markingPeriodId);
                // The xml is bound as given, with no null conversion; its shape is whatever
                // si_gradebook_main_detail_limited expects.
                _db.AddInParameter(cmd, "@xml", DbType.String, xml);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Implementation of si_gradebook_main_detail
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="markingPeriodId"></param>
        /// <param name="dateOne"></param>
        /// <param name="dateTwo"></param>
        /// <param name="assignOrDue"></param>
        /// <param name="orderBy"></param>
        /// <param name="groupBy"></param>
        /// <returns></returns>
        public IDataReader GradeBookMainGet(int sectionId, int markingPeriodId, DateTime dateOne, DateTime dateTwo, int assignOrDue, int orderBy, int groupBy)
        {
            // The full detail read filters by a date range and takes ordering and grouping codes,
            // where GradeBookMainGetLimited takes an xml argument instead.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_gradebook_main_detail"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@marking_period_id", DbType.Int32, markingPeriodId);
                // dateOne and dateTwo are non-nullable DateTime values, so a caller wanting an
                // open range has to pass concrete boundary dates.
                _db.AddInParameter(cmd, "@date1", DbType.DateTime, dateOne);
                _db.AddInParameter(cmd, "@date2", DbType.DateTime, dateTwo);
                // assignOrDue, orderBy and groupBy are plain int codes passed straight to the
                // procedure; this method does not check their range.
                _db.AddInParameter(cmd, "@assignORdue", DbType.Int32, assignOrDue);
                _db.AddInParameter(cmd, "@order_by", DbType.Int32, orderBy);
                _db.AddInParameter(cmd, "@group_by", DbType.Int32, groupBy);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Implementation of si_gradebook_calculate_cum_grade
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="markingPeriodId"></param>
        /// <param name="studentUserList"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public IDataReader GradeBookCalculateCumGrade(int sectionId, int markingPeriodId, string studentUserList, int orderBy)
        {
            // The procedure computes the cumulative grades; this method only forwards the section,
            // marking period, student list and sort code.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_gradebook_calculate_cum_grade"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@marking_period_id", DbType.Int32, markingPeriodId);
                // studentUserList goes through cNull.GetNull, so that helper handles a null or
                // empty list, whereas the numeric ids are bound as passed.
                _db.AddInParameter(cmd, "@student_user_list", DbType.String, cNull.GetNull(studentUserList));
                _db.AddInParameter(cmd, "@order_by", DbType.Int32, orderBy);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Implementation of si_gradebook_main_section_get
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="facultyUserId"></param>
        /// <returns></returns>
        public IDataReader GradeBookMainSectionGet(int sectionId, int facultyUserId)
        {
            // Both the section and the faculty user id are sent, so the section data is looked up
            // for that teacher within the provider's school.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_gradebook_main_section_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@faculty_user_id", DbType.Int32, facultyUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Implementation of si_gradebook_main_setup_save
        /// </summary>
        /// <param name="setup"></param>
        public void GradeBookMainSetupSave(iGradeBookSetup setup)
        {
            // Saves the per-section setup flags. setup must not be null, because its properties
            // are read while binding.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_gradebook_main_setup_save "))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, setup.SectionId);
                // AutoSave, DefaultCurrentAssign and last_modify_user_id are all taken straight
                // from the setup object, with no null helper.
                _db.AddInParameter(cmd, "@auto_save", DbType.Boolean, setup.AutoSave);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, setup.last_modify_user_id);
                _db.AddInParameter(cmd, "@default_current_assign", DbType.Boolean, setup.DefaultCurrentAssign);

                // Returns nothing, so a failure in the procedure surfaces only as an exception.
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Gets faculty's teaching sections
        /// </summary>
        /// <returns></returns>
        public IDataReader GradeBookMyDayGradebooks(int user_id)
        {
            // user_id is sent as @faculty_user_id, so the sections returned are those tied to that
            // faculty member within the provider's school.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_gradebook_myday"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@faculty_user_id", DbType.Int32, user_id);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Gets faculty's teaching marking periods
        /// </summary>
        /// <param name="user_id"></param>
        /// <param name="durationSectionXml"></param>
        /// <returns></returns>
        public IDataReader GradeBookMyDayMarkingPeriods(int user_id, string durationSectionXml, int userId, int viewerId, int personaId)
        {
            // The marking periods are selected by the XML list of sections together with the user,
            // viewer and persona ids.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.student_group_marking_period_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // durationSectionXml is bound as DbType.Xml, so the server must be able to parse
                // it as XML or the call fails.
                _db.AddInParameter(cmd, "@duration_lead_section", DbType.Xml, durationSectionXml);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);
                _db.AddInParameter(cmd, "@persona_id", DbType.Int32, personaId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Implementation of si_gradebook_main_save
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="markingPeriodId"></param>
        /// <param name="xml"></param>
        /// <param name="masterUserId"></param>
        public void GradeBookGridSave(int sectionId, int markingPeriodId, string xml, int masterUserId)
        {
            // Saves the grid for one section and marking period as a single xml payload.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_gradebook_main_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@marking_period_id", DbType.Int32, markingPeriodId);
                // The xml is bound as DbType.String, matching GradeBookMainGetLimited, not
                // DbType.Xml as in GradeBookSetupSave.
                _db.AddInParameter(cmd, "@xml", DbType.String, @xml);
                // masterUserId is recorded as the last modifying user for the saved grid.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Implementation of si_gradebook_setup_get
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="setupBy"></param>
        /// <returns></returns>
        public IDataReader GradeBookSetupGet(int sectionId, int setupBy)
        {
            // setupBy selects which setup is read; GradeBookSetupSave writes with the same
            // sectionId and setupBy pair, so both must use the same codes.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_gradebook_setup_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@setup_by", DbType.Int32, setupBy);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Implementation of si_gradebook_setup_save
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="setupBy"></param>
        /// <param name="setupDetail"></param>
        public void GradeBookSetupSave(int sectionId, int setupBy, string setupDetail, int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_gradebook_setup_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@setup_by", DbType.Int32, setupBy);
                // setupDetail is bound as DbType.Xml, so the server must be able to parse it as
                // XML; the matching getter returns it through a reader.
                _db.AddInParameter(cmd, "@setup_details", DbType.Xml, setupDetail);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Implementation of si_gradebook_display_option_get
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="markingPeriodId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public IDataReader GradeBookDisplayOptionGet(int sectionId, int markingPeriodId, int userId)
        {
            // Display options are keyed by section, marking period and user, so each user can hold
            // separate options for the same gradebook and period.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_gradebook_display_option_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@marking_period_id", DbType.Int32, markingPeriodId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Implementation of si_gradebook_display_option_save
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="markingPeriodId"></param>
        /// <param name="userId"></param>
        /// <param name="orderby"></param>
        /// <param name="aord"></param>
        /// <param name="weeks"></param>
        /// <param name="dfrom"></param>
        /// <param name="dto"></param>
        /// <param name="displayCumGrade"></param>
        /// <param name="highlightCumGrade"></param>
        /// <param name="groupBy"></param>
        public void GradeBookDisplayOptionSave(int sectionId, int markingPeriodId, int userId, string orderby, string aord, string weeks, string dfrom, string dto, bool displayCumGrade, decimal? highlightCumGrade, int groupBy, bool viewableByAdvisor, bool viewableByDormsup, bool viewableByStudent, bool viewableByParent, bool viewableByMyAdvisor, bool displayCumGradeYear, bool displayYearCum)
        {
            // Saves all display options in one call, and every option is required by the
            // signature. To change only some of them, read the current values first with
            // GradeBookDisplayOptionGet.
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.si_gradebook_display_option_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@marking_period_id", DbType.Int32, markingPeriodId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                // orderby, aord, weeks, dfrom and dto are bound as strings exactly as passed, so
                // any parsing of the sort value or date range is left to the procedure.
                _db.AddInParameter(cmd, "@orderby", DbType.String, orderby);
                _db.AddInParameter(cmd, "@aord", DbType.String, aord);
                _db.AddInParameter(cmd, "@weeks", DbType.String, weeks);
                _db.AddInParameter(cmd, "@dfrom", DbType.String, dfrom);
                _db.AddInParameter(cmd, "@dto", DbType.String, dto);
                _db.AddInParameter(cmd, "@display_cum_grade", DbType.Boolean, displayCumGrade);
                // highlightCumGrade is nullable and is bound directly, not through cNull.GetNull
                // as some other nullable values in this class are.
                _db.AddInParameter(cmd, "@highlight_cum_grade", DbType.Decimal, highlightCumGrade);
                _db.AddInParameter(cmd, "@group_by", DbType.Int32, groupBy);
                // The viewable flags and the two year-cumulative flags are bound as separate
                // booleans. SqlClient matches stored procedure parameters by name, so each name
                // must match the procedure's parameter exactly.
                _db.AddInParameter(cmd, "@viewable_by_advisor", DbType.Boolean, viewableByAdvisor);
                _db.AddInParameter(cmd, "@viewable_by_dormsup", DbType.Boolean, viewableByDormsup);
                _db.AddInParameter(cmd, "@viewable_by_student", DbType.Boolean, viewableByStudent);
                _db.AddInParameter(cmd, "@viewable_by_parent", DbType.Boolean, viewableByParent);
                _db.AddInParameter(cmd, "@viewable_by_my_advisor", DbType.Boolean, viewableByMyAdvisor);
                _db.AddInParameter(cmd, "@display_cum_grade_year", DbType.Boolean, displayCumGradeYear);
                _db.AddInParameter(cmd, "@display_year_cum", DbType.Boolean, displayYearCum);
                // Returns no value, so the caller learns of a failure only through an exception.
                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion
    }
}
