/*
 * Gathers the calendar data calls into groups: event and announcement reads for display, calendar
 * management with presets, filters, access and category sorting, per-user views and settings, and
 * iCal refresh logging. Reads return IDataReader rows, and most saves return void or an Int32.
 * Category selections and bulk settings are passed as XML strings. The iCal group splits a refresh
 * into reading categories and events, writing an audit entry and saving a status, but nothing here
 * enforces an order among these calls.
 */
#region Namespace/USING directives
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nCalendar;
using clEnum.nEnum;
using clEnum.cEnum;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForCalendar {
        #region Event

        /// <summary>
        /// Takes an explicit start and end date, a free-form customFilter string, and two flags for
        /// athletic items.
        /// </summary>
        IDataReader EventsGet(int pUserId, int presetId, DateTime sDate, DateTime eDate, string customFilter, bool showAthleticSchedule, bool showAthleticPractice);
        IDataReader EventCategoryGet(int userId, int presetId);

        IDataReader CalendarViewsGet(int userId);
        IDataReader CalendarPresetsGet(int loggedInUserId, int presetId);

        /// <summary>
        /// Gets the filter for a particular preset.
        /// </summary>
        /// <param name="loggedInUserId">The user's Id.</param>
        /// <param name="presetId">The preset's Id.</param>
        /// <returns>A Calendar Preset Filter DataReader.</returns>
        IDataReader CalendarFilterGet(int loggedInUserId, int presetId);

        IDataReader ContentNewsGroupsGet(int loggedInUserId);

        IDataReader AnnouncementItemListPC(int loggedInUserId, AssociationEnum associationId, string includeGroups, bool? showAllUserGroups, int primaryKey, string groupTypes, bool? onlyShowPublic, int itemCount);
        /// <summary>
        /// Has exactly the same parameters as AnnouncementItemListPC above, so the two differ only
        /// by name. includeGroups and groupTypes are strings, while showAllUserGroups and
        /// onlyShowPublic are nullable bools.
        /// </summary>
        IDataReader AnnouncementItemList(int loggedInUserId, AssociationEnum associationId, string includeGroups, bool? showAllUserGroups, int primaryKey, string groupTypes, bool? onlyShowPublic, int itemCount);
        IDataReader AnnouncementCategoryPageContentGroupList(int loggedInUserId);
        IDataReader AnnouncementItemPageContentList(int loggedInUserId, string categoryXml, DateTime startDate, DateTime endDate);

        IDataReader LinkCategoryPageContentList(int userId);
        IDataReader LinkItemPageContentList(int pUserId, string categoryXml, DateTime sDate, DateTime eDate);
        #endregion

        #region Calendar_Mgmt

        /// <summary>
        /// categoryId may be null; CalendarCategoryListGet below takes the same nullable argument.
        /// </summary>
        IDataReader CalendarMgmtListGet(int loggedInUserId, int? categoryId);
        IDataReader CalendarMgmtGet(int loggedInUserId, int presetId);
        IDataReader CalendarMgmtFiltersGet(int loggedInUserId, int presetId);
        IDataReader CalendarMgmtFilterAccessGet(int loggedInUserId, int presetId);
        IDataReader CalendarMgmtAccessGet(int loggedInUserId, int presetId);
        Int32 CalendarMgmtSave(int loggedInUserId, ICalendarMgmt calendar);
        IDataReader CalendarCategoryListGet(int loggedInUserId, int? categoryId);
        /// <summary>
        /// Although it is a sort save, this returns a reader. The new order goes in as calendarXML.
        /// </summary>
        IDataReader CalendarCategorySortSave(int schoolId, int categoryId, string calendarXML, int loggedInUserId);
        /// <summary>
        /// Takes a schoolId as well as the calendar and user ids.
        /// </summary>
        void CalendarMgmtDelete(int schoolId, int calendarId, int loggedInUserId);

        #endregion

        #region Calendar_View

        /// <summary>
        /// zoneNumber, calendarUserId and presetId are all optional; only the viewer and the date
        /// range are required.
        /// </summary>
        IDataReader CalendarViewListGet(int loggedInUserId, DateTime startDate, DateTime endDate, int? zoneNumber, int? calendarUserId, int? presetId);
        IDataReader CalendarViewSettingsGet(int loggedInUserId);
        void CalendarViewSettingsSave(int loggedInUserId, ICalendarView calendar);
        /// <summary>
        /// An Int32 settingsType is passed with the XML string, and an Int32 comes back.
        /// </summary>
        Int32 CalendarViewSettingsBulkSave(int loggedInUserId, Int32 settingsType, string calendarXml);
        IDataReader CalendarViewDataGroupItemListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate);
        IDataReader CalendarViewDataSchoolItemListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate);
        /// <summary>
        /// This is the only view-data read that also takes persona ids: one for the calendar's user
        /// and one for the viewer.
        /// </summary>
        IDataReader CalendarViewDataScheduleItemListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate, int calendarUserPersonaId, int viewerUserPersonaId);
        IDataReader CalendarViewDataAthleticsFilterListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate);
        IDataReader CalendarViewDataGroupFilterListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate);

        #endregion

        #region Calendar_Mgmt_Actions
        IDataReader CalendarMgmtActionsGet(int loggedInUserId);
        void CalendarMgmtActionsSave(int loggedInUserId, ICalendarMgmtActions actions);
        #endregion

        #region iCal

        /// <summary>
        /// direction and notes are free strings, eventsGroupId may be null, and success is recorded
        /// with the entry. Nothing is returned.
        /// </summary>
        void ICalRefreshAuditLogEntry(int loggedInUserId, string direction, int? eventsGroupId, DateTime feedStart, DateTime feedEnd, string notes, bool success);

        /// <summary>
        /// eventsGroupId is optional here, while iCalRefreshEventList and iCalRefreshStatusSave
        /// require it.
        /// </summary>
        IDataReader iCalRefreshEventCategoryList(int loggedInUserId, int? eventsGroupId);

        IDataReader iCalRefreshEventList(int loggedInUserId, int eventsGroupId, DateTime stDate, DateTime endDate);

        IDataReader iCalGetSchoolTimeZone(int loggedInUserId);

        /// <summary>
        /// Stores the completed flag and a status string for one events group, and returns an int.
        /// </summary>
        int iCalRefreshStatusSave(int loggedInUserId, int eventsGroupId, bool completed, string refreshStatus);

        #endregion
	}
}
