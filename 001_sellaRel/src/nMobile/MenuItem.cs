/*
 * Represents one mobile-site menu entry and wraps the school database provider calls that list,
 * look up, save and delete such entries. Static methods pick the provider from a given school id
 * and turn its results into MenuItem lists. Instance save and delete pick the provider from the
 * object's own school_id. Read-only properties turn PageTypeId into a page type and a label.
 * SortMenu orders raw menu rows by sort order and then by label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;


using System.Collections;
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
    public class MenuItem : BaseObj, iMenuItem
    {
        [DALColumn("task_id")]
        [DataMember]
        public int TaskId { get; set; }

        [DataMember]
        [DALColumn("parent_task_id")]
        public int ParentTaskId { get; set; }

        [DataMember]
        [DALColumn("controller")]
        public string Controller { get; set; }

        [DataMember]
        [DALColumn("action")]
        public string Action { get; set; }

        [DALColumn("menu_label")]
        [DataMember]
        public string MenuLabel { get; set; }

        [DALColumn("page_type_id")]
        [DataMember]
        public int PageTypeId { get; set; }

        /// <summary>
        /// Casts PageTypeId onto MenuPageType's enum, not the nested PageTypeEnum declared below,
        /// so labels come from MenuPageType.PageTypeLabelGet; ids 0, 1 and 2 map to master, HTML
        /// and URL pages.
        /// </summary>
        [DataMember]
        public MenuPageType.PageTypeEnum PageType
        {
            get { return (MenuPageType.PageTypeEnum)PageTypeId; }
            private set { }
        }

        /// <summary>
        /// Any id outside 0 to 2, such as the -1 on a not-found item, gives an empty label.
        /// </summary>
        [DataMember]
        public string PageTypeLabel
        {
            get { 
                
                return MenuPageType.PageTypeLabelGet(PageType); 
            }
            private set { }
        }

        [DataMember]
        [DALColumn("mobile_sort_order")]
        public int SortOrder { get; set; }
      
        [DALColumn("icon_filename")]
        [DataMember]
        public string IconFilename { get; set; }

        [DALColumn("security_roles")]
        [DataMember]
        public string SecurityRoles { get; set; }

        /// <summary>
        /// Caps the shown text at 30 characters: a 40-character role list becomes its first 27
        /// characters plus "...", while one of exactly 30 characters is returned unchanged.
        /// </summary>
        [DataMember]
        public string SecurityRolesDisplay
        {
            get
            {
                if (SecurityRoles != null && SecurityRoles.Length > 30)
                {
                    StringBuilder sb = new StringBuilder(SecurityRoles.Substring(0,27)).Append("...");
                    return sb.ToString();
                }
                return SecurityRoles;
                
            }
            private set { }
        }

        [DataMember]
        [DALColumn("task_name")]
        public string TaskName { get; set; }

        [DataMember]
        [DALColumn("mvc_task_id")]
        public int MvcTaskId { get; set; }

        [DataMember]
        [DALColumn("role_id")]
        public int RoleId { get; set; }


        [DataMember]
        [DALColumn("role_description")]
        public string RoleDescription { get; set; }

        [DataMember]
        [DALColumn("is_public")]
        public bool IsPublic { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string ShortDescription { get; set; }

        [DataMember]
        [DALColumn("url")]
        public string UrlDescription { get; set; }

        [DataMember]
        [DALColumn("new_window")]
        public bool UrlNewWindow { get; set; }

        [DataMember]
        [DALColumn("html_description")]
        public string HtmlDescription { get; set; }

        [DataMember]
        public MenuItemTypes MenuItemType { get; set; }

     
        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// PageTypeId starts as cNull.NullInteger rather than 0, because 0 would read as a master
        /// page.
        /// </summary>
        public MenuItem()
        {
            PageTypeId = cNull.NullInteger;

        }

        /// <summary>
        /// Chains to the full constructor with an empty controller, an empty action and a
        /// cNull.NullInteger page type.
        /// </summary>
        public MenuItem(MenuItemTypes menuItemType, string title)
            :this(menuItemType,title,string.Empty,string.Empty, cNull.NullInteger)
        {
         
        }

        public MenuItem(MenuItemTypes menuItemType, string title, string controller, string action, int pageTypeId)
        {
            MenuItemType = menuItemType;
            Title = title;
            Controller = controller;
            Action = action;
            PageTypeId = pageTypeId;
        }


        /// <summary>
        /// Returns the provider's menu unconverted, as a DataSet.
        /// </summary>
        public static DataSet MobileMenuGet(int SchoolId)
        {

            return DbProviderFactory.GetDbProvider(SchoolId).MobileMenuGet();

        }

        /// <summary>
        /// Loads the school's whole menu and scans it in order, returning the first item whose
        /// MvcTaskId matches. When none match it returns a new item with PageTypeId -1 instead of
        /// null, so callers always get an object; that item's PageTypeLabel is empty.
        /// </summary>
        public static MenuItem MobileMenuItemGet(int SchoolId, int MVCId)
        {
            List<MenuItem> menu = FillList<MenuItem>(DbProviderFactory.GetDbProvider(SchoolId).MobileMenuGet().CreateDataReader());

            foreach (MenuItem item in menu)
            {
                if (item.MvcTaskId == MVCId)
                {
                    return item;
                }
            }

            return new MenuItem{PageTypeId=-1};

           
        }

        

        /// <summary>
        /// Prepends a "--Select--" entry with TaskId 0 only when the provider returned rows, so an
        /// empty result stays empty and real pages start at index 1 whenever any exist.
        /// </summary>
        public static List<MenuItem> MenuMasterPageGet(int SchoolId)
        {
            List<MenuItem> menuItems = FillList<MenuItem>(DbProviderFactory.GetDbProvider(SchoolId).MobileMenuMasterPageGet());

            if (menuItems.Count > 0)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.TaskId = 0;
                menuItem.ShortDescription = "--Select--";
                menuItems.Insert(0, menuItem);
            }

            return menuItems;
        }


        public static List<MenuItem> MenuMasterPageRolesGet(int SchoolId, int TaskId)
        {
            return FillList<MenuItem>(DbProviderFactory.GetDbProvider(SchoolId).MobileMenuMasterPageRolesGet(TaskId));
        }

        /// <summary>
        /// Save and delete both choose the provider from this object's school_id, so it must be set
        /// first.
        /// </summary>
        public DataSet MenuItemSave()
        {
            return DbProviderFactory.GetDbProvider(school_id.Value).MobileMenuItemSave(this);
        }

        public string MenuItemDelete()
        {
            return  DbProviderFactory.GetDbProvider(school_id.Value).MobileMenuItemDelete(this);
            
            
        }

        /// <summary>
        /// Orders menu DataRows by mobile_sort_order ascending and breaks ties by menu_label with
        /// string.CompareTo. For example, rows 2/"News" and 2/"Events" come out with Events first.
        /// Both column values pass through cNull checks before they are compared.
        /// </summary>
        public class SortMenu : IComparer<DataRow>
        {
            public int Compare(DataRow x, DataRow y)
            {

                int ix = cNull.CheckNullInteger(x["mobile_sort_order"]);
                int iy = cNull.CheckNullInteger(y["mobile_sort_order"]);

                int result = ix.CompareTo(iy);

            

                if (result == 0)
                {

                    string sx = cNull.CheckNull(x["menu_label"]);
                    string sy = cNull.CheckNull(y["menu_label"]);

                    result = sx.CompareTo(sy);

                }

                return result;
                
            }

           

        }

        public static List<MenuItem> MenuHtmlPages(int SchoolId)
        {
            List<MenuItem> menuItems = FillList<MenuItem>(DbProviderFactory.GetDbProvider(SchoolId).MobileMenuHtmlPages());

            
    

            return  menuItems;
        }

        /// <summary>
        /// MenuItemType has no column mapping, so only the constructors or callers set it.
        /// </summary>
        public enum MenuItemTypes
        {
            MasterPage,
            CustomPage
        }

        public enum PageTypeEnum
        {
            MasterPage,
            HTMLPage,
            URLPage
        }
    }
}
