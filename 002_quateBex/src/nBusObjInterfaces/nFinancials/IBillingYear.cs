/*
 * Contract for a school year's billing window, the code and date for generating required fees and
 * for their due date, and statement periods as read-only text.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IBillingYear : IBaseObj
  {
	int SchoolYearId { get; set; }
	DateTime? Begin { get; set; }
	DateTime? End { get; set; }
	RequiredFeeGenerateOn GenerateOnCode { get; set; }
	DateTime? GenerateOnDate { get; set; }
	RequiredFeeDueOn DueOnCode { get; set; }
	DateTime? DueDate { get; set; }
	string StatementPeriodsXml { get; }
  }
}
