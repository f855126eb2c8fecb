/*
 * Serves schedules: the kind of viewer a user is, faculty and student lists for a date range,
 * daily announcements and calendars, and schedule sets with their detail, access and copying.
 * Calendars and lists are keyed by the logged-in user plus a view or persona, and dates come
 * either as a range or as one nullable day.
 */
using System;
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForSchedule Interface
    /// 
    /// Programmer Notes : Data Access Layer - Interface to be used with the Provider Layer to wrap functionality of the BPProvider which uses the
    /// Enterprise Library 
    /// </summary>
    public interface IDbDataProviderForSchedule
    {
        IDataReader ScheduleViewerType(int loggedInUserId, int showid);
        IDataReader ScheduleFacultyList(int viewId, int loggedInUserId, DateTime sDate, DateTime eDate);
        IDataReader ScheduleStudentList(int viewId, int loggedInUserId, DateTime sDate, DateTime eDate);
        
        /// <summary>
        /// mydayDate is nullable, so the day may be left unset.
        /// </summary>
        IDataReader ScheduleCurrentDayAnnouncment(int userId, DateTime? mydayDate, int loggedInUserId);
        /// <summary>
        /// The viewer and the viewer persona are nullable here, unlike the logged-in user in
        /// ScheduleCurrentDayAnnouncment.
        /// </summary>
        IDataReader ScheduleCurrentDayAnnouncmentParentStudent(int userId, DateTime? mydayDate, int? viewerId, int? viewerPersonaId); 
        
        IDataReader ScheduleMyDayCalendar(int userId, DateTime? mydayDate, int loggedInUserId, int? viewerPersonaId);
        /// <summary>
        /// The argument order differs from ScheduleMyDayCalendar: the logged-in user comes second,
        /// and personaId is required rather than nullable.
        /// </summary>
        IDataReader ScheduleMyDayCalendarStudent(int userId, int loggedInUserId, DateTime? scheduleDate, int personaId);
        
        IDataReader ScheduleSetList(string schoolYearLabel, int offeringType, int levelNum);
        /// <summary>
        /// Delete and save both take the whole schedule set object with the acting user, and both
        /// return an int.
        /// </summary>
        int ScheduleSetDelete(int loggedInUser, quateBex.nBusObjInterfaces.nSchedule.IScheduleSet set);
        int ScheduleSetSave(int loggedInUser, quateBex.nBusObjInterfaces.nSchedule.IScheduleSet set);

        /// <summary>
        /// Returns a DataSet, so the set's detail comes back already loaded as tables.
        /// </summary>
        DataSet ScheduleSetDetail(int scheduleSetId);

        IDataReader ScheduleSetAccessList(int scheduleSetId);
        void ScheduleSetSaveAccess(quateBex.nBusObjInterfaces.nSchedule.IScheduleSetAccess ScheduleSetAccess);

        /// <summary>
        /// The sets to copy come as one string, scheduleSetList, for the given school year.
        /// </summary>
        void ScheduleSetCopy(string schoolYearLabel, string scheduleSetList, int masterUserId);
        /// <summary>
        /// Takes both the persona and the viewer's persona along with the date range.
        /// </summary>
        IDataReader UserScheduleGet(int loggedInUserId, int viewId, DateTime startDate, DateTime endDate, int personaId, int viewerPersonaId);
    }
}
