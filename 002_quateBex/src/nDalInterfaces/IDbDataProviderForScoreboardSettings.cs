/*
 * Reads scoreboard settings and saves a default-grid flag together with a logo ID.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForScoreboardSettings
    {
        IDataReader ScoreboardSettingsGet();

        void ScoreboardSettingsSave(bool defaultGrid, int logoId);
    }
}
