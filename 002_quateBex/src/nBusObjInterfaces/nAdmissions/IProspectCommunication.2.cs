/*
 * Contract for a logged contact with a prospect instance: contact date, contact-by user id,
 * subject, comment, optional attachment and delivery method. The communication, job, log and
 * ChectListItemId links are all nullable, so any of them may be absent.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectCommunication : IBaseObj
	{
		   int ProspectInstanceId { get; set; }
		   int? CommunicationId { get; set; }
		   int? JobId { get; set; }
		   int? CommLogId { get; set; }
		   int? ChectListItemId { get; set; }
		   DateTime? ContactDate { get; set; }
		   int? ContactBy { get; set; }
		   String Subject { get; set; }
		   String Comment { get; set; }
 
	 		IAttachmentFile AttachmentFile { get; set; }
			   IDeliveryMethodType DeliveryMethodType { get; set; }

	}
}
