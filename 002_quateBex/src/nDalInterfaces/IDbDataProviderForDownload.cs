/*
 * Declares download data calls. Items are listed by association and key, saved with their groups
 * as XML, deleted per group with an option code, managed through a DataSet, and copied into a
 * content group from the collection. Categories are listed, saved and deleted. File names map to
 * friendly names, and file types are listed.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nContent;
using clEnum;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All data provider methods for the schema 'Download'
    /// </summary>
    public interface IDbDataProviderForDownload
    {
        /// <summary>
        /// Gets a list of download items for the given member, association, pk, onlyPublic, numberToShow, and bySubcategory
        /// </summary>
        /// <param name="pUserId"></param>
        /// <param name="association"></param>
        /// <param name="pk"></param>
        /// <param name="onlyShowPublic"></param>
        /// <param name="numberItemsToShow"></param>
        /// <param name="bySubcategory"></param>
        /// <returns></returns>
        IDataReader DownloadItemsViewPC(int pUserId, cEnum.AssociationEnum association, int pk, bool onlyShowPublic, int numberItemsToShow, bool bySubcategory);

        /// <summary>
        /// Svaes a download item
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="downloadItem"></param>
        /// <param name="groupXml"></param>
        /// <returns></returns>
        int DownloadItemSave(int loggedInUserId, IDownload downloadItem, string groupXml);

        /// <summary>
        /// Deletes (rejects) a download
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="groupID"></param>
        /// <param name="option"></param>
        /// <param name="id"></param>
        /// <param name="contextValue"></param>
        void DownloadItemDelete(int loggedInUserId, int groupID, int id, int option, int contextValue);

        /// <summary>
        /// Returns a DataSet rather than a reader, so the caller gets an in-memory result with no
        /// open reader to close. It is filtered by access level, group and context label and value.
        /// </summary>
        DataSet DownloadManageGet(int userId, int accessLevel, int groupID, int contextLabelID, int contextValue);

        /// <summary>
        /// Adds an existing downloadItem from the Collection to a future or current content group.
        /// </summary>
        /// <param name="contentId"></param>
        /// <param name="xml"></param>
        /// <param name="lastModifyUserId"></param>
        /// <returns>Dataset</returns>
        DataSet AddExistingDownloadItem(int contentId, string xml, int lastModifyUserId);

        /// <summary>
        /// rowsPerPage and pageNumber are nullable, so a caller may leave paging out.
        /// </summary>
        IDataReader DownloadCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader DownloadCategoryDetailView(int groupId, int contentId);
        int DownloadCategorySave(int loggedInUserId, IDownloadCategory category);
        /// <summary>
        /// Unlike the other deletes, this returns a reader, which the caller must read and dispose.
        /// </summary>
        IDataReader DownloadCategoryDelete(int loggedInUserId, int groupId);
        /// <summary>
        /// Sub-category and organisation info go in as separate XML strings; the context label and
        /// value are optional.
        /// </summary>
        void ContentSubCategoryInfoSave(int loggedInUserId, int groupId, int contentId, string subCatXml, string orgInfoXml, int? contextLabelId, int? contextValue);

       /// <summary>
       /// Takes a file name and returns a single string, not a reader.
       /// </summary>
       string DownloadFriendlyNameGet(string filename);

       IDataReader FileTypesGet();
    }
}
