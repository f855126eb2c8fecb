/*
 * Runs the school's stored procedures for site settings, import, styles, fonts, images, redirects,
 * search crawling and dashboard panels. Each method builds one command through _db, binds its
 * parameters and returns a reader, a DataSet, a scalar or an output value. Nearly every call is
 * scoped by the SchoolId member shared across this partial class. The exceptions are methods that
 * pass another school's id or no school at all. Optional inputs are handled in two ways: some
 * methods omit a parameter when its value is null or empty, so the procedure's own default
 * applies, while others bind nullable values directly. Methods returning an IDataReader hand an
 * open reader to the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;


using quateBex.nBusObjInterfaces.nPageEngine;


namespace quateBex
{
    public partial class cSqlDataProvider
    {
        #region Site

        /// <summary>
        /// Writes the site's custom CSS text and returns the first column of the first row the
        /// procedure yields, converted to int. Convert.ToInt32 turns a null scalar (no rows
        /// returned) into 0 but throws InvalidCastException on DBNull. A 0 result can therefore
        /// mean no row came back, and the same rule holds for every ExecuteScalar call below.
        /// </summary>
        public int SiteStyleCustomSave(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.ISite site)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_style_custom_css_save"))
            {
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, site.SiteId);
                _db.AddInParameter(cmd, "@style_custom_css", DbType.String, site.CustomCss);

                return Convert.ToInt32(_db.ExecuteScalar(cmd));

            }
        }

        /// <summary>
        /// Every nullable filter is bound even when null, unlike SiteStyleTemplatesGet, which omits
        /// absent values, so this procedure always receives all seven arguments. Disposing the
        /// command at the end of the using block does not close the returned reader, so the caller
        /// must dispose it to release its connection.
        /// </summary>
        public System.Data.IDataReader BlockLoadOptionsGet(int loggedInUser, int? contentId, int? siteId, int? detailPageFunctionType, int? showallPageFunctionType, int? secondaryDetailPageFunctionType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.block_load_options_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                _db.AddInParameter(cmd, "@detail_page_function_type", DbType.Int32, detailPageFunctionType);
                _db.AddInParameter(cmd, "@showall_page_function_type", DbType.Int32, showallPageFunctionType);
                _db.AddInParameter(cmd, "@secondary_detail_page_function_type", DbType.Int32, secondaryDetailPageFunctionType);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Reads load options for one page function type for the current school and user. The
        /// caller owns and must close the returned reader, as with BlockLoadOptionsGet.
        /// </summary>
        public System.Data.IDataReader PageLoadOptionsGet(int loggedInUser, int pageFunctionType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.page_load_options_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(cmd, "@page_function_type", DbType.Int32, pageFunctionType);

                return _db.ExecuteReader(cmd);
            }
        }

        public DataSet SiteSettingsGet(int siteId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_settings_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, siteId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        public DataSet SiteSettingsListGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_settings_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        public int SiteSettingsSave(int loggedInUser, ISiteSettings siteSettings, string siteUrlXml, string metaInformationXml, string menuXML)
        {
            int siteId;

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_settings_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, siteSettings.SiteId.Value);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, cNull.GetNull(siteSettings.ShortDescription));
                _db.AddInParameter(dbCommand, "@site_url", DbType.Xml, cNull.GetNull(siteUrlXml));
                _db.AddInParameter(dbCommand, "@view_access", DbType.Boolean, siteSettings.ViewAccess);
                _db.AddInParameter(dbCommand, "@show_emergency_bulletin", DbType.Boolean, siteSettings.ShowEmergencyBulletin);
                _db.AddInParameter(dbCommand, "@title_prepend", DbType.String, cNull.GetNull(siteSettings.TitlePrepend));
                _db.AddInParameter(dbCommand, "@title_append", DbType.String, cNull.GetNull(siteSettings.TitleAppend));
                _db.AddInParameter(dbCommand, "@favicon_filename", DbType.String, cNull.GetNull(siteSettings.FaviconFilename));
                _db.AddInParameter(dbCommand, "@homeicon", DbType.String, cNull.GetNull(siteSettings.HomeIcon));
                _db.AddInParameter(dbCommand, "@meta_information", DbType.Xml, cNull.GetNull(metaInformationXml));
                _db.AddInParameter(dbCommand, "@google_analytics", DbType.String, cNull.GetNull(siteSettings.GoogleAnalytics));
                // FieldsToNull passes through cNull.ConvertToCommaSepString, so the whole list
                // reaches the procedure as one string parameter rather than one parameter per
                // field.
                _db.AddInParameter(dbCommand, "@fields_to_null", DbType.String, cNull.GetNull(cNull.ConvertToCommaSepString(siteSettings.FieldsToNull)));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(dbCommand, "@deleted", DbType.Int32, siteSettings.DeleteInd);
                _db.AddInParameter(dbCommand, "@mobile_menu_show_phone", DbType.Boolean, siteSettings.ShowMobileMenuPhone);
                _db.AddInParameter(dbCommand, "@mobile_menu_show_tablet", DbType.Boolean, siteSettings.ShowMobileMenuTablet);
                _db.AddInParameter(dbCommand, "@enable_omniture", DbType.Boolean, siteSettings.EnableOmniture);
                _db.AddInParameter(dbCommand, "@omniture_account", DbType.String, cNull.GetNull(siteSettings.OmnitureAccount));
                _db.AddInParameter(dbCommand, "@menu_xml", DbType.Xml, cNull.GetNull(menuXML));
                _db.AddInParameter(dbCommand, "@default_ind", DbType.Boolean, siteSettings.Default);
                // @status_id is added only when StatusId has a value. Otherwise the parameter is
                // absent and the procedure's default is used instead of an explicit null.
                if (siteSettings.StatusId != null)
                {
                    _db.AddInParameter(dbCommand, "@status_id", DbType.Int32, siteSettings.StatusId.Value);
                }

                _db.AddInParameter(dbCommand, "@site_url_str", DbType.String, cNull.GetNull(siteSettings.SiteUrl));

                // The size 4 matches the four bytes of an Int32. An output value can only be read
                // after the command has executed, which is why GetParameterValue follows
                // ExecuteNonQuery.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);
                // Convert.ToInt32 throws InvalidCastException if the procedure leaves @return_id
                // as DBNull.
                siteId = Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
            return siteId;
        }

        /// <summary>
        /// Binds schoolIdToImport rather than the current SchoolId, so this reads the data of any
        /// school named by the caller. That data can then be written into the current school
        /// through SiteImportSave.
        /// </summary>
        public System.Data.IDataReader SiteImportGet(int schoolIdToImport)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_import_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolIdToImport);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Writes a source site, supplied as a set of XML snapshots on siteSettings, into the
        /// current school's site identified by SiteId, which must be non-null. The returned number
        /// comes from ExecuteNonQuery. For SQL Server that is the count of rows affected, or -1
        /// when the procedure sets NOCOUNT on, so it is not a reliable success flag.
        /// </summary>
        public int SiteImportSave(int loggedInUser, ISiteSettings siteSettings)
        {
            int rowsAffected;

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_import_save"))
            {
                _db.AddInParameter(dbCommand, "@to_school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@to_site_id", DbType.Int32, siteSettings.SiteId.Value);
                _db.AddInParameter(dbCommand, "@from_site_xml", DbType.Xml, cNull.GetNull(siteSettings.SiteXml));
                _db.AddInParameter(dbCommand, "@from_site_layout_xml", DbType.Xml, cNull.GetNull(siteSettings.SiteLayoutXml));
                _db.AddInParameter(dbCommand, "@from_site_layout_block_xml", DbType.Xml, cNull.GetNull(siteSettings.SiteLayoutBlockXml));
                _db.AddInParameter(dbCommand, "@from_site_style_xml", DbType.Xml, cNull.GetNull(siteSettings.SiteStyleXml));
                _db.AddInParameter(dbCommand, "@from_site_style_element_xml", DbType.Xml, cNull.GetNull(siteSettings.SiteStyleElementXml));
                _db.AddInParameter(dbCommand, "@from_site_style_content_xml", DbType.Xml, cNull.GetNull(siteSettings.SiteStyleContentXml));
                _db.AddInParameter(dbCommand, "@from_site_font_google_xml", DbType.Xml, cNull.GetNull(siteSettings.SiteFontGoogleXml));
                _db.AddInParameter(dbCommand, "@from_site_font_google_link_xml", DbType.Xml, cNull.GetNull(siteSettings.SiteFontGoogleLinkXml));
                _db.AddInParameter(dbCommand, "@from_site_font_school_xml", DbType.Xml, cNull.GetNull(siteSettings.SiteFontSchoolXml));
                _db.AddInParameter(dbCommand, "@log_user_id", DbType.Int32, loggedInUser);

                rowsAffected = _db.ExecuteNonQuery(dbCommand);
            }
            return rowsAffected;
        }

        #endregion

        #region StyleSheet

        /// <summary>
        /// Lists style modes for one style type. No school id is bound, so the result does not
        /// depend on SchoolId.
        /// </summary>
        public System.Data.IDataReader SiteStyleModesGet(int styleTypeId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.style_modes_get"))

            {
                _db.AddInParameter(dbCommand, "@style_type_id", System.Data.DbType.Int32, styleTypeId);

                return _db.ExecuteReader(dbCommand);
            }

        }

        public System.Data.IDataReader SiteStyleTemplatesGet(int? styleTypeId, int? styleModeId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_style_meta_get_templates"))
            {
                if (styleTypeId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@style_type_id", System.Data.DbType.Int32, styleTypeId);
                }

                if (styleModeId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@style_mode_id", System.Data.DbType.Int32, styleModeId);
                }

                return _db.ExecuteReader(dbCommand);
            }

        }

        public System.Data.IDataReader SiteStyleComponentsGet(int styleTypeId, int styleModeId, int ContentTypeId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_style_meta_get_template_components"))

            {
                _db.AddInParameter(dbCommand, "@style_type_id", System.Data.DbType.Int32, styleTypeId);
                _db.AddInParameter(dbCommand, "@style_mode_id", System.Data.DbType.Int32, styleModeId);
                _db.AddInParameter(dbCommand, "@content_id", System.Data.DbType.Int32, ContentTypeId);

                return _db.ExecuteReader(dbCommand);
            }

        }


        #endregion

        #region Fonts

        /// <summary>
        /// Reads the chosen fonts of one site of the current school. The caller must close the
        /// returned reader.
        /// </summary>
        public System.Data.IDataReader SiteFontGet(int siteId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_font_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", System.Data.DbType.Int32, siteId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Sends the site's whole font selection as one XML list in a single call, so the procedure
        /// can replace the set at once. FontListXml is bound as given, without cNull.GetNull, and
        /// the result follows the ExecuteScalar rule described at SiteStyleCustomSave.
        /// </summary>
        public int SiteFontSave(ISiteFonts font)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_font_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", System.Data.DbType.Int32, font.SiteId);
                _db.AddInParameter(dbCommand, "@font_id_list", System.Data.DbType.Xml, font.FontListXml);

                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }
        #endregion

        #region Images

        public int SiteImageSave(int loggedInUserId, ISiteImage image)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_image_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", System.Data.DbType.Int32, image.SiteId);
                _db.AddInParameter(dbCommand, "@image_id", System.Data.DbType.Int32, image.ImageId);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, image.ShortDescription);
                _db.AddInParameter(dbCommand, "@filename", DbType.String, image.FileName);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        /// <summary>
        /// Lists the images stored for one site of the current school; the returned reader stays
        /// open until the caller closes it.
        /// </summary>
        public System.Data.IDataReader SiteImageListGet(int siteId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_image_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, siteId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Deletes by image id within the current school. It returns every result set the procedure
        /// produces as a DataSet rather than a row count.
        /// </summary>
        public DataSet SiteImageDelete(ISiteImage image)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_image_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@image_id", System.Data.DbType.Int32, image.ImageId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        #endregion

        #region Google Fonts

        /// <summary>
        /// Reads the Google font settings of one site of the current school; the caller must close
        /// the returned reader.
        /// </summary>
        public System.Data.IDataReader SiteFontGoogleGet(int siteId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_font_google_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", System.Data.DbType.Int32, siteId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Saves the stylesheet link and the font list XML together in one call, so both describe
        /// the same selection. The result is converted like SiteStyleCustomSave's.
        /// </summary>
        public int SiteFontGoogleSave(ISiteFontsGoogle fontGoogle)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_font_google_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", System.Data.DbType.Int32, fontGoogle.SiteId);
                _db.AddInParameter(dbCommand, "@link", System.Data.DbType.String, fontGoogle.Link);
                _db.AddInParameter(dbCommand, "@font_list", System.Data.DbType.Xml, fontGoogle.FontGoogleListXml);

                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        #endregion

        #region Redirect

        public System.Data.IDataReader SiteRedirectListGet(string searchString)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_website_redirect_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                if (!String.IsNullOrEmpty(searchString))
                {
                    _db.AddInParameter(dbCommand, "@search_str", DbType.String, searchString);
                }
                return _db.ExecuteReader(dbCommand);
            }
        }

        public bool SiteRedirectBulkActions(int active, string ids)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_website_redirect_bulk_action"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@active", DbType.Int32, active);
                if (!String.IsNullOrEmpty(ids))
                {
                    _db.AddInParameter(dbCommand, "@ids_to_update", DbType.String, ids);
                }

                _db.ExecuteScalar(dbCommand);

                return true;
            }
        }

        /// <summary>
        /// A redirect points either at a page of a site or at a plain URL, and the save binds
        /// parameters for only one of those targets.
        /// </summary>
        public int SiteRedirectSave(int loggedInUserId, ISiteRedirect siteRedirect)
        {
            int rsltsiteRedirectId;

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_website_redirect_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // @redirect_id is sent only for a positive Id. A null, zero or negative Id leaves
                // it out, so Id = 0 and Id = null reach the procedure identically.
                if (siteRedirect.Id != null)
                {
                    if (siteRedirect.Id > 0)
                    {
                        _db.AddInParameter(dbCommand, "@redirect_id", DbType.Int32, siteRedirect.Id.Value);
                    }
                }
                _db.AddInParameter(dbCommand, "@old_url", DbType.String, siteRedirect.FromUrl);
                // A set ToPageTaskId selects the page target, and then ToSiteId must also have a
                // value or .Value throws InvalidOperationException. Otherwise only ToUrl is sent,
                // so page and URL targets are never bound together.
                if (siteRedirect.ToPageTaskId != null)
                {
                    _db.AddInParameter(dbCommand, "@redirect_to_site_id", DbType.Int32, siteRedirect.ToSiteId.Value);
                    _db.AddInParameter(dbCommand, "@redirect_to_task_id", DbType.Int32, siteRedirect.ToPageTaskId.Value);
                }
                else
                {
                    _db.AddInParameter(dbCommand, "@redirect_to_url", DbType.String, siteRedirect.ToUrl); ;
                }
                _db.AddInParameter(dbCommand, "@active_ind", DbType.Boolean, siteRedirect.Active);

                // The returned id follows the ExecuteScalar conversion rule: no row gives 0,
                // DBNull throws.
                rsltsiteRedirectId = Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
            return rsltsiteRedirectId;
        }

        public int SiteRedirectDelete(int loggedInUserId, ISiteRedirect siteRedirect)
        {
            int rsltsiteRedirectId;

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.site_website_redirect_delete"))
            {
                _db.AddInParameter(dbCommand, "@redirect_id", DbType.Int32, siteRedirect.Id.Value);

                rsltsiteRedirectId = Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
            return rsltsiteRedirectId;
        }

        #endregion

        #region iSearch

        /// <summary>
        /// Runs the crawl source query with no parameters at all, so unlike the other readers here
        /// it is not limited to the current SchoolId.
        /// </summary>
        public System.Data.IDataReader CrawlSitesGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.search_page_app_get"))
            {
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Stores a crawled page's title and text for site search under its site and task ids,
        /// within the current school.
        /// </summary>
        public void CrawlPageHtmlSet(int siteId, int taskId, string pageTitle, string pageData, bool NoIndex)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.search_page_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@site_id", System.Data.DbType.Int32, siteId);
                _db.AddInParameter(dbCommand, "@task_id", System.Data.DbType.Int32, taskId);
                _db.AddInParameter(dbCommand, "@task_name", System.Data.DbType.String, pageTitle);

                _db.AddInParameter(dbCommand, "@page_data", DbType.String, pageData);
                // @no_index is bound, as 1, only when NoIndex is true. For false the parameter is
                // absent and the procedure's default applies.
                if (NoIndex) {
                    _db.AddInParameter(dbCommand, "@no_index", DbType.Int32, 1);
                }

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region DashBoard

        public System.Data.IDataReader SitePanelsGet(int siteId, bool? pendingInd, int? sitePanelId, int? displayColumns)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_panels_get"))
            
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                if(pendingInd.HasValue)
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
        /// Returns every result set of the panel detail query in one DataSet. pendingInd follows
        /// the same omit-when-null rule as SitePanelsGet.
        /// </summary>
        public System.Data.DataSet SitePanelDetail(int sitePanelId, bool? pendingInd)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_panel_detail"))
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

        public int SitePanelSave(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.ISitePanel sitePanel)
        {
            int panelId;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_panel_save"))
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
                // Structure XML is sent only when SaveStructure is true, and each string only when
                // it is non-empty. An empty RegionXml or BlockXml thus reaches the procedure the
                // same as an absent one, and with SaveStructure false neither is sent whatever it
                // holds.
                if (sitePanel.SaveStructure)
                {
                    if (!String.IsNullOrEmpty(sitePanel.RegionXml))
                    {
                        _db.AddInParameter(cmd, "@body_structure", DbType.Xml, sitePanel.RegionXml);
                    }
                    if (!String.IsNullOrEmpty(sitePanel.BlockXml))
                    {
                        _db.AddInParameter(cmd, "@block_xml", DbType.Xml, sitePanel.BlockXml);
                    }
                }

                // A DBNull scalar makes Convert.ToInt32 throw InvalidCastException, and no row at
                // all yields 0.
                panelId = Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
            return panelId;
        }

        #endregion 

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
    }
}
