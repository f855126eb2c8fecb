/*
 * Wraps the platform's stored procedures for external student information system sync, transfer
 * schools, trusted login devices, personnel types and viewer access checks, sending each call
 * through the shared _db Enterprise Library Database and scoping nearly every call with the
 * provider's SchoolId. Every method builds a stored-procedure command, binds typed parameters, and
 * then does one of three things: executes it for its side effects, reads a single scalar, or hands
 * back an open IDataReader. Save methods that need a key back read it either from an output
 * parameter or from the scalar result. The security checks run a procedure and reduce its rows to
 * a bool. No method keeps state between calls beyond _db and SchoolId, so none depends on another
 * having run first.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml.Serialization;
using Microsoft.Practices.EnterpriseLibrary.Data;

using clEnum;

using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nSecurity;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using quateBex.nBusObjInterfaces.nEmergencyBulletin;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nBusObjInterfaces.nSearch;
using System.Diagnostics.CodeAnalysis;

namespace quateBex
{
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
                                            IDbDataProviderForZalroRio,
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
        // Saves the course, section and department payloads from the external system in a single
        // procedure call, so all three XML documents reach the database together. None of them is
        // checked or parsed here; a malformed document fails inside the procedure and surfaces as
        // an exception from ExecuteNonQuery.
        public void EEConnectCourseSync(string courseXML, string classXML, string departmentXML)
        {
            // The using block disposes the command once the call finishes. The procedure's work is
            // complete by then, because ExecuteNonQuery blocks until it returns.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_EE_sections_save"))
            {
                // A full course sync can run far beyond the 30-second default. With 300 seconds a
                // long save still finishes; under the default it would be aborted with a timeout
                // exception.
                cmd.CommandTimeout = 300; //5 min timeout, default is 30 sec
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@course_xml", DbType.Xml, courseXML);
                // The classXML argument is bound to @section_xml. The argument name and the
                // parameter name differ, so keep that in mind when matching callers to the
                // procedure.
                _db.AddInParameter(cmd, "@section_xml", DbType.Xml, classXML);
                _db.AddInParameter(cmd, "@department_xml", DbType.Xml, departmentXML);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Saves roster and employment data from the external system in one call, in the same way
        // the course sync does. The work is delegated entirely to connect_EE_roster_save.
        public void EEConnectRosterSync(string rosterXML, string employmentXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_EE_roster_save"))
            {
                // Roster sync gets twice the course sync's allowance, 600 seconds, because a full
                // roster payload can take longer to save than the default 30 seconds allows.
                cmd.CommandTimeout = 600; //10 min timeout, default is 30 sec
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@roster_xml", DbType.Xml, rosterXML);
                _db.AddInParameter(cmd, "@employment_xml", DbType.Xml, employmentXML);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Breaks the link between an external repository record and a local user. Only the
        // repository id and the school id are sent; any effect on the local user is decided by the
        // procedure.
        public void EEUnlinkUser(int repositoryId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_EE_repository_unlink"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@repository_id", DbType.Int32, repositoryId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Creates users in bulk from one XML document. lastModifyUserId is recorded as the
        // modifier, so the audit trail points to the person who started the import rather than to
        // the new users.
        public void EECreateUsers(string objectXML, int lastModifyUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_EE_bulk_user_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@object_data", DbType.Xml, objectXML);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Links an external system id to an existing local user id, recording who made the link.
        // Unlike the mismatch variant below, this call names the ids @ee_id and @user_id.
        public void EELinkUsers(int eeId, int userId, int lastModifyUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_EE_repository_link"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@ee_id", DbType.Int32, eeId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Returns the authentication ids for the current school as an open reader. Nothing is
        // filtered here; all selection happens in the procedure.
        public IDataReader  FawebAuthenticationIdsGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.faweb_authentication_ids_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Enterprise Library's ExecuteReader keeps the connection open for the returned
                // reader. Disposing the command at the end of the using block does not close the
                // reader, so the caller owns it and must dispose it to release the connection.
                return _db.ExecuteReader(cmd);
            }
        }

        // Records a link that was made despite a mismatch. The same two ids the plain link uses
        // are passed here under different parameter names.
        public void EELinkMismatchUser(int eeId, int userId, int lastModifyUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_ee_repository_mismatch_link"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // The log type is always the literal 1 for this call. The sibling create-mismatch
                // call sends the same value.
                _db.AddInParameter(cmd, "@log_type_id", DbType.Int32, 1);
                // The external system id goes to @external_id and the local userId to
                // @internal_id. Swapping the two arguments would link the wrong records without
                // raising any error.
                _db.AddInParameter(cmd, "@external_id", DbType.Int32, eeId);
                _db.AddInParameter(cmd, "@internal_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Records that a user was created from an external id after a mismatch. Only the school
        // id, the fixed log type and eeId reach the procedure.
        public void EECreateMismatchUser(int eeId, int lastModifyUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_ee_repository_mismatch_create"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@log_type_id", DbType.Int32, 1);
                _db.AddInParameter(cmd, "@external_id", DbType.Int32, eeId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #region TransferSchools 
        // Lists every transfer school for the school. Passing @inactive_ind as DBNull rather than
        // leaving it out sends an explicit null, so the filtering on that flag is decided by the
        // procedure.
        public IDataReader TransferSchoolList()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ac_transfer_school_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@inactive_ind", DbType.Int32, DBNull.Value);
                return _db.ExecuteReader(cmd);
            }
        }
        // Uses the same procedure as TransferSchoolList and adds @transfer_school_id to narrow the
        // result to one school. Callers still get a reader and must read and dispose it.
        public IDataReader TransferSchoolGet(int transferSchoolId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ac_transfer_school_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@inactive_ind", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@transfer_school_id", DbType.Int32, transferSchoolId);
                return _db.ExecuteReader(cmd);
            }
        }
        // Inserts or updates a transfer school and returns its id. Whether the call inserts or
        // updates is decided by TransferSchoolId: a null or non-positive id inserts and the new id
        // comes from the output parameter, while a positive id updates and is echoed back
        // unchanged.
        public int TransferSchoolSave(int loggedInUser, ITransferSchool transferSchool)
        {
            // A null id is rewritten to 0 on the caller's object, so the procedure always receives
            // a number. After the call the object reads 0, not null, even though the method
            // returns the new id.
            if (transferSchool.TransferSchoolId == null)
            {
                transferSchool.TransferSchoolId = 0;
            }
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ac_transfer_school_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@transfer_school_id", DbType.Int32, transferSchool.TransferSchoolId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, transferSchool.Name);
                _db.AddInParameter(cmd, "@transfer_school_type_id", DbType.Int32, transferSchool.TransferSchoolTypeId);
                _db.AddInParameter(cmd, "@addressline1", DbType.String, transferSchool.AddressLine1);
                _db.AddInParameter(cmd, "@addressline2", DbType.String, transferSchool.AddressLine2);
                _db.AddInParameter(cmd, "@addressline3", DbType.String, transferSchool.AddressLine3);
                _db.AddInParameter(cmd, "@city",  DbType.String, transferSchool.City);
                // The state is sent as a fixed-length string, unlike the other text fields. A
                // value shorter than the column may therefore arrive padded.
                _db.AddInParameter(cmd, "@state_short", DbType.StringFixedLength, transferSchool.State);
                _db.AddInParameter(cmd, "@zip", DbType.String, transferSchool.Zip);
                _db.AddInParameter(cmd, "@country", DbType.String, transferSchool.Country);
                _db.AddInParameter(cmd, "@primary_contact", DbType.String, transferSchool.PrimaryContact);
                _db.AddInParameter(cmd, "@primary_title", DbType.String, transferSchool.PrimaryContactTitle);
                _db.AddInParameter(cmd, "@primary_phone", DbType.String, transferSchool.PrimaryContactPhoneNumber);
                _db.AddInParameter(cmd, "@primary_email", DbType.String, transferSchool.PrimaryContactEmailAddress);
                _db.AddInParameter(cmd, "@primary_fax", DbType.String, transferSchool.PrimaryContactFaxNumber);
                _db.AddInParameter(cmd, "@secondary_contact", DbType.String, transferSchool.SecondaryContact);
                _db.AddInParameter(cmd, "@secondary_title", DbType.String, transferSchool.SecondaryContactTitle);
                _db.AddInParameter(cmd, "@secondary_phone", DbType.String, transferSchool.SecondaryContactPhoneNumber);
                _db.AddInParameter(cmd, "@secondary_email", DbType.String, transferSchool.SecondaryContactEmailAddress);
                _db.AddInParameter(cmd, "@secondary_fax", DbType.String, transferSchool.SecondaryContactFaxNumber);
                _db.AddInParameter(cmd, "@inactive_ind", DbType.Boolean, transferSchool.Inactive);
                _db.AddInParameter(cmd, "@use_as_chosen_school", DbType.Boolean, transferSchool.UseAsChosenSchool);
                _db.AddInParameter(cmd, "@inquiry_form", DbType.Boolean, transferSchool.UseOnInquiryForm);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(cmd, "@province", DbType.String, transferSchool.Province);
                // The output parameter is sized 4 bytes, which matches an Int32. The procedure
                // fills it with the id it assigns.
                _db.AddOutParameter(cmd, "@new_transfer_school_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);

                // For example, an id of null is turned into 0, which is at most 0, so the output
                // value is read and returned. An id of 42 skips the output and returns 42.
                if (transferSchool.TransferSchoolId <= 0)
                {
                    // Convert.ToInt32 throws if the procedure leaves the output as DBNull, so an
                    // insert must always set @new_transfer_school_id.
                    return Convert.ToInt32(_db.GetParameterValue(cmd, "new_transfer_school_id"));
                }
                else
                {
                    // The cast is needed because TransferSchoolId is nullable. It is non-null
                    // here, since a null was replaced with 0 earlier in the method.
                    return (int)transferSchool.TransferSchoolId;
                }
            }
        }

        // Deletes by school id and transfer school id only. Of the whole ITransferSchool object,
        // only its TransferSchoolId reaches the procedure.
        public void TransferSchoolDelete(int loggedInUser, ITransferSchool transferSchool)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ac_transfer_school_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@transfer_school_id", DbType.Int32, transferSchool.TransferSchoolId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // The only call in this file that sends no @school_id. The list of transfer school types
        // is therefore the same for every school.
        public IDataReader TransferSchoolTypeList()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ac_transfer_school_types_get"))
            {
                return _db.ExecuteReader(cmd);
            }
        }
        // Changes only the inactive flag and the modifier. Use this instead of TransferSchoolSave
        // when the other fields must stay as they are.
        public void TransferSchoolStatusSave(int loggedInUser, ITransferSchool transferSchool)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ac_transfer_school_status_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@transfer_school_id", DbType.Int32, transferSchool.TransferSchoolId);
                _db.AddInParameter(cmd, "@inactive", DbType.Boolean, transferSchool.Inactive);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion TransferSchools 


        #region UserLoginDevice 

        // Lists the saved login devices for one user within the current school. The caller must
        // dispose the returned reader.
        public IDataReader UserLoginDeviceList(int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.user_login_device_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Uses the same procedure as the list call, adding @device_id to narrow it to one device
        // belonging to userId.
        public IDataReader UserLoginDeviceGet(int userId, int deviceId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.user_login_device_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@device_id", DbType.Int32, deviceId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Looks a device up by its key alone; no user id is sent, so the procedure resolves the
        // user from the key within the school. The os, browser and address describe the current
        // login, and updateLastLogin lets a caller validate without changing the last login
        // record.
        public IDataReader UserLoginDeviceValidate(string deviceKey, string os, string browser, string ipAddress, bool updateLastLogin)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.user_login_device_validate"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@device_key", DbType.String, deviceKey);
                _db.AddInParameter(cmd, "@os", DbType.String, os);
                _db.AddInParameter(cmd, "@browser", DbType.String, browser);
                _db.AddInParameter(cmd, "@ip_address", DbType.String, ipAddress);
                _db.AddInParameter(cmd, "@update_last_login", DbType.Boolean, updateLastLogin);
                return _db.ExecuteReader(cmd);
            }
        }

        // Inserts or updates a login device and returns the device id the procedure yields as its
        // scalar result.
        public int UserLoginDeviceSave(int modifyUserId, IUserLoginDevice loginDevice)
        {
            int deviceId;
            
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.user_login_device_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loginDevice.UserId);
                
                // For a null or non-positive DeviceId the @device_id parameter is left out
                // entirely, not sent as null. For example, a DeviceId of 0 sends no @device_id,
                // while 17 sends 17.
                if(loginDevice.DeviceId != null && loginDevice.DeviceId > 0)
                    _db.AddInParameter(cmd, "@device_id", DbType.Int32, loginDevice.DeviceId);
                
                _db.AddInParameter(cmd, "@device_key", DbType.String, loginDevice.DeviceKey);
                _db.AddInParameter(cmd, "@name", DbType.String, loginDevice.Name);
                _db.AddInParameter(cmd, "@os", DbType.String, loginDevice.Os);
                _db.AddInParameter(cmd, "@browser", DbType.String, loginDevice.Browser);
                _db.AddInParameter(cmd, "@ip_address", DbType.String, loginDevice.IpAddress);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, modifyUserId);

                // The id is read from the first column of the first row. If the procedure returns
                // no rows, ExecuteScalar gives null and Convert.ToInt32 turns it into 0. A DBNull
                // value throws instead.
                deviceId = Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
            
            return deviceId;
        }

        // Deletes a device only when both userId and deviceId are given, so a device id paired
        // with the wrong user does not match that device. modifyUserId is passed for the audit
        // record.
        public void UserLoginDeviceDelete(int modifyUserId, int userId, int deviceId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.user_login_device_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@device_id", DbType.Int32, deviceId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, modifyUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion UserLoginDevice 


		#region PersonnelTypes 
        // Passes offeringTypes as a string, while save and delete bind @offering_type as an Int32.
        // This read therefore uses a different parameter type for the same name.
        public IDataReader PersonnelTypesGet(string offeringTypes)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.personnel_types_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.String, offeringTypes);
				return _db.ExecuteReader(cmd);
            }
        }
        // Saves a personnel type keyed by school, offering type and role. The description is sent
        // as given.
        public void PersonnelTypeSave(IPersonnelTypes type)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.personnel_types_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, type.OfferingType);
                _db.AddInParameter(cmd, "@personnel_description", DbType.String, type.PersonnelDescription);
                // A role of zero or less is left out rather than sent, so the procedure sees no
                // @role and not a 0.
                if (type.Role > 0)
                {
                    _db.AddInParameter(cmd, "@role", DbType.Int32, type.Role);
                }
                // last_modify_user_id is read through .Value, so it must be set before calling. If
                // it is empty, reading it throws before any database call is made.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, type.last_modify_user_id.Value);
                _db.ExecuteNonQuery(cmd);
            }
        }
        // Deletes by offering type and role. Unlike the save, @role is always sent here, including
        // when it is 0.
        public void PersonnelTypeDelete(IPersonnelTypes type)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.personnel_types_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, type.OfferingType);
                _db.AddInParameter(cmd, "@role", DbType.Int32, type.Role);
                _db.ExecuteNonQuery(cmd);
            }
        }
		#endregion PersonnelTypes 


        #region Security

        // Asks the procedure whether the viewer may see the student as a teacher and returns its
        // scalar as a bool.
        public bool TeacherViewingStudent(int ViewerID, int ShowID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_role_teacher_viewing_student"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowID);

                // Convert.ToBoolean turns a null result, meaning no rows, into false, and a
                // numeric 1 into true. A DBNull value throws instead of returning false.
                return Convert.ToBoolean(_db.ExecuteScalar(cmd));
            }
        }

        // Checks by the shown user alone whether assignments are available; no viewer id is sent.
        // An empty result gives false, in the same way as TeacherViewingStudent.
        public bool ShowUserAssignments(int ShowID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_role_assignment_check"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowID);

                return Convert.ToBoolean(_db.ExecuteScalar(cmd));
            }
        }

        // The persona version of the assignment check also sends userId, so the answer can depend
        // on who is viewing as well as who is shown.
        public bool ShowPersonaAssignments(int ShowID, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_persona_assignment_check"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowID);

                return Convert.ToBoolean(_db.ExecuteScalar(cmd));
            }
        }

        // Returns true if the procedure returns any row for this viewer and shown user. It also
        // reports through bViewingCandidate whether one of those rows links the viewer to an
        // admissions candidate.
        public bool ShowUserAdmissions(int ViewerID, int ShowID, ref bool bViewingCandidate)
        {
            // Starts false so that an empty result denies access.
            bool bAdmit = false;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_role_candidate_check"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowID);
                
                // The reader is disposed here, so its connection is released before the method
                // returns.
                using (IDataReader reader = _db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        bAdmit = true;

                        // The column value is unboxed straight into the enum. The column must hold
                        // an integer matching the enum's underlying type; DBNull or another
                        // numeric type throws InvalidCastException.
                        cEnum.ParentRoleEnum parentRole = (cEnum.ParentRoleEnum)reader["parent_role_id"];

                        //these users are viewing prospects so we need to identify these users to restrict access to prospect appilcation fields
                        if (parentRole == cEnum.ParentRoleEnum.CounselorOfCandidate ||
                            parentRole == cEnum.ParentRoleEnum.GeneralOfCandidate ||
                            parentRole == cEnum.ParentRoleEnum.GuardianOfCandidate ||
                            parentRole == cEnum.ParentRoleEnum.PrimaryGuardianOfCandidate ||
                            parentRole == cEnum.ParentRoleEnum.RecommenderOfCandidate ||
                            parentRole == cEnum.ParentRoleEnum.SecondaryGuardianOfCandidate)
                        {
                            // The flag is only ever set to true here and never cleared, so the
                            // caller must pass it in as false. For example, rows with a
                            // non-candidate role followed by GuardianOfCandidate return true with
                            // the flag set, stopping at the second row.
                            bViewingCandidate = true;
                            break;
                        }
                    }
                }

                return bAdmit;
            }
        }

        // Grants schedule access when the procedure returns at least one row. The contents of the
        // row are never read.
        public bool ShowSchedule(int ViewerID, int ShowID)
        {
            bool bShow = false;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vSchedule"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowID);

                using (IDataReader reader = _db.ExecuteReader(cmd))
                {
                    // Reading a single row is enough. The break stops at the first row and ignores
                    // any that follow.
                    while (reader.Read())
                    {
                        bShow = true;
                        break;
                    }
                }

                return bShow;
            }
        }

        // Returns true if any persona row for the user has the persona id held in parentUserRole.
        // Despite the name, no student id is involved.
        public bool UserViewingStudent(int userId)
        {
            // The persona id that this check looks for, compared against each row's persona_id.
            const int parentUserRole = 2;
            
            var show = false;
            
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.user_persona_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);

                using (IDataReader reader = _db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // The cast unboxes persona_id as an Int32. A DBNull or non-int column
                        // throws rather than being skipped.
                        if((int)reader["persona_id"] == parentUserRole)
                        {
                            show = true;
                            break;
                        }
                    }
                }
            }

            return show;
        }

        // Grants access to course requests when any returned row has has_access set. A user with
        // no rows, or with only false rows, is denied.
        public bool AdvisorViewingStudentCourseRequests(int ViewerID, int ShowID)
        {
            bool show = false;
            
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_os_access_check"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, ViewerID);
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowID);

                using (var reader = _db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // Unboxing to bool requires has_access to be a bit column. A DBNull value
                        // throws InvalidCastException instead of counting as false.
                        if((bool)reader["has_access"]== true)
                        {
                            show = true;
                            break;
                        }
                    }
                }
            }

            return show;
        }

        #endregion Security
	}
}
