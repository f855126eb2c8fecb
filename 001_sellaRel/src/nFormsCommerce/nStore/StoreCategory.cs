	/*
	 * Reads and maintains the store departments shown above the product catalog, which the code
	 * calls categories. Every method resolves the school's provider through DbProviderFactory,
	 * casts it to the commerce interface and forwards its remaining arguments. The listing methods
	 * map the returned reader into StoreCategory objects with cCBO.FillList, while save and delete
	 * return nothing. Changes to several categories reach the provider together as one XML string.
	 */
	#region using
	using System.Runtime.Serialization;
	using System.Collections.Generic;
	using System.Data;

	using quateBex;
	using quateBex.nBusObjInterfaces;
	using quateBex.nDalInterfaces;
	#endregion
namespace sellaRel.nFormsCommerce.nStore 
{
	/// <summary>
	/// Note: this class actually works with both the category maintenance page and the category listing shown above products.
	/// Even though we call the listing "categories" the actual listing is of Departments.
	/// </summary>
	[DataContract]
    public class StoreCategory : BaseObj
    {
		//CATEGORY_ID, NAME, PUBLISH, SORT_ORDER, PROD_COUNT
		#region Properties

        [DataMember, DALColumn("used_with_product"), WebApiNotExposed]
        public int ProductCount { get; set; }
        
        /// <summary>
        /// Each mapped property carries WebApiNotExposed as well as its DataMember and DALColumn
        /// attributes. ProductCount above reads the used_with_product column.
        /// </summary>
        [DataMember, DALColumn("category_id"), WebApiNotExposed]
        public int CategoryId { get; set; }

        [DataMember, DALColumn("order_number"), WebApiNotExposed]
        public int SortOrder { get; set; }

        [DataMember, DALColumn("friendly_name"), WebApiNotExposed]
        public string Name { get; set; }

        [DataMember, DALColumn("publish"), WebApiNotExposed]
        public bool Publish { get; set; }

        [DataMember, DALColumn("active"), WebApiNotExposed]
        public bool Active { get; set; }
        #endregion

        /// <summary>
        /// Gets the a list of departments (categories) to be shown above the product catalog
        /// </summary>
        /// <param name="schoolId">The current school id</param>
        /// <param name="showPublic">A flag indicating whether to return only public departments</param>
        /// <returns>A list of StoreCategory</returns>
        public static List<StoreCategory> StoreCategoryList(int schoolId, bool showPublic)
        {
            // showPublic goes to the provider unchanged, and the filtering happens there. The
            // school id only picks the provider and is not part of the query.
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCategoryList(showPublic);

            List<StoreCategory> list = cCBO.FillList<StoreCategory>(reader);
            return list;
        }

        public static List<StoreCategory> StoreCategoryList(int schoolId, bool showPublic, int loggedInUserId)
        {
            // Uses the same provider call as the overload above, so the result depends only on
            // schoolId and showPublic.
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCategoryList(showPublic);

            List<StoreCategory> list = cCBO.FillList<StoreCategory>(reader);

            return list;
        }

		/// <summary>
        /// Gets a list of all the store categories, whether or not they are published.
		/// </summary>
		/// <param name="schoolId"></param>
		/// <returns></returns>
		public static List<StoreCategory> StoreCategoryList(int schoolId)
		{
			// Calls the provider's parameterless StoreCategoryList instead of the showPublic
			// variant, so no publish flag reaches the query.
			IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCategoryList();

			List<StoreCategory> list = cCBO.FillList<StoreCategory>(reader);

			return list;
		}

        /// <summary>
        /// catXml is passed to the provider without being parsed or checked. Its element and
        /// attribute layout must therefore match what the provider's StoreCategoriesSave reads, and
        /// an empty or malformed string reaches the provider as it is.
        /// </summary>
        public static void StoreCategoriesSave(int schoolId, string catXml, int last_modify_user_id)
        {
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);

            provider.StoreCategoriesSave(catXml, last_modify_user_id);
        }

        public static void StoreCategoriesSave(int schoolId, string catXml, int last_modify_user_id, int loggedInUserId)
        {
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);

            provider.StoreCategoriesSave(catXml, last_modify_user_id);
        }

        /// <summary>
        /// A delete needs only the category id. last_modify_user_id is passed along with it, and
        /// nothing is returned, so a missing id gives no signal here.
        /// </summary>
        public static void StoreCategoryDelete(int schoolId, int category_id, int last_modify_user_id)
        {
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);

            provider.StoreCategoryDelete(category_id, last_modify_user_id);
        }

        public static void StoreCategoryDelete(int schoolId, int category_id, int last_modify_user_id, int loggedInUserId)
        {
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);

            provider.StoreCategoryDelete(category_id, last_modify_user_id);
        }
    }
}
