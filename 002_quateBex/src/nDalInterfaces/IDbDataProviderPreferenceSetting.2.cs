/*
 * Saves one user's schedule view preference as an int.
 */
using System.Web;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderPreferenceSetting
    {
        void ScheduleViewPreferenceSave(int userId,int viewPrefernce );
    }
}
