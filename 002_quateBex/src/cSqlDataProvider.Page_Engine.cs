/*
 * Wraps the page-engine stored procedures on _db for Google fonts, URL redirects, crawled page
 * text and site panels. Every method sends SchoolId except the redirect delete, the crawl-site
 * list and the pending-action update. Each method binds its own arguments, runs one procedure and
 * returns one of these: an open reader, a DataSet, a scalar converted with Convert.ToInt32, a
 * constant true, the caller's own panel id, or nothing. Optional arguments are handled by leaving
 * the parameter off the command, not by sending a null.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        /// <summary>
        /// Returns the Google font rows for one site as an open reader, which the caller must
        /// close.
        /// </summary>
        public IDataReader SiteFontGoogleGet(int siteId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.site_font_google_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Stores the font link and the font list as XML for fontGoogle.SiteId. Convert.ToInt32
        /// turns a null scalar (no row returned) into 0, but throws InvalidCastException on DBNull.
        /// </summary>
        public int SiteFontGoogleSave(nBusObjInterfaces.nPageEngine.ISiteFontsGoogle fontGoogle)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.site_font_google_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, fontGoogle.SiteId);
                _db.AddInParameter(cmd, "@link", DbType.String, fontGoogle.Link);
                _db.AddInParameter(cmd, "@font_list", DbType.Xml, fontGoogle.FontGoogleListXml);
                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        public IDataReader SiteRedirectListGet(string searchString)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.site_website_redirect_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // A null or empty searchString leaves @search_str off, so the procedure receives
                // no filter argument.
                if (!string.IsNullOrEmpty(searchString))
                {
                    _db.AddInParameter(cmd, "@search_str", DbType.String, searchString);
                }
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Applies the active value to the redirects listed in ids; the string is passed as-is with
        /// no parsing here. The scalar result is discarded, so the method returns true whenever no
        /// exception is thrown.
        /// </summary>
        public bool SiteRedirectBulkActions(int active, string ids)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.site_website_redirect_bulk_action"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@active", DbType.Int32, active);
                // A null or empty ids string omits @ids_to_update altogether instead of sending an
                // empty list.
                if (!string.IsNullOrEmpty(ids))
                {
                    _db.AddInParameter(cmd, "@ids_to_update", DbType.String, ids);
                }
                _db.ExecuteScalar(cmd);
                return true;
            }
        }

        public int SiteRedirectSave(int loggedInUserId, nBusObjInterfaces.nPageEngine.ISiteRedirect siteRedirect)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.site_website_redirect_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Only a positive Id is sent as @redirect_id, so an Id of null and an Id of 0
                // produce the same command.
                if (siteRedirect.Id.HasValue && siteRedirect.Id.Value > 0)
                {
                    _db.AddInParameter(cmd, "@redirect_id", DbType.Int32, siteRedirect.Id.Value);
                }
                _db.AddInParameter(cmd, "@old_url", DbType.String, siteRedirect.FromUrl);

                // The target is chosen by ToPageTaskId alone. With a task id, the site/task pair
                // is sent and ToUrl is ignored; otherwise only ToUrl is sent. ToSiteId must also
                // have a value in the first case, or .Value throws InvalidOperationException
                // before anything runs.
                if (siteRedirect.ToPageTaskId.HasValue)
                {
                    _db.AddInParameter(cmd, "@redirect_to_site_id", DbType.Int32, siteRedirect.ToSiteId.Value);
                    _db.AddInParameter(cmd, "@redirect_to_task_id", DbType.Int32, siteRedirect.ToPageTaskId.Value);
                }
                else
                {
                    _db.AddInParameter(cmd, "@redirect_to_url", DbType.String, siteRedirect.ToUrl);
                }

                _db.AddInParameter(cmd, "@active_ind", DbType.Boolean, siteRedirect.Active);

                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        public int SiteRedirectDelete(int loggedInUserId, nBusObjInterfaces.nPageEngine.ISiteRedirect siteRedirect)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.site_website_redirect_delete"))
            {
                _db.AddInParameter(cmd, "@redirect_id", DbType.Int32, siteRedirect.Id.Value);
                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// Takes no parameters, not even SchoolId, and returns the procedure's rows as an open
        /// reader.
        /// </summary>
        public IDataReader CrawlSitesGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.search_page_app_get"))
            {
                return _db.ExecuteReader(cmd);
            }
        }

        public void CrawlPageHtmlSet(int siteId, int taskId, string pageTitle, string pageData)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.search_page_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                _db.AddInParameter(cmd, "@task_id", DbType.Int32, taskId);
                _db.AddInParameter(cmd, "@task_name", DbType.String, pageTitle);
                _db.AddInParameter(cmd, "@page_data", DbType.String, pageData);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Each nullable filter is bound only when it has a value, so pendingInd = false is sent
        /// but null is not. A call with all three filters null sends only the school and site ids.
        /// </summary>
        public IDataReader SitePanelsGet(int siteId, bool? pendingInd, int? sitePanelId, int? displayColumns)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.site_panels_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                if (pendingInd.HasValue)
                {
                    _db.AddInParameter(cmd, "@pending_ind", DbType.Boolean, pendingInd.Value);
                }
                if (sitePanelId.HasValue)
                {
                    _db.AddInParameter(cmd, "@site_panel_id", DbType.Int32, sitePanelId.Value);
                }
                if (displayColumns.HasValue)
                {
                    _db.AddInParameter(cmd, "@display_columns", DbType.Int32, displayColumns.Value);
                }
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Unlike the other getters, loads every result set into a DataSet, so the caller has no
        /// open reader to close.
        /// </summary>
        public DataSet SitePanelDetail(int sitePanelId, bool? pendingInd)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.site_panel_detail"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_panel_id", DbType.Int32, sitePanelId);
                if (pendingInd.HasValue)
                {
                    _db.AddInParameter(cmd, "@pending_ind", DbType.Boolean, pendingInd.Value);
                }
                return _db.ExecuteDataSet(cmd);
            }
        }

        public int SitePanelSave(int loggedInUser, nBusObjInterfaces.nPageEngine.ISitePanel sitePanel)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.site_panel_save"))
            {
                if (sitePanel.SitePanelId.HasValue)
                {
                    _db.AddInParameter(cmd, "@site_panel_id", DbType.Int32, sitePanel.SitePanelId.Value);
                }
                _db.AddInParameter(cmd, "@pending_ind", DbType.Boolean, sitePanel.PendingInd);
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, sitePanel.SiteId);
                _db.AddInParameter(cmd, "@description", DbType.String, sitePanel.Description);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                if (sitePanel.SaveStructure)
                {
                    if (!string.IsNullOrEmpty(sitePanel.RegionXml))
                    {
                        _db.AddInParameter(cmd, "@body_structure", DbType.Xml, sitePanel.RegionXml);
                    }

                    if (!string.IsNullOrEmpty(sitePanel.BlockXml))
                    {
                        _db.AddInParameter(cmd, "@block_xml", DbType.Xml, sitePanel.BlockXml);
                    }
                }

                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// Deletes the panel within this SchoolId and returns the caller's SitePanelId, not a
        /// database value. A null id throws before execution, and returning from inside the using
        /// block still disposes the command.
        /// </summary>
        public int SitePanelDelete(int loggedInUser, nBusObjInterfaces.nPageEngine.ISitePanel sitePanel)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.site_panel_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_panel_id", DbType.Int32, sitePanel.SitePanelId.Value);
                _db.ExecuteNonQuery(cmd);

                return sitePanel.SitePanelId.Value;
            }
        }

        public int SitePanelUpdatePending(int loggedInUser, nBusObjInterfaces.nPageEngine.ISitePanel sitePanel, int action)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(@"dbo.site_panel_activate_delete_pending"))
            {
                _db.AddInParameter(cmd, "@site_panel_id", DbType.Int32, sitePanel.SitePanelId.Value);
                _db.AddInParameter(cmd, "@pending_action", DbType.Int32, action);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(cmd);

                return sitePanel.SitePanelId.Value;
            }
        }
    }
}
