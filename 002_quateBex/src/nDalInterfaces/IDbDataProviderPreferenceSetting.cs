/*
 * Saves a user's schedule view preference as an int.
 */
namespace quateBex.nDalInterfaces
{
	/// <summary>
	/// Preference setting data calls
	/// </summary>
	public interface IDbDataProviderPreferenceSetting
	{
		void ScheduleViewPreferenceSave(int userId, int viewPrefernce);
	}
}
