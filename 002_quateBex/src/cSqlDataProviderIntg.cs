/*
 * Wraps integration stored procedures for one school, one method per procedure, in this part of
 * cSqlDataProvider. Each method builds a stored-procedure command from the shared _db object and
 * adds parameters. The school comes from the SchoolId member unless a method takes it as an
 * argument. The vendor, integration type and optional filters follow, and the command then runs.
 * Write methods return nothing. Lookups return either a live IDataReader or a DataSet, which is
 * filled in memory before it is returned. No method keeps state between calls, so call order is
 * left to callers and to the procedures, for example adding an id mapping before updating or
 * deleting it.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using clEnum;
using quateBex.nDalInterfaces;
namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProviderForAnnouncement
    {
        #region ws_data_cache_delete
        /// <summary>
        /// Clears cached vendor data for one object type in the current school. The external ids
        /// are sent as one XML string, typed as DbType.String rather than DbType.Xml, so the text
        /// is not checked as XML before it reaches the procedure.
        /// </summary>
        public void IntgDataCacheDelete(int loggedInUser, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType, string externalIdsXml)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_data_cache_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                // The object-type enum is converted to its integer here, while the vendor and
                // integration-type enums are passed as they are and left to the parameter's Int32
                // type.
                _db.AddInParameter(command, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                _db.AddInParameter(command, "@external_id_xml", DbType.String, externalIdsXml);
                
                _db.ExecuteNonQuery(command);
            }
        }
        #endregion

        #region ws_vendor_stats
        /// <summary>
        /// Returns per-object statistics for a vendor as a reader. The caller must close or dispose
        /// the reader, because the reader keeps the connection open until then.
        /// </summary>
        public IDataReader IntgVendorObjStats(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType, string xmlSearch)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_vendor_stats"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(command, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                // Unlike the cache delete, the search filter is typed as DbType.Xml, so it must be
                // well-formed XML text.
                _db.AddInParameter(command, "@search_param", DbType.Xml, xmlSearch);
                
                return _db.ExecuteReader(command);
            }
        }
        #endregion

        #region ws_vendor_settings_get
        /// <summary>
        /// Reads the school's stored settings for one vendor and integration type. These are the
        /// same settings IntgVendorSettingsSave writes.
        /// </summary>
        public IDataReader IntgVendorSettingsGet(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_vendor_object_data_school_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
              
                return _db.ExecuteReader(command);
            }
        }
        #endregion

        #region ws_vendor_settings_save
        /// <summary>
        /// Saves a vendor's settings for the current school as one row of data: an enabled flag,
        /// five XML fragments and the id of the user making the change. VendorID is a plain int
        /// here, while the matching read method takes the vendor enum.
        /// </summary>
        public void IntgVendorSettingsSave(int ModifiedBy, int VendorID, cEnum.IntgIntegrationType IntegrationType, bool Enabled, string paramXML, string resourceXML, string rolesXML, string authXML, string objectDataXml)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_vendor_settings_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, VendorID);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, IntegrationType);
                _db.AddInParameter(command, "@enabled_ind", DbType.Boolean, Enabled);
                // paramXML goes in as given. The four XML fragments after it go through
                // cNull.GetNull, so only those four are treated as possibly absent.
                _db.AddInParameter(command, "@param_xml", DbType.Xml, paramXML);
                _db.AddInParameter(command, "@resource_xml", DbType.Xml, cNull.GetNull(resourceXML));
                _db.AddInParameter(command, "@roles_xml", DbType.Xml, cNull.GetNull(rolesXML));
                _db.AddInParameter(command, "@authentication_xml", DbType.Xml, cNull.GetNull(authXML));
                _db.AddInParameter(command, "@object_data_xml", DbType.Xml, cNull.GetNull(objectDataXml));
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, ModifiedBy);
                    
                _db.ExecuteNonQuery(command);
            }
        }
        #endregion

        #region ws_object_match
        /// <summary>
        /// Runs matching of vendor records against internal records for one object type. The
        /// matching is driven by the XML search filter, and the results come back as a reader.
        /// </summary>
        public IDataReader IntgObjectMatch(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType, string searchXml)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_object_match"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(command, "@search_param", DbType.Xml, searchXml);
                _db.AddInParameter(command, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                                
                return _db.ExecuteReader(command);
            }
        }
        #endregion

        #region ws_match_fields_get
        /// <summary>
        /// Lists the fields used for matching one object type for this vendor and integration type.
        /// These belong with the search filter that IntgObjectMatch sends.
        /// </summary>
        public IDataReader IntgMatchFieldsGet(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType)
        {
             using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_match_fields_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(command, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                
                return _db.ExecuteReader(command);
            }
        }
        #endregion

        #region ws_job_scheduler_school_get
        /// <summary>
        /// Reads the scheduler row for one job in this school. Every id is a plain int here, while
        /// the save method takes enums, so callers must convert enum values themselves.
        /// </summary>
        public IDataReader IntgJobSchedulerSchoolGet(int vendorId, int intgType, int jobId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_job_scheduler_school_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(command, "@job_id", DbType.Int32, jobId);
                
                return _db.ExecuteReader(command);
            }
        }
        #endregion

        #region ws_job_scheduler_school_save
        /// <summary>
        /// Records the outcome of one scheduled job run: run and success dates, record count,
        /// status, an optional message and the job context. When addAudit is true, the procedure is
        /// also told to keep an audit entry, which IntgJobSchedulerAuditGet can later read.
        /// </summary>
        public void IntgJobSchedulerSchoolSave(cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, DateTime newLastRunDate, DateTime newLastSuccessDate, int numRecords, int statusCode, string statusMessage, string newJobContext, cEnum.IntgJobScheduler jobId, bool addAudit)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_job_scheduler_school_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(command, "@last_run_date", DbType.DateTime, newLastRunDate);
                // The success date goes through cNull.GetNull, while the run date is always sent
                // as given.
                _db.AddInParameter(command, "@last_success_date", DbType.DateTime, cNull.GetNull(newLastSuccessDate));
                _db.AddInParameter(command, "@num_rec", DbType.Int32, numRecords);
                // statusCode is an int but is sent as DbType.Byte, the one-byte unsigned type, so
                // status codes are expected to lie between 0 and 255.
                _db.AddInParameter(command, "@status", DbType.Byte, statusCode);
                
                // When the message is null or empty, @message is left off the command entirely, so
                // the procedure receives no value for it at all.
                if (!string.IsNullOrEmpty(statusMessage))
                    _db.AddInParameter(command, "@message", DbType.String, statusMessage);
                // @job_context is always sent, unlike @message. For example, an empty context
                // string goes as DBNull.Value, and "<ctx/>" goes as the XML text.
                if (string.IsNullOrEmpty(newJobContext))
                    _db.AddInParameter(command, "@job_context", DbType.Xml, DBNull.Value);
                else
                	_db.AddInParameter(command, "@job_context", DbType.Xml, newJobContext);
                _db.AddInParameter(command, "@job_id", DbType.Int32, jobId);
                _db.AddInParameter(command, "@add_audit", DbType.Boolean, addAudit);

                _db.ExecuteNonQuery(command);
            }
        }
        #endregion

        #region ws_vendor_get
        /// <summary>
        /// Looks up a vendor either by id or by key, never both. encryptedVendorKey is optional and
        /// is not checked by the guards below.
        /// </summary>
        public IDataReader VendorInfoGet(int vendorId, string vendorKey, string encryptedVendorKey)
        {
            // The two guards allow exactly one selector. (5, null) passes, and so does (0, "abc").
            // (5, "abc") throws the first exception, and (0, "") throws the second. Any id of zero
            // or less counts as not given.
            if (vendorId > 0 && !String.IsNullOrEmpty(vendorKey))
                throw new ArgumentException("Only vendorId or vendorKey can be specified, not both.");
            if (vendorId <= 0 && String.IsNullOrEmpty(vendorKey))
                throw new ArgumentException("Either vendorId or vendorKey must be specified.");

            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_intg_vendor_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                // Both selectors are sent through cNull.GetNull, even though only one of them
                // carries a value after the guards.
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, cNull.GetNull(vendorId));
                _db.AddInParameter(command, "@vendor_key", DbType.String, cNull.GetNull(vendorKey));
                _db.AddInParameter(command, "@param_vendor_key", DbType.String, cNull.GetNull(encryptedVendorKey));
                return _db.ExecuteReader(command);
            }
        }
        #endregion

        #region ws_vendor_info_school_get
        /// <summary>
        /// Reads the school-specific information for one vendor and integration type, as a reader
        /// the caller must close.
        /// </summary>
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
        #endregion

        #region ws_repository_insert
        /// <summary>
        /// Stores one mapping between an internal id and a vendor's external id for an object type.
        /// The created flag is passed to the procedure along with the mapping. All values are sent
        /// as given: unlike update and delete, the external id here does not go through
        /// cNull.GetNull.
        /// </summary>
        public void repositoryInsert(int vendorId, int objectId, int internalId, string externalId, bool entity_created, cEnum.IntgIntegrationType intgType)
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
        #endregion

        #region ws_repository_save
        /// <summary>
        /// Saves and removes many mappings in one call. The whole batch goes as a single XML
        /// string, typed as DbType.String, together with the id of the user making the change.
        /// </summary>
        public void RepositoryItemsSaveAndDelete(int modifyUserId, string relXml, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType IntegrationTypeId)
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
        #endregion

        #region ws_repository_get
        /// <summary>
        /// Reads mappings for one object type. They can be narrowed by internal id, external id or
        /// a list of external ids in XML; each of these goes through cNull.GetNull when left empty.
        /// </summary>
        public IDataReader repositoryGet(int vendorId, int objectId, int? internalId, string externalId, string externalIdXml, cEnum.IntgIntegrationType intgType, int enabledIntegrationsOnly)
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
                // enabledIntegrationsOnly is an int, not a bool, and it is passed unchanged to
                // @enabled_ind.
                _db.AddInParameter(command, "@enabled_ind", DbType.Int32, enabledIntegrationsOnly);

                return _db.ExecuteReader(command);
            }
        }
        #endregion

        #region ws_get_bldg_room
        /// <summary>
        /// Looks up a mapping with the same keys as repositoryGet, but it calls
        /// dbo.ws_bldg_room_get and has no XML list or enabled filter.
        /// </summary>
        public IDataReader repositoryGetMatch(int vendorId, int objectId, int? internalId, string externalId, cEnum.IntgIntegrationType intgType)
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
        #endregion

        #region ws_repository_update
        /// <summary>
        /// Changes the mapping stored for an internal id and object type, sending the external id
        /// through cNull.GetNull.
        /// </summary>
        public void repositoryUpdate(int vendorId, int objectId, int internalId, string externalId, cEnum.IntgIntegrationType intgType)
        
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
        #endregion

        #region ws_repository_delete
        /// <summary>
        /// Removes a mapping by the same keys as repositoryUpdate, with the external id again
        /// passed through cNull.GetNull.
        /// </summary>
        public void repositoryDelete(int vendorId, int objectId, int internalId, string externalId, cEnum.IntgIntegrationType intgType)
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
        #endregion

        #region ws_repository_get_users
        /// <summary>
        /// Searches the school's users by first and last name for this vendor and integration type.
        /// Both names are sent as given, without cNull.GetNull.
        /// </summary>
        public IDataReader repositorySearchUsers(int vendorId, int objectId, string firstname, string lastname, cEnum.IntgIntegrationType intgType)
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
        #endregion

        #region ws_repository_get_users
        /// <summary>
        /// Returns a DataSet for the users listed in UserIDs. Unlike most methods here, the school
        /// is taken from the SchoolID argument rather than the SchoolId member, so the caller
        /// chooses which school is queried.
        /// </summary>
        public DataSet repositoryGetLinkedUsers(int SchoolID, cEnum.IntgVendor VendorID, string UserIDs, cEnum.IntgIntegrationType intgType)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_repository_get_user"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolID);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, VendorID);
                // UserIDs is one string holding the whole id list. How it is split depends on the
                // procedure, so callers must match the format it expects.
                _db.AddInParameter(command, "@user_ids", DbType.String, UserIDs);
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);
                return _db.ExecuteDataSet(command);
            }
        }
        #endregion

        #region ws_repository_get_user_unlinked
        /// <summary>
        /// Returns a DataSet of the school's users for this vendor and integration type. As with
        /// repositoryGetLinkedUsers, the school comes from the SchoolID argument.
        /// </summary>
        public DataSet repositoryGetUnlinkedUsers(int SchoolID, cEnum.IntgVendor VendorID, string LastName, cEnum.IntgIntegrationType intgType)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.ws_get_users_not_repository"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolID);
                _db.AddInParameter(command, "@vendor_id", DbType.Int32, VendorID);
                // The last-name filter is optional and goes through cNull.GetNull.
                _db.AddInParameter(command, "@lastname", DbType.String, cNull.GetNull(LastName));
                _db.AddInParameter(command, "@integration_type_id", DbType.Int32, intgType);

                return _db.ExecuteDataSet(command);
            }
        }
        #endregion

        #region intg_entity_ignore_delete
        /// <summary>
        /// Removes one external record from the ignore list. The record is keyed by the same four
        /// values plus the school that entityIgnoreInsert and entityIgnoreGet use.
        /// </summary>
        public void entityIgnoreDelete(int VendorID, int ObjectID, string ExternalID, cEnum.IntgIntegrationType IntegrationTypeId)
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
        #endregion

        #region intg_entity_ignore_get
        /// <summary>
        /// Reads ignore-list entries for the given vendor, object type and external id. A DataSet
        /// is returned, so the connection is free once the method returns.
        /// </summary>
        public DataSet entityIgnoreGet(int VendorID, int ObjectID, string ExternalID, cEnum.IntgIntegrationType IntegrationTypeId)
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
        #endregion

        #region intg_entity_ignore_insert
        /// <summary>
        /// Adds an external record to the ignore list. ExternalID is sent as given, the same as in
        /// the get and delete methods.
        /// </summary>
        public void entityIgnoreInsert(int VendorID, int ObjectID, string ExternalID, cEnum.IntgIntegrationType IntegrationTypeId)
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
        #endregion

        #region ws_job_scheduler_audit_get
        /// <summary>
        /// Reads audit entries for one job. The entries can be filtered by status, a date range and
        /// a single audit id, and each filter is optional through cNull.GetNull.
        /// </summary>
        public IDataReader IntgJobSchedulerAuditGet(cEnum.IntgJobScheduler jobId, int? status, DateTime? toDate, DateTime? fromDate, int? jobSchedulerAuditId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_job_scheduler_audit_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@job_id", DbType.Int32, jobId);
                _db.AddInParameter(command, "@status", DbType.Int32, cNull.GetNull(status));
                // toDate comes before fromDate in the method's parameter list. A call for a date
                // range must therefore be written as (job, null, end, start, null), or the bounds
                // reach the procedure swapped.
                _db.AddInParameter(command, "@todate", DbType.DateTime, cNull.GetNull(toDate));
                _db.AddInParameter(command, "@fromDate", DbType.DateTime, cNull.GetNull(fromDate));
                _db.AddInParameter(command, "@job_scheduler_audit_id", DbType.Int32, cNull.GetNull(jobSchedulerAuditId));

                return _db.ExecuteReader(command);
            }
        }
        #endregion

        #region ws_vendor_groups_get
        /// <summary>
        /// Reads which groups are enabled for this vendor and integration type, using
        /// dbo.intg_groups_enabled, and returns a reader the caller must close.
        /// </summary>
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
        #endregion
        
        #region ws_ip_get
        /// <summary>
        /// Reads the allowed-address rows for the current school. The optional ipId goes through
        /// cNull.GetNull and is the only filter besides the school.
        /// </summary>
        public IDataReader IntgIpGet(int? ipId)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.intg_authentication_ip_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@ip_id", DbType.Int32, cNull.GetNull(ipId));
                return _db.ExecuteReader(command);
            }
        }
        #endregion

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
    }
}
