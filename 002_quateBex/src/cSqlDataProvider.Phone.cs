/*
 * Reads and writes a user's addresses, phone numbers, relationships and occupations, and loads the
 * country, state and province lists. Every method follows the same pattern: it builds a
 * stored-procedure command from the shared _db instance, binds SchoolId and the caller's values as
 * parameters, and executes it. Lookups hand back an open IDataReader. Writes return nothing,
 * except copy/share and add calls, which read the new record's id from an output parameter.
 * Nothing is cached between calls, so the only shared state is _db and SchoolId. Each method
 * stands alone with no required call order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Security.Cryptography;


using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization
        , IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact
        , IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship
        , IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser
        , IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio
        , IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager
        , IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups
        , IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal
        , IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage
        , IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile
        , IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink
        , IDbDataProviderForDownload, IDbDataProviderForImpersonate
        , IDbDataProviderForWhConsole
        , IDbDataProviderForP3Engine, IDbDataProviderForGradeBook
        , IDbDataProviderForReport
        , IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect
        , IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment
        , IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote
        , IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion,
        IDbDataProviderForAdmissions, IDbDataProviderForRssReader,
        IDbDataProviderForGuidedTour,
        IDbDataProviderForOnlineSignup,
        IDbDataProviderForOnlineApplication
       ,IDbDataProviderForList
        , IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund
        , IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField
        , IDbDataProviderForMonitorTeam
        , IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM
        , IDbDataProviderForLearningProfile, IDbDataProviderForAssessnent
        , IDbDataProviderForEnrollmentContract
        , IDbDataProviderForAward, IDbDataProviderForAdmissionsTest
        , IDbDataProviderForScheduleMaker
        , IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging
        , IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester
        , IDbDataProviderForAdmChecklist
        , IDbDataProviderForInquiry
        , IDbDataProviderForPeopleFinder
        , IDbDataProviderForAssignmentCenter
        , IDbDataProviderForGroupPageAccess
        , IDbDataProviderForScoreboardSettings
        , IDbDataProviderForTestScores
        , IDbDataProviderForInterests
        , IDbDataProviderForProspectChecklist
        , IDbDataProviderPreferenceSetting
        , IDbDataProviderForAdmProcessFile
        , IDbDataProviderForEEConnect
        , IDbDataProviderForAdmNeedsChecklist
        , IDbDataProviderForVenue
        , IDbDataProviderForSchoolForm
        , IDbDataProviderForMedical
        , IDbDataProviderForTransferSchool
    {
        #region Address
        // Sends every address field in a single call, so the procedure receives the whole record
        // each time. Most string fields pass through cNull.GetNull before binding. The user
        // recorded as last modifier is loggedInUserId.
        public void AddressSave(int loggedInUserId, IAddress address)
        {
            // The using block disposes the command once ExecuteNonQuery returns. If the procedure
            // raises an error, the exception propagates and the command is still disposed.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_address_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@address_id", DbType.Int32, address.address_id);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, address.user_id);
                _db.AddInParameter(dbCommand, "@addressline1", DbType.String, cNull.GetNull(address.addressline1));
                _db.AddInParameter(dbCommand, "@addressline2", DbType.String, cNull.GetNull(address.addressline2));
                _db.AddInParameter(dbCommand, "@addressline3", DbType.String, cNull.GetNull(address.addressline3));
                _db.AddInParameter(dbCommand, "@city", DbType.String, cNull.GetNull(address.city));
                _db.AddInParameter(dbCommand, "@state_short", DbType.String, cNull.GetNull(address.state_short));
                _db.AddInParameter(dbCommand, "@zip", DbType.String, cNull.GetNull(address.zip));
                _db.AddInParameter(dbCommand, "@country", DbType.String, cNull.GetNull(address.country));
                _db.AddInParameter(dbCommand, "@region", DbType.String, cNull.GetNull(address.region));
                _db.AddInParameter(dbCommand, "@b_or_h", DbType.String, cNull.GetNull(address.b_or_h));
                _db.AddInParameter(dbCommand, "@province", DbType.String, cNull.GetNull(address.province));
                _db.AddInParameter(dbCommand, "@mail_ind", DbType.Int32, cNull.GetNull_Obsolete<bool>(address.mail_ind));
                // primary_ind is bound directly, without a cNull conversion, so a concrete boolean
                // is always sent for it.
                _db.AddInParameter(dbCommand, "@primary_ind", DbType.Boolean, address.primary_ind);
                _db.AddInParameter(dbCommand, "@label_salutation", DbType.String, cNull.GetNull(address.label_salutation));
                _db.AddInParameter(dbCommand, "@formal_salutation", DbType.String, cNull.GetNull(address.formal_salutation));
                _db.AddInParameter(dbCommand, "@household_salutation", DbType.String, cNull.GetNull(address.household_salutation));
                // These two parameters are fixed here: get_long_province is always false and
                // country_code is always null. Callers therefore cannot set them through
                // AddressSave.
                _db.AddInParameter(dbCommand, "@get_long_province", DbType.Boolean, false);
                _db.AddInParameter(dbCommand, "@country_code", DbType.Boolean, DBNull.Value);
                _db.AddInParameter(dbCommand, "@address_type_id", DbType.Int32, address.address_type_id);
                // cNull.ConvertToCommaSepString flattens the FieldsToNull collection into one
                // string. The procedure then receives the whole set as a single parameter instead
                // of one parameter per field.
                _db.AddInParameter(dbCommand, "@fields_to_null", DbType.String, cNull.ConvertToCommaSepString(address.FieldsToNull));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        } // AddressSave

        // Removes an address link for a user, recording ModifyUserId as the modifier. iOpt is
        // passed unchanged as @option, so any meaning of its values is decided inside
        // dbo.pd_address_remove, not here.
        public void AddressDelete(int ModifyUserId, int UserId, int AddressId, int AddressTypeId, int iOpt)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_address_remove"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserId);
                _db.AddInParameter(dbCommand, "@address_id", DbType.Int32, AddressId);
                _db.AddInParameter(dbCommand, "@address_type_id", DbType.Int32, AddressTypeId);
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, ModifyUserId);
                _db.AddInParameter(dbCommand, "@option", DbType.Int32, iOpt);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Asks the procedure to copy or share an existing address and returns the id it writes to
        // @new_id. copyShare is forwarded as given. If the procedure leaves @new_id null,
        // Convert.ToInt32 on DBNull throws InvalidCastException instead of returning 0.
        public int AddressCopyShare(int modifyUserId, int userId, int addressId, int addressTypeId, int copyShare)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_copy_share_user_address"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@address_id", DbType.Int32, addressId);
                _db.AddInParameter(dbCommand, "@address_type_id", DbType.String, addressTypeId);
                _db.AddInParameter(dbCommand, "@copy_share", DbType.Int32, copyShare);
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, modifyUserId);
                // The size of 4 is the byte width of an Int32 output value.
                _db.AddOutParameter(dbCommand, "@new_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);
                // GetParameterValue can only read the output after ExecuteNonQuery has run, so
                // this line must stay after the execute call.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@new_id"));
            }
        }

        // Links an address to a user under an address type. The primary flag is taken from the
        // link object and bound as Int32, while AddressSave binds its primary flag as Boolean.
        public void AddressIndexAdd(int ModifyUserId, IAddressTypeLink addressLink)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_address_index_add"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@address_type_id", DbType.Int32, addressLink.address_type_id);
                _db.AddInParameter(dbCommand, "@address_id", DbType.Int32, addressLink.address_id);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, addressLink.user_id);
                _db.AddInParameter(dbCommand, "@primary_ind", DbType.Int32, addressLink.primary_ind);
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, ModifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Removes the link identified by school, address type, address and user together. Unlike
        // AddressIndexAdd, it sends no modifying user.
        public void AddressIndexDelete(int UserId, int addressId, int addressTypeId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_address_index_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@address_type_id", DbType.Int32, addressTypeId);
                _db.AddInParameter(dbCommand, "@address_id", DbType.Int32, addressId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion

        #region Country
        // Returns the reader while it is still open. The using block disposes only the command, so
        // the caller owns the reader and must read and dispose it.
        public IDataReader CountryGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ddlb_country"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion Country

        #region Province
        // Unlike the other lookups in this file, this one binds no @school_id, so its result
        // depends only on countryCode. The returned reader is owned and disposed by the caller.
        public IDataReader StateProvinceGet(string countryCode)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_state_province_get"))
            {
                _db.AddInParameter(dbCommand, "@country_code", DbType.String, countryCode);
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion Province

        #region Phone
        // Fetches one phone by id within the current school. The caller must dispose the returned
        // reader.
        public IDataReader PhoneGet(int PhoneID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_phone_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@phone_id", DbType.Int32, PhoneID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Binds both the user whose phones are read and the viewer reading them, so the procedure
        // can tell who is looking. phoneId is optional and goes through cNull.GetNull, while the
        // user and viewer ids are always sent as given.
        public IDataReader PhonePlusTypeGetByUser(int UserID, int ViewerID, int? phoneId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_phone"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, ViewerID);
                _db.AddInParameter(dbCommand, "@phone_id", DbType.Int32, cNull.GetNull(phoneId));
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads a user's phones through dbo.ws_phone_user_get, taking only a user id and no viewer
        // id.
        public IDataReader PhoneGetUser(int UserID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_phone_user_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // PhoneTypeGet has three overloads, told apart by their argument count, and each calls a
        // different procedure. This three-argument one passes all three ids through cNull.GetNull.
        // The two-argument overload binds its ids unchanged.
        public IDataReader PhoneTypeGet(int UserID, int PhoneTypeId, int PhoneId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_phone_type_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(UserID));
                _db.AddInParameter(dbCommand, "@phone_type_id", DbType.Int32, cNull.GetNull(PhoneTypeId));
                _db.AddInParameter(dbCommand, "@phone_id", DbType.Int32, cNull.GetNull(PhoneId));
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Two-argument overload that reads one type for one user through
        // dbo.ws_phone_type_get_user. Both ids are bound raw.
        public IDataReader PhoneTypeGet(int UserID, int PhoneTypeId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_phone_type_get_user"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(dbCommand, "@phone_type_id", DbType.Int32, PhoneTypeId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Parameterless overload that reads the school-wide phone type list.
        public IDataReader PhoneTypeGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_phone_type_get_school"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // ExecuteScalar returns the first column of the first row. Convert.ToInt32 maps a null
        // result (no rows) to 0, but throws InvalidCastException on a DBNull value. Example: a
        // procedure returning one row with 3 gives 3, and one returning no rows gives 0.
        public int PhoneSharedCount(int PhoneId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_phone_shared_count"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@phone_id", DbType.Int32, PhoneId);
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        // Creates the phone number and passes PhoneTypeXML in the same call, so the number and its
        // type data reach one procedure together. The new phone's id is read from the @phone_id
        // output after execution.
        public int PhoneAdd(int ModifyUserId, IPhone sObj, string PhoneTypeXML)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_phone_add"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, sObj.user_id);
                _db.AddInParameter(dbCommand, "@phone_number", DbType.String, sObj.phone_number);
                // fax_ind goes through cNull.SetNullBln and is bound as Int32, not Boolean.
                _db.AddInParameter(dbCommand, "@fax_ind", DbType.Int32, cNull.SetNullBln(sObj.fax_ind));
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, ModifyUserId);
                _db.AddInParameter(dbCommand, "@phone_type_xml", DbType.String, PhoneTypeXML);
                _db.AddOutParameter(dbCommand, "@phone_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@phone_id"));
            }
        }

        /// <summary>
        /// Updates a phone number
        /// </summary>
        /// <param name="ModUserId">User committing the phone number update</param>
        /// <param name="phone">The phone model being updated.</param>
        public void PhoneUpdate(int ModUserId, IPhone phone, int phoneIndexId)
        {
            // phoneIndexId arrives as its own argument, separate from the phone model, and is
            // bound alongside the phone's id and number. phone_number is bound without cNull
            // conversion, so it is sent exactly as held on the model.
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_phone_update"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, phone.user_id);
                _db.AddInParameter(dbCommand, "@phone_id", DbType.Int32, phone.phone_id);
                _db.AddInParameter(dbCommand, "@phone_number", DbType.String, phone.phone_number);
                _db.AddInParameter(dbCommand, "@phone_index_id", DbType.Int32, phoneIndexId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, ModUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Deletes a phone number
        /// </summary>
        /// <param name="ModUserId">User committing the phone number delete</param>
        public void PhoneDelete(int ModUserId, int UserId, int PhoneId, int PhoneTypeId, int iOpt)
        {
            // Only PhoneId passes through cNull.GetNull. UserId, PhoneTypeId and iOpt are bound as
            // given, with iOpt forwarded to @option for dbo.pd_phone_remove to interpret.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_phone_remove"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserId);
                _db.AddInParameter(dbCommand, "@phone_id", DbType.Int32, cNull.GetNull(PhoneId));
                _db.AddInParameter(dbCommand, "@phone_type_id", DbType.Int32, PhoneTypeId);
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, ModUserId);
                _db.AddInParameter(dbCommand, "@option", DbType.Int32, iOpt);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Same shape as AddressCopyShare, but for phones. The id written to @new_id is returned,
        // and a null output throws InvalidCastException in Convert.ToInt32 instead of yielding 0.
        public int PhoneCopyShare(int modifyUserId, int userId, int phoneId, int phoneTypeId, int copyShare)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_copy_share_user_phone"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@phone_id", DbType.Int32, phoneId);
                _db.AddInParameter(dbCommand, "@phone_type_id", DbType.String, phoneTypeId);
                _db.AddInParameter(dbCommand, "@copy_share", DbType.Int32, copyShare);
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, modifyUserId);
                _db.AddOutParameter(dbCommand, "@new_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@new_id"));
            }
        }

        // Links an existing phone to a user under a phone type. Unlike AddressIndexAdd, it carries
        // no primary flag.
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

        // Removes the phone link keyed by school, phone type, phone and user. No modifying user is
        // recorded.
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
        #endregion

        #region Relationship
        // Parameterless overload that returns the school's relationship list. The caller disposes
        // the reader.
        public IDataReader RelationshipGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_relationship_get_school"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Paged overload where both filters are optional through cNull.GetNull. pageNum and
        // pageSize are forwarded without checks, so zero or negative values reach the procedure
        // unchanged.
        public IDataReader RelationshipGet(int? userId, int? relId, int pageNum, int pageSize)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_relationship_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(dbCommand, "@rel_id", DbType.Int32, cNull.GetNull(relId));
                _db.AddInParameter(dbCommand, "@page_num", DbType.Int32, pageNum);
                _db.AddInParameter(dbCommand, "@page_size", DbType.Int32, pageSize);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader RelationshipExtendedGetByUser(int userId)
        {
            // userId is a plain int, so it is always present when it is passed through
            // cNull.GetNull.
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_relation"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(userId));
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Saves a relationship between two users.
        /// </summary>
        public void RelationshipCreate(int userId1, int userId2, clEnum.cEnum.eUserRelationship relationshipType, int flag, bool? listAsParent, bool? grantParentalAccess)
        {
            // Saves a relationship between two users. The relationship enum is bound as its Int32
            // value to @relationship_id. userId1 and userId2 are sent in the order given, so
            // swapping them sends a different pair of parameter values.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_relationship_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@relationship_id", DbType.Int32, relationshipType);
                _db.AddInParameter(dbCommand, "@user_id1", DbType.Int32, userId1);
                _db.AddInParameter(dbCommand, "@user_id2", DbType.Int32, userId2);
                _db.AddInParameter(dbCommand, "@flag", DbType.Int32, flag);
                // The cast to object is needed because bool and DBNull share no common type in a
                // conditional expression. A null argument is sent as SQL NULL, and true or false
                // is sent as that value. Example: listAsParent = null with grantParentalAccess =
                // true sends NULL and true.
                _db.AddInParameter(dbCommand, "@list_as_parent", DbType.Boolean, listAsParent.HasValue ? listAsParent.Value : (object)DBNull.Value);
                _db.AddInParameter(dbCommand, "@parental_access_ind", DbType.Boolean, grantParentalAccess.HasValue ? grantParentalAccess.Value : (object)DBNull.Value);
                _db.ExecuteNonQuery(dbCommand);
            }
        } // RelationshipCreate

        // Uses the same user order and enum as RelationshipCreate, but binds the enum to @rel_id,
        // which is the parameter name dbo.pd_relationship_delete uses.
        public void RelationshipDelete(int userId1, int userId2, clEnum.cEnum.eUserRelationship relationshipType)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_relationship_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id1", DbType.Int32, userId1);
                _db.AddInParameter(dbCommand, "@user_id2", DbType.Int32, userId2);
                _db.AddInParameter(dbCommand, "@rel_id", DbType.Int32, relationshipType);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Binds both the user whose settings are read and the requestor, so the procedure can tell
        // who is asking. The caller disposes the reader.
        public IDataReader RelationshipSettingsGet(int userId, int requestorId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_relationship_settings"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@requestor_id", DbType.Int32, requestorId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Forwards relXml as an unparsed string for one user. Any XML validation happens in the
        // procedure, not here.
        public void RelationshipSettingsSave(int userId, string relXml)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_relationship_settings_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@rel_xml", DbType.String, relXml);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Calls a different procedure from RelationshipSettingsSave. It binds no target user, only
        // the XML and the modifying user, so every affected user must be described inside relXml.
        public void RelationshipSettingsSaveAndDelete(int modifyUserId, string relXml)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.relationship_settings_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@rel_xml", DbType.String, relXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region Occupation
        // userId is a plain int, but it still goes through the generic GetNull_Obsolete<int>
        // helper before binding.
        public IDataReader OccupationPlusTypeGetByUser(int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_business"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Both filters are nullable and pass through GetNull_Obsolete<int>. Callers can therefore
        // filter by user, by business, by both or by neither, while school scoping still applies.
        public IDataReader OccupationGet(int? userId, int? businessId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_business_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                _db.AddInParameter(dbCommand, "@business_id", DbType.Int32, cNull.GetNull_Obsolete<int>(businessId));
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

        // Reads the directory access roles for one user within the school. The reader must be
        // closed by the caller.
        public IDataReader DirectoryRoleListGetByUserId(int UserId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_user_directory_access"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(UserId));
                return _db.ExecuteReader(dbCommand);
            }
        }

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

        // Returns an open reader over the security history of userId for the school between
        // startDate and endDate, sorted by sortBy and sortAsc. The caller owns the reader and must
        // close it. Disposing the command at the end of the using block does not close the reader
        // it already returned.
        public IDataReader LoginHistoryGet(int userId, int viewType, DateTime startDate, DateTime endDate, int? resultCount, int sortBy, bool sortAsc)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.app_user_security_history_view"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(command, "@view_type", DbType.Int32, viewType);
                _db.AddInParameter(command, "@start_date", DbType.DateTime, startDate);
                _db.AddInParameter(command, "@end_date", DbType.DateTime, endDate);
                _db.AddInParameter(command, "@sort_by", DbType.Int32, sortBy);
                _db.AddInParameter(command, "@sort_asc", DbType.Boolean, sortAsc);
                // A null resultCount leaves @result_count off the command entirely instead of
                // sending a null. For example, null sends seven parameters, while 50 sends eight,
                // the last being @result_count = 50.
                if (resultCount.HasValue)
                {
                    _db.AddInParameter(command, "@result_count", DbType.Int32, resultCount);
                }
                return _db.ExecuteReader(command);
            }
        }
    }
}
