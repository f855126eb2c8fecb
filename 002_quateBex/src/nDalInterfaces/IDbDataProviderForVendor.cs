/*
 * Declares the integration data calls. It covers a repository linking internal ids to external ids
 * per vendor, object and integration type, an ignore list of external entities, matching, cached
 * data, filter and match fields, vendor settings, job scheduling with its audit, IP and resource
 * lookups, and an audit log. The vendor is sometimes a typed IntgVendor enum and sometimes a plain
 * int, so each signature must be followed. Reads return IDataReader or DataSet.
 */
using System;
using System.Data;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nGroups;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Vendor data calls
    /// </summary>
    public interface IDbDataProviderForVendor
    {
        /// <summary>
        /// Insert takes a non-null internalId and an entity_created flag, while the get calls below
        /// make internalId nullable.
        /// </summary>
        void repositoryInsert(int vendorId, int objectId, int internalId, string externalId, bool entity_created, IntgIntegrationType intgType);
        /// <summary>
        /// Get also accepts an externalIdXml string and an enabledIntegrationsOnly int.
        /// </summary>
        IDataReader repositoryGet(int vendorId, int objectId, int? internalId, string externalId, string externalIdXml, IntgIntegrationType intgType, int enabledIntegrationsOnly);
        IDataReader repositoryGetMatch(int vendorId, int objectId, int? internalId, string externalId, IntgIntegrationType intgType);
        /// <summary>
        /// Update and delete take the same five keys as insert, without entity_created.
        /// </summary>
        void repositoryUpdate(int vendorId, int objectId, int internalId, string externalId, IntgIntegrationType intgType);
        void repositoryDelete(int vendorId, int objectId, int internalId, string externalId, IntgIntegrationType intgType);
        IDataReader repositorySearchUsers(int vendorId, int objectId, string firstname, string lastname, IntgIntegrationType intgType);
        /// <summary>
        /// The linked and unlinked reads take the IntgVendor enum rather than an int and return
        /// DataSet. The linked read takes its user ids as one string.
        /// </summary>
        DataSet repositoryGetLinkedUsers(IntgVendor VendorID, string UserIDs, IntgIntegrationType intgType);
        DataSet repositoryGetUnlinkedUsers(IntgVendor VendorID, string LastName, IntgIntegrationType intgType);
        /// <summary>
        /// The ignore list is keyed by vendor, object, external id and integration type. Get
        /// returns a DataSet, and insert and delete return nothing.
        /// </summary>
        DataSet entityIgnoreGet(int VendorID, int ObjectID, string ExternalID, IntgIntegrationType IntegrationTypeId);
        void entityIgnoreInsert(int VendorID, int ObjectID, string ExternalID, IntgIntegrationType IntegrationTypeId);
        void entityIgnoreDelete(int VendorID, int ObjectID, string ExternalID, IntgIntegrationType IntegrationTypeId);
        IDataReader VendorRolesUserGet(int VendorID, IntgIntegrationType IntegrationType, int UserID);
        IDataReader IntgVendorMatchStatusGet(IntgVendor vendorId, IntgIntegrationType intgType);
        IDataReader IntgVendorObjectGet(IntgVendor vendorId, IntgIntegrationType intgType);
        /// <summary>
        /// From here the Intg object calls add an eType object type, and several also take an XML
        /// search string.
        /// </summary>
        IDataReader IntgVendorActionGet(IntgVendor vendorId, IntgIntegrationType intgType, eType objectType, IntgMatchStatus matchStatus);
        IDataReader IntgObjDataVendorUnmatched(IntgVendor vendorId, IntgIntegrationType intgType, eType objectType, string xmlSearch);
        /// <summary>
        /// Cache insert takes the acting user and an insertXml string, and it still returns a
        /// reader.
        /// </summary>
        IDataReader IntgDataCacheInsert(int loggedInUser, IntgVendor vendorId, IntgIntegrationType intgType, eType objectType, string insertXml);
        IDataReader IntgObjDataWhUnmatched(IntgVendor vendorId, IntgIntegrationType intgType, eType objectType, string xmlSearch);
        /// <summary>
        /// hasCacheData is an extra flag that only the matched read takes.
        /// </summary>
        IDataReader IntgObjDataMatched(IntgVendor vendorId, IntgIntegrationType intgType, eType objectType, string xmlSearch, bool hasCacheData);
        IDataReader IntgFilterFieldsGet(IntgVendor vendorId, IntgIntegrationType intgType, eType objectType);
        IDataReader IntgObjectMatch(IntgVendor vendorId, IntgIntegrationType intgType, eType objectType, string searchXml);
        IDataReader IntgVendorObjStats(IntgVendor vendorId, IntgIntegrationType intgType, eType objectType, string xmlSearch);
        IDataReader IntgVendorSettingsGet(IntgVendor vendorId, IntgIntegrationType intgType);
        /// <summary>
        /// The full save takes five XML strings plus Enabled and forceRefresh, while
        /// IntgVendorSettingsUpdate below takes only paramXML.
        /// </summary>
        void IntgVendorSettingsSave(int ModifiedBy, int VendorID, IntgIntegrationType IntegrationType, bool Enabled, string paramXML, string resourceXML, string rolesXML, string authXML, string objectDataXml, bool forceRefresh);
        void IntgVendorSettingsUpdate(int ModifiedBy, int VendorID, IntgIntegrationType IntegrationType, string paramXML);
        IDataReader IntgMatchFieldsGet(IntgVendor vendorId, IntgIntegrationType intgType, eType objectType);
        IDataReader IntgDataCacheGet(int loggedInUser, IntgVendor vendorId, IntgIntegrationType intgType, eType objectType, string externalIdsXml);
        void IntgDataCacheDelete(int loggedInUser, IntgVendor vendorId, IntgIntegrationType intgType, eType objectType, string externalIdsXml);
        /// <summary>
        /// Vendor, type and job are plain ints here, while the save below takes the IntgVendor,
        /// IntgIntegrationType and IntgJobScheduler enums.
        /// </summary>
        IDataReader IntgJobSchedulerSchoolGet(int vendorId, int intgType, int jobId);
        /// <summary>
        /// The last run and success dates, record count, status code and message and new job
        /// context are written in one call, and addAudit is a flag passed with them.
        /// </summary>
        void IntgJobSchedulerSchoolSave(IntgVendor vendorId, IntgIntegrationType intgType, DateTime newLastRunDate, DateTime newLastSuccessDate,
                                        int numRecords, int statusCode, string statusMessage, string newJobContext, IntgJobScheduler jobId, bool addAudit);
        /// <summary>
        /// status, both dates and the audit id are nullable, so each can be passed as null. toDate
        /// comes before fromDate, so positional callers must keep that order.
        /// </summary>
        IDataReader IntgJobSchedulerAuditGet(IntgJobScheduler jobId, int? status, DateTime? toDate, DateTime? fromDate, int? jobSchedulerAuditId);
        IDataReader IntgJobSchedulerGetAll();
        void IntgJobScheduleFullSync(int jobSchedulerId);
        IDataReader IntgJobScheduleMessageGet(int jobSchedulerId);
        IDataReader VendorGroupTypeGet(IntgVendor vendorId, IntgIntegrationType integrationType);
        /// <summary>
        /// ipId is nullable.
        /// </summary>
        IDataReader IntgIpGet(int? ipId);
        IDataReader IntegrationTypeVendorResourceGet(int vendorId, int resoureId, IntgIntegrationType integrationType);
        /// <summary>
        /// Saves and deletes happen together in one call, driven by one repoXml string.
        /// </summary>
        void RepositoryItemsSaveAndDelete(int modifyUserId, string repoXml, IntgVendor vendorId, IntgIntegrationType integrationType);
        IDataReader IntgVenderInfoSchoolGet(IntgVendor vendorId, IntgIntegrationType integrationType);
        /// <summary>
        /// Takes plain ints for vendor and type, a bool result, and two detail strings.
        /// </summary>
        void IntgAuditLogSave(int vendorId, int integrationTypeId, int loggedInUserId, string request, bool result, string detail1, string detail2);

        /// <summary>
        /// Repository user reads take a SchoolID and return DataSets. Linked users come by an id
        /// string and unlinked users by last name.
        /// </summary>
        DataSet repositoryGetLinkedUsers(int SchoolID, clEnum.cEnum.IntgVendor VendorID, string UserIDs, clEnum.cEnum.IntgIntegrationType intgType);

        DataSet repositoryGetUnlinkedUsers(int SchoolID, clEnum.cEnum.IntgVendor VendorID, string LastName, clEnum.cEnum.IntgIntegrationType intgType);

        /// <summary>
        /// VendorID is an int here while the settings read takes a cEnum. Parameters, resources,
        /// roles, auth and object data each arrive as separate XML strings.
        /// </summary>
        void IntgVendorSettingsSave(int ModifiedBy, int VendorID, clEnum.cEnum.IntgIntegrationType IntegrationType, bool Enabled, string paramXML, string resourceXML, string rolesXML, string authXML, string objectDataXml);
    }
}
