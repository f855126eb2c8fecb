/*
 * Enums of the content attachments handled beside card processing.
 */
namespace clCCProcessing
{
    public static class cEnumCC
    {
        /// <summary>How an attachment is offered; a download is stored as 0.</summary>
        public enum AttachmentType
        {
            Download = 0
        }
    }
}
