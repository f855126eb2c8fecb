/*
 * Describes a custom value table: its id and name, an abbreviations flag, its values as one XML
 * string, and a base-table flag.
 */
namespace quateBex.nBusObjInterfaces.nCustomFields
{
    public interface IUserDefinedTable : IBaseObj
    {

		int TableId { get; set; }


		string TableName { get; set; }


		bool UseAbbreviations { get; set; }


		string ValuesXml { get; set; }


		bool BaseTable { get; set; }
	}
}
