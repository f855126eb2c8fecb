/*
 * Lists the event data calls. Two reads feed event items and categories toward Facebook. The rest
 * cover event save, bulk save, iCal bulk save and delete, viewer lists, management search,
 * featured events, recurrence handling, and category list, detail, save and delete. Group
 * selections and bulk event data are passed as XML strings, and EventItemListAll and
 * EventCategoryGetAll take their category ids as a string.
 */
#region "using"
using System;
using System.Data;
using clEnum.nEnum;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nContent;
#endregion
namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForEvents {
        #region Facebook

        
        #region "Event Calendar"
        /// <summary>
        /// Page Content view for event calendar item for sending to Facebook
        /// </summary>
        /// <param name="categoryXml">Category used to filter </param>
        /// <param name="numberOfRows">Number of rows to display assuming enough content in past days</param>
        IDataReader EventItemPageContentListForFacebook(int pUserId, string categoryXml, 
		    DateTime sDate, DateTime eDate, int? numberOfRows);

        /// <summary>
        ///Returns the event category list for use in filter for Facebook notifications  
        /// </summary>
        IDataReader EventCategoryPageContentListForFacebook(int userId);
        #endregion
        #endregion

        #region "Event"
        IDataReader EventCategoryRoleList(int userId);
        IDataReader EventCategoryGetSelected(string groupIdList);
        void EventDelete(int loggedInUserId, int internalId, int groupId, int optionCode, int contextValue);
        IDataReader EventCategoriesGet(int loggedInUserId, int eventId);
        /// <summary>
        /// EventSave has two overloads. This one takes every field as a separate argument with a
        /// nullable eventId, and the later one takes an IEvent object with the groups XML.
        /// </summary>
        Int32 EventSave(int loggedInUser, Int32? eventId, string selectGroupsXml, DateTime startDate, DateTime endDate, string location, Int32? buildingRoomId, string title, string description);
        void EventBulkSave(Int32 loggedInUser, string eventXml, int vitxId);
        /// <summary>
        /// mode is a plain Int32 whose meaning lies with the implementation.
        /// </summary>
        void ICalEventBulkSave(Int32 loggedInUser, Int32 eventsGroupId, string eventsXml, Int32 mode);
        void EventBulkDelete(Int32 loggedInUserId, string eventXml);
        /// <summary>
        /// Has the same parameters in the same order as EventItemsViewerList, so only the name
        /// tells them apart. pk, year and the filter flags are optional, while dateFilterType and
        /// itemCount are required.
        /// </summary>
        IDataReader EventItemsPageContentViewerList(int loggedInUserId, int? pk, AssociationEnum association, string includeGroups, bool? showAllUserGroups, string groupTypes, bool? onlyShowPublic, int? year, int dateFilterType, int itemCount);
        IDataReader EventItemsViewerList(int loggedInUserId,
            int? pk, AssociationEnum association, string includeGroups,
            Nullable<bool> showAllUserGroups, string groupTypes,
            bool? onlyShowPublic, int? year, int dateFilterType, int itemCount);

        /// <summary>
        /// modDate is optional, as are the context label and value; the date range is required.
        /// </summary>
        IDataReader EventItemListAll(int loggedInUserId, string categoryId, DateTime startDate, DateTime endDate, int? contextLabelId, int? contextValue, DateTime? modDate);

        IDataReader EventCategoryGetAll(int loggedInUserId, string categoryId, int? eventId, AssociationEnum? associationId);

        /// <summary>
        /// Each text filter is a separate string, with searchAll alongside title, desc and
        /// location, and both date bounds are optional.
        /// </summary>
        IDataReader EventManageGet(int userId, int accessLevel, int groupId, int contextLabelId, int contextValue, DateTime? fromDate, DateTime? toDate, string title, string desc, string location, string searchAll);
        /// <summary>
        /// startAt and endAt are nullable ints, so either one may be left null.
        /// </summary>
        IDataReader EventsFeaturedGet(int schoolid, int userId, int? startAt, int? endAt);
		
        int EventSave(int loggedInUser, string selectGroupsXml, IEvent Event);
        IDataReader EventRecurrenceView(int recurrenceId);
        void EventRecurrenceSave(IEvent Event);
        /// <summary>
        /// Deleting a recurrence takes the group id and context value as well as the recurrence id.
        /// </summary>
        void EventRecurrenceDelete(int loggedInUserId, int recurrenceId, int groupId, int contextValue);

        /// <summary>
        /// Adds an icalOnly filter, a sortBy string and a nullable sort direction on top of the
        /// usual search and paging.
        /// </summary>
        IDataReader EventCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber, bool? icalOnly, string sortBy, bool? sortAsc);
        IDataReader EventCategoryDetail(int loggedInUserId, int Id, int contentId);
        Int32 EventCategorySave(int loggedInUserId, IEventCategory category);
        IDataReader EventCategoryDelete(int loggedInUserId, int categoryId);

        #region EventDetails
        IDataReader EventDetailGet(int loggedInUserId, Int32 eventId);
        #endregion
        #endregion
    }
}
