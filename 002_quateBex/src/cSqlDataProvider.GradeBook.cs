/*
 * Wraps stored procedure calls in one partial data provider class. Every method builds a command
 * from the shared _db database object, binds typed input parameters, and then either returns an
 * open data reader or runs a non-query. Reads cover the users a staff member may impersonate, P3
 * user, task, persona, school and style settings, browser lists, and gradebook grids and setups.
 * Writes record favorite and recent users, school culture, style, source version, school status
 * and gradebook setups. School scope comes either from an explicit schoolId argument or from the
 * instance's SchoolId, so that value must be set before calling the methods that take no school
 * argument.
 */
using System;
using System.Xml;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Messaging;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DB = Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;
using quateBex.nBusObjInterfaces.nP3Engine;
using quateBex.nBusObjInterfaces.nGradeBook;

namespace quateBex
{
    public partial class cSqlDataProvider : nDalInterfaces.IDbDataProvider, nDalInterfaces.IDbDataProviderForAthletics
        , nDalInterfaces.IDbDataProviderForAuthorization, nDalInterfaces.IDbDataProviderForCalendar
        , nDalInterfaces.IDbDataProviderForAddress, nDalInterfaces.IDbDataProviderForEducation
        , nDalInterfaces.IDbDataProviderForEmergencyContact, nDalInterfaces.IDbDataProviderForMedia
        , nDalInterfaces.IDbDataProviderForOccupation, nDalInterfaces.IDbDataProviderForPhone
        , nDalInterfaces.IDbDataProviderForRelationship, nDalInterfaces.IDbDataProviderForRole
        , nDalInterfaces.IDbDataProviderForSchoolInfo, nDalInterfaces.IDbDataProviderForSecurity
        , nDalInterfaces.IDbDataProviderForUser, nDalInterfaces.IDbDataProviderForVendor
        , nDalInterfaces.IDbDataProviderForCM, nDalInterfaces.IDbDataProviderForCMPhoto
        , nDalInterfaces.IDbDataProviderForAudio, nDalInterfaces.IDbDataProviderForVideo
        , nDalInterfaces.IDbDataProviderForPoll, nDalInterfaces.IDbDataProviderForTrivia
        , nDalInterfaces.IDbDataProviderForListManager, nDalInterfaces.IDbDataProviderForPushpage
        , nDalInterfaces.IDbDataProviderForStyle, nDalInterfaces.IDbDataProviderForUserFiles
        , nDalInterfaces.IDbDataProviderForGroups, nDalInterfaces.IDbDataProviderForNotification
        , nDalInterfaces.IDbDataProviderForSearch, nDalInterfaces.IDbDataProviderForAssignment
        , nDalInterfaces.IDbDataProviderForPortal, nDalInterfaces.IDbDataProviderForPerformanceHistory
        , nDalInterfaces.IDbDataProviderForMessagePodium, nDalInterfaces.IDbDataProviderForMessage
        , nDalInterfaces.IDbDataProviderForText, nDalInterfaces.IDbDataProviderForNews
        , nDalInterfaces.IDbDataProviderForEvents, nDalInterfaces.IDbDataProviderForMobile
        , nDalInterfaces.IDbDataProviderForSchedule, nDalInterfaces.IDbDataProviderForAnnouncement
        , nDalInterfaces.IDbDataProviderForFormsCommerce, nDalInterfaces.IDbDataProviderForDirectory
        , nDalInterfaces.IDbDataProviderForAttendance
        , nDalInterfaces.IDbDataProviderForLink, nDalInterfaces.IDbDataProviderForDownload
        , nDalInterfaces.IDbDataProviderForImpersonate, nDalInterfaces.IDbDataProviderForWhConsole
        , nDalInterfaces.IDbDataProviderForP3Engine, nDalInterfaces.IDbDataProviderForGradeBook
        , nDalInterfaces.IDbDataProviderForReport, nDalInterfaces.IDbDataProviderForDV
        , nDalInterfaces.IDbDataProviderForAssignmentType, nDalInterfaces.IDbDataProviderForGrading
        , nDalInterfaces.IDbDataProviderForDataDirect, nDalInterfaces.IDbDataProviderForSyllabus
        , nDalInterfaces.IDbDataProviderForGradingRubric, nDalInterfaces.IDbDataProviderForExpectations
        , nDalInterfaces.IDbDataProviderForNewsComment, nDalInterfaces.IDbDataProviderForTopic
        , nDalInterfaces.IDbDataProviderForBroadcast, nDalInterfaces.IDbDataProviderForOfficialNote
        , nDalInterfaces.IDbDataProviderForWidget, nDalInterfaces.IDbDataProviderForPageEngine
        , nDalInterfaces.IDbDataProviderForDiscussion, nDalInterfaces.IDbDataProviderForAdmissions
        , nDalInterfaces.IDbDataProviderForRssReader, nDalInterfaces.IDbDataProviderForGuidedTour
        , nDalInterfaces.IDbDataProviderForOnlineSignup, nDalInterfaces.IDbDataProviderForOnlineApplication
        , nDalInterfaces.IDbDataProviderForList, nDalInterfaces.IDbDataProviderForFaq
        , nDalInterfaces.IDbDataProviderForOffer, nDalInterfaces.IDbDataProviderForContent
        , nDalInterfaces.IDbDataProviderForFormContentType, nDalInterfaces.IDbDataProviderForAffinity
        , nDalInterfaces.IDbDataProviderForAnnualFund, nDalInterfaces.IDbDataProviderForBusinessIndex
        , nDalInterfaces.IDbDataProviderForSchool, nDalInterfaces.IDbDataProviderForResourceBoard
        , nDalInterfaces.IDbDataProviderForEmergencyBulletin, nDalInterfaces.IDbDataProviderForPlayingField
        , nDalInterfaces.IDbDataProviderForMonitorTeam, nDalInterfaces.IDbDataProviderForEnrollment
        , nDalInterfaces.IDbDataProviderForIntermediateLM, nDalInterfaces.IDbDataProviderForLearningProfile
        , nDalInterfaces.IDbDataProviderForAssessnent, nDalInterfaces.IDbDataProviderForEnrollmentContract
        , nDalInterfaces.IDbDataProviderForAward, nDalInterfaces.IDbDataProviderForAdmissionsTest
        , nDalInterfaces.IDbDataProviderForScheduleMaker, nDalInterfaces.IDbDataProviderForDuplicateUsers
        , nDalInterfaces.IDbDataProviderForLogging, nDalInterfaces.IDbDataProviderForBulletinBoard
        , nDalInterfaces.IDbDataProviderForAppTester, nDalInterfaces.IDbDataProviderForAdmChecklist
        , nDalInterfaces.IDbDataProviderForInquiry, nDalInterfaces.IDbDataProviderForPeopleFinder
        , nDalInterfaces.IDbDataProviderForAssignmentCenter, nDalInterfaces.IDbDataProviderForGroupPageAccess
        , nDalInterfaces.IDbDataProviderForScoreboardSettings, nDalInterfaces.IDbDataProviderForTestScores
        , nDalInterfaces.IDbDataProviderForInterests, nDalInterfaces.IDbDataProviderForProspectChecklist
        , nDalInterfaces.IDbDataProviderPreferenceSetting, nDalInterfaces.IDbDataProviderForAdmProcessFile
        , nDalInterfaces.IDbDataProviderForEEConnect, nDalInterfaces.IDbDataProviderForAdmNeedsChecklist
        , nDalInterfaces.IDbDataProviderForVenue, nDalInterfaces.IDbDataProviderForSchoolForm
        , nDalInterfaces.IDbDataProviderForMedical, nDalInterfaces.IDbDataProviderForTransferSchool
    {
        /// <summary>
        /// Returns IDictionaryReader containing a list of available users for impersonation.
        /// An information as to wheter user is a favorite or detail information is not returned.
        /// Filter is oviously not used.
        /// </summary>
        /// <param name="masterUserId"></param>
        /// <returns></returns>
        public IDataReader ImpersonateUsersGet(int schoolId, int masterUserId)
        {
            // The using block disposes only the command. The reader that ExecuteReader returns
            // outlives it and is handed to the caller, who must close it. Every reader-returning
            // method in this class follows the same pattern.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_users_fav_get"))
            {
                // Both ids come from the arguments rather than from the instance's SchoolId, so
                // the caller chooses the school on each call.
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, masterUserId);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Returns IDictionaryReader containing a list of available users for impersonation.
        /// An information as to wheter user is a favoirte or detail information is not returned.
        /// </summary>
        /// <param name="masterUserId"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public IDataReader ImpersonateUsersFind(int schoolId, int masterUserId, string filter)
        {
            // Shares dbo.whc_user_view with ImpersonateUsersQuickList. No @smart_ind is bound
            // here, so the procedure runs with its own default for that flag, while the quick list
            // sets it to true.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.whc_user_view"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, masterUserId);

                string[] aFilter;
                // The filter is split on spaces, empty pieces are dropped, and at most the first two
                // pieces are sent. For example, "smith john" gives @search_str "smith" and
                // @search_str2 "john", while "a b c" sends only "a" and "b". filter must not be null,
                // because Split is called on it directly. An empty filter sends an empty first term.
                aFilter = filter.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                _db.AddInParameter(command, "@search_str", DbType.String, cNull.GetNull(aFilter.Length > 0 ? aFilter[0] : string.Empty));

                // The second search term is bound only when the split produced more than one
                // piece. With a single word the parameter is left out and the procedure's default
                // applies. Adjacent spaces, as in "smith  john", still send "john" as the second
                // term.
                if (aFilter.Length > 1)
                {
                    _db.AddInParameter(command, "@search_str2",DbType.String,cNull.GetNull(aFilter[1]));
                }

                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Returns IDictionaryReader containing a list of available users for impersonation. The users are filtered
        /// for 'smart' users - active users with previous logged in information (last success)
        /// </summary>
        /// <param name="masterUserId"></param>
        /// <returns></returns>
        public IDataReader ImpersonateUsersQuickList(int schoolId, int masterUserId)
        {
            // Calls the same procedure as ImpersonateUsersFind, but binds no search terms and sets
            // @smart_ind to true. Selecting the smart users is left entirely to the procedure.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.whc_user_view"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(command, "@smart_ind", DbType.Boolean, true);
                return _db.ExecuteReader(command);
            }
        }

        // Sends a caller-built list of users as an XML-typed parameter and returns the rows
        // dbo.pd_user_list_get yields for them in the given school. The method neither builds,
        // checks nor parses the XML.
        public IDataReader ImpersonateUsersValidate(int schoolId, string userXml)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_user_list_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(command, "@user_xml", DbType.Xml, userXml);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Adds user into favorite list for given user. NOTE: standard ADO.NET writer proc used
        /// and not wrapping master user_id
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="masterUserId"></param>
        public void ImpersonateUserFavoriteAdd(int schoolId, int masterUserId, int userId)
        {
            // Favorites and recent users share dbo.pd_user_fav_save and differ only in @type_ind.
            // Here 0 marks a favorite; ImpersonateUserRecentAdd sends 1 for a recent entry.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_user_fav_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                // The master user goes into @wh_user_id and the user being impersonated into
                // @school_user_id. This matches the argument order masterUserId, then userId,
                // which callers must keep.
                _db.AddInParameter(command, "@wh_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(command, "@school_user_id", DbType.Int32, userId);
                _db.AddInParameter(command, "@type_ind", DbType.Int32, 0);

                _db.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// removes a user from the favoirte list. NOTE: standard ADO.NET writer proc used
        /// and not wrapping master user_id
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="masterUserId"></param>
        /// <returns></returns>
        public void ImpersonateUserFavoriteRemove(int schoolId, int masterUserId, int userId)
        {
            // Removal binds no @type_ind, so this call does not say whether a favorite or a recent
            // entry is meant. Which rows are removed for the school, master user and user triple
            // is left to dbo.pd_user_fav_delete.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_user_fav_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(command, "@wh_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(command, "@school_user_id", DbType.Int32, userId);

                _db.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Adds a user to the recent user list. NOTE: standard ADO.NET writer proc used
        /// and not wrapping master user_id
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="masterUserId"></param>
        /// <param name="schoolId"></param>
        public void ImpersonateUserRecentAdd(int schoolId, int masterUserId, int userId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_user_fav_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(command, "@wh_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(command, "@school_user_id", DbType.Int32, userId);
                // Type 1 separates a recent-user entry from a favorite (type 0) in the same save
                // procedure. Otherwise the parameters match ImpersonateUserFavoriteAdd exactly.
                _db.AddInParameter(command, "@type_ind", DbType.Int32, 1);

                _db.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Returns IDictionaryReader containing school demo list
        /// </summary>
        public IDataReader DemoSchoolsGet()
        {
            // Binds no parameters, so the demo school list does not depend on the instance's
            // SchoolId.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.demo_schools_get"))
            {
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Returns list of user that are using the demo schools
        /// </summary>
        /// <returns>IDataReader</returns>
        public IDataReader DemoUsersGet()
        {
            // Like DemoSchoolsGet, binds no school or user parameter, so the result is the same
            // whichever school the instance is set to.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.demo_users_get"))
            {
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// return the user param info for the p3 backend
        /// </summary>
        public IDataReader GetUserParamP3(int user_id, int master_user_id)
        {
            // Combines the instance's SchoolId with two explicit user ids: the user whose
            // parameters are read, and the master user passed separately as @master_user_id.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.p3_user_param"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, user_id);
                _db.AddInParameter(command, "@master_user_id", DbType.Int32, master_user_id);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// return the main tasks for the p3 backend
        /// </summary>
        public IDataReader P3MasterTaskLoad(int user_id, int? nav_loc)
        {
            // The nullable nav_loc goes through cNull.GetNull_Obsolete before binding, so a
            // missing navigation location can be passed. P3MasterTaskLoadForWhUser differs only in
            // the procedure name.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.app_master_task_load_p3"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, user_id);
                _db.AddInParameter(command, "@navloc", DbType.Int32, cNull.GetNull_Obsolete(nav_loc));
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// return the main tasks for the p3 backend for a WHO user
        /// </summary>
        public IDataReader P3MasterTaskLoadForWhUser(int user_id, int? nav_loc)
        {
            // Takes the same parameters as P3MasterTaskLoad, including the instance's SchoolId,
            // but calls the _wh procedure. Use it when the user id belongs to a WHO user.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.app_master_task_load_p3_wh"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, user_id);
                _db.AddInParameter(command, "@navloc", DbType.Int32, cNull.GetNull_Obsolete(nav_loc));
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// come to this proc whenever someone authorizes on the P3
        /// </summary>
        public IDataReader P3UserStatus(string token)
        {
            // Looks up status by token within the instance's school. The token string is bound as
            // given, with no trimming or checking in this method.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.app_user_status"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@token", DbType.String, token);
                return _db.ExecuteReader(command);
            }
        }

        // Returns API routes for a school user, scoped by the instance's SchoolId.
        // GetApiRoutesForWhUser is the WHO-user counterpart.
        public IDataReader GetApiRoutesForUser(int user_id)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.api_routes_user"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, user_id);
                return _db.ExecuteReader(command);
            }
        }

        public IDataReader GetApiRoutesForWhUser(int user_id)
        {
            // Unlike GetApiRoutesForUser, binds only the user id and no school id, so the result
            // does not depend on the instance's SchoolId.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.api_routes_user_wh"))
            {
                _db.AddInParameter(command, "@user_id", DbType.Int32, user_id);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// gets the school parameters, etc. of the selected school
        /// </summary>
        public IDataReader GetSchoolParamP3()
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.p3_school_param"))
            {
                // Only the instance's SchoolId is sent, so the school must be selected on this
                // provider before the call.
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// gets the culture settings of the selected school
        /// </summary>
        public IDataReader GetSchoolCulture()
        {
            // Reads the settings that SetSchoolCulture writes through
            // dbo.app_culture_setting_save.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.app_culture_setting_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// saves the culture settings of the selected school
        /// </summary>
        public int SetSchoolCulture(int loggedInUserId, int culture, int hoursFromServer, string timezone)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.app_culture_setting_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                // Only the modifying user id passes through cNull.GetNull. Culture, hour offset
                // and timezone are bound exactly as given, so the timezone string reaches the
                // procedure unchecked.
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(command, "@culture", DbType.Int32, culture);
                _db.AddInParameter(command, "@hours_from_server", DbType.Int32, hoursFromServer);
                _db.AddInParameter(command, "@timezone", DbType.String, timezone);
                _db.ExecuteNonQuery(command);
            }
            // Always returns 1 once ExecuteNonQuery completes. A database error surfaces as an
            // exception instead, so the return value cannot be used to detect failure.
            // P3StyleSave, AppSourceVersionSet and SchoolStatusSave follow the same rule.
            return 1;
        }

        /// <summary>
        /// gets the persona options of the given user
        /// </summary>
        public IDataReader GetPersonasForUser(int user_id)
        {
            // Scoped by the instance's SchoolId and the user. GetPersonasForWhUser is the WHO-user
            // form, which sends no school id.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.app_persona_options"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, user_id);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// gets the persona options of the given WHO user
        /// </summary>
        public IDataReader GetPersonasForWhUser(int user_id)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.app_persona_options_wh"))
            {
                // Only the user id is bound, so the result does not depend on the instance's
                // SchoolId.
                _db.AddInParameter(command, "@user_id", DbType.Int32, user_id);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// gets the favorite tasks of the given user
        /// </summary>
        public IDataReader GetTaskFavorites(int user_id)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.app_task_favorite_view"))
            {
                // Task favorites are read per school and user, so the same user id in another
                // school gives a separate list.
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, user_id);
                return _db.ExecuteReader(command);
            }
        }

        // Returns the rows of dbo.pd_r_user_relation_children for the given user in the instance's
        // school. The method itself does not check the user's role.
        public IDataReader GetParentChildren(int user_id)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_r_user_relation_children"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, user_id);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Returns the P3 style of the school
        /// </summary>
        /// <returns>IDataReader</returns>
        public IDataReader P3StyleGet()
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.style_p3_get"))
            {
                // Reads the style that P3StyleSave writes for the same SchoolId.
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Save the style for the school
        /// </summary>
        public int P3StyleSave(string styleXml, string logo, int? logoId, string logoNavUrl, int? ioslogoId
            , string iosLogoShortName, int? faviconId, int loggedInUserId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.style_p3_save"))
            {
                // Only @school_id is bound raw. Every other value, including the nullable ids and
                // the modifying user, passes through cNull.GetNull first. The logo is sent both as
                // a string and as an id, alongside separate iOS logo and favicon values.
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@style_xml", DbType.String, cNull.GetNull(styleXml));
                _db.AddInParameter(command, "@logo", DbType.String, cNull.GetNull(logo));
                _db.AddInParameter(command, "@logo_id", DbType.Int32, cNull.GetNull(logoId));
                _db.AddInParameter(command, "@logo_nav_url", DbType.String, cNull.GetNull(logoNavUrl));
                _db.AddInParameter(command, "@ios_logo_id", DbType.Int32, cNull.GetNull(ioslogoId));
                _db.AddInParameter(command, "@ios_logo_shortname", DbType.String, cNull.GetNull(iosLogoShortName));
                _db.AddInParameter(command, "@favicon_id", DbType.Int32, cNull.GetNull(faviconId));
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.ExecuteNonQuery(command);
            }

            // Returns the constant 1 regardless of what the procedure did. Failures arrive only as
            // exceptions from ExecuteNonQuery.
            return 1;
        }

        /// <summary>
        /// gets the set of app categories now associated with a school
        /// </summary>
        public IDataReader AppCategoryGet()
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.app_school_categories"))
            {
                // Lists the app categories for the instance's SchoolId only.
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// get the current showing version of a type of thing, like the p3 js that shows on the backend
        /// </summary>
        public IDataReader AppSourceVersionCurrent(string source_type)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.app_source_version_current"))
            {
                // Keyed by source type alone, with no school id. The result therefore does not
                // depend on the instance's SchoolId, and it is the same value AppSourceVersionSet
                // writes.
                _db.AddInParameter(command, "@source_type", DbType.String, source_type);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// updates the app source version for whatever source type
        /// </summary>
        public int AppSourceVersionSet(ISourceVersion version)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.app_source_version_set"))
            {
                // Version and source type are read straight from the ISourceVersion object, so
                // version must not be null. Both strings are bound without cNull.GetNull.
                _db.AddInParameter(command, "@version", DbType.String, version.Version);
                _db.AddInParameter(command, "@source_type", DbType.String, version.SourceType);
                _db.ExecuteNonQuery(command);
            }
            return 1;
        }

        /// <summary>
        /// Read the school table to see what some basic fields are for P3
        /// Like whether the parents should see the P3 front end
        /// </summary>
        /// <returns></returns>
        public IDataReader SchoolStatusGet()
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.p3_school_status_get"))
            {
                // Reads the school flags that SchoolStatusSave writes for the same SchoolId.
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(command);
            }
        }

        // Of the status object only PodiumFrontEndStatus is sent, cast to int, so status must not
        // be null. The numeric value, not a name, is what the procedure receives.
        public int SchoolStatusSave(ISchoolStatus status)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.p3_school_status_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@podium_frontend_status", DbType.Int32, (int)status.PodiumFrontEndStatus);
                _db.ExecuteNonQuery(command);
            }
            return 1;
        }

        /// <summary>
        /// gets the list of Podium PLUS browsers
        /// </summary>
        public IDataReader BrowsersGet(string os)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.browser_list_get"))
            {
                // A null or empty os leaves @os unbound, so the procedure's default applies. This
                // lets one method return both the full browser list and a list filtered by OS.
                if (!string.IsNullOrEmpty(os))
                {
                    _db.AddInParameter(command, "@os", DbType.String, os);
                }
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// gets the list of recommended browsers for the given OS
        /// </summary>
        public IDataReader BrowsersRecommendedGet(string os)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.browser_recommended_get"))
            {
                // Unlike BrowsersGet, os is always bound, even when it is null or empty.
                _db.AddInParameter(command, "@os", DbType.String, os);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// gets browser and os with browser name and major version of browser
        /// </summary>
        public IDataReader BrowserLookup(string os, string browserName, int majorVersion)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.browser_lookup"))
            {
                // All three lookup keys are always bound. majorVersion is an integer, so a caller
                // holding a version such as "120.0.1" must reduce it to 120 before calling.
                _db.AddInParameter(command, "@os", DbType.String, os);
                _db.AddInParameter(command, "@browser_name", DbType.String, browserName);
                _db.AddInParameter(command, "@major_version", DbType.Int32, majorVersion);
                return _db.ExecuteReader(command);
            }
        }

        #region Gradebook Main Page

        /// <summary>
        /// Returns the Grade Book for a given section and Marking Period.
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="markingPeriodId"></param>
        /// <returns></returns>
        public IDataReader GradeBookMainGetLimited(int schoolId, int sectionId, int markingPeriodId, string xml)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.si_gradebook_main_detail_limited"))
            {
                // The limited variant takes a caller-built xml string in place of the date range,
                // date mode, ordering and grouping arguments of GradeBookMainGet. That string is
                // bound as a plain string, not as an XML-typed parameter.
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(command, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(command, "@marking_period_id", DbType.Int32, markingPeriodId);
                _db.AddInParameter(command, "@xml", DbType.String, xml);

                return _db.ExecuteReader(command);
            }
        }
        
        /// <summary>
        /// Returns the Grade Book for a given section and Marking Period.
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="markingPeriodId"></param>
        /// <returns></returns>
        public IDataReader GradeBookMainGet(int schoolId, int sectionId, int markingPeriodId, DateTime dateOne, DateTime dateTwo, int assignOrDue, int orderBy, int groupBy)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.si_gradebook_main_detail"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(command, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(command, "@marking_period_id", DbType.Int32, markingPeriodId);
                // Both dates are required DateTime values and are always sent. Date mode, ordering
                // and grouping are bound as plain integers, and their meaning is decided by the
                // procedure.
                _db.AddInParameter(command, "@date1", DbType.DateTime, dateOne);
                _db.AddInParameter(command, "@date2", DbType.DateTime, dateTwo);
                _db.AddInParameter(command, "@assignORdue", DbType.Int32, assignOrDue);
                _db.AddInParameter(command, "@order_by", DbType.Int32, orderBy);
                _db.AddInParameter(command, "@group_by", DbType.Int32, groupBy);

                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Returns the cumulative grade
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="markingPeriodId"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public IDataReader GradeBookCalculateCumGrade(int schoolId, int sectionId, int markingPeriodId, string studentUserList, int orderBy)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.si_gradebook_calculate_cum_grade"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(command, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(command, "@marking_period_id", DbType.Int32, markingPeriodId);
                // Only the student list passes through cNull.GetNull. Its format is whatever the
                // procedure expects; the method does not split or check it.
                _db.AddInParameter(command, "@student_user_list", DbType.String, cNull.GetNull(studentUserList));
                _db.AddInParameter(command, "@order_by", DbType.Int32, orderBy);

                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Returns the Grade Book inputted section name and point list and due date
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="facultyUserId"></param>
        /// <returns></returns>
        public IDataReader GradeBookMainSectionGet(int schoolId, int sectionId, int facultyUserId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.si_gradebook_main_section_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(command, "@section_id", DbType.Int32, sectionId);
                // Scoped by faculty user as well as by school and section, so two teachers of the
                // same section can get different rows.
                _db.AddInParameter(command, "@faculty_user_id", DbType.Int32, facultyUserId);

                return _db.ExecuteReader(command);
            }
        }
        #endregion

        #region Gradebook Setup

        /// <summary>
        /// sets each of the flags in the gradebook setup.
        /// </summary>
        /// <param name="setup"></param>
        public void GradeBookMainSetupSave(iGradeBookSetup setup)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.si_gradebook_main_setup_save "))
            {
                // Uses the instance's SchoolId, whereas GradeBookSetupGet and GradeBookSetupSave
                // take an explicit schoolId. Two boolean flags and the modifying user are taken
                // straight from the setup object, which must not be null.
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@section_id", DbType.Int32, setup.SectionId);
                _db.AddInParameter(command, "@auto_save", DbType.Boolean, setup.AutoSave);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, setup.last_modify_user_id);
                _db.AddInParameter(command, "@default_current_assign", DbType.Boolean, setup.DefaultCurrentAssign);
                _db.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Returns the Grade Book for all of the user's current sections and marking periods.
        /// </summary>
        /// <param name="user_id"></param>
        public IDataReader GradeBookMyDayGradebooks(int user_id)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.si_gradebook_myday"))
            {
                // The user_id argument is bound as @faculty_user_id, so it should be the id of a
                // teaching user. The school comes from the instance's SchoolId.
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@faculty_user_id", DbType.Int32, user_id);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// saves the spreadsheet to the database based on the main grade book save
        /// </summary>
        public void GradeBookGridSave(int sectionId, int markingPeriodId, string xml, int masterUserId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.si_gradebook_main_save"))
            {

                // Saves the grid xml for one section and marking period in the instance's school.
                // The xml is bound as a plain string, and masterUserId is recorded as the last
                // modifier.
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(command, "@marking_period_id", DbType.Int32, markingPeriodId);
                _db.AddInParameter(command, "@xml", DbType.String, xml);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Gets the Grade Book Setup 
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="sectionId"></param>
        /// <param name="setupBy">0=setupby individual marking periods per section.  1=by all marking periods per section  2= individual marking period for all schools</param>
        public IDataReader GradeBookSetupGet(int schoolId, int sectionId, int setupBy)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.si_gradebook_setup_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(command, "@section_id", DbType.Int32, sectionId);
                // setupBy is passed through as given. The method does not check it against the
                // codes listed above.
                _db.AddInParameter(command, "@setup_by", DbType.Int32, setupBy);
                return _db.ExecuteReader(command);
            }
        }

        /// <summary>
        /// Saves the Grade Book Setup
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="sectionId"></param>
        /// <param name="setupBy">0=setupby individual marking periods per section</param>
        /// <param name="setupDetail">individual details separated by ;.  First field = grade code, second field = point value, but it can be no grade (0) or null</param>
        public void GradeBookSetupSave(int schoolId, int sectionId, int setupBy, string setupDetail, int masterUserId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.si_gradebook_setup_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(command, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(command, "@setup_by", DbType.Int32, setupBy);
                // The setup detail string is bound as DbType.Xml and is handed to the database as
                // XML. The modifying user is bound raw, without cNull.GetNull.
                _db.AddInParameter(command, "@setup_details", DbType.Xml, setupDetail);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Gets the Gradebook display option
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="sectionId"></param>
        /// <param name="markingPeriodId"></param>
        /// <param name="userId"></param>
        public IDataReader GradeBookDisplayOptionGet(int schoolId, int sectionId, int markingPeriodId, int userId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.si_gradebook_display_option_get"))
            {
                // All four keys are required integers and are always bound, so display options are
                // looked up per school, section, marking period and user together.
                _db.AddInParameter(command, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(command, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(command, "@marking_period_id", DbType.Int32, markingPeriodId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(command);
            }
        }

        #endregion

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
    }
}
