/*
 * Maps page, menu link, layout and style objects onto stored procedure parameters and runs them,
 * one command per method. Each method builds a command and adds the school from the instance's
 * SchoolId plus values from the passed object. It then executes the command and returns a scalar
 * id, the id it was given, a DataSet or an open reader. Optional values become parameters only
 * when set, so an absent value leaves the parameter out of the call instead of sending it. No
 * method here calls another, so the order of steps is up to the caller, such as saving a menu item
 * before its content or approving a pending layout.
 */
using System;
using System.Data;
using System.Data.Common;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        #region Pages
        public int PageSave(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.IPage page)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_menu_item_save"))
            {
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, page.SiteId);
                // SchoolId is read from the instance, not from page, so the save is always tagged
                // with the provider's current school whatever the page object holds.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                if (page.Id.HasValue) { _db.AddInParameter(dbCommand, "@site_menu_item_id", DbType.Int32, page.Id.Value); }

                _db.AddInParameter(dbCommand, "@site_menu_id", DbType.Int32, page.MenuId);

                // The same Name lands in a different parameter by kind: @short_description for a
                // page with a layout, @site_link_label for a link. A null or empty Name sends
                // neither.
                if (!String.IsNullOrEmpty(page.Name))
                {
                    if (page.SiteLayoutId.HasValue)
                    {
                        _db.AddInParameter(dbCommand, "@short_description", DbType.String, page.Name);
                    }
                    else
                    {
                        _db.AddInParameter(dbCommand, "@site_link_label", DbType.String, page.Name);
                    }
                }
                // Equals(null) on a Nullable<int> is true when it has no value, so the URL and
                // new-window fields go only with links, the mirror image of the check above.
                if (page.SiteLayoutId.Equals(null))
                {
                    _db.AddInParameter(dbCommand, "@link_url", DbType.String,page.LinkUrl);
                    _db.AddInParameter(dbCommand, "@link_url_new_window", DbType.Boolean, page.LinkNewWindow);
                }

                if (page.PageTaskId.HasValue) { _db.AddInParameter(dbCommand, "@task_id", DbType.Int32, page.PageTaskId.Value); }
                // Placement takes one source in priority order: parent first, then insert-before,
                // then insert-after. Example: ParentId 12 and InsertAfterItemId 30 both set sends
                // only @parent_item_id 12. With none of the three set, no placement parameter is
                // sent.
                if (page.ParentId.HasValue) { _db.AddInParameter(dbCommand, "@parent_item_id", DbType.Int32, page.ParentId.Value); }
                else if (page.InsertBeforeItemId.HasValue) { _db.AddInParameter(dbCommand, "@insert_before_item_id", DbType.Int32, page.InsertBeforeItemId.Value); }
                else if (page.InsertAfterItemId.HasValue) { _db.AddInParameter(dbCommand, "@insert_after_item_id", DbType.Int32, page.InsertAfterItemId.Value); }

                // Each text field is skipped when null or empty, so this method never sends an
                // empty string for these four parameters.
                if (!String.IsNullOrEmpty(page.CustomTitle)) { _db.AddInParameter(dbCommand, "@custom_title", DbType.String, page.CustomTitle); }
                if (!String.IsNullOrEmpty(page.MetaKeywords)) { _db.AddInParameter(dbCommand, "@meta_keywords", DbType.String, page.MetaKeywords); }
                if (!String.IsNullOrEmpty(page.MetaDescription)) { _db.AddInParameter(dbCommand, "@meta_description", DbType.String, page.MetaDescription); }
                if (!String.IsNullOrEmpty(page.MetaRobotXml)) { _db.AddInParameter(dbCommand, "@meta_robot_xml", DbType.Xml, page.MetaRobotXml); }
                if (page.SSLLevel.HasValue) { _db.AddInParameter(dbCommand, "@ssl_level", DbType.Int32, page.SSLLevel); }

                if (page.SiteLayoutId.HasValue) { _db.AddInParameter(dbCommand, "@site_layout_id", DbType.Int32, page.SiteLayoutId); }
                if (page.PublishInd.HasValue) { _db.AddInParameter(dbCommand, "@publish_ind", DbType.Int32, page.PublishInd); }

                // @switch and @menu_item_type are always sent, whatever kind of item is being
                // saved.
                _db.AddInParameter(dbCommand, "@switch", DbType.Int32, page.ActionSwitch);
                _db.AddInParameter(dbCommand, "@menu_item_type", DbType.Int32, page.MenuItemType);

                if(page.LinkToSiteId.HasValue){_db.AddInParameter(dbCommand, "@link_to_site_id", DbType.Int32, page.LinkToSiteId);}
                if(page.LinkToPageTaskId.HasValue){_db.AddInParameter(dbCommand, "@link_to_page_task_id", DbType.Int32, page.LinkToPageTaskId);}
                // @page_function_type and @default_page_ind are also always sent, unlike the link
                // target fields just above.
                _db.AddInParameter(dbCommand, "@page_function_type", DbType.Int32, page.PageFunctionType);
                _db.AddInParameter(dbCommand, "@default_page_ind", DbType.Int32, page.DefaultPageInd);
                if (!String.IsNullOrEmpty(page.OptionsJson)) { _db.AddInParameter(dbCommand, "@task_settings", DbType.String, page.OptionsJson); }

                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUser);

                // Convert.ToInt32 turns a null scalar, as when no row comes back, into 0. A DBNull
                // scalar throws InvalidCastException instead.
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }
        public int PageContentSave(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.IPage page)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_page_content_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@pending_ind", DbType.Boolean, page.PendingInd);
                _db.AddInParameter(dbCommand, "@page_task_id", DbType.Int32, page.PageTaskId);
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, page.SiteId);
                _db.AddInParameter(dbCommand, "@site_layout_id", DbType.Int32, page.SiteLayoutId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);

                // Region XML goes only when SaveStructure is true and the XML is non-empty. A
                // SaveStructure of false sends no @pca_block_xml even if PageRegionXml holds text.
                if (page.SaveStructure && !String.IsNullOrEmpty(page.PageRegionXml))
                {
                    _db.AddInParameter(dbCommand, "@pca_block_xml", DbType.Xml, page.PageRegionXml);
                }
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }
        /// <summary>
        /// A non-null MenuId marks a menu link, removed by its item id; otherwise page.Id is used
        /// as a task id and deleted together with SiteId. Both paths read page.Id.Value, so a page
        /// with no Id throws InvalidOperationException before any call is made. The page path also
        /// needs SiteId. The result is the Id passed in, not a value read back.
        /// </summary>
        public int PageDelete(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.IPage page)
        {
            //Delete an existing link
            if (page.MenuId != null)
            {
                using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_menu_item_delete"))
                {
                    _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(dbCommand, "@site_menu_item_id", DbType.Int32, page.Id.Value);
                    _db.ExecuteNonQuery(dbCommand);
                    return (int)page.Id;
                }
            }
            //Delete a page
            else
            {
                using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_page_delete"))
                {
                    _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(dbCommand, "@task_id", DbType.Int32, page.Id.Value);
                    _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, page.SiteId.Value);
                    _db.ExecuteNonQuery(dbCommand);
                    return (int)page.Id;
                }
            }
        }
        public int PageUpdatePending(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.IPage page, int action)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_page_activate_delete_pending"))
            {
                _db.AddInParameter(dbCommand, "@page_task_id", DbType.Int32, page.PageTaskId.Value);
                _db.AddInParameter(dbCommand, "@pending_action", DbType.Int32, action);
                _db.ExecuteNonQuery(dbCommand);
                return (int)page.PageTaskId;
            }
        }
        /// <summary>
        /// Moves one page task to newLayoutId and carries PendingInd along. Returns the task id
        /// passed in rather than a database result.
        /// </summary>
        public int PageChangeLayout(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.IPage page, int newLayoutId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_page_change_layout"))
            {
                _db.AddInParameter(dbCommand, "@page_task_id", DbType.Int32, page.PageTaskId.Value);
                _db.AddInParameter(dbCommand, "@new_site_layout_id", DbType.Int32, newLayoutId);
                _db.AddInParameter(dbCommand, "@pending_ind", DbType.Boolean, page.PendingInd);
                _db.ExecuteNonQuery(dbCommand);
                return (int)page.PageTaskId;
            }
        }
        /// <summary>
        /// publishInd goes through as an int, not a bool, so any value the caller picks reaches the
        /// procedure unchanged.
        /// </summary>
        public int PageUpdatePublish(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.IPage page, int publishInd)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_page_publish_unpublish"))
            {
                _db.AddInParameter(dbCommand, "@page_task_id", DbType.Int32, page.PageTaskId.Value);
                _db.AddInParameter(dbCommand, "@publish_ind", DbType.Int32, publishInd);
                _db.ExecuteNonQuery(dbCommand);
                return (int)page.PageTaskId;
            }
        }
        /// <summary>
        /// Returns an open reader built inside the using block. The caller owns it and must close
        /// it once the rows are read.
        /// </summary>
        public IDataReader SpecialtyPagesGet(int siteId, int specialtyPageType)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_get_menu_items_single"))
            {
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, siteId);
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@specialty_page_type", DbType.Int32, specialtyPageType);
                return _db.ExecuteReader(dbCommand);
            }
        }
        public int BulkAddPages(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.IPage page, string pageXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_bulk_add_page_save"))
            {
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, page.SiteId);
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                if (page.Id.HasValue) { _db.AddInParameter(dbCommand, "@site_menu_item_id", DbType.Int32, page.Id.Value); }

                _db.AddInParameter(dbCommand, "@site_menu_id", DbType.Int32, page.MenuId);
                if (page.ParentId.HasValue) { _db.AddInParameter(dbCommand, "@parent_item_id", DbType.Int32, page.ParentId.Value); }

                if (page.SiteLayoutId.HasValue) { _db.AddInParameter(dbCommand, "@site_layout_id", DbType.Int32, page.SiteLayoutId); }
                if (page.PublishInd.HasValue) { _db.AddInParameter(dbCommand, "@publish_ind", DbType.Int32, page.PublishInd); }

                if (!String.IsNullOrEmpty(pageXml)) { _db.AddInParameter(dbCommand, "@pages_xml", DbType.Xml, pageXml); }
                
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUser);

                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }
        #endregion
        #region Layout
        /// <summary>
        /// Each nullable filter becomes a parameter only when it has a value. Passing all three as
        /// null sends just the school and site.
        /// </summary>
        public IDataReader SiteLayoutsGet(int siteId, bool? pendingInd, int? siteLayoutId, int? displayColumns)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_get_layouts"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, siteId);
                if (pendingInd.HasValue) { _db.AddInParameter(dbCommand, "@pending_ind", DbType.Boolean, pendingInd.Value); }
                if (siteLayoutId.HasValue) { _db.AddInParameter(dbCommand, "@site_layout_id", DbType.Int32, siteLayoutId.Value); }
                if (displayColumns.HasValue) { _db.AddInParameter(dbCommand, "@display_columns", DbType.Int32, displayColumns.Value); }
                return _db.ExecuteReader(dbCommand);
            }
        }
        /// <summary>
        /// Sends the school, site and a source layout id, and hands back the reader of compatible
        /// layouts. As with the other readers here, the caller must close it.
        /// </summary>
        public IDataReader ToSiteLayoutsGet(int siteId, int siteLayoutId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_layout_get_compatible_layout"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, siteId);
                _db.AddInParameter(dbCommand, "@site_layout_id", DbType.Int32, siteLayoutId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Only SiteId and SiteLayoutId are read from page, and SiteLayoutId is sent as the target
        /// even when it has no value. The list of affected pages travels in pageXml, which is left
        /// out when empty.
        /// </summary>
        public int BulkChangeLayout(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.IPage page, string pageXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_bulk_change_layout_save"))
            {
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, page.SiteId);
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@to_site_layout_id", DbType.Int32, page.SiteLayoutId);

                if (!String.IsNullOrEmpty(pageXml)) { _db.AddInParameter(dbCommand, "@pages_xml", DbType.Xml, pageXml); }

                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }
        /// <summary>
        /// Returns a DataSet, so the rows are fully loaded before the command is disposed and the
        /// caller has no reader to close.
        /// </summary>
        public DataSet SiteLayoutDetail(int siteLayoutId, bool? pendingInd)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_layout_detail"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_layout_id", DbType.Int32, siteLayoutId);
                if (pendingInd.HasValue) { _db.AddInParameter(dbCommand, "@pending_ind", DbType.Boolean, pendingInd.Value); }
                return _db.ExecuteDataSet(dbCommand);
            }
        }
        /// <summary>
        /// A SiteLayoutId with a value targets that layout; without one, the parameter is left out
        /// of the call. SiteStyleId, Description and PendingInd are always sent.
        /// </summary>
        public int SiteLayoutSave(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.ISiteLayout siteLayout)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_layout_save"))
            {
                if (siteLayout.SiteLayoutId.HasValue) { _db.AddInParameter(dbCommand, "@site_layout_id", DbType.Int32, siteLayout.SiteLayoutId.Value); }
                _db.AddInParameter(dbCommand, "@pending_ind", DbType.Boolean, siteLayout.PendingInd);
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, siteLayout.SiteId);
                _db.AddInParameter(dbCommand, "@description", DbType.String, siteLayout.Description);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(dbCommand, "@site_style_id", DbType.Int32, siteLayout.SiteStyleId);
                // Structure XML goes only when SaveStructure is true. RegionXml and BlockXml are
                // each checked on their own, so one can be sent without the other.
                if (siteLayout.SaveStructure) {
                    if(!String.IsNullOrEmpty(siteLayout.RegionXml)){_db.AddInParameter(dbCommand, "@body_structure", DbType.Xml, siteLayout.RegionXml); }
                    if(!String.IsNullOrEmpty(siteLayout.BlockXml)){_db.AddInParameter(dbCommand, "@block_xml", DbType.Xml, siteLayout.BlockXml); }
                }
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }
        /// <summary>
        /// Needs SiteLayoutId to have a value, or .Value throws before any call. Returns that same
        /// id.
        /// </summary>
        public int SiteLayoutDelete(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.ISiteLayout siteLayout)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_layout_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_layout_id", DbType.Int32, siteLayout.SiteLayoutId.Value);
                _db.ExecuteNonQuery(dbCommand);
                return (int)siteLayout.SiteLayoutId;
            }
        }
        public int SiteLayoutUpdatePending(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.ISiteLayout siteLayout, int action)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_layout_activate_delete_pending"))
            {
                _db.AddInParameter(dbCommand, "@site_layout_id", DbType.Int32, siteLayout.SiteLayoutId.Value);
                _db.AddInParameter(dbCommand, "@pending_action", DbType.Int32, action);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(dbCommand);
                return (int)siteLayout.SiteLayoutId;
            }
        }
        #endregion
        #region Style
        /// <summary>
        /// returnCounts is always sent as given. contentId narrows the call only when it has a
        /// value.
        /// </summary>
        public DataSet SiteStyleListGet(int siteId,int? contentId, int returnCounts)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_style_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, siteId);
                _db.AddInParameter(dbCommand, "@return_counts", DbType.Int32, returnCounts);
                if (contentId.HasValue) { _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, contentId.Value); }
                return _db.ExecuteDataSet(dbCommand);
            }
        }
        public DataSet SiteStyleGet(int siteId, int styleId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_style_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, siteId);
                if (styleId > 0)
                {
                    _db.AddInParameter(dbCommand, "@site_style_id", DbType.Int32, styleId);
                }
                else
                {
                    _db.AddInParameter(dbCommand, "@default", DbType.Boolean, true);
                }
                return _db.ExecuteDataSet(dbCommand);
            }
        }
        public int SiteStyleSave(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.ISiteStyle style)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_style_save"))
            {
                if (style.Id.HasValue) { _db.AddInParameter(dbCommand, "@site_style_id", DbType.Int32, style.Id.Value); }
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, style.SiteId);
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@style_type_id", DbType.Int32, style.StyleTypeId);
                _db.AddInParameter(dbCommand, "@style_mode_id", DbType.Int32, style.StyleModeId);

                _db.AddInParameter(dbCommand, "@style_name", DbType.String, style.Name);
                // @option_values is always present: a null or empty SettingsString is sent as
                // String.Empty, so this parameter never carries a null.
                if (!String.IsNullOrEmpty(style.SettingsString)) { _db.AddInParameter(dbCommand, "@option_values", DbType.String, style.SettingsString); } else { _db.AddInParameter(dbCommand, "@option_values", DbType.String, System.String.Empty); }
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // Only StyleTypeId 4 adds @default true; every other type leaves the parameter
                // out.
                if (style.StyleTypeId == 4) { _db.AddInParameter(dbCommand, "@default", DbType.Boolean, true); }
                // Content options XML and element CSS XML go only when SaveDetail is true, each
                // checked on its own and sent only when non-empty.
                if (style.SaveDetail)
                {
                    if (!String.IsNullOrEmpty(style.ContentOptionsXml)) { _db.AddInParameter(dbCommand, "@site_style_content_xml", DbType.Xml, style.ContentOptionsXml); }
                    if (!String.IsNullOrEmpty(style.ElementCssXml))     { _db.AddInParameter(dbCommand, "@element_css_values_xml", DbType.Xml, style.ElementCssXml); }
                }               
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }
        /// <summary>
        /// Deletes by style id alone. Id must have a value, or .Value throws before the call, and
        /// that id is what comes back.
        /// </summary>
        public int SiteStyleDelete(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.ISiteStyle siteStyle)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_style_delete"))
            {
                _db.AddInParameter(dbCommand, "@site_style_id", DbType.Int32, siteStyle.Id.Value);
                _db.ExecuteNonQuery(dbCommand);
                return (int)siteStyle.Id;
            }
        }
        /// <summary>
        /// Returns an open reader for the site's custom CSS. The caller must close it after
        /// reading.
        /// </summary>
        public IDataReader SiteStyleCustomGet(int siteId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_style_custom_css_get"))
            {
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, siteId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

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
    }
}
