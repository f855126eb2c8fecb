/*
 * Holds the account numbers and names used for billing: accounts receivable summary, deferred
 * revenue, and cash.
 */
namespace quateBex.nBusObjInterfaces.nFinancials
{
    public interface IBillingDistributionSetting : IBaseObj
	{
		string ARSummaryAccountNumber { get; set; }

		string ARSummaryAccountName { get; set; }

		string DeferredRevenueAccountNumber { get; set; }

		string DeferredRevenueAccountName { get; set; }

		string CashAccountNumber { get; set; }

		string CashAccountName { get; set; }
	}
}
