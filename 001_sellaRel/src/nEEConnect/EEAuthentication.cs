/*
 * Holds the ids that tie a school to an outside vendor and loads them through the school's
 * EEConnect data provider as a single object.
 */
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

using Newtonsoft.Json.Linq;


namespace sellaRel.nEEConnect
{
    // This is the object struture for EEAuthentication (vendor_authentication), it links a school with an outside vendor
    [DataContract]
    public class EEAuthentication : BaseObj
    {
        [DataMember]
        [DALColumn("vendor_id")]
        public int VendorId { get; set; }

        [DataMember]
        [DALColumn("vir_id")]
        public int VirId { get; set; }

        [DataMember]
        [DALColumn("authentication_type_id")]
        public int AuthenticationTypeId { get; set; }

        [DataMember]
        [DALColumn("integration_type_id")]
        public int IntegrationTypeId { get; set; }

        [DataMember]
        [DALColumn("vendor_category_id")]
        public int VendorCategoryId { get; set; }

        /// <summary>
        /// LinkString has no DALColumn, so FawebAuthenticationIdsGet does not fill it from the
        /// query result.
        /// </summary>
        [DataMember]
        public string LinkString { get; set; }

        /// <summary>
        /// Gets the vendor authentication ids for the school.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        public static EEAuthentication FawebAuthenticationIdsGet(int schoolId)
        {
            // cCBO.FillType maps the provider's result to a single EEAuthentication rather than a
            // list.
            return cCBO.FillType<EEAuthentication>(((IDbDataProviderForEEConnect)DbProviderFactory.GetDbProvider(schoolId)).FawebAuthenticationIdsGet());
        }
    }
}
