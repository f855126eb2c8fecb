/*
 * Declares calendar data access for event reads, views and presets, announcement and link page
 * content, calendar management, per-user calendar views, My Calendar lists and iCal refresh
 * tracking. Nearly every member takes the logged-in user's id first, and reads return open
 * IDataReaders that the caller must close. Date-bounded reads take a start and an end DateTime.
 * Multi-item filters and settings travel as XML or list strings built by the caller.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nCalendar;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForCalendar
    {
        //Calendar Data
        IDataReader EventsGet(int pUserId, int presetId, DateTime sDate, DateTime eDate, string customFilter, bool showAthleticSchedule, bool showAthleticPractice);
        /// <summary>
        /// Shares the userId and presetId pair used by the preset reads below.
        /// </summary>
        IDataReader EventCategoryGet(int userId, int presetId);

        //Calendar Views and Presets
        IDataReader CalendarViewsGet(int userId);
        IDataReader CalendarViewsPodiumGet(int userId);
        IDataReader CalendarPresetsGet(int loggedInUserId, int presetId);
        IDataReader CalendarFilterGet(int loggedInUserId, int presetId);

        //PC announcements and calendar pages
        IDataReader ContentNewsGroupsGet(int loggedInUserId);
        /// <summary>
        /// AnnouncementItemListPC and AnnouncementItemList take identical parameter lists, so a
        /// caller can switch between them without changing its arguments. showAllUserGroups and
        /// onlyShowPublic are nullable.
        /// </summary>
        IDataReader AnnouncementItemListPC(int loggedInUserId, clEnum.cEnum.AssociationEnum associationId, string includeGroups, bool? showAllUserGroups, int primaryKey, string groupTypes, bool? onlyShowPublic, int itemCount);
        IDataReader AnnouncementItemList(int loggedInUserId, clEnum.cEnum.AssociationEnum associationId, string includeGroups, bool? showAllUserGroups, int primaryKey, string groupTypes, bool? onlyShowPublic, int itemCount);
        IDataReader AnnouncementCategoryPageContentGroupList(int loggedInUserId);
        /// <summary>
        /// categoryXml carries the selected categories as one XML string, bounded by a required
        /// start and end date.
        /// </summary>
        IDataReader AnnouncementItemPageContentList(int loggedInUserId, string categoryXml, DateTime startDate, DateTime endDate);
        IDataReader LinkCategoryPageContentList(int userId);
        IDataReader LinkItemPageContentList(int pUserId, string categoryXml, DateTime sDate, DateTime eDate);

        //Calendar Mgmt
        IDataReader CalendarMgmtListGet(int loggedInUserId, int? categoryId);
        IDataReader CalendarMgmtGet(int loggedInUserId, int presetId);
        IDataReader CalendarMgmtFiltersGet(int loggedInUserId, int presetId);
        IDataReader CalendarMgmtFilterAccessGet(int loggedInUserId, int presetId);
        IDataReader CalendarMgmtAccessGet(int loggedInUserId, int presetId);
        /// <summary>
        /// Returns an int from saving an ICalendarMgmt; that int is the only value this save hands
        /// back.
        /// </summary>
        int CalendarMgmtSave(int loggedInUserId, ICalendarMgmt calendar);
        IDataReader CalendarCategoryListGet(int loggedInUserId, int? categoryId);
        /// <summary>
        /// Unlike the other sort and save members, this one returns a reader, so the caller must
        /// read and close it.
        /// </summary>
        IDataReader CalendarCategorySortSave(int categoryId, string calendarXML, int loggedInUserId);
        void CalendarMgmtDelete(int calendarId, int loggedInUserId);
        /// <summary>
        /// zoneNumber, calendarUserId and presetId are nullable while settingsType is required, so
        /// a view list can be requested without a specific calendar user or preset.
        /// </summary>
        IDataReader CalendarViewListGet(int loggedInUserId, DateTime startDate, DateTime endDate, int? zoneNumber, int? calendarUserId, int? presetId, int settingsType);
        IDataReader CalendarViewSettingsGet(int loggedInUserId, int settingsTypeId);
        void CalendarViewSettingsSave(int loggedInUserId, int settingsType, ICalendarView calendar);
        /// <summary>
        /// The bulk form takes all settings in one XML string and returns an int, while
        /// CalendarViewSettingsSave takes one ICalendarView and returns nothing.
        /// </summary>
        int CalendarViewSettingsBulkSave(int loggedInUserId, int settingsType, string calendarXml);
        IDataReader CalendarViewDataGroupItemListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate);
        IDataReader CalendarViewDataSchoolItemListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate);
        /// <summary>
        /// Takes both the calendar owner's persona id and the viewer's persona id, so the same
        /// owner's schedule can be read under different viewers.
        /// </summary>
        IDataReader CalendarViewDataScheduleItemListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate, int calendarUserPersonaId, int viewerUserPersonaId);
        IDataReader CalendarViewDataAthleticsFilterListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate);
        IDataReader CalendarViewDataGroupFilterListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate);
        IDataReader CalendarMgmtActionsGet(int loggedInUserId);
        void CalendarMgmtActionsSave(int loggedInUserId, ICalendarMgmtActions actions);

        //My Calendar
        IDataReader MyCalendarList(int loggedInUserId, int settingsTypeId, DateTime startDate, DateTime endDate);
        /// <summary>
        /// showPractice is required here, and filterList is a string the caller builds.
        /// MyCalendarAthleticResults takes the same kind of filter string.
        /// </summary>
        IDataReader MyCalendarEventList(int loggedInUserId, DateTime startDate, DateTime endDate, string filterList, bool showPractice);
        IDataReader MyCalendarAssignmentList(int loggedInUserId, DateTime startDate, DateTime endDate, string filterList);
        IDataReader MyCalendarScheduleList(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate, int calendarUserPersonaId, int viewerUserPersonaId);
        IDataReader MyCalendarAthleticResults(string filterList);
        void MyCalendarSettingsSave(int loggedInUserId, int settingsType, IMyCalendar calendar);
        /// <summary>
        /// Takes the whole settings batch as calendarXML and returns nothing, unlike
        /// CalendarViewSettingsBulkSave, which returns an int.
        /// </summary>
        void MyCalendarSettingsBulkSave(int loggedInUserId, int settingsType, string calendarXML);

        //ICal
        void ICalRefreshAuditLogEntry(int loggedInUserId, string direction, int? eventsGroupId, DateTime feedStart, DateTime feedEnd, string notes, bool success);
        /// <summary>
        /// eventsGroupId is nullable here but required in iCalRefreshEventList below, so the
        /// category list can be read without choosing a group.
        /// </summary>
        IDataReader iCalRefreshEventCategoryList(int loggedInUserId, int? eventsGroupId);
        IDataReader iCalRefreshEventList(int loggedInUserId, int eventsGroupId, DateTime stDate, DateTime endDate);        
        IDataReader iCalGetSchoolTimeZone(int loggedInUserId);
        /// <summary>
        /// Takes completed and a refreshStatus string for one events group and returns an int.
        /// ICalRefreshAuditLogEntry above records direction, feed range, notes and success
        /// separately.
        /// </summary>
        int iCalRefreshStatusSave(int loggedInUserId, int eventsGroupId, bool completed, string refreshStatus);        

        IDataReader CalendarCategorySortSave(int schoolId, int categoryId, string calendarXML, int loggedInUserId);

        void CalendarMgmtDelete(int schoolId, int calendarId, int loggedInUserId);

        IDataReader CalendarViewListGet(int loggedInUserId, DateTime startDate, DateTime endDate, int? zoneNumber, int? calendarUserId, int? presetId);

        IDataReader CalendarViewSettingsGet(int loggedInUserId);

        void CalendarViewSettingsSave(int loggedInUserId, ICalendarView calendar);
    }
}
