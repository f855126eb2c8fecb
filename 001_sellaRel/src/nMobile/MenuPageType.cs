/*
 * Describes a mobile page type (master page, HTML page or URL) and loads the school's list of page
 * types from the database provider. PageTypeLabelGet is the single source of display labels and is
 * used both here and by the menu item's PageTypeLabel.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;


using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using clEnum;
using System.ServiceModel.Activation;
using System.Web.Hosting;






//custom
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nMobile;
using quateBex.nBusObjInterfaces;
using clEnum.cEnum;

using x = sellaRel;

namespace sellaRel.nMobile
{
    [DataContract]
    public class MenuPageType : BaseObj
    {
        [DataMember]
        [DALColumn("page_type_id")]
        public int PageTypeId {get; set;}

        [DataMember]
        [DALColumn("page_type_description")]
        public string PageTypeDescription { get; set; }

        [DataMember]
        public PageTypeEnum PageType
        {
            get { return (PageTypeEnum)PageTypeId;}
        }

        [DataMember]
        public string PageTypeLabel
        {
            get { return PageTypeLabelGet(PageType); }
        }


        /// <summary>
        /// Maps each enum member to its display text. Any other value, such as a cast from an
        /// out-of-range id, falls to the default case and returns an empty string.
        /// </summary>
        public static string PageTypeLabelGet(PageTypeEnum typeid)
        {

            switch (typeid) 
            {

                case PageTypeEnum.MasterPage:
                    return "Master Page";
                case PageTypeEnum.HTMLPage:
                    return "HTML Page";
                case PageTypeEnum.URLPage:
                    return "URL";
                default:
                    return string.Empty;
            }


        }


        public MenuPageType()
        {
    
        }

        /// <summary>
        /// PageTypeId must be assigned before PageTypeDescription, because the label is computed
        /// from it; new MenuPageType(2) gets the description "URL".
        /// </summary>
        public MenuPageType(int id)
        {
            PageTypeId = id;
            PageTypeDescription = PageTypeLabel;
        }

        public MenuPageType(int id, string label)
        {
            PageTypeId = id;
            PageTypeDescription = label;
        }


        /// <summary>
        /// Passing cNull.NullInteger returns every page type, with a "--Select--" placeholder in
        /// front when the list is not empty. Any other id returns only the matching types, so id 1
        /// yields the HTML page row, or an empty list if nothing matches.
        /// </summary>
        public static List<MenuPageType> PageTypeGet(int SchoolId, int id)
        {
            List<MenuPageType> menuPageType = FillList<MenuPageType>(DbProviderFactory.GetDbProvider(SchoolId).MobilePageTypeGet());

            if (id == cNull.NullInteger)
            {

                if (menuPageType.Count > 0)
                {
                    menuPageType.Insert(0, new MenuPageType(cNull.NullInteger, "--Select--"));
                }

                return menuPageType;
            }
            else
            {
                List<MenuPageType> returnPageType = new List<MenuPageType>();

                foreach(MenuPageType item in menuPageType)
                {
                    if (item.PageTypeId == id)
                    {
                        returnPageType.Add(item);
                    }              
                }

                return returnPageType;
            }
        }



        public enum PageTypeEnum
        {
            MasterPage,
            HTMLPage,
            URLPage
        }


    }
}
