/*
 * Contract linking a school year to an optional financial payment person.
 */
namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IBillingYearSetting : IBaseObj
  {
	int SchoolYearId { get; set; }
	int? FinancialPaymentPersonId { get; set; }
  }

}
