using System.Data;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces {
    /// <summary>
    /// Declares the data calls for list items and list categories: viewing, managing, sort order,
    /// saving and deleting.
    /// </summary>
    public interface IDbDataProviderForList {
        /// <summary>
        /// listId and onlyShowPublic are nullable, so either filter can be passed as null.
        /// </summary>
        DataSet ListItemsViewPC(int categoryId, int? listId, bool? onlyShowPublic, int loggedInUserId);
        IDataReader ListCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader ListCategoryDetailView(int loggedInUserId, int categoryId);
        IDataReader ListManageGet(int groupId,
            int contextLabelId,
            int contextValue,
            int dateFilter);
        DataSet ListDetailGet(int loggedInUserId, int listItemId);
        void SaveListSortOrder(int loggedInUserId, int categoryId, string xml);
        int ListCategorySave(int loggedInUserId, IListCategory category);
        IDataReader ListCategoryDelete(int loggedInUserId, int categoryId);
        /// <summary>
        /// Returns an open IDataReader even though it saves, so the caller must read and dispose it
        /// to release the connection.
        /// </summary>
        IDataReader ListItemSave(int loggedInUserId, IList listItem, string photosXml, string groupXml);
        void ListItemDelete(int loggedInUserId, int id, int groupId, int option);
    }
}
