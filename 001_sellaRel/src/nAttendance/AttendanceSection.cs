/*
 * Lists the class sections for a viewer and date together with whether their attendance is
 * required, taken and editable, and unlocks a section's attendance for editing. Both methods hand
 * their arguments straight to the school's data provider, and the list method maps each returned
 * row onto this type by its column names. Rows carry no save logic of their own.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;

namespace sellaRel.nAttendance
{
    [DataContract]
    public class AttendanceSection : BaseObj
    {
        [DataMember]
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        [DALColumn("group_name")]
        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        [DALColumn("block_name")]
        public string BlockName { get; set; }

        [DALColumn("faculty_name")]
        [DataMember]
        public string FacultyName { get; set; }

        [DataMember]
        [DALColumn("start_time")]
        public DateTime StartTime { get; set; }

        [DataMember]
        [DALColumn("end_time")]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// The lower-case name is kept as is; it is filled from the isRecorded column.
        /// </summary>
        [DALColumn("isRecorded")]
        [DataMember]
        public bool isRecorded { get; set; }

        [DataMember]
        [DALColumn("faculty_id")]
        public int FacultyUserId { get; set; }

        [DALColumn("attendance_required")]
        [DataMember]
        public bool AttendanceRequired { get; set; }

        [DataMember]
        [DALColumn("attendance_taken")]
        public bool AttendanceTaken { get; set; }

        /// <summary>
        /// Count of absences as returned by the provider for this section and date.
        /// </summary>
        [DataMember]
        [DALColumn("num_absent")]
        public int NumAbsent { get; set; }

        /// <summary>
        /// AttendanceSectionUnlock is keyed by an attendance id, not by SectionId, so callers pass
        /// this value when unlocking a listed row.
        /// </summary>
        [DataMember]
        [DALColumn("attendance_id")]
        public int AttendanceId { get; set; }

        [DataMember]
        [DALColumn("allow_edit")]
        public bool AllowEdit { get; set; }


        /// <summary>
        /// Nullable userId and durationId pass through as null; no filtering or checks happen here
        /// before the provider call.
        /// </summary>
        public static List<AttendanceSection> AttendanceSectionList(int schoolId, int loggedInUserId,
    int levelNum, DateTime useDate, int? userId, int? durationId, int viewerId, 
            string offeringType, int recStatus, int viewerPersonaId)
        {
            return cCBO.FillList<AttendanceSection>(DbProviderFactory.GetDbProvider(schoolId).AttendanceSectionList(levelNum, useDate, userId, durationId, viewerId, offeringType, recStatus, viewerPersonaId));            
        }

        /// <summary>
        /// Nothing is returned, and the change is made by the provider for the given school.
        /// </summary>
        public static void AttendanceSectionUnlock(int schoolId, int attendanceId, bool allowEdit, int masterUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).AttendanceSectionUnlock(attendanceId, allowEdit, masterUserId);
        }

    }

}
