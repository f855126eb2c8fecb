/*
 * Saves a user's schedule view preference by passing the user id and value directly to the data
 * provider chosen for the school; no validation or logging happens here.
 */
using clEnum;
using sellaRel;
using quateBex;
using System.Data.SqlClient;
using quateBex.nBusObjInterfaces.Administration;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nPpreferenceSetting;
using quateBex.nDalInterfaces;
using sellaRel.Administration;

namespace sellaRel.nPreferenceSetting
{
    public class PreferenceSetting : BaseObj
    {
        public static void ScheduleViewPreferenceSave(int schoolId, int userId, int viewPrefernce)
        {
            ((IDbDataProviderPreferenceSetting)DbProviderFactory.GetDbProvider(schoolId)).ScheduleViewPreferenceSave(userId, viewPrefernce);
        }
    }
}
