/*
 * Contract for a file uploaded against a prospect's checklist item. It holds a processed flag and
 * an optional recommendation id.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IProspectChecklistUpload : IBaseObj
    {
        int? UploadId { get; set; }
        int ProspectInstanceId { get; set; }
        int ChecklistItemId { get; set; }
        bool Processed { get; set; }
        int? RecommendationId { get; set; }
        IAttachmentFile AttachmentFile { get; set; }
    }

}
