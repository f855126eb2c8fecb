/*
 * Declares the news reads and writes the data layer must supply. The reads are paged list queries
 * filtered by user, section, groups, year or month, photos and date range, plus single-item and
 * photo fetches. The writes cover category upkeep, featured and managed lists, saves, deletes and
 * a per-item security check. Reads come back as IDataReader streams, which are IDisposable and
 * read forward only, so the caller should dispose each one after reading it. Several calls take
 * groups, files, media or categories as XML strings, so callers serialize those sets before the
 * call.
 */
using System;
using System.Data;

using quateBex.nBusObjInterfaces.nContent;
using clEnum;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForNews
    {
        /// <summary>
        /// pStartAtItem and pEndAtItem are plain ints, so every call must give an item range, while
        /// the nullable filters and dates may be passed as null.
        /// </summary>
        IDataReader NewsItemsPageContentViewerList(
            int pLoggedInUserId, int? pSectionId, cEnum.AssociationEnum pAssociation, string pIncludeGroups,
            bool? pShowAllUserGroups, string pGroupTypes, bool? pOnlyShowPublic, int? pYear, int pStartAtItem, int pEndAtItem, bool? pOnlyWithPhotos,
            DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// Overload that adds pMonth right after pYear; the rest of the parameters match the
        /// year-only overload, so a caller needing a month filter must use this one.
        /// </summary>
        IDataReader NewsItemsPageContentViewerList(
            int pLoggedInUserId, int? pSectionId, cEnum.AssociationEnum pAssociation, string pIncludeGroups,
            bool? pShowAllUserGroups, string pGroupTypes, bool? pOnlyShowPublic, int? pYear, int? pMonth,
            int pStartAtItem, int pEndAtItem, bool? pOnlyWithPhotos,
            DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// Takes pSearchString where the month overload takes pMonth; the other parameters match
        /// the year-only list.
        /// </summary>
        IDataReader NewsItemsPageContentViewerListSearch(
            int pLoggedInUserId, int? pSectionId, cEnum.AssociationEnum pAssociation, string pIncludeGroups,
            bool? pShowAllUserGroups, string pGroupTypes, bool? pOnlyShowPublic, int? pYear, string pSearchString,
            int pStartAtItem, int pEndAtItem, bool? pOnlyWithPhotos, DateTime? startDate, DateTime? endDate);
         
        /// <summary>
        /// Same parameter shape as the year-only list, but takes contextValue where that list takes
        /// pSectionId.
        /// </summary>
        IDataReader NewsItemsViewerList(
            int pLoggedInUserId, int? contextValue, cEnum.AssociationEnum pAssociation,
            string pIncludeGroups, bool? pShowAllUserGroups, string pGroupTypes, bool? pOnlyShowPublic,
            int? pYear, int pStartAtItem, int pEndAtItem, bool? pOnlyWithPhotos, DateTime? startDate, DateTime? endDate);

        IDataReader NewsItemGet(int loggedInUserId, int objId);

        IDataReader NewsPresetViewsGet(int loggedInUserId);

        IDataReader NewsCategoriesViewGet(int loggedInUserId);
        IDataReader PMNewsCategoriesGet(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);

        IDataReader NewsCategoryDetailView(int categoryId, int contentId);

        /// <summary>
        /// Returns an int, while NewsCategoryDelete returns an IDataReader.
        /// </summary>
        int NewsCategorySave(int loggedInUserId, INewsCategory category);

        IDataReader NewsCategoryDelete(int loggedInUserId, int categoryId);

        IDataReader NewsContentGroupGetForFacebook(int loggedInUserId);

        IDataReader NewsItemListForFacebook(int loggedInUserId, string categoryXml, DateTime startDate, DateTime endDate);

        IDataReader NewsItemListAll(int loggedInUserId, string categoryId, DateTime startDate, DateTime endDate);

        IDataReader NewsCategoryListAll(int loggedInUserId);

        IDataReader NewsFeaturedGet(int loggedInUserId, int? startAt, int? endAt);

        IDataReader NewsManageGet(int groupId, int ContextLabelId, int contextValue, int dateFilter);
        /// <summary>
        /// groupsXML, fileXML and mediaXML carry the item's group, file and media sets as XML
        /// strings built by the caller.
        /// </summary>
        IDataReader NewsSave(int loggedInUserId, INews news, string groupsXML, string fileXML, string mediaXML);
        IDataReader NewsPhotosGet(int newsId);
        void NewsDelete(int loggedInUserId, int groupId, int newsId, int contextValue);
        /// <summary>
        /// userId is nullable, so the check can be asked for with no user; bypassHighlights is an
        /// int, not a bool.
        /// </summary>
        IDataReader NewsItemSecurityCheck(int? userId, int newsId, int bypassHighlights);

        System.Data.IDataReader NewsFeaturedGet(int loggedInUserId, int schoolid, int? startAt, int? endAt);
    }
}
