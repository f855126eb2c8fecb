/*
 * Declares event data calls. Events are listed for Facebook pages, viewers and managers, saved
 * singly, in bulk or from iCal XML, and deleted singly or in bulk. Recurrences are viewed, saved
 * and deleted by recurrence id. Event categories are listed with paging, saved and deleted. Groups
 * and categories travel as XML or string lists, and most calls take the acting user first.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nContent;
using clEnum;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForEvents
    {
        /// <summary>
        /// Categories arrive as XML, the date range is required, and numberOfRows is nullable, so a
        /// caller may leave out a row limit.
        /// </summary>
        IDataReader EventItemPageContentListForFacebook(int pUserId, string categoryXml, DateTime sDate, DateTime eDate, int? numberOfRows);

        IDataReader EventCategoryPageContentListForFacebook(int userId);

        IDataReader EventCategoryRoleList(int userId);

        IDataReader EventCategoryGetSelected(string groupIdList);

        /// <summary>
        /// Takes an option code and a context value along with the group, as DownloadItemDelete
        /// does.
        /// </summary>
        void EventDelete(int loggedInUserId, int internalId, int groupId, int optionCode, int contextValue);

        IDataReader EventCategoriesGet(int loggedInUserId, int eventId);

        /// <summary>
        /// Saves an event
        /// </summary>
        /// <param name="loggedInUser"></param>
        /// <param name="eventId"></param>
        /// <param name="selectGroupsXml"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="location"></param>
        /// <param name="buildingRoomId"></param>
        /// <param name="title"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        int EventSave(int loggedInUser, int? eventId, string selectGroupsXml, DateTime startDate, DateTime endDate, string location, int? buildingRoomId, string title, string description);

        /// <summary>
        /// Saves many events from one XML string; vitxId is passed through as given.
        /// </summary>
        void EventBulkSave(int loggedInUser, string eventXml, int vitxId);

        /// <summary>
        /// Saves iCal events into one events group, with mode passed to the procedure as an int.
        /// </summary>
        void ICalEventBulkSave(int loggedInUser, int eventsGroupId, string eventsXml, int mode);

        void EventBulkDelete(int loggedInUserId, string eventXml);

        /// <summary>
        /// Same parameters as EventItemsViewerList; the two differ only by which call is made.
        /// </summary>
        IDataReader EventItemsPageContentViewerList(int loggedInUserId, int? pk, cEnum.AssociationEnum association, string includeGroups, bool? showAllUserGroups, string groupTypes, bool? onlyShowPublic, int? year, int dateFilterType, int itemCount);

        IDataReader EventItemsViewerList(int loggedInUserId, int? pk, cEnum.AssociationEnum association, string includeGroups, bool? showAllUserGroups, string groupTypes, bool? onlyShowPublic, int? year, int dateFilterType, int itemCount);

        IDataReader EventItemListAll(int loggedInUserId, string categoryId, DateTime startDate, DateTime endDate, int? contextLabelId, int? contextValue, DateTime? modDate);

        IDataReader EventCategoryGetAll(int loggedInUserId, string categoryId, int? eventId, cEnum.AssociationEnum? associationId);

        /// <summary>
        /// Free-text filters for title, description, location and all fields sit beside sortBy and
        /// a nullable sortAsc.
        /// </summary>
        IDataReader EventManageGet(int userId, int accessLevel, int groupId, int contextLabelId, int contextValue, DateTime? fromDate, DateTime? toDate, string title, string desc, string location, string searchAll, string sortBy, bool? sortAsc);

        IDataReader EventsFeaturedGet(int userId, int? startAt, int? endAt);

        /// <summary>
        /// Overload of the scalar EventSave: it takes the whole IEvent and the groups XML in place
        /// of the separate fields and nullable eventId.
        /// </summary>
        int EventSave(int loggedInUser, string selectGroupsXml, IEvent Event);

        IDataReader EventRecurrenceView(int recurrenceId);

        void EventRecurrenceSave(IEvent Event);

        /// <summary>
        /// Deletes a whole recurrence within a group and context value, not a single event.
        /// </summary>
        void EventRecurrenceDelete(int loggedInUserId, int recurrenceId, int groupId, int contextValue);

        IDataReader EventCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber, bool? icalOnly, string sortBy, bool? sortAsc);

        IDataReader EventCategoryDetail(int loggedInUserId, int Id, int contentId);

        int EventCategorySave(int loggedInUserId, IEventCategory category);

        /// <summary>
        /// Like DownloadCategoryDelete, this returns a reader that the caller must read and
        /// dispose.
        /// </summary>
        IDataReader EventCategoryDelete(int loggedInUserId, int categoryId);

        IDataReader EventDetailGet(int loggedInUserId, int eventId);

        IDataReader EventManageGet(int userId, int accessLevel, int groupId, int contextLabelId, int contextValue, DateTime? fromDate, DateTime? toDate, string title, string desc, string location, string searchAll);

        IDataReader EventsFeaturedGet(int schoolid, int userId, int? startAt, int? endAt);
    }
}
