/*
 * Maps online-store order operations and third-party integration operations onto SQL Server stored
 * procedures through the Enterprise Library Database object _db. Every method follows the same
 * steps: build a stored-procedure command from a fixed procedure name, add named input parameters,
 * then either run it for its side effect or return an open IDataReader. Most procedures are scoped
 * to the school held in the inherited SchoolId, which is always added first; the vendor
 * match-status, object and action lookups are the exception and send no school. A returned reader
 * keeps its database connection open after the method ends, so the caller owns it and must close
 * or dispose it once the rows are read.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.Xml.Serialization;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase,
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
                                           nDalInterfaces.IDbDataProviderForAssessment,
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
                                           nDalInterfaces.IDbDataProviderForTransferSchool,
                                           nDalInterfaces.IDbDataProviderForGoogleApi,
                                           nDalInterfaces.IDbDataProviderForPersonnelTypes,
                                           nDalInterfaces.IDbDataProviderForRegister,
                                           nDalInterfaces.IDbDataProviderForDorm,
                                           nDalInterfaces.IDbDataProviderForFinancials,
                                           nDalInterfaces.IDbDataProviderForPaymentServices,
                                           nDalInterfaces.IDbDataProviderForCustomFields,
                                           nDalInterfaces.IDbDataProviderForLti,
                                           nDalInterfaces.IDbDataProviderForConduct,
                                           nDalInterfaces.IDbDataProviderForFilterableViews,
                                           nDalInterfaces.IDbDataProviderForAdvisory,
                                           nDalInterfaces.IDbDataProviderForConnectRE,
                                           nDalInterfaces.IDbDataProviderForBackgroundJobs,
                                           nDalInterfaces.IDbDataProviderForAdmProfileSettings,
                                           nDalInterfaces.IDbDataProviderForSmartTuition,
                                           nDalInterfaces.IDbDataProviderForSsatb
    {
        /// <summary>
        /// Gets a IDataReader containing the Orders optionally filtered by status.
        /// </summary>
        /// <param name="status_id">status id to filter by</param>
        public IDataReader StoreOrderView(int application_id, int status_id, bool show_failed, int reservation_id, short order_type, DateTime from_date, DateTime to_date)
        {
            // Each method keeps its procedure name in a local constant, so a procedure renamed in
            // the database means editing only that one string.
            const string STOREPROC = "dbo.fc_store_order_view";

            // Disposing the command when the using block ends does not close the reader returned
            // from inside it; the reader holds its own connection, which stays open until the
            // caller disposes the reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                // SchoolId is read from the base class at call time, so the order list always
                // comes from the school that property holds; no other school can be requested
                // through this method.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@application_id", DbType.Int32, application_id);
                // status_id and show_failed go to the procedure exactly as given, with no null
                // mapping, so whatever a particular value means as a filter is decided inside the
                // procedure.
                _db.AddInParameter(dbCommand, "@status_id", DbType.Int32, status_id);
                _db.AddInParameter(dbCommand, "@show_failed", DbType.Boolean, show_failed);
                // reservation_id and the two dates are routed through cNull.GetNull instead of
                // being sent raw, so that helper decides which of these values reach the procedure
                // as a database null instead of as a real filter value.
                _db.AddInParameter(dbCommand, "@reservation_id", DbType.Int32, cNull.GetNull(reservation_id));
                // This call passes DBNull.Value to cNull.GetNull as an explicit second argument,
                // while the reservation and date calls around it use the single-argument form.
                _db.AddInParameter(dbCommand, "@order_type", DbType.Int16, cNull.GetNull(order_type, DBNull.Value));
                // Each date bound is mapped on its own, so whether one bound can be left unset
                // while the other still filters depends on what cNull.GetNull returns for it.
                _db.AddInParameter(dbCommand, "@from_date", DbType.DateTime, cNull.GetNull(from_date));
                _db.AddInParameter(dbCommand, "@to_date", DbType.DateTime, cNull.GetNull(to_date));

                // The columns of the result set are defined by the procedure, not by this method;
                // callers read them from the reader by name or ordinal.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets a IDataReader containing the OrderInfo.
        /// </summary>
        public IDataReader StoreOrderInfoView(int applicationId, int orderNumber, bool isFailure, int viewerId)
        {
            // Looks up one order by number within the current school and the given application.
            const string STOREPROC = "dbo.fc_store_order_info_view";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@application_id", DbType.Int32, applicationId);
                _db.AddInParameter(dbCommand, "@order_number", DbType.Int32, orderNumber);
                // The same failure flag is also required by StoreOrderDelete, so a caller should
                // pass the same value to view and to delete the same order number.
                _db.AddInParameter(dbCommand, "@is_failure", DbType.Boolean, isFailure);
                // viewerId is sent along with the order keys; any per-viewer handling is done
                // inside the procedure.
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Writes a status change and optional order and item XML for one order of the current
        // school, stamping the modifying user. Stored-procedure parameters are bound by name, so
        // the order in which the command's parameters are added need not follow this method's
        // argument order.
        public void StoreOrderUpdate(int order_num, int status_id, string cardnum, string orderinfo_xml, int modified_user, string iteminfo_xml)
        {
            const string STOREPROC = "dbo.fc_store_order_update";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@order_number", DbType.Int32, order_num);
                _db.AddInParameter(dbCommand, "@status_id", DbType.Int32, status_id);
                // Both XML payloads and the card number are the optional parts of the update: each
                // passes through cNull.GetNull, while order number, status and modifying user are
                // always sent as given.
                _db.AddInParameter(dbCommand, "@orderinfo_xml", DbType.Xml, cNull.GetNull(orderinfo_xml));
                _db.AddInParameter(dbCommand, "@cardnumber", DbType.String, cNull.GetNull(cardnum));
                // The modifying user id is sent raw with no null mapping, so every update records
                // some user value.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modified_user);
                _db.AddInParameter(dbCommand, "@iteminfo_xml", DbType.Xml, cNull.GetNull(iteminfo_xml));

                // ExecuteNonQuery is used because no rows are read back; a SQL error raised by the
                // procedure surfaces to the caller as an exception.
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads the store settings of the current school for one store type.
        public IDataReader StoreSettingGet(int storeType)
        {
            const string STOREPROC = "dbo.fc_store_settings";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // storeType is a plain int, so any value can be passed; what an unknown type
                // returns is decided by the procedure.
                _db.AddInParameter(dbCommand, "@store_type", DbType.Int32, storeType);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Removes one order of the current school, keyed by application, order number and the
        // failure flag.
        public void StoreOrderDelete(int application_id, int order_num, bool is_failure)
        {
            const string STOREPROC = "dbo.fc_store_order_delete";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                // Every order call sends SchoolId first, so the procedure always receives the
                // current school alongside the order number.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@application_id", DbType.Int32, application_id);
                _db.AddInParameter(dbCommand, "@order_number", DbType.Int32, order_num);
                _db.AddInParameter(dbCommand, "@is_failure", DbType.Boolean, is_failure);

                // The affected-row count returned by ExecuteNonQuery is discarded, so callers
                // cannot tell from this method whether any order was removed.
                _db.ExecuteNonQuery(dbCommand);
            }
        }


        #region integrations

        // Reads the current school's parameters for one vendor and integration type, narrowed by a
        // single parameter id and by the hidden flag.
        public IDataReader VendorParametersGet(int pVendorId, cEnum.IntgIntegrationType pIntType, cEnum.IntgParam paramId, bool hiddenInd)
        {
            const string STOREPROC = "dbo.intg_vendor_params_school_get";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, pVendorId);
                // The integration type enum is passed as the parameter value directly, while
                // paramId below is first converted with Convert.ToInt32; both parameters are
                // declared Int32.
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, pIntType);
                // Converting first means cNull.GetNull receives an int, so the enum is handled by
                // the same rule as any other integer id.
                _db.AddInParameter(dbCommand, "@param_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(paramId)));
                // hiddenInd is always sent as a definite true or false, never mapped to null.
                _db.AddInParameter(dbCommand, "@hidden_ind", DbType.Boolean, hiddenInd);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Get the matching roles of a User in a Vendor.
        /// </summary>
        public IDataReader VendorRolesUserGet(Int32 VendorID, cEnum.IntgIntegrationType IntegrationType, Int32 UserID)
        {
            // VendorID is a plain Int32 here, unlike the cEnum.IntgVendor taken by the Intg
            // methods; both end up in a parameter named @vendor_id.
            const string STOREPROC = "dbo.intg_user_vendor_roles_get";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, VendorID);
                // This procedure's parameter is named @integration_type, not the
                // @integration_type_id used by every other integration procedure here; renaming it
                // to match would break the binding by name.
                _db.AddInParameter(dbCommand, "@integration_type", DbType.Int32, IntegrationType);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, UserID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets a IDataReader containing the Integration vendor matching status.
        /// </summary>
        /// <returns>returns status of each field matching. This will be used to create columns dynamically on grid for Account Matching.</returns>

        public IDataReader IntgVendorMatchStatusGet(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType)
        {
            //we do not want something like school_id at 1st parameter
            const string STOREPROC = "dbo.intg_vendor_match_status_get";

            // No @school_id is added: the procedure receives only vendor and integration type, so
            // nothing school-specific is passed in and every school gets the same result for the
            // same inputs.
            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                // Both enums are passed as parameter values directly, and the parameters are
                // declared Int32.
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);

                return _db.ExecuteReader(dbCommand);
            }
        }


        /// <summary>
        /// Gets a IDataReader containing the Integration vendor objects.
        /// </summary>

        public IDataReader IntgVendorObjectGet(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType)
        {
            //we do not want something like school_id at 1st parameter
            const string STOREPROC = "dbo.intg_vendor_object_get";

            // Like the match-status lookup, this sends no school id; the object list is requested
            // by vendor and integration type alone.
            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);

                return _db.ExecuteReader(dbCommand);
            }
        }


        /// <summary>
        /// Gets a IDataReader containing the Integration Vendor Matching Action.
        /// </summary>
        /// <returns>Gets Action for Manual Account Matching.</returns>

        public IDataReader IntgVendorActionGet(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType,
                                                cEnum.IntgMatchStatus matchStatus)

        {
            //we do not want something like school_id at 1st parameter
            const string STOREPROC = "dbo.intg_vendor_action_get";

            // Also sends no school id: the action is looked up from vendor, integration type,
            // object type and match status alone.
            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);
                // objectType and matchStatus are converted with Convert.ToInt32 to their
                // underlying integers, so changing the numeric values of these cEnum members
                // changes which rows the procedure matches.
                _db.AddInParameter(dbCommand, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                _db.AddInParameter(dbCommand, "@match_status_id", DbType.Int32, Convert.ToInt32(matchStatus));

                return _db.ExecuteReader(dbCommand);
            }
        }


        // Returns the filter fields for one object type of the current school's vendor
        // integration; unlike the three lookups above, the school id is sent.
        public IDataReader IntgFilterFieldsGet(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType)
        {
            const string STORE_PROC = "dbo.intg_filter_fields_get";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STORE_PROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(dbCommand, "@object_id", DbType.Int32, Convert.ToInt32(objectType));

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Runs the vendor-side unmatched-records procedure for one object type of the current
        // school, narrowed by the caller's search XML.
        public IDataReader IntgObjDataVendorUnmatched(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType, string xmlSearch)
        {
            const string STOREPROC = "dbo.intg_obj_data_vendor_unmatched";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(dbCommand, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                // xmlSearch is sent as DbType.Xml without cNull.GetNull, so the procedure receives
                // exactly what the caller built, and text that is not well-formed XML fails in the
                // database when the parameter is converted.
                _db.AddInParameter(dbCommand, "@search_param", DbType.Xml, xmlSearch);

                return _db.ExecuteReader(dbCommand);
            }
        }



        // Takes the same parameter set as IntgObjDataVendorUnmatched but calls the procedure for
        // the school's own unmatched records, so one search XML can drive both lists.
        public IDataReader IntgObjDataWhUnmatched(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType, string xmlSearch)
        {
            const string STOREPROC = "dbo.intg_obj_data_wh_unmatched";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(dbCommand, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                _db.AddInParameter(dbCommand, "@search_param", DbType.Xml, xmlSearch);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Returns matched records for one object type, read through one of two procedures chosen
        // by whether cached vendor data is available.
        public IDataReader IntgObjDataMatched(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType, string xmlSearch, bool hasCacheData)
        {
            // The procedure name is chosen at run time, so it cannot be a constant as in the other
            // methods.
            string stpName = string.Empty;

            // For example, hasCacheData true runs dbo.intg_obj_data_matched and false runs
            // dbo.intg_obj_data_matched_no_cache.
            if (hasCacheData)
            {
                stpName = "dbo.intg_obj_data_matched";
            }
            else
            {
                stpName = "dbo.intg_obj_data_matched_no_cache";
            }

            // Both procedures receive an identical parameter list, so any parameter added below
            // must exist in both procedures or one of the two branches fails.
            using (DbCommand dbCommand = _db.GetStoredProcCommand(stpName))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(dbCommand, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                _db.AddInParameter(dbCommand, "@search_param", DbType.Xml, xmlSearch);

                return _db.ExecuteReader(dbCommand);
            }
        }


        // Stores a batch of vendor records for one object type in the current school's data cache
        // and returns whatever rows the insert procedure produces.
        public IDataReader IntgDataCacheInsert(Int32 loggedInUser, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType
                                                                 , String insertXml)
        {
            const string stpName = "dbo.intg_data_cache_insert";
            // reader is declared outside the using block and returned after it; the command is
            // disposed first, but the reader, already executing, stays open for the caller.
            IDataReader reader = null;
            using (var dbCommand = _db.GetStoredProcCommand(stpName))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(dbCommand, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                // insert_xml is sent as DbType.String, not DbType.Xml as the search parameters
                // are, so the procedure receives plain text and any XML parsing happens inside it.
                _db.AddInParameter(dbCommand, "@insert_xml", DbType.String, insertXml);
                // The logged-in user goes in as @last_modify_user_id, the same parameter name the
                // order update and the settings writes use for the modifying user.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);

                reader = _db.ExecuteReader(dbCommand);
            }
            return reader;
        }

        // Reads cached vendor records for one object type of the current school, limited to the
        // external ids listed in the XML.
        public IDataReader IntgDataCacheGet(Int32 loggedInUser, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType
                                                                , cEnum.eType objectType, string externalIdsXml)
        {
            const string STOREPROC = "dbo.intg_data_cache_get";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(dbCommand, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                // The external ids are sent as a String-typed XML document, in the same shape
                // IntgDataCacheDelete takes, so the same id list can be used to read entries and
                // then remove them.
                _db.AddInParameter(dbCommand, "@external_id_xml", DbType.String, externalIdsXml);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Removes cached vendor records for the listed external ids of one object type in the
        // current school.
        public void IntgDataCacheDelete(Int32 loggedInUser, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType
                                                               , cEnum.eType objectType, string externalIdsXml)
        {
            const string STOREPROC = "dbo.intg_data_cache_delete";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(dbCommand, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                _db.AddInParameter(dbCommand, "@external_id_xml", DbType.String, externalIdsXml);

                // The deleted-row count from ExecuteNonQuery is discarded, so callers cannot tell
                // from this method how many entries were removed.
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Runs the vendor statistics procedure with the same five inputs as the matched and
        // unmatched list methods, so one search XML scopes all of them.
        public IDataReader IntgVendorObjStats(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType, string xmlSearch)
        {
            const string STOREPROC = "dbo.intg_vendor_stats";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(dbCommand, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                _db.AddInParameter(dbCommand, "@search_param", DbType.Xml, xmlSearch);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the current school's vendor configuration for one vendor and integration type
        // through the object-data procedure; only these three keys are sent.
        public IDataReader IntgVendorSettingsGet(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType)
        {
            const string STOREPROC = "dbo.intg_vendor_object_data_school_get";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Writes the full vendor configuration for the current school in one call: enabled flag,
        // parameter, resource, role, authentication and object-data XML, plus the modifying user
        // and a force-refresh flag.
        public void IntgVendorSettingsSave(Int32 ModifiedBy, Int32 VendorID, cEnum.IntgIntegrationType IntegrationType,
                                                   Boolean Enabled, String paramXML, String resourceXML,
                                                   String rolesXML, String authXML, String objectDataXml, bool forceRefresh)
        {
            const string STOREPROC = "dbo.intg_vendor_settings_save";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, VendorID);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, IntegrationType);
                _db.AddInParameter(dbCommand, "@enabled_ind", DbType.Boolean, Enabled);
                // paramXML is the one XML argument sent without cNull.GetNull; the resource, role,
                // authentication and object-data XML below go through the helper and are therefore
                // the optional parts.
                _db.AddInParameter(dbCommand, "@param_xml", DbType.Xml, paramXML);
                _db.AddInParameter(dbCommand, "@resource_xml", DbType.Xml, cNull.GetNull(resourceXML));
                _db.AddInParameter(dbCommand, "@roles_xml", DbType.Xml, cNull.GetNull(rolesXML));
                _db.AddInParameter(dbCommand, "@authentication_xml", DbType.Xml, cNull.GetNull(authXML));
                _db.AddInParameter(dbCommand, "@object_data_xml", DbType.Xml, cNull.GetNull(objectDataXml));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, ModifiedBy);
                // forceRefresh is always sent as a definite boolean; what it refreshes is decided
                // inside the procedure.
                _db.AddInParameter(dbCommand, "@force_refresh", DbType.Boolean, forceRefresh);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Save the settings page values.
        /// </summary>
        public void IntgVendorSettingsUpdate(Int32 ModifiedBy, Int32 VendorID, cEnum.IntgIntegrationType IntegrationType,
                                             String paramXML)
        {
            // Unlike IntgVendorSettingsSave, this sends only the parameter XML and the modifying
            // user, leaving the enabled state, resources, roles, authentication and object data
            // out of the call.
            const string STOREPROC = "dbo.intg_vendor_settings_update";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, VendorID);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, IntegrationType);
                // param_xml is sent raw, as in the full save, so the caller must always supply it.
                _db.AddInParameter(dbCommand, "@param_xml", DbType.Xml, paramXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, ModifiedBy);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Gets a IDataReader containing the matching result for a vendor object.
        /// </summary>
        public IDataReader IntgObjectMatch(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType, string searchXml)
        {
            // Runs one match attempt for an object type of the current school using the search
            // XML; the result rows come straight from the procedure.
            const string STOREPROC = "dbo.intg_object_match";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);
                // @search_param is added before @object_id here, the reverse of the other methods;
                // binding is by parameter name, so the order makes no difference.
                _db.AddInParameter(dbCommand, "@search_param", DbType.Xml, searchXml);
                _db.AddInParameter(dbCommand, "@object_id", DbType.Int32, Convert.ToInt32(objectType));

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Returns the match fields for one object type, sending the same four keys
        // IntgFilterFieldsGet sends for filter fields.
        public IDataReader IntgMatchFieldsGet(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType)
        {
            const string STORE_PROC = "dbo.intg_match_fields_get";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STORE_PROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(dbCommand, "@object_id", DbType.Int32, Convert.ToInt32(objectType));

                return _db.ExecuteReader(dbCommand);
            }
        }


        // Reads scheduled-job data for the current school. vendorId and intgType are plain ints
        // here, not cEnum values, so callers holding enums must convert them first.
        public IDataReader IntgJobSchedulerSchoolGet(int vendorId, int intgType, int jobId)
        {
            const string STOREPROC = "dbo.intg_job_scheduler_school_get";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, intgType);
                // jobId is sent as given, with no null mapping, so each call names one definite
                // job id.
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobId);

                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

    }
}
