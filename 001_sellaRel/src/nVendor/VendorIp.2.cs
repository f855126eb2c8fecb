/*
 * Reads the IP addresses registered for vendor integrations, each with its id, from one school's
 * database.
 */
using System;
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
    public class VendorIp: BaseObj
    {       
        private string _ip;
        private int _ipId;

        [DALColumn("ip")]
        public string Ip { get { return _ip; } set { _ip = value; } }
        [DALColumn("ip_id")]
        public int IpId { get { return _ipId; } set { _ipId = value; } }

        /// <summary>
        /// A null ipId is passed unchanged to the provider. When the provider returns no reader,
        /// the method returns null, not an empty list.
        /// </summary>
        public static List<VendorIp> GetIp(int schoolId, int loggedInUserId, int? ipId)
        {
            //Log Business Action
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "VendorIpGet", ActionType.Select);
            IDataReader results = DbProviderFactory.GetDbProvider(schoolId).IntgIpGet(ipId);
            if (results != null)
            {
                return cCBO.FillList<VendorIp>(results);
            }

            return null;
        }
        
    }
}
