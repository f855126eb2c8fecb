/*
 * Returns match counts and run dates for one integration object type. The search fields are turned
 * into an XML string by ConvertFilterFieldsToSearchXml and sent to the provider with vendor,
 * integration type and object type. The single row that comes back fills the DALColumn-tagged
 * counts and dates.
 */
using System;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System.Data;
using System.Runtime.Serialization;


namespace sellaRel.nVendor
{
    [DataContract]
    public class VendorObjectStats : BaseObj
    {
        /// <summary>
        /// Has no DALColumn attribute; IntgVendorObjStats copies the requested objectType into it
        /// after the fill.
        /// </summary>
        [DataMember]
        public cEnum.eType IntgObject { get; set; }

        [DataMember]
        [DALColumn("vendor_unmatched_count")]
        public int VendorUnmatchedCount { get; set; }

        [DataMember]
        [DALColumn("wh_unmatched_count")]
        public int WhUnmatchedCount { get; set; }

        [DataMember]
        [DALColumn("matched_count")]
        public int MatchedCount { get; set; }

        /// <summary>
        /// Nullable, so a job that has never run can come back without a date.
        /// </summary>
        [DataMember]
        [DALColumn("last_run_date")]
        public DateTime? LastRunDate { get; set; }

        [DataMember]
        [DALColumn("last_success_date")]
        public DateTime? LastSuccessDate { get; set; }

        public static VendorObjectStats IntgVendorObjStats(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objectType, RepoFilterFieldCollection searchFields)
        {
            string searchXml = ConvertFilterFieldsToSearchXml(searchFields);

            IDataReader dr = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntgVendorObjStats(vendorId, intgType, objectType, searchXml);
            VendorObjectStats stats = cCBO.FillType<VendorObjectStats>(dr);
            // When FillType returns null, null is returned as well and no object type is set.
            if (stats != null) stats.IntgObject = objectType;
            return stats;
        }
    }
}
