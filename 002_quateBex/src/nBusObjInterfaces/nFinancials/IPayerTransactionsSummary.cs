/*
 * Read model of a payer's account totals: starting balance, amounts billed and paid, minimum and
 * past due, outstanding balance and due date.
 */
using System;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IPayerTransactionsSummary
  {
	decimal StartingBalance { get; set; }
	decimal AmountBilled { get; set; }
	decimal AmountPaid { get; set; }
	decimal MinimumDue { get; set; }
	decimal PastDue { get; set; }
	decimal OutstandingBalance { get; set; }
	DateTime DueDate { get; set; }
  }
}
