/*
 * Runs stored procedures for one school and wraps each one in a single method: phone copying and
 * phone links, user-to-user relationships and their settings, job and education records, directory
 * access roles and the user roles a vendor integration exposes. Every method builds a stored
 * procedure command from the shared _db object and always sends SchoolId first, so each call is
 * limited to the school this provider serves. Read methods hand back an open IDataReader that the
 * caller must close. Write methods run ExecuteNonQuery, and some of them return a new id that the
 * procedure puts in an output parameter. No method depends on another having been called first,
 * and the class keeps no state of its own besides _db and SchoolId.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

using quateBex.nDalInterfaces;
using clEnum;
using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex.nBusObjInterfaces.nUserManagement;


namespace quateBex
{
    [ExcludeFromCodeCoverage]
    public partial class cSqlDataProvider:
        nProvider.cSqlDataProviderBase, IDbDataProvider, IDbDataProviderForAthletics,
        IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress,
        IDbDataProviderForEducation, IDbDataProviderForEmergencyContact,
        IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone,
        IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo,
        IDbDataProviderForSecurity,
        IDbDataProviderForUser,
        IDbDataProviderForVendor, IDbDataProviderForCM,
        IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo,
        IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager,
        IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles,
        IDbDataProviderForGroups, IDbDataProviderForNotification,
        IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal,
        IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium,
        IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews,
        IDbDataProviderForEvents, IDbDataProviderForMobile,
        IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce,
        IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink,
        IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole,
        IDbDataProviderForP3Engine,
        IDbDataProviderForGradeBook, IDbDataProviderForReport,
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

        // Asks dbo.pd_copy_share_user_phone to act on one phone of userId, as chosen by copyShare,
        // and returns the id that the procedure writes to @new_id. The value goes back to the
        // caller unchanged and is not checked here.
        public int PhoneCopyShare(int modifyUserId, int userId, int phoneId, int phoneTypeId, int copyShare)
        {
            int tmpOut;

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_copy_share_user_phone")) {
                   _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@phone_id", DbType.Int32, phoneId);
                _db.AddInParameter(dbCommand, "@phone_type_id", DbType.String, phoneTypeId);
                _db.AddInParameter(dbCommand, "@copy_share", DbType.Int32, copyShare);
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, modifyUserId);

                // The output slot is declared with size sizeof(Int32), which is 4 bytes. It must
                // be added before ExecuteNonQuery so the provider has a place to write the value
                // after the procedure runs.
                _db.AddOutParameter(dbCommand, "@new_id", DbType.Int32, sizeof(Int32));

                _db.ExecuteNonQuery(dbCommand);
                   // The output is read only after ExecuteNonQuery returns. If the procedure
                   // leaves @new_id as SQL NULL, the value comes back as DBNull, and
                   // Convert.ToInt32 throws InvalidCastException instead of returning 0.
                   tmpOut = Convert.ToInt32(_db.GetParameterValue(dbCommand, "@new_id"));
            }
            return tmpOut;
        }

        // Links a phone to a user under a phone type. All three ids come from the IPhoneTypeLink
        // object, and ModUserId is recorded as the modifier. The opposite operation is
        // PhoneIndexDelete, which takes the same three ids as separate arguments.
        public void PhoneIndexAdd(int ModUserId, IPhoneTypeLink phoneLink)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_phone_index_add"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@phone_type_id", DbType.Int32, phoneLink.phone_type_id);
                _db.AddInParameter(dbCommand, "@phone_id", DbType.Int32, phoneLink.phone_id);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, phoneLink.user_id);
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, ModUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Removes the link between a user, a phone type and a phone. Unlike PhoneIndexAdd, this
        // call sends no modifying user id. If the procedure raises an error, the DbException
        // reaches the caller and the using block still disposes the command.
        public void PhoneIndexDelete(int UserID, int phoneTypeId, int phoneId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_phone_index_delete"))
            {
                   _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@phone_type_id", DbType.Int32, phoneTypeId);
                _db.AddInParameter(dbCommand, "@phone_id", DbType.Int32, phoneId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads every relationship entry for the school with no filter and no paging. The overload
        // below does the filtered, paged read through a different procedure.
        public IDataReader RelationshipGet()
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.ws_relationship_get_school"))
            {
                _db.AddInParameter(dbCommand, "@school_id", System.Data.DbType.Int32, SchoolId);
                // Leaving the using block disposes the command but does not close the reader it
                // returned. The caller must close or dispose the reader to release the open
                // connection, and this rule holds for every reader returned in this class.
                return _db.ExecuteReader(dbCommand);
            }
        }


        /// <summary>
        /// Reads the entries for user-to-user relationship
        /// </summary>
        /// <param name="userId">Filter on a specific user if userId specified, else fetch all</param>
        /// <param name="relId">Filter on relationship type if relId specified, else fetch all</param>
        /// <param name="pageNum">The page number to return</param>
        /// <param name="pageSize">The number of entries to include on a page</param>
        public IDataReader RelationshipGet(Int32? userId, Int32? relId, Int32 pageNum, Int32 pageSize)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.ws_relationship_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(dbCommand, "@rel_id", DbType.Int32, cNull.GetNull(relId));
                // The page number and page size are passed to the procedure exactly as given, with
                // no range check. What happens with a zero or negative page depends entirely on
                // dbo.ws_relationship_get.
                _db.AddInParameter(dbCommand, "@page_num", DbType.Int32, pageNum);
                _db.AddInParameter(dbCommand, "@page_size", DbType.Int32, pageSize);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        ///     Get all relationships for a given user.
        /// </summary>
        /// <param name="userId">User Id</param>
        public IDataReader RelationshipExtendedGetByUser(int userId)
        {
            // This uses a different procedure from both RelationshipGet overloads. The userId
            // filter is required here, because the argument is a plain int and cannot be null.
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_relation"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(userId));
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves one relationship between userId1 and userId2 in a single call to
        // dbo.ws_relationship_save. flag is passed through unchanged. The two optional flags are
        // sent as SQL NULL when the caller gives no value.
        public void RelationshipCreate(Int32 userId1, Int32 userId2, cEnum.eUserRelationship relationshipType, Int32 flag, bool? listAsParent, bool? grantParentalAccess)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_relationship_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The enum value is bound as an Int32, so the database receives its underlying
                // number. If eUserRelationship members are renumbered, the ids that the procedure
                // stores change too.
                _db.AddInParameter(dbCommand, "@relationship_id", DbType.Int32, relationshipType);
                _db.AddInParameter(dbCommand, "@user_id1", DbType.Int32, userId1);
                _db.AddInParameter(dbCommand, "@user_id2", DbType.Int32, userId2);
                _db.AddInParameter(dbCommand, "@flag", DbType.Int32, flag);
                // The cast to object is needed because the ?? operator requires both sides to
                // share a type. With it, a null bool? becomes DBNull.Value. For example,
                // listAsParent = null sends SQL NULL, while false sends 0.
                _db.AddInParameter(dbCommand, "@list_as_parent", DbType.Boolean, listAsParent ?? (object)DBNull.Value);
                _db.AddInParameter(dbCommand, "@parental_access_ind", DbType.Boolean, grantParentalAccess ?? (object)DBNull.Value);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Deletes the relationship of the given type between the two users, using the same user
        // order as RelationshipCreate. The procedure takes the type as @rel_id rather than
        // @relationship_id, because each procedure binds its own parameter names.
        public void RelationshipDelete(Int32 userId1, Int32 userId2, cEnum.eUserRelationship relationshipType)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_relationship_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id1", DbType.Int32, userId1);
                _db.AddInParameter(dbCommand, "@user_id2", DbType.Int32, userId2);
                _db.AddInParameter(dbCommand, "@rel_id", DbType.Int32, relationshipType);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        ///     Get Relationship Setting for a user
        /// </summary>
        /// <param name="userId">user id</param>
        /// <param name="requestorId">requestor id</param>
        /// <returns>IDataReader to read resulting records</returns>
        public IDataReader RelationshipSettingsGet(int userId, Int32 requestorId)
        {
            // The procedure receives both the user whose settings are read and the user making the
            // request. Any difference in what the requestor may see is decided inside
            // dbo.pd_relationship_settings.
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_relationship_settings"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@requestor_id", DbType.Int32, requestorId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // relXml is sent as plain text through DbType.String, so this method does not check it.
        // Whether the XML is well formed and has the right shape is entirely up to
        // dbo.pd_relationship_settings_save.
        public void RelationshipSettingsSave(Int32 userId, string relXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_relationship_settings_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@rel_xml", DbType.String, relXml);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // This calls a different procedure from RelationshipSettingsSave. It passes no user id, so
        // whatever users the change affects must be named inside relXml. It also records
        // modifyUserId as the last modifier, which the other save does not.
        public void RelationshipSettingsSaveAndDelete(int modifyUserId, string relXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.relationship_settings_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@rel_xml", DbType.String, relXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads a user's business records through dbo.pd_r_user_business, which differs from
        // OccupationGet. The plain int userId goes through cNull.GetNull_Obsolete<int> with the
        // type argument written out.
        public IDataReader OccupationPlusTypeGetByUser(int userId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_business"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                return (IDataReader)_db.ExecuteReader(dbCommand);
            }
        }

        // Either filter may be null. Both are passed through cNull.GetNull_Obsolete, and how a
        // missing filter is treated is decided inside dbo.ws_business_get.
        public IDataReader OccupationGet(Int32? userId, Int32? businessId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.ws_business_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull_Obsolete(userId));
                _db.AddInParameter(dbCommand, "@business_id", DbType.Int32, cNull.GetNull_Obsolete(businessId));
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Inserts one business record for sObj.user_id and returns the id that the procedure
        // writes to @business_id. Most optional fields go through cNull.GetNull. matching_gift and
        // current are sent exactly as they are.
        public int OccupationAddCurrent(int modifyUserId, IOccupation sObj)
        {
            int tmpOut;

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_business_add"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, sObj.user_id);
                _db.AddInParameter(dbCommand, "@business_name", DbType.String, cNull.GetNull(sObj.business_name));
                _db.AddInParameter(dbCommand, "@job_title", DbType.String, cNull.GetNull(sObj.job_title));
                _db.AddInParameter(dbCommand, "@business_url", DbType.String, cNull.GetNull(sObj.business_url));
                _db.AddInParameter(dbCommand, "@industry", DbType.String, cNull.GetNull(sObj.industry));
                _db.AddInParameter(dbCommand, "@organization", DbType.String, cNull.GetNull(sObj.organization));
                _db.AddInParameter(dbCommand, "@occupation", DbType.String, cNull.GetNull(sObj.occupation));
                _db.AddInParameter(dbCommand, "@matching_gift", DbType.Boolean, sObj.matching_gift);
                _db.AddInParameter(dbCommand, "@begin_date", DbType.DateTime, cNull.GetNull(sObj.begin_date));
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, cNull.GetNull(sObj.end_date));
                _db.AddInParameter(dbCommand, "@specialty", DbType.String, cNull.GetNull(sObj.specialty));
                _db.AddInParameter(dbCommand, "@parent_company", DbType.String, cNull.GetNull(sObj.parent_company));
                _db.AddInParameter(dbCommand, "@job_function", DbType.String, cNull.GetNull(sObj.job_function));
                _db.AddInParameter(dbCommand, "@years_employed", DbType.Int32, cNull.GetNull(sObj.years_employed));
                _db.AddInParameter(dbCommand, "@employmentstatus_id", DbType.Int32, cNull.GetNull(sObj.employmentstatus_id));
                _db.AddInParameter(dbCommand, "@include_mentor", DbType.Boolean, cNull.GetNull(sObj.include_mentor));
                // current is passed as a plain Boolean, and the same flag is what
                // OccupationDeleteCurrent sends when it removes a record.
                _db.AddInParameter(dbCommand, "@current", DbType.Boolean, sObj.current);
                _db.AddInParameter(dbCommand, "@mnt_group_id_ind", DbType.Int32, cNull.GetNull(sObj.mnt_group_id_ind));
                _db.AddInParameter(dbCommand, "@mnt_group_id_occ", DbType.Int32, cNull.GetNull(sObj.mnt_group_id_occ));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));

                // The new record's id comes back through this output parameter. It is read only
                // after ExecuteNonQuery, and the same DBNull rule as in PhoneCopyShare applies.
                _db.AddOutParameter(dbCommand, "@business_id", DbType.Int32, sizeof(Int32));

                _db.ExecuteNonQuery(dbCommand);
                tmpOut = Convert.ToInt32(_db.GetParameterValue(dbCommand, "@business_id"));
            }
            return tmpOut;
        }

        // Deletes one business record by user, business id and the current flag. modifyUserId is
        // taken as an argument, but it is not added to the command.
        public void OccupationDeleteCurrent(int modifyUserId, int userId, int businessId, bool current)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_business_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@bizid", DbType.Int32, businessId);
                _db.AddInParameter(dbCommand, "@current", DbType.Boolean, current);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Updates an existing record, which is found by sObj.user_id and sObj.business_id and sent
        // as @bizid. It returns the @business_id output of dbo.pd_r_user_business_save. The field
        // list matches OccupationAddCurrent, but it calls a different procedure and adds
        // @fields_to_null.
        public int OccupationUpdate(int modifyUserId, IOccupation sObj, string[] propertiesToUpdate)
        {
            int tmpOut;

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_business_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, sObj.user_id);
                _db.AddInParameter(dbCommand, "@bizid", DbType.Int32, sObj.business_id);
                _db.AddInParameter(dbCommand, "@business_name", DbType.String, cNull.GetNull(sObj.business_name));
                _db.AddInParameter(dbCommand, "@job_title", DbType.String, cNull.GetNull(sObj.job_title));
                _db.AddInParameter(dbCommand, "@business_url", DbType.String, cNull.GetNull(sObj.business_url));
                _db.AddInParameter(dbCommand, "@industry", DbType.String, cNull.GetNull(sObj.industry));
                _db.AddInParameter(dbCommand, "@organization", DbType.String, cNull.GetNull(sObj.organization));
                _db.AddInParameter(dbCommand, "@occupation", DbType.String, cNull.GetNull(sObj.occupation));
                _db.AddInParameter(dbCommand, "@matching_gift", DbType.Boolean, sObj.matching_gift);
                _db.AddInParameter(dbCommand, "@begin_date", DbType.DateTime, cNull.GetNull(sObj.begin_date));
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, cNull.GetNull(sObj.end_date));
                _db.AddInParameter(dbCommand, "@specialty", DbType.String, cNull.GetNull(sObj.specialty));
                _db.AddInParameter(dbCommand, "@parent_company", DbType.String, cNull.GetNull(sObj.parent_company));
                _db.AddInParameter(dbCommand, "@job_function", DbType.String, cNull.GetNull(sObj.job_function));
                _db.AddInParameter(dbCommand, "@years_employed", DbType.Int32, cNull.GetNull(sObj.years_employed));
                _db.AddInParameter(dbCommand, "@employmentstatus_id", DbType.Int32, cNull.GetNull(sObj.employmentstatus_id));
                // Unlike the add path, this update always passes null for include_mentor and both
                // mnt_group ids. Whatever sObj holds for those three values never reaches the
                // database from this method.
                _db.AddInParameter(dbCommand, "@include_mentor", DbType.Boolean, null);
                _db.AddInParameter(dbCommand, "@current", DbType.Boolean, sObj.current);
                _db.AddInParameter(dbCommand, "@mnt_group_id_ind", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@mnt_group_id_occ", DbType.Int32, null);
                // The FieldsToNull collection is turned into one string by
                // cNull.ConvertToCommaSepString and then wrapped by cNull.GetNull. This is the
                // only parameter through which an update names the fields to clear.
                _db.AddInParameter(dbCommand, "@fields_to_null", DbType.String, cNull.GetNull(cNull.ConvertToCommaSepString(sObj.FieldsToNull)));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));

                _db.AddOutParameter(dbCommand, "@business_id", DbType.Int32, sizeof(Int32));

                _db.ExecuteNonQuery(dbCommand);
                // Same DBNull rule as the other output reads: if @business_id comes back as SQL
                // NULL, Convert.ToInt32 throws.
                tmpOut = Convert.ToInt32(_db.GetParameterValue(dbCommand, "@business_id"));
            }
            return tmpOut;
        }

        // Lists a user's education entries through dbo.pd_r_user_education. A null userId is
        // passed through cNull.GetNull_Obsolete, and the procedure decides what a missing user
        // means.
        public IDataReader EducationGetList(Int32? userId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_education"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull_Obsolete(userId));
                return (IDataReader)_db.ExecuteReader(dbCommand);
            }
        }

        // Either filter may be null, the same as in OccupationGet. This reads through
        // dbo.ws_education_get, which differs from EducationGetList.
        public IDataReader EducationGet(Int32? userId, Int32? educationId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.ws_education_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull_Obsolete(userId));
                _db.AddInParameter(dbCommand, "@education_id", DbType.Int32, cNull.GetNull_Obsolete(educationId));
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Inserts one education entry for sObj.user_id and returns the new id from the
        // @education_id output. Here the sort order is named @sortorder, while EducationUpdate
        // uses @sort_order, so each procedure's own parameter name must be kept.
        public Int32 EducationAdd(int modifyUserId, IEducation sObj)
        {
            Int32 tmpOut;

            using (var  dbCommand = _db.GetStoredProcCommand("dbo.ws_education_add"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, sObj.user_id);
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
                _db.AddInParameter(dbCommand, "@school", DbType.String, cNull.GetNull(sObj.school));
                _db.AddInParameter(dbCommand, "@degree", DbType.String, cNull.GetNull(sObj.degree));
                _db.AddInParameter(dbCommand, "@grad_year", DbType.String, cNull.GetNull(sObj.grad_year));
                _db.AddInParameter(dbCommand, "@major", DbType.String, cNull.GetNull(sObj.major));
                _db.AddInParameter(dbCommand, "@field", DbType.String, cNull.GetNull(sObj.field));
                _db.AddInParameter(dbCommand, "@sortorder", DbType.Int32, cNull.GetNull(sObj.sort_order));

                _db.AddOutParameter(dbCommand, "@education_id", System.Data.DbType.Int32, sizeof(Int32));

                _db.ExecuteNonQuery(dbCommand);
                // The new id is converted after execution. A SQL NULL output makes Convert.ToInt32
                // throw instead of returning 0.
                tmpOut = Convert.ToInt32(_db.GetParameterValue(dbCommand, "@education_id"));
            }
            return tmpOut;
        }

        // Deletes an education entry by its id within the school. The value returned is always the
        // educationId that was passed in. It does not come from the database, so it does not show
        // whether a row was actually removed.
        public Int32 EducationDelete(Int32 educationId)
        {
            Int32 tmpOut;

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_education_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, educationId);
                _db.ExecuteNonQuery(dbCommand);
                tmpOut = educationId;
            }
            return tmpOut;
        }

        // Saves changes to an existing entry, which is found by education.user_id and
        // education.id. The three mnt_group ids are always sent as null. fields_to_null names the
        // fields to clear, in the same way as OccupationUpdate.
        public void EducationUpdate(int modUserId, IEducation education)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_education_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, education.user_id);
                _db.AddInParameter(dbCommand, "@education_id", DbType.Int32, education.id);
                _db.AddInParameter(dbCommand, "@school", DbType.String, cNull.GetNull(education.school));
                _db.AddInParameter(dbCommand, "@degree", DbType.String, cNull.GetNull(education.degree));
                _db.AddInParameter(dbCommand, "@grad_year", DbType.String, cNull.GetNull(education.grad_year));
                _db.AddInParameter(dbCommand, "@major", DbType.String, cNull.GetNull(education.major));
                _db.AddInParameter(dbCommand, "@field", DbType.String, cNull.GetNull(education.field));
                // Unlike the other fields, sort_order is bound directly without cNull.GetNull,
                // which matches the add path's wrapped @sortorder in value but not in handling.
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, education.sort_order);
                _db.AddInParameter(dbCommand, "@mnt_group_id_school", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@mnt_group_id_degree", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@mnt_group_id_major", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@fields_to_null", DbType.String, cNull.GetNull(cNull.ConvertToCommaSepString(education.FieldsToNull)));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }


        #region Directory Access

        // Reads the directory access roles for one user within the school. The reader must be
        // closed by the caller.
        public IDataReader DirectoryRoleListGetByUserId(int UserId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_user_directory_access"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(UserId));
                return (IDataReader)_db.ExecuteReader(dbCommand);
            }
        }

        #endregion


        #region RoleList

        // Lists the roles that one vendor integration exposes for this school, selected by vendor
        // id and integration type.
        public IDataReader RoleListVendorInstanceGet(int vendorId, cEnum.IntgIntegrationType integrationType)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.intg_vendor_roles_school_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, cNull.GetNull(vendorId));
                // Convert.ToInt32 on the enum yields its underlying number. For example, a member
                // declared with value 3 is sent as 3, so renumbering IntgIntegrationType changes
                // which integration type is requested.
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(integrationType)));

                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion



    }
}
