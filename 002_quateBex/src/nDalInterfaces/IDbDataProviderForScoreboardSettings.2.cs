using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForScoreboardSettings Interface
    /// </summary>
    public interface IDbDataProviderForScoreboardSettings
    {
        /// <summary>
        /// ScoreboardSettingsGet
        /// </summary>
        IDataReader ScoreboardSettingsGet(); 

        /// <summary>
        /// ScoreboardSettingsSave
        /// </summary>
        void ScoreboardSettingsSave(bool defaultGrid, int logoId);




    }
}
