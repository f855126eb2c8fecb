/*
 * Pairs a broadcast id with one recipient's key, association and name.
 */
namespace quateBex.nBusObjInterfaces.nBroadcast
{
	public interface IBroadcastRecipient
	{
		int BroadcastId { get; set; }
		int Pk { get; set; }
		int AssociationId { get; set; }
		string Name { get; set; }
	}
}
