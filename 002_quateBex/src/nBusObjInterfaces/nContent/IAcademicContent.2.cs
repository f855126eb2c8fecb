/*
 * Extends IBaseObj with section-bound content: short and full descriptions, publish and expire
 * dates, a shared flag, a string timestamp, and an attachment with its extension and save or
 * delete flags.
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

        bool SaveAttachment { get; set; }
        bool DeleteAttachment { get; set; }
        string AttachmentExtension { get; set; }
        string Timestamp { get; set; }
    }
}
