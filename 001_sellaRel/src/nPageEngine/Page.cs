/*
 * Each Page object is one item of a site menu: a content page or a link. It is also a node in a
 * page tree through its Pages list. The static loaders fetch flat rows for a school through
 * DbProviderFactory and fill Page objects with cCBO. They stamp school_id on each row and then
 * link the rows into a tree with CreatePageHierarchy. The navigation helpers walk that tree and
 * set the Active flag, and GetLevelPages relies on that flag. PageDetailGet builds a page's
 * layout, content areas, blocks and panels from a DataSet whose tables come in a fixed order. The
 * saving methods require school_id and turn Options, regions and robot choices into JSON or XML
 * before calling the provider.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using quateBex;
using System.Data;
using System.Xml;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.Data.SqlClient;
using sellaRel.nBlExceptions;

namespace sellaRel.nPageEngine
{
    /// <summary>
    /// A Page comes from cCBO filling the columns named in its DALColumn attributes, and only
    /// DataMember properties travel in the data contract. Static members work on lists and trees of
    /// pages. Instance members save this page through the BaseObj overrides or the provider
    /// methods, and all of them need school_id.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    [KnownType(typeof(Page))]
    public class Page : BaseObj, quateBex.nBusObjInterfaces.nPageEngine.IPage
    {
        /// <summary>
        /// MenuItemType holds one of these kinds as an int. FindPageByUrl compares against Url so
        /// that link items whose address matches are skipped.
        /// </summary>
        public enum MenuItemTypes
        { 
            Page = 1,
            Url = 2,
            FirstChild = 3,
            ExistingPage = 4
        }
        /// <summary>
        /// FindDefaultSpecialtyPage casts these values to int and compares them with the
        /// PageFunctionType column.
        /// </summary>
        public enum PageFunctionTypes
        {
            Standard=0,
            AthleticTeamPage=1,
            AthleticSchedulePage=2,
            AthleticOpponentPage=3,
            AthleticLocationPage=4,
            AnnouncementDetail=5,
            Course=6,
            EventDetail=7,
            ListDetail=8,
            NewsDetail=9,
            SearchResults = 10,
            Calendar = 11,
            NewsArchive = 12,
            TeamDetail = 13,
            CurriculumDetail = 14
        }
        /// <summary>
        /// CreateObject and UpdateObject look for both texts inside SqlException messages. A match
        /// becomes a cBLException with the DatabaseDuplicate code, so the wording must match the
        /// database error exactly.
        /// </summary>
        protected const string ErrorDuplicatePage = "Site Management: Duplicate Page Error";
        protected const string ErrorInvalidParentMove = "Site Management: Cannot move parent to landing page";

        /// <summary>
        /// Tree links depend on this value: a child's ParentId equals its parent's Id. FindPageById
        /// and MarkActiveById search by it.
        /// </summary>
        [DataMember]
        [DALColumn("site_menu_item_id")]
        [DALColumn("menu_item_id")]
        public int? Id { get; set; }

        [DataMember]
        [DALColumn("site_menu_id")]
        [DALColumn("menu_id")]
        public int? MenuId { get; set; }

        [DataMember]
        [DALColumn("site_menu_name")]
        public string MenuName { get; set; }

        /// <summary>
        /// CreatePageHierarchy treats null or 1 as top level; only values above 1 point at a
        /// parent. For example, a page with ParentId 1 becomes a root, and one with ParentId 40
        /// goes under the page whose Id is 40.
        /// </summary>
        [DataMember]
        [DALColumn("parent_menu_item_id")]
        public int? ParentId { get; set; }

        /// <summary>
        /// Items without a page task leave this null. FindFirstChildPage skips them, the "*"
        /// marking never applies to them, and CrawlPageHtmlSet does nothing for them.
        /// </summary>
        [DataMember]
        [DALColumn("page_task_id")]
        [DALColumn("task_id")]
        public int? PageTaskId { get; set; }

        /// <summary>
        /// The list filters treat null as published. Only an explicit false earns the "*" suffix in
        /// SitePagesGet and SitePagesCrawlerGet.
        /// </summary>
        [DataMember]
        [DALColumn("publish_ind")]
        public bool? PublishInd { get; set; }

        [DataMember]
        [DALColumn("page_pending_ind")]
        [DALColumn("pending_ind")]
        public bool PendingInd { get; set; }

        /// <summary>
        /// This property has no DataMember, so it is filled from the database but not sent in the
        /// data contract.
        /// </summary>
        [DALColumn("parent_task_id")]
        public int ParentTaskId { get; set; }

        [DataMember]
        [DALColumn("task")]
        [DALColumn("page_name")]
        [DALColumn("short_description")]
        [DALColumn("name")]
        public string Name { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }

        [DataMember]
        [DALColumn("menu_path_name")]
        public string PageUrl { get; set; }

        /// <summary>
        /// The hash is built from PageUrl with one leading slash dropped. For example,
        /// "/about/staff" gives "#about/staff", and a null or empty PageUrl gives null.
        /// </summary>
        [DataMember]
        public string PageHash 
        {
            get
            {
                if (string.IsNullOrEmpty(PageUrl))
                    return null;

                string subHref = PageUrl;
                if (subHref.StartsWith("/"))
                    subHref = subHref.Remove(0, 1);

                return "#" + subHref;
            }
        }

        [DataMember]
        public bool ScrollSpyEnabled { get; set; }

        [DataMember]
        [DALColumn("link_url")]
        public string LinkUrl { get; set; }

        [DataMember]
        [DALColumn("link_url_new_window")]
        public bool LinkNewWindow { get; set; }

        /// <summary>
        /// CreatePageHierarchy raises a top-level page's Level to at least 1. It leaves child
        /// levels as loaded.
        /// </summary>
        [DataMember]
        [DALColumn("level")]
        public int Level { get; set; }

        /// <summary>
        /// This property has no DataMember, so it stays on the server side of the contract.
        /// </summary>
        [DALColumn("menu_hierarchy_string")]
        public string PageHierarchyString { get; set; }

        [DataMember]
        [DALColumn("custom_title")]
        public string CustomTitle { get; set; }

        [DataMember]
        [DALColumn("meta_keywords")]
        public string MetaKeywords { get; set; }

        [DataMember]
        [DALColumn("meta_description")]
        public string MetaDescription { get; set; }

        /// <summary>
        /// NoIndex reads this value as bit flags.
        /// </summary>
        [DataMember]
        [DALColumn("meta_robots_enabled")]
        public int MetaRobotsEnabled { get; set; }

        /// <summary>
        /// True when the bit with value 2 is set. For example, 6 gives true, while 5 or 1 gives
        /// false. CrawlPageHtmlSet passes this flag along with the HTML.
        /// </summary>
        [DataMember]
        public bool NoIndex { get { return (MetaRobotsEnabled & 2) > 0; } }

        /// <summary>
        /// GenerateMetaRobotXml writes one element per id. When this is null it yields an empty
        /// string, so the bulk add leaves out the mrx attribute.
        /// </summary>
        [DataMember]
        public List<int> MetaRobotsSelected { get; set; } 

        [DataMember]
        [DALColumn("ssl_level")]
        public int? SSLLevel { get; set; }

        [DataMember]
        [DALColumn("is_parent_ind")]
        public bool IsParentInd { get; set; }

        [DataMember]
        [DALColumn("site_layout_id")]
        public int? SiteLayoutId { get; set; }

        [DataMember]
        [DALColumn("site_id")]
        public int? SiteId { get; set; }

        [DataMember]
        [DALColumn("layout_has_pca")]
        public bool? LayoutHasPCA { get; set; }

        [DataMember]
        [DALColumn("layout_description")]
        public string LayoutDescription { get; set; }

        /// <summary>
        /// This holds a PageFunctionTypes value as an int.
        /// </summary>
        [DataMember]
        [DALColumn("page_function_type")]
        public int PageFunctionType { get; set; }

        [DataMember]
        [DALColumn("page_function_type_name")]
        public string PageFunctionTypeName { get; set; }

        /// <summary>
        /// FindDefaultSpecialtyPage returns only pages with this set and a matching
        /// PageFunctionType.
        /// </summary>
        [DataMember]
        [DALColumn("default_page_ind")]
        public bool DefaultPageInd { get; set; }

        [DataMember]
        [DALColumn("has_pending_version_ind")]
        public bool HasPendingVersion { get; set; }

        [DataMember]
        [DALColumn("specialty_page_type")]
        public int SpecialtyPageType { get; set; }

        [DataMember]
        [DALColumn("link_to_site_id")]
        public int? LinkToSiteId { get; set; }

        [DataMember]
        [DALColumn("link_to_page_task_id")]
        public int? LinkToPageTaskId { get; set; }

        /// <summary>
        /// This holds a MenuItemTypes value as an int.
        /// </summary>
        [DataMember]
        [DALColumn("menu_item_type")]
        public int MenuItemType { get; set; }

        #region Child Level Properties

        /// <summary>
        /// Child pages stay null until AddChildPages finds at least one child, and every helper
        /// treats null as a leaf. BulkAddPages and BulkChangeLayout instead read this list as the
        /// items to send.
        /// </summary>
        [DataMember]
        public List<Page> Pages { get; set; }

        /// <summary>
        /// PageDetailGet fills this from the second table when layout rows exist.
        /// </summary>
        [DataMember]
        public SiteLayout SiteLayout { get; set; }

        /// <summary>
        /// These are the page's content areas, with one entry per tab parsed from an area's body
        /// structure. FindBlock searches them, and GenerateXml groups them by LayoutBlockId.
        /// </summary>
        [DataMember]
        public List<PageRegion> PageRegions { get; set; }

        #endregion
        #region Drag and Drop Properties

        [DataMember]
        public int? InsertAfterItemId { get; set; }

        [DataMember]
        public int? InsertBeforeItemId { get; set; }
        #endregion

        [DataMember]
        public int? ActionSwitch { get; set; }

        /// <summary>
        /// MarkActiveByTaskId and MarkActiveById set this on a page and its ancestors, and
        /// ClearActive resets it. GetLevelPages and GetActivePage follow it to find the current
        /// branch.
        /// </summary>
        [DataMember]
        public bool Active { get; set; }

        /// <summary>
        /// Within this type it is only ever cleared, by ClearActiveAndCurrent.
        /// </summary>
        [DataMember]
        public bool Current { get; set; }

        /// <summary>
        /// PageDetailGet fills this from the task_settings JSON, so nested values arrive as
        /// Newtonsoft JSON tokens and not typed objects. GenerateOptionsJson turns it back into
        /// OptionsJson before each save.
        /// </summary>
        [DataMember]
        public Dictionary<string, object> Options { get; set; }

        /// <summary>
        /// Bulk Add
        /// </summary>
        [DataMember]
        public int pgNbr { get; set; }

        // pageRegion properties
        public Boolean SaveStructure { get; set; }

        /// <summary>
        /// GenerateXml writes this just before UpdateObject calls PageContentSave. It is not part
        /// of the data contract.
        /// </summary>
        public string PageRegionXml { get; set; }

        /// <summary>
        /// GenerateOptionsJson sets this to null when Options is null or empty, so the save
        /// receives no JSON then.
        /// </summary>
        public string OptionsJson { get; set; }

        /// <summary>
        /// The XML is rebuilt from MetaRobotsSelected on every read, so it always matches the
        /// current selection.
        /// </summary>
        public string MetaRobotXml { get { return GenerateMetaRobotXml(); } }
        #region Methods

        /// <summary>
        /// Loads the flat rows of one menu, then stamps school_id on each row; the save and crawl
        /// methods need it later. It returns a tree of top-level pages, or null when FillList
        /// returns null.
        /// </summary>
        public static List<Page> PagesGet(int schoolId, int menuId, int loggedInUserId)
        {
            List<Page> pageList = null;
            List<Page> allPages = cCBO.FillList<Page>(DbProviderFactory.GetDbProvider(schoolId).PagesGet(menuId));
            if (allPages != null)
            {
                allPages.ForEach(item => item.school_id = schoolId);

                pageList = CreatePageHierarchy(allPages);
            }
            return (pageList);
        }

        public static List<Page> SitePagesGet(int schoolId, int siteId, int loggedInUserId, bool markUnpublished)
        {
            // Uses 2 as the serverLevel, passed unchanged to the provider.
            return SitePagesGet(schoolId, siteId, loggedInUserId, markUnpublished, 2);
        }

        /// <summary>
        /// Loads every menu item of a site and links the rows into a tree. When markUnpublished is
        /// set, a page with a task and PublishInd false gets "*" added to its Name. For example,
        /// "Staff" becomes "Staff*", while a link item or a page with PublishInd null keeps its
        /// name.
        /// </summary>
        public static List<Page> SitePagesGet(int schoolId, int siteId, int loggedInUserId, bool markUnpublished, int serverLevel)
        {
            List<Page> pageList = null;
            List<Page> allPages = cCBO.FillList<Page>(DbProviderFactory.GetDbProvider(schoolId).SitePagesGet(siteId, serverLevel));
            if (allPages != null)
            {
                allPages.ForEach(item => 
                { 
                    item.school_id = schoolId; 
                    item.Name = markUnpublished && item.PageTaskId != null && item.PublishInd != null && !item.PublishInd.Value ? item.Name + "*" : item.Name; 
                });

                pageList = CreatePageHierarchy(allPages);
            }
            return (pageList);
        }

        public static List<Page> SitePagesCrawlerGet(int schoolId, int siteId, int loggedInUserId, bool markUnpublished, int serverLevel)
        {
            List<Page> pageList = null;
            // Follows the same marking and tree building as SitePagesGet, but takes its rows from
            // the provider's crawler query.
            List<Page> allPages = cCBO.FillList<Page>(DbProviderFactory.GetDbProvider(schoolId).SitePagesCrawlerGet(siteId, serverLevel));
            if (allPages != null)
            {
                allPages.ForEach(item =>
                {
                    item.school_id = schoolId;
                    item.Name = markUnpublished && item.PageTaskId != null && item.PublishInd != null && !item.PublishInd.Value ? item.Name + "*" : item.Name;
                });

                pageList = CreatePageHierarchy(allPages);
            }
            return (pageList);
        }

        /// <summary>
        /// Returns the flat list without building a tree, so Pages stays null on every item.
        /// </summary>
        public static List<Page> AllPagesGet(int schoolId, int loggedInUserId)
        {
            List<Page> allPages = cCBO.FillList<Page>(DbProviderFactory.GetDbProvider(schoolId).AllPagesGet());
            if (allPages != null)
                allPages.ForEach(item => item.school_id = schoolId);

            return (allPages);
        }

        /// <summary>
        /// Table 0 holds the page row, table 1 the layout, and table 2 the layout's content blocks.
        /// Table 3 holds content areas with their blocks, table 4 the panel links, and table 5 the
        /// panel blocks. Each stage finds objects built by an earlier one, so the tables must be
        /// processed in this order.
        /// </summary>
        public static Page PageDetailGet(int schoolId, int pageTaskId, int? menuItemId, bool pendingInd)
        {
            Page page = new Page();

            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).PageDetailGet(pageTaskId, menuItemId, pendingInd);

            page = cCBO.FillType<Page>(ds.Tables[0].CreateDataReader());
            if (page != null)
            {
                page.school_id = schoolId;
                page.PageRegions = new List<PageRegion>();

                // After FillType succeeds, the code reads the first row of table 0 directly, so
                // the page row must be row 0.
                if (ds.Tables[0].Rows[0]["task_settings"] != DBNull.Value)
                {
                    string json = ds.Tables[0].Rows[0]["task_settings"].ToString();
                    page.Options = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
                }

                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    page.SiteLayout = cCBO.FillType<SiteLayout>(ds.Tables[1].CreateDataReader());
                    if (page.SiteLayout != null)
                    {
                        // The layout's body_structure XML is parsed into regions, and layout
                        // blocks are later placed into those regions by index.
                        string regionXml = ds.Tables[1].Rows[0]["body_structure"].ToString();

                        page.SiteLayout.LayoutRegions = new List<Region>();
                        page.SiteLayout.LayoutRegions.AddRange(Region.CreateRegionsFromXml(regionXml));

                        page.SiteLayoutId = page.SiteLayout.SiteLayoutId;
                    }
                }

                // Tables 2 to 5 are read only when the layout produced at least one region;
                // otherwise the page keeps an empty PageRegions list.
                if ((page.SiteLayout != null) && (page.SiteLayout.LayoutRegions != null) && (page.SiteLayout.LayoutRegions.Count > 0))
                {
                    // new method with "Region" (Layout Block) 
                    if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                    {
                        // Each row places one layout block into a row and column of a layout
                        // region.
                        foreach (DataRow row in ds.Tables[2].Rows)
                        {
                            int siteLayoutBlockId = (int)row["site_layout_block_id"];
                            // The index addresses LayoutRegions directly, so a value past the end
                            // of the list throws ArgumentOutOfRangeException.
                            int regionIndex = (int)row["region_index"]; // zero based index
                            // Parsing the text of the value accepts any numeric column type for
                            // the row and column positions.
                            int rowIndex = int.Parse(row["row_index"].ToString());
                            int colIndex = int.Parse(row["col_index"].ToString());
                            bool isCarousel = (bool)row["background_carousel_ind"];
                            int contentCategoryId = 0;
                            int contentId = 0;
                            int siteStyleId = 0;
                            string contentBlockSettings = string.Empty;
                            
                            if (row["content_category_id"] != DBNull.Value)
                                contentCategoryId = (int)row["content_category_id"];

                            if (row["content_id"] != DBNull.Value)
                                contentId = (int)row["content_id"];

                            if (row["site_style_id"] != DBNull.Value)
                                siteStyleId = (int)row["site_style_id"];

                            if (row["layout_block_settings"] != DBNull.Value)
                                contentBlockSettings = row["layout_block_settings"].ToString();

                            Region region = page.SiteLayout.LayoutRegions[regionIndex];
                            if (region != null)
                            {
                                // When no column exists at the given position, the block is
                                // dropped without error.
                                Column column = region.FindColumn(rowIndex, colIndex);
                                if (column != null)
                                {
                                    ContentBlock block = new ContentBlock(siteLayoutBlockId, schoolId, contentId, contentCategoryId, false, contentBlockSettings, siteStyleId, string.Empty, isCarousel);
                                    column.ContentBlocks.Add(block);
                                }
                            }
                        }
                    }

                    // Original method with "PageRegion" (Content Area) 
                    if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
                    {
                        // The rows repeat an area once for each of its blocks. An area with no
                        // blocks still appears once, with null block columns.
                        foreach (DataRow row in ds.Tables[3].Rows)
                        {
                            int contentAreaId = (int)row["site_content_area_id"];
                            int siteLayoutBlockId = (int)row["site_layout_block_id"];
                            string bodyStructure = row["body_structure"].ToString();
                            int tabRef = 0;
                            int rowIndex = 0;
                            int colIndex = 0;
                            int siteContentBlockId = 0;
                            int contentCategoryId = 0;
                            int contentId = 0;
                            int siteStyleId = 0;
                            string contentBlockSettings = string.Empty;
                            string contentStyleSettings = string.Empty;

                            if (row["content_category_id"] != DBNull.Value)
                                contentCategoryId = (int)row["content_category_id"];

                            if (row["content_id"] != DBNull.Value)
                                contentId = (int)row["content_id"];

                            if (row["site_style_id"] != DBNull.Value)
                                siteStyleId = (int)row["site_style_id"];

                            // The block position is read only when the row has a block. Otherwise
                            // siteContentBlockId stays 0 and the row only builds the area's
                            // structure.
                            if (row["site_content_block_id"] != DBNull.Value)
                            {
                                rowIndex = int.Parse(row["row_index"].ToString());
                                colIndex = int.Parse(row["col_index"].ToString());
                                siteContentBlockId = (int)row["site_content_block_id"];
                            }

                            if (row["tab_ref"] != DBNull.Value)
                                tabRef = int.Parse(row["tab_ref"].ToString());

                            if (row["content_block_settings"] != DBNull.Value)
                                contentBlockSettings = row["content_block_settings"].ToString();

                            if (row["content_style_settings"] != DBNull.Value)
                                contentStyleSettings = row["content_style_settings"].ToString();

                            // The first row of an area parses its body_structure into regions, one
                            // per tab. Each becomes a PageRegion carrying the area id, layout
                            // block id and tab ref. Later rows of the same area reuse them.
                            bool alreadyAdded = page.PageRegions.Any(region => region.Id == contentAreaId);
                            if (!alreadyAdded)
                            {
                                List<Region> regions = Region.CreateRegionsFromXml(bodyStructure);
                                foreach (Region region in regions)
                                {
                                    PageRegion newRegion = new PageRegion(contentAreaId, siteLayoutBlockId, region.TabRef);
                                    newRegion.Rows = region.Rows;
                                    page.PageRegions.Add(newRegion);
                                }
                            }

                            // The block goes to the region whose area id and tab ref both match,
                            // and tab_ref defaults to 0 when null. For example, area 7 with tabs 0
                            // and 1 gets two PageRegions, and a row with tab_ref 1 fills the
                            // second.
                            PageRegion pageRegion = page.PageRegions.FirstOrDefault(item => item.Id == contentAreaId && item.TabRef == tabRef);
                            if (pageRegion != null && siteContentBlockId > 0)
                            {
                                Column column = pageRegion.FindColumn(rowIndex, colIndex);
                                if (column != null)
                                {
                                    ContentBlock block = new ContentBlock(siteContentBlockId, schoolId, contentId, contentCategoryId, contentBlockSettings, siteStyleId, contentStyleSettings);
                                    column.ContentBlocks.Add(block);
                                }
                            }
                        }
                    }

                    if (ds.Tables.Count > 4 && ds.Tables[4].Rows.Count > 0)
                    {
                        // Each row ties a block to a panel, and may be the first mention of that
                        // panel.
                        foreach (DataRow row in ds.Tables[4].Rows)
                        {
                            int blockId = (int)row["block_id"];
                            string blockType = row["block_type"].ToString();
                            int sitePanelId = (int)row["site_panel_id"];
                            int pk = (int)row["pk"];

                            // A "page" block is searched among this page's content areas, which
                            // table 3 filled. Any other type is searched in the layout filled by
                            // table 2.
                            ContentBlock block = blockType == "page" ? page.FindBlock(blockId) : page.SiteLayout.FindBlock(blockId);
                            if (block != null)
                            {
                                if (block.PanelIndex == null)
                                    block.PanelIndex = new Dictionary<int, int>();

                                // The panel index maps pk to the panel id. Dictionary.Add throws
                                // if the same pk appears twice for one block.
                                block.PanelIndex.Add(pk, sitePanelId);
                            }

                            // A panel is created only on its first row. Its description and
                            // body_structure come from that row, and the same values on later rows
                            // are ignored.
                            SitePanel sitePanel = page.SiteLayout.FindPanel(sitePanelId);
                            if (sitePanel == null)
                            {
                                if (page.SiteLayout.Panels == null)
                                    page.SiteLayout.Panels = new List<SitePanel>();

                                sitePanel = new SitePanel() 
                                { 
                                    SitePanelId = sitePanelId,
                                    Description = row["description"].ToString()
                                };

                                page.SiteLayout.Panels.Add(sitePanel);

                                if (row["body_structure"] != DBNull.Value)
                                    sitePanel.PageRegions = Region.CreateRegionsFromXml(row["body_structure"].ToString());
                            }
                        }
                    }

                    if (ds.Tables.Count > 5 && ds.Tables[5].Rows.Count > 0)
                    {
                        // Panel content blocks attach only to panels that table 4 created with at
                        // least one parsed region. Rows for any other panel are skipped.
                        foreach (DataRow row in ds.Tables[5].Rows)
                        {
                            int sitePanelId = (int)row["site_panel_id"];

                            SitePanel sitePanel = page.SiteLayout.FindPanel(sitePanelId);
                            if (sitePanel != null && sitePanel.PageRegions != null && sitePanel.PageRegions.Count > 0)
                            {
                                int siteContentBlockId = (int)row["site_panel_content_block_id"];
                                int rowIndex = 0;
                                int colIndex = 0;
                                int contentCategoryId = 0;
                                int contentId = 0;
                                int siteStyleId = 0;
                                string contentBlockSettings = string.Empty;
                                string contentStyleSettings = string.Empty;

                                if (row["content_category_id"] != DBNull.Value)
                                    contentCategoryId = (int)row["content_category_id"];

                                if (row["content_id"] != DBNull.Value)
                                    contentId = (int)row["content_id"];

                                if (row["site_style_id"] != DBNull.Value)
                                    siteStyleId = (int)row["site_style_id"];

                                if (row["site_panel_content_block_id"] != DBNull.Value)
                                {
                                    rowIndex = int.Parse(row["row_index"].ToString());
                                    colIndex = int.Parse(row["col_index"].ToString());
                                }

                                if (row["content_block_settings"] != DBNull.Value)
                                    contentBlockSettings = row["content_block_settings"].ToString();

                                if (row["content_style_settings"] != DBNull.Value)
                                    contentStyleSettings = row["content_style_settings"].ToString();

                                // Panel blocks always go into the panel's first region, and a
                                // missing column drops the block.
                                Region region = sitePanel.PageRegions[0];
                                Column column = region.FindColumn(rowIndex, colIndex);
                                if (column != null)
                                {
                                    ContentBlock block = new ContentBlock(siteContentBlockId, schoolId, contentId, contentCategoryId, contentBlockSettings, siteStyleId, contentStyleSettings);
                                    column.ContentBlocks.Add(block);
                                }
                            }
                        }
                    }
                }
            }

            return page;
        }

        /// <summary>
        /// Reads only the first table. It does not set school_id or load any layout, so the result
        /// carries only the item's own columns.
        /// </summary>
        public static Page LinkDetailGet(int schoolId, int menuItemId)
        {
            Page page = new Page();

            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).LinkDetailGet(menuItemId);

            page = cCBO.FillType<Page>(ds.Tables[0].CreateDataReader());

            return page;
        }

        public static List<Page> SpecialtyPagesGet(int schoolId, int loggedInUserId, int siteId, int specialtyPageType)
        {
            // Returns the flat list as loaded, without setting school_id on the items.
            List<Page> specialtyPages = cCBO.FillList<Page>(DbProviderFactory.GetDbProvider(schoolId).SpecialtyPagesGet(siteId, specialtyPageType));

            return specialtyPages;
        }

        /// <summary>
        /// Stores the crawled HTML together with the page's Name and NoIndex flag. It writes only
        /// when school_id, SiteId and PageTaskId are all set.
        /// </summary>
        public bool CrawlPageHtmlSet(string Html)
        {
            if (school_id != null && SiteId != null && PageTaskId != null)
            {
                DbProviderFactory.GetDbProvider(school_id.Value)
                    .CrawlPageHtmlSet(SiteId.Value, PageTaskId.Value, Name, Html, NoIndex);
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// Roots are pages with ParentId null or 1, in list order. Each root then collects its
        /// descendants. For example, rows {Id 10, ParentId 1}, {Id 11, ParentId 10} and {Id 12,
        /// ParentId 11} give one root, 10 → 11 → 12. The tree reuses the same objects as the flat
        /// list.
        /// </summary>
        public static List<Page> CreatePageHierarchy(List<Page> pageList)
        {
            List<Page> hierarchicalPageList = new List<Page>();
            if (pageList != null)
            {
                foreach (var page in pageList)
                {
                    if (page.ParentId == null || page.ParentId == 1)
                    {
                        hierarchicalPageList.Add(page);

                        if (page.Level < 1)
                            page.Level = 1;

                        AddChildPages(pageList, page);
                    }
                }
            }
            return hierarchicalPageList;
        }

        /// <summary>
        /// Scans the full list for pages whose ParentId is this parent's Id, appends them in list
        /// order, and recurses into each one. This costs one pass over the list per page in the
        /// tree.
        /// </summary>
        private static void AddChildPages(List<Page> allPages, Page parentPage)
        {
            List<Page> childrenPages = allPages.Where(page => page.ParentId != null && page.ParentId > 1 && page.ParentId == parentPage.Id).ToList();
            if (childrenPages.Count > 0)
            {
                if (parentPage.Pages == null)
                    parentPage.Pages = new List<Page>();

                parentPage.Pages.AddRange(childrenPages);

                foreach (Page childPage in parentPage.Pages)
                {
                    AddChildPages(allPages, childPage);
                }
            }
        }

        /// <summary>
        /// Depth-first search: a page is checked before its children, and the first match wins. A
        /// null list or no match gives null.
        /// </summary>
        public static Page FindPageById(List<Page> pageList, int Id)
        {
            Page page = null;
            if (pageList != null)
            {
                foreach (Page pg in pageList)
                {
                    if (pg.Id == Id)
                        page = pg;
                    if (page == null)
                        page = FindPageById(pg.Pages, Id);
                    if (page != null)
                        break;
                }
            }
            return page;
        }

        public static Page FindPageByTaskId(List<Page> pageList, int taskId)
        {
            Page page = null;
            if (pageList != null)
            {
                foreach (Page pg in pageList)
                {
                    if (pg.PageTaskId == taskId)
                        page = pg;
                    if (page == null)
                        page = FindPageByTaskId(pg.Pages, taskId);
                    if (page != null)
                        break;
                }
            }
            return page;
        }

        /// <summary>
        /// Compares URLs case-insensitively by lowering both sides. Items of the Url menu type
        /// never match, so a link pointing at the same address is not returned.
        /// </summary>
        public static Page FindPageByUrl(List<Page> pageList, string url)
        {
            Page page = null;
            if (pageList != null)
            {
                foreach (Page pg in pageList)
                {
                    if (pg.PageUrl != null && pg.PageUrl.ToLower() == url.ToLower() && pg.MenuItemType != (int)MenuItemTypes.Url)
                        page = pg;

                    if (page == null && pg.Pages != null)
                        page = FindPageByUrl(pg.Pages, url);

                    if (page != null)
                        break;
                }
            }
            return page;
        }

        /// <summary>
        /// Looks only at direct children, in order. It returns the first one that has a page task
        /// and, when publishedOnly is set, has PublishInd null or true.
        /// </summary>
        public static Page FindFirstChildPage(Page parentPage, bool publishedOnly)
        {
            Page page = null;

            if (parentPage != null && parentPage.Pages != null)
            {
                foreach (Page pg in parentPage.Pages)
                {
                    if (pg.PageTaskId != null && (!publishedOnly || (publishedOnly && (pg.PublishInd == null || pg.PublishInd.Value))))
                        page = pg;

                    if (page != null)
                        break;
                }
            }

            return page;
        }

        /// <summary>
        /// Checks only the given list, not children, and returns the first page with the matching
        /// function type and the default flag.
        /// </summary>
        public static Page FindDefaultSpecialtyPage(List<Page> pageList, Page.PageFunctionTypes pageFunctionType)
        {
            if (pageList != null)
            {
                foreach (Page pg in pageList)
                {
                    if (pg.PageFunctionType == (int)pageFunctionType && pg.DefaultPageInd)
                        return pg;
                }
            }

            return null;
        }

        /// <summary>
        /// A null list gives null, so leaf pages keep Pages null in the copy.
        /// </summary>
        public static List<Page> MakeCopy(List<Page> pageList)
        {
            if (pageList == null)
                return null;

            List<Page> copiedPageList = new List<Page>();
            foreach (Page page in pageList)
            {
                copiedPageList.Add(MakeCopy(page));
            }

            return copiedPageList;
        }

        /// <summary>
        /// MemberwiseClone copies the properties shallowly, and only Pages is copied again
        /// recursively. So PageRegions, SiteLayout, Options and MetaRobotsSelected remain shared
        /// with the original, but the copy's tree can be pruned without touching the source.
        /// </summary>
        public static Page MakeCopy(Page originalPage)
        {
            Page copiedPage = (Page)originalPage.MemberwiseClone();
            copiedPage.Pages = MakeCopy(originalPage.Pages);

            return copiedPage;
        }

        /// <summary>
        /// Marks the page found by task id, then walks up the ParentId chain until reaching
        /// ParentId null or 1. For example, marking page 12 in 10 → 11 → 12 sets Active on 12, 11
        /// and 10. Each step searches the whole tree again.
        /// </summary>
        public static void MarkActiveByTaskId(List<Page> pageList, int pageTaskId)
        {
            Page page = Page.FindPageByTaskId(pageList, pageTaskId);
            if (page == null)
                return;

            page.Active = true;

            if (page.ParentId != null && page.ParentId > 1)
                MarkActiveById(pageList, page.ParentId.Value);
        }

        /// <summary>
        /// Marks the page with this Id and then each of its ancestors, using the same chain rule as
        /// MarkActiveByTaskId.
        /// </summary>
        public static void MarkActiveById(List<Page> pageList, int id)
        {
            Page page = Page.FindPageById(pageList, id);
            if (page == null)
                return;

            page.Active = true;

            if (page.ParentId != null && page.ParentId > 1)
                MarkActiveById(pageList, page.ParentId.Value);
        }

        /// <summary>
        /// Resets Active on every page in the tree and leaves Current as it is.
        /// </summary>
        public static void ClearActive(List<Page> pageList)
        {
            if (pageList == null)
                return;

            foreach (Page pg in pageList)
            {
                pg.Active = false;

                if (pg.Pages != null)
                    Page.ClearActive(pg.Pages);
            }
        }

        /// <summary>
        /// Resets both Active and Current on every page in the tree.
        /// </summary>
        public static void ClearActiveAndCurrent(List<Page> pageList)
        {
            if (pageList == null)
                return;

            foreach (Page pg in pageList)
            {
                pg.Active = false;
                pg.Current = false;

                if (pg.Pages != null)
                    Page.ClearActiveAndCurrent(pg.Pages);
            }
        }

        /// <summary>
        /// Keeps the pages of this list that belong to the menu and, when publishedOnly is set, are
        /// published. With publishedOnly, each kept page's Pages is replaced by its filtered
        /// children. That rewrites the objects passed in, so callers wanting to keep the full tree
        /// should pass a copy from MakeCopy.
        /// </summary>
        public static List<Page> GetMenuPages(List<Page> pageList, int menuId, bool publishedOnly)
        {
            List<Page> menuPageList = new List<Page>();
            foreach (Page pg in pageList)
            {
                if (pg.MenuId == menuId && (!publishedOnly || (publishedOnly && (pg.PublishInd == null || pg.PublishInd.Value))))
                {
                    menuPageList.Add(pg);

                    if (publishedOnly && pg.Pages != null && pg.Pages.Count > 0)
                        pg.Pages = GetMenuPages(pg.Pages, menuId, publishedOnly);
                }
            }

            return menuPageList;
        }

        /// <summary>
        /// This method may only be called when you actually NEED the level pages...
        /// Otherwise, request them all upfront so the cache is employed effectively...
        /// </summary>
        public static List<Page> GetLevelPages(List<Page> pageList, int startLevel, int? endLevel, int? counterLevel)
        {
            // counterLevel tracks the depth of pageList, and null or values below 1 count as level
            // 1. The method descends through the first active page with children until the depth
            // equals startLevel. For example, with startLevel 3 it goes root list → children of
            // the active root → children of the active level-2 page. It returns null if no such
            // branch exists.
            counterLevel = counterLevel != null && counterLevel > 0 ? counterLevel.Value : 1;
            if (counterLevel == startLevel)
            {
                // When endLevel is set and not below startLevel, deeper levels are cut off in
                // place before returning.
                if (endLevel != null && endLevel.Value >= startLevel)
                    return LimitLevelPages(pageList, endLevel.Value, counterLevel);

                return pageList;
            }

            // An active page with no children is passed over, and the loop continues with its
            // later siblings.
            foreach (Page page in pageList)
            {
                if (page.Active && page.Pages != null)
                {
                    return GetLevelPages(page.Pages, startLevel, endLevel, counterLevel + 1);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the same list instance after trimming it in place. Any caller still holding
        /// these Page objects sees their Pages set to null.
        /// </summary>
        private static List<Page> LimitLevelPages(List<Page> pageList, int endLevel, int? counterLevel)
        {
            List<Page> newPageList = pageList;
            counterLevel = counterLevel != null && counterLevel > 0 ? counterLevel.Value : 1;
            // At endLevel every page loses its children. For example, startLevel 2 with endLevel 2
            // returns the level-2 pages with Pages null.
            if (counterLevel == endLevel)
            {
                foreach (Page page in pageList)
                {
                    page.Pages = null;
                }
            }
            else
            {
                foreach (Page page in pageList)
                {
                    if (page.Pages != null)
                    {
                        page.Pages = LimitLevelPages(page.Pages, endLevel, counterLevel + 1);
                    }
                }
            }
            return newPageList;
        }

        /// <summary>
        /// Checks only the given level and returns the first page marked Active there, not one of
        /// its descendants.
        /// </summary>
        public static Page GetActivePage(List<Page> pageList)
        {
            if (pageList != null)
            {
                return pageList.FirstOrDefault(p => p.Active);
            }

            return null;
        }

        /// <summary>
        /// Builds the content_areas XML from PageRegions, with one content_area element per
        /// distinct LayoutBlockId. UpdateObject stores the result in PageRegionXml before
        /// PageContentSave.
        /// </summary>
        private void GenerateXml()
        {
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("content_areas");
                if (PageRegions != null)
                {
                    List<int> blockList = new List<int>();
                    foreach (PageRegion region in PageRegions)
                    {
                        // All tabs of an area share a LayoutBlockId. They are gathered together,
                        // and the attributes take the area id from the first region of the group.
                        if (!blockList.Contains(region.LayoutBlockId))
                        {
                            blockList.Add(region.LayoutBlockId);

                            // Each PageRegion is cast to Region so the shared XML helpers can
                            // build the body structure and block list for the whole group.
                            List<Region> regions = PageRegions.Where(r => r.LayoutBlockId == region.LayoutBlockId).Cast<Region>().ToList();

                            string bodyStructure = Region.CreateRegionXmlFromRegions(regions);
                            string contentAreaBlockXml = Region.CreateBlockXmlFromRegions(regions, true);

                            writer.WriteStartElement("content_area");
                            {
                                writer.WriteAttributeString("site_content_area_id", region.Id.ToString(CultureInfo.InvariantCulture));
                                writer.WriteAttributeString("body_structure", bodyStructure);
                                writer.WriteAttributeString("site_layout_block_id", region.LayoutBlockId.ToString(CultureInfo.InvariantCulture));
                                // The block XML is written as is, without escaping, so it must
                                // already be well-formed.
                                writer.WriteRaw(contentAreaBlockXml);
                            }
                            writer.WriteEndElement();
                        }
                    }
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            PageRegionXml = sb.ToString();
        }

        /// <summary>
        /// Produces a ROBOTS element with one mr child per selected id, each with enabled "true".
        /// For example, ids 1 and 3 give two mr elements. A null selection gives an empty string,
        /// and an empty list gives an empty ROBOTS element.
        /// </summary>
        private string GenerateMetaRobotXml()
        {
            if (MetaRobotsSelected == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ROBOTS");
                {
                    foreach (int metaRobotId in MetaRobotsSelected)
                    {
                        writer.WriteStartElement("mr");
                        writer.WriteAttributeString("meta_robot_id", metaRobotId.ToString());
                        writer.WriteAttributeString("enabled", "true");
                        writer.WriteEndElement();
                    }
                }
                // WriteEndDocument also closes the open ROBOTS element.
                writer.WriteEndDocument();
                writer.Close();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Clears the JSON first so that an emptied Options dictionary does not leave JSON from an
        /// earlier save.
        /// </summary>
        private void GenerateOptionsJson()
        {
            OptionsJson = null;
            if (Options != null && Options.Count > 0)
                OptionsJson = JsonConvert.SerializeObject(Options);
        }

        /// <summary>
        /// Prepares a loaded page to be saved as a copy: the load flag and MakeDirty are set, and
        /// every area id and block id is reset to 0. PageRegions, each region's Rows, each row's
        /// Columns and each column's ContentBlocks must all be non-null, or the loops throw.
        /// </summary>
        public void InitForPageCopy()
        {
            _loadedFromDb = true;
            MakeDirty();

            foreach (PageRegion pageRegion in PageRegions)
            {
                pageRegion.Id = 0;
                foreach (Row row in pageRegion.Rows)
                {
                    foreach (Column col in row.Columns)
                    {
                        foreach (ContentBlock block in col.ContentBlocks)
                        {
                            block.Id = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flattens regions → rows → columns → blocks, skipping null or empty lists, and returns
        /// the first block with the id. With no regions it returns null.
        /// </summary>
        public ContentBlock FindBlock(int blockId)
        {
            return PageRegions == null || PageRegions.Count <= 0 ? null : PageRegions.Where(pageRegion => pageRegion.Rows != null && pageRegion.Rows.Count > 0)
                .SelectMany(pageRegion => pageRegion.Rows, (pageRegion, row) => new { pageRegion, row })
                .Where(a => a.row.Columns != null && a.row.Columns.Count > 0)
                .SelectMany(a => a.row.Columns, (a, col) => new { a, col })
                .Where(a => a.col.ContentBlocks != null && a.col.ContentBlocks.Count > 0)
                .SelectMany(a => a.col.ContentBlocks, (a, contentBlock) => contentBlock)
                .FirstOrDefault(contentBlock => contentBlock.Id == blockId);
        }
        #endregion
        #region Data Layer

        /// <summary>
        /// Needs school_id to choose the provider, and refreshes OptionsJson before PageSave reads
        /// this object.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            int page_id;

            if (school_id == null)
                throw new cBLException("School Id is required.", ExceptionCode.RequiredValueMissing);

            try
            {
                GenerateOptionsJson();

                page_id = DbProviderFactory.GetDbProvider(school_id.Value).PageSave(loggedInUserId, this);
            }
            catch (SqlException ex)
            {
                // Only the duplicate-page and invalid-move messages become a business exception,
                // carrying the SQL error number. Every other SqlException is rethrown with its
                // original stack.
                if (ex.Message.Contains(ErrorDuplicatePage) || ex.Message.Contains(ErrorInvalidParentMove))
                    throw new cBLException(ex.Message, ExceptionCode.DatabaseDuplicate, "Page", ex.Number.ToString());
                else
                    throw;
            }

            return page_id;
        }

        /// <summary>
        /// SaveStructure chooses the save path. When it is set, the content-area XML is rebuilt and
        /// PageContentSave is called; otherwise PageSave stores only the page settings. Both paths
        /// get fresh OptionsJson.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            int page_id;

            if (school_id == null)
                throw new cBLException("School Id is required.", ExceptionCode.RequiredValueMissing);

            try
            {
                GenerateOptionsJson();

                if (this.SaveStructure)
                {
                    GenerateXml();

                    page_id = DbProviderFactory.GetDbProvider(school_id.Value).PageContentSave(loggedInUserId, this);
                }
                else
                    page_id = DbProviderFactory.GetDbProvider(school_id.Value).PageSave(loggedInUserId, this);
            }
            catch (SqlException ex)
            {
                if (ex.Message.Contains(ErrorDuplicatePage) || ex.Message.Contains(ErrorInvalidParentMove))
                    throw new cBLException(ex.Message, ExceptionCode.DatabaseDuplicate, "Page", ex.Number.ToString());
                else
                    throw;
            }

            return page_id;
        }

        /// <summary>
        /// Requires school_id and returns the provider's result unchanged.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            if (school_id == null)
                throw new cBLException("School Id is required.", ExceptionCode.RequiredValueMissing);

            return DbProviderFactory.GetDbProvider(school_id.Value).PageDelete(loggedInUserId, this);
        }

        /// <summary>
        /// The action code goes to the provider as is, without checks here.
        /// </summary>
        public int UpdatePending(int loggedInUserId, int action)
        {
            if (school_id == null)
                throw new cBLException("School Id is required.", ExceptionCode.RequiredValueMissing);

            return DbProviderFactory.GetDbProvider(school_id.Value).PageUpdatePending(loggedInUserId, this, action);
        }

        /// <summary>
        /// Requires school_id and passes the new layout id to the provider without checks.
        /// </summary>
        public int ChangeLayout(int loggedInUserId, int newLayoutId)
        {
            if (school_id == null)
                throw new cBLException("School Id is required.", ExceptionCode.RequiredValueMissing);

            return DbProviderFactory.GetDbProvider(school_id.Value).PageChangeLayout(loggedInUserId, this, newLayoutId);
        }

        /// <summary>
        /// The publish value goes to the provider as an int, without checks here.
        /// </summary>
        public int UpdatePublish(int loggedInUserId, int publishInd)
        {
            if (school_id == null)
                throw new cBLException("School Id is required.", ExceptionCode.RequiredValueMissing);

            return DbProviderFactory.GetDbProvider(school_id.Value).PageUpdatePublish(loggedInUserId, this, publishInd);
        }

        // bulk add
        public int BulkAddPages(int loggedInUserId)
        {
            // Sends this page together with one XML Item for each page in Pages, so Pages must be
            // non-null.
            int result = 0;
            if (school_id == null)
                throw new cBLException("School Id is required.", ExceptionCode.RequiredValueMissing);

            // create item list as XML
            string strXML = GetBulkAddPagesXML(this);

            result = DbProviderFactory.GetDbProvider(school_id.Value).BulkAddPages(loggedInUserId, this, strXML);
            return result;
        }

        /// <summary>
        /// Each Item carries short attribute codes: pg for pgNbr, sd for Name, ct for CustomTitle,
        /// and so on. mrx holds the robot XML as an escaped attribute string.
        /// </summary>
        private string GetBulkAddPagesXML(Page data)
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriterSettings settings = new XmlWriterSettings() { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();

                writer.WriteStartElement("Items");
                foreach (Page page in data.Pages)
                {
                    writer.WriteStartElement("Item");
                    writer.WriteAttributeString("pg", page.pgNbr.ToString());
                    writer.WriteAttributeString("sd", page.Name);
                    writer.WriteAttributeString("ct", page.CustomTitle);
                    writer.WriteAttributeString("mk", page.MetaKeywords);
                    writer.WriteAttributeString("md", page.MetaDescription);
                    // A null SSLLevel turns into an empty string here.
                    writer.WriteAttributeString("sl", page.SSLLevel.ToString());


                    // The mrx attribute is added only when MetaRobotsSelected is non-null.
                    string robotXml = page.GenerateMetaRobotXml();
                    if (robotXml.Length > 0)
                        writer.WriteAttributeString("mrx", robotXml);

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Close();
            }
            return sb.ToString();
        }

        public int BulkChangeLayout(int loggedInUserId)
        {
            // Sends this page and an XML list of the ids in Pages, so Pages must be non-null.
            int result = 0;
            if (school_id == null)
                throw new cBLException("School Id is required.", ExceptionCode.RequiredValueMissing);

            // create item list as XML
            string strXML = BulkChangeLayoutXML(this);

            result = DbProviderFactory.GetDbProvider(school_id.Value).BulkChangeLayout(loggedInUserId, this, strXML);
            return result;
        }

        private string BulkChangeLayoutXML(Page data)
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriterSettings settings = new XmlWriterSettings() { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();

                writer.WriteStartElement("Items");
                foreach (Page page in data.Pages)
                {
                    writer.WriteStartElement("Item");
                    // A page whose Id is null gets an empty id attribute.
                    writer.WriteAttributeString("id", page.Id.ToString());

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Close();
            }
            return sb.ToString();
        }

        #endregion
    }
}
