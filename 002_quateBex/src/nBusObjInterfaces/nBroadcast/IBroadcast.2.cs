/*
 * Extends IBaseObj to describe a broadcast: enum-typed status, urgency, recipient-send and
 * delivery settings, a title, an optional send date, email, phone and SMS detail objects, and its
 * recipients held as an XML string.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nBroadcast
{
    public interface IBroadcast : IBaseObj
    {
        int? BroadcastId { get; set; }
        BroadcastStatusTypes StatusType { get; set; }
        BroadcastUrgencyTypes UrgencyType { get; set; }
        BroadcastRecipientSendTypes RecipientSendType { get; set; }
        string Title { get; set; }
        BroadcastDeliverTypes DeliverType { get; set; }
        DateTime? SendDate { get; set; }
        BroadcastEmail Email { get; set; }
        BroadcastPhone Phone { get; set; }
        BroadcastSms Sms { get; set; }
        string RecipientXml { get; set; }
    }
}
