/*
 * Read model of a user's totals: amounts billed, remaining, minimum due and past due, and the last
 * payment's optional Id, amount and date.
 */
using System;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IUserTransactionsSummary
  {
	decimal TotalBilled { get; set; }
	decimal AmountRemaining { get; set; }
	decimal MinimumDue { get; set; }
	decimal PastDue { get; set; }
	int? LastPaymentId { get; set; }
	decimal? LastPaymentAmount { get; set; }
	DateTime? LastPaymentDate { get; set; }
  }
}
