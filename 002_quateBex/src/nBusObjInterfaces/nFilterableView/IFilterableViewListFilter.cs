/*
 * Describes one filter of a saved list view: the field it targets, a selected flag and option, and
 * value pairs of integers, dates and text, plus a list of selected values.
 */
using System;

namespace quateBex.nBusObjInterfaces.nFilterableView
{
    public interface IFilterableViewListFilter : IBaseObj
	{
		int? Id { get; set; }

		int UserDefinedId { get; set; }

		bool Selected { get; set; }

		int? SelectedOption { get; set; }

		/// <summary>
		/// Each pair gives two slots per type, and any slot can be null or unused.
		/// </summary>
		int? IntegerValue1 { get; set; }

		int? IntegerValue2 { get; set; }

		DateTime? DateValue1 { get; set; }

		DateTime? DateValue2 { get; set; }

		string TextValue1 { get; set; }

		string TextValue2 { get; set; }

		string SelectedValuesList { get; set; }
	}
}
