/*
 * Manages the list of external entities an integration is told to ignore. EntityIgnoreGet returns
 * the first table of the provider's DataSet. IgnoreUser and UnIgnoreUser add or remove one entry,
 * keyed by vendor, object type, external ID and integration type. Vendor and object type are cast
 * to int for every provider call, while the integration type is passed as the enum.
 */
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System;
using System.Data;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;

namespace sellaRel.nVendor
{
    [DataContract]
    public class EntityIgnoreItem : BaseObj
    {
        [DataMember]
        public int ignore_id { get; set; }

        [DataMember]
        public int vendor_instance_id { get; set; }

        [DataMember]
        public cEnum.eType object_id { get; set; }

        [DataMember]
        public String external_id { get; set; }

        /// <summary>
        /// externalId is not checked here and goes to the provider as given.
        /// </summary>
        public static DataTable EntityIgnoreGet(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.eType objectType, string externalId, cEnum.IntgIntegrationType integrationType)
        {
            DataSet ds = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).entityIgnoreGet((int) vendorId, (int) objectType, externalId, integrationType);

            // Returns null both when the DataSet is null and when it has no tables, so callers
            // cannot tell those two cases apart. Any tables after the first are ignored.
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }

        public static void IgnoreUser(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.eType objectType, string externalId, cEnum.IntgIntegrationType integrationType)
        {
            // A null or empty externalId throws an InvalidData cBLException before the provider is
            // reached.
            if (String.IsNullOrEmpty(externalId))
                throw new cBLException("externalId must not be null or empty.", ExceptionCode.InvalidData);

            ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).entityIgnoreInsert((int)vendorId, (int)objectType, externalId, integrationType);
        }

        public static void UnIgnoreUser(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.eType objectType, string externalId, cEnum.IntgIntegrationType integrationType)
        {
            // Uses the same check as IgnoreUser, so a removal can never be requested without an
            // external ID.
            if (String.IsNullOrEmpty(externalId))
                throw new cBLException("externalId must not be null or empty.", ExceptionCode.InvalidData);

            ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).entityIgnoreDelete((int)vendorId, (int)objectType, externalId, integrationType);
        }
    }
}
