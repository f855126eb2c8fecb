/*
 * Describes one custom field a school defines: its id and name, the table it belongs to, its data
 * type, its location, and active, unique, required and in-use flags.
 */
namespace quateBex.nBusObjInterfaces.nCustomFields
{
	public interface IUserDefinedField : IBaseObj
	{
		int SchoolId { get; set; }

		int FieldId { get; set; }

		string FieldName { get; set; }

		int TableId { get; set; }

		string TableName { get; set; }

		int DataTypeId { get; set; }

		string DataType { get; set; }

		int LocationIndexId { get; set; }

		string Location { get; set; }

		bool Active { get; set; }

		/// <summary>
		/// Unique and Required are stored as flags only, and the interface does not enforce either
		/// one.
		/// </summary>
		bool Unique { get; set; }

		bool Required { get; set; }

		bool InUse { get; set; }
	}
}
