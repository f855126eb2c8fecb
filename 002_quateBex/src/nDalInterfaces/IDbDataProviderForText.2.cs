/*
 * Covers text items, albums and categories: reading, saving with photo XML, deleting, and listing
 * with paging. Item and album saves return a DataSet, so several result tables come back loaded at
 * once.
 */
using System.Data;

using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForText Interface
    /// </summary>
    public interface IDbDataProviderForText
    {
        /// <summary>
        /// onlyShowPublic is nullable.
        /// </summary>
        IDataReader TextItemGet(int loggedInUserId, int textId, bool? onlyShowPublic);
        IDataReader GroupTextGet(int contentID, int categoryID, int contextLabelID, int contextValue);

        int TextGroupIDGet(int contextLabelID, string contentType);
        DataSet TextItemSave(int loggedInUserId, IText textItem, string photoXml);
        /// <summary>
        /// needApproval and contentId go together with the delete.
        /// </summary>
        void TextItemDelete(int loggedInUserId, int textId, bool needApproval, int contentId);

        DataSet TextAlbumSave(int loggedInUserId, IText textItem, string groupXml, string photoXml, int CategoryId);

        IDataReader EditableTextGet(int loggedInUserID, int id);
        IDataReader EditableTextPhotosGet(int id);

        /// <summary>
        /// The paging arguments are nullable.
        /// </summary>
        IDataReader TextCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader TextCategoryDetail(int loggedInUserId, int Id, int contentId);

        /// <summary>
        /// The category save returns an int, unlike the item saves, which return a DataSet.
        /// </summary>
        int TextCategorySave(int loggedInUserId, ITextCategory category);
    }
}
