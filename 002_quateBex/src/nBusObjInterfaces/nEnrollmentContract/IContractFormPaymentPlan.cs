/*
 * Links a payment plan to one application form for a school year, with an optional expiry,
 * selected, shared and used flags, and the header and plan objects themselves.
 */
using System;
using quateBex.nBusObjInterfaces.nFinancials;

namespace quateBex.nBusObjInterfaces.nEnrollmentContract
{
	public interface IContractFormPaymentPlan : IBaseObj
	{
		int ApplicationFormId { get; set; }

		int? PaymentPlanHeaderId { get; set; }

		int? PaymentPlanId { get; set; }

		int SchoolYearId { get; set; }

		DateTime? ExpireDate { get; set; }

		bool Selected { get; set; }

		bool Shared { get; set; }

		bool Used { get; set; }

		/// <summary>
		/// These objects come with the nullable ids above, and the interface does not keep the two
		/// in step.
		/// </summary>
		IPaymentPlanHeader PaymentPlanHeader { get; set; }

		IPaymentPlan PaymentPlan { get; set; }
	}
}
