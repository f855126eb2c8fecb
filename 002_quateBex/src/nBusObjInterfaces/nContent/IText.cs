/*
 * Describes one text block: its album id, description, long text, context label and value, and
 * sort position.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface IText : IBaseObj
	{
		int AlbumID { get; set; }


		string Description { get; set; }


		string LongText { get; set; }


		int ContextLabelID { get; set; }


		int ContextValue { get; set; }


		int SortOrder { get; set; }
	}
}
