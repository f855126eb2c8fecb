/*
 * Contracts for a student's payment plan. IStudentPaymentPlan assigns a plan to a student for a
 * school year, with its scheduled dates and charges as read-only strings.
 * IStudentPaymentPlanSummary is a listing view in which every value, including the amounts and the
 * next payment, is nullable.
 */
using System;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IStudentPaymentPlan : IBaseObj
  {
	int? Id { get; set; }
	int StudentId { get; set; }
	int SchoolYearId { get; set; }
	int PaymentPlanId { get; set; }
	string Description { get; set; }

	//should be in format: ID|date|payamount|expectedamount,ID|date|payamount|expectedamount
	string DatesXml { get; }

	//should be in format: ID|amount,ID|amount
	string ChargesXml { get; }
  }

  public interface IStudentPaymentPlanSummary
  {
	int? Id { get; set; }
	int? UserId { get; set; }
	string UserName { get; set; }
	string PaymentPlan { get; set; }
	string SchoolYear { get; set; }
	decimal? PlanAmount { get; set; }
	decimal? AmountPaid { get; set; }
	decimal? NextPaymentAmount { get; set; }
	DateTime? NextPaymentDate { get; set; }
	int? DaysPastDue { get; set; }
  }

}
