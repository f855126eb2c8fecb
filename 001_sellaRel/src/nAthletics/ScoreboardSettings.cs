/*
 * Loads a school's scoreboard settings and saves its default view flag and logo id.
 */
using System.Runtime.Serialization;
using sellaRel.nSchool;
using quateBex.nDalInterfaces;
using quateBex;
using sellaRel.nMedia;

namespace sellaRel.nAthletics
{
    [DataContract]
    public class ScoreboardSettings : BaseObj
    {

        [DataMember]
        [DALColumn("scoreboard_logo_id")]
        public int LogoId { get; set; }

        [DataMember]
        [DALColumn("default_scoreboard_view")]
        public bool DefaultGrid { get; set; }

        [DataMember]
        [DALColumn("logo")]
        public byte[] Logo { get; set; }

        [DataMember]
        [DALColumn("filename")]
        public string Filename { get; set; }

        /// <summary>
        /// Fills one settings object for the given school, including the logo bytes and filename.
        /// </summary>
        public static ScoreboardSettings ScoreboardSettingsGet(int schoolId)
        {


            return cCBO.FillType<ScoreboardSettings>(((IDbDataProviderForScoreboardSettings)DbProviderFactory.GetDbProvider(schoolId)).ScoreboardSettingsGet());
        }

        /// <summary>
        /// Only DefaultGrid and LogoId are saved; Logo and Filename are loaded but never written
        /// here.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            ((IDbDataProviderForScoreboardSettings)DbProviderFactory.GetDbProvider(school_id.Value)).ScoreboardSettingsSave(this.DefaultGrid, this.LogoId);

            return 0;
        }

    }
}
