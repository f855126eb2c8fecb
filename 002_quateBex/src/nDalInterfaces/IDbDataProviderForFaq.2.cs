/*
 * Covers FAQ data calls: a viewer read by category, a management read, item save and delete,
 * category list, detail, save and delete, and saving a category's sort order from an XML string.
 */
#region Namespace/USING directives
using System;
using System.Data;
using clEnum.nEnum;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nContent;

#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForFaq {

        #region FAQ
        /// <summary>
        /// faqId and onlyShowPublic may be null; categoryId and the user id are required.
        /// </summary>
        IDataReader FaqItemsViewPC(int categoryId, int? faqId, bool? onlyShowPublic, int loggedInUserId);

        IDataReader FaqManageGet(int groupId, int dateFilter);

        Int32 FaqItemSave(int loggedInUserId, IFaq faqItem, string groupXml);

        /// <summary>
        /// Delete takes an option int along with the item and group ids.
        /// </summary>
        void FaqItemDelete(int loggedInUserId, int id, int groupId, int option);

        IDataReader FaqCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);

        IDataReader FaqCategoryDetail(int loggedInUserId, int categoryId);

        Int32 FaqCategorySave(int loggedInUserId, int categoryId, IFaqCategory category);

        void FaqCategoryDelete(int loggedInUserId, int categoryId);

        void SaveFaqSortOrder(int loggedInUserId, int categoryId, string xml);
        #endregion
	}
}
