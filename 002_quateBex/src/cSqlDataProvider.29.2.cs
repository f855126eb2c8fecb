/*
 * Runs each page-engine read or write as one stored-procedure call through the shared _db Database
 * object and the SchoolId member. Every method builds a DbCommand inside a using block, adds its
 * parameters, executes it once and disposes the command on the way out. Reads return either a live
 * IDataReader, which the caller owns and must close, or a DataSet that is fully loaded before the
 * method returns. Writes return an id in one of three ways: a scalar the procedure selects, an
 * output parameter, or simply the id the caller passed in. Optional inputs are usually added only
 * when present, so the procedure's own parameter defaults apply. Beyond _db and SchoolId the
 * methods share no state and need no call order.
 */
#region  Using

using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using quateBex.nBusObjInterfaces.nPageEngine;
using Microsoft.Practices.EnterpriseLibrary.Data;

#endregion

namespace quateBex
{
    /// <summary>
    /// This data provider acts as a data adaptor/helper class for all data access for the Stage
    /// class. The business logic objects use this data provider to perform data access against
    /// a SQL data source. Microsoft's data application block is used to enable database call
    /// abstraction.
    /// </summary>
    public partial class cSqlDataProvider 
    {
        #region Page

        #region PageUpdatePublish

        /// <summary>
        /// Sql data provider method to support page version control publishing.
        /// </summary>
        /// <param name="loggedInUser">Id of logged in person</param>
        /// <param name="page">Page entity.</param>
        public int PageUpdatePublish(int loggedInUser, IPage page, int publishInd)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_page_publish_unpublish"))
            {
                // Reading page.PageTaskId.Value throws InvalidOperationException when the page has
                // no task id, so a page without one fails here before any database work.
                // publishInd is forwarded unchanged as @publish_ind, and the procedure decides
                // what each value means.
                _db.AddInParameter(cmd, "@page_task_id", DbType.Int32, page.PageTaskId.Value);
                _db.AddInParameter(cmd, "@publish_ind", DbType.Int32, publishInd);
                _db.ExecuteNonQuery(cmd);
                
                // Returns the task id the caller supplied rather than anything read back from the
                // database. The affected-row count from ExecuteNonQuery is discarded, so nothing
                // here confirms that a matching row existed.
                return page.PageTaskId.Value;
            }
        }
        #endregion

        #region Specialty Pages

        /// <summary>
        /// Lists the menu items of one site that match specialtyPageType, scoped to SchoolId.
        /// Disposing the command when the using block exits does not close the returned reader, so
        /// the caller must close it to release its connection.
        /// </summary>
        public IDataReader SpecialtyPagesGet(int siteId, int specialtyPageType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_get_menu_items_single"))
            {
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@specialty_page_type", DbType.Int32, specialtyPageType);
                
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region Bulk Add New Pages

        /// <summary>
        /// Sql data provider method to save mutiple pages.
        /// </summary>
        /// <param name="loggedInUser">Id of logged in person.</param>
        /// <param name="page">Page entity.</param>
        public int BulkAddPages(int loggedInUser, IPage page, string pageXml)
        {
            // Only SiteId and MenuId are read from page unconditionally. Id, ParentId,
            // SiteLayoutId and PublishInd are each added only when they have a value, so a missing
            // one is left out of the call instead of being sent as zero.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_bulk_add_page_save"))
            {
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, page.SiteId);
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            
                if (page.Id.HasValue)
                {
                    // When page.Id is null no @site_menu_item_id is sent at all, and the procedure
                    // falls back to that parameter's declared default.
                    _db.AddInParameter(cmd, "@site_menu_item_id", DbType.Int32, page.Id.Value);
                }
                _db.AddInParameter(cmd, "@site_menu_id", DbType.Int32, page.MenuId);
                if (page.ParentId.HasValue)
                {
                    _db.AddInParameter(cmd, "@parent_item_id", DbType.Int32, page.ParentId.Value);
                }
                if (page.SiteLayoutId.HasValue)
                {
                    // The nullable SiteLayoutId is passed without .Value, but the HasValue check
                    // above ensures it boxes to an int and never to a null reference.
                    _db.AddInParameter(cmd, "@site_layout_id", DbType.Int32, page.SiteLayoutId);
                }
                if (page.PublishInd.HasValue)
                {
                    _db.AddInParameter(cmd, "@publish_ind", DbType.Int32, page.PublishInd);
                }
                // String.IsNullOrEmpty treats an empty string like null, so for either one no
                // @pages_xml parameter is created, rather than an empty XML value being sent.
                if (!String.IsNullOrEmpty(pageXml))
                {
                    _db.AddInParameter(cmd, "@pages_xml", DbType.Xml, pageXml);
                }

                // ExecuteScalar below reads the first column of the first row. Convert.ToInt32
                // turns a null result, meaning no rows, into 0, and throws InvalidCastException if
                // that column holds DBNull.
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUser);
                
                // Return menu item id of parent page added.
                return Convert.ToInt32(_db.ExecuteScalar(cmd));

            }
        }
        #endregion
        #endregion

