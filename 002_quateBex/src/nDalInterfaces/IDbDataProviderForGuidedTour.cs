/*
 * Declares how a user's guided tour preference is stored and read back.
 */
namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForGuidedTour {
        void GuidedTourUpdateUserPreference(int userId, int optionValue, int guidedTourId);
        bool GuidedTourUserPreferenceGet(int userId);
    }
}
