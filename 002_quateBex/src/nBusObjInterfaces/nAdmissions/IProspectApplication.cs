/*
 * Contract for an application document on a prospect instance. It holds a form id, upload source,
 * description, nullable status and the IAttachmentFile that carries the file.
 */
using quateBex.nBusObjInterfaces.nOnlineApplication;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IProspectApplication : IBaseObj
    {
        int ProspectApplicationId { get; set; }
        int ProspectInstanceId { get; set; }
        int? FormId { get; set; }
        int UploadSource { get; set; }
        string Description { get; set; }
        int? ApplicationStatus { get; set; }
        IAttachmentFile AttachmentFile { get; set; }
    }

}
