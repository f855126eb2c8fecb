/*
 * Contract for one charge to a user for a billing item in a school year, with its dates, base
 * amount, discount, sales tax, posting state and flags. The split among responsibility types and
 * the distributions to items are given only as read-only strings that an implementation supplies.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface ICharge : IBaseObj
  {
	int? Id { get; set; }
	int UserId { get; set; }
	DateTime Date { get; set; }
	DateTime DueDate { get; set; }
	int SchoolYearId { get; set; }
	int BillingItemId { get; set; }
	TransactionResponsibilityType ResponsibilityType { get; set; }
	decimal BaseAmount { get; set; }
	decimal DiscountAmount { get; set; }
	decimal SalesTax { get; set; }
	TransactionPostStatus PostStatus { get; set; }
	DateTime? PostDate { get; set; }
	bool IncludeInTRP { get; set; }
	bool LateFee { get; set; }
	bool StudentPaymentPlanExists { get; set; }

	//should be in format ResponsibilityType|Amount, ResponsibilityTYpe|Amount
	string ResponsibilityXml { get; }

	//should be in format: ItemId|Amount,ItemId|Amount
	string DistributionsXml { get; }
  }
}
