/*
 * Contract for a financial notification: an action with an optional custom value, the fees it
 * covers as a read-only string, message type bits, and email and text bodies.
 */
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IFinancialNotification : IBaseObj
  {
	int? Id { get; set; }
	string CustomName { get; set; }
	NotificationAction ActionId { get; set; }
	int? CustomValue { get; set; }

	//should be in format: ItemId|Amount,ItemId|Amount
	string FeesXml { get; }
	int MessageTypeBits { get; set; }
	string EmailBody { get; set; }
	string TextBody { get; set; }
  }

}
