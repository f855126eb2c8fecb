/*
 * Loads list entries from the data layer for the public views and the admin tool, and saves them
 * back. The view loaders turn each returned data set into ListItem objects, then attach PhotoItem
 * entries picked from the same table's rows by filter. Saving sends the item along with two XML
 * strings built from Groups and Photos, then reads the stored photos back into Photos. A
 * category's new sort order goes as its own XML batch. Every data call is routed through the
 * provider chosen by the school id, so school_id must be set before any instance method runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using quateBex;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Globalization;
using nMedia = sellaRel.nMedia;
using System.IO;
using sellaRel.nIntegration;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;
using nIL = quateBex.nBusObjInterfaces.nContent;
using quateBex.nBusObjInterfaces;

namespace sellaRel.nContent
{
    /// <summary>
    /// One list entry; the same class also carries a whole category's reorder, through ListItems
    /// and CategoryId.
    /// </summary>
    [DataContract]
    public class ListItem : BaseObj, nIL.IList
    {
        #region Properties
        [DataMember]
        [DALColumn("id")]
        public int Id
        {
            // Reads 0 while internal_id is null, so DeleteObject's Id <= 0 check also rejects an
            // item whose id was never set.
            get { return this.internal_id == null ? 0 : this.internal_id.Value; }
            set { this.internal_id = value; }
        }

        #region Custom view properties
        [DataMember]
        [DALColumn("title")]
        public string Title { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string ShortDescription { get; set; }

        [DataMember]
        [DALColumn("long_description")]
        public string LongDescription { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }

        [DataMember]
        [DALColumn("list_group_id")]
        public int CategoryId { get; set; }

        [DataMember]
        [DALColumn("groupname")]
        public string CategoryName { get; set; }

        [DataMember]
        [DALColumn("create_date")]
        public DateTime? CreateDate { get; set; }

        [DataMember]
        public String CreateDateDisplay
        {
            get
            {
                // Empty when there is no date or it is DateTime.MinValue; otherwise the short
                // date, a space and the long time, both in the current culture, so the text
                // differs between server cultures.
                return (!this.CreateDate.HasValue || this.CreateDate.Value == DateTime.MinValue) ?
                    "" :
                    string.Concat(this.CreateDate.Value.Date.ToShortDateString(), ' ', this.CreateDate.Value.ToLongTimeString());
            }
        }

        /// <summary>
        /// Null until a loader finds photo rows or a save reads them back; BuildPhotosXml sends
        /// nothing when it is null or empty.
        /// </summary>
        [DataMember]
        public List<nMedia.PhotoItem> Photos { get; set; }      
        #endregion

        #region Other properties
        /// <summary>
        /// Only read by GetListSortOrderXML, where each child's Id and SortOrder become one entry
        /// of the reorder batch.
        /// </summary>
        [DataMember]
        public List<ListItem> ListItems
        {
            get { return this._listItems; }
            set { this._listItems = value; }
        }
        private List<ListItem> _listItems;

        [DataMember]
        public List<ContentGroup> Groups { get; set; }

        /// <summary>
        /// Passed unchanged to ListItemDelete together with Id and CategoryId.
        /// </summary>
        [DataMember]
        public int DeleteOption { get; set; }

        [DataMember]
        [DALColumn("brief_description_ind")]
        public int BriefDescriptionInd { get; set; }

        [DataMember]
        [DALColumn("long_description_ind")]
        public int LongDescriptionInd { get; set; }

        [DataMember]
        [DALColumn("caption_ind")]
        public int PhotoCaptionInd { get; set; }

        [DataMember]
        [DALColumn("image_max")]
        public int ImageMax { get; set; }     
        #endregion

        #endregion

        #region Data retrieval
        /// <summary>Gets the list of list items and related photos for a published list view.</summary>
        public static List<ListItem> ListItemsViewPC(int schoolId, int categoryId, int? listId, bool? onlyShowPublic, int loggedInUserId)
        {
            // Table 0 is read twice: once below as items, and again filtered for photo columns, so
            // the same rows carry both item fields and photo fields.
            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).ListItemsViewPC(categoryId, listId, onlyShowPublic, loggedInUserId);
            List<ListItem> result = cCBO.FillList<ListItem>(ds.CreateDataReader());

            List<ListItem> listItems = new List<ListItem>();
            // Skipping works only on adjacent repeats, so rows for one Id must come together; a
            // later repeat would be added again as a second item. Example: Ids 5, 5, 7 give two
            // items, 5 and 7.
            int lastListId = -1;
            foreach (ListItem r in result)
            {
                r.school_id = schoolId;
                if (lastListId != r.Id)
                {
                    // This is a new data item.
                    DataRow[] photoRows = ds.Tables[0].Select("id = " + r.Id + " and large_filename is not null");
                    if (photoRows != null && photoRows.Length > 0)
                    {
                        r.Photos = new List<nMedia.PhotoItem>();
                        foreach (DataRow photoRow in photoRows)
                        {
                            // large_width and large_height are cast directly and need integer
                            // values on every photo row; thumbnail sizes fall back to 0 when null,
                            // and a null caption or filename becomes an empty string through
                            // DBNull's ToString.
                            nMedia.PhotoItem photo = new nMedia.PhotoItem
                            {
                                large_filename = photoRow["large_filename"].ToString(),
                                large_width = (Int32)photoRow["large_width"],
                                large_height = (Int32)photoRow["large_height"],
                                thumb_filename = photoRow["thumb_filename"].ToString(),
                                thumb_width = System.DBNull.Value.Equals(photoRow["thumb_width"]) ? 0 : (Int32)photoRow["thumb_width"],
                                thumb_height = System.DBNull.Value.Equals(photoRow["thumb_height"]) ? 0 : (Int32)photoRow["thumb_height"],
                                school_id = schoolId,
                                caption = photoRow["caption"].ToString(),
                                FtpSubdir = "list"
                            };
                            r.Photos.Add(photo);
                        }
                    }

                    // Items with no photo rows are still returned, with Photos left null.
                    listItems.Add(r);
                    lastListId = r.Id;
                }
            }

            return listItems;
        }

        /// <summary>Gets a single list item for a published list view.</summary>
        public static ListItem ListDetailGet(int schoolId, int loggedInUserId, int listItemId)
        {
            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).ListDetailGet(loggedInUserId, listItemId);
            ListItem result = cCBO.FillType<ListItem>(ds.CreateDataReader());

            // When FillType yields no item, null is returned and no photo work is done.
            if (result != null)
            {
                result.school_id = schoolId;
                // There is no id filter here: every row with a large_filename becomes a photo, and
                // only the large-size fields are filled, unlike ListItemsViewPC, which also reads
                // thumbnail and caption.
                DataRow[] photoRows = ds.Tables[0].Select("large_filename is not null");
                if (photoRows != null && photoRows.Length > 0)
                {
                    result.Photos = new List<nMedia.PhotoItem>();
                    foreach (DataRow photoRow in photoRows)
                    {
                        nMedia.PhotoItem photo = new nMedia.PhotoItem
                        {
                            large_filename = photoRow["large_filename"].ToString(),
                            large_width = (Int32)photoRow["large_width"],
                            large_height = (Int32)photoRow["large_height"],                            
                            school_id = schoolId,
                            FtpSubdir = "list"
                        };
                        result.Photos.Add(photo);
                    }
                }
            }

            return result;
        }

        /// <summary>Gets the list items for the administration tool.</summary>
        public static List<ListItem> ListManageGet(int schoolId, int loggedInUserId, int groupId, int contextLabel, int contextId, int dateFilter)
        {
            IDataReader reader   = DbProviderFactory.GetDbProvider(schoolId).ListManageGet(groupId, contextLabel, contextId, dateFilter);

            // The admin list loads items only; Photos stay null.
            List<ListItem> result = cCBO.FillList<ListItem>(reader);

            return result;
        }

        /// <summary>Updates the list of list items and the sorting order values assigned to each.</summary>
        public void SaveListSortOrder(int loggedInUserId)
        {
            // The whole reorder for CategoryId goes in one call; the caller fills ListItems with
            // the entries and their new SortOrder values first.
            string itemXml          = GetListSortOrderXML(this);

            DbProviderFactory.GetDbProvider((int)this.school_id).SaveListSortOrder(loggedInUserId, this.CategoryId, itemXml);
        }

        /// <summary>Retrieves the list group id for a specified school and context label.</summary>
        public static int
            ListGroupId(int schoolId, int contextLabelID)
        {
            // Looks up with the fixed content type "F"; ContentItem.GetContentGroupId makes the
            // same provider call with a type chosen by the caller.
            return DbProviderFactory.GetDbProvider(schoolId).TextGroupIDGet(contextLabelID, "F");
        }

        #region Private methods
        /// <summary>
        /// Example: children {Id 12, SortOrder 1} and {Id 15, SortOrder 2} give &lt;nR&gt;&lt;nD
        /// lid="12" srt="1" /&gt;&lt;nD lid="15" srt="2" /&gt;&lt;/nR&gt;, with no XML declaration
        /// since OmitXmlDeclaration is set.
        /// </summary>
        private string GetListSortOrderXML(ListItem data)
        {
            StringBuilder outXml = new StringBuilder("");
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            // The writer buffers its output, so outXml is read only after the writer has been
            // closed.
            using (XmlWriter writer = XmlWriter.Create(outXml, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("nR");

                foreach (ListItem d in data.ListItems)
                {
                    writer.WriteStartElement("nD");

                    writer.WriteAttributeString("lid", d.Id.ToString());
                    writer.WriteAttributeString("srt", d.SortOrder.ToString());

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Close();
            }

            return outXml.ToString();
        }
        #endregion

        #endregion

        #region Data persistance
        #region cCBO overrides
        /// <summary>
        /// The item is sent with its group and photo XML. The first result set of the returned
        /// reader is skipped, and the second replaces Photos with the photo rows the store returns.
        /// The result is always 0, and Id is not read back here.
        /// </summary>
        protected override int CreateObject(Int32 loggedInUserId)
        {
            IDataReader reader = DbProviderFactory.GetDbProvider((Int32)this.school_id).ListItemSave(loggedInUserId, this, BuildGroupsXML(), BuildPhotosXml());
            reader.NextResult();
            this.Photos = cCBO.FillList<nMedia.PhotoItem>(reader);
            return 0;
        }

        /// <summary>
        /// Makes the same ListItemSave call as CreateObject, and likewise refreshes Photos from the
        /// second result set.
        /// </summary>
        protected override int UpdateObject(Int32 loggedInUserId)
        {
            IDataReader reader =  DbProviderFactory.GetDbProvider((Int32)this.school_id).ListItemSave(loggedInUserId, this, BuildGroupsXML(), BuildPhotosXml());
            reader.NextResult();
            this.Photos = cCBO.FillList<nMedia.PhotoItem>(reader);
            return 0;
        }

        protected override int DeleteObject(Int32 loggedInUserId)
        {
            // An Id of 0 or less is rejected before the data layer is reached.
            if (this.Id <= 0) throw new sellaRel.nBlExceptions.cBLException("List ID is required for delete: " + this.GetType().Name, nBlExceptions.ExceptionCode.DBUndefinedError);

            DbProviderFactory.GetDbProvider((Int32)this.school_id).ListItemDelete(loggedInUserId, this.Id, this.CategoryId, this.DeleteOption);

            return 0;
        }
        #endregion

        #region Multi-value parameter handling
        /// <summary>
        /// Writes one Data element per ContentGroup. GroupID comes straight from GroupId when
        /// ContextLabelId is 0; otherwise it comes from ListGroupId for that label, looked up once
        /// per label. Example: two groups with label 4 cause one lookup, and the second reads the
        /// dictionary.
        /// </summary>
        protected string BuildGroupsXML()
        {
            Dictionary<Int32, Int32> contextLabelGroupIds = new Dictionary<Int32, Int32>();
            StringBuilder outXml = new StringBuilder("");
            // en-us with the "d" format gives month/day/year dates whatever the server culture is.
            System.Globalization.CultureInfo cultInfo = new System.Globalization.CultureInfo("en-us");

            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(outXml, settings))
            {
                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Groups");

                    foreach (ContentGroup d in this.Groups)
                    {
                        writer.WriteStartElement("Data");

                        if (d.ContextLabelId == 0)
                            writer.WriteAttributeString("GroupID", d.GroupId.ToString());
                        else
                        {
                            if (!contextLabelGroupIds.ContainsKey(d.ContextLabelId))
                                contextLabelGroupIds.Add(d.ContextLabelId, ListGroupId((Int32)this.school_id, d.ContextLabelId));

                            writer.WriteAttributeString("GroupID", contextLabelGroupIds[d.ContextLabelId].ToString());
                        }

                        writer.WriteAttributeString("ContextLabelID", d.ContextLabelId.ToString());
                        writer.WriteAttributeString("ContextValue", d.ContextValue.ToString());

                        writer.WriteAttributeString("Selected", d.Selected ? "1" : "0");

                        writer.WriteAttributeString("PrimaryInd", d.PrimaryInd ? "1" : "0");

                        // DateTime.MinValue, the default of an unset ContentGroup date, leaves out
                        // Date1 or Date2 entirely.
                        if (d.PublishDate != DateTime.MinValue)
                            writer.WriteAttributeString("Date1", d.PublishDate.ToString("d", cultInfo));

                        if (d.ExpireDate != DateTime.MinValue)
                            writer.WriteAttributeString("Date2", d.ExpireDate.ToString("d", cultInfo));

                        writer.WriteAttributeString("Sort", d.Sort.ToString());

                        writer.WriteEndElement(); // Data 
                    }

                    writer.WriteEndElement(); // Groups
                    writer.WriteEndDocument();
                    writer.Close();
                }
                catch (System.Exception)
                {

                    // Any failure, including a null Groups list or a failed group lookup, discards
                    // the partial output and is passed on to the caller.
                    outXml.Remove(0, outXml.Length);
                    throw;
                }
            }

            return outXml.ToString();
        }

        /// <summary>
        /// Returns an empty string when Photos is null or empty. Each photo becomes one Photo
        /// element; zoom and thumbnail attributes appear only when their filename is non-empty, and
        /// they reuse large_extension.
        /// </summary>
        private string BuildPhotosXml()
        {
            StringBuilder outXml = new StringBuilder("");

            if (this.Photos != null && this.Photos.Count > 0)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                using (XmlWriter writer = XmlWriter.Create(outXml, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Photos");

                    foreach (nMedia.PhotoItem photo in this.Photos)
                    {
                        writer.WriteStartElement("Photo");

                        writer.WriteAttributeString("pk", photo.pk.ToString());
                        writer.WriteAttributeString("sort", photo.sort.ToString());
                        writer.WriteAttributeString("ft", "1");
                        writer.WriteAttributeString("id", photo.photo_id.ToString());
                        writer.WriteAttributeString("title", photo.title);
                        writer.WriteAttributeString("tags", photo.title);
                        writer.WriteAttributeString("s_filename", photo.large_filename);
                        writer.WriteAttributeString("ext", photo.large_extension);
                        writer.WriteAttributeString("s_changed", "0");
                        writer.WriteAttributeString("s_width", photo.large_width.ToString());
                        writer.WriteAttributeString("s_height", photo.large_height.ToString());

                        if (photo.zoom_filename.Length > 0)
                        {
                            writer.WriteAttributeString("z_filename", photo.zoom_filename);
                            writer.WriteAttributeString("z_width", photo.zoom_width.ToString());
                            writer.WriteAttributeString("z_height", photo.zoom_height.ToString());              
                            writer.WriteAttributeString("z_ext", photo.large_extension);
                            writer.WriteAttributeString("z_changed", "0");
                        }

                        if (photo.thumb_filename.Length > 0)
                        {
                            writer.WriteAttributeString("t_filename", photo.thumb_filename);
                            writer.WriteAttributeString("t_width", photo.thumb_width.ToString());
                            writer.WriteAttributeString("t_height", photo.thumb_height.ToString());
                            writer.WriteAttributeString("t_ext", photo.large_extension);
                            writer.WriteAttributeString("t_changed", "0");
                        }

                        writer.WriteAttributeString("delete", photo.DeleteInd ? "1" : "0");
                        writer.WriteAttributeString("delete_apl", "1");

                        // The caption is written as CDATA text directly inside Photo, while
                        // long_description goes in a child description element, so markup
                        // characters in either need no escaping.
                        if (!string.IsNullOrEmpty(photo.caption))
                            writer.WriteCData(photo.caption);

                        if (!string.IsNullOrEmpty(photo.long_description))
                        {
                            writer.WriteStartElement("description");
                            writer.WriteCData(photo.long_description);
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement(); // Photo
                    }

                    writer.WriteEndElement(); // Photos
                    writer.WriteEndDocument();
                    writer.Close();
                }
            }
            return outXml.ToString();
        }
        #endregion

        #endregion
    }
}
