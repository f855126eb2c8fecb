/*
 * Lists the colours offered for one store catalog product. DbProviderFactory resolves the school's
 * provider, and the code casts it to the commerce interface and runs StoreCatalogItemColorView
 * with the product id. cCBO.FillList then maps the reader's rows into StoreProductColor objects.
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
    public class StoreProductColor
    {
        [DataMember, DALColumn("product_id")]
        public int ProductId { get; set; }
        [DataMember, DALColumn("color_id")]
        public int ColorId { get; set; }
        [DataMember, DALColumn("color")]
        public string Color { get; set; }
        [DataMember, DALColumn("sort_order")]
        public int SortOrder { get; set; }

        /// <summary>
        /// schoolId is used only to choose the provider, and the query receives product_id alone. A
        /// provider that is not a commerce provider makes the cast throw InvalidCastException.
        /// </summary>
        public static List<StoreProductColor> StoreCatalogItemColorView(int schoolId, int product_id)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemColorView(product_id);

            List<StoreProductColor> list = cCBO.FillList<StoreProductColor>(reader);

            return list;
        }

        /// <summary>
        /// Makes the same provider call and mapping as the overload above, so the two give
        /// identical lists for the same product.
        /// </summary>
        public static List<StoreProductColor> StoreCatalogItemColorView(int schoolId, int product_id, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemColorView(product_id);

            List<StoreProductColor> list = cCBO.FillList<StoreProductColor>(reader);

            return list;
        }

    }
}
