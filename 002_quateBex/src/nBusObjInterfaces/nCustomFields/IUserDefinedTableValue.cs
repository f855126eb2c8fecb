/*
 * Describes one value in a custom table: its table and value ids, a name and abbreviation, and
 * in-use, active and base flags.
 */
namespace quateBex.nBusObjInterfaces.nCustomFields
{

	public interface IUserDefinedTableValue : IBaseObj
	{
		int TableId { get; set; }


		int TableValueId { get; set; }


		string ValueName { get; set; }


		string ValueAbbreviation { get; set; }


		bool InUse { get; set; }


		bool Active { get; set; }


		bool BaseValue { get; set; }
	}
}
