/*
 * Holds a school's scoreboard settings as columns mapped from the database. It reads them through
 * the school's data provider and writes them back through the base object's update path, which
 * sends only DefaultGrid and LogoId.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nAthletics
{
    public class ScoreboardSettings : BaseObj
    {
        [DALColumn("scoreboard_logo_id")]
        [DataMember]
        public int LogoId { get; set; }

        [DataMember]
        [DALColumn("default_scoreboard_view")]
        public bool DefaultGrid { get; set; }

        [DataMember]
        [DALColumn("logo")]
        public Byte[] Logo { get; set; }

        [DALColumn("filename")]
        [DataMember]
        public string Filename { get; set; }

        public static ScoreboardSettings ScoreboardSettingsGet(int schoolId)
        {
            // The provider is picked by schoolId and cast to the scoreboard interface, and its
            // result is mapped by cCBO.FillType into a single settings object.
            return cCBO.FillType<ScoreboardSettings>(((IDbDataProviderForScoreboardSettings)DbProviderFactory.GetDbProvider(schoolId)).ScoreboardSettingsGet());
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            ((IDbDataProviderForScoreboardSettings)DbProviderFactory.GetDbProvider(school_id.Value)).ScoreboardSettingsSave(DefaultGrid, LogoId);
            // The provider call uses school_id.Value, so school_id must be set before an update;
            // the method returns 0 whatever the save does.
            return 0;
        }
    }
}
