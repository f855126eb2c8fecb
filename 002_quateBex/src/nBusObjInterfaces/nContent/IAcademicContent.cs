/*
 * Holds a section's content item: short and full description, attachment and extension, publish
 * and expiry dates, a shared flag and a Timestamp string.
 */
using System;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IAcademicContent : IBaseObj
    {
        int Id { get; set; }
        string ShortDescription { get; set; }
        string Description { get; set; }
        string Attachment { get; set; }
        int SectionId { get; set; }
        DateTime PublishDate { get; set; }
        DateTime ExpireDate { get; set; }
        bool SharedInd { get; set; }
        /// <summary>
        /// SaveAttachment and DeleteAttachment are separate flags, not one state.
        /// </summary>
        bool SaveAttachment { get; set; }
        bool DeleteAttachment { get; set; }
        string AttachmentExtension { get; set; }
        string Timestamp { get; set; }
    }
}
