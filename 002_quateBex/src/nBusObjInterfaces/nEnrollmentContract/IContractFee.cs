/*
 * Describes a contract fee for one application form: an optional id and amount, a fee type, a
 * name, a sort position, and its grades as XML.
 */
namespace quateBex.nBusObjInterfaces.nEnrollmentContract
{
	public interface IContractFee : IBaseObj
	{
		int? FeeId { get; set; }

		int ApplicationFormId { get; set; }

		int FeeTypeId { get; set; }

		string Name { get; set; }

		decimal? Amount { get; set; }

		int SortOrder { get; set; }

		string GradesXML { get; set; }
	}
}
