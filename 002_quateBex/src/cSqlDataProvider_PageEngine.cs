/*
 * Reads sites, menus, menu items, and page and link details, and saves and deletes site menus.
 * Their ids chain: sites lead to menus by `siteId`, menus to items by `menuId`, and items to
 * details by `menuItemId`. List methods return an open reader that the caller must close, while
 * detail methods return `DataSet`s already loaded in memory. Each method runs exactly one stored
 * procedure and keeps no state between calls apart from the shared `SchoolId` and `_db`.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using quateBex.nBusObjInterfaces.nPageEngine;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        #region Sites

        /// <summary>
        /// The emergency bulletin flag is always sent, whether true or false.
        /// </summary>
        public IDataReader SitesGet(bool emergencyBulletinSites)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_get_sites"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@emergency_bulletin_ind", DbType.Boolean, emergencyBulletinSites);
                
                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader SiteMenuGet(int? MenuId, int siteId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_get_menus"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                if (MenuId != null)
                {
                    _db.AddInParameter(cmd, "@site_menu_id", DbType.Int32, MenuId.Value);
                }

                return _db.ExecuteReader(cmd);
            }

        }

        public int SiteMenuSave(int loggedInUser, ISiteMenu siteMenu)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_menu_save"))
            {
                if (siteMenu.MenuId != null)
                {
                    _db.AddInParameter(cmd, "@site_menu_id", DbType.Int32, siteMenu.MenuId.Value);
                }
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_menu_name", DbType.String, siteMenu.MenuName);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteMenu.SiteId);

                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// Returns the `menuId` it was given, not a value read from the database, once the
        /// procedure runs without throwing.
        /// </summary>
        public int SiteMenuDelete(int loggedInUser, int menuId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_menu_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_menu_id", DbType.Int32, menuId);
               _db.ExecuteNonQuery(cmd);

               return menuId;
            }
        }

        public IDataReader PagesGet(int menuId)
        {
            using (DbCommand cmd_pages = _db.GetStoredProcCommand("dbo.site_get_menu_items"))
            {
                _db.AddInParameter(cmd_pages, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd_pages, "@site_menu_id", DbType.Int32, menuId);

                return _db.ExecuteReader(cmd_pages);
            }
        }

        /// <summary>
        /// Uses the same procedure as `AllPagesGet`; this one also sends the site and server level.
        /// </summary>
        public IDataReader SitePagesGet(int siteId, int serverLevel)
        {
            using (DbCommand cmd_pages = _db.GetStoredProcCommand("dbo.site_menu_get"))
            {
                _db.AddInParameter(cmd_pages, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd_pages, "@site_id", DbType.Int32, siteId);
                _db.AddInParameter(cmd_pages, "@server_level", DbType.Int32, serverLevel);

                return _db.ExecuteReader(cmd_pages);
            }
        }

        /// <summary>
        /// Takes the same parameters as `SitePagesGet` but calls a separate crawler procedure.
        /// </summary>
        public IDataReader SitePagesCrawlerGet(int siteId, int serverLevel)
        {
            using (DbCommand cmd_pages = _db.GetStoredProcCommand("dbo.site_pages_crawler_get"))
            {
                _db.AddInParameter(cmd_pages, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd_pages, "@site_id", DbType.Int32, siteId);
                _db.AddInParameter(cmd_pages, "@server_level", DbType.Int32, serverLevel);

                return _db.ExecuteReader(cmd_pages);
            }
        }

        public IDataReader AllPagesGet()
        {
            using (DbCommand cmd_pages = _db.GetStoredProcCommand("dbo.site_menu_get"))
            {
                _db.AddInParameter(cmd_pages, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(cmd_pages);
            }
        }

        #endregion

        #region Details

        /// <summary>
        /// Sends no school id; the lookup uses only the page task id, the pending flag and, when
        /// present, `menuItemId`. All result sets come back loaded in memory.
        /// </summary>
        public DataSet PageDetailGet(int pageTaskId, int? menuItemId, bool pending)
        {
                using (DbCommand cmd_pages = _db.GetStoredProcCommand("dbo.site_page_detail"))
                {
                    _db.AddInParameter(cmd_pages, "@page_task_id", DbType.Int32, pageTaskId);
                if (menuItemId != null)
                {
                    _db.AddInParameter(cmd_pages, "@menu_item_id", DbType.Int32, menuItemId);
                }
                    _db.AddInParameter(cmd_pages, "@pending_ind", DbType.Boolean, pending);

                    return _db.ExecuteDataSet(cmd_pages);
                }
        }

        /// <summary>
        /// Looks up a link by menu item id alone and returns its result sets as a `DataSet`.
        /// </summary>
        public DataSet LinkDetailGet(int menuItemId)
        {
            using (DbCommand cmd_pages = _db.GetStoredProcCommand("dbo.site_link_detail"))
            {
                _db.AddInParameter(cmd_pages, "@menu_item_id", DbType.Int32, menuItemId);

                return _db.ExecuteDataSet(cmd_pages);
            }
        }

        #endregion
    }
}
