/*
 * Declares the text content calls. It covers reading single items, group text and editable text
 * with its photos, saving items and albums, deleting items, and listing, reading and saving text
 * categories.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Text data calls
    /// </summary>
    public interface IDbDataProviderForText
    {
        /// <summary>
        /// onlyShowPublic is a nullable bool, so null is a third state distinct from true and
        /// false.
        /// </summary>
        IDataReader TextItemGet(int loggedInUserId, int textId, bool? onlyShowPublic);
        IDataReader GroupTextGet(int contentID, int categoryID, int contextLabelID, int contextValue);
        int TextGroupIDGet(int contextLabelID, string contentType);
        /// <summary>
        /// Both save calls return a DataSet rather than a reader, so the results stay usable after
        /// the connection closes. The album save adds a group XML string and a category id to the
        /// same item.
        /// </summary>
        DataSet TextItemSave(int loggedInUserId, IText textItem, string photoXml);
        void TextItemDelete(int loggedInUserId, int textId, bool needApproval, int contentId);
        DataSet TextAlbumSave(int loggedInUserId, IText textItem, string groupXml, string photoXml, int CategoryId);
        IDataReader EditableTextGet(int loggedInUserID, int id);
        IDataReader EditableTextPhotosGet(int id);
        IDataReader TextCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader TextCategoryDetail(int loggedInUserId, int Id, int contentId);
        int TextCategorySave(int loggedInUserId, ITextCategory category);
    }
}
