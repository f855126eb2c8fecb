/*
 * Declares link-maintenance calls for the enrollment sync, split by the database each one runs
 * against. The framework and school members take a cEnum.IntgVendor, a cEnum.IntgIntegrationType
 * and a lastSyncDate, and return either a bool or a List<int>. GetNewConnectREMatchingCandidates
 * instead takes two role-id strings, the original and the new.
 */
using System;
using System.Collections.Generic;
using clEnum;

namespace quateBex.nDalInterfaces
{
    //All methods are dependent upon IntgVendor=RE and IntgIntegrationType=Enrollment
    //From a base framework data stand-point (and all though we have optimistic assumptions);
    //we cannot assume that RE will always be the System of Record even if they are the
    //only vendor of record.  In addition, RE is the only vendor of record for
    //role types that are relevant (CUST, C52, BLDR, RBDR, BGOV)

    /// <summary>
    /// The database access methods for ConnectRE methodologies.
    /// </summary>
    public interface IDbDataProviderForConnectRE
    {
        //To be used on it's own and as SubFunctions

        //Used in the frameworkDB
        bool ValidateConnectRELinks(cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType, DateTime lastSyncDate);
        /// <summary>
        /// Takes the same three arguments as ValidateConnectRELinks but returns a List&lt;int&gt;
        /// instead of a bool.
        /// </summary>
        List<int> DeleteInvalidConnectRELinks(cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType, DateTime lastSyncDate);
        List<int> GetNewConnectREMatchingCandidates(cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType, string originalBaseRoleIds, string newBaseRoleIds);

        //Used in the general-welcome DB
        string GetConnectREEnrollmentSchoolName();

        //Used in the school DB
        List<int> GetUnlinkedConnectRESpouses(cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType, DateTime lastSyncDate);
        /// <summary>
        /// Takes no arguments, unlike GetUnlinkedConnectRESpouses, so it does not receive a vendor,
        /// an integration type or a sync date.
        /// </summary>
        List<int> GetConnectREUsersWithEnrollmentRecords();
    }
}
