/*
 * Reads the stylesheet list and one stylesheet's template data, and copies template data supplied
 * as strings, returning an int.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
	/// <summary>
	/// Style data calls
	/// </summary>
	public interface IDbDataProviderForStyle
	{
		IDataReader StyleSheetsGet();

		/// <summary>
		/// Retrieves a collection of style categories and associated attrubutes for a specific stylesheet.
		/// </summary>
		/// <param name="StyleID">Stylesheet to get</param>
		/// <returns>IDataReader of the categories</returns>
		IDataReader StyleTemplateDataGet(int StyleID);

		/// <summary>
		/// All eight values arrive as strings in one call, so the caller must supply school,
		/// category and class data together.
		/// </summary>
		int StyleTemplateDataCopy(string ShortDescription, string StyleSchoolXml,
			string StyleSchoolHtmlXml, string ArgSavedXml, string StyleCategoryXml,
			string StyleCategorySettingsXml, string StyleClassXml, string StyleSchoolClassXml);
	}
}
