/*
 * Describes a contract type with an optional id and category, a name, and a nullable active flag.
 */
namespace quateBex.nBusObjInterfaces.nEnrollmentContract
{

	public interface IContractType : IBaseObj
	{
		int? ContractTypeId { get; set; }

		int? CategoryId { get; set; }

		string Name { get; set; }

		bool? Active { get; set; }
	}
}
