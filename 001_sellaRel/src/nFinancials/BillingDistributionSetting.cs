/*
 * Holds the account numbers and names a school uses for receivables summary, deferred revenue and
 * cash. Every string setter runs its value through StringUtility.ScrubText, so any path that
 * assigns a property stores the scrubbed form, including data contract deserialization. The static
 * getter fills a new instance through the school's database provider and returns null when nothing
 * came back. Create and update share one save call.
 */
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using sellaRel.nTools;


namespace sellaRel.nFinancials
{
    [DataContract]
    public class BillingDistributionSetting : BaseObj, IBillingDistributionSetting
    {
        /// <summary>
        /// Backing fields are assigned only through their property setters, so they never hold
        /// unscrubbed text. Writing a field directly would skip the scrub.
        /// </summary>
        private string _arSummaryAccountNumber;
        [DataMember]
        [DALColumn("ar_summary_account_number")]
        public string ARSummaryAccountNumber
        {
            get
            {
                return _arSummaryAccountNumber;
            }
            set
            {
                _arSummaryAccountNumber = StringUtility.ScrubText(value);
            }
        }

        private string _arSummaryAccountName;
        [DALColumn("ar_summary_account_name")] 
        [DataMember]
        public string ARSummaryAccountName
        {
            get
            {
                return _arSummaryAccountName;
            }
            set
            {
                _arSummaryAccountName = StringUtility.ScrubText(value);
            }
        }

        private string _deferredRevenueAccountNumber;
        [DALColumn("deferred_revenue_account_number")]
        [DataMember]
        public string DeferredRevenueAccountNumber
        {
            get
            {
                return _deferredRevenueAccountNumber;
            }
            set
            {
                _deferredRevenueAccountNumber = StringUtility.ScrubText(value);
            }
        }

        private string _deferredRevenueAccountName;
        [DALColumn("deferred_revenue_account_name")]
        [DataMember]
        public string DeferredRevenueAccountName
        {
            get
            {
                return _deferredRevenueAccountName;
            }
            set
            {
                _deferredRevenueAccountName = StringUtility.ScrubText(value);
            }
        }

        private string _cashAccountNumber;
        [DataMember]
        [DALColumn("cash_account_number")]
        public string CashAccountNumber
        {
            get
            {
                return _cashAccountNumber;
            }
            set
            {
                _cashAccountNumber = StringUtility.ScrubText(value);
            }
        }

        private string _cashAccountName;
        [DataMember]
        [DALColumn("cash_account_name")]
        public string CashAccountName
        {
            get
            {
                return _cashAccountName;
            }
            set
            {
                _cashAccountName = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Only the school is set before the load call, and the provider's integer result decides
        /// what is returned.
        /// </summary>
        public static BillingDistributionSetting BillingDistributionSettingGet(int schoolId, int loggedInUserId)
        {
            var billingSettings = new BillingDistributionSetting
            {
                school_id = schoolId
            };

            var result = DbProviderFactory
                .GetDbProvider(schoolId)
                .BillingDistributionSettingGet(loggedInUserId, billingSettings);

            // A result of zero or less, for example 0, counts as no stored settings and yields
            // null rather than an empty object. Callers must check for null, unlike with the other
            // billing getters.
            if (result <= 0)
            {
                return null;
            }

            return billingSettings;
        }
        protected override int CreateObject(int loggedInUserId)
        {
            // school_id must be set before saving: .Value on a null school_id throws
            // InvalidOperationException before the provider is reached. The method returns 0
            // whatever the save does.
            NotLoadedFromDb();

            DbProviderFactory
                .GetDbProvider(school_id.Value)
                .BillingDistributionSettingSave(loggedInUserId, this);

            return 0;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            DbProviderFactory
                .GetDbProvider(school_id.Value)
                .BillingDistributionSettingSave(loggedInUserId, this);

            return 0;
        }
    }
}
