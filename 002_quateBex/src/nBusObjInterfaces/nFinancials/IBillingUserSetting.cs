/*
 * Contract for per-user billing flags on tuition insurance and late fees.
 */
namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IBillingUserSetting : IBaseObj
  {
	int UserId { get; set; }
	bool TuitionIns { get; set; }
	bool LateFeeInd { get; set; }
  }

}
