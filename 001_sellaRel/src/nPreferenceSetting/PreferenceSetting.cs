/*
 * Saves one user's schedule view preference through the data provider chosen by school id; the
 * class holds no state of its own, and its single method is static.
 */
using System;

namespace sellaRel.nPreferenceSetting
{
    using sellaRel.nBlExceptions;
    using quateBex;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using quateBex.nDalInterfaces;

    [DataContract]
    public class PreferenceSetting : BaseObj
    {
        #region Methods
        #region BL static methods
        public static void ScheduleViewPreferenceSave(Int32 schoolId, Int32 userId, Int32 viewPrefernce)
        {
            DbProviderFactory.GetDbProvider(schoolId).ScheduleViewPreferenceSave(userId, viewPrefernce);
        }
        #endregion
        #endregion
    }
}
