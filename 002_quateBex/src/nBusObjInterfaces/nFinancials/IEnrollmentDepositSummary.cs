/*
 * Read model for listing enrollment deposits, with student and payer names, pay type, posting
 * state, InUse, and the financial deposit it belongs to, whose Id and number are nullable.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IEnrollmentDepositSummary
  {
	int Id { get; set; }
	int StudentId { get; set; }
	string StudentName { get; set; }
	int PayerId { get; set; }
	string PayerName { get; set; }
	DateTime Date { get; set; }
	PaymentPayType PayType { get; set; }
	decimal Amount { get; set; }
	TransactionPostStatus PostStatus { get; set; }
	DateTime? PostDate { get; set; }
	bool InUse { get; set; }
	int? FinancialDepositId { get; set; }
	int? FinancialDepositNumber { get; set; }
  }

}
