/*
 * Declares only compile-time string constants with no state or behavior; C# inlines each value
 * into the code that references it.
 */
namespace sellaRel.nTools
{
    public class APIEncryptionKey
    {
        /// <summary>
        /// Changing any value here requires rebuilding every assembly that references it, or they
        /// keep the old text.
        /// </summary>
        public const string OfficialNoteDetail = "OfficialNoteInboxDetail";
        public const string DropBoxUser = "DropBoxIndividualUser";
        public const string DropBoxFileName = "DropBoxIndividualFileName";
        public const string OnlineFormRegardingUser = "OnlineFormRegardingUserId";
    }
}
