/*
 * Read model for listing payments, with the user name, pay type, posting state, TotalApplied,
 * InUse, and the deposit it belongs to, whose Id and number are nullable.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IPaymentSummary
  {
	int Id { get; set; }
	int UserId { get; set; }
	string UserName { get; set; }
	DateTime Date { get; set; }
	PaymentPayType PayType { get; set; }
	decimal Amount { get; set; }
	TransactionPostStatus PostStatus { get; set; }
	DateTime? PostDate { get; set; }
	decimal TotalApplied { get; set; }
	bool InUse { get; set; }
	int? FinancialDepositId { get; set; }
	int? FinancialDepositNumber { get; set; }
  }
}
