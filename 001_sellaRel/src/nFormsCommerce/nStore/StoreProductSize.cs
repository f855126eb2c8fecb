/*
 * Lists the sizes offered for one store catalog product. The school id picks a data provider from
 * DbProviderFactory, which is cast to the commerce interface. The product id goes to that
 * provider's StoreCatalogItemSizeView query, and cCBO.FillList turns each row of the returned
 * reader into a StoreProductSize.
 */
namespace sellaRel.nFormsCommerce.nStore
{
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.Contracts;

    using quateBex;
    using quateBex.nDalInterfaces;
    using quateBex.nBusObjInterfaces;
    using sellaRel;
    using sellaRel.nBlExceptions;

    [DataContract]
    public class StoreProductSize
    {

        [DataMember, DALColumn("product_id")]
        public int ProductId { get; set; }
        [DataMember, DALColumn("size_id")]
        public int SizeId { get; set; }
        [DataMember, DALColumn("size")]
        public string Size { get; set; }

        [DataMember, DALColumn("sort_order")]

        public int SortOrder { get; set; }

        /// <summary>
        /// The explicit cast throws InvalidCastException if the school's provider does not
        /// implement IDbDataProviderForFormsCommerce. schoolId only chooses the provider; the query
        /// itself receives product_id alone.
        /// </summary>
        public static List<StoreProductSize> StoreCatalogItemSizeView(int schoolId, int product_id)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemSizeView(product_id);

            List<StoreProductSize> list = cCBO.FillList<StoreProductSize>(reader);

            return list;
        }

        /// <summary>
        /// Runs the same provider query and mapping as the overload above, so both return the sizes
        /// in the order the provider gives them.
        /// </summary>
        public static List<StoreProductSize> StoreCatalogItemSizeView(int schoolId, int product_id, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemSizeView(product_id);

            List<StoreProductSize> list = cCBO.FillList<StoreProductSize>(reader);

            return list;
        }
    }
}
