/*
 * Describes a theme, which is a named pairing of a page layout with a style, and lists a school's
 * themes from its provider. Each property is bound to a DAL column, so rows fill it by column
 * name.
 */
using System.Collections.Generic;
using quateBex.nDalInterfaces;

namespace sellaRel.nPushpage
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class cTheme : BaseObj
    {
        #region Variables

        private int _ThemeID;
        private string _Title;
        private cEnum.PageTemplateEnum _PageTemplate;
        private int _StyleID;

        #endregion

        #region Properties

        [global::quateBex.DALColumn("theme_id")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ThemeID
        {
            get
            {
                return _ThemeID;
            }
            set
            {
                _ThemeID = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [global::quateBex.DALColumn("theme_name")]
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [global::quateBex.DALColumn("theme_style_id")]
        public int StyleID
        {
            get
            {
                return _StyleID;
            }
            set
            {
                _StyleID = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [global::quateBex.DALColumn("layout_id")]
        public cEnum.PageTemplateEnum PageTemplate
        {
            get
            {
                return _PageTemplate;
            }
            set
            {
                _PageTemplate = value;
            }
        }
        #endregion


        /// <summary>
        /// Returns every theme the school's provider returns, in the provider's order and without
        /// filtering.
        /// </summary>
        public static List<cTheme> ThemesGet(int SchoolID)
        {
            return cCBO.FillList<cTheme>(DbProviderFactory.GetDbProvider(SchoolID).PushpageThemesGet());
        }
    }
}
