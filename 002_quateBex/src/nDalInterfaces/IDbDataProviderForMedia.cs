/*
 * Declares the data calls for media: page settings and categories, album lists, album detail and
 * files, attached media, Brightcove settings, album save and delete, section media and featured
 * items.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nMedia;
using clEnum.cEnum;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForMedia {
        DataSet MediaPageSettingsViewGet(int loggedInUserId);
        IDataReader MediaPageCategoriesGet(int loggedInUserId);
        IDataReader PhotoItem_MLGetByUser(int userId);
        IDataReader MediaCategoriesViewGet(int loggedInUserId, string associationIdCsv);
        /// <summary>
        /// Takes eleven arguments, with group inclusion as XML and an optional date range through
        /// the nullable sDate and eDate; passing arguments by name guards against swaps between the
        /// adjacent ints and bools.
        /// </summary>
        IDataReader MediaAlbumGet(int loggedInUserId,
            int display_groups,
            AssociationEnum associationId,
            ContentEnum contentId,
            int? categoryId,
            string includeGroupsXml,
            bool onlyShowPublic,
            int viewBy,
            DateTime? sDate,
            DateTime? eDate,
            bool onMessageInd);
        IDataReader PhotoItem_MLAlbumList(int loggedInUserId,
            int albumId,
            string searchString,
            string includeGroupsXml,
            bool logView);
        DataSet MediaAlbumDetailGet(int loggedInUserId, int albumId, bool logView);
        IDataReader MediaAttachedGet(int loggedInUserId, int contentId, int pk);
        IDataReader BrightcoveSettingsGet();
        DataSet AlbumSave(int loggedInUserId, IAlbum album, string groupXml, string fileXml);
        void MediaAlbumDelete(int loggedInUserId,
            int contentId,
            int albumID,
            int categoryId,
            int contextLabelId,
            int contextValue,
            int option);
        /// <summary>
        /// processedOnly is taken both here and by MediaAlbumView, so both reads can be limited in
        /// the same way.
        /// </summary>
        IDataReader MediaAlbumFilesGet(int albumId, int fileId, bool processedOnly);
        DataSet MediaAlbumView(int loggedInUserId, int albumId, bool logView, bool processedOnly);
        IDataReader SectionMediaGet(int loggedInUserId, int displayGroups, int association, int contentId, int pk, bool onlyShowPublic, int viewBy);
        DataSet SectionMediaManage(int contentId, int categoryId, int contextLabelId, int contextValue);
        /// <summary>
        /// startAt and endAt are nullable, so the caller may give either bound or neither.
        /// </summary>
        IDataReader MediaFeaturedGet(int loggedInUserId,
            int? startAt,
            int? endAt);

        IDataReader MediaFeaturedGet(int loggedInUserId, int schoolid, int? startAt, int? endAt);
    }
}
