/*
 * Loads site panels and writes them back, including each panel's layout of regions, rows, columns
 * and content blocks. SitePanelDetail reads a two-table DataSet: the first table supplies the
 * panel fields and a region XML string, which Region.CreateRegionsFromXml turns into PageRegions;
 * the rows of the second table are then placed as content blocks into columns by region, row and
 * column index. On save, CreateObject and UpdateObject rebuild RegionXml and BlockXml from
 * PageRegions only when SaveStructure is set, then pass the whole object to SitePanelSave. MakeNew
 * marks the object as not loaded from the database and zeroes the ids of the panel, its regions
 * and its blocks. Every operation logs through cLogger first and gets the provider for the school
 * id.
 */
using System.Data;
using quateBex;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using clEnum.cEnum;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nPageEngine;

namespace sellaRel.nPageEngine
{
    /// <summary>
    /// Setters of the mapped fields call MakeDirty before storing, so any assignment marks the
    /// panel as modified for BaseObj.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SitePanel : BaseObj, ISitePanel
    {
        /// <summary>
        /// Filter counterpart of the nullable pendingInd argument that SitePanelsGet and
        /// SitePanelDetail pass to the provider.
        /// </summary>
        private bool _pendingInd;

        [DALColumn("pending_ind")]
        [DataMember]
        public bool PendingInd
        {
            get { return _pendingInd; }
            set
            {
                MakeDirty();
                _pendingInd = value;
            }
        }

        private int _siteId;

        [DALColumn("site_id")]
        [DataMember]
        public int SiteId
        {
            get { return _siteId; }
            set
            {
                MakeDirty();
                _siteId = value;
            }
        }

        private string _description;

        [DALColumn("description")]
        [DataMember]
        public string Description
        {
            get { return _description; }
            set
            {
                MakeDirty();
                _description = value;
            }
        }

        private Nullable<int> _usedCount;

        [DALColumn("used_count")]
        [DataMember]
        public Nullable<int> UsedCount
        {
            get { return _usedCount; }
            set
            {
                MakeDirty();
                _usedCount = value;
            }
        }

        private Nullable<int> _pageUsedCount;

        [DALColumn("page_used_count")]
        [DataMember]
        public Nullable<int> PageUsedCount
        {
            get { return _pageUsedCount; }
            set
            {
                MakeDirty();
                _pageUsedCount = value;
            }
        }

        private Nullable<int> _layoutUsedCount;

        [DALColumn("layout_used_count")]
        [DataMember]
        public Nullable<int> LayoutUsedCount
        {
            get { return _layoutUsedCount; }
            set
            {
                MakeDirty();
                _layoutUsedCount = value;
            }
        }

        private Nullable<int> _displayColumns;

        [DALColumn("display_columns")]
        [DataMember]
        public Nullable<int> DisplayColumns
        {
            get { return _displayColumns; }
            set
            {
                MakeDirty();
                _displayColumns = value;
            }
        }

        private Nullable<int> _columnNumber;

        [DALColumn("column_number")]
        [DataMember]
        public Nullable<int> ColumnNumber
        {
            get { return _columnNumber; }
            set
            {
                MakeDirty();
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
                MakeDirty();
                _hasPendingVersionInd = value;
            }
        }

        /// <summary>
        /// Has no DALColumn; SitePanelDetail builds it from the region_structure XML, and
        /// GenerateXml turns it back into RegionXml and BlockXml.
        /// </summary>
        [DataMember]
        public List<Region> PageRegions { get; set; }

        /// <summary>
        /// Stored in the inherited _internal_id, the same id BaseObj works with; CreateObject sets
        /// it from the value SitePanelSave returns.
        /// </summary>
        [DALColumn("site_panel_id")]
        [DataMember]
        public Nullable<int> SitePanelId
        {
            get
            {
                return _internal_id;
            }
            set
            {
                MakeDirty();
                _internal_id = value;
            }
        }
        /// <summary>
        /// Unlike the other fields, carries neither a DALColumn nor a DataMember attribute.
        /// </summary>
        private Nullable<int> _siteStyleId;

        public Nullable<int> SiteStyleId
        {
            get { return _siteStyleId; }
            set
            {
                MakeDirty();
                _siteStyleId = value;
            }
        }

        /// <summary>
        /// When true, saves regenerate RegionXml and BlockXml from PageRegions; when false,
        /// whatever strings those two properties already hold stay as they are on the object passed
        /// to the provider.
        /// </summary>
        public bool SaveStructure { get; set; }
        public string RegionXml { get; set; }
        public string BlockXml { get; set; }
        
        /// <summary>
        /// Passes null as the third provider argument; the returned panels do not get school_id
        /// set, unlike the one from SitePanelDetail.
        /// </summary>
        public static List<SitePanel> SitePanelsGet(int schoolId, int siteId, bool? pendingInd, int? displayColumns, 
            int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SitePanel.SitePanelsGet", ActionType.GENERIC);
            var dbProvider = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId);
            var dataReader = dbProvider.SitePanelsGet(siteId, pendingInd, null, displayColumns);
            List<SitePanel> sitePanels = cCBO.FillList<SitePanel>(dataReader);

            return sitePanels;
        }

