/*
 * Lists the group offering types a vendor integration supports for a school. Each entry holds an
 * association id, an offering type and an enabled flag, read through the school's provider after
 * the request is logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex;
using clEnum;
using clEnum.cEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nVendor
{
    public class VendorGroupType
    {
        private int _associationId;
        private int _offeringType;
        private bool _enabledInd;

        [DALColumn("association_id")]
        public int AssociationId { get { return _associationId; } set { _associationId = value; } }
        [DALColumn("offering_type")]
        public int OfferingType { get { return _offeringType; } set { _offeringType = value; } }
        [DALColumn("enabled_ind")]
        public bool EnabledInd { get { return _enabledInd; } set { _enabledInd = value; } }

        /// <summary>
        /// Passes the provider's reader straight to FillList, so the list holds one entry per
        /// returned row, including any with EnabledInd false.
        /// </summary>
        public static List<VendorGroupType> VendorGroupTypeGet(int schoolId, int loggedInUserId, IntgVendor vendorId, IntgIntegrationType intgType)
        {
            //Log Business Action
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "VendorGroupTypeGet", ActionType.Select);

            List<VendorGroupType> groupTypes = cCBO.FillList<VendorGroupType>(DbProviderFactory.GetDbProvider(schoolId).VendorGroupTypeGet(vendorId, intgType));
            return groupTypes;
        }

    }
}
