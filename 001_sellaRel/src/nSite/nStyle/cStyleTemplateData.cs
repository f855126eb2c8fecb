/*
 * Loads one style template's XML settings for a school and writes them into another school as a
 * new template. The template is a style id plus seven XML strings, and the DALColumn attributes
 * tie each one to a database column. A template can be read in two ways. One is from the internal
 * web service, which copies it field by field. The other is directly from the database provider
 * chosen by the school id. Once a template is loaded, CopyToSchool sends its XML strings to
 * whichever school the caller names, so the source and target schools can differ.
 */
using Microsoft.Win32;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Xml.Serialization;
using quateBex;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;
using System.Web.Services.Protocols;

namespace sellaRel.nSite.nStyle
{
    /// <summary>
    /// The source school is not stored on the instance. It only picks the provider or service call
    /// during loading, so the same object can be copied to any school.
    /// </summary>
    public class cStyleTemplateData
    {
        private int _StyleID;
        private string _StyleSchoolXML;
        private string _StyleSchoolHtmlXml;
        private string _ArgSavedXml;
        private string _StyleCategoryXml;
        private string _StyleCategorySettingsXml;
        private string _StyleClassXml;
        private string _StyleSchoolClassXml;


        [DALColumn("style_id")]
        public int StyleID
        {
            get { return _StyleID; }
            set { _StyleID = value; }
        }

        [DALColumn("app_style_school")]
        public string StyleSchoolXML
        {
            get { return _StyleSchoolXML; }
            set { _StyleSchoolXML = value; }
        }

        [DALColumn("app_style_school_html")]
        public string StyleSchoolHtmlXml
        {
            get { return _StyleSchoolHtmlXml; }
            set { _StyleSchoolHtmlXml = value; }
        }

        [DALColumn("app_arg_saved")]
        public string ArgSavedXml
        {
            get { return _ArgSavedXml; }
            set { _ArgSavedXml = value; }
        }

        [DALColumn("app_style_category")]
        public string StyleCategoryXml
        {
            get { return _StyleCategoryXml; }
            set { _StyleCategoryXml = value; }
        }

        [DALColumn("app_style_category_settings")]
        public string StyleCategorySettingsXml
        {
            get { return _StyleCategorySettingsXml; }
            set { _StyleCategorySettingsXml = value; }
        }

        [DALColumn("app_style_class")]
        public string StyleClassXml
        {
            get { return _StyleClassXml; }
            set { _StyleClassXml = value; }
        }

        [DALColumn("app_style_school_class")]
        public string StyleSchoolClassXml
        {
            get { return _StyleSchoolClassXml; }
            set { _StyleSchoolClassXml = value; }
        }

        /// <summary>
        /// Returns null when the service returns nothing. Otherwise it builds a new local object
        /// and copies all eight values, because the proxy's type is separate from this class even
        /// though the names match.
        /// </summary>
        public static cStyleTemplateData StyleTemplateDataApiGet(int SchoolID, int StyleID)
        {
            cStyleTemplateData pTemplateData = null;
            using (whinternal.Service service = new whinternal.Service())
            {
                whinternal.cStyleTemplateData cstyleTemplateData = service.StyleTemplateDataGet(SchoolID, StyleID);
                if (cstyleTemplateData != null)
                {
                    pTemplateData = new cStyleTemplateData();
                    pTemplateData.StyleID = cstyleTemplateData.StyleID;
                    pTemplateData.StyleSchoolXML = cstyleTemplateData.StyleSchoolXML;
                    pTemplateData.StyleSchoolHtmlXml = cstyleTemplateData.StyleSchoolHtmlXml;
                    pTemplateData.ArgSavedXml = cstyleTemplateData.ArgSavedXml;
                    pTemplateData.StyleCategoryXml = cstyleTemplateData.StyleCategoryXml;
                    pTemplateData.StyleCategorySettingsXml = cstyleTemplateData.StyleCategorySettingsXml;
                    pTemplateData.StyleClassXml = cstyleTemplateData.StyleClassXml;
                    pTemplateData.StyleSchoolClassXml = cstyleTemplateData.StyleSchoolClassXml;
                }
            }
            return pTemplateData;
        }

        /// <summary>
        /// SchoolID picks which database provider is queried, and StyleID picks the row.
        /// cCBO.FillType maps the columns to properties through the DALColumn names above.
        /// </summary>
        public static cStyleTemplateData StyleTemplateDataGet(int SchoolID, int StyleID)
        {
            cStyleTemplateData ptemplatedata = cCBO.FillType<cStyleTemplateData>(((IDbDataProviderForStyle)DbProviderFactory.GetDbProvider(SchoolID)).StyleTemplateDataGet(StyleID));
            return ptemplatedata;
        }

        /// <summary>
        /// Only the seven XML strings and the description are sent, and StyleID is not. The new
        /// template's identity comes from the provider, and the method returns the provider's int
        /// result unchanged.
        /// </summary>
        public int CopyToSchool(int SchoolID, string ShortDescription)
        {
            return ((IDbDataProviderForStyle)DbProviderFactory.GetDbProvider(SchoolID)).StyleTemplateDataCopy(ShortDescription, StyleSchoolXML, StyleSchoolHtmlXml, ArgSavedXml, StyleCategoryXml, StyleCategorySettingsXml, StyleClassXml, StyleSchoolClassXml);
        }
    }
}