        public static SitePanel SitePanelDetail(int schoolId, int sitePanelId, bool? pendingInd, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SitePanel.SitePanelDetail", ActionType.GENERIC);
            SitePanel sitePanel = null;
            var dbProvider = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId);
            DataSet dataSet = dbProvider.SitePanelDetail(sitePanelId, pendingInd);
            // Builds the panel from the first table; school_id is set on it because the save and
            // delete methods read school_id.Value.
            sitePanel = cCBO.FillType<SitePanel>(dataSet.Tables[0].CreateDataReader());
            if (sitePanel != null) sitePanel.school_id = schoolId;
            if (sitePanel != null && dataSet.Tables.Count > 0)
            {
                // The layout XML comes from the first row of the first table and is parsed into
                // the region tree.
                sitePanel.RegionXml = dataSet.Tables[0].Rows[0]["region_structure"].ToString();
                sitePanel.PageRegions = Region.CreateRegionsFromXml(sitePanel.RegionXml);
            }
            // Content-block rows from the second table are placed only when at least one region
            // was parsed; otherwise they are ignored.
            if (sitePanel != null && sitePanel.PageRegions != null && sitePanel.PageRegions.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[1].Rows)
                {
                    // Indices are parsed from their string form; a NULL value becomes an empty
                    // string and int.Parse throws.
                    int regionIndex = int.Parse(row["region_index"].ToString());
                    int rowIndex = int.Parse(row["row_index"].ToString());
                    int columnIndex = int.Parse(row["col_index"].ToString());
                    // Optional columns default to 0 or an empty string when the database value is
                    // NULL.
                    int contentCategoryId = 0;
                    int contentSiteStyleId = 0;
                    var contentBlockSettings = string.Empty;
                    if (row["content_category_id"] != DBNull.Value) contentCategoryId = (int) row["content_category_id"];
                    if (row["site_style_id"] != DBNull.Value) contentSiteStyleId = (int) row["site_style_id"];
                    if (row["content_block_settings"] != DBNull.Value) contentBlockSettings = row["content_block_settings"].ToString();

                    // regionIndex is used directly as a list index, so region_index 2 with only
                    // two regions parsed throws ArgumentOutOfRangeException.
                    Region region = sitePanel.PageRegions[regionIndex];
                    if (region != null)
                    {
                        // A block whose row and column index match no column in the region is
                        // skipped without error.
                        Column column = region.FindColumn(rowIndex, columnIndex);
                        if (column != null)
                        {
                            int contentBlockId = (int)row["site_panel_content_block_id"];
                            int contentId = (int) row["content_id"];
                            bool inUse = (bool) row["in_use"];
                            var contentBlock = new ContentBlock(contentBlockId, schoolId, contentId, contentCategoryId,
                                inUse, contentBlockSettings, contentSiteStyleId, contentBlockSettings, false);
                            column.ContentBlocks.Add(contentBlock);
                            // An in-use block marks its column, the row at rowIndex in region.Rows
                            // and the region as in use; the flags are never cleared here, so one
                            // in-use block is enough.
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
        /// Serializes the current PageRegions tree into the two XML strings that the save call
        /// carries.
        /// </summary>
        private void GenerateXml()
        {
            RegionXml = Region.CreateRegionXmlFromRegions(PageRegions);
            BlockXml = Region.CreateBlockXmlFromRegions(PageRegions, true);
        }

        /// <summary>
        /// Walks regions, rows, columns and blocks in order and returns the first block whose Id
        /// matches; any null list at any level is skipped, and null is returned when nothing
        /// matches.
        /// </summary>
        private ContentBlock FindBlock(int blockId)
        {
            if (PageRegions != null)
            {
                foreach (Region region in PageRegions)
                {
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
                                        foreach (ContentBlock contentBlock in column.ContentBlocks)
                                        {
                                            if (contentBlock.Id == blockId)
                                            {
                                                return contentBlock;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Prepares a loaded panel to be saved as a new one: the base object is marked as not
        /// loaded and the panel id is cleared.
        /// </summary>
        public void MakeNew()
        {
            NotLoadedFromDb();
            SitePanelId = null;

            // reset the ids to be new
            if (PageRegions != null)
            {
                // Region and content block ids are zeroed; row and column objects are left
                // unchanged.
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
                                        foreach (ContentBlock contentBlock in column.ContentBlocks)
                                        {
                                            contentBlock.Id = 0;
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
        /// Rebuilds the XML first when SaveStructure is set, because SitePanelSave receives the
        /// whole object; the returned id is kept on the panel and returned.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SitePanel.CreateObject", ActionType.EDIT);
            if (SaveStructure) GenerateXml();
            IDbDataProviderForPageEngine dbProvider = (IDbDataProviderForPageEngine) DbProviderFactory.GetDbProvider(school_id.Value);
            SitePanelId = dbProvider.SitePanelSave(loggedInUserId, this);
            return SitePanelId.Value;
        }

        /// <summary>
        /// Same XML step as CreateObject; the provider's return value is passed back without being
        /// stored on the object.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SitePanel.UpdateObject", ActionType.EDIT);
            if (SaveStructure) GenerateXml();
            IDbDataProviderForPageEngine dbProvider = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value);
            return dbProvider.SitePanelSave(loggedInUserId, this);
        }

        /// <summary>
        /// Passes the whole panel to the provider, which identifies the row to delete from it.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SitePanel.DeleteObject", ActionType.EDIT);

            IDbDataProviderForPageEngine dbProvider = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value);
            return dbProvider.SitePanelDelete(loggedInUserId, this);
        }

        /// <summary>
        /// action is forwarded unchanged; its meaning is decided by SitePanelUpdatePending.
        /// </summary>
        public int UpdatePending(int loggedInUserId, int action)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SitePanel.UpdatePending", ActionType.EDIT);

            IDbDataProviderForPageEngine dbProvider = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value);
            return dbProvider.SitePanelUpdatePending(loggedInUserId, this, action);
        }
    }
}
