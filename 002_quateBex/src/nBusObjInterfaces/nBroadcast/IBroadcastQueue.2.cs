/*
 * Extends IBaseObj for one queued broadcast entry, tying a broadcast id and user to a channel type
 * and a target address or number, with who saved it, when, and a transmission error flag and
 * message.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nBroadcast
{
    public interface IBroadcastQueue : IBaseObj
    {
        int? BroadcastQueueId { get; set; }
        int BroadcastId { get; set; }
        int UserId { get; set; }
        int? EcUserId { get; set; }
        string EcName { get; set; }
        BroadcastType BroadCastType { get; set; }
        string ToAddressOrNumber { get; set; }
        string ToName { get; set; }
        /// <summary>
        /// The send time is kept twice, once as local and once as server time.
        /// </summary>
        DateTime SendDateLocal { get; set; }
        DateTime SendDateServer { get; set; }
        DateTime SavedDateServer { get; set; }
        int SavedBy { get; set; }
        bool HasTransmissionError { get; set; }
        string ErrorMessage { get; set; }
    }
}
