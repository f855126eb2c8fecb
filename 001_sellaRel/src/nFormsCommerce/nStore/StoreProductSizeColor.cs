/*
 * Loads the available sizes and colours of a store catalog item. Each class is a data contract
 * whose members are both serialized (DataMember) and filled from database columns (DALColumn).
 * Each class has a static loader that calls the school's provider for one product_id and maps the
 * returned reader into a list with cCBO.FillList. A second overload of each loader takes
 * loggedInUserId and logs a View action before running the same query.
 */
namespace sellaRel.nFormsCommerce.nStore {
    using System.Data;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using quateBex;
    using quateBex.nDalInterfaces;

    /// <summary>
    /// One size option of a product, with SortOrder giving the position the query returns.
    /// </summary>
    [DataContract]
    public class StoreProductSize {
        [DataMember]
        [quateBex.DALColumn("product_id")]
        public int ProductId { get; set; }
        [quateBex.DALColumn("size_id")]
        [DataMember]
        public int SizeId { get; set; }
        [quateBex.DALColumn("size")]
        [DataMember]
        public string Size { get; set; }
        [quateBex.DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }

        /// <summary>
        /// Returns every size row the provider yields for product_id, mapped column by column into
        /// StoreProductSize objects.
        /// </summary>
        public static List<StoreProductSize> StoreCatalogItemSizeView(int schoolId, 
                                                                      int product_id) {
            
            IDataReader storeProductSizevIEW =
                DbProviderFactory.GetDbProvider(schoolId).StoreCatalogItemSizeView
                                                                (product_id);

            List<StoreProductSize> nList = cCBO.FillList<StoreProductSize>(storeProductSizevIEW);

            return nList;
        }

        /// <summary>
        /// Same size query, preceded by a View action logged under the name
        /// StoreCatalogItemSizeView.
        /// </summary>
        public static List<StoreProductSize> StoreCatalogItemSizeView(int schoolId, 
                                                                      int product_id,
                                                                      int loggedInUserId) {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogItemSizeView", clEnum.cEnum.ActionType.View);
            IDataReader storeProductSizevIEW =
                DbProviderFactory.GetDbProvider(schoolId).StoreCatalogItemSizeView
                                                                (product_id);

            List<StoreProductSize> nList = cCBO.FillList<StoreProductSize>(storeProductSizevIEW);

            return nList;
        }
        
    }
   
    /// <summary>
    /// One colour option of a product, laid out the same way as StoreProductSize with a colour name
    /// in place of a size.
    /// </summary>
    [DataContract]
    public class StoreProductColor {
        [DataMember]
        [quateBex.DALColumn("product_id")]
        public int ProductId { get; set; }
        [DataMember]
        [quateBex.DALColumn("color_id")]
        public int ColorId { get; set; }
        [quateBex.DALColumn("color")]
        [DataMember]
        public string Color { get; set; }

        [DataMember]
        [quateBex.DALColumn("sort_order")]
        public int SortOrder { get; set; }

        /// <summary>
        /// Returns the colour rows for product_id from the provider's StoreCatalogItemColorView,
        /// mapped into StoreProductColor objects.
        /// </summary>
        public static List<StoreProductColor> StoreCatalogItemColorView(int schoolId,
                                                                        int product_id) {
            IDataReader storeProductSizevIEW =
                DbProviderFactory.GetDbProvider(schoolId).StoreCatalogItemColorView
                                                                 (product_id);

            List<StoreProductColor> nList = cCBO.FillList<StoreProductColor>(storeProductSizevIEW);

            return nList;
        }

        /// <summary>
        /// Same colour query, preceded by a View action logged for loggedInUserId, so an exception
        /// from the logger prevents the query from running.
        /// </summary>
        public static List<StoreProductColor> StoreCatalogItemColorView(int schoolId,
                                                                        int product_id,
                                                                        int loggedInUserId) {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogItemColorView", clEnum.cEnum.ActionType.View);
            IDataReader storeProductSizevIEW =
                DbProviderFactory.GetDbProvider(schoolId).StoreCatalogItemColorView
                                                                 (product_id);

            List<StoreProductColor> nList = cCBO.FillList<StoreProductColor>(storeProductSizevIEW);

            return nList;
        }

    }
}
