/*
 * Contract for a file uploaded against one checklist item of a prospect instance, with a Processed
 * flag and a nullable UploadId.
 */
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectChecklistUpload : IBaseObj
	{
		int? UploadId { get; set; }
		int ProspectInstanceId { get; set; }
		int ChecklistItemId { get; set; }
		bool Processed { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
	}
}
