/*
 * Holds one queued outgoing broadcast message for a single recipient, with both local and server
 * send times and a transmission error flag and message.
 */
using System;
using clEnum;

namespace quateBex.nBusObjInterfaces.nBroadcast
{
	public interface IBroadcastQueue : IBaseObj
	{
		/// <summary>
		/// Nullable, so an instance can carry no queue id at all.
		/// </summary>
		int? BroadcastQueueId { get; set; }
		int BroadcastId { get; set; }
		int UserId { get; set; }
		int? EcUserId { get; set; }
		string EcName { get; set; }
		cEnum.BroadcastType BroadCastType { get; set; }
		string ToAddressOrNumber { get; set; }
		string ToName { get; set; }
		DateTime SendDateLocal { get; set; }
		DateTime SendDateServer { get; set; }
		DateTime SavedDateServer { get; set; }
		int SavedBy { get; set; }
		bool HasTransmissionError { get; set; }
		string ErrorMessage { get; set; }
	}
}
