/*
 * Schedule reads and writes: the viewer type, faculty and student lists for a date range, day
 * announcements and calendars, schedule sets with their access and copies, paged section info, and
 * snapshots that are prepared, saved, listed, restored and deleted. The viewer's identity travels
 * as a logged-in user ID and, in the views that depend on role, a persona ID. Schedule sets and
 * snapshots are passed as clBOI.nSchedule business objects.
 */
using System;
using System.Data;
using clBOI = quateBex.nBusObjInterfaces;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForSchedule
    {
        IDataReader ScheduleViewerType(int loggedInUserId, int showid);

        IDataReader ScheduleFacultyList(int viewId, int loggedInUserId, DateTime sDate, DateTime eDate);

        IDataReader ScheduleStudentList(int viewId, int loggedInUserId, DateTime sDate, DateTime eDate);

        /// <summary>
        /// mydayDate is nullable here and in the calendar calls. The parent/student variant also
        /// makes the viewer and viewer persona nullable, while this form requires the logged-in
        /// user ID.
        /// </summary>
        IDataReader ScheduleCurrentDayAnnouncment(int userId, DateTime? mydayDate, int loggedInUserId);

        IDataReader ScheduleCurrentDayAnnouncmentParentStudent(int userId, DateTime? mydayDate, int? viewerId, int? viewerPersonaId);

        IDataReader ScheduleMyDayCalendar(int userId, DateTime? mydayDate, int loggedInUserId, int? viewerPersonaId);

        IDataReader ScheduleMyDayCalendarStudent(int userId, int loggedInUserId, DateTime? scheduleDate, int personaId);

        IDataReader ScheduleSetList(string schoolYearLabel, int offeringType, int levelNum);

        void ScheduleSetDelete(int loggedInUser, clBOI.nSchedule.IScheduleSet set);

        int ScheduleSetSave(int loggedInUser, clBOI.nSchedule.IScheduleSet set);

        DataSet ScheduleSetDetail(int scheduleSetId);

        IDataReader ScheduleSetAccessList(int scheduleSetId);

        void ScheduleSetSaveAccess(clBOI.nSchedule.IScheduleSetAccess ScheduleSetAccess);

        /// <summary>
        /// scheduleSetList is one string naming the sets that are copied into schoolYearLabel.
        /// </summary>
        void ScheduleSetCopy(string schoolYearLabel, string scheduleSetList, int masterUserId);

        IDataReader UserScheduleGet(int loggedInUserId, int viewId, DateTime startDate,
            DateTime endDate, int personaId, int viewerPersonaId);

        /// <summary>
        /// startNum and numRows page the section list, and departmentId may be null.
        /// </summary>
        IDataReader ScheduleSectionInfo(int offeringType, int levelNum, int durationId, int? departmentId,
            int startNum, int numRows, int showType);

        IDataReader ScheduleSnapshotPrep(int loggedInUserId,
                                         string schoolYearLabel,
                                         int schoolLevelId, clBOI.nSchedule.IScheduleSnapshot item);
        IDataReader ScheduleSnapshotGet(int loggedInUserId, int id, clBOI.nSchedule.IScheduleSnapshot item);
        int ScheduleSnapshotSave(int loggedInUserId, clBOI.nSchedule.IScheduleSnapshot item);
        void ScheduleSnapshotDelete(int loggedInUserId, clBOI.nSchedule.IScheduleSnapshot item);
        IDataReader ScheduleSnapshotSummaryList(int loggedInUserId, string schoolYearLabel, int schoolLevelId);
        void ScheduleSnapshotRestore(int loggedInUserId, int id);

    }
}
