/*
 * Contract for a document attached to a prospect instance: an optional form id, an integer upload
 * source, a description and the attached file.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectApplication : IBaseObj
	{
		int ProspectApplicationId { get; set; }
		
		int ProspectInstanceId { get; set; }
		int? FormId { get; set; }
		int UploadSource { get; set; }
		
		String Description { get; set; }
		
		IAttachmentFile AttachmentFile { get; set; }
        
	}
}
