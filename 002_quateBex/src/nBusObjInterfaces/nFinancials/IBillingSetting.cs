/*
 * Contract for school-wide defaults that set a charge's due date by method, day of month and
 * month, all of them optional.
 */
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IBillingSetting : IBaseObj
  {
	BillingDefaultChargeDueDateMethod? DefaultChargeDueDateMethod { get; set; }
	byte? DefaultChargeDueDateDayOfMonth { get; set; }
	BillingDefaultChargeDueDateMonth? DefaultChargeDueDateMonth { get; set; }
  }
}
