/*
 * Represents one newsletter issue with its content regions, style rows, page layout settings and
 * lock flags, and moves it between memory and the database. Regions and styles are fetched lazily
 * on first access of their collections, and only for an issue read from the database with a
 * positive ID; regions are then sorted and numbered, and their click-thrus, data and options are
 * attached. Save turns regions, styles and locks into three XML strings and passes them with the
 * base issue fields in one provider call. MakeNew builds a copy with database keys cleared and
 * region-to-style links rewritten to working indexes. WorkingIndex and CategoryWorkingIndex are
 * in-memory numbers that let regions and style categories be found before they have database IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nSite.nStyle;

namespace sellaRel.nPushpage
{
    /// <summary>
    /// Extends the base issue with the collections and settings that Save serializes; the DALColumn
    /// attributes pair each setting with a database column name.
    /// </summary>
    public class cTemplateIssueExtended : cTemplateIssue
    {
        /// <summary>
        /// Column indexes below zero mark the special regions: -1 banner, -2 footer, -3 detail
        /// pages. Body columns use 0 and up, and GetContentXML writes style links only for that
        /// range and for detail pages.
        /// </summary>
        public const int BannerColumnIndex = -1;
        public const int FooterColumnIndex = -2;
        public const int DetailPageColumnIndex = -3;
        /// <summary>
        /// Null until first read; the getter then loads from the database or starts an empty list,
        /// so assigning null brings a reload on the next access.
        /// </summary>
        private List<cContentRegion> _ContentRegionCollection;
        private List<cStyleClass> _StyleClassCollection;
        /// <summary>
        /// Null widths and an empty alignment are replaced by defaults the first time their getters
        /// run, and the default is stored back, so a saved issue always carries a value.
        /// </summary>
        private int? _PageWidth;
        private int? _SkinnyColumnWidth;
        private string _PageAlignment;
        /// <summary>
        /// A new issue starts with all page content access, no group content access and nothing
        /// locked.
        /// </summary>
        private cTemplateContentSetting.PageContentAccessLevels _PageContentAccess = cTemplateContentSetting.PageContentAccessLevels.All;
        private cTemplateContentSetting.GroupContentAccessLevels _GroupContentAccess = cTemplateContentSetting.GroupContentAccessLevels.None;
        private bool _LockLayout = false;
        private bool _LockStyle = false;
        private bool _LockBanner = false;
        private bool _LockFooter = false;
        private bool _LockAddContentRegion = false;

        /// <summary>
        /// Reading this property can hit the database, since LoadContentData runs on the first get;
        /// the methods below go through the property rather than the field.
        /// </summary>
        public List<cContentRegion> ContentRegionCollection
        {
            get
            {
                if (_ContentRegionCollection == null)
                {
                    LoadContentData();
                }
                return _ContentRegionCollection;
            }
            set { _ContentRegionCollection = value; }
        }
        /// <summary>
        /// Same lazy pattern as the regions, through LoadStyleData.
        /// </summary>
        public List<cStyleClass> StyleClassCollection
        {
            get
            {
                if (_StyleClassCollection == null)
                {
                    LoadStyleData();
                }
                return _StyleClassCollection;
            }
            set { _StyleClassCollection = value; }
        }

        [DALColumn("page_width")]
        public int? PageWidth
        {
            get
            {
                // An unset width becomes 600 and stays set, so GetStyleXML always finds a value.
                if (_PageWidth == null) { _PageWidth = 600; }
                return _PageWidth;
            }
            set { _PageWidth = value; }
        }

        [DALColumn("skinny_col_width")]
        public int? SkinnyColumnWidth
        {
            get 
            {
                // Same pattern as PageWidth, with a default of 200.
                if (_SkinnyColumnWidth == null) { _SkinnyColumnWidth = 200; }
                return _SkinnyColumnWidth; 
            }
            set { _SkinnyColumnWidth = value; }
        }

        [DALColumn("page_alignment")]
        public string PageAlignment
        {
            get
            {
                // An empty string counts as unset here as well as null, and becomes "left".
                if (string.IsNullOrEmpty(_PageAlignment)) { _PageAlignment = "left"; }
                return _PageAlignment;
            }
            set { _PageAlignment = value; }
        }

        [DALColumn("page_content_access")]
        public cTemplateContentSetting.PageContentAccessLevels PageContentAccess
        {
            get { return _PageContentAccess; }
            set { _PageContentAccess = value; }
        }

        [DALColumn("group_content_access")]
        public cTemplateContentSetting.GroupContentAccessLevels GroupContentAccess
        {
            get { return _GroupContentAccess; }
            set { _GroupContentAccess = value; }
        }

        [DALColumn("lock_layout_page_settings")]
        public bool LockLayout
        {
            get { return _LockLayout; }
            set { _LockLayout = value; }
        }

        [DALColumn("lock_style")]
        public bool LockStyle
        {
            get { return _LockStyle; }
            set { _LockStyle = value; }
        }

        [DALColumn("lock_banner")]
        public bool LockBanner
        {
            get { return _LockBanner; }
            set { _LockBanner = value; }
        }

        [DALColumn("lock_footer")]
        public bool LockFooter
        {
            get { return _LockFooter; }
            set { _LockFooter = value; }
        }

        [DALColumn("lock_add_content")]
        public bool LockAddContentRegion
        {
            get { return _LockAddContentRegion; }
            set { _LockAddContentRegion = value; }
        }

        /// <summary>
        /// Fills a new object from the issue row that the school's provider returns from
        /// PushpageGet; regions and styles are not read here but on first access of their
        /// collections.
        /// </summary>
        public static cTemplateIssueExtended TemplateIssueExtendedGet(int SchoolID, int TemplateIssueID)
        {
            return cCBO.FillType<cTemplateIssueExtended>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageGet(TemplateIssueID));
        }

        /// <summary>
        /// Builds all three XML strings before the single provider call, and returns the provider's
        /// result converted to int. school_id must have a value, or .Value throws.
        /// </summary>
        public int Save(int ModifyUserId)
        {
            int output;
            // Reading the collections here triggers their lazy load, so an issue fetched from the
            // database but never edited still sends its existing regions and styles. Building the
            // style XML reorders StyleClassCollection and then sorts it back.
            string strContent = GetContentXML();
            string strStyle = GetStyleXML();
            string strLock = GetLockXML();
            output = Convert.ToInt32(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(base.school_id.Value)).PushpageSave(base.TemplateIssueID, base.Title, base.TemplateID, (int)base.PageTemplate, base.Active, strStyle, strContent, strLock, base.PublishDate, base.ExpireDate, base.Volume, base.VolumeIssue, ModifyUserId));
            return output;
        }

        /// <summary>
        /// Removes the issue through the school's provider; nothing in this object is changed.
        /// </summary>
        public static void TemplateIssueDelete(int SchoolID, int TemplateIssueID)
        {
            ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageDelete(TemplateIssueID);
        }

        /// <summary>
        /// Asks the provider for the ID to give a new issue; MakeNew uses it as the copy's
        /// TemplateIssueID.
        /// </summary>
        public static int TemplateIssueIdentityGet(int SchoolID)
        {
            return ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageIdentityGet();
        }

        /// <summary>
        /// Returns an unsaved copy of this issue under a newly reserved ID. Region and style keys
        /// are cleared so GetContentXML and GetStyleXML omit ti_cr_id, cat_index_id and
        /// class_index_id for them, and each region's style link is moved from a category ID to a
        /// negative working index.
        /// </summary>
        public cTemplateIssueExtended MakeNew()
        {
            // The ID is reserved before anything else is done; a school_id without a value throws
            // here.
            int NewTemplateIssueID = TemplateIssueIdentityGet(this.school_id.Value);
            cTemplateIssueExtended copy = new cTemplateIssueExtended();
            copy.TemplateIssueID = NewTemplateIssueID;
            copy.Title = this.Title;
            copy.TemplateID = this.TemplateID;
            copy.TemplateName = this.TemplateName;
            copy.PublishDate = this.PublishDate;
            copy.ExpireDate = this.ExpireDate;
            copy.Volume = this.Volume;
            copy.VolumeIssue = this.VolumeIssue;
            copy.school_id = this.school_id;
            // StyleID 0 keeps GetStyleXML from writing a style_id attribute for the copy.
            copy.StyleID = 0;
            copy.PageTemplate = this.PageTemplate;
            copy.PageWidth = this.PageWidth;
            copy.SkinnyColumnWidth = this.SkinnyColumnWidth;
            copy.PageAlignment = this.PageAlignment;
            // Reading this issue's collections loads them if needed; the copy is given copies of
            // their items, so rekeying below leaves this issue's regions and styles as they were.
            copy.ContentRegionCollection = this.ContentRegionCollection.ConvertAll(content => content.ShallowCopy());
            copy.StyleClassCollection = cStyleClass.CloneCollection(this.StyleClassCollection);
            copy.PageContentAccess = this.PageContentAccess;
            copy.GroupContentAccess = this.GroupContentAccess;
            copy.LockLayout = this.LockLayout;
            copy.LockStyle = this.LockStyle;
            copy.LockBanner = this.LockBanner;
            copy.LockFooter = this.LockFooter;
            copy.LockAddContentRegion = this.LockAddContentRegion;
            // Numbering is redone before the loops below, because once their IDs are cleared,
            // style categories are matched only by CategoryWorkingIndex.
            copy.InitContentWorkingIndex();
            copy.InitStyleWorkingIndex();
            foreach (cContentRegion content in copy.ContentRegionCollection)
            {
                // Region ID 0 makes GetContentXML leave out ti_cr_id.
                content.ContentRegionID = 0;
            }
            foreach (cStyleClass style in copy.StyleClassCollection)
            {
                // Only categories whose ParentCategoryID is 4 are linked to content regions and to
                // a .ppContent selector; their links are rewritten here while CategoryID still
                // holds the old value.
                if (style.ParentCategoryID == 4)
                {
                    foreach (cContentRegion content in copy.ContentRegionCollection)
                    {
                        if (content.StyleCategoryID == style.CategoryID)
                        {
                            // Example: a category with CategoryID 37 and working index 2 turns a
                            // region's StyleCategoryID from 37 into -2, whose magnitude matches
                            // the cat_ref_value GetStyleXML writes for that category. Once
                            // negative, the region no longer matches later rows of the same
                            // category.
                            content.StyleCategoryID = -style.CategoryWorkingIndex;
                        }
                    }
                    // Same example: the selector ".ppContent37" becomes ".ppContent-2", so the CSS
                    // text follows the region's new reference.
                    style.CssClass = style.CssClass.Replace(".ppContent" + style.CategoryID, ".ppContent" + -style.CategoryWorkingIndex);
                }

                // Cleared keys make GetStyleXML omit cat_index_id and class_index_id. CategoryID
                // is cleared one row at a time, so later rows of the same category still carry the
                // old ID for the match above.
                style.CategoryID = 0;
                style.ClassIndexID = null;
            }
            return copy;
        }

        public bool CheckIsRunning()
        {
            // Asks the provider whether this issue is running; school_id must have a value.
            return ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(this.school_id.Value)).PushpageIsIssueRunning(this.TemplateIssueID);
        }

        /// <summary>
        /// Writes the five lock flags as one &lt;locks&gt; element with one &lt;lock&gt; per flag.
        /// The labels match the DALColumn names, and ordinals run from 1 to 5 in a fixed order.
        /// Example: with only LockStyle set, the ordinal 2 lock gets enabled="1" and the others get
        /// "0".
        /// </summary>
        private string GetLockXML()
        {
            XmlWriterSettings xSettings = new XmlWriterSettings();
            xSettings.CheckCharacters = true;
            xSettings.CloseOutput = true;
            // No XML declaration is written, so the result is a bare fragment for the provider
            // call.
            xSettings.OmitXmlDeclaration = true;
            StringBuilder strBuilder = new StringBuilder(String.Empty);
            XmlWriter xWriter = XmlWriter.Create(strBuilder, xSettings);
            xWriter.WriteStartElement("locks");

            xWriter.WriteStartElement("lock");
            xWriter.WriteAttributeString("label", "lock_layout_page_settings");
            if (this.LockLayout)
            {
                xWriter.WriteAttributeString("enabled", "1");
            }
            else
            {
                xWriter.WriteAttributeString("enabled", "0");
            }
            xWriter.WriteAttributeString("ordinal", "1");
            xWriter.WriteEndElement();

            xWriter.WriteStartElement("lock");
            xWriter.WriteAttributeString("label", "lock_style");
            if (this.LockStyle)
            {
                xWriter.WriteAttributeString("enabled", "1");
            }
            else
            {
                xWriter.WriteAttributeString("enabled", "0");
            }
            xWriter.WriteAttributeString("ordinal", "2");
            xWriter.WriteEndElement();

            xWriter.WriteStartElement("lock");
            xWriter.WriteAttributeString("label", "lock_banner");
            if (this.LockBanner)
            {
                xWriter.WriteAttributeString("enabled", "1");
            }
            else
            {
                xWriter.WriteAttributeString("enabled", "0");
            }
            xWriter.WriteAttributeString("ordinal", "3");
            xWriter.WriteEndElement();

            xWriter.WriteStartElement("lock");
            xWriter.WriteAttributeString("label", "lock_footer");
            if (this.LockFooter)
            {
                xWriter.WriteAttributeString("enabled", "1");
            }
            else
            {
                xWriter.WriteAttributeString("enabled", "0");
            }
            xWriter.WriteAttributeString("ordinal", "4");
            xWriter.WriteEndElement();

            xWriter.WriteStartElement("lock");
            xWriter.WriteAttributeString("label", "lock_add_content");
            if (this.LockAddContentRegion)
            {
                xWriter.WriteAttributeString("enabled", "1");
            }
            else
            {
                xWriter.WriteAttributeString("enabled", "0");
            }
            xWriter.WriteAttributeString("ordinal", "5");
            xWriter.WriteEndElement();
            
            xWriter.WriteEndElement();
            // Close flushes the writer; the builder is read only after this, so it holds the full
            // text.
            xWriter.Close();
            return strBuilder.ToString();
        }

        /// <summary>
        /// Loads regions only for an issue that came from the database, shown by the inherited
        /// _loadedFromDb flag, with a positive ID; any other issue starts with an empty list. Order
        /// matters: sorting first makes working indexes follow display order, and click-thrus are
        /// attached last because they are matched by region ID.
        /// </summary>
        private void LoadContentData()
        {
            if (this._loadedFromDb && this.TemplateIssueID > 0)
            {
                _ContentRegionCollection = cContentRegion.PushpageContentGet(this.school_id.Value, TemplateIssueID);
                // SortContent reads the property; with the field already set, it returns the list
                // without loading again.
                this.SortContent();
                this.InitContentWorkingIndex();
                this.LoadClickThruData();
            }
            else
            {
                _ContentRegionCollection = new List<cContentRegion>();
            }
        }
        /// <summary>
        /// Fetches click-thrus, their data and their options for the whole issue as three flat
        /// lists, and hangs each item onto its region. A click-thru whose region is not in the
        /// collection is dropped. Within a region the first click-thru with a given ClickThruIndex
        /// wins; data rows are kept unique by ContentIndexID and options by ArgRef.
        /// </summary>
        private void LoadClickThruData()
        {
            List<cClickThru> lstThru = cClickThru.PushpageClickThrusGet(this.school_id.Value, this.TemplateIssueID);
            List<cClickThruData> lstData = cClickThruData.PushpageClickThruDataGet(this.school_id.Value, this.TemplateIssueID);
            List<cClickThruOption> lstOption = cClickThruOption.PushpageClickThruOptionsGet(this.school_id.Value, this.TemplateIssueID);

            if (lstThru != null && lstThru.Count > 0)
            {
                cContentRegion cr;

                foreach (cClickThru thru in lstThru)
                {
                    cr = this.FindContentRegionById(thru.ContentRegionID);
                    if (cr != null)
                    {
                        if (cr.ClickThruCollection == null)
                        {
                            cr.ClickThruCollection = new List<cClickThru>();
                        }
                        // A repeated index is skipped together with its data and options, so items
                        // cannot be attached twice to one click-thru.
                        if (!cr.ClickThruCollection.Any(ctTest => ctTest.ClickThruIndex == thru.ClickThruIndex))
                        {
                            cr.ClickThruCollection.Add(thru);
                            foreach (cClickThruData data in lstData)
                            {
                                // Data and options are matched on both region and click-thru
                                // index, because indexes repeat across regions. Example: data for
                                // region 12, index 1 goes only to the index 1 click-thru of region
                                // 12.
                                if (data.ContentRegionID == cr.ContentRegionID && data.ClickThruIndex == thru.ClickThruIndex)
                                {
                                    if (thru.Data == null)
                                    {
                                        thru.Data = new List<cClickThruData>();
                                    }
                                    if (!thru.Data.Any(dataTest => dataTest.ContentIndexID == data.ContentIndexID))
                                    {
                                        thru.Data.Add(data);
                                    }
                                }
                            }
                            foreach (cClickThruOption option in lstOption)
                            {
                                if (option.ContentRegionID == cr.ContentRegionID && option.ClickThruIndex == thru.ClickThruIndex)
                                {
                                    if (thru.Options == null)
                                    {
                                        thru.Options = new List<cClickThruOption>();
                                    }
                                    if (!thru.Options.Any(optionTest => optionTest.ArgRef == option.ArgRef))
                                    {
                                        thru.Options.Add(option);
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Serializes the regions in list order into a &lt;content&gt; element, with each
        /// &lt;cr&gt; nesting its click-thrus and each click-thru nesting its data and options. A
        /// missing or empty collection gives an empty string, not an empty element.
        /// </summary>
        private string GetContentXML()
        {
            XmlWriterSettings xSettings = new XmlWriterSettings();
            xSettings.CheckCharacters = true;
            xSettings.CloseOutput = true;
            xSettings.OmitXmlDeclaration = true;
            StringBuilder strBuilder = new StringBuilder(String.Empty);
            if (this.ContentRegionCollection != null && this.ContentRegionCollection.Count > 0)
            {
                XmlWriter xWriter = XmlWriter.Create(strBuilder, xSettings);
                xWriter.WriteStartElement("content");
                foreach (cContentRegion content in this.ContentRegionCollection)
                {
                    xWriter.WriteStartElement("cr");
                    // ti_cr_id is written only for a stored region of a stored issue, so new
                    // regions and copies from MakeNew are sent without one.
                    if (this.TemplateIssueID > 0 && content.ContentRegionID > 0)
                    {
                        xWriter.WriteAttributeString("ti_cr_id", content.ContentRegionID.ToString());
                    }
                    xWriter.WriteAttributeString("col_index", content.ColumnIndex.ToString());
                    xWriter.WriteAttributeString("text", content.Text);

                    // Style links are written only for body columns and detail pages, never for
                    // banner or footer, and only when nonzero. A negative value set by MakeNew is
                    // written as it is.
                    if (((content.ColumnIndex >= 0 || content.ColumnIndex == cTemplateIssueExtended.DetailPageColumnIndex) 
                        && content.StyleCategoryID != null && content.StyleCategoryID.Value != 0))
                    {
                        xWriter.WriteAttributeString("style_id", content.StyleCategoryID.Value.ToString());
                    }
                    xWriter.WriteAttributeString("sort_order", content.SortOrder.ToString());
                    // The four region lock flags are always written, as "1" or "0".
                    if (content.LockEditing) { xWriter.WriteAttributeString("lock_editing", "1"); } else { xWriter.WriteAttributeString("lock_editing", "0"); }
                    if (content.LockRemoval) { xWriter.WriteAttributeString("lock_removing", "1"); } else { xWriter.WriteAttributeString("lock_removing", "0"); }
                    if (content.LockMoving) { xWriter.WriteAttributeString("lock_moving", "1"); } else { xWriter.WriteAttributeString("lock_moving", "0"); }
                    if (content.LockOptions) { xWriter.WriteAttributeString("lock_options", "1"); } else { xWriter.WriteAttributeString("lock_options", "0"); }

                    if (!string.IsNullOrEmpty(content.Title))
                    {
                        xWriter.WriteAttributeString("link_label", content.Title);
                    }

                    if (content.ClickThruCollection != null && content.ClickThruCollection.Count > 0)
                    {
                        xWriter.WriteStartElement("click_thru_region");
                        foreach (cClickThru thru in content.ClickThruCollection)
                        {
                            xWriter.WriteStartElement("ct");
                            xWriter.WriteAttributeString("index", thru.ClickThruIndex.ToString());
                            // Format "d" writes the enum's numeric value, not its name; sort_order
                            // and lock_level are always written as 0 here.
                            xWriter.WriteAttributeString("content_type", thru.ContentType.ToString("d"));
                            xWriter.WriteAttributeString("sort_order", "0");
                            xWriter.WriteAttributeString("lock_level", "0");
                            if (thru.Data != null && thru.Data.Count > 0)
                            {
                                xWriter.WriteStartElement("content_data");
                                foreach (cClickThruData data in thru.Data)
                                {
                                    xWriter.WriteStartElement("cd");
                                    xWriter.WriteAttributeString("pk", data.ContentIndexID.ToString());
                                    xWriter.WriteAttributeString("sort_order", data.ContentSort.ToString());
                                    xWriter.WriteAttributeString("lock_level", "0");
                                    xWriter.WriteEndElement();
                                }
                                xWriter.WriteEndElement();
                            }
                            if (thru.Options != null && thru.Options.Count > 0)
                            {
                                xWriter.WriteStartElement("option_data");
                                foreach (cClickThruOption option in thru.Options)
                                {
                                    xWriter.WriteStartElement("od");
                                    xWriter.WriteAttributeString("arg_ref", option.ArgRef);
                                    xWriter.WriteAttributeString("arg_value", option.ArgValue);
                                    xWriter.WriteEndElement();
                                }
                                xWriter.WriteEndElement();
                            }
                            xWriter.WriteEndElement();
                        }
                        xWriter.WriteEndElement();
                    }
                    xWriter.WriteEndElement();
                }
                xWriter.WriteEndElement();
                xWriter.Close();
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Orders regions by column and then by sort order, after first breaking sort order ties.
        /// Because the special columns are negative they come first: detail pages (-3), footer
        /// (-2), banner (-1), then columns 0 and up.
        /// </summary>
        public void SortContent()
        {
            this.EnsureUniqueContentSort();
            this.ContentRegionCollection.Sort(new ContentRegionComparer());
        }
        /// <summary>
        /// Repeats passes until none moves a region down one place when another region in the same
        /// column has the same sort order and a smaller ContentRegionID. Example: regions 10 and 12
        /// both at sort order 2 in column 0; region 12 becomes 3 and region 10 stays at 2. Regions
        /// are changed in place.
        /// </summary>
        public void EnsureUniqueContentSort()
        {
            if (this.ContentRegionCollection != null && this.ContentRegionCollection.Count > 0)
            {
                bool sortTest;
                bool moved;
                do
                {
                    moved = false;
                    foreach (cContentRegion region in this.ContentRegionCollection)
                    {
                        sortTest = this.ContentRegionCollection.Any(ctTest => ctTest.ColumnIndex == region.ColumnIndex && ctTest.SortOrder == region.SortOrder && ctTest.ContentRegionID < region.ContentRegionID);
                        if (sortTest)
                        {
                            region.SortOrder += 1;
                            moved = true;
                        }
                    }
                } while (moved);
            }
        }
        /// <summary>
        /// Numbers the regions 1, 2, 3 and so on in current list order, so lookups by working index
        /// follow the list as sorted.
        /// </summary>
        public void InitContentWorkingIndex()
        {
            if (this.ContentRegionCollection != null)
            {
                for (int i = 0; i <= this.ContentRegionCollection.Count - 1; i++)
                {
                    this.ContentRegionCollection[i].WorkingIndex = i + 1;
                }
            }
        }
        /// <summary>
        /// Returns the first region with the given ID, or null; ID 0 matches the first region that
        /// has no stored ID, such as those in a MakeNew copy.
        /// </summary>
        public cContentRegion FindContentRegionById(int ContentRegionID)
        {
            cContentRegion output = null;
            if (this.ContentRegionCollection != null)
            {
                foreach (cContentRegion region in this.ContentRegionCollection)
                {
                    if (region.ContentRegionID == ContentRegionID)
                    {
                        output = region;
                        break;
                    }
                }
            }
            return output;
        }
        /// <summary>
        /// Working indexes start at 1, so 0 never matches a numbered region.
        /// </summary>
        public cContentRegion FindContentRegionByWorkingIndex(int WorkingIndex)
        {
            cContentRegion output = null;
            if (this.ContentRegionCollection != null)
            {
                foreach (cContentRegion region in this.ContentRegionCollection)
                {
                    if (region.WorkingIndex == WorkingIndex)
                    {
                        output = region;
                        break;
                    }
                }
            }
            return output;
        }
        /// <summary>
        /// Returns the first detail page whose SortOrder equals the argument, or null.
        /// </summary>
        public cContentRegion FindDetailPageBySortOrder(int SortOrder)
        {
            cContentRegion output = null;
            List<cContentRegion> lstDetailPages = this.GetDetailPages();
            if (lstDetailPages != null && lstDetailPages.Count > 0)
            {
                foreach (cContentRegion region in lstDetailPages)
                {
                    if (region.SortOrder == SortOrder)
                    {
                        output = region;
                        break;
                    }
                }
            }
            return output;
        }
        /// <summary>
        /// Returns the banner's working index, or 0 when there is no banner, since real working
        /// indexes start at 1.
        /// </summary>
        public int GetBannerRegionWorkingIndex()
        {
            int i = 0;
            if (this.ContentRegionCollection != null)
            {
                foreach (cContentRegion region in this.ContentRegionCollection)
                {
                    if (region.ColumnIndex == cTemplateIssueExtended.BannerColumnIndex)
                    {
                        i = region.WorkingIndex;
                        break;
                    }
                }
            }
            return i;
        }
        /// <summary>
        /// Same as the banner lookup, for column -2.
        /// </summary>
        public int GetFooterRegionWorkingIndex()
        {
            int i = 0;
            if (this.ContentRegionCollection != null)
            {
                foreach (cContentRegion region in this.ContentRegionCollection)
                {
                    if (region.ColumnIndex == cTemplateIssueExtended.FooterColumnIndex)
                    {
                        i = region.WorkingIndex;
                        break;
                    }
                }
            }
            return i;
        }
        /// <summary>
        /// Returns one more than the highest working index, or 1 for an empty collection, so the
        /// result is a number no region holds yet.
        /// </summary>
        public int GetNextContentWorkingIndex()
        {
            int i = 0;
            if (this.ContentRegionCollection != null)
            {
                foreach (cContentRegion region in this.ContentRegionCollection)
                {
                    if (region.WorkingIndex > i)
                    {
                        i = region.WorkingIndex;
                    }
                }
            }
            return i + 1;
        }
        /// <summary>
        /// Looks only at regions in the given column and returns one more than the largest
        /// SortOrder among them, or 1 if the column has none.
        /// </summary>
        public int GetNextContentSortOrder(int ColumnIndex)
        {
            int i = 0;
            if (this.ContentRegionCollection != null)
            {
                foreach (cContentRegion region in this.ContentRegionCollection)
                {
                    if (region.ColumnIndex == ColumnIndex && region.SortOrder > i)
                    {
                        i = region.SortOrder;
                    }
                }
            }
            return i + 1;
        }
        /// <summary>
        /// Returns one more than the largest SortOrder in the column, or 1 if the column is empty;
        /// sort orders at or below zero count as none. Example: detail pages at 1, 2 and 5 give 6.
        /// </summary>
        public int GetNextDetailPageSortOrder(int ColumnIndex)
        {
            int i = 0;
            if (this.ContentRegionCollection != null)
            {
                foreach (cContentRegion region in this.ContentRegionCollection)
                {
                    if (region.ColumnIndex == ColumnIndex && region.SortOrder > i)
                    {
                        i = region.SortOrder;
                    }
                }
            }
            return i + 1;
        }
        /// <summary>
        /// Keeps list order, and reading the collection may load it.
        /// </summary>
        public List<cContentRegion> GetDetailPages()
        {
            List<cContentRegion> output = new List<cContentRegion>();
            foreach (cContentRegion region in this.ContentRegionCollection)
            {
                if (region.ColumnIndex == cTemplateIssueExtended.DetailPageColumnIndex)
                {
                    output.Add(region);
                }
            }
            return output;
        }

        /// <summary>
        /// Uses the same gate as LoadContentData. Styles are sorted before numbering so that the
        /// rows of one category sit together and get one working index.
        /// </summary>
        private void LoadStyleData()
        {
            if (this._loadedFromDb && this.TemplateIssueID > 0)
            {
                _StyleClassCollection = cStyleClass.PushpageStyleGet(this.school_id.Value, TemplateIssueID);
                this.SortStyle();
                this.InitStyleWorkingIndex();
            }
            else
            {
                _StyleClassCollection = new List<cStyleClass>();
            }
        }

        /// <summary>
        /// Serializes the style rows into one &lt;Style&gt; element, with a &lt;Category&gt; per
        /// working index and a &lt;Class&gt; per row that has a value. The collection is sorted by
        /// working index for grouping and then sorted back with SortStyle, so callers see the usual
        /// order. Returns an empty string when there are no style rows.
        /// </summary>
        private string GetStyleXML()
        {
            XmlWriterSettings xSettings = new XmlWriterSettings();
            xSettings.CheckCharacters = true;
            xSettings.CloseOutput = true;
            xSettings.OmitXmlDeclaration = true;
            StringBuilder strBuilder = new StringBuilder(String.Empty);
            if (this.StyleClassCollection != null && this.StyleClassCollection.Count > 0)
            {
                // List.Sort is not stable, and this comparer treats the rows of one category as
                // equal, so class order inside a category may change; grouping needs only that the
                // rows be adjacent.
                this.SortStyleByWorkingIndex();
                XmlWriter xWriter = XmlWriter.Create(strBuilder, xSettings);
                // -1 means no Category element is open yet; working indexes start at 1, so the
                // first written row always opens one.
                int currentCategoryIndex = -1;
                xWriter.WriteStartElement("Style");
                if (this.TemplateIssueID > 0 && StyleID > 0)
                {
                    xWriter.WriteAttributeString("style_id", StyleID.ToString());
                }
                if (this.StyleClassCollection.Count > 0)
                {
                    // The issue's description is taken from the first row after sorting.
                    xWriter.WriteAttributeString("short_description", StyleClassCollection[0].StyleDescription);
                }
                // The getters fill in defaults, so the width and alignment attributes are always
                // written.
                if (this.PageWidth != null)
                {
                    xWriter.WriteAttributeString("page_width", this.PageWidth.Value.ToString());
                }
                if (this.SkinnyColumnWidth != null)
                {
                    xWriter.WriteAttributeString("skinny_col_width", this.SkinnyColumnWidth.Value.ToString());
                }
                if (!string.IsNullOrEmpty(this.PageAlignment))
                {
                    xWriter.WriteAttributeString("page_alignment", this.PageAlignment);
                }
                foreach (cStyleClass style in this.StyleClassCollection)
                {
                    // Rows marked for deletion are left out, and a category whose rows are all
                    // marked gets no element at all.
                    if (!style.MarkForDelete)
                    {
                        // A change of working index closes the previous Category and opens the
                        // next. Example: rows with working indexes 1, 1, 2 write two Category
                        // elements, the first holding two classes.
                        if (currentCategoryIndex != style.CategoryWorkingIndex)
                        {
                            if (currentCategoryIndex > -1)
                            {
                                xWriter.WriteEndElement();
                            }
                            xWriter.WriteStartElement("Category");
                            if (this.TemplateIssueID > 0 && style.CategoryID > 0)
                            {
                                xWriter.WriteAttributeString("cat_index_id", style.CategoryID.ToString());
                            }
                            xWriter.WriteAttributeString("short_description", style.CategoryName);
                            xWriter.WriteAttributeString("parent_style_category", style.ParentCategoryID.ToString());
                            // cat_ref_value carries the working index, the number that MakeNew
                            // puts, negated, into region style IDs.
                            xWriter.WriteAttributeString("cat_ref_value", style.CategoryWorkingIndex.ToString());
                            currentCategoryIndex = style.CategoryWorkingIndex;
                        }
                        // A row with no value still opens its category but adds no Class.
                        if (!string.IsNullOrEmpty(style.Value))
                        {
                            xWriter.WriteStartElement("Class");
                            if (this.TemplateIssueID > 0 && style.ClassIndexID != null)
                            {
                                xWriter.WriteAttributeString("class_index_id", style.ClassIndexID.ToString());
                            }
                            xWriter.WriteAttributeString("style_class_id", style.ClassID.ToString());
                            xWriter.WriteAttributeString("school_value", style.Value);
                            xWriter.WriteEndElement();
                        }
                    }
                }
                // Closes the last Category left open by the loop.
                if (currentCategoryIndex > -1)
                {
                    xWriter.WriteEndElement();
                }
                xWriter.WriteEndElement();
                xWriter.Close();
                this.SortStyle();
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Orders rows by parent category, category name, category ID and then class ID, through
        /// StyleClassComparer.
        /// </summary>
        public void SortStyle()
        {
            this.StyleClassCollection.Sort(new StyleClassComparer());
        }
        public void SortStyleByWorkingIndex()
        {
            this.StyleClassCollection.Sort(new StyleClassWorkingIndexComparer());
        }
        /// <summary>
        /// Gives each run of rows with the same CategoryID one shared working index, counting up
        /// from 1 at each change, so it depends on the list being grouped by category. Example:
        /// CategoryIDs 5, 5, 8, 8 get working indexes 1, 1, 2, 2. In MakeNew it runs while the rows
        /// still have their old IDs.
        /// </summary>
        public void InitStyleWorkingIndex()
        {
            if (this.StyleClassCollection != null)
            {
                int currentCategoryId = -1;
                int workingIndex = 0;
                foreach (cStyleClass style in this.StyleClassCollection)
                {
                    if (currentCategoryId != style.CategoryID)
                    {
                        currentCategoryId = Convert.ToInt32(style.CategoryID);
                        workingIndex += 1;
                    }
                    style.CategoryWorkingIndex = workingIndex;
                }
            }
        }
        /// <summary>
        /// Returns one more than the highest category working index, or 1 when there are no rows,
        /// giving a number no category holds yet.
        /// </summary>
        public int GetNextStyleWorkingIndex()
        {
            int i = 0;
            if (this.StyleClassCollection != null)
            {
                foreach (cStyleClass style in this.StyleClassCollection)
                {
                    if (style.CategoryWorkingIndex > i)
                    {
                        i = Convert.ToInt32(style.CategoryWorkingIndex);
                    }
                }
            }
            return i + 1;
        }
        /// <summary>
        /// Finds the row for one class within one category by working index, so it also works for
        /// categories without a stored ID; returns null if there is no match.
        /// </summary>
        public cStyleClass FindStyleClass(int CategoryWorkingIndex, int StyleClassID)
        {
            cStyleClass output = null;
            if (this.StyleClassCollection != null)
            {
                foreach (cStyleClass style in this.StyleClassCollection)
                {
                    if (style.CategoryWorkingIndex == CategoryWorkingIndex && style.ClassID == StyleClassID)
                    {
                        output = style;
                        break;
                    }
                }
            }
            return output;

        }

        #region comparer
        /// <summary>
        /// Orders by ColumnIndex and then by SortOrder, with nulls first; two regions in the same
        /// column with the same sort order compare as equal.
        /// </summary>
        public class ContentRegionComparer : IComparer<cContentRegion>
        {
            public int Compare(cContentRegion x, cContentRegion y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                else if (x == null)
                {
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }
                else if (x.ColumnIndex < y.ColumnIndex)
                {
                    return -1;
                }
                else if (x.ColumnIndex == y.ColumnIndex)
                {
                    if (x.SortOrder < y.SortOrder)
                    {
                        return -1;
                    }
                    else if (x.SortOrder == y.SortOrder)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return 1;
                }
            }
        }
        /// <summary>
        /// Puts nulls first, then compares ParentCategoryID, CategoryName, CategoryID and ClassID
        /// in that order of priority. CategoryName is compared with CompareTo, which is
        /// culture-sensitive.
        /// </summary>
        public class StyleClassComparer : IComparer<cStyleClass>
        {
            public int Compare(cStyleClass x, cStyleClass y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                else if (x == null)
                {
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }
                else if (x.ParentCategoryID < y.ParentCategoryID)
                {
                    return -1;
                }
                else if (x.ParentCategoryID == y.ParentCategoryID)
                {
                    if (x.CategoryName.CompareTo(y.CategoryName) < 0)
                    {
                        return -1;
                    }
                    else if (x.CategoryName == y.CategoryName)
                    {
                        if (x.CategoryID < y.CategoryID)
                        {
                            return -1;
                        }
                        else if (x.CategoryID == y.CategoryID)
                        {
                            if (x.ClassID < y.ClassID)
                            {
                                return -1;
                            }
                            else if (x.ClassID == y.ClassID)
                            {
                                return 0;
                            }
                            else
                            {
                                return 1;
                            }
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return 1;
                }
            }
        }
        /// <summary>
        /// Compares by CategoryWorkingIndex only, so all rows of one category are equal;
        /// GetStyleXML sorts with it to group the rows.
        /// </summary>
        public class StyleClassWorkingIndexComparer : IComparer<cStyleClass>
        {
            public int Compare(cStyleClass x, cStyleClass y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                else if (x == null)
                {
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }
                else if (x.CategoryWorkingIndex < y.CategoryWorkingIndex)
                {
                    return -1;
                }
                else if (x.CategoryWorkingIndex == y.CategoryWorkingIndex)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
        }
        #endregion comparer
    }
}
