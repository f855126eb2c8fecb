/*
 * Holds the settings of a member directory: its id, name and sort position, a default view, print
 * options, name and year formats, grouping, font, list, grid and map display flags, default
 * results, and whether deceased members are shown.
 */
using clEnum;

namespace quateBex.nBusObjInterfaces.nDirectory
{
	/// <summary>
	/// This interface does not extend IBaseObj.
	/// </summary>
	public interface IDirectory
	{
		int DirectoryID { get; set; }

		string DirectoryName { get; set; }

		int SortOrder { get; set; }

		/// <summary>
		/// DefaultView, NameFormat, YearDisplay, GroupBy and FontSelected are plain ints with no
		/// enum type.
		/// </summary>
		int DefaultView { get; set; }

		bool AllowPrint { get; set; }

		bool CurrentPrint { get; set; }

		bool IndividualPrint { get; set; }

		bool FamilyPrint { get; set; }

		int NameFormat { get; set; }

		bool DisplayMaidenNames { get; set; }

		int YearDisplay { get; set; }

		int GroupBy { get; set; }

		int FontSelected { get; set; }

		int FontSize { get; set; }

		bool DisplayList { get; set; }

		bool DisplayGrid { get; set; }

		bool DisplayMap { get; set; }

		bool DefaultResults { get; set; }

		bool DisplayDeceased { get; set; }

	}
}
