/*
 * Declares only public constants, which the C# compiler copies into each calling assembly, so a
 * changed value takes effect there only after those callers are rebuilt.
 */
namespace sellaRel.nTools
{
    public class APIEncryptionKey
    {
        public const string OfficialNoteDetail = "OfficialNoteInboxDetail";
        public const string DropBoxUser = "DropBoxIndividualUser";
        public const string DropBoxFileName = "DropBoxIndividualFileName";
        public const string OnlineFormRegardingUser = "OnlineFormRegardingUserId";
        public const string LtiAuditLogId = "LtiAuditLogId";
        public const string LtiOutcomeId = "LtiOutcomeId";
        /// <summary>
        /// The only integer member; all the others are strings.
        /// </summary>
        public const int LtiOutcomeKey = 6688;
        public const string ProspectChecklistRecommendation = "YOUR_PROSPECT_CHECKLIST_RECOMMENDATION_KEY";

    }
}
