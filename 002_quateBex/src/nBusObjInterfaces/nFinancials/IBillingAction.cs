/*
 * Describes a billing action: an optional id, a category from cEnum.BillingActionCategory, a type,
 * a date, a title and description, completion state, and its users as read-only XML.
 */
using System;

namespace quateBex.nBusObjInterfaces.nFinancials
{
	public interface IBillingAction : IBaseObj
	{
		int? Id { get; set; }
		clEnum.cEnum.BillingActionCategory BillingActionCategoryId { get; set; }
		int BillingActionTypeId { get; set; }
		DateTime Date { get; set; }
		string Title { get; set; }
		string Description { get; set; }
		bool Completed { get; set; }
		/// <summary>
		/// CompletedDate is nullable and is set apart from Completed.
		/// </summary>
		DateTime? CompletedDate { get; set; }

		string UsersXml { get; }
	}
}
