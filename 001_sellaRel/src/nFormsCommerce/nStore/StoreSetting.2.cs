/*
 * Reads the store settings for one school and one StoreType into a single StoreSetting object
 * through FillType.
 */
using quateBex;

namespace sellaRel.nFormsCommerce.nStore
{
    public class StoreSetting : BaseObj
    {
        public enum StoreType { Store = 0, StorePlus = 1};

        #region data members

        [DALColumn("payment_xml")]
        public string PaymentXml { get; set; }

        [DALColumn("ccv_required")]
        public bool CcvRequired { get; set; }

        [DALColumn("tax_instateorder_only")]
        public bool TaxInstateorderOnly { get; set; }

        [DALColumn("confirmation_text")]
        public string ConfirmationText { get; set; }

        [DALColumn("order_placed_text")]
        public string OrderPlacedText { get; set; }

        [DALColumn("sku_number")]
        public string SkuNumber { get; set; }

        #endregion

        /// <summary>
        /// The StoreType goes to the provider as its int value, so Store sends 0 and StorePlus
        /// sends 1.
        /// </summary>
        public static StoreSetting StoreSettingGet(int schoolId, StoreSetting.StoreType store)
        {
            return FillType<StoreSetting>(DbProviderFactory.GetDbProvider(schoolId).StoreSettingGet((int)store));
        }

      
    }
}
