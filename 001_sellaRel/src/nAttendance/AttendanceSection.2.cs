/*
 * Lists the class sections that need attendance for a given date, along with their recorded status
 * and absence counts, and lets a section's attendance record be unlocked for editing. Both
 * operations go straight to the school's data provider; only the list is logged as a read.
 */
using quateBex;
using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nAttendance
{
    /// <summary>
    /// Each instance is one row from the section list; the attendance columns describe that
    /// section's record for the requested date.
    /// </summary>
    public class AttendanceSection : BaseObj
    {
        [DALColumn("section_id")]
        [DataMember]
        public int SectionId { get; set; }

        [DataMember]
        [DALColumn("group_name")]
        public string GroupName { get; set; }

        [DataMember]
        [DALColumn("block_name")]
        public string BlockName { get; set; }

        [DataMember]
        [DALColumn("faculty_name")]
        public string FacultyName { get; set; }

        [DataMember]
        [DALColumn("start_time")]
        public DateTime StartTime { get; set; }

        [DataMember]
        [DALColumn("end_time")]
        public DateTime EndTime { get; set; }

        [DataMember]
        [DALColumn("isRecorded")]
        public bool isRecorded { get; set; }

        [DataMember]
        [DALColumn("faculty_id")]
        public int FacultyUserId { get; set; }

        [DataMember]
        [DALColumn("attendance_required")]
        public bool AttendanceRequired { get; set; }

        [DataMember]
        [DALColumn("attendance_taken")]
        public bool AttendanceTaken { get; set; }

        [DataMember]
        [DALColumn("num_absent")]
        public int NumAbsent { get; set; }

        [DataMember]
        [DALColumn("attendance_id")]
        public int AttendanceId { get; set; }

        [DataMember]
        [DALColumn("allow_edit")]
        public bool AllowEdit { get; set; }

        /// <summary>
        /// Every filter argument is forwarded unchanged to the provider. The nullable userId and
        /// durationId are passed as they are, without defaults, so any filtering by them happens in
        /// the provider.
        /// </summary>
        public static List<AttendanceSection> AttendanceSectionList(int schoolId, int loggedInUserId, int levelNum, DateTime useDate, int? userId, int? durationId, int viewerId, string offeringType, int recStatus, int viewerPersonaId)
        {
            cLogger.LogBLAction (schoolId, loggedInUserId, "AttendanceSection.AttendanceSectionList", clEnum.cEnum.ActionType.Read);
            // cCBO.FillList maps every row returned by the provider into an AttendanceSection.
            return cCBO.FillList<AttendanceSection> (((IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(schoolId)).AttendanceSectionList(levelNum, useDate, userId, durationId, viewerId, offeringType, recStatus, viewerPersonaId));
        }

        /// <summary>
        /// Sets the edit permission on one attendance record for the given master user; the action
        /// is not logged, and no result is returned.
        /// </summary>
        public static void AttendanceSectionUnlock(int schoolId, int attendanceId, bool allowEdit, int masterUserId)
        {
            ((IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(schoolId)).AttendanceSectionUnlock(attendanceId, allowEdit, masterUserId);
        }
    }
}
