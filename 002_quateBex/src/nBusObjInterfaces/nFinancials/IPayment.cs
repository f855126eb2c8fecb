/*
 * Contract for a payment by a user, with its pay type, amount and posting state. Its
 * responsibility split, applications to charges and distributions to items are read-only strings
 * that an implementation supplies.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IPayment : IBaseObj
  {
	int? Id { get; set; }
	int UserId { get; set; }
	DateTime Date { get; set; }
	PaymentPayType PayType { get; set; }
	decimal Amount { get; set; }
	TransactionPostStatus PostStatus { get; set; }
	DateTime? PostDate { get; set; }

	//should be in format: responsibilityType|Amount,responsibilityType|Amount
	string ResponsibilityXml { get; }

	//should be in format: chargeId|Amount,chargeId|Amount
	string ApplicationsXml { get; }

	//should be in format: itemId|Amount,itemId|Amount
	string DistributionsXml { get; }
  }
}
