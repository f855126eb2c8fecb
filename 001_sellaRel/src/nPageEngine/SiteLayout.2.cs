/*
 * Represents a page layout for a site, and loads, edits and saves it through the per-school
 * page-engine data provider. SiteLayoutDetail builds the full object graph from a multi-table
 * DataSet in this order: the layout row and its region XML, then content blocks placed into region
 * rows and columns, then panels linked to blocks, then blocks placed inside those panels.
 * FindBlock and FindPanel search that graph while it is being built. On save, when SaveStructure
 * is set, the region tree is serialized back into RegionXml and BlockXml before the provider call;
 * otherwise those strings keep whatever they last held.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data;
using System.Linq;

using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;

namespace sellaRel.nPageEngine
{
    [Serializable]
    [DataContract]
    public class SiteLayout : BaseObj, quateBex.nBusObjInterfaces.nPageEngine.ISiteLayout
    {
        #region Properties
        /// <summary>
        /// Stores into the inherited _internal_id rather than a field of its own. Like every mapped
        /// scalar setter in this class, it calls MakeDirty before assigning.
        /// </summary>
        [DALColumn("site_layout_id")]
        [DataMember]
        public int? SiteLayoutId { get { return _internal_id; } set { MakeDirty(); _internal_id = value; } }

        [DataMember]
        [DALColumn("pending_ind")]
        public bool PendingInd { get { return _pendingInd; } set { MakeDirty(); _pendingInd = value; } }

        [DataMember]
        [DALColumn("site_id")]
        public int SiteId { get { return _siteId; } set { MakeDirty(); _siteId = value; } }

        [DALColumn("layout_name")]
        [DataMember]
        [DALColumn("description")]
        public string Description { get { return _description; } set { MakeDirty(); _description = value; } }

        [DALColumn("used_count")]
        [DataMember]
        public int? UsedCount { get { return _usedCount; } set { MakeDirty(); _usedCount = value; } }

        [DALColumn("display_columns")]
        [DataMember]
        public int? DisplayColumns { get { return _displayColumns; } set { MakeDirty(); _displayColumns = value; } }

        [DataMember]
        [DALColumn("column_number")]
        public int? ColumnNumber { get { return _columnNumber; } set { MakeDirty(); _columnNumber = value; } }

        [DataMember]
        [DALColumn("has_pending_version_ind")]
        public bool HasPendingVersionInd { get { return _hasPendingVersionInd; } set { MakeDirty(); _hasPendingVersionInd = value; } }

        /// <summary>
        /// Region tree parsed from RegionXml in SiteLayoutDetail. It has no DAL column, and
        /// replacing it does not call MakeDirty.
        /// </summary>
        [DataMember]
        public List<Region> LayoutRegions { get; set; }

        /// <summary>
        /// Filled only by SiteLayoutDetail from the panel tables. It stays null when there are no
        /// panel rows, and FindPanel treats that as empty.
        /// </summary>
        [DataMember]
        public List<SitePanel> Panels { get; set; }

        [DataMember]
        [DALColumn("layout_style_id")]
        [DALColumn("layout_site_style_id")]
        public int? SiteStyleId { get { return _siteStyleId; } set { MakeDirty(); _siteStyleId = value; } }

        #endregion Properties

        #region Members
        private bool _pendingInd;

        private int _siteId;

        private string _description;

        private int? _usedCount;

        private int? _displayColumns;

        private int? _columnNumber;

        private bool _hasPendingVersionInd;

        private int? _siteStyleId;
        #endregion Members

        private bool saveStructure;
        /// <summary>
        /// When true, CreateObject and UpdateObject rebuild RegionXml and BlockXml from
        /// LayoutRegions before saving. Setting it does not mark the object dirty.
        /// </summary>
        public bool SaveStructure
        {
            get { return saveStructure; }
            set { saveStructure = value; }
        }
        private string regionXml;
        /// <summary>
        /// Raw region structure text. SiteLayoutDetail copies it from the region_structure column,
        /// and GenerateXml rewrites it from LayoutRegions.
        /// </summary>
        public string RegionXml
        {
            get { return regionXml; }
            set { regionXml = value; }
        }
        private string blockXml;
        /// <summary>
        /// In this class only GenerateXml assigns it; SiteLayoutDetail never loads it.
        /// </summary>
        public string BlockXml
        {
            get { return blockXml; }
            set { blockXml = value; }
        }

        #region Data Access
        /// <summary>
        /// Logs the read, then asks the provider for one site's layouts filtered by pendingInd and
        /// displayColumns, passing null for the third filter, and maps each reader row to a
        /// SiteLayout.
        /// </summary>
        public static List<SiteLayout> SiteLayoutsGet(
            int schoolId,
            int siteId,
            bool? pendingInd,
            int? displayColumns,
            int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SiteLayout.SiteLayoutsGet", clEnum.cEnum.ActionType.Get);

            IDataReader reader = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteLayoutsGet(
                siteId,
                pendingInd,
                null,
                displayColumns);
            return cCBO.FillList<SiteLayout>(reader);
        }

        /// <summary>
        /// Builds a full layout from the result tables. Table 0 holds the layout row and its
        /// region_structure XML, table 1 holds blocks addressed by region, row and column index,
        /// table 2 links blocks to panels, and table 3 holds blocks inside panels. Returns null
        /// when table 0 maps to no object.
        /// </summary>
        public static SiteLayout SiteLayoutDetail(int schoolId, int siteLayoutId, bool? pendingInd, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SiteLayout.SiteLayoutDetail", clEnum.cEnum.ActionType.Get);

            SiteLayout e = null;
            DataSet ds = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteLayoutDetail(siteLayoutId, pendingInd); // region, block data
            
            e = cCBO.FillType<SiteLayout>(ds.Tables[0].CreateDataReader()); 
            // school_id is set here because the save, delete and pending methods read
            // school_id.Value, which throws if it was never assigned.
            if (e != null  )
                e.school_id = schoolId;

            if (e != null && ds.Tables.Count > 0 )
            {
                // Only the first row of table 0 is read for the region XML.
                e.RegionXml = ds.Tables[0].Rows[0]["region_structure"].ToString();
                e.LayoutRegions = Region.CreateRegionsFromXml(e.RegionXml);
            }

            if (e == null)
                return null;

            // Block rows are placed only when the region XML produced at least one region;
            // otherwise table 1 is ignored.
            if (e.LayoutRegions != null && e.LayoutRegions.Count > 0)
            {
                foreach (DataRow r in ds.Tables[1].Rows)
                {
                    //get region_index, row_index, col_index from region structure
                    int regionIndex = int.Parse(r["region_index"].ToString());
                    // Indexes are parsed from text. A DBNull gives an empty string, so int.Parse
                    // throws FormatException.
                    int rowIndex = int.Parse(r["row_index"].ToString());
                    int varIdx = int.Parse(r["col_index"].ToString());
                    // Nullable columns fall back to 0 or an empty string. The block id, content_id
                    // and the two flags below are cast directly and throw InvalidCastException on
                    // DBNull.
                    int catID = 0;
                    int styleId = 0;
                    string blockSettingsXml = string.Empty;
                    if (r["content_category_id"] != DBNull.Value)
                        catID = (int)r["content_category_id"];

                    if (r["site_style_id"] != DBNull.Value)
                        styleId = (int)r["site_style_id"];

                    if (r["layout_block_settings"] != DBNull.Value) 
                        blockSettingsXml = r["layout_block_settings"].ToString();

                    // regionIndex is a zero-based position in LayoutRegions. A value at or past
                    // Count throws ArgumentOutOfRangeException instead of being skipped.
                    var region = e.LayoutRegions[regionIndex];
                    if (region != null)
                    {
                        // When FindColumn returns null, the block row is dropped without error.
                        var column = region.FindColumn(rowIndex, varIdx);
                        if (column != null)
                        {
                            int blockId = (int)r["site_layout_block_id"];
                            int contentId = (int)r["content_id"];
                            bool inUse = (bool)r["in_use"];
                            bool isBkgCarousel = (bool)r["background_carousel_ind"];
                            ContentBlock block = new ContentBlock(blockId, schoolId, contentId, catID, inUse, blockSettingsXml, styleId, blockSettingsXml, isBkgCarousel);
                            column.ContentBlocks.Add(block);

                            // An in-use block marks its column, its row and its region in use. For
                            // example, an active block at row 1 flags region.Rows[1] and the whole
                            // region. The code never clears these flags.
                            if (inUse)
                            {
                                column.InUse = true;
                                region.Rows[rowIndex].InUse = true;
                                region.InUse = true;                                
                            }
                        }
                    }        
                }
            }
            // assign panels and layouts to blocks

            // create panel list
            if (ds.Tables.Count > 1 && ds.Tables[2].Rows.Count > 0)
            {
                // Each table 2 row links a block to a panel: pk becomes the key in that block's
                // PanelIndex map, and the panel id is the value. Dictionary.Add throws if the same
                // pk repeats for one block.
                foreach (DataRow r in ds.Tables[2].Rows)
                {
                    int blockId = (int)r["block_id"];
                    int panelId = (int)r["site_panel_id"];
                    int panelIndex = (int)r["pk"];
                    // FindBlock sees only the blocks added from table 1, so this pass has to
                    // follow that one.
                    ContentBlock block  = e.FindBlock(blockId);
                    if (block != null)
                    {
                        if (block.PanelIndex == null)
                            block.PanelIndex = new Dictionary<int, int>();

                        block.PanelIndex.Add(panelIndex, panelId);
                    }

                    // A panel is created once per site_panel_id and reused by later rows, so only
                    // the first row's description and body_structure are kept.
                    SitePanel panel = e.FindPanel(panelId);
                    if (panel == null)
                    {
                        if (e.Panels == null)
                            e.Panels = new List<SitePanel>();
                        panel = new SitePanel { SitePanelId = panelId, Description = r["description"].ToString() };
                        e.Panels.Add(panel);
                        if (r["body_structure"]  != DBNull.Value) {
                            panel.PageRegions = Region.CreateRegionsFromXml(r["body_structure"].ToString());
                        }
                    } 
                    
                }

                // Panel blocks need the panels built above, so table 3 is read inside the table 2
                // branch, and only when table 2 had rows.
                if (ds.Tables.Count > 2 && ds.Tables[3].Rows.Count > 0)
                {
                    // insert blocks
                    foreach (DataRow r in ds.Tables[3].Rows)
                    {
                        int panelId = (int)r["site_panel_id"];
                        SitePanel panel = e.FindPanel(panelId);
                        if (panel != null && panel.PageRegions != null  && panel.PageRegions.Count > 0) {
                            // Row and column default to 0, so a block with no position lands in
                            // the first column of the first row.
                            int blockId = (int)r["site_panel_content_block_id"];
                                //get region_index, row_index, col_index from region structure
                            int regionIndex = 0;
                            int rowIndex = 0;
                            int varIdx = 0;
                            int catID = 0;
                            int contentId = 0;
                            int styleId = 0;
                            string blockSettingsXml = string.Empty;
                            string contentStyleXml = string.Empty;

                            if (r["content_category_id"] != DBNull.Value)
                                catID = (int)r["content_category_id"];

                            if (r["content_id"] != DBNull.Value)
                                contentId = (int)r["content_id"];

                            if (r["site_style_id"] != DBNull.Value)
                                styleId = (int)r["site_style_id"];

                            if (r["site_panel_content_block_id"] != DBNull.Value)
                            {                                
                                rowIndex = int.Parse(r["row_index"].ToString());
                                varIdx = int.Parse(r["col_index"].ToString());
                            }

                                if (r["content_block_settings"] != DBNull.Value)
                                    blockSettingsXml = r["content_block_settings"].ToString();                            
                            
                            if (r["content_style_settings"] != DBNull.Value)
                                contentStyleXml = r["content_style_settings"].ToString();

                            // Panel blocks always go into the panel's first region; regionIndex
                            // stays 0 and is never read from the row. A block whose column is not
                            // found is skipped.
                            var region = panel.PageRegions[0];
                            var column = region.FindColumn(rowIndex, varIdx);
                            if (column == null)
                                continue;

                            // This overload gets no in-use or carousel flags, so panel blocks
                            // never set InUse on the panel's region tree.
                            ContentBlock block = new ContentBlock(
                                blockId,
                                schoolId,
                                contentId,
                                catID,
                                blockSettingsXml,
                                styleId,
                                contentStyleXml);
                            column.ContentBlocks.Add(block);
                        }
                    }

                }
            }
            return e;
        }

        /// <summary>
        /// Both strings are rebuilt from the same region tree, so they match each other and the
        /// current LayoutRegions.
        /// </summary>
        private void GenerateXml() {
            this.RegionXml = Region.CreateRegionXmlFromRegions(this.LayoutRegions);

            this.BlockXml = Region.CreateBlockXmlFromRegions(this.LayoutRegions, false);
        }

        /// <summary>
        /// Flattens regions, rows, columns and blocks, skipping any null collection, and returns
        /// the first block whose Id matches, or null.
        /// </summary>
        public ContentBlock FindBlock(int blockId)
        {
            return LayoutRegions == null ? null :
                (from region in LayoutRegions
                 where region.Rows != null
                 from row in region.Rows
                 where row.Columns != null
                 from col in row.Columns
                 where col.ContentBlocks != null
                 from contentBlock in col.ContentBlocks
                 where contentBlock.Id == blockId
                 select contentBlock).FirstOrDefault();             
        }
        public SitePanel FindPanel(int panelId)
        {
            if (Panels == null || Panels.Count == 0)
                return null;
            return Panels.FirstOrDefault(panel => panel.SitePanelId == panelId);
        }
        /// <summary>
        /// Prepares a loaded layout to be saved as a new record. It marks the object as not loaded
        /// from the database, clears SiteLayoutId, and zeroes the Id of each region and each
        /// content block so none keeps its old identity. Panels and their blocks are left as they
        /// are.
        /// </summary>
        public void MakeNew()
        {
            NotLoadedFromDb();
            this.SiteLayoutId = null;
            if (LayoutRegions != null) {
                foreach (var region in LayoutRegions) {
                    region.Id = 0;
                    if (region.Rows != null) {
                        foreach (var row in region.Rows) {
                            if (row.Columns != null) {
                                foreach (var col in row.Columns) {
                                    if (col.ContentBlocks != null) {
                                        foreach (var block in col.ContentBlocks) {
                                            block.Id = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Logs, then fetches layouts through the provider's ToSiteLayoutsGet. Unlike the other
        /// readers here, it also passes schoolId to the provider itself.
        /// </summary>
        public static List<SiteLayout> ToSiteLayoutsGet(int schoolId, int siteId, int siteLayoutId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SiteLayout.ToSiteLayoutsGet", clEnum.cEnum.ActionType.Get);

            IDataReader reader = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).ToSiteLayoutsGet(schoolId, siteId, siteLayoutId);
            return cCBO.FillList<SiteLayout>(reader);
        }

        /// <summary>
        /// Rebuilds the XML only when SaveStructure is set, then saves and stores the returned id
        /// in SiteLayoutId, which also calls MakeDirty. school_id.Value and SiteLayoutId.Value
        /// throw if either is null.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SiteLayout.CreateObject", clEnum.cEnum.ActionType.Update);
            if (SaveStructure)
            {
                GenerateXml();
            }
            this.SiteLayoutId = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteLayoutSave(loggedInUserId, this);
            return this.SiteLayoutId.Value;
        }

        /// <summary>
        /// Uses the same SiteLayoutSave call as CreateObject, but returns its result directly and
        /// leaves SiteLayoutId untouched.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SiteLayout.UpdateObject", clEnum.cEnum.ActionType.Update);
            if(SaveStructure)
            {
                GenerateXml();
            }
            int rowsAffected = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteLayoutSave(loggedInUserId, this);
            return rowsAffected;
        }
        /// <summary>
        /// Logged with the Update action type, as every write method here is.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SiteLayout.DeleteObject", clEnum.cEnum.ActionType.Update);
            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteLayoutDelete(loggedInUserId, this);
        }

        #endregion Data Access

        /// <summary>
        /// Passes the action code and this layout straight to the provider; nothing here checks the
        /// code.
        /// </summary>
        public int UpdatePending(int loggedInUserId, int action)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SiteLayout.UpdatePending", clEnum.cEnum.ActionType.Update);
            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteLayoutUpdatePending(loggedInUserId, this, action);
        }

    }
}
