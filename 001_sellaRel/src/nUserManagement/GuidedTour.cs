/*
 * Stores and reads a user's guided-tour settings through the school's provider. Both writers share
 * one provider call, GuidedTourUpdateUserPreference(userId, preference, tourId): the preference
 * update always sends tour id 0, and the completion always sends preference 0.
 */
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserManagement
{
	/// <summary>
	/// 
	/// </summary>
    public class GuidedTour
	{
		/// <summary>
		/// 
		/// </summary>
        public static void UpdateUserPreference(int schoolId, int userId, bool hideTourDialog)
        {
            // The flag is turned into a code: true sends 2, false sends 1.
            int hideGuidedTour = 1;
            if (hideTourDialog)
            {
                hideGuidedTour = 2;
            }
            IDbDataProviderForGuidedTour provider = (IDbDataProviderForGuidedTour)DbProviderFactory.GetDbProvider(schoolId);
            provider.GuidedTourUpdateUserPreference(userId, hideGuidedTour, 0);
        }

        /// <summary>
        /// 
        /// </summary>
        public static void CompleteTour(int schoolId, int userId, int tourId)
        {
            IDbDataProviderForGuidedTour provider = (IDbDataProviderForGuidedTour)DbProviderFactory.GetDbProvider(schoolId);
            // Marks tourId for the user, passing 0 in the preference slot.
            provider.GuidedTourUpdateUserPreference(userId, 0, tourId);
        }

        /// <summary>
        /// 
        /// </summary>
        public static bool GuidedTourUserPreferenceGet(int schoolId, int userId)
        {
            IDbDataProviderForGuidedTour provider = (IDbDataProviderForGuidedTour)DbProviderFactory.GetDbProvider(schoolId);
            // The provider's boolean is returned unchanged.
            return provider.GuidedTourUserPreferenceGet(userId);
        }
	}	
}
