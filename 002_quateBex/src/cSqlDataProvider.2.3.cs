/*
 * Runs one stored procedure per method for people records: vendor-sync lookups, user counts and
 * paged lists, inserts, updates, deletes, and creating a related person tied to an existing user.
 * Every method builds a command on the shared _db object, binds parameters by name, runs it, and
 * then returns a reader or DataSet, reads an output parameter for a new id, or returns nothing.
 * Most methods scope the call to the provider's SchoolId, but UserEmailUpdate and UserInternetGet
 * take the school from their inputs. UserExendedUpdate chains several save methods in a fixed
 * order, starting with UserMainSave. Readers returned here are still open when the method exits,
 * so callers must close them.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider : nDalInterfaces.IDbDataProvider,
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
                                    nDalInterfaces.IDbDataProviderForAdmProcessFile,
                                    nDalInterfaces.IDbDataProviderForEEConnect,
                                    nDalInterfaces.IDbDataProviderForAdmNeedsChecklist,
                                    nDalInterfaces.IDbDataProviderForVenue,
                                    nDalInterfaces.IDbDataProviderForSchoolForm,
                                    nDalInterfaces.IDbDataProviderForMedical,
                                    nDalInterfaces.IDbDataProviderForTransferSchool,
                                    nDalInterfaces.IDbDataProviderPreferenceSetting
    {
        // Looks up one person for a vendor integration by the id the outside system uses. It calls
        // the same procedure as UserFullSyncGet, but binds only the school, external id, vendor,
        // integration type and API URL, with no @full_sync_ind, @role_id or @marker. The caller
        // owns the returned reader and must close or dispose it. The using block disposes only the
        // command object, and with the Enterprise Library the connection is released when the
        // reader is closed.
        public IDataReader UserByExternalIdGet(string externalUserId, cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType, string apiUrl)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.user_changed_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@external_user_id", DbType.String, externalUserId);
                // Both enum values are converted to their underlying integers before binding, so
                // the procedure receives numeric ids and renumbering either enum changes what is
                // sent.
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(vendor)));
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(integrationType)));
                _db.AddInParameter(command, "@api_url", DbType.String, cNull.GetNull(apiUrl));

                return _db.ExecuteReader(command);
            }
        }

        // Fetches users for a full vendor sync through dbo.user_changed_get, the same procedure
        // the single-user lookup in UserByExternalIdGet uses, with optional role filters added.
        // Here roleId and baseRoleId are strings, while UserGetLimited takes its role as an int.
        // The returned reader must be closed by the caller.
        public IDataReader UserFullSyncGet(string roleId, string baseRoleId, int? marker, cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType, string apiUrl)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.user_changed_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@role_id", DbType.String, cNull.GetNull(roleId));
                _db.AddInParameter(command, "@base_role_id", DbType.String, cNull.GetNull(baseRoleId));
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(vendor)));
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(integrationType)));
                _db.AddInParameter(command, "@api_url", DbType.String, cNull.GetNull(apiUrl));
                // Always 1 on this path, and it is the parameter that separates this call from the
                // external-id lookup, which never sends it.
                _db.AddInParameter(command, "@full_sync_ind", DbType.Int32, 1);

                // When marker is null the @marker parameter is left off entirely rather than
                // bound, so SQL Server applies whatever default the procedure declares for it; for
                // example, marker 500 binds @marker = 500, while null sends no @marker at all.
                if (marker.HasValue)
                {
                    _db.AddInParameter(command, "@marker", DbType.Int32, marker.Value);
                }

                return _db.ExecuteReader(command);
            }
        }

        // Returns user counts for the provider's school, optionally narrowed by base role.
        // ExecuteDataSet reads the whole result before returning, so unlike the reader methods
        // nothing is left open for the caller. baseRoleId passes through cNull.GetNull, and the
        // procedure decides how a missing filter is treated.
        public DataSet UserCountGet(string baseRoleId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.user_count_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@base_role_id", DbType.String, cNull.GetNull(baseRoleId));

                return _db.ExecuteDataSet(command);
            }
        }

        // Inserts a user from the extended shape and returns the id the procedure writes to
        // @userid. It calls the same dbo.ws_user_insert as UserInsert but also sends boarding or
        // day, living status, deceased flag and date, ethnicity, citizenship and personal web
        // address. It also takes publish_user_page from the object instead of forcing true. Each
        // method binds its own parameter set by name, so both lists must be kept in step when the
        // procedure changes.
        public int UserExtendedInsert(int modifyUserId, nBusObjInterfaces.nUserManagement.IUserExtended user)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_user_insert"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@firstname", DbType.String, cNull.GetNull(user.firstname));
                _db.AddInParameter(command, "@lastname", DbType.String, cNull.GetNull(user.lastname));
                _db.AddInParameter(command, "@maidenname", DbType.String, cNull.GetNull(user.maidenname));
                _db.AddInParameter(command, "@password", DbType.String, cNull.GetNull(user.password));
                _db.AddInParameter(command, "@temp_password", DbType.String, cNull.GetNull(user.temp_password));
                // The object's host_id is sent as @conversion_string; both insert methods and
                // UserMainSave share this mapping, so changing it in only one place would make
                // them disagree.
                _db.AddInParameter(command, "@conversion_string", DbType.String, cNull.GetNull(user.host_id));
                _db.AddInParameter(command, "@user_name", DbType.String, cNull.GetNull(user.user_name));
                _db.AddInParameter(command, "@prefix", DbType.String, cNull.GetNull(user.prefix));
                _db.AddInParameter(command, "@suffix", DbType.String, cNull.GetNull(user.suffix));
                _db.AddInParameter(command, "@middlename", DbType.String, cNull.GetNull(user.middlename));
                _db.AddInParameter(command, "@other_lastname", DbType.String, cNull.GetNull(user.other_lastname));
                _db.AddInParameter(command, "@nickname", DbType.String, cNull.GetNull(user.nickname));
                // modifyUserId is recorded as the person making the change and goes through
                // cNull.GetNull like the nullable fields, although it is a plain int here.
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
                _db.AddInParameter(command, "@email", DbType.String, cNull.GetNull(user.email));
                _db.AddInParameter(command, "@gender", DbType.String, cNull.GetNull(user.gender));
                _db.AddInParameter(command, "@dob", DbType.DateTime, cNull.GetNull(user.dob));
                _db.AddInParameter(command, "@boarding_or_day", DbType.String, cNull.GetNull(user.boarding_or_day));
                _db.AddInParameter(command, "@affiliation", DbType.String, cNull.GetNull(user.affiliation));
                _db.AddInParameter(command, "@living_status", DbType.String, cNull.GetNull(user.living_status));
                _db.AddInParameter(command, "@greeting", DbType.String, cNull.GetNull(user.greeting));
                _db.AddInParameter(command, "@retire_date", DbType.DateTime, cNull.GetNull(user.retire_date));
                _db.AddInParameter(command, "@cc_email", DbType.String, cNull.GetNull(user.cc_email));
                _db.AddInParameter(command, "@email_bad", DbType.String, cNull.GetNull(user.email_bad));
                _db.AddInParameter(command, "@cc_email_bad", DbType.String, cNull.GetNull(user.cc_email_bad));
                _db.AddInParameter(command, "@religion_type_id", DbType.Int32, cNull.GetNull(user.religion_type_id));
                _db.AddInParameter(command, "@deceased", DbType.Boolean, cNull.GetNull(user.deceased));
                _db.AddInParameter(command, "@deceased_date", DbType.DateTime, cNull.GetNull(user.deceased_date));
                _db.AddInParameter(command, "@ethnicity_type_id", DbType.Int32, cNull.GetNull(user.ethnicity_type_id));
                _db.AddInParameter(command, "@citizenship", DbType.String, cNull.GetNull(user.citizenship));
                _db.AddInParameter(command, "@personal_web", DbType.String, cNull.GetNull(user.personal_web));
                _db.AddInParameter(command, "@publish_user_page", DbType.Boolean, cNull.GetNull(user.publish_user_page));
                // Size 4 matches the four bytes of an Int32. The procedure must assign @userid for
                // this method to return a usable id.
                _db.AddOutParameter(command, "@userid", DbType.Int32, 4);

                _db.ExecuteNonQuery(command);

                // The output is read only after ExecuteNonQuery completes. If the procedure leaves
                // @userid null, Convert.ToInt32 on DBNull.Value throws InvalidCastException rather
                // than returning 0.
                return Convert.ToInt32(_db.GetParameterValue(command, "@userid"));
            }
        }

        // Inserts a user from the basic IUser shape through the same procedure as
        // UserExtendedInsert and returns the new id from @userid. It leaves out the extended-only
        // parameters, so their values come from whatever defaults the procedure declares, and it
        // always marks the user page as published.
        public int UserInsert(int modifyUserId, nBusObjInterfaces.nUserManagement.IUser user)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_user_insert"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@firstname", DbType.String, cNull.GetNull(user.firstname));
                _db.AddInParameter(command, "@lastname", DbType.String, cNull.GetNull(user.lastname));
                _db.AddInParameter(command, "@maidenname", DbType.String, cNull.GetNull(user.maidenname));
                _db.AddInParameter(command, "@password", DbType.String, cNull.GetNull(user.password));
                _db.AddInParameter(command, "@temp_password", DbType.String, cNull.GetNull(user.temp_password));
                _db.AddInParameter(command, "@conversion_string", DbType.String, cNull.GetNull(user.host_id));
                _db.AddInParameter(command, "@user_name", DbType.String, cNull.GetNull(user.user_name));
                _db.AddInParameter(command, "@prefix", DbType.String, cNull.GetNull(user.prefix));
                _db.AddInParameter(command, "@suffix", DbType.String, cNull.GetNull(user.suffix));
                _db.AddInParameter(command, "@middlename", DbType.String, cNull.GetNull(user.middlename));
                _db.AddInParameter(command, "@other_lastname", DbType.String, cNull.GetNull(user.other_lastname));
                _db.AddInParameter(command, "@nickname", DbType.String, cNull.GetNull(user.nickname));
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
                _db.AddInParameter(command, "@email", DbType.String, cNull.GetNull(user.email));
                _db.AddInParameter(command, "@gender", DbType.String, cNull.GetNull(user.gender));
                _db.AddInParameter(command, "@dob", DbType.DateTime, cNull.GetNull(user.dob));
                _db.AddInParameter(command, "@affiliation", DbType.String, cNull.GetNull(user.affiliation));
                _db.AddInParameter(command, "@greeting", DbType.String, cNull.GetNull(user.greeting));
                _db.AddInParameter(command, "@retire_date", DbType.DateTime, cNull.GetNull(user.retire_date));
                _db.AddInParameter(command, "@cc_email", DbType.String, cNull.GetNull(user.cc_email));
                _db.AddInParameter(command, "@email_bad", DbType.String, cNull.GetNull(user.email_bad));
                _db.AddInParameter(command, "@cc_email_bad", DbType.String, cNull.GetNull(user.cc_email_bad));
                _db.AddInParameter(command, "@religion_type_id", DbType.Int32, cNull.GetNull(user.religion_type_id));
                // Hard-coded true, so every user created through this path gets @publish_user_page
                // set, whereas UserExtendedInsert takes the value from user.publish_user_page.
                _db.AddInParameter(command, "@publish_user_page", DbType.Boolean, true);
                _db.AddOutParameter(command, "@userid", DbType.Int32, 4);

                _db.ExecuteNonQuery(command);

                // Output handling matches UserExtendedInsert: a null @userid makes Convert.ToInt32
                // throw instead of yielding a default.
                return Convert.ToInt32(_db.GetParameterValue(command, "@userid"));
            }
        }

        // Creates a new person and links them to an existing user in one procedure call, returning
        // the new person's id from @new_user_id. userId identifies the existing user and relId is
        // sent as @relationship_id. relationshipTypeId, listAsParent and parentalAccess are
        // optional ints passed through cNull.GetNull. The names arrive as separate arguments
        // rather than as an IUser object, so a new field has to be added both to this signature
        // and to the bound parameters.
        public int CreateUserAndRelationship(string firstName, string lastName, string userName, string middleName, string prefix, string suffix, string maidenName,
                                                    string nickName, string email, string tempPassword, int relId, int? listAsParent, int? parentalAccess, int modifyUserId, int userId, int? relationshipTypeId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_add_new_rel_user_driver"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(command, "@relationship_id", DbType.Int32, relId);
                _db.AddInParameter(command, "@firstname", DbType.String, cNull.GetNull(firstName));
                _db.AddInParameter(command, "@lastname", DbType.String, cNull.GetNull(lastName));
                _db.AddInParameter(command, "@username", DbType.String, cNull.GetNull(userName));
                _db.AddInParameter(command, "@middlename", DbType.String, cNull.GetNull(middleName));
                _db.AddInParameter(command, "@prefix", DbType.String, cNull.GetNull(prefix));
                _db.AddInParameter(command, "@suffix", DbType.String, cNull.GetNull(suffix));
                _db.AddInParameter(command, "@maidenname", DbType.String, cNull.GetNull(maidenName));
                _db.AddInParameter(command, "@nickname", DbType.String, cNull.GetNull(nickName));
                _db.AddInParameter(command, "@email", DbType.String, cNull.GetNull(email));
                // These two are nullable ints rather than bools, so the procedure receives integer
                // flags; for example, listAsParent 1 binds @list_as_parent as 1.
                _db.AddInParameter(command, "@list_as_parent", DbType.Int32, cNull.GetNull(listAsParent));
                _db.AddInParameter(command, "@parental_access_ind", DbType.Int32, cNull.GetNull(parentalAccess));
                _db.AddInParameter(command, "@relationship_type_id", DbType.Int32, cNull.GetNull(relationshipTypeId));
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
                _db.AddOutParameter(command, "@new_user_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(command);
                // Read only after ExecuteNonQuery returns. As with the insert methods, a null
                // @new_user_id makes Convert.ToInt32 throw InvalidCastException.
                return Convert.ToInt32(_db.GetParameterValue(command, "@new_user_id"));
            }
        }

        // Updates a basic user by delegating entirely to UserSave, so any change to what gets
        // saved belongs there; unlike UserExendedUpdate it makes a single call.
        public void UserUpdate(int modifyUserId, nBusObjInterfaces.nUserManagement.IUser user)
        {
            UserSave(modifyUserId, user);
        }

        // Updates an extended user as four separate saves in a fixed order: the main fields
        // through UserMainSave, then the Misc, Parameter and SchoolDefinedField saves. An
        // exception from any step stops the steps after it from running.
        public void UserExendedUpdate(int modifyUserId, nBusObjInterfaces.nUserManagement.IUserExtended user)
        {
            // updateSsn is false on this path, so @update_ssn is sent as false even though
            // user.ssn is still bound; the integer UserMainSave returns is ignored.
            UserMainSave(modifyUserId, user, false);
            UserMiscSave(modifyUserId, user);
            UserParameterSave(modifyUserId, user);
            UserSchoolDefinedFieldSave(modifyUserId, user);
        }

        // Deletes a user of the provider's school through dbo.pd_delete_user and records
        // ModifyUserId as the person making the change. UserId is bound as a raw int, while
        // ModifyUserId goes through cNull.GetNull. The method returns nothing, so a failure
        // reaches the caller only as an exception from ExecuteNonQuery.
        public void UserDelete(int ModifyUserId, int UserId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_delete_user"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, UserId);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, cNull.GetNull(ModifyUserId));

                _db.ExecuteNonQuery(command);
            }
        }

        // Pages through users in one role for the provider's school. byBaseRole is sent as
        // @base_role_ind alongside roleId. pageNum and pageSize are sent unchecked, so the
        // procedure decides whether pages count from 0 or 1 and how a zero size is treated. The
        // returned reader must be closed by the caller.
        public IDataReader UserGetLimited(int roleId, bool byBaseRole, int pageNum, int pageSize)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_user_get_limited"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@role_id", DbType.Int32, roleId);
                _db.AddInParameter(command, "@base_role_ind", DbType.Boolean, byBaseRole);
                _db.AddInParameter(command, "@page_num", DbType.Int32, pageNum);
                _db.AddInParameter(command, "@page_size", DbType.Int32, pageSize);

                return _db.ExecuteReader(command);
            }
        }

        // Saves only the email address for one user. Unlike the other writers, it takes the school
        // id and the modifying user from the user object rather than from the provider's SchoolId
        // and a separate argument. The object must therefore have school_id, user_id and
        // last_modify_user_id set before the call. Only email goes through cNull.GetNull; the
        // three ids are bound as they are.
        public void UserEmailUpdate(nBusObjInterfaces.nUserManagement.IUser user)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_user_email_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, user.school_id);
                _db.AddInParameter(command, "@user_id", DbType.Int32, user.user_id);
                _db.AddInParameter(command, "@email", DbType.String, cNull.GetNull(user.email));
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, user.last_modify_user_id);

                _db.ExecuteNonQuery(command);
            }
        }

        // Returns a reader from dbo.pd_r_user_internet for one user. The SchoolID argument is
        // bound instead of the provider's SchoolId, so a caller can query a school other than the
        // one the provider is set to. The reader must be closed by the caller.
        public IDataReader UserInternetGet(int SchoolID, int UserID)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_r_user_internet"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolID);
                _db.AddInParameter(command, "@user_id", DbType.Int32, UserID);

                return _db.ExecuteReader(command);
            }
        }

        // Saves the core user fields through dbo.pd_user_main_save, including grad year and SSN,
        // which neither insert method sends. updateSsn goes to @update_ssn alongside the ssn
        // value, and UserExendedUpdate always passes false. No output parameter is added, so
        // nothing comes back from the procedure, and the method returns -1 on every call that
        // completes.
        public int UserMainSave(int modifyUserId, nBusObjInterfaces.nUserManagement.IUser user, bool updateSsn)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_user_main_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                // user_id goes through cNull.GetNull here, unlike UserDelete and UserEmailUpdate,
                // which bind their user ids directly.
                _db.AddInParameter(command, "@user_id", DbType.Int32, cNull.GetNull(user.user_id));
                _db.AddInParameter(command, "@firstname", DbType.String, cNull.GetNull(user.firstname));
                _db.AddInParameter(command, "@lastname", DbType.String, cNull.GetNull(user.lastname));
                _db.AddInParameter(command, "@grad_year", DbType.String, cNull.GetNull(user.grad_year));
                _db.AddInParameter(command, "@email", DbType.String, cNull.GetNull(user.email));
                _db.AddInParameter(command, "@username", DbType.String, cNull.GetNull(user.user_name));
                _db.AddInParameter(command, "@conversion_string", DbType.String, cNull.GetNull(user.host_id));
                _db.AddInParameter(command, "@greeting", DbType.String, cNull.GetNull(user.greeting));
                _db.AddInParameter(command, "@maidenname", DbType.String, cNull.GetNull(user.maidenname));
                _db.AddInParameter(command, "@nickname", DbType.String, cNull.GetNull(user.nickname));
                _db.AddInParameter(command, "@prefix", DbType.String, cNull.GetNull(user.prefix));
                _db.AddInParameter(command, "@suffix", DbType.String, cNull.GetNull(user.suffix));
                _db.AddInParameter(command, "@middlename", DbType.String, cNull.GetNull(user.middlename));
                _db.AddInParameter(command, "@ssn", DbType.String, cNull.GetNull(user.ssn));
                _db.AddInParameter(command, "@email_bad", DbType.String, cNull.GetNull(user.email_bad));
                _db.AddInParameter(command, "@retire_date", DbType.DateTime, cNull.GetNull(user.retire_date));
                _db.AddInParameter(command, "@affiliation", DbType.String, cNull.GetNull(user.affiliation));
                _db.AddInParameter(command, "@other_lastname", DbType.String, cNull.GetNull(user.other_lastname));
                _db.AddInParameter(command, "@cc_email", DbType.String, cNull.GetNull(user.cc_email));
                _db.AddInParameter(command, "@cc_email_bad", DbType.String, cNull.GetNull(user.cc_email_bad));
                _db.AddInParameter(command, "@religion_type_id", DbType.Int32, cNull.GetNull(user.religion_type_id));
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
                _db.AddInParameter(command, "@update_ssn", DbType.Boolean, updateSsn);

                _db.ExecuteNonQuery(command);
                // A fixed -1, not a row count or an id, so callers cannot use it to tell whether a
                // row was changed.
                return -1;
            }
        }

    }
}
