/*
 * Covers announcements and their categories: listing by date range or page, loading for edit,
 * saving to several groups and deleting. The selected groups are passed to AnnouncementSave as one
 * string, and announcement lists reach category deletes as annXml.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAnnouncement
    {
        IDataReader AnnouncementGet(int loggedInUserId, int announcementId);
        IDataReader AnnouncementItemListAll(int loggedInUserId, string groundId, DateTime startDate, DateTime endDate);
        IDataReader AnnouncementCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader AnnouncementCategoryListAll(int loggedInUserId);
        IDataReader AnnouncementCategoryDetailView(int categoryId, int contentId);
        int AnnouncementCategorySave(int loggedInUserId, IAnnouncementCategory category);
        void AnnouncementCategoryDelete(int loggedInUserId, int categoryId, string annXml, bool fromApp);
        /// <summary>
        /// Returns a DataSet, unlike the other reads here, and takes the same access level and
        /// context arguments as AnnouncementEditGet.
        /// </summary>
        DataSet AnnouncementManageGet(int loggedInUserId, int accessLevel, int groupId, int contextLabelId, int contextValue);
        void AnnouncementDelete(int loggedInUserId, int groupId, int announcementId, int option,int contextValue);
        IDataReader AnnouncementEditGet(int loggedInUserId, int accessLevel, int groupId, int contextLabelId, int contextValue, int announcementId);
        void AnnouncementSave(int loggedInUserId, string selectGroups, IAnnouncement announcement);
    }
}
