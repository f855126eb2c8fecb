/*
 * Lists, saves, deletes and copies downloadable files and their group assignments through the
 * school's database provider, which DbProviderFactory picks per school id. The instance save and
 * delete overrides, AddExisting and DownloadSubCategoryInfoSave all need school_id set. Before
 * calling the provider, they turn the Groups list or the SubCatInfo tree into an XML string.
 * DownloadManageGet reads rows into a DataView and filters them by publish and expiry dates
 * against the school's adjusted clock. AddExisting can copy physical files under the school's
 * download folder, using the old and new names that the provider returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Newtonsoft.Json;

using sellaRel.nBlExceptions;
using sellaRel.nSchoolInfo;

using quateBex;
using quateBex.nBusObjInterfaces.nContent;

namespace sellaRel.nContent
{
    /// <summary>
    /// This class defines and fills members for the IDownload interface specific to this BLL type
    /// </summary>
    [DataContract()]
    public class DownloadItem : BaseObj, IDownload
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private int _itemID;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _DownloadUrl;

        #region DataMembers
        #region IDownload
        [DataMember()]
        [DALColumn("id")]
        public int DownloadID { get; set; }

        /// <summary>
        /// Reads always return DownloadID; the value stored by the setter is never read back here.
        /// </summary>
        [DataMember()]
        public int ItemID
        {
            get { return DownloadID; }
            set { _itemID = value; }
        }

        [DataMember()]
        public string ShortDescription { get; set; }
        [DataMember()]
        public string Description { get; set; }

        [DataMember()]
        [DALColumn("long_description")]
        public string LongDescription { get; set; }
        [DataMember()]
         public string FileName { get; set; }

        [DataMember()]
        [DALColumn("friendly_filename")]
        public string FriendlyFileName { get; set; }

        [DataMember()]
         public bool HasMore { get; set; }

        [DataMember()]
         public string LastSubcategory { get; set; }


        /// <summary>
        /// Each read rebuilds the path from school_id and FileName; for example, school 42 and
        /// "a.pdf" give "/ftpimages/42/download/a.pdf", and a null school_id leaves that segment
        /// empty.
        /// </summary>
        [DataMember()]
        public string DownloadUrl
        {
            get
            {
                var sb = new StringBuilder();
                sb.Append(@"/ftpimages/");
                sb.Append(this.school_id);
                sb.Append("/download/");
                sb.Append(FileName);
                _DownloadUrl = sb.ToString();
                return _DownloadUrl;
            }

            set
            {
                _DownloadUrl = value;
            }
        }

        [DataMember()]
        public int ContextLabelID { get; set; }
        [DataMember()]
        public int ContextValue { get; set; }
        [DataMember()]
        public int FileTypeID { get; set; }
        [DataMember()]
        public string UploadedFile { get; set; }
        [DataMember()]
        public string OriginalFile { get; set; }

        [DataMember()]
        [JsonProperty(PropertyName = "SubCategory")]
        [DALColumn("subcategory")]
        public string SubCategory { get; set; }

        [DataMember()]
        [DALColumn("subcategory_id")]
        [JsonProperty(PropertyName = "SubCategoryID")]
        public int SubCategoryID { get; set; }

        [DataMember()]
        [DALColumn("subcategory_sort")]
        public int SubCategorySort { get; set; }

        [DataMember()]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }

        /// <summary>
        /// Passed unchanged to the provider's delete call with SubCategoryID and ContextValue.
        /// </summary>
        [DataMember()]
        public int DeleteOption { get; set; }

        [DALColumn("download_group_id")]
        [DataMember]
        public int GroupId { get; set; }

        [DALColumn("groupname")]
        [DataMember]
        public string GroupName { get; set; }
        #endregion



        #region Display Members
        [DALColumn("publish_date")]
        [DataMember]
        public DateTime? PublishDate { get; set; }

        [DALColumn("expire_date")]
        [DataMember]
        public DateTime? ExpireDate { get; set; }

        /// <summary>
        /// Filled only by DownloadManageGet, and only for rows with an expiry date; otherwise it
        /// stays false.
        /// </summary>
        [DataMember]
        public bool Expired { get; set; }

        /// <summary>
        /// Empty when the date is null or DateTime.MinValue; otherwise the short date in the
        /// current culture.
        /// </summary>
        [DataMember]
        public string PublishDateDisplay
        {
            get
            {
                return (PublishDate != null && PublishDate != DateTime.MinValue) ? PublishDate.Value.ToShortDateString() : "";
            }

            set
            {
                //do nothing
            }
        }

        [DataMember]
        public string ExpireDateDisplay
        {
            get
            {
                return (ExpireDate != null && ExpireDate != DateTime.MinValue) ? ExpireDate.Value.ToShortDateString() : "";
            }

            set
            {
                //do nothing
            }
        }

        /// <summary>
        /// Group assignments serialized by BuildGroupsXML on save and by BuildAddExistingXml when
        /// copying; both read this list without a null check.
        /// </summary>
        [DataMember]
        public List<ContentGroup> Groups { get; set; }
        #endregion
        #endregion


        #region Primary Methods

        [DALColumn("group_long_description")]
        [DataMember]
        public string GroupLongDescription {get; set;}

        /// <summary>
        /// Holds the subcategory tree for DownloadSubCategoryInfoSave: each entry is a subcategory
        /// whose ItemData lists the items in it, in order.
        /// </summary>
        [DataMember]
        public List<DownloadItem> SubCatInfo { get; set; }
        [DataMember]
        public List<DownloadItem> ItemData { get; set; }

        /// <summary>
        /// Fills items from the provider's table and stamps each one with the school id, so
        /// DownloadUrl can build its path.
        /// </summary>
        public static List<DownloadItem> DownloadItemsViewPC(int schoolId, int userId, 
            clEnum.cEnum.AssociationEnum association, int pk, bool onlyShowPublic, int itemCount, 
            bool bySubcategory)
        {
            var dt = DbProviderFactory.GetDbProvider(schoolId)
                .DownloadItemsViewPC(userId, association, pk, onlyShowPublic, itemCount, bySubcategory);
            var retList = cCBO.FillList<DownloadItem>(dt);
            foreach (var data in retList)
            {
                data.school_id = schoolId;
                // Every item gets the same flag, and the list is returned whole; for example,
                // itemCount 10 with 11 rows returned gives HasMore true on all 11.
                data.HasMore = retList.Count > itemCount;
            }

            return retList;
        }
        /// <summary>
        /// Inserts through DownloadItemSave and returns the id the provider gives back; the groups
        /// XML is built first, so group lookups run before the save.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            if (! school_id.HasValue)
	            throw new cBLException("CreateObject cannot be called on an object without a school id.",  ExceptionCode.UnknownError);

            var newDownloadId = DbProviderFactory.GetDbProvider(school_id.Value)
                .DownloadItemSave
                (
                loggedInUserId,
                this,
                BuildGroupsXML()
                );
            return newDownloadId;
        }
        /// <summary>
        /// Uses the same provider call as CreateObject; the provider's result is discarded.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            if (! school_id.HasValue)
	            throw new cBLException("UpdateObject cannot be called on an object without a school id.",  ExceptionCode.UnknownError);

            DbProviderFactory.GetDbProvider(school_id.Value)
                .DownloadItemSave
                (
                loggedInUserId,
                this,
                BuildGroupsXML()
                );

            // An update always reports 0 instead of an id.
            return 0;
        }
        /// <summary>
        /// Sends the subcategory, item id, DeleteOption and ContextValue to the provider and
        /// returns the item's own id.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            var retVal = DownloadID;
            if (! school_id.HasValue)
	            throw new cBLException("DeleteObject cannot be called on an object without a school id.",  ExceptionCode.UnknownError);

            DbProviderFactory.GetDbProvider(school_id.Value)
                .DownloadItemDelete
                (
                loggedInUserId,
                SubCategoryID,
                retVal,
                DeleteOption,
                ContextValue
                );
            return retVal;
        }
        /// <summary>
        /// Looks up the download group for a context label by passing the fixed type code shown.
        /// </summary>
        public static int DownloadGroupId(int schoolId, int contextLabelID)
        {
            var groupId = DbProviderFactory.GetDbProvider(schoolId).TextGroupIDGet(contextLabelID, "D");
            return groupId;
        }
        /// <summary>
        /// Returns the managed items, narrowed by any mix of the active, future and expired flags;
        /// with all three true, every row that has an id is kept.
        /// </summary>
        public static List<DownloadItem> DownloadManageGet
            (
            int schoolId,
            int userId,
            int accessLevel,
            int groupId,
            int contextLabelId,
            int contextValue,
            bool active,
            bool future,
            bool expired
            )
        {

            // A positive context label overrides the groupId argument with that label's download
            // group.
            if (contextLabelId > 0) groupId = DownloadGroupId(schoolId, contextLabelId);
                var ret = new List<DownloadItem>();

            var rawData = DbProviderFactory.GetDbProvider(schoolId).DownloadManageGet(userId, 
                accessLevel, groupId, contextLabelId, contextValue);

            // With no rows, the filter and school settings are skipped and an empty list is
            // returned.
            if (rawData.Tables[0].Rows.Count > 0)
            {
                using (var dv = new DataView(rawData.Tables[0]))
                {
                    var filter = new StringBuilder("id is not null");
                    var schoolParams = SchoolParams.SchoolParamsGet(schoolId, userId);
                    // Server time shifted by the school's hour offset; for example, 10:00 on the
                    // server with HoursFromServer of -3 compares against 07:00.
                    var adjustedTime = DateTime.Now.AddHours(schoolParams.HoursFromServer);

                    // Any flag that is false adds a date clause; the two-flag cases join their
                    // clauses with OR inside parentheses.
                    if (!active || !future || !expired)
                    {
                        // DataView date literals between # signs are written with en-US formatting
                        // (M/d/yyyy h:mm:ss tt), whatever the thread culture.
                        var ci = new System.Globalization.CultureInfo("en-US");
                        filter.Append(" And ");

                        // For example, active and future true with expired false gives "id is not
                        // null And ((active clause) or (future clause))".
                        if (active && future)
                        {
                            filter.Append("((");
                            filter.Append(GetActiveCompare(adjustedTime, ci));
                            filter.Append(") or (");
                            filter.Append(GetFutureCompare(adjustedTime, ci));
                            filter.Append("))");
                        }
                        else if (active && expired)
                        {
                            filter.Append("((");
                            filter.Append(GetActiveCompare(adjustedTime, ci));
                            filter.Append(") or (");
                            filter.Append(GetExpiredCompare(adjustedTime, ci));
                            filter.Append("))");
                        }
                        else if (future && expired)
                        {
                            filter.Append("((");
                            filter.Append(GetFutureCompare(adjustedTime, ci));
                            filter.Append(") or (");
                            filter.Append(GetExpiredCompare(adjustedTime, ci));
                            filter.Append("))");
                        }
                        else if (active)
                        {
                            filter.Append(GetActiveCompare(adjustedTime, ci));
                        }
                        else if (future)
                        {
                            filter.Append(GetFutureCompare(adjustedTime, ci));
                        }
                        else if (expired)
                        {
                            filter.Append(GetExpiredCompare(adjustedTime, ci));
                        }
                        else
                        {
                            // All three flags are false, so no row is kept.
                            filter.Append("id is null");
                        }
                    }

                    dv.RowFilter = filter.ToString();
                    if (dv.Count > 0)
                    {
                        DownloadItem data = null;
                        foreach (DataRowView row in dv)
                        {

                            data = new DownloadItem();
                            ret.Add(data);
                            data.FileName = cNull.CheckNull(row["filename"]);
                            data.FriendlyFileName = cNull.CheckNull(row["friendly_filename"]);
                            data.Description = cNull.CheckNull(row["description"]);
                            data.LongDescription = cNull.CheckNull(row["long_description"]);
                            data.DownloadID = cNull.CheckNullInteger(row["id"]);
                            data.GroupId = cNull.CheckNullInteger(row["download_group_id"]);
                            data.school_id = schoolId;
                            // Read from the "sortorder" column here, not the "sort_order" name
                            // declared on SortOrder.
                            data.SortOrder = cNull.CheckNullInteger(row["sortorder"]);
                            data.SubCategoryID = cNull.CheckNullInteger(row["subcategory_id"]);
                            data.SubCategory = cNull.CheckNull(row["subcategory"]);
                            data.SubCategorySort = cNull.CheckNullInteger(row["subcategory_sort"]);

                            // Null dates are left as null rather than DateTime.MinValue, so the
                            // display properties return empty strings for them.
                            if (!Convert.IsDBNull(row["publish_date"]))
                                data.PublishDate = (DateTime)row["publish_date"];
                            if (!Convert.IsDBNull(row["expire_date"]))
                            {
                                data.ExpireDate = (DateTime)row["expire_date"];
                                // Uses the same adjusted time as the filter, so the flag agrees
                                // with the expired clause.
                                data.Expired = (data.ExpireDate ?? DateTime.MinValue) < adjustedTime;
                            }
                        }//foreach
                    }//if
                }//using
            }//if

            return ret;
        }
        /// <summary>
        /// Assigns this item to the selected groups; when createCopy is true, it also copies each
        /// physical file the provider reports.
        /// </summary>
        public void AddExisting(int loggedInUserId, Boolean createCopy)
        {
            // With no school id, it returns without doing anything or raising an error.
            if (!school_id.HasValue) return;

            var workXml = BuildAddExistingXml(createCopy);
            var ds = DbProviderFactory.GetDbProvider(school_id.Value)
                .AddExistingDownloadItem(
                    3,
                    workXml,
                    loggedInUserId);

            // Files are copied only after the provider call returns, once per row with the old and
            // new file names.
            if (createCopy)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    var oldFilename = (string)dr["old_s_filename"];
                    var newFilename = (string)dr["new_s_filename"];
                    CopyFile(oldFilename, newFilename);
                }
            }
        }
        /// <summary>
        /// Saves subcategory order and item placement for GroupId from the SubCatInfo tree;
        /// school_id must be set, since .Value on an empty nullable throws.
        /// </summary>
        public void DownloadSubCategoryInfoSave(
            int loggedInUserId) 
        {
            var xml = GetSubCatSaveXmlInfo(this);
            int? conValue = null;
            int? conLabelID = null;

            // Zero or negative context values are sent as null; for example, ContextLabelID 0
            // sends a null label.
            if (ContextLabelID > 0) conLabelID = ContextLabelID;
            if (ContextValue > 0) conValue = ContextValue;
            DbProviderFactory.GetDbProvider(school_id.Value)
                .ContentSubCategoryInfoSave(loggedInUserId,
                GroupId, 3, xml, null,
                conLabelID, conValue);
        }
        public static string DownloadFriendlyNameGet(int schoolId, string filename)
        {
            var ret = DbProviderFactory.GetDbProvider(schoolId).DownloadFriendlyNameGet(filename);
            return ret;
        }
        #endregion

        #region helpers
        /// <summary>
        /// Matches rows live at the given time: a null expiry counts as not yet expired, and a null
        /// publish date counts as already published, because ISNULL substitutes the current time.
        /// </summary>
        private static string GetActiveCompare(DateTime adjustedTime, System.Globalization.CultureInfo ci)
        {
            return @"ISNULL(expire_date,#" + adjustedTime.ToString(ci) + "#) >= #" + adjustedTime.ToString(ci) +
                   "# and ISNULL(publish_date,#" + adjustedTime.ToString(ci) + "#) <= #" + adjustedTime.ToString(ci) +
                   "#";
        }
        /// <summary>
        /// A null publish date never matches, because a comparison with null is not true.
        /// </summary>
        private static string GetFutureCompare(DateTime adjustedTime, System.Globalization.CultureInfo ci)
        {
            return @"publish_date > #" + adjustedTime.ToString(ci) + "#";
        }
        /// <summary>
        /// A null expiry date never matches, so items with no expiry never show as expired.
        /// </summary>
        private static string GetExpiredCompare(DateTime adjustedTime, System.Globalization.CultureInfo ci)
        {
            return @"expire_date < #" + adjustedTime.ToString(ci) + "#";
        }
        /// <summary>
        /// Serializes Groups into a Groups/Data XML string; an exception while writing clears the
        /// text written so far and is passed on.
        /// </summary>
        protected string BuildGroupsXML()
        {
            var tmp = new Dictionary<int, int>();
            var workXml = new StringBuilder("");
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-us");
            using (XmlWriter x = XmlWriter.Create(workXml, new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true }))
            {
                try
                {
                    x.WriteStartDocument();
                    x.WriteStartElement("Groups");
                    foreach (var data in Groups)
                    {
                        x.WriteStartElement("Data");
                        // A zero context label uses the item's GroupId as is; any other label is
                        // resolved to a download group.
                        if (data.ContextLabelId == 0)
                            x.WriteAttributeString("GroupID", data.GroupId.ToString());
                        else
                        {
                            // Caches the lookup per context label, so repeated labels query the
                            // provider once.
                            if (!tmp.ContainsKey(data.ContextLabelId))
                                tmp.Add(data.ContextLabelId, (
                                    DownloadGroupId(school_id.Value, data.ContextLabelId)));
                            x.WriteAttributeString("GroupID", tmp[data.ContextLabelId].ToString());
                        }
                        x.WriteAttributeString("ContextLabelID", data.ContextLabelId.ToString());
                        x.WriteAttributeString("ContextValue", data.ContextValue.ToString());
                        // Flags are written as "1" or "0".
                        if (data.Selected)
                            x.WriteAttributeString("Selected", "1");
                        else
                            x.WriteAttributeString("Selected", "0");
                        if (data.PrimaryInd)
                            x.WriteAttributeString("PrimaryInd", "1");
                        else
                            x.WriteAttributeString("PrimaryInd", "0");
                        // Dates equal to DateTime.MinValue are left out; others use the en-US
                        // short date, such as 3/7/2024 for 7 March.
                        if (data.PublishDate != DateTime.MinValue)
                            x.WriteAttributeString("Date1", data.PublishDate.ToString("d", ci));
                        if (data.ExpireDate != DateTime.MinValue)
                            x.WriteAttributeString("Date2", data.ExpireDate.ToString("d", ci));
                        x.WriteAttributeString("Sort", data.Sort.ToString());
                        x.WriteEndElement();
                    }
                    x.WriteEndElement();
                    x.WriteEndDocument();
                    x.Close();
                }
                catch (Exception)
                {
                    workXml.Remove(0, workXml.Length);
                    throw;
                }
            }
            return workXml.ToString();
        }
        /// <summary>
        /// Writes one ITEM per selected group, each carrying this item's DownloadID. An empty
        /// Groups list writes nothing, and an exception clears the output and is passed on.
        /// </summary>
        protected string BuildAddExistingXml(Boolean createCopy)
        {
            var retVal = new StringBuilder("");
            using (XmlWriter x = XmlWriter.Create(retVal, new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true }))
            {
                try
                {
                    if (Groups.Count > 0)
                    {
                        x.WriteStartDocument();
                        x.WriteStartElement("ITEMS");
                        foreach (var data in Groups)
                        {
                            // Groups that are not selected produce no element.
                            if (data.Selected)
                            {
                                x.WriteStartElement("ITEM");
                                x.WriteAttributeString("ItemID", DownloadID.ToString());
                                x.WriteAttributeString("Type", "1");
                                x.WriteAttributeString("Value", data.ContextValue.ToString());
                                x.WriteAttributeString("sendnotif", "0");
                                x.WriteAttributeString("PublishInd", "0");
                                x.WriteAttributeString("PrimaryInd", data.PrimaryInd ? "1" : "0");
                                x.WriteAttributeString("CopyInd", createCopy ? "1" : "0");
                                // Date1 is always written, and uses the current culture's short
                                // date instead of the en-US format used in BuildGroupsXML.
                                x.WriteAttributeString("Date1", data.PublishDate.ToShortDateString());
                                // new DateTime(1, 1, 1) equals DateTime.MinValue, so an unset
                                // expiry leaves out Date2.
                                if (data.ExpireDate != new DateTime(1, 1, 1))
                                {
                                    x.WriteAttributeString("Date2", data.ExpireDate.ToShortDateString());
                                }
                                x.WriteEndElement();
                            }
                        }
                        x.WriteEndElement();
                        x.WriteEndDocument();
                        x.Close();
                    }
                }
                catch (Exception)
                {
                    retVal.Remove(0, retVal.Length);
                    throw;
                }
            }
            return retVal.ToString();
        }
        /// <summary>
        /// Both names resolve under the ftpimagesPhysicalPath setting, followed by the school id
        /// and a download folder, which matches the layout DownloadUrl builds.
        /// </summary>
        private void CopyFile(string source, string destination)
        {
            if (!school_id.HasValue) return;

            string sPath, sFile, dFile;
            sPath = System.Configuration.ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + school_id.Value.ToString()  + @"\download\";
            sFile = sPath + source;
            dFile = sPath + destination;
            // A missing folder or source file skips the copy silently.
            if (System.IO.Directory.Exists(sPath) && System.IO.File.Exists(sFile))
            {
                // File.Copy without the overwrite flag throws if the destination file already
                // exists.
                System.IO.File.Copy(sFile, dFile);
            }

        }
        /// <summary>
        /// Builds a Subcategories/Subcategory/Items XML tree from data.SubCatInfo, which must not
        /// be null; each item inherits its subcategory's id value.
        /// </summary>
        private string GetSubCatSaveXmlInfo(DownloadItem data)
        {
            var workXml = new StringBuilder("");
            using (XmlWriter x = XmlWriter.Create(workXml, new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true }))
            {
                x.WriteStartDocument();
                x.WriteStartElement("Subcategories");

                int subCatID = 0;
                int pos = 0;
                string subCatVal = "";
                bool noncat = true;

                foreach (var subData in data.SubCatInfo)
                {
                    subCatID = subData.SubCategoryID;
                    x.WriteStartElement("Subcategory");
                    // Only the first entry can be the non-category bucket, and only with id 0 and
                    // a name containing "Uncategorized"; because of short-circuiting, a null name
                    // throws only in that case.
                    noncat = pos == 0 && subData.SubCategoryID == 0 && subData.SubCategory.IndexOf("Uncategorized") > -1;
                    // Negative ids are written as 0; for example, entries (0, "Uncategorized"),
                    // (-1, "New") and (5, "Forms") give ids 0, 0 and 5, with noncat 1, 0 and 0.
                    if (subCatID < 0) subCatID = 0;
                    subCatVal = (noncat) ? "0" : subCatID.ToString();
                    x.WriteAttributeString("subcategory_id", subCatVal);
                    x.WriteAttributeString("noncat", noncat ? "1" : "0");
                    x.WriteAttributeString("short_description", subData.SubCategory);
                    x.WriteAttributeString("sort_order", subData.SubCategorySort.ToString());
                    if (subData.ItemData != null)
                    {
                        x.WriteStartElement("Items");
                        foreach (var itemData in subData.ItemData)
                        {
                            x.WriteStartElement("Item");
                            x.WriteAttributeString("context_value", itemData.DownloadID.ToString());
                            // Uses the clamped or non-category value written on the parent, not
                            // the item's own SubCategoryID.
                            x.WriteAttributeString("subcategory_id", subCatVal);
                            x.WriteAttributeString("sort_order", itemData.SortOrder.ToString());
                            x.WriteEndElement();
                        }
                        x.WriteEndElement();
                    }
                    x.WriteEndElement();
                    pos++;
                }
                x.WriteEndElement();
                x.WriteEndDocument();
                x.Close();
            }
            return workXml.ToString();
        }
        #endregion
    }
}
