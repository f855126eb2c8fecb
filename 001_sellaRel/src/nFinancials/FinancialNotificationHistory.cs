/*
 * Describes one finance notice sent to a family: when it went out, its heading and its text. It
 * loads the notice history for one user at a school through the school's financials data provider.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class FinancialNotificationHistory : BaseObj, IFinancialNotificationHistory
    {
        [DataMember]
        [DALColumn("send_date")]
        public DateTime SendDate { get; set; }
        [DataMember]
        [DALColumn("heading")]
        public string Heading { get; set; }
        [DataMember]
        [DALColumn("description")]
        public string Description { get; set; }
        
        /// <summary>
        /// Returns a list of FinancialNotificationHistory Objects
        /// </summary>
        public static List<FinancialNotificationHistory> FinancialNotificationHistoryList(Int32 schoolId, Int32 userId, Int32 loggedInUserId)
        {
            var provider = (quateBex.nDalInterfaces.IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId);
            // The target user is passed before the logged-in user, which is the reverse of the
            // order ChargeSourceList uses.
            return cCBO.FillList<FinancialNotificationHistory>(provider.FinancialNotificationHistoryList(userId, loggedInUserId));
        }
    }
}
