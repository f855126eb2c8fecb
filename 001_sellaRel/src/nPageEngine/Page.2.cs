/*
 * Represents one entry of a site menu: a page, link or placeholder, loaded from database rows for
 * a given school through the page-engine data provider and cCBO. Static readers return flat row
 * lists, which CreatePageHierarchy links into a parent/child tree using Id and ParentId; the
 * remaining static helpers search that tree, mark active branches, filter it by menu and trim it
 * by depth. PageDetailGet builds a full page from a six-table result set in a fixed order, because
 * each later table attaches content blocks and panels to regions created by earlier ones. Writes
 * serialize Options to OptionsJson, and PageRegions to PageRegionXml when SaveStructure is set,
 * before passing the object to the provider. Two known SQL error messages are converted into
 * cBLException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nPageEngine;
using quateBex.nDalInterfaces;
using clEnum.nEnum;
using Newtonsoft.Json;

namespace sellaRel.nPageEngine
{
    /// <summary>
    /// A Page that is part of a Site Management site.
    /// (Essentially a subset of information about a TASK business object)
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    [KnownType(typeof(Page))]
    public class Page : BaseObj, IPage
    {
        #region Constants

        /// <summary>
        /// Both messages are matched as substrings of SqlException.Message in CreateObject and
        /// UpdateObject. The text must match what the database raises exactly; otherwise the
        /// original SqlException is rethrown unwrapped.
        /// </summary>
        protected const string ErrorDuplicatePage = "Site Management: Duplicate Page Error";
        protected const string ErrorInvalidParentMove = "Site Management: Cannot move parent to landing page";

        #endregion

        #region Enums

        /// <summary>
        /// Compared against the int MenuItemType property. FindPageByUrl skips items of type Url
        /// (2), so an external link whose path happens to equal a page URL is never returned as
        /// that page.
        /// </summary>
        public enum MenuItemTypes
        {
            Page = 1,
            Url = 2,
            FirstChild = 3,
            ExistingPage = 4
        }

        /// <summary>
        /// Compared against the int PageFunctionType property through a cast in
        /// FindDefaultSpecialtyPage. The numbers must stay aligned with the stored
        /// page_function_type values.
        /// </summary>
        public enum PageFunctionTypes
        {
            Standard = 0,
            AthleticTeamPage = 1,
            AthleticSchedulePage = 2,
            AthleticOpponentPage = 3,
            AthleticLocationPage = 4,
            AnnouncementDetail = 5,
            Course = 6,
            EventDetail = 7,
            ListDetail = 8,
            NewsDetail = 9,
            SearchResults = 10,
            Calendar = 11,
            NewsArchive = 12,
            TeamDetail = 13,
            CurriculumDetail = 14
        }

        #endregion

        #region Fields

        /// <summary>
        /// The menu item id. Child items refer to it through ParentId, and CreatePageHierarchy,
        /// FindPageById and BulkChangeLayoutXML all use it as the item's key.
        /// </summary>
        [DALColumn("site_menu_item_id")]
        [DALColumn("menu_item_id")]
        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        [DALColumn("menu_id")]
        [DALColumn("site_menu_id")]
        public int? MenuId { get; set; }

        [DataMember]
        [DALColumn("site_menu_name")]
        public string MenuName { get; set; }

        /// <summary>
        /// A null ParentId or a value of 1 marks a top-level item in CreatePageHierarchy. Only
        /// values above 1 link an item to a parent, and MarkActiveById stops climbing when it
        /// reaches such a top-level item.
        /// </summary>
        [DALColumn("parent_menu_item_id")]
        [DataMember]
        public int? ParentId { get; set; }

        /// <summary>
        /// Null for menu items that carry no page task. FindFirstChildPage skips those items,
        /// SitePagesGet never stars them, and CrawlPageHtmlSet refuses to run without a value.
        /// </summary>
        [DataMember]
        [DALColumn("page_task_id")]
        [DALColumn("task_id")]
        public int? PageTaskId { get; set; }

        /// <summary>
        /// Nullable on purpose. FindFirstChildPage and GetMenuPages treat null as published, and
        /// only an explicit false counts as unpublished in SitePagesGet.
        /// </summary>
        [DALColumn("publish_ind")]
        [DataMember]
        public bool? PublishInd { get; set; }

        [DataMember]
        [DALColumn("page_pending_ind")]
        [DALColumn("pending_ind")]
        public bool PendingInd { get; set; }

        [DALColumn("parent_task_id")]
        public int ParentTaskId { get; set; }

        [DALColumn("short_description")]
        [DALColumn("name")]
        [DALColumn("task")]
        [DALColumn("page_name")]
        [DataMember]
        public string Name { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }

        [DALColumn("menu_path_name")]
        [DataMember]
        public string PageUrl { get; set; }

        /// <summary>
        /// Derived from PageUrl, with at most one leading slash removed. For example "/about" gives
        /// "#about", "about" also gives "#about", and "//x" gives "#/x". A null or empty PageUrl
        /// gives null.
        /// </summary>
        [DataMember]
        public string PageHash
        {
            get
            {
                if (string.IsNullOrEmpty(PageUrl))
                    return null;
                var hash = PageUrl;
                if (hash.StartsWith("/"))
                {
                    hash = hash.Remove(0, 1);
                }
                return "#" + hash;
            }
        }

        [DataMember]
        public bool ScrollSpyEnabled { get; set; }

        [DALColumn("link_url")]
        [DataMember]
        public string LinkUrl { get; set; }

        [DataMember]
        [DALColumn("link_url_new_window")]
        public bool LinkNewWindow { get; set; }

        /// <summary>
        /// CreatePageHierarchy raises a top-level Level below 1 to 1; child levels keep their
        /// loaded values. GetLevelPages counts depth itself and does not read this property.
        /// </summary>
        [DALColumn("level")]
        [DataMember]
        public int Level { get; set; }

        [DALColumn("menu_hierarchy_string")]
        public string PageHierarchyString { get; set; }

        [DALColumn("custom_title")]
        [DataMember]
        public string CustomTitle { get; set; }

        [DataMember]
        [DALColumn("meta_keywords")]
        public string MetaKeywords { get; set; }

        [DALColumn("meta_description")]
        [DataMember]
        public string MetaDescription { get; set; }

        [DataMember]
        [DALColumn("ssl_level")]
        public int? SSLLevel { get; set; }

        [DataMember]
        [DALColumn("is_parent_ind")]
        public bool IsParentInd { get; set; }

        [DALColumn("site_layout_id")]
        [DataMember]
        public int? SiteLayoutId { get; set; }

        [DALColumn("site_id")]
        [DataMember]
        public int? SiteId { get; set; }

        [DALColumn("layout_has_pca")]
        [DataMember]
        public bool? LayoutHasPCA { get; set; }

        [DALColumn("layout_description")]
        [DataMember]
        public string LayoutDescription { get; set; }

        [DALColumn("page_function_type")]
        [DataMember]
        public int PageFunctionType { get; set; }

        [DataMember]
        [DALColumn("page_function_type_name")]
        public string PageFunctionTypeName { get; set; }

        [DALColumn("default_page_ind")]
        [DataMember]
        public bool DefaultPageInd { get; set; }

        [DALColumn("has_pending_version_ind")]
        [DataMember]
        public bool HasPendingVersion { get; set; }

        [DALColumn("specialty_page_type")]
        [DataMember]
        public int SpecialtyPageType { get; set; }

        [DALColumn("link_to_site_id")]
        [DataMember]
        public int? LinkToSiteId { get; set; }

        [DataMember]
        [DALColumn("link_to_page_task_id")]
        public int? LinkToPageTaskId { get; set; }

        [DataMember]
        [DALColumn("menu_item_type")]
        public int MenuItemType { get; set; }

        /// <summary>
        /// Child items. The list stays null until AddChildPages finds at least one child, which is
        /// why every tree walker checks for null.
        /// </summary>
        [DataMember]
        public List<Page> Pages { get; set; }

        [DataMember]
        public SiteLayout SiteLayout { get; set; }

        [DataMember]
        public List<PageRegion> PageRegions { get; set; }

        // Used in move actions
        [DataMember]
        public int? InsertAfterItemId { get; set; }

        // Used in move actions
        [DataMember]
        public int? InsertBeforeItemId { get; set; }

        // Used in move actions
        [DataMember]
        public int? ActionSwitch { get; set; }

        /// <summary>
        /// Set by MarkActiveByTaskId and MarkActiveById on a page and all its ancestors, and
        /// cleared by ClearActive. GetLevelPages descends through the first Active page it finds at
        /// each level.
        /// </summary>
        [DataMember]
        public bool Active { get; set; }

        /// <summary>
        /// Only ClearActiveAndCurrent resets this flag among the code here; nothing here sets it.
        /// </summary>
        [DataMember]
        public bool Current { get; set; }

        /// <summary>
        /// Filled from the task_settings JSON in PageDetailGet, and serialized into OptionsJson by
        /// GenerateOptionsJson before every create or update.
        /// </summary>
        [DataMember]
        public Dictionary<string, object> Options { get; set; }

        /// <summary>
        /// Written as the "pg" attribute of each Item in GetBulkAddPagesXML.
        /// </summary>
        [DataMember]
        public int pgNbr { get; set; }

        // If true, build and save this page's PageRegion list
        // passed into this class as an XML string and can be loaded in via the PageRegionXml property
        public bool SaveStructure { get; set; }

        // Formatted XML string of this page's PageRegions
        public string PageRegionXml { get; set; }

        // Property holding the Json version of the Options dictionary object
        public string OptionsJson { get; set; }

        #endregion

        #region Class Methods

        /// <summary>
        /// Logs the read first, then fills a flat list for one menu. It stamps school_id on every
        /// item so that later saves on those items pass their required check, and then links the
        /// items into a tree. If the fill yields null, the method returns null rather than an empty
        /// list.
        /// </summary>
        public static List<Page> PagesGet(int schoolId, int menuId, int loggedInUserId)
        {
            var methodName = "SiteMenu.PagesGet";

            cLogger.LogBLAction(schoolId, loggedInUserId, methodName, cEnum.ActionType.Show);

            List<Page> retObj = null;
            var pageList = cCBO.FillList<Page>(((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).PagesGet(menuId));
            if (pageList != null)
            {
                pageList.ForEach(item => item.school_id = schoolId);
                retObj = CreatePageHierarchy(pageList);
            }

            return retObj;
        }

        /// <summary>
        /// Delegates with serverLevel fixed at 2.
        /// </summary>
        public static List<Page> SitePagesGet(int schoolId, int siteId, int loggedInUserId, bool markUnpublished)
        {
            return SitePagesGet(schoolId, siteId, loggedInUserId, markUnpublished, 2);
        }
        /// <summary>
        /// Same flow as PagesGet, but it reads every menu item of a site and can flag unpublished
        /// pages in their names before the tree is built.
        /// </summary>
        public static List<Page> SitePagesGet(int schoolId, int siteId, int loggedInUserId, bool markUnpublished, int serverLevel)
        {
            var methodName = "SiteMenu.SitePagesGet";

            cLogger.LogBLAction(schoolId, loggedInUserId, methodName, cEnum.ActionType.Show);

            List<Page> retObj = null;
            var pageList = cCBO.FillList<Page>(((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SitePagesGet(siteId, serverLevel ));
            if (pageList != null)
            {
                pageList.ForEach(item =>
                {
                    item.school_id = schoolId;
                    // The conditional binds tighter than +=, so the suffix is either "*" or empty.
                    // With markUnpublished true, PageTaskId 12 and PublishInd false, "About"
                    // becomes "About*". A null PublishInd or a missing task leaves the name
                    // unchanged.
                    item.Name += markUnpublished && item.PageTaskId.HasValue && (item.PublishInd.HasValue && !item.PublishInd.Value) ? "*" : string.Empty;
                });
                retObj = CreatePageHierarchy(pageList);
            }

            return retObj;
        }

        /// <summary>
        /// Returns the flat list only. No hierarchy is built, so each item's Pages stays as it was
        /// loaded.
        /// </summary>
        public static List<Page> AllPagesGet(int schoolId, int loggedInUserId)
        {
            var methodName = "SiteMenu.AllPagesGet";

            cLogger.LogBLAction(schoolId, loggedInUserId, methodName, cEnum.ActionType.Show);

            var retObj = cCBO.FillList<Page>(((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).AllPagesGet());
            if (retObj != null)
            {
                retObj.ForEach(item => item.school_id = schoolId);
            }

            return retObj;
        }

        /// <summary>
        /// Reads the result tables in order: 0 is the page row, 1 the layout, 2 the layout blocks,
        /// 3 the page regions and their blocks, 4 the panel uses, and 5 the panel blocks. Tables 2
        /// through 5 are read only when the layout has regions. Each table attaches objects to
        /// structures built by the tables before it, so the order of these steps cannot change.
        /// </summary>
        public static Page PageDetailGet(int schoolId, int pageTaskId, int? menuItemId, bool pendingInd)
        {
            var retObj = new Page();
            var retData = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).PageDetailGet(pageTaskId, menuItemId, pendingInd);

            retObj = cCBO.FillType<Page>(retData.Tables[0].CreateDataReader());
            if (retObj != null)
            {
                retObj.school_id = schoolId;
                retObj.PageRegions = new List<PageRegion>();

                // Convert the easy stuff first (Page Options)
                if (retData.Tables[0].Rows[0]["task_settings"] != DBNull.Value)
                {
                    // Options come from the first row of table 0. Json.NET fills a
                    // Dictionary<string, object> with its own value types, so integers arrive as
                    // long and nested objects arrive as JObject or JArray, not as typed values.
                    var taskSettings = retData.Tables[0].Rows[0]["task_settings"].ToString();
                    retObj.Options = JsonConvert.DeserializeObject<Dictionary<string, object>>(taskSettings);
                }

                // Convert the layout and add them to the return object
                if (retData.Tables.Count > 1 && retData.Tables[1].Rows.Count > 0)
                {
                    // The layout's body_structure XML is parsed into LayoutRegions. SiteLayoutId
                    // is copied onto the page so that later saves carry the layout that was
                    // actually loaded.
                    retObj.SiteLayout = cCBO.FillType<SiteLayout>(retData.Tables[1].CreateDataReader());
                    if (retObj.SiteLayout != null)
                    {
                        var xml = retData.Tables[1].Rows[0]["body_structure"].ToString();
                        retObj.SiteLayout.LayoutRegions = new List<Region>();
                        retObj.SiteLayout.LayoutRegions.AddRange(Region.CreateRegionsFromXml(xml));
                        retObj.SiteLayoutId = retObj.SiteLayout.SiteLayoutId;
                    }
                }

                // Now do the PageRegions (convert the content at the same time)
                // Only if there is a valid layout to work with
                if (retObj.SiteLayout != null && retObj.SiteLayout.LayoutRegions != null && retObj.SiteLayout.LayoutRegions.Count > 0)
                {
                    // First go through the site layout content blocks
                    // There may not be ANY rows, so skip the block
                    if (retData.Tables.Count > 2 && retData.Tables[2].Rows.Count > 0)
                    {
                        // Layout blocks are placed by position. region_index indexes LayoutRegions
                        // directly, so it must fall within that list's range, or the indexer
                        // throws. Row and column are parsed from text, so any column type that
                        // prints as an integer works. Nullable ids default to 0, and a block whose
                        // row or column is not found is dropped without error.
                        foreach (DataRow dr in retData.Tables[2].Rows)
                        {
                            var blockId = (int)dr["site_layout_block_id"];
                            var regionIndex = (int)dr["region_index"];
                            var rowIndex = int.Parse(dr["row_index"].ToString());
                            var colIndex = int.Parse(dr["col_index"].ToString());
                            var backgroundCarouselInd = (bool)dr["background_carousel_ind"];
                            var categoryId = 0;
                            var contentId = 0;
                            var siteStyleId = 0;
                            var settings = string.Empty;
                            if (dr["content_category_id"] != DBNull.Value)
                            {
                                categoryId = (int)dr["content_category_id"];
                            }
                            if (dr["content_id"] != DBNull.Value)
                            {
                                contentId = (int)dr["content_id"];
                            }
                            if (dr["site_style_id"] != DBNull.Value)
                            {
                                siteStyleId = (int) dr["site_style_id"];
                            }
                            if (dr["layout_block_settings"] != DBNull.Value)
                            {
                                settings = dr["layout_block_settings"].ToString();
                            }
                            var r = retObj.SiteLayout.LayoutRegions[regionIndex];
                            if (r != null)
                            {
                                var c = r.FindColumn(rowIndex, colIndex);
                                if (c != null)
                                {
                                    var cb = new ContentBlock(blockId, schoolId, contentId, categoryId, false, settings, siteStyleId, string.Empty, backgroundCarouselInd);
                                    c.ContentBlocks.Add(cb);
                                }
                            }
                        }
                    }

                    // Now do the page region content blocks
                    // There may not be ANY rows, so skip it
                    if (retData.Tables.Count > 3 && retData.Tables[3].Rows.Count > 0)
                    {
                        // Each row pairs a page content area with at most one content block. A row
                        // whose site_content_block_id is null still supplies the area's structure,
                        // while its row and column indexes stay at 0 and no block is added.
                        foreach (DataRow dr in retData.Tables[3].Rows)
                        {
                            var contentAreaId = (int)dr["site_content_area_id"];
                            var blockId = (int)dr["site_layout_block_id"];
                            var xml = dr["body_structure"].ToString();

                            var tabReference = 0;
                            var rowIndex = 0;
                            var colIndex = 0;
                            var contentBlockId = 0;
                            var categoryId = 0;
                            var contentId = 0;
                            var siteStyleId = 0;
                            var settings = string.Empty;
                            var contentBlockStyleSettings = string.Empty;
                            if (dr["content_category_id"] != DBNull.Value)
                            {
                                categoryId = (int)dr["content_category_id"];
                            }
                            if (dr["content_id"] != DBNull.Value)
                            {
                                contentId = (int)dr["content_id"];
                            }
                            if (dr["site_style_id"] != DBNull.Value)
                            {
                                siteStyleId = (int)dr["site_style_id"];
                            }
                            if (dr["site_content_block_id"] != DBNull.Value)
                            {
                                rowIndex = int.Parse(dr["row_index"].ToString());
                                colIndex = int.Parse(dr["col_index"].ToString());
                                contentBlockId = (int)dr["site_content_block_id"];
                            }
                            if (dr["tab_ref"] != DBNull.Value)
                            {
                                tabReference = int.Parse(dr["tab_ref"].ToString());
                            }
                            if (dr["content_block_settings"] != DBNull.Value)
                            {
                                settings = dr["content_block_settings"].ToString();
                            }
                            if (dr["content_style_settings"] != DBNull.Value)
                            {
                                contentBlockStyleSettings = dr["content_style_settings"].ToString();
                            }

                            // Now check to see if a region with this content area id exists, if not create it
                            var exists = retObj.PageRegions.Any(region => region.Id == contentAreaId);
                            // Regions for a content area are built only from the first row that
                            // names it. That XML can hold several tabbed regions, and each one
                            // becomes a PageRegion with the same area id but its own TabRef. Later
                            // rows for the same area reuse these regions instead of parsing the
                            // XML again.
                            if (!exists)
                            {
                                var regions = Region.CreateRegionsFromXml(xml);
                                foreach (var region in regions)
                                {
                                    var pr = new PageRegion(contentAreaId, blockId, region.TabRef);
                                    pr.Rows = region.Rows;
                                    retObj.PageRegions.Add(pr);
                                }
                            }
                            // The lookup uses the area id together with tab_ref, which defaults to
                            // 0 when null. A block whose tab or cell is missing from the parsed
                            // structure is skipped by the continue below.
                            var pageRegion = retObj.PageRegions.FirstOrDefault(item => item.Id == contentAreaId && item.TabRef == tabReference);
                            if (pageRegion != null && contentBlockId > 0)
                            {
                                var c = pageRegion.FindColumn(rowIndex, colIndex);
                                if (c == null)
                                {
                                    continue;
                                }
                                var cb = new ContentBlock(contentBlockId, schoolId, contentId, categoryId, settings, siteStyleId, contentBlockStyleSettings);
                                c.ContentBlocks.Add(cb);
                            }
                        }
                    }
                    
                    // If any panels are used, set up the panels and populate the content blocks
                    // that should be in the panels.
                    if (retData.Tables.Count > 4 && retData.Tables[4].Rows.Count > 0)
                    {
                        // Each row links a content block to a panel. A block_type of "page" is
                        // searched among this page's regions, and any other value among the layout
                        // blocks, so tables 2 and 3 must already be loaded. PanelIndex maps the
                        // panel-use key to the panel id, and Dictionary.Add throws if the same key
                        // repeats for one block.
                        foreach (DataRow dr in retData.Tables[4].Rows)
                        {
                            var blockId = (int) dr["block_id"];
                            var blockType = dr["block_type"].ToString();
                            var panelId = (int) dr["site_panel_id"];
                            var panelUseId = (int) dr["pk"];

                            var block = blockType == "page" ? retObj.FindBlock(blockId) : retObj.SiteLayout.FindBlock(blockId);

                            if (block != null)
                            {
                                if (block.PanelIndex == null)
                                    block.PanelIndex = new Dictionary<int, int>();
                                block.PanelIndex.Add(panelUseId, panelId);
                            }

                            // Add it if we don't have it yet
                            var panel = retObj.SiteLayout.FindPanel(panelId);
                            // Only one SitePanel is created per panel id. Its description and
                            // structure come from the first row seen for that panel; later rows
                            // only add PanelIndex entries.
                            if (panel == null)
                            {
                                if (retObj.SiteLayout.Panels == null)
                                    retObj.SiteLayout.Panels = new List<SitePanel>();
                                panel = new SitePanel {SitePanelId = panelId, Description = dr["description"].ToString()};
                                retObj.SiteLayout.Panels.Add(panel);

                                // Add the structure for the panel here, too, while we're at it.
                                if (dr["body_structure"] != DBNull.Value)
                                {
                                    panel.PageRegions = Region.CreateRegionsFromXml(dr["body_structure"].ToString());
                                }
                            }
                        }
                    }

                    // Now handle the contents of the panels
                    if (retData.Tables.Count > 5 && retData.Tables[5].Rows.Count > 0)
                    {
                        // Panel blocks are added only to panels created from table 4 that have a
                        // parsed structure; rows for any other panel are ignored. Row and column
                        // are read only when site_panel_content_block_id is present, and otherwise
                        // stay 0.
                        foreach (DataRow dr in retData.Tables[5].Rows)
                        {
                            var panelId = (int) dr["site_panel_id"];

                            if (retObj.SiteLayout != null)
                            {
                                var panel = retObj.SiteLayout.FindPanel(panelId);

                                if (panel != null)
                                {
                                    if (panel.PageRegions != null && panel.PageRegions.Count > 0)
                                    {
                                        var panelContentBlockId = (int) dr["site_panel_content_block_id"];
                                        var rowIndex = 0;
                                        var colIndex = 0;
                                        var categoryId = 0;
                                        var contentId = 0;
                                        var siteStyleId = 0;
                                        var settings = string.Empty;
                                        var contentBlockStyleSettings = string.Empty;
                                        if (dr["content_category_id"] != DBNull.Value)
                                        {
                                            categoryId = (int) dr["content_category_id"];
                                        }
                                        if (dr["content_id"] != DBNull.Value)
                                        {
                                            contentId = (int) dr["content_id"];
                                        }
                                        if (dr["site_style_id"] != DBNull.Value)
                                        {
                                            siteStyleId = (int) dr["site_style_id"];
                                        }
                                        if (dr["site_panel_content_block_id"] != DBNull.Value)
                                        {
                                            rowIndex = int.Parse(dr["row_index"].ToString());
                                            colIndex = int.Parse(dr["col_index"].ToString());
                                        }
                                        if (dr["content_block_settings"] != DBNull.Value)
                                        {
                                            settings = dr["content_block_settings"].ToString();
                                        }
                                        if (dr["content_style_settings"] != DBNull.Value)
                                        {
                                            contentBlockStyleSettings = dr["content_style_settings"].ToString();
                                        }

                                        // We're assuming one granddaddy region for the simpler panel
                                        var region = panel.PageRegions[0];
                                        // Only the first region of the panel structure receives
                                        // blocks, and a row whose cell is not found there is
                                        // skipped.
                                        var pageRegion = region.FindColumn(rowIndex, colIndex);
                                        if (pageRegion == null)
                                        {
                                            continue;
                                        }
                                        var cb = new ContentBlock(panelContentBlockId, schoolId, contentId, categoryId, settings, siteStyleId, contentBlockStyleSettings);
                                        pageRegion.ContentBlocks.Add(cb);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return retObj;
        }

        /// <summary>
        /// Maps only the first table: no options, layout or regions are loaded. school_id is not
        /// assigned here.
        /// </summary>
        public static Page LinkDetailGet(int schoolId, int menuItemId)
        {
            var retObj = new Page();
            var retData = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).LinkDetailGet(menuItemId);

            retObj = cCBO.FillType<Page>(retData.Tables[0].CreateDataReader());

            return retObj;
        }

        /// <summary>
        /// Returns the flat list as filled: no hierarchy is built and no school_id is stamped.
        /// </summary>
        public static List<Page> SpecialtyPagesGet(int schoolId, int loggedInUserId, int siteId, int specialtyPageType)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Page.SpecialtyPagesGet", cEnum.ActionType.Show);

            List<Page> pageList = cCBO.FillList<Page>(((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SpecialtyPagesGet(siteId, specialtyPageType));

            return pageList;
        }

        /// <summary>
        /// Returns false without calling the provider when school_id, SiteId or PageTaskId is null.
        /// Otherwise it sends the HTML along with the current Name and returns true, without
        /// looking at any result from the call.
        /// </summary>
        public bool CrawlPageHtmlSet(string Html)
        {
            if (school_id == null || SiteId == null || PageTaskId == null)
                return false;
            ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).CrawlPageHtmlSet(SiteId.Value, PageTaskId.Value,Name,Html);
            return true;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Roots are items whose ParentId is null or 1, kept in input order. The tree reuses the
        /// input objects rather than copies. For example, A (Id 5, no parent), B (Id 8, parent 5)
        /// and C (Id 9, parent 8) give [A], with A.Pages [B] and B.Pages [C]. Children are appended
        /// with AddRange, so items passed in should not have Pages filled already. Items whose
        /// parent is absent from the list appear nowhere in the result.
        /// </summary>
        public static List<Page> CreatePageHierarchy(List<Page> pageList)
        {
            var retList = new List<Page>();

            if (pageList != null)
            {
                foreach (var page in pageList.Where(page => page.ParentId == null || (page.ParentId == 1)))
                {
                    retList.Add(page);
                    if (page.Level < 1)
                        page.Level = 1;
                    AddChildPages(pageList, page);
                }
            }

            return retList;
        }

        private static void AddChildPages(List<Page> allPages, Page parentPage)
        {
            // Scans the whole list for each node, so building the tree is quadratic in the number
            // of items. Only parent ids above 1 can match, which keeps top-level items from being
            // attached as children of an item with Id 1.
            var childPages = allPages.Where(page => (page.ParentId != null && (page.ParentId > 1 && page.ParentId == parentPage.Id))).ToList();
            if (!(childPages.Count > 0)) return;

            if (parentPage.Pages == null)
            {
                parentPage.Pages = new List<Page>();
            }
            parentPage.Pages.AddRange(childPages);

            // Recursion runs over every entry in parentPage.Pages, including any that were already
            // present before this call.
            foreach (var child in parentPage.Pages)
            {
                AddChildPages(allPages, child);
            }
        }

        /// <summary>
        /// Depth-first search in pre-order: each page is checked before its children, and the first
        /// match wins. A null child list is handled by the null check at the top of the recursive
        /// call.
        /// </summary>
        public static Page FindPageById(List<Page> pageList, int Id)
        {
            Page retObj = null;

            if (pageList != null)
            {
                foreach (var page in pageList)
                {
                    if (page.Id == Id)
                    {
                        retObj = page;
                    }
                    if (retObj == null)
                    {
                        retObj = FindPageById(page.Pages, Id);
                    }
                    if (retObj != null)
                    {
                        break;
                    }
                }
            }

            return retObj;
        }

        /// <summary>
        /// Same depth-first, first-match walk as FindPageById, but it compares PageTaskId. Items
        /// without a task never match.
        /// </summary>
        public static Page FindPageByTaskId(List<Page> pageList, int taskId)
        {
            Page retObj = null;

            if (pageList != null)
            {
                foreach (var page in pageList)
                {
                    if (page.PageTaskId == taskId)
                    {
                        retObj = page;
                    }
                    if (retObj == null)
                    {
                        retObj = FindPageByTaskId(page.Pages, taskId);
                    }
                    if (retObj != null)
                    {
                        break;
                    }
                }
            }

            return retObj;
        }

        /// <summary>
        /// The comparison is case-insensitive through ToLower on both sides, so url must not be
        /// null once any page has a PageUrl. Items of type Url are never returned, but their
        /// children are still searched.
        /// </summary>
        public static Page FindPageByUrl(List<Page> pageList, string url)
        {
            Page retObj = null;

            if (pageList != null)
            {
                foreach (var page in pageList)
                {
                    if (page.PageUrl != null && page.PageUrl.ToLower() == url.ToLower() && page.MenuItemType != (int) MenuItemTypes.Url)
                    {
                        retObj = page;
                    }
                    if (retObj == null && page.Pages != null)
                    {
                        retObj = FindPageByUrl(page.Pages, url);
                    }
                    if (retObj != null)
                    {
                        break;
                    }
                }
            }

            return retObj;
        }

        /// <summary>
        /// Looks only at the direct children, in order. It returns the first child that has a task
        /// and, when publishedOnly is set, whose PublishInd is null or true. Returns null if
        /// parentPage or its Pages is null.
        /// </summary>
        public static Page FindFirstChildPage(Page parentPage, bool publishedOnly)
        {
            Page retObj = null;

            if (parentPage != null && parentPage.Pages != null)
            {
                foreach (var page in parentPage.Pages)
                {
                    if ((page.PageTaskId != null) &&
                        (!publishedOnly || (publishedOnly && (page.PublishInd == null || (bool)page.PublishInd))))
                    {
                        retObj = page;
                    }
                    if (retObj != null)
                    {
                        break;
                    }
                }
            }

            return retObj;
        }

        /// <summary>
        /// Checks only the given list level and does not descend into Pages. The page must both
        /// match the function type and be flagged DefaultPageInd.
        /// </summary>
        public static Page FindDefaultSpecialtyPage(List<Page> pageList, PageFunctionTypes pageFunctionType)
        {

            if (pageList != null)
            {
                foreach (var page in pageList)
                {
                    if (page.PageFunctionType == (int)pageFunctionType && page.DefaultPageInd)
                    {
                        return page;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Makes a deep copy through a BinaryFormatter round trip, so every type reachable from the
        /// pages must be marked Serializable. GetMenuPages and LimitLevelPages overwrite Pages on
        /// the items they receive, so running them on a copy leaves the source tree intact.
        /// </summary>
        public static List<Page> MakeCopy(List<Page> pageList)
        {
            if (pageList == null)
            {
                return null;
            }
            using (var memoryStream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memoryStream, pageList);
                memoryStream.Seek(0, SeekOrigin.Begin);
                return (List<Page>)binaryFormatter.Deserialize(memoryStream);
            }
        }

        /// <summary>
        /// Marks the page with the given task, then climbs to its ancestors by ParentId through
        /// MarkActiveById. Earlier marks are not cleared, so call ClearActive first when moving the
        /// active branch. For example, with C (parent 8) and B (Id 8, parent 5), marking C also
        /// marks B and the item with Id 5.
        /// </summary>
        public static void MarkActiveByTaskId(List<Page> pageList, int pageTaskId)
        {
            var page = FindPageByTaskId(pageList, pageTaskId);
            if (page == null) return;
            page.Active = true;
            if (page.ParentId != null && (page.ParentId.Value > 1))
            {
                MarkActiveById(pageList, page.ParentId.Value);
            }
        }

        /// <summary>
        /// The climb ends at an item whose ParentId is null or at most 1, or when an id is not
        /// found in the tree.
        /// </summary>
        public static void MarkActiveById(List<Page> pageList, int id)
        {
            var page = FindPageById(pageList, id);
            if (page == null) return;
            page.Active = true;
            if (page.ParentId != null && (page.ParentId.Value > 1))
            {
                MarkActiveById(pageList, page.ParentId.Value);
            }
        }

        /// <summary>
        /// Walks the whole tree, not only one level, because Active marks can sit at any depth.
        /// </summary>
        public static void ClearActive(List<Page> pageList)
        {
            if (pageList == null) return;
            foreach (var page in pageList)
            {
                page.Active = false;
                if (page.Pages != null)
                {
                    ClearActive(page.Pages);
                }
            }
        }

        public static void ClearActiveAndCurrent(List<Page> pageList)
        {
            if (pageList == null) return;
            foreach (var page in pageList)
            {
                page.Active = false;
                page.Current = false;
                if (page.Pages != null)
                {
                    ClearActiveAndCurrent(page.Pages);
                }
            }
        }

        /// <summary>
        /// Keeps pages on the current level whose MenuId matches and, when publishedOnly is set,
        /// whose PublishInd is null or true. Only in that publishedOnly case are children filtered
        /// recursively, and the result replaces page.Pages in place, which changes the caller's
        /// objects. pageList must not be null.
        /// </summary>
        public static List<Page> GetMenuPages(List<Page> pageList, int menuId, bool publishedOnly)
        {
            var retPages = new List<Page>();
            foreach (var page in pageList)
            {
                if ((page.MenuId != null) && (page.MenuId == menuId) &&
                    (!publishedOnly || (publishedOnly && (page.PublishInd == null || (bool)page.PublishInd))))
                {
                    retPages.Add(page);
                    if (publishedOnly && page.Pages != null && page.Pages.Count > 0)
                    {
                        page.Pages = GetMenuPages(page.Pages, menuId, publishedOnly);
                    }
                }
            }
            return retPages;
        }

        /// <summary>
        /// Descends along the first Active page that has children until the depth counter equals
        /// startLevel, then returns that level's list. For example, with startLevel 2 the top list
        /// is level 1, and the active page A leads to A.Pages at level 2, which is returned. The
        /// method returns null if no active branch reaches startLevel, which is always the case for
        /// a startLevel below 1.
        /// </summary>
        public static List<Page> GetLevelPages(List<Page> pageList, int startLevel, int? endLevel, int? counterLevel)
        {
            // A null or non-positive counter starts at 1, so callers pass null at the top level.
            counterLevel = (counterLevel != null) && (counterLevel.Value > 0) ? counterLevel.Value : 1;
            if ((counterLevel != null) && (counterLevel.Value == startLevel))
            {
                if (endLevel != null && (endLevel.Value >= startLevel))
                {
                    // Trimming applies only when endLevel is at least startLevel. With startLevel
                    // 2 and endLevel 2, every returned page loses its Pages.
                    return LimitLevelPages(pageList, endLevel.Value, counterLevel);
                }
                return pageList;
            }
            foreach (var page in pageList)
            {
                if (page.Active && page.Pages != null)
                {
                    return GetLevelPages(page.Pages, startLevel, endLevel, counterLevel.Value + 1 );
                }
            }
            return null;
        }

        /// <summary>
        /// Walks down from counterLevel and sets Pages to null on every page at endLevel, which
        /// cuts off deeper levels. It changes the objects in place and returns the same list
        /// instance it received.
        /// </summary>
        private static List<Page> LimitLevelPages(List<Page> pageList, int endLevel, int? counterLevel)
        {
            var retPages = pageList;
            counterLevel = (counterLevel != null) && (counterLevel.Value > 0) ? counterLevel.Value : 1;
            if ((counterLevel != null) && (counterLevel.Value == endLevel))
            {
                foreach (var page in pageList)
                {
                    var p = page;
                    p.Pages = null;
                }
            }
            else
            {
                foreach (var page in pageList)
                {
                    var p = page;
                    if (p.Pages != null)
                    {
                        p.Pages = LimitLevelPages(p.Pages, endLevel, counterLevel.Value + 1);
                    }
                }
            }
            return retPages;
        }

        /// <summary>
        /// Looks only at the given level and returns the first Active page there, or null.
        /// </summary>
        public static Page GetActivePage(List<Page> pageList)
        {
            if (pageList != null)
            {
                foreach (var page in pageList)
                {
                    if (page.Active)
                    {
                        return page;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the content_areas XML that PageContentSave receives through PageRegionXml. Tabbed
        /// PageRegions that share a LayoutBlockId are grouped into one content_area, in the order
        /// their block ids first appear. The area id written out is taken from the first region in
        /// each group.
        /// </summary>
        private void GenerateXml()
        {
            // Create a memory string to hold the XML
            var retData = new StringBuilder();

            // Create the XmlWriter settings (needed to specify
            // that this should be a STRING only XmlWriter
            var settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };

            // Create the xml writer, it will write to the memory strong
            var w = XmlWriter.Create(retData, settings);

            // Because the writer targets a StringBuilder, OmitXmlDeclaration keeps a declaration
            // out of the returned string even though WriteStartDocument is called.
            w.WriteStartDocument();
            w.WriteStartElement("content_areas");

            // Create the element groups for each region

            // Create a holder list to hold the region ids that we've
            // already dealt with. We will add to this list as we go.
            if (PageRegions != null)
            {
                // Tracks block ids already written so that each group produces exactly one
                // content_area, even though the loop meets every tab of that group.
                var regionIdsAlreadyDone = new List<int>();

                foreach (var region in PageRegions)
                {
                    if (regionIdsAlreadyDone.Contains(region.LayoutBlockId))
                    {
                        // We don't need to process this - we've already done
                        // it and we're here just because this is the second (or more) 
                        // region records with this region id.
                    }        
                    else
                    {
                        regionIdsAlreadyDone.Add(region.LayoutBlockId);

                        // Let's build an array of 'Region' objects
                        // that hold all of the tabbed regions for this region id
                        var regions = PageRegions.Where(r => r.LayoutBlockId == region.LayoutBlockId).Cast<Region>().ToList();

                        // Create the content_area info
                        var xmlRegion = Region.CreateRegionXmlFromRegions(regions);
                        // The Cast to Region requires each PageRegion to be a Region. The region
                        // structure goes into an attribute, where the writer escapes it, while the
                        // block XML is emitted as child markup.
                        var contentBlocks = Region.CreateBlockXmlFromRegions(regions, true);

                        w.WriteStartElement("content_area");
                        w.WriteAttributeString("site_content_area_id", region.Id.ToString(CultureInfo.InvariantCulture));
                        w.WriteAttributeString("body_structure", xmlRegion);
                        w.WriteAttributeString("site_layout_block_id", region.LayoutBlockId.ToString(CultureInfo.InvariantCulture));

                        // WriteRaw inserts the text without escaping or checking it, so
                        // contentBlocks must already be well-formed XML or the stored document
                        // will be broken.
                        w.WriteRaw(contentBlocks);

                        w.WriteEndElement();

                        // That's it!
                    }
                }
            }

            w.WriteEndElement();
            w.WriteEndDocument();
            // Close flushes the writer into the StringBuilder; reading the builder before this
            // point could return incomplete XML.
            w.Close();

            // Done - put the string into the property
            PageRegionXml = retData.ToString();
        }

        private void GenerateOptionsJson()
        {
            // Reset first so that a stale value from an earlier save is never sent. A null or
            // empty Options saves as null rather than "{}".
            OptionsJson = null;
            if (Options != null && Options.Count > 0)
            {
                OptionsJson = JsonConvert.SerializeObject(Options);
            }
        }

        /// <summary>
        /// Sets _loadedFromDb and calls MakeDirty, then zeroes the Id of every PageRegion and every
        /// ContentBlock inside them; the page's own Id is left unchanged. The loops do not check
        /// for null, so PageRegions and each region's Rows, Columns and ContentBlocks must all be
        /// non-null.
        /// </summary>
        public void InitForPageCopy()
        {
            _loadedFromDb = true;
            MakeDirty();

            foreach (var pageRegion in PageRegions)
            {
                pageRegion.Id = 0;

                foreach (var row in pageRegion.Rows)
                {
                    foreach (var col in row.Columns)
                    {
                        foreach (var contentBlock in col.ContentBlocks)
                        {
                            contentBlock.Id = 0;
                        }
                    }
                }
            }
        }

        public ContentBlock FindBlock(int blockId)
        {
            if (PageRegions != null && PageRegions.Count > 0)
            {
                // Flattens regions into rows, columns and blocks, skipping null or empty
                // collections, and returns the first block with the id. It searches only this
                // page's regions; PageDetailGet calls SiteLayout.FindBlock instead for layout
                // blocks.
                return PageRegions.Where(pageRegion => pageRegion.Rows != null && pageRegion.Rows.Count > 0)
                    .SelectMany(pageRegion => pageRegion.Rows, (pageRegion, row) => new {pageRegion, row})
                    .Where(a => a.row.Columns != null && a.row.Columns.Count > 0)
                    .SelectMany(a => a.row.Columns, (a, col) => new {a, col})
                    .Where(a => a.col.ContentBlocks != null && a.col.ContentBlocks.Count > 0)
                    .SelectMany(a => a.col.ContentBlocks, (a, contentBlock) => contentBlock)
                    .FirstOrDefault(contentBlock => contentBlock.Id == blockId);
            }
            return null;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Requires school_id, logs the action, serializes Options, then calls PageSave. Structure
        /// XML is never generated on this path, whatever SaveStructure says.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            if (school_id == null)
            {
                throw new cBLException("School Id is required.", ExceptionCode.RequiredFieldMissing);
            }

            var methodName = "Page.CreateObject";
            cLogger.LogBLAction(school_id.Value, loggedInUserId, methodName, cEnum.ActionType.Update);

            int retValue;
            try
            {
                GenerateOptionsJson();
                retValue = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).PageSave(loggedInUserId, this);
            }
            catch (SqlException sqlex)
            {
                // Only the duplicate-page and invalid-parent-move messages become cBLException,
                // carrying the SQL error number as text. Any other SqlException is rethrown with
                // its original stack.
                if (sqlex.Message.Contains(ErrorDuplicatePage) || (sqlex.Message.Contains(ErrorInvalidParentMove)))
                {
                    throw new cBLException(sqlex.Message, ExceptionCode.InvalidValue, "Page", sqlex.Number.ToString());
                }
                throw;
            }
            return retValue;
        }

        /// <summary>
        /// Options are serialized on both paths. SaveStructure selects PageContentSave, after
        /// GenerateXml has refreshed PageRegionXml, instead of PageSave, so the flag must be set
        /// before the save is triggered.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            if (school_id == null)
            {
                throw new cBLException("School Id is required.", ExceptionCode.RequiredFieldMissing);
            }

            var methodName = "Page.UpdateObject";
            cLogger.LogBLAction(school_id.Value, loggedInUserId, methodName, cEnum.ActionType.Update);

            int retValue;

            try
            {
                GenerateOptionsJson();
                if (SaveStructure)
                {
                    GenerateXml();
                    retValue = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).PageContentSave(loggedInUserId, this);
                }
                else
                {
                    retValue = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).PageSave(loggedInUserId, this);
                }
            }
            catch (SqlException sqlex)
            {
                // Error mapping is the same as in CreateObject.
                if (sqlex.Message.Contains(ErrorDuplicatePage) || (sqlex.Message.Contains(ErrorInvalidParentMove)))
                {
                    throw new cBLException(sqlex.Message, ExceptionCode.InvalidValue, "Page", sqlex.Number.ToString());
                }
                throw;
            }
            return retValue;
        }

        /// <summary>
        /// Logged with ActionType.Update, like the other write methods here, and any SqlException
        /// passes through unchanged.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            if (school_id == null)
            {
                throw new cBLException("School Id is required.", ExceptionCode.RequiredFieldMissing);
            }

            var methodName = "Page.DeleteObject";
            cLogger.LogBLAction(school_id.Value, loggedInUserId, methodName, cEnum.ActionType.Update);

            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).PageDelete(loggedInUserId, this);
        }

        /// <summary>
        /// Passes action to the provider without any check here.
        /// </summary>
        public int UpdatePending(int loggedInUserId, int action)
        {
            if (school_id == null)
            {
                throw new cBLException("School Id is required.", ExceptionCode.RequiredFieldMissing);
            }

            var methodName = "Page.UpdatePending";
            cLogger.LogBLAction(school_id.Value, loggedInUserId, methodName, cEnum.ActionType.Update);

            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).PageUpdatePending(loggedInUserId, this, action);
        }

        /// <summary>
        /// Passes newLayoutId through; this object's SiteLayoutId and regions are not updated here.
        /// </summary>
        public int ChangeLayout(int loggedInUserId, int newLayoutId)
        {
            if (school_id == null)
            {
                throw new cBLException("School Id is required.", ExceptionCode.RequiredFieldMissing);
            }

            var methodName = "Page.ChangeLayout";
            cLogger.LogBLAction(school_id.Value, loggedInUserId, methodName, cEnum.ActionType.Update);

            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).PageChangeLayout(loggedInUserId, this, newLayoutId);
        }

        /// <summary>
        /// publishInd is passed through as an int, and this object's PublishInd is not updated
        /// here.
        /// </summary>
        public int UpdatePublish(int loggedInUserId, int publishInd)
        {
            if (school_id == null)
            {
                throw new cBLException("School Id is required.", ExceptionCode.RequiredFieldMissing);
            }

            var methodName = "Page.UpdatePublish";
            cLogger.LogBLAction(school_id.Value, loggedInUserId, methodName, cEnum.ActionType.Update);

            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).PageUpdatePublish(loggedInUserId, this, publishInd);
        }

        /// <summary>
        /// The pages to add travel in this object's Pages list, so it must be non-null, or the XML
        /// builder throws.
        /// </summary>
        public int BulkAddPages(int loggedInUserId)
        {
            if (school_id == null)
            {
                throw new cBLException("School Id is required.", ExceptionCode.RequiredFieldMissing);
            }

            var methodName = "Page.BulkAddPages";
            cLogger.LogBLAction(school_id.Value, loggedInUserId, methodName, cEnum.ActionType.Update);
            string PageDataXML = GetBulkAddPagesXML(this);
            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).BulkAddPages(loggedInUserId, this, PageDataXML);
        }

        /// <summary>
        /// Return formatted xml for bulk loading pages.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string GetBulkAddPagesXML(Page data)
        {
            // Writes one Item per entry in data.Pages, using short attribute names. A null
            // nullable prints as empty: pgNbr 3, Name "Home" and SSLLevel null give pg="3",
            // sd="Home" and sl="". Only the direct entries are written, not any nested Pages.
            StringBuilder sb = new StringBuilder("");
            XmlWriter xw = null;
            XmlWriterSettings Settings = new XmlWriterSettings
                    {
                        CheckCharacters = true,
                        CloseOutput = true,
                        OmitXmlDeclaration = true
                    };
            xw = XmlWriter.Create(sb, Settings);
            xw.WriteStartDocument();
            xw.WriteStartElement("Items");
            foreach (var page in data.Pages)
            {
                xw.WriteStartElement("Item");
                xw.WriteAttributeString("pg",page.pgNbr.ToString());
                xw.WriteAttributeString("sd", page.Name);
                xw.WriteAttributeString("ct", page.CustomTitle);
                xw.WriteAttributeString("mk", page.MetaKeywords);
                xw.WriteAttributeString("md", page.MetaDescription);
                xw.WriteAttributeString("sl", page.SSLLevel.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.WriteEndDocument();
            xw.Close();

            return sb.ToString();
        }

        /// <summary>
        /// The target pages travel in this object's Pages list and are identified only by their Id;
        /// the provider receives both this object and the id XML.
        /// </summary>
        public int BulkChangeLayout(int loggedInUserId)
        {
            if (school_id == null)
            {
                throw new cBLException("School Id is required.", ExceptionCode.RequiredFieldMissing);
            }

            var methodName = "Page.BulkChangeLayout";
            cLogger.LogBLAction(school_id.Value, loggedInUserId, methodName, cEnum.ActionType.Update);
            string PageDataXML = BulkChangeLayoutXML(this);

            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).BulkChangeLayout(loggedInUserId, this, PageDataXML);
        }

        /// <summary>
        /// Return formatted xml for bulk loading pages for changing layouts.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string BulkChangeLayoutXML(Page data)
        {
            // Writes an Items element with one Item per entry holding only its id. A null Id
            // prints as an empty id attribute.
            StringBuilder sb = new StringBuilder("");
            XmlWriter xw = null;
            XmlWriterSettings Settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            xw = XmlWriter.Create(sb, Settings);
            xw.WriteStartDocument();
            xw.WriteStartElement("Items");
            foreach (var page in data.Pages)
            {
                xw.WriteStartElement("Item");
                xw.WriteAttributeString("id", page.Id.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.WriteEndDocument();
            xw.Close();

            return sb.ToString();
        }

        #endregion
    }
}
