/*
 * Lists style sheets, reads one template's data by StyleID, and copies template data given as a
 * short description and seven XML strings, returning an int.
 */
using System.Data;
using System.Data.SqlClient;
using clEnum;
using System.Web;


namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForStyle Interface
    /// 
    /// Programmer Notes : Data Access Layer - Interface to be used with the Provider Layer to wrap functionality of the BPProvider which uses the
    /// Enterprise Library 
    /// </summary>
    public interface IDbDataProviderForStyle
    {
        IDataReader StyleSheetsGet();
        IDataReader StyleTemplateDataGet(int StyleID);
        /// <summary>
        /// Each part of the style data goes as its own XML string, so one call carries all of them.
        /// </summary>
        int StyleTemplateDataCopy(string ShortDescription, string StyleSchoolXml, string StyleSchoolHtmlXml, string ArgSavedXml, string StyleCategoryXml, string StyleCategorySettingsXml, string StyleClassXml, string StyleSchoolClassXml);
    }
}
