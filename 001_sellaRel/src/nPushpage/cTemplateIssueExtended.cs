/*
 * Represents one issue of a published page: its layout settings, lock flags, content regions and
 * style classes, moved between the school's database provider and the objects used for editing.
 * Both collections load lazily. The first read of either one loads it, sorts it and numbers it
 * with working indexes; for regions it also attaches click-thru items with their data and options.
 * Save turns both collections and the lock flags into three XML strings and passes them, with the
 * scalar fields, to one provider call. MakeNew copies an issue under a new id and clears stored
 * keys, using working indexes to keep regions tied to their style categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using clEnum;
using quateBex.nDalInterfaces;
using sellaRel.nSite.nStyle;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Xml.Xsl;

namespace sellaRel.nPushpage
{
    /// <summary>
    /// Properties marked as data members are part of the serialized contract. Serializing reads
    /// ContentRegionCollection and StyleClassCollection, so it triggers their lazy load.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class cTemplateIssueExtended : cTemplateIssue
    {
        /// <summary>
        /// Regular columns use ColumnIndex 0 and up. The special regions use these negative values.
        /// Because ContentRegionComparer sorts by ColumnIndex ascending, detail pages (-3) come
        /// first, then the footer (-2), the banner (-1), and then the numbered columns.
        /// </summary>
        public const int BannerColumnIndex = -1;
        public const int FooterColumnIndex = -2;
        public const int DetailPageColumnIndex = -3;

        #region Properties

        /// <summary>
        /// Null means "not loaded yet". The getter fills the field on first read, so setting the
        /// property to null makes the next read load the collection again.
        /// </summary>
        private List<cContentRegion> _ContentRegionCollection;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<cContentRegion> ContentRegionCollection
        {
            get
            {
                // LoadContentData assigns the field before it does any further work, so the nested
                // reads it makes through this getter do not start the load again.
                if (_ContentRegionCollection == null)
                {
                    LoadContentData();
                }

                return this._ContentRegionCollection;
            }
            set
            {
                this._ContentRegionCollection = value;
            }
        }

        /// <summary>
        /// Null means "not loaded yet", as with the region collection. The first read of
        /// StyleClassCollection calls LoadStyleData.
        /// </summary>
        private List<cStyleClass> _StyleClassCollection;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<cStyleClass> StyleClassCollection
        {
            get
            {
                if (_StyleClassCollection == null)
                {
                    LoadStyleData();
                }

                return this._StyleClassCollection;
            }
            set
            {
                this._StyleClassCollection = value;
            }
        }

        /// <summary>
        /// A missing width is replaced with 600 on first read and stored. The getter therefore
        /// never returns null, even after null is set; the next read turns it back into 600.
        /// </summary>
        private int? _PageWidth;
        [global::quateBex.DALColumn("page_width")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? PageWidth
        {
            get
            {
                if (!_PageWidth.HasValue)
                {
                    _PageWidth = 600;
                }

                return this._PageWidth;
            }
            set
            {
                this._PageWidth = value;
            }
        }

        /// <summary>
        /// Defaults to 200 on first read, in the same way PageWidth defaults to 600. The getter
        /// never returns null.
        /// </summary>
        private int? _SkinnyColumnWidth;
        [System.Runtime.Serialization.DataMemberAttribute()]
        [global::quateBex.DALColumn("skinny_col_width")]
        public int? SkinnyColumnWidth
        {
            get
            {
                if (!_SkinnyColumnWidth.HasValue)
                {
                    _SkinnyColumnWidth = 200;
                }

                return this._SkinnyColumnWidth;
            }
            set
            {
                this._SkinnyColumnWidth = value;
            }
        }

        /// <summary>
        /// A null or empty alignment is stored as "left" on first read, so GetStyleXML always
        /// writes page_alignment.
        /// </summary>
        private string _PageAlignment;
        [global::quateBex.DALColumn("page_alignment")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PageAlignment
        {
            get
            {
                if (string.IsNullOrEmpty(_PageAlignment))
                {
                    _PageAlignment = "left";
                }

                return this._PageAlignment;
            }
            set
            {
                this._PageAlignment = value;
            }
        }

        /// <summary>
        /// Starts at All for a new object. The DAL column attribute lets a loaded row overwrite it.
        /// </summary>
        private cTemplateContentSetting.PageContentAccessLevels _PageContentAccess = cTemplateContentSetting.PageContentAccessLevels.All;
        [global::quateBex.DALColumn("page_content_access")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public cTemplateContentSetting.PageContentAccessLevels PageContentAccess
        {
            get
            {
                return this._PageContentAccess;
            }

            set
            {
                this._PageContentAccess = value;
            }
        }

        /// <summary>
        /// With no initializer, this holds the enum's default value until a loaded row or a caller
        /// sets it.
        /// </summary>
        private cTemplateContentSetting.GroupContentAccessLevels _GroupContentAccess;
        [global::quateBex.DALColumn("group_content_access")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public cTemplateContentSetting.GroupContentAccessLevels GroupContentAccess
        {
            get
            {
                return this._GroupContentAccess;
            }

            set
            {
                this._GroupContentAccess = value;
            }
        }

        private bool _LockLayout;
        [System.Runtime.Serialization.DataMemberAttribute()]
        [global::quateBex.DALColumn("lock_layout_page_settings")]
        public bool LockLayout
        {
            get
            {
                return _LockLayout;
            }
            set
            {
                _LockLayout = value;
            }
        }

        private bool _LockStyle;
        [System.Runtime.Serialization.DataMemberAttribute()]
        [global::quateBex.DALColumn("lock_style")]
        public bool LockStyle
        {
            get
            {
                return _LockStyle;
            }
            set
            {
                _LockStyle = value;
            }
        }

        private bool _LockBanner;
        [System.Runtime.Serialization.DataMemberAttribute()]
        [global::quateBex.DALColumn("lock_banner")]
        public bool LockBanner
        {
            get
            {
                return _LockBanner;
            }
            set
            {
                _LockBanner = value;
            }
        }

        private bool _LockFooter;
        [System.Runtime.Serialization.DataMemberAttribute()]
        [global::quateBex.DALColumn("lock_footer")]
        public bool LockFooter
        {
            get
            {
                return _LockFooter;
            }
            set
            {
                _LockFooter = value;
            }
        }

        private bool _LockAddContentRegion;
        [System.Runtime.Serialization.DataMemberAttribute()]
        [global::quateBex.DALColumn("lock_add_content")]
        public bool LockAddContentRegion
        {
            get
            {
                return _LockAddContentRegion;
            }
            set
            {
                _LockAddContentRegion = value;
            }
        }
        private bool _responsive;
        [System.Runtime.Serialization.DataMemberAttribute()]
        [global::quateBex.DALColumn("responsive")]
        public bool Responsive
        {
            get
            {
                return _responsive;
            }
            set
            {
                _responsive = value;
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Fills a single issue from the provider of the given school. The content and style
        /// collections are not fetched here; they load when first read.
        /// </summary>
        public static cTemplateIssueExtended TemplateIssueExtendedGet(int SchoolID, int TemplateIssueID)
        {
            return cCBO.FillType<cTemplateIssueExtended>(DbProviderFactory.GetDbProvider(SchoolID).PushpageGet(TemplateIssueID));
        }

        /// <summary>
        /// Builds the content, style and lock XML first. Reading the collections inside those
        /// builders loads them if they have not been touched, so an issue read from the database
        /// and saved unchanged still sends its stored regions and styles. The provider's result is
        /// converted to an int and returned.
        /// </summary>
        public int Save(int ModifyUserId)
        {
            int retVal;

            string ContentXML = GetContentXML();
            string StyleXML = GetStyleXML();
            // The lock XML always has exactly five entries, whatever the other collections hold.
            string LockXML = GetLockXML();

            retVal = Convert.ToInt32(DbProviderFactory.GetDbProvider((int)school_id).PushpageSave(TemplateIssueID, Title, TemplateID, (int)PageTemplate, Active, StyleXML, ContentXML, LockXML, PublishDate, ExpireDate, Volume, VolumeIssue, ModifyUserId, this.Responsive));

            return retVal;
        }

        /// <summary>
        /// Removes the issue through the school's provider. No in-memory state on any instance is
        /// changed.
        /// </summary>
        public static void TemplateIssueDelete(int SchoolID, int TemplateIssueID)
        {
            DbProviderFactory.GetDbProvider(SchoolID).PushpageDelete(TemplateIssueID);
        }

        /// <summary>
        /// Returns the value the school's provider gives. MakeNew uses it as the TemplateIssueID of
        /// a copy.
        /// </summary>
        public static int TemplateIssueIdentityGet(int SchoolID)
        {
            return DbProviderFactory.GetDbProvider(SchoolID).PushpageIdentityGet();
        }

        /// <summary>
        /// Builds an unsaved copy of this issue under the id from TemplateIssueIdentityGet. Reading
        /// this issue's collections loads them first if needed. The caller must call Save on the
        /// copy to persist it.
        /// </summary>
        public cTemplateIssueExtended MakeNew()
        {
            int newTemplateInstanceID = TemplateIssueIdentityGet((int)school_id);

            cTemplateIssueExtended newTi = new cTemplateIssueExtended();

            newTi.TemplateIssueID = newTemplateInstanceID;
            newTi.Title = this.Title;
            newTi.TemplateID = this.TemplateID;
            newTi.TemplateName = this.TemplateName;
            newTi.PublishDate = this.PublishDate;
            newTi.ExpireDate = this.ExpireDate;
            newTi.Volume = this.Volume;
            newTi.VolumeIssue = this.VolumeIssue;
            newTi.school_id = this.school_id;
            // With StyleID 0, GetStyleXML leaves out the style_id attribute for the copy.
            newTi.StyleID = 0;
            newTi.PageTemplate = this.PageTemplate;
            newTi.PageWidth = this.PageWidth;
            newTi.SkinnyColumnWidth = this.SkinnyColumnWidth;
            newTi.PageAlignment = this.PageAlignment;
            newTi.ContentRegionCollection = this.ContentRegionCollection.ConvertAll(cr => cr.ShallowCopy());
            newTi.StyleClassCollection = cStyleClass.CloneCollection(this.StyleClassCollection);
            newTi.PageContentAccess = this.PageContentAccess;
            newTi.GroupContentAccess = this.GroupContentAccess;
            newTi.LockLayout = this.LockLayout;
            newTi.LockStyle = this.LockStyle;
            newTi.LockBanner = this.LockBanner;
            newTi.LockFooter = this.LockFooter;
            newTi.LockAddContentRegion = this.LockAddContentRegion;
            newTi.Responsive = this.Responsive;

            // Working indexes must be assigned while the original CategoryIDs are still present.
            // InitStyleWorkingIndex groups classes by CategoryID, so once the ids are zeroed
            // below, every class would fall into one group.
            newTi.InitContentWorkingIndex();
            newTi.InitStyleWorkingIndex();

            //rekey ContentRegionIDs
            foreach (cContentRegion cr in newTi.ContentRegionCollection)
            {
                // With ContentRegionID at 0, GetContentXML writes no ti_cr_id for any region of
                // the copy.
                cr.ContentRegionID = 0;
            }

            //rekey Styles
            foreach (cStyleClass sc in newTi.StyleClassCollection)
            {
                // Only classes whose ParentCategoryID is 4 are linked to content regions by
                // StyleCategoryID and to CSS by a ".ppContent" selector, so only those need the
                // references rewritten.
                if (sc.ParentCategoryID == 4)
                {
                    //update contentregion collection
                    foreach (cContentRegion cr in newTi.ContentRegionCollection)
                    {
                        // Each region's StyleCategoryID is replaced by the negative working index
                        // of its category. Example: CategoryID 37 with working index 2 gives
                        // regions with StyleCategoryID 37 the value -2. That value is minus the
                        // same number GetStyleXML writes as cat_ref_value. Once rewritten, a
                        // region no longer matches later classes of the same category.
                        if (cr.StyleCategoryID == sc.CategoryID)
                        {
                            cr.StyleCategoryID = -sc.CategoryWorkingIndex;
                        }
                    }
                    //update css
                    sc.CssClass = sc.CssClass.Replace(".ppContent" + sc.CategoryID.ToString(), ".ppContent" + (-sc.CategoryWorkingIndex).ToString());
                }

                // With CategoryID 0 and ClassIndexID null, GetStyleXML omits cat_index_id and
                // class_index_id for the copy. The category grouping then rests only on
                // CategoryWorkingIndex.
                sc.CategoryID = 0;
                sc.ClassIndexID = null;
            }

            return newTi;
        }

        public bool CheckIsRunning()
        {
            // Asks the school's provider whether this issue counts as running, by TemplateIssueID.
            return DbProviderFactory.GetDbProvider((int)school_id).PushpageIsIssueRunning(TemplateIssueID);
        }
        #endregion

        #region private methods

        /// <summary>
        /// Writes a fixed "locks" element with five "lock" children, in ordinal order 1 to 5. Each
        /// child gets a label, enabled "1" or "0" from its flag, and its ordinal. Example: only
        /// LockStyle set gives enabled="1" on the lock_style entry (ordinal 2) and "0" on the other
        /// four.
        /// </summary>
        private string GetLockXML()
        {
            XmlWriterSettings xSettings = new XmlWriterSettings();
            xSettings.CheckCharacters = true;
            xSettings.CloseOutput = true;
            xSettings.OmitXmlDeclaration = true;
            StringBuilder xString = new StringBuilder(string.Empty);

            using (XmlWriter xBuiler = XmlWriter.Create(xString, xSettings))
            {
                xBuiler.WriteStartElement("locks");
                xBuiler.WriteStartElement("lock");
                xBuiler.WriteAttributeString("label", "lock_layout_page_settings");
                if (LockLayout)
                    xBuiler.WriteAttributeString("enabled", "1");
                else
                    xBuiler.WriteAttributeString("enabled", "0");
                xBuiler.WriteAttributeString("ordinal", "1");
                xBuiler.WriteEndElement();

                xBuiler.WriteStartElement("lock");
                xBuiler.WriteAttributeString("label", "lock_style");
                if (LockStyle)
                    xBuiler.WriteAttributeString("enabled", "1");
                else
                    xBuiler.WriteAttributeString("enabled", "0");
                xBuiler.WriteAttributeString("ordinal", "2");
                xBuiler.WriteEndElement();

                xBuiler.WriteStartElement("lock");
                xBuiler.WriteAttributeString("label", "lock_banner");
                if (LockBanner)
                    xBuiler.WriteAttributeString("enabled", "1");
                else
                    xBuiler.WriteAttributeString("enabled", "0");
                xBuiler.WriteAttributeString("ordinal", "3");
                xBuiler.WriteEndElement();

                xBuiler.WriteStartElement("lock");
                xBuiler.WriteAttributeString("label", "lock_footer");
                if (LockFooter)
                    xBuiler.WriteAttributeString("enabled", "1");
                else
                    xBuiler.WriteAttributeString("enabled", "0");
                xBuiler.WriteAttributeString("ordinal", "4");
                xBuiler.WriteEndElement();

                xBuiler.WriteStartElement("lock");
                xBuiler.WriteAttributeString("label", "lock_add_content");
                if (LockAddContentRegion)
                    xBuiler.WriteAttributeString("enabled", "1");
                else
                    xBuiler.WriteAttributeString("enabled", "0");
                xBuiler.WriteAttributeString("ordinal", "5");
                xBuiler.WriteEndElement();


                xBuiler.WriteEndElement();

                // Closing the writer flushes everything into the StringBuilder before it is read
                // below. With OmitXmlDeclaration set, the string starts directly at the root
                // element.
                xBuiler.Close();
            }

            return xString.ToString();
        }
        #endregion

        #region Content
        /// <summary>
        /// Reads from the database only when the base object was loaded from it and has a positive
        /// id. Otherwise the issue starts with an empty region list.
        /// </summary>
        private void LoadContentData()
        {
            if (_loadedFromDb && TemplateIssueID > 0)
            {
                // The field is assigned first, so the sort, indexing and click-thru lookups that
                // read ContentRegionCollection see this list rather than loading again.
                _ContentRegionCollection = cContentRegion.PushpageContentGet((int)school_id, TemplateIssueID);
                SortContent();
                // Working indexes are assigned after sorting, so they follow display order: column
                // first, then sort order.
                InitContentWorkingIndex();
                LoadClickThruData();
            }
            else
            {
                _ContentRegionCollection = new List<cContentRegion>();
            }
        }

        /// <summary>
        /// The provider returns three flat lists for the whole issue. This method nests them:
        /// click-thrus go under their region by ContentRegionID, and data rows and options go under
        /// their click-thru by matching region and ClickThruIndex. A click-thru whose region is not
        /// in the collection is dropped.
        /// </summary>
        private void LoadClickThruData()
        {
            List<cClickThru> clickThruCollection = cClickThru.PushpageClickThrusGet((int)school_id, this.TemplateIssueID);
            List<cClickThruData> clickThruDataCollection = cClickThruData.PushpageClickThruDataGet((int)school_id, this.TemplateIssueID);
            List<cClickThruOption> clickThruOptionCollection = cClickThruOption.PushpageClickThruOptionsGet((int)school_id, this.TemplateIssueID);

            if (clickThruCollection != null && clickThruCollection.Count > 0)
            {
                foreach (cClickThru ct in clickThruCollection)
                {
                    cContentRegion cr = this.FindContentRegionById(ct.ContentRegionID);
                    if (cr != null)
                    {
                        if (cr.ClickThruCollection == null)
                        {
                            cr.ClickThruCollection = new List<cClickThru>();
                        }

                        // A ClickThruIndex already present in the region is skipped, together with
                        // any data or options that would have been attached through the duplicate
                        // row. Data and options are attached only to the instance that was kept.
                        bool exsits = cr.ClickThruCollection.Any(ctTest => ctTest.ClickThruIndex == ct.ClickThruIndex);
                        if (!exsits)
                        {
                            cr.ClickThruCollection.Add(ct);

                            //data
                            foreach (cClickThruData ctd in clickThruDataCollection)
                            {
                                if (ctd.ContentRegionID == cr.ContentRegionID && ctd.ClickThruIndex == ct.ClickThruIndex)
                                {
                                    if (ct.Data == null)
                                    {
                                        ct.Data = new List<cClickThruData>();
                                    }

                                    // Data rows are unique per ContentIndexID within a click-thru.
                                    // A repeat of the same id is ignored.
                                    bool exists = ct.Data.Any(dataTest => dataTest.ContentIndexID == ctd.ContentIndexID);
                                    if (!exists)
                                    {
                                        ct.Data.Add(ctd);
                                    }
                                }
                            }

                            //option
                            foreach (cClickThruOption option in clickThruOptionCollection)
                            {
                                if (option.ContentRegionID == cr.ContentRegionID && option.ClickThruIndex == ct.ClickThruIndex)
                                {
                                    if (ct.Options == null)
                                    {
                                        ct.Options = new List<cClickThruOption>();
                                    }

                                    // Options are unique per ArgRef within a click-thru. The first
                                    // ArgValue seen for a key wins.
                                    bool exists = ct.Options.Any(optionTest => optionTest.ArgRef == option.ArgRef);
                                    if (!exists)
                                    {
                                        ct.Options.Add(option);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string when there are no regions; otherwise a "content" root with one
        /// "cr" per region, in the collection's current order. Each region may hold a
        /// click_thru_region with "ct" elements, and each "ct" may hold content_data and
        /// option_data children.
        /// </summary>
        private string GetContentXML()
        {
            XmlWriterSettings xSettings = new XmlWriterSettings();
            xSettings.CheckCharacters = true;
            xSettings.CloseOutput = true;
            xSettings.OmitXmlDeclaration = true;
            StringBuilder xString = new StringBuilder(string.Empty);

            if (ContentRegionCollection != null && ContentRegionCollection.Count > 0)
            {
                using (XmlWriter xBuiler = XmlWriter.Create(xString, xSettings))
                {
                    xBuiler.WriteStartElement("content");

                    foreach (cContentRegion cr in ContentRegionCollection)
                    {
                        xBuiler.WriteStartElement("cr");

                        // Stored keys are sent only for an existing issue and a region that
                        // already has an id. Copies from MakeNew and newly added regions have id
                        // 0, so they get none.
                        if (TemplateIssueID > 0 && cr.ContentRegionID > 0)
                        {
                            xBuiler.WriteAttributeString("ti_cr_id", cr.ContentRegionID.ToString());
                        }

                        xBuiler.WriteAttributeString("col_index", cr.ColumnIndex.ToString());
                        xBuiler.WriteAttributeString("text", cr.Text);

                        // A style reference is written only for regular columns (index 0 or more)
                        // and for detail pages, and only when it is set and non-zero. Banner and
                        // footer regions never carry style_id. Negative values from MakeNew pass
                        // this test.
                        if ((cr.ColumnIndex >= 0 || cr.ColumnIndex == DetailPageColumnIndex) && cr.StyleCategoryID != null && cr.StyleCategoryID != 0)
                        {
                            xBuiler.WriteAttributeString("style_id", cr.StyleCategoryID.Value.ToString());
                        }

                        xBuiler.WriteAttributeString("sort_order", cr.SortOrder.ToString());

                        if (cr.LockEditing)
                            xBuiler.WriteAttributeString("lock_editing", "1");
                        else
                            xBuiler.WriteAttributeString("lock_editing", "0");

                        if (cr.LockRemoval)
                            xBuiler.WriteAttributeString("lock_removing", "1");
                        else
                            xBuiler.WriteAttributeString("lock_removing", "0");

                        if (cr.LockMoving)
                            xBuiler.WriteAttributeString("lock_moving", "1");
                        else
                            xBuiler.WriteAttributeString("lock_moving", "0");

                        if (cr.LockOptions)
                            xBuiler.WriteAttributeString("lock_options", "1");
                        else
                            xBuiler.WriteAttributeString("lock_options", "0");

                        if (!string.IsNullOrEmpty(cr.Title))
                        {
                            xBuiler.WriteAttributeString("link_label", cr.Title);
                        }

                        if (cr.ClickThruCollection != null && cr.ClickThruCollection.Count > 0)
                        {
                            xBuiler.WriteStartElement("click_thru_region");

                            foreach (cClickThru ct in cr.ClickThruCollection)
                            {
                                xBuiler.WriteStartElement("ct");

                                xBuiler.WriteAttributeString("index", ct.ClickThruIndex.ToString());
                                // The "d" format writes the enum's numeric value rather than its
                                // name.
                                xBuiler.WriteAttributeString("content_type", ct.ContentType.ToString("d"));
                                // Click-thru sort_order and lock_level are always written as "0".
                                // Only the data rows carry a real sort order.
                                xBuiler.WriteAttributeString("sort_order", "0");
                                xBuiler.WriteAttributeString("lock_level", "0");


                                if (ct.Data != null && ct.Data.Count > 0)
                                {
                                    xBuiler.WriteStartElement("content_data");
                                    foreach (cClickThruData ctData in ct.Data)
                                    {
                                        xBuiler.WriteStartElement("cd");

                                        xBuiler.WriteAttributeString("pk", ctData.ContentIndexID.ToString());
                                        xBuiler.WriteAttributeString("sort_order", ctData.ContentSort.ToString());
                                        xBuiler.WriteAttributeString("lock_level", "0");

                                        xBuiler.WriteEndElement();
                                    }
                                    xBuiler.WriteEndElement();
                                }

                                if (ct.Options != null && ct.Options.Count > 0)
                                {
                                    xBuiler.WriteStartElement("option_data");
                                    foreach (cClickThruOption ctOption in ct.Options)
                                    {
                                        xBuiler.WriteStartElement("od");

                                        xBuiler.WriteAttributeString("arg_ref", ctOption.ArgRef);
                                        xBuiler.WriteAttributeString("arg_value", ctOption.ArgValue);

                                        xBuiler.WriteEndElement();
                                    }
                                    xBuiler.WriteEndElement();
                                }

                                xBuiler.WriteEndElement();
                            }

                            xBuiler.WriteEndElement();
                        }
                        xBuiler.WriteEndElement();
                    }

                    xBuiler.WriteEndElement();

                    xBuiler.Close();
                }
            }

            return xString.ToString();
        }

        /// <summary>
        /// Runs EnsureUniqueContentSort before sorting, because the comparer treats equal column
        /// and sort order as equal, and List.Sort gives no fixed order for ties.
        /// </summary>
        public void SortContent()
        {
            EnsureUniqueContentSort();
            this.ContentRegionCollection.Sort(new ContentRegionComparer());
        }

        /// <summary>
        /// Repeats passes in list order until no region is bumped. A region is bumped by one when another region in the
        /// same column has the same SortOrder and a smaller ContentRegionID. Example: two regions
        /// in column 0, both with SortOrder 1 and ids 5 and 7, leave id 5 at 1 and move id 7 to 2.
        /// </summary>
        public void EnsureUniqueContentSort()
        {
            //strange case where sort list is lacking unique sorts

            if (ContentRegionCollection != null && ContentRegionCollection.Count > 0)
            {
                bool someExists;
                bool bumped;
                do
                {
                bumped = false;
                foreach (cContentRegion cr in ContentRegionCollection)
                {
                    cContentRegion crInner = cr;
                    // The loop variable is copied into a local before being captured by the
                    // lambda.
                    someExists = ContentRegionCollection.Any(ctTest => ctTest.ColumnIndex == crInner.ColumnIndex && ctTest.SortOrder == crInner.SortOrder && ctTest.ContentRegionID < crInner.ContentRegionID);

                    if (someExists)
                    {
                        cr.SortOrder++;
                        bumped = true;
                    }
                }
                } while (bumped);
            }
        }

        /// <summary>
        /// Numbers regions 1, 2, 3, and so on in current list order, overwriting earlier values.
        /// Zero is left free, which GetBannerRegionWorkingIndex and GetFooterRegionWorkingIndex use
        /// to mean "not found".
        /// </summary>
        public void InitContentWorkingIndex()
        {
            if (ContentRegionCollection != null)
            {
                for (int i = 0; i <= ContentRegionCollection.Count - 1; i++)
                {
                    ContentRegionCollection[i].WorkingIndex = i + 1;
                }
            }
        }

        /// <summary>
        /// Linear search that returns the first region with the id, or null. In a copy every region
        /// has id 0, so a search for 0 returns the first region.
        /// </summary>
        public cContentRegion FindContentRegionById(int ContentRegionID)
        {
            cContentRegion retVal = null;
            if (ContentRegionCollection != null)
            {
                foreach (cContentRegion cr in ContentRegionCollection)
                {
                    if (cr.ContentRegionID == ContentRegionID)
                    {
                        retVal = cr;
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Working indexes stay stable while regions are edited in memory, so a region can be found
        /// after the list is reordered. Returns null if none matches.
        /// </summary>
        public cContentRegion FindContentRegionByWorkingIndex(int WorkingIndex)
        {
            cContentRegion retVal = null;
            if (ContentRegionCollection != null)
            {
                foreach (cContentRegion cr in ContentRegionCollection)
                {
                    if (cr.WorkingIndex == WorkingIndex)
                    {
                        retVal = cr;
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Searches only the detail-page regions and returns the first whose SortOrder matches, or
        /// null.
        /// </summary>
        public cContentRegion FindDetailPageBySortOrder(int SortOrder)
        {
            cContentRegion retVal = null;
            List<cContentRegion> crCollection = GetDetailPages();
            if (crCollection != null && crCollection.Count > 0)
            {
                foreach (cContentRegion cr in crCollection)
                {
                    if (cr.SortOrder == SortOrder)
                    {
                        retVal = cr;
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Nulls sort first. Regions are then ordered by ColumnIndex ascending and, within a
        /// column, by SortOrder ascending. Equal pairs return 0.
        /// </summary>
        public class ContentRegionComparer : System.Collections.Generic.IComparer<cContentRegion>
        {
            public int Compare(cContentRegion x, cContentRegion y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }

                if (x.ColumnIndex < y.ColumnIndex)
                {
                    return -1;
                }
                else if (x.ColumnIndex == y.ColumnIndex)
                {
                    //if sort order are both zero,  consider them the same
                    if (x.SortOrder < y.SortOrder)
                    {
                        return -1;
                    }
                    else if (x.SortOrder == y.SortOrder)
                    {
                        return 0;
                    }
                    return 1;
                }
                return 1;
            }
        }

        /// <summary>
        /// Returns the working index of the first region in the banner column, or 0 when there is
        /// none.
        /// </summary>
        public int GetBannerRegionWorkingIndex()
        {
            int retVal = 0;
            if (ContentRegionCollection != null)
            {
                foreach (cContentRegion cr in ContentRegionCollection)
                {
                    if (cr.ColumnIndex == cTemplateIssueExtended.BannerColumnIndex)
                    {
                        retVal = cr.WorkingIndex;
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same as the banner lookup but for the footer column. It returns 0 when the issue has no
        /// footer region.
        /// </summary>
        public int GetFooterRegionWorkingIndex()
        {
            int retVal = 0;
            if (ContentRegionCollection != null)
            {
                foreach (cContentRegion cr in ContentRegionCollection)
                {
                    if (cr.ColumnIndex == cTemplateIssueExtended.FooterColumnIndex)
                    {
                        retVal = cr.WorkingIndex;
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// One more than the highest working index in the collection. Example: indexes 1, 2 and 5
        /// give 6; an empty list gives 1.
        /// </summary>
        public int GetNextContentWorkingIndex()
        {
            int retVal = 0;

            if (ContentRegionCollection != null)
            {
                foreach (cContentRegion cr in ContentRegionCollection)
                {
                    if (cr.WorkingIndex > retVal)
                    {
                        retVal = cr.WorkingIndex;
                    }
                }
            }

            return retVal + 1;
        }

        /// <summary>
        /// Scans the regions in the given column and returns one more than the highest SortOrder
        /// found, or 1 if the column has no regions.
        /// </summary>
        public int GetNextContentSortOrder(int ColumnIndex)
        {
            int retVal = 0;

            if (ContentRegionCollection != null)
            {
                foreach (cContentRegion cr in ContentRegionCollection)
                {
                    if (cr.ColumnIndex == ColumnIndex)
                    {
                        if (cr.SortOrder > retVal)
                        {
                            retVal = cr.SortOrder;
                        }
                    }
                }
            }

            return retVal + 1;
        }

        /// <summary>
        /// One more than the highest SortOrder in the given column, or 1 when the column is empty.
        /// Sort orders below 1 never raise the result, because the scan starts at 0.
        /// </summary>
        public int GetNextDetailPageSortOrder(int ColumnIndex)
        {
            int retVal = 0;

            if (ContentRegionCollection != null)
            {
                foreach (cContentRegion cr in ContentRegionCollection)
                {
                    if (cr.ColumnIndex == ColumnIndex)
                    {
                        if (cr.SortOrder > retVal)
                        {
                            retVal = cr.SortOrder;
                        }
                    }
                }
            }

            return retVal + 1;
        }

        /// <summary>
        /// Returns a new list of the detail-page regions in collection order. The region objects
        /// themselves are shared with ContentRegionCollection.
        /// </summary>
        public List<cContentRegion> GetDetailPages()
        {
            List<cContentRegion> detailRegionCollection = new List<cContentRegion>();

            foreach (cContentRegion cr in ContentRegionCollection)
            {
                if (cr.ColumnIndex == cTemplateIssueExtended.DetailPageColumnIndex)
                {
                    detailRegionCollection.Add(cr);
                }
            }

            return detailRegionCollection;
        }

        #endregion

        #region Style
        /// <summary>
        /// Mirrors LoadContentData. Styles come from the database only for an issue loaded from it
        /// with a positive id; otherwise the list starts empty.
        /// </summary>
        private void LoadStyleData()
        {
            if (_loadedFromDb && TemplateIssueID > 0)
            {
                _StyleClassCollection = cStyleClass.PushpageStyleGet((int)school_id, TemplateIssueID);
                // Sorting first keeps classes of one category together, which
                // InitStyleWorkingIndex needs to give each category a single number.
                SortStyle();
                InitStyleWorkingIndex();
            }
            else
            {
                _StyleClassCollection = new List<cStyleClass>();
            }
        }

        /// <summary>
        /// Returns an empty string when there are no classes. Otherwise it writes a "Style" root
        /// carrying the page settings, with one "Category" per group of classes that share a
        /// working index, each holding its "Class" elements.
        /// </summary>
        private string GetStyleXML()
        {
            XmlWriterSettings xSettings = new XmlWriterSettings();
            xSettings.CheckCharacters = true;
            xSettings.CloseOutput = true;
            xSettings.OmitXmlDeclaration = true;
            StringBuilder xString = new StringBuilder(string.Empty);

            if (StyleClassCollection != null && StyleClassCollection.Count > 0)
            {
                // Sorting by working index places all classes of a category next to each other, so
                // each category opens exactly one element below. The display order is restored
                // after writing.
                this.SortStyleByWorkingIndex();

                using (XmlWriter xBuiler = XmlWriter.Create(xString, xSettings))
                {
                    // -1 means no Category element is open. Working indexes start at 1, so the
                    // first class always opens one.
                    int currentCatIndex = -1;

                    xBuiler.WriteStartElement("Style");

                    if (TemplateIssueID > 0 && StyleID > 0)
                    {
                        xBuiler.WriteAttributeString("style_id", StyleID.ToString());
                    }

                    if (StyleClassCollection.Count > 0)
                    {
                        // The first class in working-index order supplies the style's short
                        // description.
                        xBuiler.WriteAttributeString("short_description", this.StyleClassCollection[0].StyleDescription);
                    }

                    // The getters substitute 600, 200 and "left", so these three attributes are
                    // always written.
                    if (this.PageWidth != null)
                    {
                        xBuiler.WriteAttributeString("page_width", this.PageWidth.Value.ToString());
                    }

                    if (this.SkinnyColumnWidth != null)
                    {
                        xBuiler.WriteAttributeString("skinny_col_width", this.SkinnyColumnWidth.Value.ToString());
                    }

                    if (!string.IsNullOrEmpty(this.PageAlignment))
                    {
                        xBuiler.WriteAttributeString("page_alignment", this.PageAlignment);
                    }

                    foreach (cStyleClass sc in StyleClassCollection)
                    {
                        // Classes marked for deletion are left out entirely. A category whose
                        // classes are all marked gets no element.
                        if (!sc.MarkForDelete)
                        {
                            if (currentCatIndex != sc.CategoryWorkingIndex)
                            {
                                if (currentCatIndex > -1)
                                {
                                    xBuiler.WriteEndElement();
                                }

                                xBuiler.WriteStartElement("Category");
                                if (TemplateIssueID > 0 && sc.CategoryID > 0)
                                {
                                    xBuiler.WriteAttributeString("cat_index_id", sc.CategoryID.ToString());
                                }
                                xBuiler.WriteAttributeString("short_description", sc.CategoryName);
                                xBuiler.WriteAttributeString("parent_style_category", sc.ParentCategoryID.ToString());
                                xBuiler.WriteAttributeString("cat_ref_value", sc.CategoryWorkingIndex.ToString());
                                currentCatIndex = sc.CategoryWorkingIndex;
                            }

                            // A class with an empty value writes no Class element, but it can
                            // still open its category.
                            if (!string.IsNullOrEmpty(sc.Value))
                            {
                                xBuiler.WriteStartElement("Class");
                                if (TemplateIssueID > 0 && sc.ClassIndexID != null)
                                {
                                    xBuiler.WriteAttributeString("class_index_id", sc.ClassIndexID.ToString());
                                }
                                xBuiler.WriteAttributeString("style_class_id", sc.ClassID.ToString());
                                xBuiler.WriteAttributeString("school_value", sc.Value);
                                xBuiler.WriteEndElement();
                            }
                        }


                    }
                    // Closes the last open category. Without it the final Category element would
                    // be left open.
                    if (currentCatIndex > -1)
                    {
                        xBuiler.WriteEndElement();
                    }

                    xBuiler.WriteEndElement();
                    xBuiler.Close();
                }

                // Restores the display order used by editors, which the working-index sort above
                // replaced.
                this.SortStyle();
            }
            return xString.ToString();
        }

        public void SortStyle()
        {
            this.StyleClassCollection.Sort(new StyleClassComparer());
        }

        public void SortStyleByWorkingIndex()
        {
            this.StyleClassCollection.Sort(new StyleClassWorkingIndexComparer());
        }

        /// <summary>
        /// Orders classes by ParentCategoryID, then CategoryName, then CategoryID, then ClassID,
        /// all ascending. Nulls come first.
        /// </summary>
        public class StyleClassComparer : System.Collections.Generic.IComparer<cStyleClass>
        {
            public int Compare(cStyleClass x, cStyleClass y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }

                if (x.ParentCategoryID < y.ParentCategoryID)
                {
                    return -1;
                }
                else if (x.ParentCategoryID == y.ParentCategoryID)
                {
                    //categoryname
                    if (x.CategoryName.CompareTo(y.CategoryName) < 0)
                    {
                        return -1;
                    }
                    else if (x.CategoryName == y.CategoryName)
                    {
                        //catid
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
                            return 1;
                        }
                        return 1;
                    }
                    return 1;
                }
                return 1;
            }
        }

        /// <summary>
        /// Compares only CategoryWorkingIndex. Classes within a category count as equal, so their
        /// relative order after a sort is not fixed.
        /// </summary>
        public class StyleClassWorkingIndexComparer : System.Collections.Generic.IComparer<cStyleClass>
        {
            public int Compare(cStyleClass x, cStyleClass y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }

                if (x.CategoryWorkingIndex < y.CategoryWorkingIndex)
                {
                    return -1;
                }
                else if (x.CategoryWorkingIndex == y.CategoryWorkingIndex)
                {
                    return 0;
                }
                return 1;
            }
        }

        /// <summary>
        /// Gives each run of equal CategoryIDs, in list order, the next number from 1. Example:
        /// CategoryIDs 10, 10, 12, 12, 15 get 1, 1, 2, 2, 3. The list must already be grouped by
        /// category, or one category would get several numbers.
        /// </summary>
        public void InitStyleWorkingIndex()
        {
            if (StyleClassCollection != null)
            {
                int lastID = -1;
                int counter = 0;

                foreach (cStyleClass sc in StyleClassCollection)
                {
                    if (lastID != sc.CategoryID)
                    {
                        lastID = Convert.ToInt32(sc.CategoryID);
                        counter++;
                    }

                    sc.CategoryWorkingIndex = counter;
                }
            }
        }

        /// <summary>
        /// One more than the highest category working index, or 1 for an empty list. This leaves
        /// room for a new category that does not clash with existing groups.
        /// </summary>
        public int GetNextStyleWorkingIndex()
        {
            int retVal = 0;

            if (StyleClassCollection != null)
            {
                foreach (cStyleClass sc in StyleClassCollection)
                {
                    if (sc.CategoryWorkingIndex > retVal)
                    {
                        retVal = Convert.ToInt32(sc.CategoryWorkingIndex);
                    }
                }
            }

            return retVal + 1;
        }

        /// <summary>
        /// A class is found by both its category's working index and its ClassID, because the same
        /// ClassID can appear in several categories. Returns null if there is no match.
        /// </summary>
        public cStyleClass FindStyleClass(int CategoryWorkingIndex, int StyleClassID)
        {
            cStyleClass retVal = null;

            if (StyleClassCollection != null)
            {
                foreach (cStyleClass sc in StyleClassCollection)
                {
                    if (sc.CategoryWorkingIndex == CategoryWorkingIndex)
                    {
                        if (sc.ClassID == StyleClassID)
                        {
                            retVal = sc;
                            break;
                        }
                    }
                }
            }

            return retVal;
        }

        #endregion
    }
}
