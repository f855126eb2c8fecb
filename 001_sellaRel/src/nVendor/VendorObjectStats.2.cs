/*
 * Fetches counts for one integration object type: unmatched on the vendor side, unmatched on the
 * warehouse side, and matched. It also returns the last run and success dates, and search filter
 * fields can narrow the counts.
 */
using System;
using System.Data;
using quateBex;
using clEnum;
using clEnum.cEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nVendor
{
    public class VendorObjectStats:BaseObj
    {        
        private eType _intgObject;
        private int _vendorWhUnmatchedCount;
        private int _unmatched_wh;
        private int _matchedCount;
        /// <summary>
        /// Nullable, so a run or success date that is missing from the result reads as null rather
        /// than a default date.
        /// </summary>
        private DateTime? _lastRunDate;
        private DateTime? _lastSuccessDate;

        /// <summary>
        /// Carries no DALColumn attribute; IntgVendorObjStats sets it from its objectType argument
        /// after filling.
        /// </summary>
        public eType IntgObject { get { return _intgObject; } set { _intgObject = value; } }
        [DALColumn("vendor_unmatched_count")]
        public int VendorUnmatchedCount { get { return _vendorWhUnmatchedCount; } set { _vendorWhUnmatchedCount = value; } }
        [DALColumn("wh_unmatched_count")]
        public int WhUnmatchedCount { get { return _unmatched_wh; } set { _unmatched_wh = value; } }
        [DALColumn("matched_count")]
        public int MatchedCount { get { return _matchedCount; } set { _matchedCount = value; } }
        [DALColumn("last_run_date")]
        public DateTime? LastRunDate { get { return _lastRunDate; } set { _lastRunDate = value; } }
        [DALColumn("last_success_date")]
        public DateTime? LastSuccessDate { get { return _lastSuccessDate; } set { _lastSuccessDate = value; } }

        
        /// <summary>
        /// Converts searchFields to an XML string and hands it to the provider with the vendor,
        /// integration type and object type. A null stats result is returned as it is, without
        /// IntgObject being set.
        /// </summary>
        public static VendorObjectStats IntgVendorObjStats(int schoolId, int loggedInUserId, IntgVendor vendorId, IntgIntegrationType intgType, eType objectType, RepoFilterFieldCollection searchFields)
        {
            //Log Business Action
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "VendorObjectStats.IntgVendorObjStats", ActionType.Select);

            string searchFieldsXml = ConvertFilterFieldsToSearchXml(searchFields);
            IDataReader sqlResults = DbProviderFactory.GetDbProvider(schoolId).IntgVendorObjStats(vendorId, intgType, objectType, searchFieldsXml);
            VendorObjectStats vos = quateBex.cCBO.FillType<VendorObjectStats>(sqlResults);
            if (vos != null)
            {
                vos.IntgObject = objectType;
            }
            
            return vos;
        }
    }
}
