/*
 * Lists the download data calls: viewer lists, item save and delete, management and add-existing
 * reads that return DataSets, category list, detail, save and delete, subcategory saves, a
 * friendly-name lookup by file name, and the list of file types.
 */
#region Namespace/USING directives
using System;
using System.Data;
using System.Data.SqlClient;
using clEnum.nEnum;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nContent;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForDownload {

        #region Downloads

        IDataReader DownloadItemsViewPC(int pUserId, AssociationEnum association, int pk, bool onlyShowPublic, int numberItemsToShow, bool bySubcategory);

        Int32 DownloadItemSave(int loggedInUserId, IDownload downloadItem, string groupXml);
        
        /// <summary>
        /// Delete takes an option int and a contextValue along with the group and item ids.
        /// </summary>
        void DownloadItemDelete(int loggedInUserId, int groupID, int id, int option, int contextValue);
        
        DataSet DownloadManageGet(int userId, int accessLevel, int groupID, int contextLabelID, int contextValue);
        
        DataSet AddExistingDownloadItem(int contentId, string xml, int lastModifyUserId);

        IDataReader DownloadCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);

        IDataReader DownloadCategoryDetailView(int groupId, int contentId);

        Int32 DownloadCategorySave(int loggedInUserId, IDownloadCategory category);

        IDataReader DownloadCategoryDelete(int loggedInUserId, int groupId);

        /// <summary>
        /// contextLabelId and contextValue are nullable here, though DownloadManageGet requires
        /// both.
        /// </summary>
        void ContentSubCategoryInfoSave(int loggedInUserId, int groupId, int contentId, string subCatXml, string orgInfoXml, int? contextLabelId, int? contextValue);

        /// <summary>
        /// This is the only call that returns a plain string, looked up from a file name.
        /// </summary>
        string DownloadFriendlyNameGet(string filename);

        IDataReader FileTypesGet();
        #endregion
	}
}
