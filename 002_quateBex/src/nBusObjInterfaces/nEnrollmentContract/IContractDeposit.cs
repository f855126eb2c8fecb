/*
 * Describes a contract deposit for one application form and grade, with an optional id and amount
 * and two descriptions.
 */
namespace quateBex.nBusObjInterfaces.nEnrollmentContract
{

	public interface IContractDeposit : IBaseObj
	{
		int? DepositId { get; set; }

		int ApplicationFormId { get; set; }

		decimal? DepositAmount { get; set; }

		int GradeId { get; set; }

		string ShortDescription { get; set; }

		string DisplayDescription { get; set; }

		int GradeLevel { get; set; }
	}

}
