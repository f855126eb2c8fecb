/*
 * Holds a school's navigation display switches and default media views as nullable integers, which
 * are loaded in one provider call and written back whole. NavSettingsGet builds the object from
 * the provider result for the given school, and NavSettingsSave sends the whole object to the
 * provider chosen by school_id.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nSchoolInfo
{
    [DataContract]
    public class NavSettings : BaseObj, quateBex.nBusObjInterfaces.nSchoolInfo.INavSettings
    {
        [DALColumn("show_featured_content")]
        [DataMember]
        public int? ShowFeaturedContent { get; set; }
        
        [DALColumn("show_recent_activity")]
        [DataMember]
        public int? ShowRecentActivity { get; set; }

        [DataMember]
        [DALColumn("show_scoreboard")]
        public int? ShowScoreboard { get; set; }

        [DataMember]
        [DALColumn("show_archived_content")]
        public int? ShowArchivedContent { get; set; }

        [DALColumn("photo_default_view")]
        [DataMember]
        public int? PhotoDefaultView { get; set; }

        [DataMember]
        [DALColumn("video_default_view")]
        public int? VideoDefaultView { get; set; }

        [DALColumn("audio_default_view")]
        [DataMember]
        public int? AudioDefaultView { get; set; }

        [DALColumn("oncampus_attendance_active")]
        [DataMember]
        public int? ShowAttendance { get; set; }

        public static NavSettings NavSettingsGet(int schoolId, int loggedInUserId)
        {
            return cCBO.FillType<NavSettings>(DbProviderFactory.GetDbProvider(schoolId).NavSettingsGet());
        }

        public int NavSettingsSave(int loggedInUserId)
        {
            // The provider is chosen by school_id, so an instance without one cannot be saved. It
            // raises a cBLException marked ILLEGAL_ACTION instead of reaching the database. On
            // success the result is always 0.
            if (this.school_id != null)
            {
                DbProviderFactory.GetDbProvider((int)this.school_id).NavSettingsSave(loggedInUserId, this);
                return 0; // rows affected
            }
            else
                throw new sellaRel.nBlExceptions.cBLException("UpdateObject cannot be called on an object without a school id.", sellaRel.nBlExceptions.ExceptionCode.ILLEGAL_ACTION);
        }
    }
}
