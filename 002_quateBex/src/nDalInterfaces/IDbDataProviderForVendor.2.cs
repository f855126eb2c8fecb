/*
 * Keeps a repository that links internal ids to external ids for each vendor, object and
 * integration type. It also manages ignore lists, vendor settings, cached vendor data, matching
 * screens, job scheduler state and audit, and IP lists. Vendor and integration type are passed as
 * cEnum values almost everywhere, but a few calls take plain ints and need a cast. Most reads
 * return live readers, and the repository user lookups and ignore reads return loaded DataSets.
 */
using System;
using System.Data;

using quateBex.nBusObjInterfaces.nSecurity;

namespace quateBex.nDalInterfaces
{
    #region DataProvdierInterface
    /// <summary>
    /// Vendor integration data provider.
    /// </summary>
    public interface IDbDataProviderForVendor
    {
        /// <summary>
        /// Records one internal-to-external link together with an entity_created flag.
        /// </summary>
        void repositoryInsert(int vendorId, int objectId, int internalId, string externalId, bool entity_created, clEnum.cEnum.IntgIntegrationType intgType);
        /// <summary>
        /// internalId is nullable, and externalIdXml lets several external ids be passed at once.
        /// enabledIntegrationsOnly is an int, not a bool.
        /// </summary>
        IDataReader repositoryGet(int vendorId, int objectId, int? internalId, string externalId, string externalIdXml, clEnum.cEnum.IntgIntegrationType intgType, int enabledIntegrationsOnly);
        IDataReader repositoryGetMatch(int vendorId, int objectId, int? internalId, string externalId, clEnum.cEnum.IntgIntegrationType intgType);
        /// <summary>
        /// Update and delete take the same full key of vendor, object, internal id, external id and
        /// type.
        /// </summary>
        void repositoryUpdate(int vendorId, int objectId, int internalId, string externalId, clEnum.cEnum.IntgIntegrationType intgType);
        void repositoryDelete(int vendorId, int objectId, int internalId, string externalId, clEnum.cEnum.IntgIntegrationType intgType);
        IDataReader repositorySearchUsers(int vendorId, int objectId, string firstname, string lastname, clEnum.cEnum.IntgIntegrationType intgType);
        /// <summary>
        /// Repository user reads take a SchoolID and return DataSets. Linked users come by an id
        /// string and unlinked users by last name.
        /// </summary>
        DataSet repositoryGetLinkedUsers(int SchoolID, clEnum.cEnum.IntgVendor VendorID, string UserIDs, clEnum.cEnum.IntgIntegrationType intgType);
        DataSet repositoryGetUnlinkedUsers(int SchoolID, clEnum.cEnum.IntgVendor VendorID, string LastName, clEnum.cEnum.IntgIntegrationType intgType);
        /// <summary>
        /// Ignore entries are keyed by vendor, object, external id and integration type. Get
        /// returns a DataSet while insert and delete return nothing.
        /// </summary>
        DataSet entityIgnoreGet(int VendorID, int ObjectID, string ExternalID, clEnum.cEnum.IntgIntegrationType IntegrationTypeId);
        void entityIgnoreInsert(int VendorID, int ObjectID, string ExternalID, clEnum.cEnum.IntgIntegrationType IntegrationTypeId);
        void entityIgnoreDelete(int VendorID, int ObjectID, String ExternalID, clEnum.cEnum.IntgIntegrationType IntegrationTypeId);
        IDataReader VendorRolesUserGet(int VendorID, clEnum.cEnum.IntgIntegrationType IntegrationType, int UserID);
        IDataReader IntgVendorMatchStatusGet(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType);
        IDataReader IntgVendorObjectGet(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType);
        /// <summary>
        /// Filters by object type and match status, both cEnum values.
        /// </summary>
        IDataReader IntgVendorActionGet(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, clEnum.cEnum.IntgMatchStatus matchStatus);
        /// <summary>
        /// The unmatched and matched reads take search criteria as XML. hasCacheData tells the
        /// matched read whether cached rows exist.
        /// </summary>
        IDataReader IntgObjDataVendorUnmatched(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string xmlSearch);
        /// <summary>
        /// Insert returns a reader rather than nothing. Rows arrive as insertXml.
        /// </summary>
        IDataReader IntgDataCacheInsert(int loggedInUser, clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string insertXml);
        IDataReader IntgObjDataWhUnmatched(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string xmlSearch);
        IDataReader IntgObjDataMatched(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string xmlSearch, bool hasCacheData);
        IDataReader IntgFilterFieldsGet(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType);
        IDataReader IntgObjectMatch(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string searchXml);
        IDataReader IntgVendorObjStats(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string xmlSearch);
        IDataReader IntgVendorSettingsGet(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType);
        /// <summary>
        /// VendorID is an int here while the settings read takes a cEnum. Parameters, resources,
        /// roles, auth and object data each arrive as separate XML strings.
        /// </summary>
        void IntgVendorSettingsSave(int ModifiedBy, int VendorID, clEnum.cEnum.IntgIntegrationType IntegrationType, bool Enabled, string paramXML, string resourceXML, string rolesXML, string authXML, string objectDataXml);
        IDataReader IntgMatchFieldsGet(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType);
        /// <summary>
        /// The cache get and delete calls take external ids as XML along with the acting user.
        /// </summary>
        IDataReader IntgDataCacheGet(int loggedInUser, clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string externalIdsXml);
        void IntgDataCacheDelete(int loggedInUser, clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string externalIdsXml);
        /// <summary>
        /// Takes vendor, type and job as plain ints, but the matching save takes cEnum values.
        /// </summary>
        IDataReader IntgJobSchedulerSchoolGet(int vendorId, int intgType, int jobId);
        /// <summary>
        /// One call sets the last-run and last-success dates, record count, status code and
        /// message, and job context. addAudit decides whether an audit row is also written.
        /// </summary>
        void IntgJobSchedulerSchoolSave(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType,
                                        DateTime newLastRunDate, DateTime newLastSuccessDate, int numRecords,
                                        int statusCode, string statusMessage, string newJobContext, clEnum.cEnum.IntgJobScheduler jobId, bool addAudit);
        /// <summary>
        /// Every filter except jobId is nullable.
        /// </summary>
        IDataReader IntgJobSchedulerAuditGet(clEnum.cEnum.IntgJobScheduler jobId, int? status, DateTime? toDate, DateTime? fromDate, int? jobSchedulerAuditId);
        IDataReader IntgJobSchedulerGetAll();
        IDataReader VendorGroupTypeGet(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType integrationType);
        /// <summary>
        /// ipId is nullable.
        /// </summary>
        IDataReader IntgIpGet(int? ipId);
        /// <summary>
        /// The parameter is spelled resoureId. It is passed by position as an int.
        /// </summary>
        IDataReader IntegrationTypeVendorResourceGet(int vendorId, int resoureId, clEnum.cEnum.IntgIntegrationType integrationType);
        /// <summary>
        /// Saves and deletes repository items together from one repoXml.
        /// </summary>
        void RepositoryItemsSaveAndDelete(int modifyUserId, string repoXml, clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType integrationType);
        IDataReader IntgVenderInfoSchoolGet(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType integrationType);
    }

    #endregion
}
