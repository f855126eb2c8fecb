/*
 * Calls stored procedures that read a user's security history, keep addresses and phone numbers
 * with their type links, and list countries and states or provinces. Each method builds a
 * DbCommand inside a using block from the shared _db object, adds named input parameters, runs the
 * command and returns one of four things: an open IDataReader, a scalar count, a new id read from
 * an output parameter, or nothing. Every procedure except the state/province lookup gets the
 * provider's SchoolId, so each read and write is scoped to one school. Addresses and phones follow
 * the same set of calls: lookups by id or by user, type lists, a shared count, an add that returns
 * the new id, an update, and a remove that takes an option code.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nUserManagement;
using System.Data.Common;
using clEnum;

namespace quateBex
{
    /// <summary>
    /// cDALInterface 1.1.0
    /// Component
    /// Description - The DAL Interface component defines and implements a consistent data access structure and the access/out parameters associated with each database interaction that will be implemented for this solution.
    /// </summary>
    ///
    /// Component Class - Interface Components should provide an interface that accesses the appropriate data source and listeners, which currently are Microsoft SQL Server database and MSMQ, but should be able to be extended to support future data sources.

    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase, IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessment, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool, IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes, IDbDataProviderForRegister, IDbDataProviderForDorm, IDbDataProviderForFinancials, IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields, IDbDataProviderForLti, IDbDataProviderForConduct, IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory, IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb



    {

        #region LoginHistory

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

        #endregion



        #region Address 
        
        // Reads one user's addresses with their types as seen by viewerID. addressId is nullable
        // and goes through cNull.GetNull, so callers can leave it out. The returned reader must be
        // closed by the caller.
        public IDataReader AddressPlusTypeGetByUser(int userId, int viewerID, int? addressId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_r_user_address"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(command, "@address_id", DbType.Int32, cNull.GetNull(addressId));
                _db.AddInParameter(command, "@viewer_id", DbType.Int32, viewerID);
                // No argument of this method changes the value, so every call sends 1.
                _db.AddInParameter(command, "@onProduct", DbType.Int32, 1); //product pages always pass 1
                return _db.ExecuteReader(command);
            }
        }

        // AddressPlusTypeGet and AddressGet send the same two parameters to the same
        // dbo.ws_address_get procedure, so both return the same rows. Callers of either method see
        // any change made to that procedure.
        public IDataReader AddressPlusTypeGet(int AddressId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_address_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@address_id", DbType.Int32, AddressId);
                return _db.ExecuteReader(command);
            }
        }
        
        public IDataReader AddressGet(int AddressId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_address_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@address_id", DbType.Int32, AddressId);
                return _db.ExecuteReader(command);
            }
        }

        // Lists all addresses for UserID within the school. Unlike AddressPlusTypeGetByUser, it
        // sends no viewer id and no single-address filter.
        public IDataReader AddressGetUserID(int UserID)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_address_get_userid"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, UserID);
                return _db.ExecuteReader(command);
            }
        }

        // The parameterless overload sends only SchoolId, so it lists the address types of the
        // current school and nothing tied to a user.
        public IDataReader AddressTypeGet()
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_address_type_get_school"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(command);
            }
        }

        // This overload passes all three ids through cNull.GetNull before sending them, so a
        // caller may supply any mix of user, type and address. It calls a different procedure from
        // the parameterless overload.
        public IDataReader AddressTypeGet(int UserID, int AddressTypeId, int AddressId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_address_type_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, cNull.GetNull(UserID));
                _db.AddInParameter(command, "@address_type_id", DbType.Int32, cNull.GetNull(AddressTypeId));
                _db.AddInParameter(command, "@address_id", DbType.Int32, cNull.GetNull(AddressId));
                return _db.ExecuteReader(command);
            }

        }

        // PD 159: AddressType Extended Modal - Show shared address
        public IDataReader AddressTypeLinkExtendedGet(int UserID)
        {
            // Reads the extended address-type links of one user, including shared addresses.
            // UserID is sent as it is, without cNull wrapping.
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_address_type_extended_get_user"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, UserID);
                return _db.ExecuteReader(command);
            }
        }

        public int AddressSharedCount(int AddressId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_address_shared_count"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@address_id", DbType.Int32, AddressId);
                // ExecuteScalar returns the first column of the first row. If the procedure
                // returns no rows, the result is null and Convert.ToInt32 gives 0. A DBNull value
                // would instead throw InvalidCastException.
                return Convert.ToInt32(_db.ExecuteScalar(command));
            }
        }

        // Inserts a new address and its type assignments in a single call. AddressTypeXML carries
        // the type links as one string, and the new address id comes back through the @address_id
        // output parameter. addressline1, city and user_id are sent as they are, while the
        // optional parts go through cNull.GetNull.
        public int AddressAdd(int ModifyUserId,IAddress address,string AddressTypeXML)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_address_add"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@addressline1", DbType.String, address.addressline1);
                _db.AddInParameter(command, "@addressline2", DbType.String, cNull.GetNull(address.addressline2));
                _db.AddInParameter(command, "@addressline3", DbType.String, cNull.GetNull(address.addressline3));
                _db.AddInParameter(command, "@city", DbType.String, address.city);
                _db.AddInParameter(command, "@state_short", DbType.String, cNull.GetNull(address.state_short));
                _db.AddInParameter(command, "@zip", DbType.String, cNull.GetNull(address.zip));
                _db.AddInParameter(command, "@country", DbType.String, cNull.GetNull(address.country));
                _db.AddInParameter(command, "@region", DbType.String, cNull.GetNull(address.region));
                _db.AddInParameter(command, "@user_id", DbType.Int32, address.user_id);
                _db.AddInParameter(command, "@modify_user_id", DbType.Int32, ModifyUserId);
                // New columns.
                _db.AddInParameter(command, "@province", DbType.String, cNull.GetNull(address.province));
                _db.AddInParameter(command, "@label_salutation", DbType.String, cNull.GetNull(address.label_salutation));
                _db.AddInParameter(command, "@formal_salutation", DbType.String, cNull.GetNull(address.formal_salutation));
                _db.AddInParameter(command, "@household_salutation", DbType.String, cNull.GetNull(address.household_salutation));
                // Here the flag is taken from the integer mail_ind_int. AddressSave builds the
                // same parameter from the bool mail_ind through cNull.GetNull_Obsolete<bool>, so
                // the two paths must be kept in step if the flag changes.
                _db.AddInParameter(command, "@mail_ind", DbType.Int32, cNull.GetNull(address.mail_ind_int));
                _db.AddInParameter(command, "@b_or_h", DbType.String, cNull.GetNull(address.b_or_h));
                _db.AddInParameter(command, "@address_type_xml", DbType.String, AddressTypeXML);

                // Out parameter.
                _db.AddOutParameter(command, "@address_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(command);

                // If @address_id comes back as DBNull, Convert.ToInt32 throws InvalidCastException
                // rather than returning 0. The caller therefore gets either a real id or an
                // exception.
                return Convert.ToInt32(_db.GetParameterValue(command, "@address_id"));
            }
        }

        // Has no logic of its own. It forwards to AddressSave, so both methods run
        // dbo.pd_r_user_address_save, and any change made there affects both.
        public void AddressUpdate(int loggedInUserId, IAddress address)
        {
            AddressSave(loggedInUserId, address);
        }

        // Sends every field of an existing address, together with its address id, user id, type id
        // and primary flag, in one call to dbo.pd_r_user_address_save. Unlike AddressAdd, it sends
        // no type XML and returns nothing. The user recorded as the modifier is
        // loggedInUserId.
        public void AddressSave(int loggedInUserId, IAddress address)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_r_user_address_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@address_id", DbType.Int32, address.address_id);
                _db.AddInParameter(command, "@user_id", DbType.Int32, address.user_id);
                // In this method addressline1 and city also go through cNull.GetNull, whereas
                // AddressAdd sends them as they are.
                _db.AddInParameter(command, "@addressline1", DbType.String, cNull.GetNull(address.addressline1));
                _db.AddInParameter(command, "@addressline2", DbType.String, cNull.GetNull(address.addressline2));
                _db.AddInParameter(command, "@addressline3", DbType.String, cNull.GetNull(address.addressline3));
                _db.AddInParameter(command, "@city", DbType.String, cNull.GetNull(address.city));
                _db.AddInParameter(command, "@state_short", DbType.String, cNull.GetNull(address.state_short));
                _db.AddInParameter(command, "@zip", DbType.String, cNull.GetNull(address.zip));
                _db.AddInParameter(command, "@country", DbType.String, cNull.GetNull(address.country));
                _db.AddInParameter(command, "@region", DbType.String, cNull.GetNull(address.region));
                _db.AddInParameter(command, "@b_or_h", DbType.String, cNull.GetNull(address.b_or_h));
                _db.AddInParameter(command, "@province", DbType.String, cNull.GetNull(address.province));
                _db.AddInParameter(command, "@mail_ind", DbType.Int32, cNull.GetNull_Obsolete<bool>(address.mail_ind));
                _db.AddInParameter(command, "@primary_ind", DbType.Boolean, address.primary_ind);
                _db.AddInParameter(command, "@label_salutation", DbType.String, cNull.GetNull(address.label_salutation));
                _db.AddInParameter(command, "@formal_salutation", DbType.String, cNull.GetNull(address.formal_salutation));
                _db.AddInParameter(command, "@household_salutation", DbType.String, cNull.GetNull(address.household_salutation));
                // Every save sends false for this flag. No argument lets a caller change it.
                _db.AddInParameter(command, "@get_long_province", DbType.Boolean, false);

                // PD159 AddressTypes Extended - null out calculated columns
                _db.AddInParameter(command, "@country_code", DbType.Boolean, System.DBNull.Value);

                // address_type_id is sent as it is, without cNull wrapping, so the value on the
                // address object reaches the procedure unchanged.
                _db.AddInParameter(command, "@address_type_id", DbType.Int32, address.address_type_id);

                //fields to null - fields to set to null in DB (fields with no data that were previously yes)
                _db.AddInParameter(command, "@fields_to_null", DbType.String, cNull.ConvertToCommaSepString(address.FieldsToNull)); 

                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(command);
            }
        }
        

        // Removes an address link for a user and an address type. iOpt is sent unchecked as
        // @option, so the procedure alone decides what each option value does. AddressId and
        // AddressTypeId are both sent as they are.
        public void AddressDelete(int ModifyUserId,int UserId, int AddressId, int AddressTypeId, int iOpt)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_address_remove"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, UserId);
                _db.AddInParameter(command, "@address_id", DbType.Int32, AddressId);
                _db.AddInParameter(command, "@address_type_id", DbType.Int32, AddressTypeId);
                _db.AddInParameter(command, "@modify_user_id", DbType.Int32, ModifyUserId);
                _db.AddInParameter(command, "@option", DbType.Int32, iOpt);
                _db.ExecuteNonQuery(command);
            }
        }

        // Links addressId to userId under addressTypeId either as a shared address or as a new
        // copy, chosen by copyShare. No check is made here, so a value other than the documented
        // codes reaches the procedure as it is.
        public int AddressCopyShare(int modifyUserId, int userId, int addressId, int addressTypeId, int copyShare)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_copy_share_user_address"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId); //current user_id
                _db.AddInParameter(command, "@address_id", DbType.Int32, addressId); //address to link to or to be copied 
                _db.AddInParameter(command, "@address_type_id", DbType.String, addressTypeId);
                _db.AddInParameter(command, "@copy_share", DbType.Int32, copyShare); //1=Share, 2=Copy
                _db.AddInParameter(command, "@modify_user_id", DbType.Int32, modifyUserId);
                
                _db.AddOutParameter(command, "@new_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(command);
                // A DBNull in @new_id makes Convert.ToInt32 throw, so the documented 0 for a share
                // has to come back as a real zero.
                return Convert.ToInt32(_db.GetParameterValue(command, "@new_id")); //either the address_id when used for Copy OR 0 when used for Share     
            }
        }

        // Adds one link row that ties an existing address to a user and a type, with the primary
        // flag sent as an Int32. All ids come from addressLink, and ModifyUserId is recorded as
        // the modifier.
        public void AddressIndexAdd(int ModifyUserId,IAddressTypeLink addressLink)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_address_index_add"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@address_type_id", DbType.Int32, addressLink.address_type_id);
                _db.AddInParameter(command, "@address_id", DbType.Int32, addressLink.address_id);
                _db.AddInParameter(command, "@user_id", DbType.Int32, addressLink.user_id);
                _db.AddInParameter(command, "@primary_ind", DbType.Int32, addressLink.primary_ind);
                _db.AddInParameter(command, "@modify_user_id", DbType.Int32, ModifyUserId);

                _db.ExecuteNonQuery(command);
            }
        }

        // Deletes the link row for one user, address and type. Unlike AddressIndexAdd, it records
        // no modifying user.
        public void AddressIndexDelete(int UserId, int addressId, int addressTypeId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_address_index_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@address_type_id", DbType.Int32, addressTypeId);
                _db.AddInParameter(command, "@address_id", DbType.Int32, addressId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, UserId);
                _db.ExecuteNonQuery(command);
            }
        }
        #endregion

        #region Country State

        // Lists the countries available to the current school. The caller must close the returned
        // reader.
        public IDataReader CountryGet()
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ddlb_country"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(command);
            }
        } 

        // The only procedure here that gets no @school_id, so the list depends on countryCode
        // alone, which is sent exactly as given.
        public IDataReader StateProvinceGet(string countryCode)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_state_province_get"))
            {
                _db.AddInParameter(command, "@country_code", DbType.String, countryCode);
                return _db.ExecuteReader(command);
            }
        }
        #endregion

        #region Phone
        // Reads one phone record of the school by its id. The reader stays open until the caller
        // closes it.
        public IDataReader PhoneGet(int PhoneID)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_phone_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@phone_id", DbType.Int32, PhoneID);
                return _db.ExecuteReader(command);
            }
        }

        // Reads one user's phones with their types as seen by ViewerID. phoneId is optional and
        // goes through cNull.GetNull. SQL Server binds stored-procedure parameters by name, so the
        // order differs from the address version without effect.
        public IDataReader PhonePlusTypeGetByUser(int UserID, int ViewerID, int? phoneId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_r_user_phone"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(command, "@viewer_id", DbType.Int32, ViewerID);
                _db.AddInParameter(command, "@phone_id", DbType.Int32, cNull.GetNull(phoneId));
                return _db.ExecuteReader(command);
            }
        }

        // Lists every phone of UserID within the school, with no viewer id and no single-phone
        // filter.
        public IDataReader PhoneGetUser(int UserID)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_phone_user_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, UserID);
                return _db.ExecuteReader(command);
            }
        }

        // This overload passes all three ids through cNull.GetNull, so a caller may give any mix
        // of user, type and phone. It runs dbo.ws_phone_type_get.
        public IDataReader PhoneTypeGet(int UserID, int PhoneTypeId, int PhoneId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_phone_type_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, cNull.GetNull(UserID));
                _db.AddInParameter(command, "@phone_type_id", DbType.Int32, cNull.GetNull(PhoneTypeId));
                _db.AddInParameter(command, "@phone_id", DbType.Int32, cNull.GetNull(PhoneId));
                return _db.ExecuteReader(command);
            }
        }

        // This overload sends UserID and PhoneTypeId as they are, to a different procedure
        // (dbo.ws_phone_type_get_user). Because of that, passing 0 here is not the same as passing
        // 0 to the three-argument overload.
        public IDataReader PhoneTypeGet(int UserID, int PhoneTypeId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_phone_type_get_user"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(command, "@phone_type_id", DbType.Int32, PhoneTypeId);
                return _db.ExecuteReader(command);
            }
        }

        // The parameterless overload sends only SchoolId and lists the phone types of the school.
        public IDataReader PhoneTypeGet()
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_phone_type_get_school"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(command);
            }
        }

        public int PhoneSharedCount(int PhoneId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_phone_shared_count"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@phone_id", DbType.Int32, PhoneId);
                // Same conversion as AddressSharedCount: an empty result gives 0, and a DBNull
                // value throws InvalidCastException.
                return Convert.ToInt32(_db.ExecuteScalar(command));
            }
        }

        // Inserts a phone and its type links in one call, with PhoneTypeXML carrying the type
        // assignments. The new id is read from @phone_id once ExecuteNonQuery finishes.
        // phone_number is sent as it is, while fax_ind goes through cNull.SetNullBln and is sent
        // as an Int32.
        public int PhoneAdd(int ModifyUserId,IPhone sObj, string PhoneTypeXML)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_phone_add"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, sObj.user_id);
                _db.AddInParameter(command, "@phone_number", DbType.String, sObj.phone_number);
                _db.AddInParameter(command, "@fax_ind", DbType.Int32, cNull.SetNullBln(sObj.fax_ind));

                _db.AddInParameter(command, "@modify_user_id", DbType.Int32, ModifyUserId);

                _db.AddInParameter(command, "@phone_type_xml", DbType.String, PhoneTypeXML);

                // Out parameter.
                _db.AddOutParameter(command, "@phone_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(command);

                // A DBNull output makes Convert.ToInt32 throw, so the caller receives either the
                // new phone id or an exception.
                return Convert.ToInt32(_db.GetParameterValue(command, "@phone_id"));
            }
            
        }

        // Updates the number stored for phone_id. phoneIndexId identifies the link row that is
        // affected, and ModUserId is recorded as @last_modify_user_id. The fax flag is not sent,
        // so this method cannot change it.
        public void PhoneUpdate(int ModUserId, IPhone phone, int phoneIndexId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_phone_update"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(command, "@user_id", DbType.Int32, phone.user_id);
                _db.AddInParameter(command, "@phone_id", DbType.Int32, phone.phone_id);
                _db.AddInParameter(command, "@phone_number", DbType.String, phone.phone_number);
                _db.AddInParameter(command, "@phone_index_id", DbType.Int32, phoneIndexId);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, ModUserId);

                _db.ExecuteNonQuery(command);
            }
        }

        // Removes a phone link for a user and a phone type, with iOpt passed unchecked as @option.
        // Unlike AddressDelete, the id of the record goes through cNull.GetNull here.
        public void PhoneDelete(int ModUserId,int UserId, int PhoneId, int PhoneTypeId, int iOpt)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_phone_remove"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(command, "@user_id", DbType.Int32, UserId);
                _db.AddInParameter(command, "@phone_id", DbType.Int32, cNull.GetNull(PhoneId));
                _db.AddInParameter(command, "@phone_type_id", DbType.Int32, PhoneTypeId);
                _db.AddInParameter(command, "@modify_user_id", DbType.Int32, ModUserId);
                _db.AddInParameter(command, "@option", DbType.Int32, iOpt);

                _db.ExecuteNonQuery(command);
            }
        }
        #endregion

    }
}
