/*
 * Reads the one settings row for a store type through the school's forms-commerce provider:
 * payment XML, card-code and in-state tax flags, confirmation and order-placed texts, and a SKU
 * number.
 */
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nFormsCommerce.nStore
{
    #region "Data Contract"
    [DataContract]
    public partial class StoreSetting : BaseObj
    {
        /// <summary>
        /// These numbers are what StoreSettingGet sends to the provider: Store as 0 and StorePlus
        /// as 1.
        /// </summary>
        public enum StoreType
        {
            Store = 0,
            StorePlus = 1
        }

        #region Properties
        [DataMember]
        [DALColumn("payment_xml")]
        public string PaymentXml { get; set; }

        [DataMember]
        [DALColumn("ccv_required")]
        public bool CcvRequired { get; set; }

        [DataMember]
        [DALColumn("tax_instateorder_only")]
        public bool TaxInstateorderOnly { get; set; }

        [DataMember]
        [DALColumn("confirmation_text")]
        public string ConfirmationText { get; set; }

        [DataMember]
        [DALColumn("order_placed_text")]
        public string OrderPlacedText { get; set; }

        [DataMember]
        [DALColumn("sku_number")]
        public string SkuNumber { get; set; }
        #endregion

        #region Methods
        #region StoreSettingGet
        /// <summary>
        /// Casts store to int and asks the provider for that setting. It fills a single
        /// StoreSetting with cCBO.FillType instead of a list.
        /// </summary>
        public static StoreSetting StoreSettingGet(int schoolId, StoreType store)
        {
            return cCBO.FillType<StoreSetting>(((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreSettingGet((int)store));
        }
        #endregion
        #endregion
    }
    #endregion
}
