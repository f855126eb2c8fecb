/*
 * Loads a vendor's group types for one integration type. Each row gives an association ID, an
 * offering type and an enabled flag, and the provider's reader is mapped straight into the list.
 */
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nVendor
{
    public class VendorGroupType
    {
        [DALColumn("association_id")]
        public int AssociationId { get; set; }
        [DALColumn("offering_type")]
        public int OfferingType { get; set; }
        [DALColumn("enabled_ind")]
        public bool EnabledInd { get; set; }

        public static List<VendorGroupType> VendorGroupTypeGet(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType)
        {
            List<VendorGroupType> vendorGroupTypes = cCBO.FillList<VendorGroupType>(((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).VendorGroupTypeGet(vendorId, intgType));
                
            return vendorGroupTypes;
        }
    }
}
