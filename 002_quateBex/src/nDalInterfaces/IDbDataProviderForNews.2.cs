/*
 * Declares the database contract for news: paged and searched item lists, single items,
 * categories, featured and managed views, saves, deletes, photos and a per-item security check.
 * Members returning System.Data.IDataReader hand back an IDisposable reader that the caller must
 * read and dispose.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nContent;
using clEnum;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForNews
    {
        #region Management
        /// <summary>
        /// This overload and the next differ only by int? pMonth after pYear. With positional
        /// arguments, one extra or missing value shifts every later int, such as pStartAtItem, into
        /// the wrong slot.
        /// </summary>
        System.Data.IDataReader NewsItemsPageContentViewerList(int pLoggedInUserId, int? pSectionId, cEnum.AssociationEnum pAssociation,
            string pIncludeGroups, bool? pShowAllUserGroups, string pGroupTypes, bool? pOnlyShowPublic, int? pYear, 
            int pStartAtItem, int pEndAtItem, bool? pOnlyWithPhotos, DateTime? startDate, DateTime? endDate);

        IDataReader NewsItemsPageContentViewerList(int pLoggedInUserId, int? pSectionId, cEnum.AssociationEnum pAssociation,
            string pIncludeGroups, bool? pShowAllUserGroups, string pGroupTypes, bool? pOnlyShowPublic, int? pYear, int? pMonth,
            int pStartAtItem, int pEndAtItem, bool? pOnlyWithPhotos, DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// Uses the same parameter order as the month-less list overload, with pSearchString
        /// inserted between pYear and pStartAtItem.
        /// </summary>
        System.Data.IDataReader NewsItemsPageContentViewerListSearch(int pLoggedInUserId, int? pSectionId, cEnum.AssociationEnum pAssociation,
            string pIncludeGroups, bool? pShowAllUserGroups, string pGroupTypes, bool? pOnlyShowPublic, int? pYear, string pSearchString, int pStartAtItem,
            int pEndAtItem, bool? pOnlyWithPhotos, DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// Takes contextValue where the page list takes pSectionId; otherwise it keeps the
        /// month-less page list's parameter order.
        /// </summary>
        IDataReader NewsItemsViewerList(int pLoggedInUserId, int? contextValue, cEnum.AssociationEnum pAssociation,
            string pIncludeGroups, bool? pShowAllUserGroups, string pGroupTypes, bool? pOnlyShowPublic, int? pYear,
            int pStartAtItem, int pEndAtItem, bool? pOnlyWithPhotos, DateTime? startDate, DateTime? endDate);

        IDataReader NewsItemGet(int loggedInUserId, int objId);

        System.Data.IDataReader NewsPresetViewsGet(int loggedInUserId);

        System.Data.IDataReader NewsCategoriesViewGet(int loggedInUserId);

        /// <summary>
        /// Pages by rowsPerPage and pageNumber, unlike the news item lists, which take start and
        /// end item positions.
        /// </summary>
        IDataReader PMNewsCategoriesGet(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);

        IDataReader NewsCategoryDetailView(int categoryId, int contentId);

        int NewsCategorySave(int loggedInUserId, INewsCategory category);

        IDataReader NewsCategoryDelete(int loggedInUserId, int categoryId);

        System.Data.IDataReader NewsContentGroupGetForFacebook(int loggedInUserId);

        /// <summary>
        /// Categories go in here as an XML string, while NewsItemListAll takes categoryId as a
        /// string; both require concrete start and end dates.
        /// </summary>
        System.Data.IDataReader NewsItemListForFacebook(int loggedInUserId, string categoryXml, DateTime startDate, DateTime endDate);

        System.Data.IDataReader NewsItemListAll(int loggedInUserId, string categoryId, DateTime startDate, DateTime endDate);

        System.Data.IDataReader NewsCategoryListAll(int loggedInUserId);

        System.Data.IDataReader NewsFeaturedGet(int loggedInUserId, int schoolid, int? startAt, int? endAt);

        System.Data.IDataReader NewsManageGet(int groupId, int ContextLabelId, int contextValue, int dateFilter);
        /// <summary>
        /// Saves the news items.
        /// </summary>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="news">The news.</param>
        /// <param name="groupsXML">The groups XML.</param>
        /// <param name="fileXML">The file XML.</param>
        /// <param name="mediaXML">The media XML.</param>
        /// <returns></returns>
        System.Data.IDataReader NewsSave(int loggedInUserId, INews news, string groupsXML, string fileXML, string mediaXML);

        System.Data.IDataReader NewsPhotosGet(int newsId);

        void NewsDelete(int loggedInUserId, int groupId, int newsId, int contextValue);

        /// <summary>
        /// userId is nullable, so the check can be made with no user, and bypassHighlights is
        /// passed as an int rather than a bool.
        /// </summary>
        System.Data.IDataReader NewsItemSecurityCheck(int? userId, int newsId, int bypassHighlights);
        #endregion
    }
}
