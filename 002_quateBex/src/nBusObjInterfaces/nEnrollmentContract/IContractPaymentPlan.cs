/*
 * Describes a payment plan offered on a contract: an optional id, a name, the number of payments,
 * an active flag, and a nullable tuition insurance value.
 */
using quateBex.nBusObjInterfaces.nFinancials;

namespace quateBex.nBusObjInterfaces.nEnrollmentContract
{
	public interface IContractPaymentPlan : IBaseObj
	{
		int? PaymentPlanId { get; set; }

		string Name { get; set; }

		int NbrPayments { get; set; }

		bool Active { get; set; }

		int? TuitionInsInd { get; set; }
	}
}
