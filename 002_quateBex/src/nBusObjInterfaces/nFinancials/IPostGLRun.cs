/*
 * Contract for a general-ledger posting run, with debit and credit totals, a transaction count,
 * who ran it and when, a Temporary flag, and the search parameters used. Those parameters are a
 * nullable date range plus transaction types and billing items as read-only strings.
 */
using System;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IPostGLRun : IBaseObj
  {
	int? Id { get; set; }
	decimal DebitTotal { get; set; }
	decimal CreditTotal { get; set; }
	int NumberTransactions { get; set; }
	DateTime? RunDate { get; set; }
	int RunUserId { get; set; }
	string RunUserName { get; set; }
	bool Temporary { get; set; }
	IPostGLRunFindTransactionParameter FindTransactionParameters { get; set; }
  }

  public interface IPostGLRunFindTransactionParameter
  {
	DateTime? StartDate { get; set; }
	DateTime? EndDate { get; set; }

	//should be in format: charge,credit,payment,refund,wo or refund,wo
	string TransactionTypesXml { get; }

	//should be in format: itemId,itemid
	string BillingItemsXml { get; }
  }


}