        #region SiteLayout

        /// <summary>
        /// Sql data provider method to get a page's layout's list and filter it based
        /// on pending/active status.
        /// </summary>
        /// <param name="siteId">Site Id</param>
        /// <param name="pendingInd">Flag to indicate if a look up should be 
        /// run against pending or active page layouts.</param>
        /// <param name="siteLayoutId">Site layout ID</param>
        /// <param name="displayColumns">number of columns</param>
        public IDataReader SiteLayoutsGet(int siteId, bool? pendingInd, int? siteLayoutId, int? displayColumns)
        {
            // Each of the three filters is sent only when it has a value. For example,
            // SiteLayoutsGet(7, true, null, null) sends @school_id, @site_id = 7 and @pending_ind
            // = true, and leaves the layout id and column count to the procedure's defaults.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_get_layouts"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                if (pendingInd.HasValue)
                {
                    _db.AddInParameter(cmd, "@pending_ind", DbType.Boolean, pendingInd.Value);
                }
                if (siteLayoutId.HasValue)
                {
                    _db.AddInParameter(cmd, "@site_layout_id", DbType.Int32, siteLayoutId.Value);
                }
                if (displayColumns.HasValue)
                {
                    _db.AddInParameter(cmd, "@display_columns", DbType.Int32, displayColumns.Value);
                }

                // Returns an open reader that the caller must close. The command itself is
                // disposed as soon as this method returns.
                return _db.ExecuteReader(cmd);
            }
        }

        #region To Lists

        /// <summary>
        /// Returns a list of layouts that have the same block ids in their structures as the provided
        /// layout.  This is used to for the To List which allows you to apply one layout to many pages.
        /// </summary>
        /// <param name="siteId">From site/layout.</param>
        /// <param name="siteLayoutId">From site/layout.</param>
        public IDataReader ToSiteLayoutsGet(int schoolId, int siteId, int siteLayoutId)
        {
            // siteLayoutId names the source layout whose block structure the procedure compares
            // against. The school scope comes from the schoolId argument.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_layout_get_compatible_layout"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                _db.AddInParameter(cmd, "@site_layout_id", DbType.Int32, siteLayoutId);

                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region Bulk Changes

        /// <summary>
        /// Change many page's layout at the same time.
        /// </summary>
        public int BulkChangeLayout(int loggedInUser, IPage page, string pageXml)
        {
            // Only SiteId and SiteLayoutId are read from page. SiteLayoutId is added as the target
            // @to_site_layout_id with no HasValue check, so the caller must set it before calling.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_bulk_change_layout_save"))
            {
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, page.SiteId);
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@to_site_layout_id", DbType.Int32, page.SiteLayoutId);
                
                if (!String.IsNullOrEmpty(pageXml))
                {
                    // The pages to change arrive in this XML. It is omitted when null or empty,
                    // the same way as in BulkAddPages.
                    _db.AddInParameter(cmd, "@pages_xml", DbType.Xml, pageXml);
                }

                // Returns the procedure's first selected value as an int. No rows gives 0, and a
                // DBNull value throws InvalidCastException.
                return Convert.ToInt32(_db.ExecuteScalar(cmd));

            }
        }
        #endregion

        /// <summary>
        /// Sql data provider method to collect all details to view or edit a layout's definition.
        /// </summary>
        /// <param name="siteLayoutId" type="int">
        ///     <para>
        /// The site level layout id of the layout to retrieve details for.
        ///     </para>
        /// </param>
        public DataSet SiteLayoutDetail(int siteLayoutId, bool? pendingInd)
        {
            // ExecuteDataSet loads every result set the procedure returns into separate tables and
            // releases the connection before returning. The caller therefore holds no open
            // connection, unlike with the reader-returning methods.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_layout_detail"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_layout_id", DbType.Int32, siteLayoutId);
                // A null pendingInd leaves out @pending_ind entirely, so the choice between
                // pending and active rows falls to the procedure's default.
                if (pendingInd.HasValue)
                {
                    _db.AddInParameter(cmd, "@pending_ind", DbType.Boolean, pendingInd.Value);
                }

                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Provides Sql data provider implementation for the Stage.BusObjects.PageEngine.
        /// SiteLayout Save method.  Saves a site layout.
        /// </summary>
        /// <param name="loggedInUser">Person making request.</param>
        /// <param name="siteLayout">Lite weight site layout type object 
        /// to initiate save on.</param>
        public int SiteLayoutSave(int loggedInUser, ISiteLayout siteLayout)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_layout_save"))
            {
                // SiteLayoutId is sent only when the layout already has one. Nothing here writes
                // back into siteLayout, so when it was null the returned scalar is the only id the
                // caller gets.
                if (siteLayout.SiteLayoutId.HasValue)
                {
                    _db.AddInParameter(cmd, "@site_layout_id", DbType.Int32, siteLayout.SiteLayoutId.Value);
                }
                // PendingInd, SiteId, Description, the user id and SiteStyleId are always sent,
                // whether or not SaveStructure is set.
                _db.AddInParameter(cmd, "@pending_ind", DbType.Boolean, siteLayout.PendingInd);
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteLayout.SiteId);
                _db.AddInParameter(cmd, "@description", DbType.String, siteLayout.Description);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(cmd, "@site_style_id", DbType.Int32, siteLayout.SiteStyleId);
                //Only save layout strcture changes if user has changed something.
                if (siteLayout.SaveStructure)
                {
                    // Inside the SaveStructure branch each XML value is still checked for null or
                    // empty on its own. For example, an empty RegionXml with a non-empty BlockXml
                    // sends only @block_xml. When SaveStructure is false, neither is sent, even if
                    // both hold text.
                    if (!String.IsNullOrEmpty(siteLayout.RegionXml))
                    {
                        _db.AddInParameter(cmd, "@body_structure", DbType.Xml, siteLayout.RegionXml);
                    }                    
                    if (!String.IsNullOrEmpty(siteLayout.BlockXml))
                    {
                        _db.AddInParameter(cmd, "@block_xml", DbType.Xml, siteLayout.BlockXml);
                    }
                }
                
                // The scalar the procedure selects is converted with Convert.ToInt32. No rows
                // yields 0, and a DBNull value throws InvalidCastException.
                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// Sql data provider method to delete a site layout.
        /// </summary>
        /// <param name="loggedInUser">Person making request.</param>
        /// <param name="siteLayout">Lite weight site layout type object 
        /// to initiate save on.</param>
        public int SiteLayoutDelete(int loggedInUser, ISiteLayout siteLayout)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_layout_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // siteLayout.SiteLayoutId.Value throws InvalidOperationException when the id is
                // null, so the delete never runs for a layout without an id.
                _db.AddInParameter(cmd, "@site_layout_id", DbType.Int32, siteLayout.SiteLayoutId.Value);

                _db.ExecuteNonQuery(cmd);

                // Returns the id that was passed in. The affected-row count is not checked.
                return siteLayout.SiteLayoutId.Value;
            }
        }

        /// <summary>
        /// Sql data provider method to activate or delete pending changes.
        /// </summary>
        /// <param name="loggedInUser">Person making request.</param>
        /// <param name="siteLayout">Lite weight site layout type object 
        /// to initiate save on.</param>
        /// <param name="action">Type of save to be performed.  Value should be equal to:
        /// Activate = 2
        /// Delete = 3</param>
        public int SiteLayoutUpdatePending(int loggedInUser, ISiteLayout siteLayout, int action)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_layout_activate_delete_pending"))
            {
                // action is forwarded unchecked as @pending_action. Per the summary, 2 activates
                // and 3 deletes pending changes; any other integer still reaches the procedure
                // unchanged.
                _db.AddInParameter(cmd, "@site_layout_id", DbType.Int32, siteLayout.SiteLayoutId.Value);
                _db.AddInParameter(cmd, "@pending_action", DbType.Int32, action);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                _db.ExecuteNonQuery(cmd);

                // Returns the caller's layout id, the same as SiteLayoutDelete does.
                return siteLayout.SiteLayoutId.Value;
            }
        }

        #endregion // SiteLayout

        #region SiteStyle

        #region Style List

        /// <summary>
        /// Sql data provider method to get a site's list of styles.
        /// </summary>
        /// <param name="siteId">Site Id</param>
        /// <param name="returnCounts">Flag tells whether the method should 
        /// return the number of locations using this style.</param>
        public DataSet SiteStyleListGet(int siteId, int? contentId, int returnCounts)
        {
            // Uses the same procedure as SiteStyleGet, but never sends @site_style_id or @default.
            // The parameter set is what tells the procedure that this is a list request rather
            // than a single-style load.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_style_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                // returnCounts is an int, not a bool, and is always sent. Only contentId is
                // optional.
                _db.AddInParameter(cmd, "@return_counts", DbType.Int32, returnCounts);
                if (contentId.HasValue)
                {
                    _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId.Value);  
                }

                // The styles come back fully loaded in a DataSet, so there is no reader to close.
                return _db.ExecuteDataSet(cmd);
            }
        }
        #endregion // Style List
        
        #region Style Load

        /// <summary>
        /// Sql data provider method to get a single site style, or the site's default style.
        /// </summary>
        /// <param name="siteId">Site Id</param>
        public DataSet SiteStyleGet(int siteId, int styleId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_style_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                // A positive styleId asks for that style. A styleId of 0 or less sends @default =
                // true instead. For example, SiteStyleGet(3, 12) sends @site_style_id = 12, while
                // SiteStyleGet(3, 0) sends @default = true and no style id. The two parameters are
                // never sent together.
                if (styleId > 0)
                {
                    _db.AddInParameter(cmd, "@site_style_id", DbType.Int32, styleId);
                }
                else
                {
                    _db.AddInParameter(cmd, "@default", DbType.Boolean, true);  
                }

                return _db.ExecuteDataSet(cmd);
            }
        }
        #endregion // Style Load
        
        #region Style Save

        /// <summary>
        /// Provides Sql data provider implementation for the Stage.BusObjects.PageEngine.
        /// SiteStyle Save method.  Saves a site style.
        /// </summary>
        /// <param name="loggedInUser">Person making request.</param>
        /// <param name="style">Lite weight site style type object 
        /// to initiate save on.</param>
        public int SiteStyleSave(int loggedInUser, ISiteStyle style)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_style_save"))
            {
                if (style.Id.HasValue)
                {
                    // Style.Id is sent only when the style already has one. The id for the caller
                    // comes from the scalar returned at the end.
                    _db.AddInParameter(cmd, "@site_style_id", DbType.Int32, style.Id.Value);
                }
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, style.SiteId);
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@style_type_id", DbType.Int32, style.StyleTypeId);
                _db.AddInParameter(cmd, "@style_mode_id", DbType.Int32, style.StyleModeId);
                _db.AddInParameter(cmd, "@style_name", DbType.String, style.Name);
                // @option_values is always present. A null or empty SettingsString becomes
                // String.Empty, so the procedure receives an empty string rather than NULL or a
                // missing parameter.
                if (!String.IsNullOrEmpty(style.SettingsString))
                {
                    _db.AddInParameter(cmd, "@option_values", DbType.String, style.SettingsString);
                }
                else
                {
                    _db.AddInParameter(cmd, "@option_values", DbType.String, String.Empty);
                }
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // Only StyleTypeId 4 adds @default = true. Every other type omits @default rather
                // than sending false.
                if (style.StyleTypeId == 4)
                {
                    _db.AddInParameter(cmd, "@default", DbType.Boolean, true);
                }
                if (style.SaveDetail)
                {
                    // When SaveDetail is false, neither the content-options XML nor the element
                    // CSS XML is sent. When it is true, each one is still skipped on its own if it
                    // is null or empty.
                    if (!String.IsNullOrEmpty(style.ContentOptionsXml))
                    {
                        _db.AddInParameter(cmd, "@site_style_content_xml", DbType.Xml, style.ContentOptionsXml);
                    }
                    if (!String.IsNullOrEmpty(style.ElementCssXml))
                    {
                        _db.AddInParameter(cmd, "@element_css_values_xml", DbType.Xml, style.ElementCssXml);
                    }

                }
                
                // Returns the procedure's selected value as an int. No rows gives 0, and DBNull
                // throws InvalidCastException.
                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }
        #endregion // Style Save

        #region Style Delete

        /// <summary>
        /// Provides Sql data provider implementation for the Stage.BusObjects.PageEngine.
        /// SiteStyle Delete method.  Deletes a site style.
        /// </summary>
        /// <param name="loggedInUser">Person making request.</param>
        /// <param name="siteStyle">Lite weight site style type object 
            /// to initiate delete on.</param>
        public int SiteStyleDelete(int loggedInUser, ISiteStyle siteStyle)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_style_delete"))
            {
                // The style is identified by its id alone. siteStyle.Id.Value throws
                // InvalidOperationException when Id is null, before the command runs.
                _db.AddInParameter(cmd, "@site_style_id", DbType.Int32, siteStyle.Id.Value);
                
                _db.ExecuteNonQuery(cmd);

                // Returns the same id that was deleted, not a database result.
                return siteStyle.Id.Value;
            }
        }
        #endregion // Style Delete
        
        #region Custom Style

        /// <summary>
        /// Sql data provider method to get a site's custom css.
        /// </summary>
        /// <param name="siteId">Site Id</param>
        public IDataReader SiteStyleCustomGet(int siteId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_style_custom_css_get"))
            {
                // The custom stylesheet is looked up by site id only. The caller must close the
                // returned reader.
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Sql data provider method to save a site's custom css.
        /// </summary>
        /// <param name="loggedInUser">Person making request.</param>
        /// <param name="site">Lite weight site type object 
        /// to initiate save on.</param>
        public int SiteStyleCustomSave(int loggedInUser, ISite site)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_style_custom_css_save"))
            {
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, site.SiteId);
                // CustomCss is sent as a plain string with no empty check, so whatever the site
                // object holds, including null, is passed on as @style_custom_css.
                _db.AddInParameter(cmd, "@style_custom_css", DbType.String, site.CustomCss);

                // Returns the procedure's first selected value converted to int. No rows gives 0.
                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }
        #endregion // Custom Style

        #endregion // SiteStyle

        #region Load Options

        /// <summary>
        /// Sql data provider method to get load option list for content blocks.
        /// </summary>
        /// <param name="loggedInUser">Person making request.</param>
        /// <param name="contentId">Content Type Id</param>
        /// <param name="siteId">Site Id</param>
        /// <param name="detailPageFunctionType">Page Function Type Id</param>
        /// <param name="showallPageFunctionType">Page Function Type Id</param>
        /// <param name="secondaryDetailPageFunctionType">Page Function Type Id</param>
        public IDataReader BlockLoadOptionsGet(int loggedInUser, int? contentId, int? siteId, int? detailPageFunctionType, int? showallPageFunctionType, int? secondaryDetailPageFunctionType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.block_load_options_get"))
            {
                // Every argument is added even when it is null, unlike the methods that check
                // HasValue. A null int? boxes to a null object reference, so these parameters are
                // created holding null rather than being left out.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                _db.AddInParameter(cmd, "@detail_page_function_type", DbType.Int32, detailPageFunctionType);
                _db.AddInParameter(cmd, "@showall_page_function_type", DbType.Int32, showallPageFunctionType);
                _db.AddInParameter(cmd, "@secondary_detail_page_function_type", DbType.Int32, secondaryDetailPageFunctionType);

                // Returns an open reader of block load options. The caller must close it to free
                // the connection.
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Sql data provider method to get a load options page definitions.
        /// </summary>
        /// <param name="loggedInUser">Person making request.</param>
        /// <param name="pageFunctionType">Page Function Type Id</param>
        public IDataReader PageLoadOptionsGet(int loggedInUser, int pageFunctionType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.page_load_options_get"))
            {
                // Unlike the block version, the page function type here is a required int, so all
                // three parameters always carry a value.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(cmd, "@page_function_type", DbType.Int32, pageFunctionType);

                return _db.ExecuteReader(cmd);
            }
        }

        #endregion // Load Options

        #region Site Settings

        #region Settings Get Single Site

        /// <summary>
        /// Sql data provider method to run against single site.
        /// </summary>
        /// <param name="siteId">Site Id</param>
        public DataSet SiteSettingsGet(int siteId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_settings_get"))
            {
                // This method and SiteSettingsListGet share one procedure. Sending @site_id is the
                // only difference, and it narrows the settings to one site, while the list call
                // sends the school alone.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                
                return _db.ExecuteDataSet(cmd);
            }
        }
        #endregion // Settings Get Single Site

        #region Settings Get From List

        /// <summary>
        /// Sql data provider method to run against site list.
        /// </summary>
        public DataSet SiteSettingsListGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_settings_get"))
            {
                // With no @site_id the procedure is left to return settings for the whole school,
                // all loaded into the DataSet.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteDataSet(cmd);
            }
        }
        #endregion // Settings Get From List

        #region Save Site Settings

        /// <summary>
        /// Sql data provider method to save site settings.
        /// </summary>
        /// <param name="loggedInUser">Person making request.</param>
        /// <param name="siteSettings">Lite weight settings type object 
        /// to initiate save on.</param>
        /// <param name="siteUrlXml">Xlm of domain aliases</param>
        public int SiteSettingsSave(int loggedInUser, ISiteSettings siteSettings, string siteUrlXml, string metaInformationXml, string menuXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_settings_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // siteSettings.SiteId.Value throws InvalidOperationException when SiteId is null,
                // so the caller must set the site id before saving.
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteSettings.SiteId.Value);
                // The optional strings and the three XML arguments each pass through cNull.GetNull
                // before being added. Booleans, DeleteInd and the user id are added directly.
                _db.AddInParameter(cmd, "@short_description", DbType.String, cNull.GetNull(siteSettings.ShortDescription));
                // siteUrlXml, metaInformationXml and menuXML come from the caller as ready-made
                // XML strings, not from siteSettings.
                _db.AddInParameter(cmd, "@site_url", DbType.Xml, cNull.GetNull(siteUrlXml));
                _db.AddInParameter(cmd, "@view_access", DbType.Boolean, siteSettings.ViewAccess);
                _db.AddInParameter(cmd, "@show_emergency_bulletin", DbType.Boolean, siteSettings.ShowEmergencyBulletin);
                _db.AddInParameter(cmd, "@title_prepend", DbType.String, cNull.GetNull(siteSettings.TitlePrepend));
                _db.AddInParameter(cmd, "@title_append", DbType.String, cNull.GetNull(siteSettings.TitleAppend));
                _db.AddInParameter(cmd, "@favicon_filename", DbType.String, cNull.GetNull(siteSettings.FaviconFilename));
                _db.AddInParameter(cmd, "@meta_information", DbType.Xml, cNull.GetNull(metaInformationXml));
                _db.AddInParameter(cmd, "@google_analytics", DbType.String, cNull.GetNull(siteSettings.GoogleAnalytics));
                // FieldsToNull is first joined by cNull.ConvertToCommaSepString, then passed
                // through cNull.GetNull, so the procedure receives the field list as a single
                // @fields_to_null string.
                _db.AddInParameter(cmd, "@fields_to_null", DbType.String, cNull.GetNull(cNull.ConvertToCommaSepString(siteSettings.FieldsToNull)));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // DeleteInd is sent as an Int32 under the name @deleted, not as a Boolean like the
                // other flags.
                _db.AddInParameter(cmd, "@deleted", DbType.Int32, siteSettings.DeleteInd);
                _db.AddInParameter(cmd, "@mobile_menu_show_phone", DbType.Boolean, siteSettings.ShowMobileMenuPhone);
                _db.AddInParameter(cmd, "@mobile_menu_show_tablet", DbType.Boolean, siteSettings.ShowMobileMenuTablet);
                _db.AddInParameter(cmd, "@enable_omniture", DbType.Boolean, siteSettings.EnableOmniture);
                _db.AddInParameter(cmd, "@omniture_account", DbType.String, cNull.GetNull(siteSettings.OmnitureAccount));
                _db.AddInParameter(cmd, "@menu_xml", DbType.Xml, cNull.GetNull(menuXML));
                _db.AddInParameter(cmd, "@default_ind", DbType.Boolean, siteSettings.Default);
               
                // Unlike the other saves, the result comes back through the @return_id output
                // parameter rather than a selected scalar. Its size of 4 matches the bytes of an
                // Int32. The value can only be read after ExecuteNonQuery has run.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);

                // If the procedure leaves @return_id unset, its value is DBNull and
                // Convert.ToInt32 throws InvalidCastException.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }
        #endregion // Save Site Settings

        #endregion

        #region Site Style

        #region Site Style Attributes

        /// <summary>
        /// Sql data provider method to get style mode list.
        /// </summary>
        /// <param name="styleTypeId">Style Type Id</param>
        public IDataReader SiteStyleModesGet(int styleTypeId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.style_modes_get"))
            {
                // Style modes are looked up by style type alone, with no school or site scope.
                _db.AddInParameter(cmd, "@style_type_id", DbType.Int32, styleTypeId);
                
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Sql data provider method to get style templates list.
        /// </summary>
        /// <param name="styleTypeId">Style Type Id</param>
        /// <param name="styleModeId">Style Mode Id</param>
        public IDataReader SiteStyleTemplatesGet(int? styleTypeId, int? styleModeId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_style_meta_get_templates"))
            {
                // Both filters are optional. Calling SiteStyleTemplatesGet(null, null) runs the
                // procedure with no parameters at all.
                if (styleTypeId.HasValue)
                {
                    _db.AddInParameter(cmd, "@style_type_id", DbType.Int32, styleTypeId);
                }
                if (styleModeId.HasValue)
                {
                    _db.AddInParameter(cmd, "@style_mode_id", DbType.Int32, styleModeId);
                }

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Sql data provider method to get a style's recognized components.
        /// </summary>
        /// <param name="styleTypeId">Style Type Id</param>
        /// <param name="styleModeId">Style Mode Id</param>
        /// <param name="ContentTypeId">Content Type Id</param>
        public IDataReader SiteStyleComponentsGet(int styleTypeId, int styleModeId, int ContentTypeId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_style_meta_get_template_components"))
            {
                // All three ids are required and are sent with no school or site scope. The caller
                // must close the returned reader.
                _db.AddInParameter(cmd, "@style_type_id", DbType.Int32, styleTypeId);
                _db.AddInParameter(cmd, "@style_mode_id", DbType.Int32, styleModeId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, ContentTypeId);

                return _db.ExecuteReader(cmd);
            }
        }
        #endregion // Site Style Attributes

        #region Fonts

        /// <summary>
        /// Sql data provider method to return list of fonts.
        /// </summary>
        /// <param name="siteId">Site Id</param>
        public IDataReader SiteFontGet(int siteId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_font_get"))
            {
                // Fonts are scoped by SchoolId and siteId. The reader stays open until the caller
                // closes it.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Sql data provider method to save a site's font list.
        /// </summary>
        /// <param name="font">Lite weight mapping type object 
        /// to initiate save on.</param>
        public int SiteFontSave(ISiteFonts font)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_font_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, font.SiteId);
                // The site's whole font list goes in one XML value with no empty check, and the
                // returned scalar is converted to int.
                _db.AddInParameter(cmd, "@font_id_list", DbType.Xml, font.FontListXml);

                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }
        #endregion //Fonts

        #region Images

        #region Image Save and Delete

        /// <summary>
        /// Sql data provider method to save a site image.
        /// </summary>
        /// <param name="loggedInUserId">Id of user that is logged in.</param>
        /// <param name="image">Lite weight image type object 
        /// to initiate save on.</param>
        public int SiteImageSave(int loggedInUserId, ISiteImage image)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_image_save"))
            {
                // Every field, including ImageId, is sent unconditionally. The id for the caller
                // comes from the scalar the procedure selects, where no rows gives 0.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, image.SiteId);
                _db.AddInParameter(cmd, "@image_id", DbType.Int32, image.ImageId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, image.ShortDescription);
                _db.AddInParameter(cmd, "@filename", DbType.String, image.FileName);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// Lists the images of one site for SchoolId through dbo.site_image_view. The caller owns
        /// the returned reader and must close it.
        /// </summary>
        public IDataReader SiteImageListGet(int siteId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_image_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Sql data provider method to delete a site image.
        /// </summary>
        /// <param name="image">Lite weight image type object 
        /// to initiate delete on.</param>
        public DataSet SiteImageDelete(ISiteImage image)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_image_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // The image is identified by SchoolId and ImageId only. Instead of an id, the
                // method returns a fully loaded DataSet holding whatever result sets the procedure
                // selects.
                _db.AddInParameter(cmd, "@image_id", DbType.Int32, image.ImageId);

                return _db.ExecuteDataSet(cmd);
            }
        }
        #endregion

        #endregion // Images

        #endregion
    }
}
