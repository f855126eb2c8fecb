/*
 * Contract for a logged communication with a prospect. It holds optional communication, job, log
 * and checklist item ids, a contact date and contact user id, a subject and comment, an attachment
 * and a delivery method.
 */
using System;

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
        string Subject { get; set; }
        string Comment { get; set; }
        IAttachmentFile AttachmentFile { get; set; }
        IDeliveryMethodType DeliveryMethodType { get; set; }

    }

}
