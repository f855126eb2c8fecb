/*
 * Describes one list entry: its id, title, short and long descriptions, sort position, and
 * category name.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface IList : IBaseObj
	{
		int Id { get; set; }


		string Title { get; set; }


		string ShortDescription { get; set; }


		string LongDescription { get; set; }


		int SortOrder { get; set; }


		string CategoryName { get; set; }
	}
}
