/*
 * Holds a school's navigation display settings as nullable integers mapped to columns, loads them
 * from the school's data provider and saves them back. Loading needs only a school id; saving uses
 * the object's own school_id and throws a business-layer exception when that id is missing,
 * instead of calling the provider.
 */
#region Namespaces
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nDalInterfaces;
#endregion

namespace sellaRel.nSchoolInfo
{
    public class NavSettings : BaseObj, INavSettings
    {
        #region public properties

        [quateBex.DALColumn("show_featured_content")]
        public int? ShowFeaturedContent { get; set; }

        [quateBex.DALColumn("show_recent_activity")]
        public int? ShowRecentActivity { get; set; }

        [quateBex.DALColumn("show_scoreboard")]
        public int? ShowScoreboard { get; set; }

        [quateBex.DALColumn("show_archived_content")]
        public int? ShowArchivedContent { get; set; }

        [quateBex.DALColumn("photo_default_view")]
        public int? PhotoDefaultView { get; set; }

        [quateBex.DALColumn("video_default_view")]
        public int? VideoDefaultView { get; set; }

        [quateBex.DALColumn("audio_default_view")]
        public int? AudioDefaultView { get; set; }

        [quateBex.DALColumn("oncampus_attendance_active")]
        public int? ShowAttendance { get; set; }

        #endregion

        #region Factory Methods
        
        /// <summary>
        /// The provider's NavSettingsGet takes no arguments; the school is chosen solely by which
        /// provider DbProviderFactory returns for schoolId.
        /// </summary>
        public static NavSettings NavSettingsGet(int schoolId, int loggedInUserId)
        {
            IDbDataProviderForSchoolInfo navDataFetcher = DbProviderFactory.GetDbProvider(schoolId);
            return (NavSettings)cCBO.FillType<NavSettings>(navDataFetcher.NavSettingsGet());
        }

        /// <summary>
        /// The whole object is passed to the provider, so every nullable setting, set or not, goes
        /// along with the save; the return is 0 on success.
        /// </summary>
        public int NavSettingsSave(int loggedInUserId)
        {
            IDbDataProviderForSchoolInfo navDataFetcher;
            if (school_id.HasValue)
            {
                navDataFetcher = DbProviderFactory.GetDbProvider(school_id.Value);
                navDataFetcher.NavSettingsSave(loggedInUserId, this);
                return 0;
            }
            else
            {
                throw new sellaRel.nBlExceptions.cBLException("UpdateObject cannot be called on an object without a school id.",
                                                        sellaRel.nBlExceptions.ExceptionCode.UpdateAttemptedWOSchoolID);
            }        
        }
          
        #endregion
    }
}
