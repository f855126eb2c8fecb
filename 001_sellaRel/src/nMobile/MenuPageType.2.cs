/*
 * Describes a mobile menu page type and supplies the id-to-label mapping that MenuItem also uses.
 * PageTypeGet loads every page type for a school and then either puts a --Select-- entry in front
 * or filters the list to one id.
 */
using System.Collections.Generic;

using quateBex;

namespace sellaRel.nMobile
{
    public class MenuPageType : BaseObj
    {
        #region "Properties"

        [DALColumn("page_type_id")]
        public int PageTypeId { get; set; }

        [DALColumn("page_type_description")]
        public string PageTypeDescription { get; set; }

        //Helpful enum for page type
        public PageTypeEnum PageType { get { return (MenuPageType.PageTypeEnum)PageTypeId; } }

        //Helpful converter of id to label
        public string PageTypeLabel { get { return PageTypeLabelGet(this.PageType); } }

        /// <summary>
        /// Only the three enum values have labels, and any other value, such as a cast from -1,
        /// returns string.Empty.
        /// </summary>
        public static string PageTypeLabelGet(MenuPageType.PageTypeEnum typeid)
        {
            switch (typeid)
            {
                case global::sellaRel.nMobile.MenuPageType.PageTypeEnum.MasterPage: return "Master Page";
                case global::sellaRel.nMobile.MenuPageType.PageTypeEnum.HTMLPage: return "HTML Page";
                case global::sellaRel.nMobile.MenuPageType.PageTypeEnum.URLPage: return "URL";
            }
            return string.Empty;
        }
        #endregion

        #region "Constructors"

        public MenuPageType() { }

        public MenuPageType(int id)
        {
            // PageTypeId must be assigned first because PageTypeLabel reads it. For example, new
            // MenuPageType(2) gets the description "URL".
            this.PageTypeId = id; this.PageTypeDescription = this.PageTypeLabel;
        }

        public MenuPageType(int id, string label)
        {
            this.PageTypeId = id;
            this.PageTypeDescription = label;
        }

        #endregion

        public static List<MenuPageType> PageTypeGet(int SchoolId, int id)
        {
            List<MenuPageType> pt = cCBO.FillList<MenuPageType>(((quateBex.nDalInterfaces.IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(SchoolId)).MobilePageTypeGet());

            // With cNull.NullInteger, the full list is returned and, when it is non-empty, starts
            // with a --Select-- entry carrying that same id. Any other id returns only the rows
            // whose PageTypeId matches, which may be none or more than one.
            if (id == cNull.NullInteger)//add --select--
            {
                if (pt.Count > 0)
                {
                    pt.Insert(0, new MenuPageType(cNull.NullInteger, "--Select--"));
                }
                return pt;
            }
            else
            {
                List<MenuPageType> filteredPt = new List<MenuPageType>();
                foreach (MenuPageType mp in pt)
                {
                    if (mp.PageTypeId == id) { filteredPt.Add(mp); }
                }
                return filteredPt;
            }
        }

        public enum PageTypeEnum
        {
            MasterPage = 0,
            HTMLPage = 1,
            URLPage = 2
        }
    }
}
