/*
 * Represents a list entry with its title, descriptions, category, display flags and photos, and
 * loads or saves such entries through the per-school list provider. ListItemsViewPC and
 * ListDetailGet read a DataSet whose rows repeat an item once per photo, map the first table to
 * items, and rebuild each item's Photos from the raw rows. ListManageGet returns flat rows for the
 * admin listing. CreateObject and UpdateObject both send the item with its groups and photos
 * serialized to XML by BuildGroupsXML and BuildPhotosXml, then replace Photos from the provider's
 * second result set. SaveListSortOrder and DeleteObject send smaller payloads keyed by CategoryId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using sellaRel.nCalendar;
using sellaRel.nCommunity;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using clEnum;
using System.Xml;
using System.Globalization;
using System.Web;
using System.Web.UI;

namespace sellaRel.nContent
{
    public class ListItem : BaseObj, IList
    {
        private string _title;
        private string _shortDescription;
        private string _longDescription;
        private int _sortOrder;
        private int _categoryId;
        private string _categoryName;
        private System.DateTime? _createDate;
        private string _createDateDisplay;
        private List<sellaRel.nMedia.PhotoItem> _photos;
        private List<ListItem> _listItems;
        private List<ContentGroup> _groups;
        private int _deleteOption;
        private int _briefDescriptionInd;
        private int _longDescriptionInd;
        private int _photoCaptionInd;
        private int _imageMax;

        /// <summary>
        /// Backed by the base internal_id. A null id reads as 0, which DeleteObject rejects as
        /// missing.
        /// </summary>
        [DALColumn("id")]
        public int Id
        {
            get
            {
                if (internal_id.HasValue)
                    return (int)internal_id;
                else
                    return 0;
            }
            set
            {
                this.internal_id = value;
            }
        }

        [DALColumn("title")]
        public string Title { get => _title; set => _title = value; }

        [DALColumn("short_description")]
        public string ShortDescription { get => _shortDescription; set => _shortDescription = value; }

        [DALColumn("long_description")]
        public string LongDescription { get => _longDescription; set => _longDescription = value; }

        [DALColumn("sort_order")]
        public int SortOrder { get => _sortOrder; set => _sortOrder = value; }

        [DALColumn("list_group_id")]
        public int CategoryId { get => _categoryId; set => _categoryId = value; }

        [DALColumn("groupname")]
        public string CategoryName { get => _categoryName; set => _categoryName = value; }

        [DALColumn("create_date")]
        public System.DateTime? CreateDate { get => _createDate; set => _createDate = value; }

        private string _create_date_display { get => _createDateDisplay; set => _createDateDisplay = value; }

        public string CreateDateDisplay
        {
            // The getter ignores any stored display text and always formats CreateDate as short
            // date, a space, and short time in the current culture. A null or DateTime.MinValue
            // date yields "". The setter only fills the private backing field.
            get
            {
                // do not return min value date for display
                return (CreateDate.HasValue && CreateDate.Value != DateTime.MinValue) ? CreateDate.Value.ToShortDateString() + ' ' + CreateDate.Value.ToShortTimeString() : "";
            }
            set
            {
                _create_date_display = value;
            }
        }

        /// <summary>
        /// Photos, ListItems, Groups and DeleteOption have no DALColumn, so reader mapping leaves
        /// them unset. Callers fill them before the save, sort and delete calls that read them.
        /// </summary>
        public List<sellaRel.nMedia.PhotoItem> Photos { get => _photos; set => _photos = value; }

        public List<ListItem> ListItems { get => _listItems; set => _listItems = value; }

        public List<ContentGroup> Groups { get => _groups; set => _groups = value; }

        public int DeleteOption { get => _deleteOption; set => _deleteOption = value; }

        [DALColumn("brief_description_ind")]
        public int BriefDescriptionInd { get => _briefDescriptionInd; set => _briefDescriptionInd = value; }

        [DALColumn("long_description_ind")]
        public int LongDescriptionInd { get => _longDescriptionInd; set => _longDescriptionInd = value; }

        [DALColumn("caption_ind")]
        public int PhotoCaptionInd { get => _photoCaptionInd; set => _photoCaptionInd = value; }

        [DALColumn("image_max")]
        public int ImageMax { get => _imageMax; set => _imageMax = value; }

        /// <summary>
        /// section view on composite page
        /// </summary>
        /// <param name="listId">
        /// ability to return just one of data
        /// which is used to message sending
        /// </param>
        public static List<ListItem> ListItemsViewPC(int schoolId, int categoryId, int? listId, bool? onlyShowPublic, int loggedInUserId)
        {

            // Unlike ListManageGet, nothing is logged here. The returned DataSet lists an item
            // with several photos on several consecutive rows, one per photo.
            var dbProvider = (IDbDataProviderForList)DbProviderFactory.GetDbProvider(schoolId);

            DataSet resultsDs = dbProvider.ListItemsViewPC(categoryId, listId, onlyShowPublic, loggedInUserId);

            //  data reader for list retrieved should always be first group of items
            List<ListItem> thisList = cCBO.FillList<ListItem>(resultsDs.CreateDataReader());

            List<ListItem> responseList = new List<ListItem>();

            // need to handle in case of more than one picture, include all
            int idTracker = -1;

            // idTracker holds the id of the last item added, so only the first row of each run of
            // equal ids becomes an item: ids 5,5,7 give items 5 and 7. The runs must be adjacent;
            // ids arriving as 5,7,5 would add item 5 twice. Starting at -1 lets a first row with
            // any non-negative id through.
            foreach (ListItem lstItm in thisList)
            {
                lstItm.school_id = schoolId;

                if (idTracker != lstItm.Id)
                {
                    // All photos for the item are read back from the first table by a filter such
                    // as "id = 5 and large_filename is not null". Rows without a large file add no
                    // photo, and an item with none keeps Photos null rather than an empty list.
                    DataRow[] primaryCatRows = resultsDs.Tables[0].Select("id = " + lstItm.Id + " and large_filename is not null");
                    if (null != primaryCatRows && primaryCatRows.Length > 0)
                    {
                        lstItm.Photos = new List<sellaRel.nMedia.PhotoItem>();
                        foreach (DataRow dr in primaryCatRows)
                        {
                            var thisLstPic = new sellaRel.nMedia.PhotoItem();

                            thisLstPic.large_filename = dr["large_filename"].ToString();
                            // large_width and large_height are cast directly, so they must be
                            // non-null in any row with a large file; missing thumbnail sizes
                            // become 0 instead.
                            thisLstPic.large_width = (int)dr["large_width"];
                            thisLstPic.large_height = (int)dr["large_height"];
                            thisLstPic.thumb_filename = dr["thumb_filename"].ToString();
                            thisLstPic.thumb_width = System.DBNull.Value.Equals(dr["thumb_width"]) ? 0 : (int)dr["thumb_width"];
                            thisLstPic.thumb_height = System.DBNull.Value.Equals(dr["thumb_height"]) ? 0 : (int)dr["thumb_height"];
                            thisLstPic.school_id = schoolId;
                            thisLstPic.caption = dr["caption"].ToString();
                            thisLstPic.FtpSubdir = "list";

                            lstItm.Photos.Add(thisLstPic);
                        }
                    }

                    responseList.Add(lstItm);
                    idTracker = lstItm.Id;
                }

            }


            return responseList;
        }

        /// <summary>
        /// item page for list item composite controller
        /// </summary>
        public static ListItem ListDetailGet(int schoolId, int loggedInUserId, int listItemId)
        {
            var dbProvider = (IDbDataProviderForList)DbProviderFactory.GetDbProvider(schoolId);

            DataSet results = dbProvider.ListDetailGet(loggedInUserId, listItemId);

            // The first table is mapped to a single item. When that yields null, null is returned
            // and no photos are built.
            ListItem thisListItem = cCBO.FillType<ListItem>(results.CreateDataReader());

            if (null != thisListItem)
            {
                thisListItem.school_id = schoolId;

                // The filter has no id condition because this set belongs to the one requested
                // item. Only the large image fields are copied, so thumbnails and captions stay
                // unset on detail photos.
                DataRow[] photoRows = results.Tables[0].Select("large_filename is not null");
                if (null != photoRows && photoRows.Length > 0)
                {
                    thisListItem.Photos = new List<sellaRel.nMedia.PhotoItem>();
                    foreach (DataRow dr in photoRows)
                    {
                        var thisListPic = new sellaRel.nMedia.PhotoItem();
                        thisListPic.large_filename = dr["large_filename"].ToString();
                        thisListPic.large_width = (int)dr["large_width"];
                        thisListPic.large_height = (int)dr["large_height"];
                        thisListPic.school_id = schoolId;
                        thisListPic.FtpSubdir = "list";

                        thisListItem.Photos.Add(thisListPic);
                    }
                }
            }

            return thisListItem;
        }


        /// <summary>
        /// open admin page, provides listing for given category
        /// </summary>
        public static List<ListItem> ListManageGet(int schoolId, int loggedInUserId, int groupId, int contextLabel, int contextId, int dateFilter)
        {
            //  logging
            cLogger.LogBLAction(schoolId, loggedInUserId, "ListManageGet", clEnum.cEnum.ActionType.READ);

            // Unlike ListItemsViewPC, no deduplication or photo grouping is done; every reader row
            // becomes one item.
            var dbProvider = (IDbDataProviderForList)DbProviderFactory.GetDbProvider(schoolId);

            IDataReader dr = dbProvider.ListManageGet(groupId, contextLabel, contextId, dateFilter);

            List<ListItem> thisList = cCBO.FillList<ListItem>(dr);

            return thisList;
        }


        /// <summary>
        /// save sort order
        /// </summary>
        public void SaveListSortOrder(int loggedInUserId)
        {
            //  logging
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SaveListSortOrder", clEnum.cEnum.ActionType.WRITE);

            // build xml with data
            //--<nR>
            //--	<nD lid="42" srt="0"/>
            //--	<nD lid="38" srt="1"/>
            //--	<nD lid="45" srt="2"/>
            //--</nR>
            string sortXML = GetListSortOrderXML(this);

            // Sends the sort XML for this object's ListItems, keyed by this object's CategoryId,
            // so the object acts as a container whose ListItems and CategoryId must be set.
            // school_id must also be set, or reading .Value throws InvalidOperationException.
            IDbDataProviderForList db = (IDbDataProviderForList)DbProviderFactory.GetDbProvider(school_id.Value);
            db.SaveListSortOrder(loggedInUserId, CategoryId, sortXML);
        }


        /// <summary>
        /// get the group ID for given context label from list field
        /// </summary>
        public static int ListGroupId(int schoolId, int contextLabelID)
        {
            var dbProvider = (IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId);
            // Returns the group id the text provider links to the given context label.
            // BuildGroupsXML caches these results per label.
            return dbProvider.TextGroupIDGet(contextLabelID, "F");
        }


        /// <summary>
        /// Writes one nD element per child with its Id and SortOrder. ListItems must be non-null,
        /// and an empty list gives an nR element with no children. Close flushes into tmp before it
        /// is read.
        /// </summary>
        private string GetListSortOrderXML(ListItem data)
        {
            StringBuilder tmp = new StringBuilder("");
            XmlWriter xmlW = null;

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            xmlW = XmlWriter.Create(tmp, settings);
            xmlW.WriteStartDocument();
            xmlW.WriteStartElement("nR");
            foreach (ListItem item in data.ListItems)
            {
                xmlW.WriteStartElement("nD");
                xmlW.WriteAttributeString("lid", item.Id.ToString());
                xmlW.WriteAttributeString("srt", item.SortOrder.ToString());
                xmlW.WriteEndElement();
            }
            xmlW.WriteEndElement();
            xmlW.WriteEndDocument();
            xmlW.Close();

            return tmp.ToString();
        }

        protected override int CreateObject(int loggedInUserId)
        {
            //  logging
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ListItem.CreateObject", clEnum.cEnum.ActionType.WRITE);

            IDbDataProviderForList db = (IDbDataProviderForList)DbProviderFactory.GetDbProvider(school_id.Value);

            IDataReader dr = db.ListItemSave(loggedInUserId,
                                        this,
                                        BuildGroupsXML(),
                                        BuildPhotosXml()
                                        );

            // The first result set from ListItemSave is skipped unread and the second is mapped to
            // PhotoItem. That second set replaces Photos, so after a save the item holds the
            // photos the provider returned, not the ones the caller sent.
            dr.NextResult();

            // in case slideshow created
            Photos = cCBO.FillList<sellaRel.nMedia.PhotoItem>(dr);

            return 0;
            
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            //  logging
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "List.UpdateObject", clEnum.cEnum.ActionType.WRITE);

            IDbDataProviderForList db = (IDbDataProviderForList)DbProviderFactory.GetDbProvider(school_id.Value);

            IDataReader dr = db.ListItemSave(loggedInUserId,
                                        this,
                                        BuildGroupsXML(),
                                        BuildPhotosXml()
                                        );

            // Same handling as CreateObject: the second result set replaces Photos.
            dr.NextResult();

            Photos = cCBO.FillList<sellaRel.nMedia.PhotoItem>(dr);

            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // Id must be positive. An item with Id 0 throws cBLException with ID_MISSING before
            // any logging or provider call.
            if (!(Id > 0))
                throw new nBlExceptions.cBLException("List ID is required for delete: " + this.GetType().Name, nBlExceptions.ExceptionCode.ID_MISSING);

            //  logging
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "List.DeleteObject", clEnum.cEnum.ActionType.WRITE);

            IDbDataProviderForList db = (IDbDataProviderForList)DbProviderFactory.GetDbProvider(school_id.Value);

            //  files are handled by the caller
            db.ListItemDelete(loggedInUserId, Id, CategoryId, DeleteOption);

            return 0;
        }


        protected string BuildGroupsXML()
        {
            // Caches ListGroupId results by context label for this call only, so three groups
            // sharing one label cause a single provider lookup instead of three.
            Dictionary<int, int> GroupTextLinks = new Dictionary<int, int>();

            StringBuilder tmp = new StringBuilder("");
            CultureInfo en_us = new CultureInfo("en-us");

            XmlWriter xmlW = null;

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;


            xmlW = XmlWriter.Create(tmp, settings);
            // On any failure the partial text is cleared and the exception rethrown, so no
            // half-built XML is returned. A null Groups list fails here the same way.
            try
            {
                xmlW.WriteStartDocument();
                xmlW.WriteStartElement("Groups");

                foreach (ContentGroup grp in Groups)
                {
                    xmlW.WriteStartElement("Data");
                    // A label of 0 keeps the group's own GroupId; any other label replaces it with
                    // the id looked up for that label.
                    if (grp.ContextLabelId == 0)
                    {
                        // this is from older group tool, really don't expect any more now that 
                        // stored procedure constructs context param
                        xmlW.WriteAttributeString("GroupID", grp.GroupId.ToString());
                    }
                    else
                    {
                        if (!GroupTextLinks.ContainsKey(grp.ContextLabelId))
                        {
                            GroupTextLinks.Add(grp.ContextLabelId, ListGroupId(school_id.Value, grp.ContextLabelId));
                        }

                        xmlW.WriteAttributeString("GroupID", GroupTextLinks[grp.ContextLabelId].ToString());
                    }

                    xmlW.WriteAttributeString("ContextLabelID", grp.ContextLabelId.ToString());
                    xmlW.WriteAttributeString("ContextValue", grp.ContextValue.ToString());

                    // Both flags are written as "1" or "0" rather than as boolean text.
                    if (grp.Selected)
                    {
                        xmlW.WriteAttributeString("Selected", "1");
                    }
                    else
                    {
                        xmlW.WriteAttributeString("Selected", "0");
                    }

                    if (grp.PrimaryInd)
                    {
                        xmlW.WriteAttributeString("PrimaryInd", "1");
                    }
                    else
                    {
                        xmlW.WriteAttributeString("PrimaryInd", "0");
                    }

                    // DateTime.MinValue marks an unset date, and its attribute is omitted. Other
                    // dates use the en-US short date form (month/day/year), so the output does not
                    // depend on the server culture.
                    if (grp.PublishDate != System.DateTime.MinValue)
                    {
                        xmlW.WriteAttributeString("Date1", grp.PublishDate.ToString("d", en_us));
                    }
                    if (grp.ExpireDate != System.DateTime.MinValue)
                    {
                        xmlW.WriteAttributeString("Date2", grp.ExpireDate.ToString("d", en_us));
                    }


                    xmlW.WriteAttributeString("Sort", grp.Sort.ToString());


                    xmlW.WriteEndElement();
                }


                xmlW.WriteEndElement();
                xmlW.WriteEndDocument();
                xmlW.Close();
            }
            catch (Exception)
            {
                tmp.Remove(0, tmp.Length);
                throw;
            }

            return tmp.ToString();
        }

        private string BuildPhotosXml()
        {
            StringBuilder xml = new StringBuilder("");

            // With null or empty Photos the result is an empty string, not an empty Photos
            // element.
            if (Photos != null && Photos.Count > 0) 
            {

                XmlWriter xmlW = null;

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;


                xmlW = XmlWriter.Create(xml, settings);
                xmlW.WriteStartDocument();
                xmlW.WriteStartElement("Photos");
                foreach (sellaRel.nMedia.PhotoItem item in Photos)
                {

                    xmlW.WriteStartElement("Photo");

                    xmlW.WriteAttributeString("pk", item.pk.ToString());
                    xmlW.WriteAttributeString("sort", item.sort.ToString());
                    // "ft" is always "1", and the s_, z_ and t_ changed flags are always "0" for
                    // every photo.
                    xmlW.WriteAttributeString("ft", "1");

                    xmlW.WriteAttributeString("id", item.photo_id.ToString());
                    xmlW.WriteAttributeString("title", item.title);
                    xmlW.WriteAttributeString("tags", item.title);

                    xmlW.WriteAttributeString("s_filename", item.large_filename);
                    xmlW.WriteAttributeString("ext", item.large_extension);

                    xmlW.WriteAttributeString("s_changed", "0");

                    xmlW.WriteAttributeString("s_width", item.large_width.ToString());
                    xmlW.WriteAttributeString("s_height", item.large_height.ToString());

                    // zoom_filename and thumb_filename must be non-null because Length is read
                    // directly. An empty name omits that whole z_ or t_ attribute group, and both
                    // groups reuse large_extension.
                    if (item.zoom_filename.Length > 0)
                    {
                        xmlW.WriteAttributeString("z_filename", item.zoom_filename);
                        xmlW.WriteAttributeString("z_width", item.zoom_width.ToString());
                        xmlW.WriteAttributeString("z_height", item.zoom_height.ToString());
                        xmlW.WriteAttributeString("z_ext", item.large_extension);
                        xmlW.WriteAttributeString("z_changed", "0");
                    }

                    if (item.thumb_filename.Length > 0)
                    {
                        xmlW.WriteAttributeString("t_filename", item.thumb_filename);
                        xmlW.WriteAttributeString("t_width", item.thumb_width.ToString());
                        xmlW.WriteAttributeString("t_height", item.thumb_height.ToString());
                        xmlW.WriteAttributeString("t_ext", item.large_extension);
                        xmlW.WriteAttributeString("t_changed", "0");
                    }

                    // delete carries DeleteInd as "1" or "0", while delete_apl is always "1".
                    if (item.DeleteInd)
                    {
                        xmlW.WriteAttributeString("delete", "1");
                    }
                    else
                    {
                        xmlW.WriteAttributeString("delete", "0");
                    }
                    xmlW.WriteAttributeString("delete_apl", "1");

                    // The caption is written as CDATA text directly inside Photo, and the
                    // description as a child element. Both follow all the attributes, because
                    // XmlWriter throws InvalidOperationException if an attribute is written after
                    // element content has started.
                    if (!string.IsNullOrEmpty(item.caption))
                    {
                        xmlW.WriteCData(item.caption);
                    }

                    if (!string.IsNullOrEmpty(item.long_description))
                    {
                        xmlW.WriteStartElement("description");
                        xmlW.WriteCData(item.long_description);
                        xmlW.WriteEndElement();
                    }

                    xmlW.WriteEndElement();


                }
                xmlW.WriteEndElement();
                xmlW.WriteEndDocument();
                xmlW.Close();

            }


            return xml.ToString();

        }


    }
}
