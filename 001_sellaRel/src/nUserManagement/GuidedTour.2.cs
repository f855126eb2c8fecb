/*
 * Static helpers that write and read a user's guided-tour settings through the school's database
 * provider. Both writes use one provider call: each fills one argument and passes 0 for the other.
 */
namespace sellaRel.nUserManagement
{
    using quateBex;
    using quateBex.nBusObjInterfaces.nUserManagement;
    using quateBex.nDalInterfaces;

    public class GuidedTour : BaseObj
    {
        public static void UpdateUserPreference(int schoolId, int userId, bool hideTourDialog)
        {
            // false gives 1 and true gives 2, so UpdateUserPreference(s, u, true) sends (u, 2, 0)
            // and passes 0 in the tour slot.
            int hideDiog = 1; // Show Tour Dialog
            if (hideTourDialog)
            {
                hideDiog = 2; //Do not Show Tour Dialog
            }

			DbProviderFactory.GetDbProvider(schoolId).GuidedTourUpdateUserPreference(userId, hideDiog, 0);
        }

        public static void CompleteTour(int schoolId, int userId, int tourId)
        {
			DbProviderFactory.GetDbProvider(schoolId).GuidedTourUpdateUserPreference(userId, 0, tourId);
        }

        public static bool GuidedTourUserPreferenceGet(int schoolId, int userId)
        {
			return DbProviderFactory.GetDbProvider(schoolId).GuidedTourUserPreferenceGet(userId);
        }
    }
}
