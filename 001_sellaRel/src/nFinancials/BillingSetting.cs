/*
 * Holds a school's default rule for charge due dates: a method, a day of month and a month, each
 * nullable. The static getter builds an instance keyed by school and passes it to that school's
 * database provider to fill. Create and update both send the whole object to the same provider
 * save call.
 */
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum.cEnum;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class BillingSetting : BaseObj, IBillingSetting
    {
        [DataMember]
        public BillingDefaultChargeDueDateMethod? DefaultChargeDueDateMethod { get; set; }

        [DataMember]
        public byte? DefaultChargeDueDateDayOfMonth { get; set; }

        [DataMember]
        public BillingDefaultChargeDueDateMonth? DefaultChargeDueDateMonth { get; set; }

        /// <summary>
        /// Returns the same instance it passed to the provider, whatever that call returns, so
        /// callers always get a non-null object even when no settings are stored.
        /// </summary>
        public static BillingSetting BillingSettingGet(int schoolId, int loggedInUserId)
        {
            var billingSettings = new BillingSetting 
            {
                school_id = schoolId
            };

            DbProviderFactory
                .GetDbProvider(schoolId)
                .BillingSettingGet(loggedInUserId, billingSettings);

            return billingSettings;
        }
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            DbProviderFactory
                .GetDbProvider(school_id.Value)
                .BillingSettingSave(loggedInUserId, this);

            return 0;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            DbProviderFactory
                .GetDbProvider(school_id.Value)
                .BillingSettingSave(loggedInUserId, this);

            return 0;
        }
    }
}
