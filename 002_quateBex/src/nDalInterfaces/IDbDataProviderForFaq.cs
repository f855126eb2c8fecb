using quateBex.nBusObjInterfaces.nContent;
using clEnum;
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All of the data provider methods for the schema 'FAQ'
    /// </summary>
    public interface IDbDataProviderForFaq
    {
        /// <summary>
        /// Gets FAQs 
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="faqId"></param>
        /// <param name="onlyShowPublic"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        IDataReader FaqItemsViewPC(int categoryId, int? faqId, bool? onlyShowPublic, int loggedInUserId);

        /// <summary>
        /// Gets the list of FAQs and related data for use by the ContentManagementBar 
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="dateFilter">Determines which values are retrieved by the result table</param>
        /// <returns></returns>
        IDataReader FaqManageGet(int groupId, int dateFilter);

        /// <summary>
        /// Saves FAQ
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="faqItem"></param>
        /// <param name="groupXml"></param>
        /// <returns></returns>
        int FaqItemSave(int loggedInUserId, IFaq faqItem, string groupXml);

        /// <summary>
        /// Deletes (rejects) an FAQ
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="id"></param>
        /// <param name="groupId"></param>
        /// <param name="option"></param>
        void FaqItemDelete(int loggedInUserId, int id, int groupId, int option);

        /// <summary>
        /// Gets a list of FAQ categories
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="search"></param>
        /// <param name="rowsPerPage"></param>
        /// <param name="pageNumber"></param>
        /// <returns></returns>
        IDataReader FaqCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);

        /// <summary>
        /// Gets an FAQ category detail
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        IDataReader FaqCategoryDetail(int loggedInUserId, int categoryId);

        /// <summary>
        /// Saves an FAQ category
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="categoryId"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        int FaqCategorySave(int loggedInUserId, int categoryId, IFaqCategory category);

        /// <summary>
        /// Deletes an FAQ category
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="categoryId"></param>
        void FaqCategoryDelete(int loggedInUserId, int categoryId);

        /// <summary>
        /// This method updates the sort order of faqs
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="categoryId"></param>
        /// <param name="xml"></param>
        void SaveFaqSortOrder(int loggedInUserId, int categoryId, string xml);
    }
}
