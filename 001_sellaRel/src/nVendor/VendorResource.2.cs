/*
 * Reads one resource that a vendor offers for an integration type from a school's database. The
 * resource carries its name, code, URL, selection and link-in-use flags, and its vir_id.
 */
using System.Collections.Generic;
using System.Data;
using quateBex;
using clEnum;
using clEnum.cEnum;
using quateBex.nDalInterfaces;
using sellaRel.Integration.IntenalEApiApp;
using sellaRel.Integration.District;

namespace sellaRel.nVendor
{
    public class VendorResource : BaseObj
    {
        private int _resourceId;
        private int _vendorId;
        private string _resourceName;
        private	string _resourceCode;
        private string _resourceUrl;
        private bool   _isSelected;
        private bool  _linkInUse;
        private int _virId;

        [DALColumn("resource_id")]
        public int ResourceId { get { return _resourceId; } set { _resourceId = value; } }
        [DALColumn("vendor_id")]
        public int VendorId { get { return _vendorId; } set { _vendorId = value; } }
        [DALColumn("resource_name")]
        public string ResourceName { get { return _resourceName; } set { _resourceName = value; } }
        [DALColumn("resource_code")]
        public string ResourceCode { get { return _resourceCode; } set { _resourceCode = value; } }
        [DALColumn("resource_url")]
        public string ResourceUrl { get { return _resourceUrl; } set { _resourceUrl = value; } }
        [DALColumn("is_selected")]
        public bool IsSelected { get { return _isSelected; } set { _isSelected = value; } }
        [DALColumn("link_in_use")]
        public bool LinkInUse { get { return _linkInUse; } set { _linkInUse = value; } }
        /// <summary>
        /// Read from column vir_id, which is separate from ResourceId's resource_id.
        /// </summary>
        [DALColumn("vir_id")]
        public int VendorResourceId { get { return _virId; } set { _virId = value; } }

        /// <summary>
        /// Unlike the other lookups here, this method logs no business action. When several rows
        /// come back only the first is used, and with none the result is null. The provider call
        /// takes resourceId before integrationType, the reverse of this method's order.
        /// </summary>
        public static VendorResource VendorResourceGet(int schoolId, int vendorId, IntgIntegrationType integrationType, int resourceId)
        {
            IDataReader sqlResults = DbProviderFactory.GetDbProvider(schoolId).IntegrationTypeVendorResourceGet(vendorId, resourceId, integrationType);
            List<VendorResource> results =  quateBex.cCBO.FillList<VendorResource>(sqlResults);

            if (results.Count > 0)
                return results[0];

            return null;
        }

    }
}
