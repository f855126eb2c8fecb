/*
 * Holds one style template as a style id plus seven XML strings, and moves it between a web
 * service, a per-school database provider and a copy operation. StyleTemplateDataApiGet builds an
 * instance from the web service's own template type, and StyleTemplateDataGet fills one from the
 * provider that DbProviderFactory picks for the school. CopyToSchool sends an instance's XML
 * strings back through a provider for a target school. The instance holds no other state and no
 * call order is required.
 */
using System.Data.SqlClient;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nSite.nStyle
{
    public class cStyleTemplateData
    {
        /// <summary>
        /// StyleID is the only non-XML value, and CopyToSchool does not send it.
        /// </summary>
        private int _StyleID;
        [DALColumn("style_id")]
        public int StyleID
        {
            get { return _StyleID; }
            set { _StyleID = value; }
        }

        /// <summary>
        /// Each XML property is kept as a raw string with a DALColumn name attribute, and nothing
        /// in this class parses or checks the XML.
        /// </summary>
        private string _StyleSchoolXML;
        [DALColumn("app_style_school")]
        public string StyleSchoolXML
        {
            get { return _StyleSchoolXML; }
            set { _StyleSchoolXML = value; }
        }

        private string _StyleSchoolHtmlXml;
        [DALColumn("app_style_school_html")]
        public string StyleSchoolHtmlXml
        {
            get { return _StyleSchoolHtmlXml; }
            set { _StyleSchoolHtmlXml = value; }
        }

        private string _ArgSavedXml;
        [DALColumn("app_arg_saved")]
        public string ArgSavedXml
        {
            get { return _ArgSavedXml; }
            set { _ArgSavedXml = value; }
        }

        private string _StyleCategoryXml;
        [DALColumn("app_style_category")]
        public string StyleCategoryXml
        {
            get { return _StyleCategoryXml; }
            set { _StyleCategoryXml = value; }
        }

        private string _StyleCategorySettingsXml;
        [DALColumn("app_style_category_settings")]
        public string StyleCategorySettingsXml
        {
            get { return _StyleCategorySettingsXml; }
            set { _StyleCategorySettingsXml = value; }
        }

        private string _StyleClassXml;
        [DALColumn("app_style_class")]
        public string StyleClassXml
        {
            get { return _StyleClassXml; }
            set { _StyleClassXml = value; }
        }

        private string _StyleSchoolClassXml;
        [DALColumn("app_style_school_class")]
        public string StyleSchoolClassXml
        {
            get { return _StyleSchoolClassXml; }
            set { _StyleSchoolClassXml = value; }
        }

        /// <summary>
        /// Gets data for StyleTemplateData using a Web API call
        /// </summary>
        /// <param name="SchoolID">the schoolid</param>
        /// <param name="StyleID">the styleid</param>
        /// <returns>a style template for a school or the base template if no school is provided</returns>
        public static cStyleTemplateData StyleTemplateDataApiGet(int SchoolID, int StyleID)
        {
            // Stays null when the service returns null, so callers must check the result before
            // using it.
            cStyleTemplateData returnData = null;

            whinternal.Service svc = new whinternal.Service();
            whinternal.cStyleTemplateData data = svc.StyleTemplateDataGet(SchoolID, StyleID);

            if (data != null)
            {
                // All eight values are copied by hand from the service type, so a property added
                // to this class must also be copied here.
                returnData = new cStyleTemplateData();
                returnData.StyleID = data.StyleID;
                returnData.StyleSchoolXML = data.StyleSchoolXML;
                returnData.StyleSchoolHtmlXml = data.StyleSchoolHtmlXml;
                returnData.ArgSavedXml = data.ArgSavedXml;
                returnData.StyleCategoryXml = data.StyleCategoryXml;
                returnData.StyleCategorySettingsXml = data.StyleCategorySettingsXml;
                returnData.StyleClassXml = data.StyleClassXml;
                returnData.StyleSchoolClassXml = data.StyleSchoolClassXml;
            }

            return returnData;
        }

        public static cStyleTemplateData StyleTemplateDataGet(int SchoolID, int StyleID)
        {
            // SchoolID only selects the provider, and the cast throws InvalidCastException if that
            // provider does not implement IDbDataProviderForStyle.
            return cCBO.FillType<cStyleTemplateData>(((IDbDataProviderForStyle)DbProviderFactory.GetDbProvider(SchoolID)).StyleTemplateDataGet(StyleID));
        }

        public int CopyToSchool(int SchoolID, string ShortDescription)
        {
            // All seven XML arguments are strings, so swapping two still compiles; their order
            // must match StyleTemplateDataCopy's parameters, and its int result is returned
            // unchanged.
            return ((IDbDataProviderForStyle)DbProviderFactory.GetDbProvider(SchoolID)).StyleTemplateDataCopy(ShortDescription, StyleSchoolXML, StyleSchoolHtmlXml, ArgSavedXml, StyleCategoryXml, StyleCategorySettingsXml, StyleClassXml, StyleSchoolClassXml);
        }
    }
}
