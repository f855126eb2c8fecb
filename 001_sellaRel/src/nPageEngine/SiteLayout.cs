/*
 * Loads and saves page layouts for a site. SiteLayoutDetail reads a result set with several
 * tables: the layout row with its region XML, which Region turns into regions, rows and columns;
 * then layout blocks placed into those columns; then panels linked to blocks; then the content
 * blocks inside each panel body. Saving goes through the BaseObj create, update and delete
 * overrides, which read school_id.Value and so need it set first. When SaveStructure is true, the
 * region and block XML are rebuilt from LayoutRegions before the save. MakeNew resets ids so the
 * same object graph is saved as a new layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nPageEngine;
using quateBex.nDalInterfaces;

namespace sellaRel.nPageEngine
{
    #region Site Layout stuff

    [DataContract]
    [Serializable]
    public class SiteLayout : BaseObj, ISiteLayout
    {
        /// <summary>
        /// Backed by the base class id field, so this property and the id the base save logic works
        /// with are the same value.
        /// </summary>
        [DALColumn("site_layout_id")]
        [DataMember]
        public int? SiteLayoutId
        {
            get
            {
                return base._internal_id;
            }
            set
            {
                base.MakeDirty();
                base._internal_id = value;
            }
        }

        private bool _pendingInd;
        [DataMember]
        [DALColumn("pending_ind")]
        public bool PendingInd
        {
            get { return _pendingInd; }
            set
            {
                base.MakeDirty();
                _pendingInd = value;
            }
        }

        private int _siteId;
        [DataMember]
        [DALColumn("site_id")]
        public int SiteId
        {
            get { return _siteId; }
            set
            {
                base.MakeDirty();
                _siteId = value;
            }
        }

        private string _description;
        /// <summary>
        /// Mapped to two column names, so result sets that use either description or layout_name
        /// can fill it.
        /// </summary>
        [DALColumn("description")]
        [DALColumn("layout_name")]
        [DataMember]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                base.MakeDirty();
                _description = value;
            }
        }

        private int? _usedCount;
        [DataMember]
        [DALColumn("used_count")]
        public int? UsedCount
        {
            get { return _usedCount; }
            set
            {
                base.MakeDirty();
                _usedCount = value;
            }
        }

        private int? _displayColumns;
        [DataMember]
        [DALColumn("display_columns")]
        public int? DisplayColumns
        {
            get { return _displayColumns; }
            set
            {
                base.MakeDirty();
                _displayColumns = value;
            }
        }

        private int? _columnNumber;
        [DataMember]
        [DALColumn("column_number")]
        public int? ColumnNumber
        {
            get { return _columnNumber; }
            set
            {
                base.MakeDirty();
                _columnNumber = value;
            }
        }

        private bool _hasPendingVersionInd;
        [DALColumn("has_pending_version_ind")]
        [DataMember]
        public bool HasPendingVersionInd
        {
            get { return _hasPendingVersionInd; }
            set
            {
                base.MakeDirty();
                _hasPendingVersionInd = value;
            }
        }

        /// <summary>
        /// Null unless SiteLayoutDetail builds it from the region_structure XML or a caller sets
        /// it.
        /// </summary>
        [DataMember]
        public List<Region> LayoutRegions { get; set; }

        /// <summary>
        /// SiteLayoutDetail creates this list lazily, one entry per distinct site_panel_id in the
        /// panel link table, and leaves it null when there are none.
        /// </summary>
        [DataMember]
        public List<SitePanel> Panels { get; set; }

        private int? _siteStyleId;
        [DataMember]
        [DALColumn("layout_site_style_id")]
        [DALColumn("layout_style_id")]
        public int? SiteStyleId
        {
            get { return _siteStyleId; }
            set
            {
                base.MakeDirty();
                _siteStyleId = value;
            }
        }

        /// <summary>
        /// When true, CreateObject and UpdateObject rebuild RegionXml and BlockXml from
        /// LayoutRegions before saving. When false, whatever those strings already hold is sent.
        /// </summary>
        public bool SaveStructure { get; set; }

        /// <summary>
        /// SiteLayoutDetail copies this from the region_structure column on load. BlockXml is only
        /// set by GenerateXml.
        /// </summary>
        public string RegionXml { get; set; }

        public string BlockXml { get; set; }

        /// <summary>
        /// Returns matching layout rows as a flat list. Regions, blocks and panels are built only
        /// by SiteLayoutDetail.
        /// </summary>
        public static List<SiteLayout> SiteLayoutsGet(int schoolId, int siteId, bool? pendingInd, int? displayColumns, int loggedInUserId)
        {
            var dr = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteLayoutsGet(siteId, pendingInd, null, displayColumns);
            return cCBO.FillList<SiteLayout>(dr);
        }

        /// <summary>
        /// Table 0 holds the layout row, table 1 the blocks placed in layout columns, table 2 the
        /// links between blocks and panels, and table 3 the content blocks inside panel bodies. The
        /// tables are processed in that order because later ones look up objects built from earlier
        /// ones. Returns null when table 0 yields no layout.
        /// </summary>
        public static SiteLayout SiteLayoutDetail(int schoolId, int siteLayoutId, bool? pendingInd, int loggedInUserId)
        {
            SiteLayout myLayout = null;
            var myDataSet = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteLayoutDetail(siteLayoutId, pendingInd);
            myLayout = cCBO.FillType<SiteLayout>(myDataSet.Tables[0].CreateDataReader());
            if (myLayout != null)
            {
                // The save, delete and UpdatePending calls all read school_id.Value, so a loaded
                // layout must carry it.
                myLayout.school_id = schoolId;
            }

            if ((myLayout != null) && (myDataSet.Tables.Count > 0))
            {
                myLayout.RegionXml = myDataSet.Tables[0].Rows[0]["region_structure"].ToString();
                // Parses the structure into the region, row and column tree that the block rows
                // below are placed into.
                myLayout.LayoutRegions = Region.CreateRegionsFromXml(myLayout.RegionXml);
            }

            if (myLayout == null)
                return null;

            if ((myLayout.LayoutRegions != null) && (myLayout.LayoutRegions.Count > 0))
            {
                // Each row gives its position by region, row and column index. For example,
                // region_index 1, row_index 0 and col_index 2 put the block in the third column of
                // the first row of the second region. A position that FindColumn can't match is
                // skipped.
                foreach (var myRow in myDataSet.Tables[1].Rows.Cast<DataRow>())
                {
                    var myRegionIndex = int.Parse(myRow["region_index"].ToString());
                    var myRowIndex = int.Parse(myRow["row_index"].ToString());
                    var myColIndex = int.Parse(myRow["col_index"].ToString());
                    var myContentCategoryId = 0;
                    var mySiteStyleId = 0;
                    var myLayouBlockSettings = string.Empty;
                    // Nullable columns fall back to 0 or an empty string. The id, content, in_use
                    // and background_carousel_ind columns are cast directly, so they must hold
                    // values.
                    if (myRow["content_category_id"] != DBNull.Value)
                        myContentCategoryId = (int)myRow["content_category_id"];
                    if (myRow["site_style_id"] != DBNull.Value)
                        mySiteStyleId = (int)myRow["site_style_id"];
                    if (myRow["layout_block_settings"] != DBNull.Value)
                        myLayouBlockSettings = myRow["layout_block_settings"].ToString();

                    var myRegion = myLayout.LayoutRegions[myRegionIndex];
                    if (myRegion != null)
                    {
                        var myColumn = myRegion.FindColumn(myRowIndex, myColIndex);
                        if (myColumn != null)
                        {
                            var mySiteBlockId = (int)myRow["site_layout_block_id"];
                            var myContentId = (int)myRow["content_id"];
                            var myInUse = (bool)myRow["in_use"];
                            var myBackgroundCarouselInd = (bool)myRow["background_carousel_ind"];
                            var myBlock = new ContentBlock(mySiteBlockId, schoolId, myContentId, myContentCategoryId, myInUse,
                                                       myLayouBlockSettings, mySiteStyleId, myLayouBlockSettings, myBackgroundCarouselInd);
                            myColumn.ContentBlocks.Add(myBlock);
                            // An in-use block marks its column, its row and its region as in use.
                            // A block that is not in use never clears a flag already set by
                            // another block.
                            if (myInUse)
                            {
                                myColumn.InUse = true;
                                myRegion.Rows[myRowIndex].InUse = true;
                                myRegion.InUse = true;
                            }
                        }
                    }
                }
            }

            if ((myDataSet.Tables.Count > 1) && (myDataSet.Tables[2].Rows.Count > 0))
            {
                // Links blocks to panels. Each row adds pk mapped to site_panel_id to the block's
                // PanelIndex and makes sure the panel exists in Panels.
                foreach (var myRow in myDataSet.Tables[2].Rows.Cast<DataRow>())
                {
                    var myPkId = (int)myRow["block_id"];
                    var myPanelId = (int)myRow["site_panel_id"];
                    var myIndex = (int)myRow["pk"];
                    var myBlock = myLayout.FindBlock(myPkId);
                    if (myBlock != null)
                    {
                        if (myBlock.PanelIndex == null)
                            myBlock.PanelIndex = new Dictionary<int, int>();

                        // Dictionary.Add throws ArgumentException if the same block receives the
                        // same pk twice.
                        myBlock.PanelIndex.Add(myIndex, myPanelId);
                    }

                    // A panel is created only on its first row. Later rows for the same
                    // site_panel_id reuse it, so its description and body come from the first row
                    // seen. The panel is added even when block_id matches no layout block.
                    var myPanel = myLayout.FindPanel(myPanelId);
                    if (myPanel == null)
                    {
                        if (myLayout.Panels == null)
                            myLayout.Panels = new List<SitePanel>();

                        myPanel = new SitePanel() { SitePanelId = myPanelId, Description = myRow["description"].ToString() };
                        myLayout.Panels.Add(myPanel);

                        // A null body_structure leaves PageRegions null, and the table 3 loop then
                        // skips this panel's blocks.
                        if (myRow["body_structure"] != DBNull.Value)
                            myPanel.PageRegions = Region.CreateRegionsFromXml(myRow["body_structure"].ToString());
                    }
                }
            }

            if ((myDataSet.Tables.Count > 2) && (myDataSet.Tables[3].Rows.Count > 0))
            {
                // Places each panel content block into the first region of its panel by row and
                // column index. Rows for panels that were not built from table 2 are ignored.
                foreach (var myRow in myDataSet.Tables[3].Rows.Cast<DataRow>())
                {
                    var myPanelId = (int)myRow["site_panel_id"];
                    var myPanel = myLayout.FindPanel(myPanelId);
                    if (myPanel != null)
                    {
                        if ((myPanel.PageRegions != null) && (myPanel.PageRegions.Count > 0))
                        {
                            var myPkId = (int)myRow["site_panel_content_block_id"];
                            var myRowIndex = 0;
                            var myColIndex = 0;
                            var myContentCategoryId = 0;
                            var myContentId = 0;
                            var mySiteStyleId = 0;
                            var myContentBlockSettings = string.Empty;
                            var myContentStyleSettings = string.Empty;
                            if (myRow["content_category_id"] != DBNull.Value)
                                myContentCategoryId = (int)myRow["content_category_id"];
                            if (myRow["content_id"] != DBNull.Value)
                                myContentId = (int)myRow["content_id"];
                            if (myRow["site_style_id"] != DBNull.Value)
                                mySiteStyleId = (int)myRow["site_style_id"];
                            if (myRow["content_block_settings"] != DBNull.Value)
                                myContentBlockSettings = myRow["content_block_settings"].ToString();
                            if (myRow["content_style_settings"] != DBNull.Value)
                                myContentStyleSettings = myRow["content_style_settings"].ToString();
                            if (myRow["site_panel_content_block_id"] != DBNull.Value)
                            {
                                myRowIndex = int.Parse(myRow["row_index"].ToString());
                                myColIndex = int.Parse(myRow["col_index"].ToString());
                            }
                            //Most panel body's - at least now - will have one region
                            var myRegion = myPanel.PageRegions[0];
                            var myColumn = myRegion.FindColumn(myRowIndex, myColIndex);
                            // A position with no matching column drops the block.
                            if (myColumn != null)
                            {
                                var myBlock = new ContentBlock(myPkId, schoolId, myContentId, myContentCategoryId,
                                                               myContentBlockSettings, mySiteStyleId, myContentStyleSettings);
                                myColumn.ContentBlocks.Add(myBlock);
                            }
                        }
                    }
                }
            }

            return myLayout;
        }

        /// <summary>
        /// Serializes the current region tree into RegionXml and BlockXml. Both read LayoutRegions,
        /// so this must run after any edits to regions or blocks.
        /// </summary>
        private void GenerateXml()
        {
            RegionXml = Region.CreateRegionXmlFromRegions(LayoutRegions);
            BlockXml = Region.CreateBlockXmlFromRegions(LayoutRegions, false);
        }

        /// <summary>
        /// Walks every region, row and column, skipping null lists, and returns the first block
        /// whose Id matches, or null. After MakeNew every block Id is 0, so a search for 0 then
        /// returns the first block in the walk.
        /// </summary>
        public ContentBlock FindBlock(int blockId)
        {
            if (LayoutRegions == null)
                return null;

            var myData = from c in LayoutRegions
                         where c.Rows != null
                         from r in c.Rows
                         where r.Columns != null
                         from col in r.Columns
                         where col.ContentBlocks != null
                         from block in col.ContentBlocks
                         select block;

            return myData.FirstOrDefault(contentBlock => contentBlock.Id == blockId);
        }

        /// <summary>
        /// Linear search by SitePanelId. A null or empty Panels list gives null.
        /// </summary>
        public SitePanel FindPanel(int panelId)
        {
            if ((Panels == null) || (Panels.Count == 0))
                return null;

            return Panels.FirstOrDefault(panel => (panel.SitePanelId == panelId));
        }

        #region ISaveable Members

        /// <summary>
        /// Prepares a loaded layout to be saved as a copy. The base class is told the object did
        /// not come from the database, the layout id is cleared, and region and block ids are set
        /// to 0, so none of them keep the ids of the layout they came from.
        /// </summary>
        public void MakeNew()
        {
            NotLoadedFromDb();
            SiteLayoutId = null;
            if (LayoutRegions != null)
            {
                foreach (var myRegion in LayoutRegions)
                {
                    myRegion.Id = 0;
                    if (myRegion.Rows != null)
                    {
                        foreach (var myRow in myRegion.Rows)
                        {
                            if (myRow.Columns != null)
                            {
                                foreach (var myColumn in myRow.Columns)
                                {
                                    if (myColumn.ContentBlocks != null)
                                    {
                                        foreach (var myBlock in myColumn.ContentBlocks)
                                        {
                                            myBlock.Id = 0;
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
        /// Fills a flat list from the provider's ToSiteLayoutsGet result for the given site and
        /// layout ids.
        /// </summary>
        public static List<SiteLayout> ToSiteLayoutsGet(int schoolId, int siteId, int siteLayoutId, int loggedInUserId)
        {
            var dr = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).ToSiteLayoutsGet(siteId, siteLayoutId);
            return cCBO.FillList<SiteLayout>(dr);
        }

        #endregion
        /// <summary>
        /// Sends the whole layout to SiteLayoutSave and stores the returned id, which also marks
        /// the object dirty through the setter. This needs school_id set, or school_id.Value throws
        /// InvalidOperationException.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            if (SaveStructure)
                GenerateXml();

            SiteLayoutId = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteLayoutSave(loggedInUserId, this);

            return (SiteLayoutId.Value);
        }

        /// <summary>
        /// Uses the same SiteLayoutSave call as create, but returns its result without changing
        /// SiteLayoutId.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            if (SaveStructure)
                GenerateXml();

            var myRetval = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteLayoutSave(loggedInUserId, this);

            return myRetval;
        }

        /// <summary>
        /// Passes the whole object, not just its id, to SiteLayoutDelete.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteLayoutDelete(loggedInUserId, this);
        }

        /// <summary>
        /// Forwards action unchanged to SiteLayoutUpdatePending and returns its result.
        /// </summary>
        public int UpdatePending(int loggedInUserId, int action)
        {
            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteLayoutUpdatePending(loggedInUserId, this, action);
        }

    }

    #endregion
}
