/*
 * Describes a saved list view: an optional id, a name, an active flag, and a list type, with its
 * filters and columns exposed as read-only XML.
 */
using clEnum;

namespace quateBex.nBusObjInterfaces.nFilterableView
{
    public interface IFilterableViewList : IBaseObj
	{
		int? Id { get; set; }

		string Name { get; set; }

		bool Active { get; set; }

		cEnum.FilterableViewListType ListType { get; set; }

		/// <summary>
		/// FiltersXml and ColumnsXml have only getters, so callers cannot set them through this
		/// interface.
		/// </summary>
		string FiltersXml { get; }

		string ColumnsXml { get; }
	}
}
