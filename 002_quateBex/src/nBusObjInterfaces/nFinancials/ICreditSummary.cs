/*
 * Read model for listing credits, with the user name, TotalApplied, InUse, and the related
 * financial aid and student payment plan as display text, plus an optional plan Id and date.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface ICreditSummary
  {
	int Id { get; set; }
	int UserId { get; set; }
	string UserName { get; set; }
	DateTime Date { get; set; }
	decimal Amount { get; set; }
	TransactionPostStatus PostStatus { get; set; }
	DateTime? PostDate { get; set; }
	decimal TotalApplied { get; set; }
	string FinancialAid { get; set; }
	bool InUse { get; set; }
	string StudentPaymentPlan { get; set; }
	int? StudentPaymentPlanId { get; set; }
	DateTime? StudentPaymentPlanDate { get; set; }
  }
}
