/*
 * Describes one theme record and lists the themes that a school's provider returns.
 */
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nPushpage
{
    /// <summary>
    /// Each property is paired with the column named in its DALColumn attribute; PageTemplate holds
    /// the layout_id column as an enum.
    /// </summary>
    public class cTheme : BaseObj
    {
        private int _ThemeID;
        private string _Title;
        private cEnum.PageTemplateEnum _PageTemplate;
        private int _StyleID;

        [DALColumn("theme_id")]
        public int ThemeID
        {
            get { return _ThemeID; }
            set { _ThemeID = value; }
        }
        [DALColumn("theme_name")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        [DALColumn("theme_style_id")]
        public int StyleID
        {
            get { return _StyleID; }
            set { _StyleID = value; }
        }

        [DALColumn("layout_id")]
        public cEnum.PageTemplateEnum PageTemplate
        {
            get { return _PageTemplate; }
            set { _PageTemplate = value; }
        }

        /// <summary>
        /// Fetches every theme through the school's provider and fills a list; the school is the
        /// only selection made.
        /// </summary>
        public static List<cTheme> ThemesGet(int SchoolID)
        {
            return cCBO.FillList<cTheme>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageThemesGet());
        }
    }
}
