/*
 * Looks up one vendor resource for an integration type. Rows from the provider map onto the
 * DALColumn-tagged properties, and only the first row is returned.
 */
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nVendor
{
    [DataContract]
    public class VendorResource : BaseObj
    {
        [DataMember]
        [DALColumn("resource_id")]
        public int ResourceId { get; set; }
        [DataMember]
        [DALColumn("vendor_id")]
        public int VendorId { get; set; }
        [DataMember]
        [DALColumn("resource_name")]
        public string ResourceName { get; set; }
        [DataMember]
        [DALColumn("resource_code")]
        public string ResourceCode { get; set; }
        [DataMember]
        [DALColumn("resource_url")]
        public string ResourceUrl { get; set; }
        [DataMember]
        [DALColumn("is_selected")]
        public bool IsSelected { get; set; }
        [DataMember]
        [DALColumn("link_in_use")]
        public bool LinkInUse { get; set; }
        [DataMember]
        [DALColumn("vir_id")]
        public int VendorResourceId { get; set; }

        /// <summary>
        /// This method takes vendor, integration type, then resource, but the provider call takes
        /// vendor, resource, then integration type, so keep the arguments in the provider's order
        /// when editing the call.
        /// </summary>
        public static VendorResource VendorResourceGet(int schoolId, int vendorId, cEnum.IntgIntegrationType integrationType, int resourceId)
        {
            IDataReader dr = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntegrationTypeVendorResourceGet(vendorId, resourceId, integrationType);
            List<VendorResource> items = cCBO.FillList<VendorResource>(dr);
            // With no rows the result is null, and with several rows every row after the first is
            // ignored.
            if (items.Count > 0)
                return items[0];
            else
                return null;
        }
    }
}
