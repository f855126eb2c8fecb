/*
 * Describes one column of a saved list view: its selection, order, width, and an optional sort
 * order.
 */
namespace quateBex.nBusObjInterfaces.nFilterableView
{
    public interface IFilterableViewListColumn : IBaseObj
	{
		int? Id { get; set; }

		/// <summary>
		/// PropertyName is an int here, not a string.
		/// </summary>
		int PropertyName { get; set; }

		bool Selected { get; set; }

		int ColumnOrder { get; set; }

		int Width { get; set; }

		int? SortOrder { get; set; }
	}
}
