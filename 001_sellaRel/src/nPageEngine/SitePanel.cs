/*
 * Represents a page panel for one site and moves it between the database and an in-memory tree of
 * regions, rows, columns and content blocks. SitePanelDetail builds that tree from two result
 * tables: the first gives the panel fields and its region structure XML, and the second gives one
 * row per content block, placed by region, row and column index. Saving goes through the
 * CreateObject and UpdateObject hooks, which turn the tree back into RegionXml and BlockXml only
 * when SaveStructure is set before the save. MakeNew clears the ids so the same tree can be saved
 * as a new panel. Every database call needs school_id to pick the per-school provider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nPageEngine;
using quateBex.nDalInterfaces;

namespace sellaRel.nPageEngine
{
    [Serializable]
    [DataContract]
    public class SitePanel : BaseObj, ISitePanel
    {   
        #region Field Variables
        /// <summary>
        /// Backing fields for the mapped properties; each setter calls MakeDirty before storing,
        /// even when the new value equals the old one.
        /// </summary>
        private bool _pendingInd;
        private int _siteId;
        private string _description;
        private int? _usedCount;
        private int? _pageUsedCount;
        private int? _layoutUsedCount;
        private int? _displayColumns;
        private int? _columnNumber;
        private bool _hasPendingVersionInd;
        private int? _siteStyleId;
        #endregion

        #region Properties
        /// <summary>
        /// The panel id is kept in the inherited _internal_id rather than a field of its own;
        /// MakeNew and CreateObject both write it through this setter.
        /// </summary>
        [DataMember]
        [DALColumn("site_panel_id")]
        public int? SitePanelId
        {
            set
            {
                MakeDirty();
                _internal_id = value;
            }
            get { return _internal_id; }
        }

        [DataMember]
        [DALColumn("pending_ind")]
        public bool PendingInd
        {
            set
            {
                MakeDirty();
                _pendingInd = value;
            }
            get { return _pendingInd; }
        }

        [DataMember]
        [DALColumn("site_id")]
        public int SiteId
        {
            set
            {
                MakeDirty();
                _siteId = value;
            }
            get { return _siteId; }
        }

        [DataMember]
        [DALColumn("description")]
        public string Description
        {
            set
            {
                MakeDirty();
                _description = value;
            }
            get { return _description; }
        }
        [DataMember]
        [DALColumn("used_count")]
        public int? UsedCount
        {
            set
            {
                MakeDirty();
                _usedCount = value;
            }
            get { return _usedCount; }
        }

        [DataMember]
        [DALColumn("page_used_count")]
        public int? PageUsedCount
        {
            set
            {
                MakeDirty();
                _pageUsedCount = value;
            }
            get { return _pageUsedCount; }
        }

        [DataMember]
        [DALColumn("layout_used_count")]
        public int? LayoutUsedCount
        {
            set
            {
                MakeDirty();
                _layoutUsedCount = value;
            }
            get { return _layoutUsedCount; }
        }

        [DataMember]
        [DALColumn("display_columns")]
        public int? DisplayColumns
        {
            set
            {
                MakeDirty();
                _displayColumns = value;
            }
            get { return _displayColumns; }
        }

        [DataMember]
        [DALColumn("column_number")]
        public int? ColumnNumber
        {
            set
            {
                MakeDirty();
                _columnNumber = value;
            }
            get { return _columnNumber; }
        }

        /// <summary>
        /// The general list of regions in this page.
        /// </summary>
        [DataMember]
        public List<Region> PageRegions { get; set; }

        [DataMember]
        [DALColumn("has_pending_version_ind")]
        public bool HasPendingVersionInd
        {
            set
            {
                MakeDirty();
                _hasPendingVersionInd = value;
            }
            get { return _hasPendingVersionInd; }
        }

        /// <summary>
        /// Has neither DataMember nor DALColumn, so it is left out of the data contract;
        /// SitePanelDetail reads site_style_id per content block, not into this property.
        /// </summary>
        public int? SiteStyleId
        {
            set
            {
                MakeDirty();
                _siteStyleId = value;
            }
            get { return _siteStyleId; }
        }

        /// <summary>
        /// Used to determine if the Page Structure should be generated as part of the Save. Mostly an internal flag used
        /// In the Save process.
        /// </summary>
        public bool SaveStructure { get; set; }

        /// <summary>
        /// Serialized forms of PageRegions sent with a save; GenerateXml refreshes both, while
        /// SitePanelDetail fills only RegionXml. Neither is a DataMember.
        /// </summary>
        public string RegionXml { get; set; }
        public string BlockXml { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// Returns the site's panels, optionally filtered by pending flag and column count; a null
        /// pendingInd or displayColumns is passed to the provider as is, and the third filter is
        /// always null.
        /// </summary>
        public static List<SitePanel> SitePanelsGet(int schoolId, int siteId, bool? pendingInd, int? displayColumns, int loggedInUserId)
        {
            IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).SitePanelsGet(siteId, pendingInd, null, displayColumns);

            return cCBO.FillList<SitePanel>(dataReader);
        }

        /// <summary>
        /// Loads one panel with its full region tree. The panel comes from table 0, whose first row
        /// also holds region_structure; each row of table 1 is a content block added to the column
        /// found at its region, row and column index. school_id is set here so later saves reach
        /// the right provider.
        /// </summary>
        public static SitePanel SitePanelDetail(int schoolId, int sitePanelId, bool? pendingInd, int loggedInUserId)
        {
            SitePanel sitePanel = null;
            DataSet dataSet = DbProviderFactory.GetDbProvider(schoolId).SitePanelDetail(sitePanelId, pendingInd);

            sitePanel = cCBO.FillType<SitePanel>(dataSet.Tables[0].CreateDataReader());
            if (sitePanel != null)
                sitePanel.school_id = schoolId;

            if (sitePanel != null && dataSet.Tables.Count > 0)
            {
                // Region structure XML is read from the first row only, so table 0 is expected to
                // hold one row for the panel.
                sitePanel.RegionXml = dataSet.Tables[0].Rows[0]["region_structure"].ToString();
                sitePanel.PageRegions = Region.CreateRegionsFromXml(sitePanel.RegionXml);
            }
            // Blocks are placed only when the XML produced at least one region; otherwise table 1
            // is ignored and the panel has no blocks.
            if (sitePanel != null && sitePanel.PageRegions != null && sitePanel.PageRegions.Count > 0)
            {
                foreach (DataRow cb in dataSet.Tables[1].Rows)
                {
                    var regionIndex = int.Parse(cb["region_index"].ToString());
                    var rowIndex = int.Parse(cb["row_index"].ToString());
                    var colIndex = int.Parse(cb["col_index"].ToString());
                    // Nullable block columns default to 0 or an empty string when the database
                    // returns DBNull.
                    var contentCatgoryId = 0;
                    var siteStyleId = 0;
                    var settingsXml = "";
                    if ((cb["content_category_id"] != System.DBNull.Value))
                    {
                        contentCatgoryId = (int)cb["content_category_id"];
                    }

                    if ((cb["site_style_id"] != System.DBNull.Value))
                    {
                        siteStyleId = (int)cb["site_style_id"];
                    }

                    if ((cb["content_block_settings"] != System.DBNull.Value))
                    {
                        settingsXml = cb["content_block_settings"].ToString();
                    }

                    // region_index is used as a position in PageRegions, so it must fall within
                    // the list; a block whose row and column are not found by FindColumn is not
                    // added anywhere.
                    Region region = sitePanel.PageRegions[regionIndex];
                    if (region != null)
                    {
                        Column column = region.FindColumn(rowIndex, colIndex);
                        if (column != null)
                        {
                            int siteContentBlockId = (int)cb["site_panel_content_block_id"];
                            int contentId = (int)cb["content_id"];
                            bool inUse = (bool)cb["in_use"];

                            var contentBlock = new ContentBlock(siteContentBlockId, schoolId, contentId, contentCatgoryId, inUse, settingsXml, siteStyleId, settingsXml, false);
                            column.ContentBlocks.Add(contentBlock);
                            // Usage bubbles up: a block in use at region 0, row 1, column 2 marks
                            // that column, row 1 of region 0 and region 0 itself as in use. Flags
                            // are only set to true here, so one in-use block is enough.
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
            return sitePanel;
        }

        /// <summary>
        /// Rebuilds both XML strings from the current PageRegions tree; called only from the save
        /// hooks.
        /// </summary>
        private void GenerateXml()
        {
            RegionXml = Region.CreateRegionXmlFromRegions(PageRegions);
            BlockXml = Region.CreateBlockXmlFromRegions(PageRegions, true);
        }

        /// <summary>
        /// Prepares a loaded panel to be saved as a copy: NotLoadedFromDb is called, the panel id
        /// is cleared and every region and content block id is set to 0. Rows and columns are
        /// walked but keep their values; null collections at any level are skipped.
        /// </summary>
        public void MakeNew()
        {
            NotLoadedFromDb();
            SitePanelId = null;
            if (PageRegions != null)
            {
                foreach (Region region in PageRegions)
                {
                    region.Id = 0;
                    if (region.Rows != null)
                    {
                        foreach (Row row in region.Rows)
                        {
                            if (row.Columns != null)
                            {
                                foreach (Column column in row.Columns)
                                {
                                    if (column.ContentBlocks != null)
                                    {
                                        foreach (ContentBlock block in column.ContentBlocks)
                                        {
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
        /// Regenerates the XML only when SaveStructure is true; otherwise the existing RegionXml
        /// and BlockXml are sent unchanged. The id returned by SitePanelSave is stored on the
        /// object and returned, so school_id must already be set.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            if (SaveStructure == true)
            {
                GenerateXml();
            }
            SitePanelId = DbProviderFactory.GetDbProvider(school_id.Value).SitePanelSave(loggedInUserId, this);
            return SitePanelId.Value;
        }

        /// <summary>
        /// Uses the same SitePanelSave call as CreateObject but returns its result without writing
        /// it back to SitePanelId.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            if (SaveStructure == true)
            {
                GenerateXml();
            }

            int i = DbProviderFactory.GetDbProvider(school_id.Value).SitePanelSave(loggedInUserId, this);

            return i;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            return DbProviderFactory.GetDbProvider(school_id.Value).SitePanelDelete(loggedInUserId, this);
        }

        /// <summary>
        /// Passes the action code straight to the provider and returns its result; no XML is
        /// generated here.
        /// </summary>
        public int UpdatePending(int loggedInUserId, int action)
        {
            int i = DbProviderFactory.GetDbProvider(school_id.Value).SitePanelUpdatePending(loggedInUserId, this, action);

            return i;
        }
        #endregion

    }

}
