/*
 * Represents a mobile menu entry together with static calls that read, save and delete a school's
 * menu data through IDbDataProviderForMobile. cCBO.FillList turns rows into objects by matching
 * DALColumn names, while MenuItemType and Title are set only by the constructors. PageTypeId
 * drives the derived PageType and PageTypeLabel, which rely on MenuPageType for the id-to-label
 * mapping. SortMenu orders raw DataRows by sort order and then by label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using quateBex;
using clEnum;
using quateBex.nBusObjInterfaces.nMobile;


namespace sellaRel.nMobile
{
    /// <summary>
    /// menu settings
    /// </summary>
    public class MenuItem : BaseObj, iMenuItem
    {
        #region "Constructors"
        /// <summary>
        /// Sets PageTypeId to cNull.NullInteger rather than leaving it at 0, which PageType would
        /// read as MasterPage.
        /// </summary>
        public MenuItem() { PageTypeId = cNull.NullInteger; }
        /// <summary>
        /// Chains to the five-argument constructor with an empty controller and action and
        /// cNull.NullInteger as the page type.
        /// </summary>
        public MenuItem(MenuItemTypes menuItemType, string title)
            : this(menuItemType, title, string.Empty, string.Empty, cNull.NullInteger) { }
        public MenuItem(MenuItemTypes menuItemType, string title, string controller, string action, int pageTypeId)
        { MenuItemType = menuItemType; Title = title; Controller = controller; Action = action; PageTypeId = pageTypeId; }
        #endregion

        #region "Properties"

        [DALColumn("task_id")]
        public int TaskId { get; set; }

        [DALColumn("parent_task_id")]
        public int ParentTaskId { get; set; }

        [DALColumn("controller")]
        public string Controller { get; set; }

        [DALColumn("action")]
        public string Action { get; set; }

        [DALColumn("menu_label")]
        public string MenuLabel { get; set; }

        /// <summary>
        /// PageType casts this value to MenuPageType.PageTypeEnum, and PageTypeLabel maps it
        /// through MenuPageType.PageTypeLabelGet. Ids other than 0, 1 and 2 give an empty label, as
        /// does the -1 returned by MobileMenuItemGet when no item matches.
        /// </summary>
        [DALColumn("page_type_id")]
        public int PageTypeId { get; set; }
        
        //enum for page type
        public MenuPageType.PageTypeEnum PageType { get { return (MenuPageType.PageTypeEnum)PageTypeId; } }

        //converts id to label
        public string PageTypeLabel { get { return MenuPageType.PageTypeLabelGet(this.PageType); } }

        [DALColumn("mobile_sort_order")]
        public int SortOrder { get; set; }

        [DALColumn("icon_filename")]
        public string IconFilename { get; set; }

        [DALColumn("security_roles")]
        public string SecurityRoles { get; set; }

        public string SecurityRolesDisplay
        {
            get
            {
                // A string longer than 30 characters is cut to 27 and given three dots, so the
                // result is at most 30 long; a 45-character role list shows its first 27
                // characters plus "...". A null value, or one of 30 characters or fewer, is
                // returned as is.
                if (SecurityRoles != null && SecurityRoles.Length > 30)
                {
                    StringBuilder sb = new StringBuilder(this.SecurityRoles.Substring(0, 27)).Append("...");
                    return sb.ToString();
                }
                else
                {
                    return this.SecurityRoles;
                }
            }
        }

        [DALColumn("task_name")]
        public string TaskName { get; set; }

        [DALColumn("mvc_task_id")]
        public int MvcTaskId { get; set; }

        [DALColumn("role_id")]
        public int RoleId { get; set; }

        [DALColumn("role_description")]
        public string RoleDescription { get; set; }


        [DALColumn("is_public")]
        public bool IsPublic { get; set; }

        [DALColumn("short_description")]
        public string ShortDescription { get; set; }

        [DALColumn("url")]
        public string UrlDescription { get; set; }

        [DALColumn("new_window")]
        public bool UrlNewWindow { get; set; }

        [DALColumn("html_description")]
        public string HtmlDescription { get; set; }

        public MenuItemTypes MenuItemType { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// This value is set only through the constructors and is not read from any column.
        /// </summary>
        public enum MenuItemTypes
        {
            MasterPage = 0,
            CustomPage = 1
        }
        /// <summary>
        /// This enum has the same values as MenuPageType.PageTypeEnum, but PageType above returns
        /// the MenuPageType enum, not this nested one.
        /// </summary>
        public enum PageTypeEnum
        {
            MasterPage = 0,
            HTMLPage = 1,
            URLPage = 2
        }
 
        #endregion

        #region "Methods"

        /// <summary>
        /// Compares mobile_sort_order first and falls back to menu_label only on a tie, reading
        /// both cells through cNull helpers. The label comparison uses string.CompareTo, which is
        /// culture-sensitive. For example, rows (2,"B"), (1,"Z") and (2,"A") sort as (1,"Z"),
        /// (2,"A"), (2,"B").
        /// </summary>
        public class SortMenu : IComparer<DataRow>
        {
            public int Compare(DataRow x, DataRow y)
            {
                int xOrder = quateBex.cNull.CheckNullInteger(x["mobile_sort_order"]);
                int yOrder = quateBex.cNull.CheckNullInteger(y["mobile_sort_order"]);

                int result = xOrder.CompareTo(yOrder);
                if (result == 0)
                {
                    string xLabel = quateBex.cNull.CheckNull(x["menu_label"]);
                    string yLabel = quateBex.cNull.CheckNull(y["menu_label"]);
                    result = xLabel.CompareTo(yLabel);
                }
                return result;
            }
        }

        public static DataSet MobileMenuGet(int SchoolId)
        {
            quateBex.nDalInterfaces.IDbDataProviderForMobile dp = DbProviderFactory.GetDbProvider(SchoolId) as quateBex.nDalInterfaces.IDbDataProviderForMobile;
            return dp.MobileMenuGet();
        }

        /// <summary>
        /// Retrieves the specified MobileMenu entry.
        /// </summary>
        /// <param name="SchoolId">The school database identifier.</param>
        /// <param name="MVCId">The MVC identifier.</param>
        /// <returns>a MenuItem object.</returns>
        public static MenuItem MobileMenuItemGet(int SchoolId, int MVCId)
        {
            // Loads the whole mobile menu DataSet, reads it through CreateDataReader and scans the
            // items in order for the first one whose MvcTaskId equals MVCId.
            List<MenuItem> mi = cCBO.FillList<MenuItem>(((quateBex.nDalInterfaces.IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(SchoolId)).MobileMenuGet().CreateDataReader());
            foreach (MenuItem mItem in mi)
            {
                if (mItem.MvcTaskId == MVCId)
                { return mItem; }
            }
            // When nothing matches, the method returns a placeholder item with PageTypeId -1
            // instead of null, so callers must test for that value.
            return new MenuItem() { PageTypeId = -1 };
        }

        public static List<MenuItem> MenuMasterPageGet(int SchoolId)
        {
            List<MenuItem> mp = cCBO.FillList<MenuItem>(((quateBex.nDalInterfaces.IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(SchoolId)).MobileMenuMasterPageGet());
            // The --Select-- entry with TaskId 0 is inserted at index 0 only when the provider
            // returned rows, so an empty result stays empty.
            if (mp.Count > 0)
            {
                MenuItem m = new MenuItem();
                m.TaskId = 0; m.ShortDescription = "--Select--";
                mp.Insert(0, m);
            }
            return mp;
        }
        public static List<MenuItem> MenuMasterPageRolesGet(int SchoolId, int TaskId)
        {
            return cCBO.FillList<MenuItem>(((quateBex.nDalInterfaces.IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(SchoolId)).MobileMenuMasterPageRolesGet(TaskId));
        }

        public DataSet MenuItemSave()
        {
            // Reads the inherited school_id with .Value, so it must be set first, and hands the
            // whole item to the provider. MenuItemDelete below works the same way but returns the
            // provider's string.
            return ((quateBex.nDalInterfaces.IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(school_id.Value)).MobileMenuItemSave(this);
        }

        public string MenuItemDelete()
        {
            return ((quateBex.nDalInterfaces.IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(school_id.Value)).MobileMenuItemDelete(this);
        }

        /// <summary>
        /// Creates a list of HTML pages
        /// </summary>
        /// <param name="SchoolId">the school database id</param>
        /// <returns>MenuItem object</returns>
        public static List<MenuItem> MenuHtmlPages(int SchoolId)
        {
            List<MenuItem> m = cCBO.FillList<MenuItem>(((quateBex.nDalInterfaces.IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(SchoolId)).MobileMenuHtmlPages());
            return m;
        }

        #endregion
    }
}
