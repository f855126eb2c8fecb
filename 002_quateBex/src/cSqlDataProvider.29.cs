/*
 * Reads and writes third-party integration and mobile data for one school by calling stored
 * procedures through the `_db` database object. Every method follows the same sequence: it builds
 * a stored-procedure command, adds named parameters, and runs the command as a non-query, a reader
 * or a DataSet. Most calls begin with the provider's SchoolId, so each row is scoped to the
 * current school; the job-scheduler calls that take only an id or no parameters are the
 * exceptions. No state is held between calls apart from `_db` and SchoolId, so the methods can be
 * called in any order. Methods returning IDataReader hand an open reader to the caller, who must
 * dispose it. DataSet-returning methods load everything before they return.
 */
using System;
using System.Data;
using System.Data.Common;
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using clEnum;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider : cSqlDataProviderBase,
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
        IDbDataProvider,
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
        #region Integrations

        // Records one run of a scheduled integration job for the school, with its run and success
        // dates, record count, status, optional message and optional XML context. addAudit is
        // forwarded as @add_audit, so the procedure decides whether an audit row is also written.
        // Nothing is returned, so a failure reaches the caller only as an exception from
        // ExecuteNonQuery.
        public void IntgJobSchedulerSchoolSave(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, DateTime newLastRunDate, DateTime newLastSuccessDate, Int32 numRecords, Int32 statusCode, String statusMessage, String newJobContext, cEnum.IntgJobScheduler jobId, Boolean addAudit)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_job_scheduler_school_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(command, "@last_run_date", DbType.DateTime, newLastRunDate);
                // Only the success date goes through cNull.GetNull. The run date is always sent
                // exactly as given, so every call records when the job ran.
                _db.AddInParameter(command, "@last_success_date", DbType.DateTime, cNull.GetNull(newLastSuccessDate));
                _db.AddInParameter(command, "@num_rec", DbType.Int32, numRecords);
                // statusCode is an Int32 but is typed as Byte, so callers must keep it within 0 to
                // 255 or the parameter conversion fails when the command runs.
                _db.AddInParameter(command, "@status", DbType.Byte, statusCode);
                // When the message is null or empty, @message is not added at all. The procedure
                // then receives no argument for it, which differs from receiving an empty string.
                if (!String.IsNullOrEmpty(statusMessage))
                {
                    _db.AddInParameter(command, "@message", DbType.String, statusMessage);
                }
                // A null or empty context is sent explicitly as DBNull, so it is stored as NULL
                // rather than as an empty value. Any other text is passed as-is and must be
                // acceptable to the Xml-typed parameter.
                if (String.IsNullOrEmpty(newJobContext))
                {
                    _db.AddInParameter(command, "@job_context", DbType.Xml, DBNull.Value);
                }
                else
                {
                    _db.AddInParameter(command, "@job_context", DbType.Xml, newJobContext);
                }
                _db.AddInParameter(command, "@job_id", DbType.Int32, jobId);
                _db.AddInParameter(command, "@add_audit", DbType.Boolean, addAudit);
                _db.ExecuteNonQuery(command);
            }
        }

        // Looks up one vendor's settings for the school by exactly one identifier, either a
        // positive vendorId or a non-empty vendorKey. encryptedVendorKey is a separate,
        // independent argument and plays no part in the either/or check below. Both checks run
        // before any command is built, so invalid input never reaches the database.
        public IDataReader VendorInfoGet(Int32 vendorId, String vendorKey, String encryptedVendorKey)
        {
            // Both identifiers supplied: for example, vendorId 7 with vendorKey "k" throws here.
            if ((vendorId > 0 && !String.IsNullOrEmpty(vendorKey)))
            {
                throw new ArgumentException("Only vendorId or vendorKey can be specified, not both.");
            }

            // Neither identifier supplied: for example, vendorId 0 or -3 with a null or empty key
            // throws. Calls such as (7, null) or (0, "k") pass both checks.
            if ((vendorId <= 0 && String.IsNullOrEmpty(vendorKey)))
            {
                throw new ArgumentException("Either vendorId or vendorKey must be specified.");
            }

            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_intg_vendor_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                // Both identifiers are always added, each through cNull.GetNull. The procedure
                // therefore receives the same parameter list whichever one the caller chose.
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, cNull.GetNull(vendorId));
                _db.AddInParameter(command, "@vendor_key", DbType.String, cNull.GetNull(vendorKey));
                _db.AddInParameter(command, "@param_vendor_key", DbType.String, cNull.GetNull(encryptedVendorKey));
                // Returning from inside the using block disposes the command but leaves the reader
                // open. The caller owns the reader and must dispose it to release its connection.
                return _db.ExecuteReader(command);
            }
        }

        // Loads the school's configuration for one vendor and integration type. Both enums are
        // sent as their underlying integer values under DbType.Int32.
        public IDataReader IntgVenderInfoSchoolGet(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType integrationType)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_vendor_info_school_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, integrationType);
                return _db.ExecuteReader(command);
            }
        }

        // Adds one mapping row that links a local record (internalId) of a given object type to
        // the vendor's external id. entity_created is stored as @created. None of the values pass
        // through cNull.GetNull, so externalId is sent exactly as given.
        public void repositoryInsert(Int32 vendorId, Int32 objectId, Int32 internalId, String externalId, Boolean entity_created, cEnum.IntgIntegrationType intgType)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_repository_insert"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@object_id", DbType.Int32, objectId);
                _db.AddInParameter(command, "@internal_id", DbType.Int32, internalId);
                _db.AddInParameter(command, "@external_id", DbType.String, externalId);
                _db.AddInParameter(command, "@created", DbType.Boolean, entity_created);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                _db.ExecuteNonQuery(command);
            }
        }

        // Saves a batch of mapping items in one round trip. relXml carries the items as a plain
        // string in @repo_xml, not as an Xml-typed parameter. modifyUserId is recorded as
        // @last_modify_user_id.
        public void RepositoryItemsSaveAndDelete(Int32 modifyUserId, String relXml, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType IntegrationTypeId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.repository_items_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@repo_xml", DbType.String, relXml);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, modifyUserId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, IntegrationTypeId);
                _db.ExecuteNonQuery(command);
            }
        }

        // Reads mappings for a vendor, object type and integration type. The filters can be a
        // single internal id, a single external id, or a list in externalIdXml, and each optional
        // filter goes through cNull.GetNull. enabledIntegrationsOnly is an Int32 flag forwarded
        // unchanged to @enabled_ind.
        public IDataReader repositoryGet(Int32 vendorId, Int32 objectId, Int32? internalId, String externalId, String externalIdXml, cEnum.IntgIntegrationType intgType, Int32 enabledIntegrationsOnly)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_repository_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@object_id", DbType.Int32, objectId);
                _db.AddInParameter(command, "@internal_id", DbType.Int32, cNull.GetNull(internalId));
                _db.AddInParameter(command, "@external_id", DbType.String, cNull.GetNull(externalId));
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(command, "@repository_xml", DbType.String, cNull.GetNull(externalIdXml));
                _db.AddInParameter(command, "@enabled_ind", DbType.Int32, enabledIntegrationsOnly);
                return _db.ExecuteReader(command);
            }
        }

        // Sends the same school, vendor, object, id and integration-type arguments as
        // repositoryGet, without the XML list or the enabled flag. The reader is returned to the
        // caller, who must dispose it.
        public IDataReader repositoryGetMatch(Int32 vendorId, Int32 objectId, Int32? internalId, String externalId, cEnum.IntgIntegrationType intgType)
        {

            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_bldg_room_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@object_id", DbType.Int32, objectId);
                _db.AddInParameter(command, "@internal_id", DbType.Int32, cNull.GetNull(internalId));
                _db.AddInParameter(command, "@external_id", DbType.String, cNull.GetNull(externalId));
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);

                return _db.ExecuteReader(command);
            }
        }

        // Changes a mapping row. internalId is always sent as given, while externalId goes through
        // cNull.GetNull; repositoryDelete uses the same split. If a parameter is added to one of
        // these two methods, the other needs the matching change so callers stay consistent.
        public void repositoryUpdate(Int32 vendorId, Int32 objectId, Int32 internalId, String externalId, cEnum.IntgIntegrationType intgType)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_repository_update"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@object_id", DbType.Int32, objectId);
                _db.AddInParameter(command, "@internal_id", DbType.Int32, internalId);
                _db.AddInParameter(command, "@external_id", DbType.String, cNull.GetNull(externalId));
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                _db.ExecuteNonQuery(command);
            }
        }
        // Removes a mapping using exactly the same parameter set as repositoryUpdate. Only the
        // procedure name differs.
        public void repositoryDelete(Int32 vendorId, Int32 objectId, Int32 internalId, String externalId, cEnum.IntgIntegrationType intgType)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_repository_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@object_id", DbType.Int32, objectId);
                _db.AddInParameter(command, "@internal_id", DbType.Int32, internalId);
                _db.AddInParameter(command, "@external_id", DbType.String, cNull.GetNull(externalId));
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                _db.ExecuteNonQuery(command);
            }
        }

        // Searches users by first and last name for the vendor and integration type. Both names
        // are passed raw, unlike LastName in repositoryGetUnlinkedUsers, which goes through
        // cNull.GetNull.
        public IDataReader repositorySearchUsers(Int32 vendorId, Int32 objectId, String firstname, String lastname, cEnum.IntgIntegrationType intgType)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_repository_search_user"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@firstname", DbType.String, firstname);
                _db.AddInParameter(command, "@lastname", DbType.String, lastname);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                return _db.ExecuteReader(command);
            }
        }

        // UserIDs is a single string parameter carrying the set of user ids, in whatever format
        // dbo.ws_repository_get_user parses. The DataSet is fully loaded before returning, so the
        // caller has no open reader to manage.
        public DataSet repositoryGetLinkedUsers(cEnum.IntgVendor VendorID, String UserIDs, cEnum.IntgIntegrationType intgType)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_repository_get_user"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, VendorID);
                _db.AddInParameter(command, "@user_ids", DbType.String, UserIDs);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                return _db.ExecuteDataSet(command);
            }
        }

        // Lists users who have no mapping for this vendor and integration type. The list is
        // optionally narrowed by LastName, which goes through cNull.GetNull, and it comes back as
        // a fully loaded DataSet.
        public DataSet repositoryGetUnlinkedUsers(cEnum.IntgVendor VendorID, String LastName, cEnum.IntgIntegrationType intgType)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_get_users_not_repository"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, VendorID);
                _db.AddInParameter(command, "@lastname", DbType.String, cNull.GetNull(LastName));
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                return _db.ExecuteDataSet(command);
            }
        }

        // Removes an entry from the ignore list. The entry is keyed by school, vendor, object
        // type, external id and integration type, the same five values that entityIgnoreInsert and
        // entityIgnoreGet use.
        public void entityIgnoreDelete(Int32 VendorID, Int32 ObjectID, String ExternalID, cEnum.IntgIntegrationType IntegrationTypeId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_entity_ignore_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, VendorID);
                _db.AddInParameter(command, "@object_id", DbType.Int32, ObjectID);
                _db.AddInParameter(command, "@external_id", DbType.String, ExternalID);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, IntegrationTypeId);
                _db.ExecuteNonQuery(command);
            }
        }

        // Reads ignore-list entries matching the same five keys as insert and delete. The external
        // id is sent raw, so a null ExternalID reaches the procedure as whatever the provider
        // makes of a null parameter value.
        public DataSet entityIgnoreGet(Int32 VendorID, Int32 ObjectID, String ExternalID, cEnum.IntgIntegrationType IntegrationTypeId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_entity_ignore_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, VendorID);
                _db.AddInParameter(command, "@object_id", DbType.Int32, ObjectID);
                _db.AddInParameter(command, "@external_id", DbType.String, ExternalID);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, IntegrationTypeId);
                return _db.ExecuteDataSet(command);
            }
        }

        // Adds an entry to the ignore list. How a duplicate of an existing key is handled is left
        // to dbo.intg_entity_ignore_insert, since nothing here checks for one first.
        public void entityIgnoreInsert(Int32 VendorID, Int32 ObjectID, String ExternalID, cEnum.IntgIntegrationType IntegrationTypeId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_entity_ignore_insert"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, VendorID);
                _db.AddInParameter(command, "@object_id", DbType.Int32, ObjectID);
                _db.AddInParameter(command, "@external_id", DbType.String, ExternalID);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, IntegrationTypeId);
                _db.ExecuteNonQuery(command);
            }
        }

        // Reads audit history for one job, optionally filtered by status, date range and audit id,
        // each through cNull.GetNull. toDate precedes fromDate in the signature and binds to
        // @todate. A caller passing (from, to) positionally would therefore send a range of, for
        // example, June to January instead of January to June.
        public IDataReader IntgJobSchedulerAuditGet(cEnum.IntgJobScheduler jobId, Int32? status, DateTime? toDate, DateTime? fromDate, Int32? jobSchedulerAuditId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_job_scheduler_audit_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@job_id", DbType.Int32, jobId);
                _db.AddInParameter(command, "@status", DbType.Int32, cNull.GetNull(status));
                _db.AddInParameter(command, "@todate", DbType.DateTime, cNull.GetNull(toDate));
                _db.AddInParameter(command, "@fromDate", DbType.DateTime, cNull.GetNull(fromDate));
                _db.AddInParameter(command, "@job_scheduler_audit_id", DbType.Int32, cNull.GetNull(jobSchedulerAuditId));
                return _db.ExecuteReader(command);
            }
        }

        // Reads the group types enabled for the vendor and integration type at this school. The
        // result comes back as an open reader.
        public IDataReader VendorGroupTypeGet(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType integrationType)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_groups_enabled"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, integrationType);
                return _db.ExecuteReader(command);
            }
        }

        #region integration ip addresss

        // Reads the school's integration IP entries. ipId is optional and passes through
        // cNull.GetNull, so a caller can ask for one entry by id or pass null.
        public IDataReader IntgIpGet(Int32? ipId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_authentication_ip_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@ip_id", DbType.Int32, cNull.GetNull(ipId));
                return _db.ExecuteReader(command);
            }
        }

        #endregion

        #region Vendor Resource Xref

        // vendorId and resoureId are non-nullable ints, yet both go through cNull.GetNull, while
        // the integration type is sent as given. The resource id binds to @vir_id.
        public IDataReader IntegrationTypeVendorResourceGet(Int32 vendorId, Int32 resoureId, cEnum.IntgIntegrationType integrationTypeId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_vendor_resource_school_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, cNull.GetNull(vendorId));
                _db.AddInParameter(command, "@vir_id", DbType.Int32, cNull.GetNull(resoureId));
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, integrationTypeId);
                return _db.ExecuteReader(command);
            }
        }

        #endregion

        #region Job Scheduler
        // Takes no parameters and sends no SchoolId, so unlike most methods here the result is not
        // filtered by school at the call.
        public IDataReader IntgJobSchedulerGetAll()
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_scheduler_jobs_all"))
            {
                return _db.ExecuteReader(command);
            }
        }
        #endregion


        #region Audit Log
        // Writes one audit entry for an integration request: vendor, integration type, acting
        // user, request text, a success flag and two free-text details. Parameters bind by name,
        // so adding them in a different order from the other methods has no effect.
        // integrationTypeId is a plain Int32 here, so enum values must be cast by the caller.
        public void IntgAuditLogSave(Int32 vendorId, Int32 integrationTypeId, Int32 loggedInUserId, String request, Boolean result, String detail1, String detail2)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_auditlog_save"))
            {
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, integrationTypeId);
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(command, "@request", DbType.String, request);
                _db.AddInParameter(command, "@result", DbType.Boolean, result);
                _db.AddInParameter(command, "@detail1", DbType.String, detail1);
                _db.AddInParameter(command, "@detail2", DbType.String, detail2);
                _db.ExecuteNonQuery(command);
            }
        }

        #endregion
        #endregion

        #region Job Scheduler
        // Starts a full sync for one job scheduler row, identified by jobSchedulerId alone. No
        // SchoolId is sent, so the id by itself selects the row.
        public void IntgJobScheduleFullSync(Int32 jobSchedulerId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_job_schedule_full_sync"))
            {
                _db.AddInParameter(command, "@job_scheduler_id", DbType.Int32, jobSchedulerId);
                _db.ExecuteNonQuery(command);
            }
        }

        // Reads messages for one job scheduler row, again keyed only by jobSchedulerId with no
        // school filter. The bracketed procedure name is quoted SQL Server identifier syntax and
        // resolves to the same procedure as the unbracketed form.
        public IDataReader IntgJobScheduleMessageGet(Int32 jobSchedulerId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.[intg_job_schedule_message_get]"))
            {
                _db.AddInParameter(command, "@job_scheduler_id", DbType.Int32, jobSchedulerId);

                return _db.ExecuteReader(command);
            }
        }
        #endregion

        // Stores an authentication token for a user and client IP within the school. logOut,
        // masterUserId and the optional token id are forwarded to the procedure, which decides how
        // they affect existing tokens.
        public void AuthenticationTokenSave(Int32 userId, String token, String ipAddress, Boolean logOut, cEnum.IntgVendor vendor, Int32 masterUserId, Int32 authenticationTokenId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_authentication_token_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(command, "@token", DbType.String, token);
                _db.AddInParameter(command, "@client_ip", DbType.String, ipAddress);
                _db.AddInParameter(command, "@log_out", DbType.Boolean, logOut);
                // A vendor value of -1 means no vendor and is sent as DBNull, while any other
                // value, such as 3, is sent as 3. Both branches are cast to object so the
                // conditional expression has a single type.
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, (Int32)vendor == -1 ? (object)DBNull.Value : (object)(Int32)vendor);
                _db.AddInParameter(command, "@master_user_id", DbType.Int32, masterUserId);
                // authenticationTokenId is a non-nullable int that goes through cNull.GetNull
                // before binding.
                _db.AddInParameter(command, "@authentication_token_id", DbType.Int32, cNull.GetNull(authenticationTokenId));
                _db.ExecuteNonQuery(command);
            }

        }

        // Checks a token against the school's stored tokens. The token text is sent raw, and any
        // rows come back in the reader for the caller to interpret and dispose.
        public IDataReader AuthenticationTokenValidate(String token)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_authentication_token_validate"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@token", DbType.String, token);
                return _db.ExecuteReader(command);
            }

        }

        // Loads mobile tasks for the school. The user id goes through cNull.GetNull rather than
        // being sent raw.
        public IDataReader MobileTasksGet(Int32 loggedInUser)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.mobile_task_load"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, cNull.GetNull(loggedInUser));
                return _db.ExecuteReader(command);
            }
        }

        // Reads the school's mobile properties using SchoolId as the only parameter. The open
        // reader is handed back for the caller to dispose.
        public IDataReader MobileSettingsGet()
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.mb_properties_view"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(command);
            }
        }
    }
}
