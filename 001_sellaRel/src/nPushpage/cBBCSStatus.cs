/*
 * Forwards an XML batch of e-mail recipient statuses, tagged with an e-mail type, to the data
 * provider for a given database location. Invalid input returns quietly without touching the
 * database.
 */
using quateBex;
using quateBex.nDalInterfaces;
using clEmail.BBCS;

namespace sellaRel.nPushpage
{
    public class cBBCSStatus
    {
        public enum EmailTypes
        {
            Pushpage = 1,
            Notifications = 2
        }

        #region "Database Methods"

        public static void UpdateRecipientStatus(string databaseLocation, string recipientXml, EmailTypes emailType)
        {
            if (!ValidateParameters(databaseLocation, recipientXml))
                return;

            var provider = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(databaseLocation);
            // The enum goes to the provider as its integer value: 1 for Pushpage and 2 for
            // Notifications.
            provider.UpdateRecipientStatus(recipientXml, (int)emailType);
        }

        #endregion

        #region "Parameter Methods"

        internal static bool ValidateParameters(string databaseLocation, string recipientXml)
        {
            return !string.IsNullOrEmpty(databaseLocation) && !RecipientStatus.IsEmptyXml(recipientXml);
        }

        #endregion
    }
}
