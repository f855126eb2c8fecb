/*
 * Contract for an online payment by a payer with a status. Its responsibility split and charge
 * applications are given only as read-only strings.
 */
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IOnlinePayment : IBaseObj
  {
	int? Id { get; set; }
	int PayerId { get; set; }
	decimal Amount { get; set; }
	OnlinePaymentStatus Status { get; set; }

	//should be in format responsibilityType|Amount,responsibilityType|Amount
	string ResponsibilityXml { get; }

	//should be in format: chargeId|Amount,chargeId|Amount
	string ApplicationsXml { get; }
  }
}
