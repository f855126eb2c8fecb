/*
 * Lists the IP entries stored for vendor integrations in a school. The optional ipId goes to the
 * provider unchanged, and each returned row becomes a VendorIp holding the address and its ID.
 */
using quateBex;
using quateBex.nDalInterfaces;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nVendor
{
    [DataContract]
    public class VendorIp : BaseObj
    {
        [DataMember]
        [DALColumn("ip")]
        public string Ip { get; set; }

        [DataMember]
        [DALColumn("ip_id")]
        public int IpId { get; set; }

        public static List<VendorIp> GetIp(int schoolId,int loggedInUserId,int? ipId)
        {
            IDataReader dr = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntgIpGet(ipId);

            // A null reader gives null rather than an empty list, so callers must handle both.
            if (dr != null)
            {
                return cCBO.FillList<VendorIp>(dr);
            }
            return null;
        }
    }


}
