/*
 * Declares the data calls for link items and link categories: viewing, managing, saving and
 * deleting.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nContent;
using clEnum.cEnum;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForLink {
        IDataReader LinkItemsViewPC(int pUserId,
            AssociationEnum association,
            int pk,
            bool onlyShowPublic,
            int numberItemsToShow,
            bool bySubCategory,
            int serverLevel);
        /// <summary>
        /// The item, its photo XML and its group XML are saved in one call, and the result comes
        /// back as a DataSet.
        /// </summary>
        DataSet LinkItemSave(int loggedInUserId, ILink linkItem, string photoXml, string groupXml);
        IDataReader LinkItemDelete(int loggedInUserId, int groupID, int id, bool needApproval, int option, int contextValue);
        DataSet LinkManageGet(int userId,
            int accessLevel,
            int groupId,
            int contextLabelId,
            int contextValue,
            bool showLive,
            int serverLevel);
        /// <summary>
        /// rowsPerPage and pageNumber are nullable, so paging can be left out by passing null.
        /// LinkCategoryDelete returns a reader rather than void, so its result must still be read
        /// and disposed.
        /// </summary>
        IDataReader LinkCategoryList(int loggedInUserId,
            string search,
            int? rowsPerPage,
            int? pageNumber);
        IDataReader LinkCategoryDetailView(int categoryId, int contentId);
        int LinkCategorySave(int loggedInUserId, ILinkCategory category);
        IDataReader LinkCategoryDelete(int loggedInUserId, int categoryId);
    }
}
