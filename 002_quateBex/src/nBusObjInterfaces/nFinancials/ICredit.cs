/*
 * Contract for a credit to a user, with its posting state, bulk flag and optional links to a
 * school year, billing item and payment plan date. Its responsibility split, applications to
 * payments and item distributions are read-only strings that an implementation supplies.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface ICredit : IBaseObj
  {
	int? Id { get; set; }
	int UserId { get; set; }
	string UserName { get; set; }
	DateTime Date { get; set; }
	decimal Amount { get; set; }
	TransactionPostStatus PostStatus { get; set; }
	DateTime? PostDate { get; set; }
	TransactionResponsibilityType ResponsibilityType { get; set; }
	int? SchoolYearId { get; set; }
	int? BillingItemId { get; set; }
	int? StudentPaymentPlanDateId { get; set; }
	bool BulkCredit { get; set; }

	//should be in format: ResponsibilityType|Amount,ResponsibilityType|Amount
	string ResponsibilityXml { get; }

	//should be in format: PaymentId|Amount,PaymentId|Amount
	string ApplicationsXml { get; }

	//should be in format: ItemId|Amount,ItemId|Amount
	string DistributionsXml { get; }
  }

}
