/*
 * Holds the fee schedule data for one contract: the user, application form, school year label, an
 * optional tuition amount, and the tuition fee name.
 */
namespace quateBex.nBusObjInterfaces.nEnrollmentContract
{
	public interface IContractRenderFeeSchedule : IBaseObj
	{

		int ContractId { get; set; }

		int UserId { get; set; }

		int ApplicationFormId { get; set; }

		string SchoolYearLabel { get; set; }

		decimal? Tuition { get; set; }

		string TuitionFeeName { get; set; }
	}
}
