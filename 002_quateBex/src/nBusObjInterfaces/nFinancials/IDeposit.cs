/*
 * Contract for a financial deposit by Id and number, with its payments as a read-only string, plus
 * a summary that holds only a suggested-payment count.
 */
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IDeposit : IBaseObj
  {
	int? Id { get; set; }
	int FinancialDepositId { get; set; }
	int FinancialDepositNumber { get; set; }

	//should be in format: PaymentId|Amount,PaymentId|Amount
	string PaymentsXml { get; }
  }

  public interface IDepositSuggestedPaymentSummary
  {
	int Count { get; set; }
  }

}
