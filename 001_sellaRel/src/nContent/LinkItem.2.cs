/*
 * Represents one link item: its URL, descriptions, main and hover images, group memberships,
 * subcategory placement and publish/expire dates. It reads lists from the per-school data provider
 * that DbProviderFactory returns, either with cCBO.FillList or by filtering a DataSet in memory,
 * and then stamps school_id on each item so the image URL properties can build paths. Create and
 * update first run ProcessImage, which fills the photo lists and file XML. Next, LinkItemSave gets
 * that XML plus the groups XML. Finally ManageImageFile pairs the returned rows with those same
 * lists by position. Every save and delete needs school_id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using System.Web;
using System.Data;
using System.Configuration;
using sellaRel.nMedia;
using sellaRel.nNotification;
using sellaRel.nSchoolInfo;
using quateBex;
using sellaRel.nSchool;
using System.Globalization;
using sellaRel.nBlExceptions;
using clFileUtils.nLocal;
using sellaRel.nTools;
using sellaRel.nFile;
using quateBex.nDALDbProvider;
using sellaRel.nUtilities;
using quateBex.nBusObjInterfaces.nSchool;
using sellaRel.nUserMgmt;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nBusObjInterfaces.nMedia;
using sellaRel.nCalendar;
using System.Xml.Linq;
using quateBex.nDalInterfaces;
using sellaRel.nMenu;

namespace sellaRel.nContent
{
    /// <summary>
    /// Link content object whose DALColumn attributes tag properties with column names. Instances
    /// come from cCBO.FillList in the list methods or are filled column by column in LinkManageGet.
    /// The CRUD overrides throw cBLException with SchoolInvalid when school_id has no value.
    /// </summary>
    public class LinkItem : BaseObj, ILink
    {
        #region Fields
        /// <summary>
        /// Raw URL as stored; UrlDisplay derives the browser-ready form from it.
        /// </summary>
        private string _url;
        private string _shortDescription;
        private string _description;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _expire_date_display;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _publish_date_display;
        private List<ContentGroup> _groups;
        /// <summary>
        /// Subcategory entries for LinkSubCategoryInfoSave; each entry carries its own links in
        /// ItemData.
        /// </summary>
        private List<LinkItem> _subCatInfo;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private int _itemID;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _UrlDisplay;

        private bool newBrowser;
        private int linkImageId;
        private string linkImage;
        private int largeHeight;
        private int largeWidth;
        /// <summary>
        /// A value of 1 makes ProcessImage resize the uploaded main image; any other value skips
        /// resizing.
        /// </summary>
        private int processImageInd;
        private string hoverFileName;
        private int hoverHeight;
        private int hoverWidth;
        /// <summary>
        /// A value of 1 makes ProcessImage resize the hover image with the same limits as the main
        /// image.
        /// </summary>
        private int processHoverImageInd;
        private string subCategory;
        private int subCategoryId;
        private int subCategorySort;
        /// <summary>
        /// Set by LinkItemsViewPC to the same value on every item of one result list.
        /// </summary>
        private bool hasMore;
        private int linkId;
        /// <summary>
        /// Passed to LinkItemDelete and, when positive, to ContentSubCategoryInfoSave; zero or less
        /// is sent as null there.
        /// </summary>
        private int contextValue;
        private int contextLabelId;
        private int sortOrder;
        /// <summary>
        /// A value of 1 marks the main photo for deletion in ProcessImage and makes DeleteObject
        /// remove the image files returned by the delete call.
        /// </summary>
        private int deleteOption;
        private int groupId;
        private string groupName;
        private DateTime? publishDate;
        private DateTime? expireDate;
        /// <summary>
        /// Computed only in LinkManageGet, against the school-adjusted current time; other loaders
        /// leave it false.
        /// </summary>
        private bool expired;
        private int libraryResourceId;
        /// <summary>
        /// Optional site prefix placed in front of the /ftpimages path in LinkImageUrl and
        /// HoverImageUrl; when empty, those URLs stay root-relative.
        /// </summary>
        private string schoolUrl;
        /// <summary>
        /// When non-empty, LinkImageUrl returns it unchanged and ignores LinkImage.
        /// </summary>
        private string sampleLinkImageUrl;
        /// <summary>
        /// Links that belong to one subcategory entry, written as Item elements by
        /// GetSubCatSaveXmlInfo.
        /// </summary>
        private List<LinkItem> itemData;
        private string groupLongDescription;
        private int linkToSiteId;
        private int linkToPageTaskId;
        private int linkItemType;
        
        #endregion

        #region Properties
        public string Url
        {
            get { return this._url; }
            set { this._url = value; }
        }
        [DALColumn("short_description")]
        public string ShortDescription
        {
            get { return this._shortDescription; }
            set { this._shortDescription = value; }
        }
        [DALColumn("description")]
        public string Description
        {
            get { return this._description; }
            set { this._description = value; }
        }

        
        public string UrlDisplay
        {
            get
            {
                if (Url != null)
                {
                    // The "://" test is case-sensitive on the raw Url, but the mailto and /page
                    // tests lower-case it first.
                    if (Url.Contains("://") || (Url.ToLower().StartsWith("mailto:")) || (Url.ToLower().StartsWith("/page")))
                    {
                        _UrlDisplay = Url;
                        return _UrlDisplay;
                    }
                    else
                    {
                        _UrlDisplay = "http://" + Url;
                        return _UrlDisplay;
                    }
                   
                }
                else {
                    return string.Empty;
                }
            }
            set { _UrlDisplay = value; }
        }
        [DALColumn("new_browser")]
        public bool NewBrowser
        {
            get { return this.newBrowser; }
            set { this.newBrowser = value; }
        }
        [DALColumn("links_image_id")]
        public int LinkImageId
        {
            get { return this.linkImageId; }
            set { this.linkImageId = value; }
        }
        /// <summary>
        /// Tagged with two column names, link_image and large_filename; LinkManageGet fills it from
        /// large_filename.
        /// </summary>
        [DALColumn("link_image")]
        [DALColumn("large_filename")]
        public string LinkImage
        {
            get { return this.linkImage; }
            set { this.linkImage = value; }
        }
        [DALColumn("large_height")]
        public int LargeHeight
        {
            get { return this.largeHeight; }
            set { this.largeHeight = value; }
        }
        [DALColumn("large_width")]
        public int LargeWidth
        {
            get { return this.largeWidth; }
            set { this.largeWidth = value; }
        }
        public int ProcessImageInd
        {
            get { return this.processImageInd; }
            set { this.processImageInd = value; }
        }
        [DALColumn("hover_filename")]
        public string HoverFileName
        {
            get { return this.hoverFileName; }
            set { this.hoverFileName = value; }
        }
        [DALColumn("hover_height")]
        public int HoverHeight
        {
            get { return this.hoverHeight; }
            set { this.hoverHeight = value; }
        }
        [DALColumn("hover_width")]
        public int HoverWidth
        {
            get { return this.hoverWidth; }
            set { this.hoverWidth = value; }
        }
        public int ProcessHoverImageInd
        {
            get { return this.processHoverImageInd; }
            set { this.processHoverImageInd = value; }
        }
        [DALColumn("subcategory")]
        public string SubCategory
        {
            get { return this.subCategory; }
            set { this.subCategory = value; }
        }
        [DALColumn("subcategory_id")]
        public int SubCategoryID
        {
            get { return this.subCategoryId; }
            set { this.subCategoryId = value; }
        }
        [DALColumn("subcategory_sort")]
        public int SubCategorySort
        {
            get { return this.subCategorySort; }
            set { this.subCategorySort = value; }
        }

        public bool HasMore
        {
            get { return this.hasMore; }
            set { this.hasMore = value; }
        }
        [DALColumn("id")]
        public int LinkID
        {
            get { return this.linkId; }
            set { this.linkId = value; }
        }
        /// <summary>
        /// Always returns LinkID; assigning ItemID only stores _itemID and leaves both LinkID and
        /// the returned value unchanged.
        /// </summary>
        public int ItemID
        {
            get { return LinkID; }
            set { _itemID = value; }
        }
        public int ContextValue
        {
            get { return this.contextValue; }
            set { this.contextValue = value; }
        }
        public int ContextLabelID
        {
            get { return this.contextLabelId; }
            set { this.contextLabelId = value; }
        }
        [DALColumn("sort_order")]
        public int SortOrder
        {
            get { return this.sortOrder; }
            set { this.sortOrder = value; }
        }
        public int DeleteOption
        {
            get { return this.deleteOption; }
            set { this.deleteOption = value; }
        }
        [DALColumn("links_group_id")]
        public int GroupId
        {
            get { return this.groupId; }
            set { this.groupId = value; }
        }
        [DALColumn("groupname")]
        public string GroupName
        {
            get { return this.groupName; }
            set { this.groupName = value; }
        }
        [DALColumn("publish_date")]
        public DateTime? PublishDate
        {
            get { return this.publishDate; }
            set { this.publishDate = value; }
        }
        [DALColumn("expire_date")]
        public DateTime? ExpireDate
        {
            get { return this.expireDate; }
            set { this.expireDate = value; }
        }
        public bool Expired
        {
            get { return this.expired; }
            set { this.expired = value; }
        }
        [DALColumn("library_resource_id")]
        public int LibraryResourceId
        {
            get { return this.libraryResourceId; }
            set { this.libraryResourceId = value; }
        }
        /// <summary>
        /// Uses the current thread culture's short date format. An empty string means no date:
        /// either null or DateTime.MinValue.
        /// </summary>
        public string PublishDateDisplay
        {
            get
            {
                // MinValue is treated like null because an unset date can arrive as the default
                // DateTime instead of null.
                if (PublishDate.HasValue && PublishDate.Value != DateTime.MinValue)
                {
                    //2076 trying to use short string to avoid ui issues
                    return this._publish_date_display = this.PublishDate.Value.ToShortDateString();
                }
                else
                {
                    return "";
                }
            }
            set { this._publish_date_display = value; }
        }
        /// <summary>
        /// Mirrors PublishDateDisplay for ExpireDate, with the same MinValue rule.
        /// </summary>
        public string ExpireDateDisplay
        {
            get
            {
                if (ExpireDate.HasValue && ExpireDate.Value != DateTime.MinValue)
                {
                    //2076 trying to use short string to avoid ui issues
                    return this._expire_date_display = this.ExpireDate.Value.ToShortDateString();
                }
                else
                {
                    return "";
                }
            }
            set { this._expire_date_display = value; }
        }
        public string SchoolUrl
        {
            get { return this.schoolUrl; }
            set { this.schoolUrl = value; }
        }
        public string SampleLinkImageUrl
        {
            get { return this.sampleLinkImageUrl; }
            set { this.sampleLinkImageUrl = value; }
        }

        public string LinkImageUrl
        {
            get
            {
                //if the linkitem is from non-school pages, SampleLinkImageUrl will be used
                if (!String.IsNullOrEmpty(this.SampleLinkImageUrl))
                {
                    return SampleLinkImageUrl;
                }
                else
                {
                    if (!String.IsNullOrEmpty(this.LinkImage))
                    {
                        string ftpImagesPath = "/ftpimages/" + this.school_id.ToString() + "/link/" + this.LinkImage;
                        if (String.IsNullOrEmpty(this.schoolUrl))
                        {
                            return ftpImagesPath;
                        }
                        else
                        {
                            return this.schoolUrl + ftpImagesPath;
                        }
                    }
                    else
                        return "";
                }
            }
            // The setter accepts and discards values, so the property is read-only in effect.
            set { }
        }
        /// <summary>
        /// Builds the hover image path the same way LinkImageUrl does, but has no sample override;
        /// an empty HoverFileName gives an empty string.
        /// </summary>
        public string HoverImageUrl
        {
            get
            {
                if (!String.IsNullOrEmpty(this.HoverFileName))
                {
                    string ftpImagesPath = "/ftpimages/" + this.school_id.ToString() + "/link/" + this.HoverFileName;
                    if (String.IsNullOrEmpty(this.schoolUrl))
                    {
                        return ftpImagesPath;
                    }
                    else
                    {
                        return this.schoolUrl + ftpImagesPath;
                    }
                }
                else
                    return "";
            }
            set { }
        }

        /// <summary>
        /// Must be non-null before a save, because BuildGroupsXML enumerates it without a null
        /// check.
        /// </summary>
        public List<ContentGroup> Groups 
        {
            get { return this._groups; }
            set { this._groups = value; }
        }

        /// <summary>
        /// Read by GetSubCatSaveXmlInfo; it must be non-null before LinkSubCategoryInfoSave runs.
        /// </summary>
        public List<LinkItem> SubCatInfo 
        {
            get { return this._subCatInfo; }
            set { this._subCatInfo = value; }
        }
        public List<LinkItem> ItemData
        {
            get { return this.itemData; }
            set { this.itemData = value; }
        }
        [DALColumn("group_long_description")]
        public string GroupLongDescription
        {
            get { return this.groupLongDescription; }
            set { this.groupLongDescription = value; }
        }
        [DALColumn("link_to_site_id")]
        public int LinkToSiteId
        {
            get { return this.linkToSiteId; }
            set { this.linkToSiteId = value; }
        }
        [DALColumn("link_to_page_task_id")]
        public int LinkToPageTaskId
        {
            get { return this.linkToPageTaskId; }
            set { this.linkToPageTaskId = value; }
        }
        [DALColumn("link_item_type")]
        public int LinkItemType
        {
            get { return this.linkItemType; }
            set { this.linkItemType = value; }
        }
      
        #endregion

        #region Static Methods

        /// <summary>
        /// Logs a View action, converts the category names to XML for the calendar provider, and
        /// returns the links that fall in the date range for that user.
        /// </summary>
        public static List<LinkItem> LinkItemPageContentList(int schoolId, int loggedInUserId, List<string> categoryList, 
            DateTime startDate, DateTime endDate)
        {
            //013109 - log action
            cLogger.LogBLAction(schoolId, loggedInUserId, "LinkItemPageContentList", clEnum.cEnum.ActionType.View);

            // The school's provider is cast to the calendar interface, so a provider that lacks it
            // fails here with InvalidCastException.
            IDbDataProviderForCalendar DbProvider = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader reader = DbProvider.LinkItemPageContentList(loggedInUserId, StringUtility.ConvertCategoryListToFfpXml(categoryList), startDate, endDate);
            List<LinkItem> items = cCBO.FillList<LinkItem>(reader);
            foreach (LinkItem i in items)
            {
                // The provider rows are not relied on for school_id, which LinkImageUrl and
                // HoverImageUrl need to build image paths.
                i.school_id = schoolId;
            }
            return items;
        }

        public static List<LinkItem> LinkItemsViewPC(int schoolId, int userId, clEnum.cEnum.AssociationEnum association, int pk,
            bool onlyShowPublic, int itemCount, bool bySubCategory)
        {
            // Convenience overload that always passes server level 2.
            return LinkItemsViewPC(schoolId, userId,  association,  pk,
             onlyShowPublic, itemCount, bySubCategory, 2);
        }

        //015218 add serverLevel
        public static List<LinkItem> LinkItemsViewPC(int schoolId, int userId, clEnum.cEnum.AssociationEnum association, int pk,
            bool onlyShowPublic, int itemCount, bool bySubCategory, int severLevel)
        {
            // Asks the link provider for up to itemCount links tied to the association key pk,
            // optionally limited to public links and grouped by subcategory.
            IDbDataProviderForLink DbProvider = (IDbDataProviderForLink)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader reader = DbProvider.LinkItemsViewPC(userId,  association,  pk,
             onlyShowPublic, itemCount, bySubCategory, severLevel);

            // The list is returned untrimmed, so it can hold more than itemCount entries.
            List<LinkItem> items = cCBO.FillList<LinkItem>(reader);
            foreach (LinkItem i in items)
            {
                i.school_id = schoolId;
                // Every item gets the same flag. For example, itemCount 5 with 6 rows returned
                // sets HasMore true on all 6 items; 5 or fewer rows set it false.
                i.HasMore = (items.Count > itemCount);
            }
            return items;
        }     
        #endregion

        #region CRUD Methods
        /// <summary>
        /// Creates the link and its image records in one provider call. First, ProcessImage
        /// prepares the file XML and photo lists. Then LinkItemSave persists the item, the image
        /// XML and the group XML. Finally, the returned DataSet decides which files are moved or
        /// deleted. It always returns 0, not the new id.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            if (school_id.HasValue)
            {
                // A link that points to a library resource always opens in the same window,
                // whatever the caller set.
                if (this.LibraryResourceId > 0)
                {
                    this.NewBrowser = false;
                }
                // Replaced through ref by ProcessImage when images are present; otherwise they
                // stay empty and ManageImageFile does nothing with them.
                List<PhotoItem> photos = new List<PhotoItem>();//to be processed
                List<PhotoItem> hoverPhotos = new List<PhotoItem>();//to be processed

                // Stays empty when neither image name is set, so LinkItemSave then gets no image
                // XML.
                string resultFileXml = "";

                if (this.LinkImage != null || this.HoverFileName != null)
                {
                    ProcessImage(loggedInUserId, ref resultFileXml, ref photos, ref hoverPhotos);
                }

                // BuildGroupsXML runs as an argument, so Groups must be set and label lookups
                // happen before the save.
                DataSet photosDataSet = ((IDbDataProviderForLink)DbProviderFactory.GetDbProvider(school_id.Value))
                    .LinkItemSave(loggedInUserId, this, resultFileXml, BuildGroupsXML());

                //photoDataSet is the new copy of existing photos
                if ((this.LinkImage != null || this.HoverFileName != null) && photosDataSet.Tables.Count > 1)
                {
                    ManageImageFile(loggedInUserId, photos, hoverPhotos, photosDataSet);
                }
                return 0;
            }
            else
            {
                throw new cBLException("CreateObject cannot be called on an object without a school id.",
                    ExceptionCode.SchoolInvalid);
            }           
        }

        /// <summary>
        /// Follows exactly the same sequence as CreateObject, including the same LinkItemSave call
        /// with the whole item. The two differ only in the exception text.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            if (school_id.HasValue)
            {
                if (this.LibraryResourceId > 0)
                {
                    // Same library-resource rule as CreateObject: such links never open a new
                    // browser window.
                    this.NewBrowser = false;
                }
                List<PhotoItem> photos = new List<PhotoItem>();//to be processed
                List<PhotoItem> hoverPhotos = new List<PhotoItem>();//to be processed

                string resultFileXml = "";

                if (this.LinkImage != null || this.HoverFileName != null)
                {
                    ProcessImage(loggedInUserId, ref resultFileXml, ref photos, ref hoverPhotos);
                }

                DataSet photosDataSet = ((IDbDataProviderForLink)DbProviderFactory.GetDbProvider(school_id.Value))
                    .LinkItemSave(loggedInUserId, this, resultFileXml, BuildGroupsXML());
                
                //photoDataSet is the new copy of existing photos
                if ((this.LinkImage != null || this.HoverFileName != null) && photosDataSet.Tables.Count > 1)
                {
                    // Moves resized images into place or deletes them, according to the rows
                    // returned by the save.
                    ManageImageFile(loggedInUserId, photos, hoverPhotos, photosDataSet);
                }
                return 0;
            }
            else
            {
                throw new cBLException("UpdateObject cannot be called on an object without a school id.",
                    ExceptionCode.SchoolInvalid);
            }        
        }
        //025935 - get id when delete to get user defined fields
        protected override int DeleteObject(int loggedInUserId)
        {
            // LinkID is captured before the provider call and returned, so callers get the id of
            // the deleted link.
            int id = this.LinkID;
            if (school_id.HasValue)
            {
                IDataReader reader = ((IDbDataProviderForLink)DbProviderFactory.GetDbProvider(school_id.Value))
                            .LinkItemDelete(loggedInUserId, this.SubCategoryID, id, false, DeleteOption, ContextValue);

                // Only with DeleteOption 1 are the reader's rows used as a list of image files to
                // remove; otherwise the reader is just closed.
                if (this.DeleteOption == 1)
                {
                    // RemoveLinkPhotoFiles closes the reader itself after reading every row.
                    RemoveLinkPhotoFiles(reader, loggedInUserId);
                }
                else
                {
                    reader.Close();
                }
                return id;
            }
            else
            {
                throw new cBLException("DeleteObject cannot be called on an object without a school id.",
                    ExceptionCode.SchoolInvalid);
            }

        }
        #endregion

        #region Instance Methods
        //025935 - get link_group_id
        public static int LinkGroupIDGet(int schoolId, int contextLabelID)
        {
            // Resolves the link group id for a context label through the text provider, passing
            // the literal type code "L".
            return ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).TextGroupIDGet(contextLabelID, "L");
        }
        //015218 add serverLevel
        public static List<LinkItem> LinkManageGet(int schoolId, int userId, int accessLevel, 
            int groupId, int contextLabelId, int contextValue, bool active, bool future, bool expired)
        {
            // Convenience overload that always passes server level 2.
            return LinkManageGet(schoolId, userId, accessLevel, 
             groupId,  contextLabelId,  contextValue,  active,  future,  expired, 2);
        }

        //015218 add serverLevel
        public static List<LinkItem> LinkManageGet(int schoolId, int userId, int accessLevel, 
            int groupId, int contextLabelId, int contextValue, bool active, bool future, bool expired, int serverLevel)
        {
            // Loads every link for the group from the provider, with true passed in place of the
            // three status flags. It then keeps only the statuses requested, using a DataView row
            // filter evaluated against the school's local time.
            List<LinkItem> items = new List<LinkItem>();
            DataSet linkSet = new DataSet();

            if (contextLabelId > 0) // "multiple sites go by labeld"
            {
                // When a context label is given, its group id replaces the groupId argument.
                groupId = LinkGroupIDGet(schoolId, contextLabelId);
            }
            linkSet = ((IDbDataProviderForLink)DbProviderFactory.GetDbProvider(schoolId))
                .LinkManageGet(userId, accessLevel, groupId, contextLabelId, contextValue, true, serverLevel);

            // Assumes the provider returns at least one table; with zero rows an empty list is
            // returned.
            if (linkSet.Tables[0].Rows.Count > 0)
            {
                DataView linksView = new DataView(linkSet.Tables[0]);
                // The base filter keeps only rows that have an id; status clauses are appended
                // with And.
                StringBuilder filterBuilder = new StringBuilder("id is not null");
                SchoolParams sp = SchoolParams.SchoolParamsGet(schoolId, userId);

                DateTime adjustedTime = DateTime.Now;
                // Shifts server time to school time. For example, a server time of 10:00 with
                // HoursFromServer -3 gives 07:00, and that is the time every status comparison
                // uses.
                adjustedTime = adjustedTime.AddHours(sp.HoursFromServer);

                // When all three flags are true, no status clause is added and every row with an
                // id is kept.
                if (!active || !future || !expired)
                {
                    // A fixed en-US culture keeps the #date# literals in one format regardless of
                    // the server's culture.
                    CultureInfo ci = new CultureInfo("en-US");
                    filterBuilder.Append(" And ");
                    if (active && future)
                    {
                        filterBuilder.Append("((" + GetActiveCompare(adjustedTime, ci) + ") or (" + GetFutureCompare(adjustedTime, ci) + "))");
                    }
                    else if (active && expired)
                    {
                        // For example, active and expired without future gives "id is not null And
                        // ((active clause) or (expired clause))".
                        filterBuilder.Append("((" + GetActiveCompare(adjustedTime, ci) + ") or (" + GetExpiredCompare(adjustedTime, ci) + "))");
                    }
                    else if (future && expired)
                    {
                        filterBuilder.Append("((" + GetFutureCompare(adjustedTime, ci) + ") or (" + GetExpiredCompare(adjustedTime, ci) + "))");
                    }
                    else
                    {
                        if (active)
                        {
                            filterBuilder.Append(GetActiveCompare(adjustedTime, ci));
                        }
                        else if (future)
                        {
                            filterBuilder.Append(GetFutureCompare(adjustedTime, ci));
                        }
                        else if (expired)
                        {
                            filterBuilder.Append(GetExpiredCompare(adjustedTime, ci));
                        }
                        else
                        {
                            // Combined with the base "id is not null", this matches no row, so
                            // asking for no status returns an empty list.
                            filterBuilder.Append("id is null");
                        }
                    }
                }
                linksView.RowFilter = filterBuilder.ToString();
                if (linksView.Count > 0)
                {
                    LinkItem data = null;
                    foreach (DataRowView linkRow in linksView)
                    {
                        data = new LinkItem();
                        // The item is added before its fields are filled; since it is a reference,
                        // the list entry sees every later assignment.
                        items.Add(data);
                        data.school_id = schoolId;
                        data.Url = cNull.CheckNull(linkRow["url"]);
                        data.Description = cNull.CheckNull(linkRow["description"]);
                        data.ShortDescription = cNull.CheckNull(linkRow["short_description"]);
                        data.LinkID = cNull.CheckNullInteger(linkRow["id"]);
                        data.GroupId = cNull.CheckNullInteger(linkRow["links_group_id"]);
                        data.LibraryResourceId = cNull.CheckNullInteger(linkRow["library_resource_id"]);
                        data.LinkImageId = cNull.CheckNullInteger(linkRow["links_image_id"]);
                        data.LinkImage = cNull.CheckNull(linkRow["large_filename"]);
                        data.LargeWidth = cNull.CheckNullInteger(linkRow["large_width"]);
                        data.LargeHeight = cNull.CheckNullInteger(linkRow["large_height"]);
                        data.NewBrowser = cNull.CheckNullBoolean(linkRow["new_browser"]);
                        data.SortOrder = cNull.CheckNullInteger(linkRow["sort_order"]);
                        data.SubCategoryID = cNull.CheckNullInteger(linkRow["subcategory_id"]);
                        data.SubCategory = cNull.CheckNull(linkRow["subcategory"]);
                        data.SubCategorySort = cNull.CheckNullInteger(linkRow["subcategory_sort"]);
                        data.HoverFileName = cNull.CheckNull(linkRow["hover_filename"]);
                        data.HoverWidth = cNull.CheckNullInteger(linkRow["hover_width"]);
                        data.HoverHeight = cNull.CheckNullInteger(linkRow["hover_height"]);
                        data.LinkToSiteId = cNull.CheckNullInteger(linkRow["link_to_site_id"]);
                        data.LinkToPageTaskId = cNull.CheckNullInteger(linkRow["link_to_page_task_id"]);
                        data.LinkItemType = cNull.CheckNullInteger(linkRow["link_item_type"]);
                        // A DBNull publish date leaves PublishDate null instead of MinValue.
                        if (!Convert.IsDBNull(linkRow["publish_date"]))
                        {
                            data.PublishDate = (DateTime)linkRow["publish_date"];
                        }
                        if (!Convert.IsDBNull(linkRow["expire_date"]))
                        {
                            data.ExpireDate = (DateTime)linkRow["expire_date"];
                            // Expired uses the same adjusted time as the filter; a link with no
                            // expire date keeps Expired false.
                            data.Expired = data.ExpireDate < adjustedTime;
                        }
                    }
                }
            }           
            return items;
        }
        /// <summary>
        /// Saves the subcategory layout of this link group, with each subcategory's item order,
        /// through the download provider. school_id.Value is read before anything else, so a
        /// missing school_id throws InvalidOperationException before logging or saving.
        /// </summary>
        public void LinkSubCategoryInfoSave(int loggedInUserId)
        {
            //journaling: 013109 - begin
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "LinkSubCategoryInfoSave", clEnum.cEnum.ActionType.Add);
            //journaling: 013109 - end


            string subCategoryXml = this.GetSubCatSaveXmlInfo(this);

            // Fixed content-type code passed to the shared subcategory save; AddExisting passes
            // the same literal 2.
            int tIn = 2;
            int? contextValue = null;
            int? contextLabelID = null;


            // Zero or negative context values are sent as null, not as 0.
            if (this.ContextLabelID > 0)
            {
                contextLabelID = this.ContextLabelID;
            }

            if (this.ContextValue > 0)
            {
                contextValue = this.ContextValue;
            }

                ((IDbDataProviderForDownload)DbProviderFactory.GetDbProvider(school_id.Value)).ContentSubCategoryInfoSave(loggedInUserId, this.GroupId,
                    tIn,
                    subCategoryXml,
                    null,
                    contextLabelID, contextValue);
        }
        /// <summary>
        /// Attaches this link to the groups marked Selected, optionally as a copy. When school_id
        /// has no value, it returns without doing anything.
        /// </summary>
        public void AddExisting(int loggedInUserId, bool createCopy)
        {
            string addNewElementXml;

            if (school_id.HasValue)
            {
                 // An empty string here means no groups or a failure while building; it is still
                 // passed to the provider.
                 addNewElementXml = BuildAddExistingXml(createCopy);
                ((IDbDataProviderForDownload)DbProviderFactory.GetDbProvider(school_id.Value)).AddExistingDownloadItem(2, addNewElementXml, loggedInUserId);
            }
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// ISNULL replaces a missing expire or publish date with the current time, so a row with
        /// neither date counts as active. For example, at 3/1 10:00 a row published 2/1 with no
        /// expire date passes both parts of the clause.
        /// </summary>
        private static string GetActiveCompare(DateTime adjustedTime, CultureInfo ci)
        {
            return "ISNULL(expire_date,#" + adjustedTime.ToString(ci) + "#) >= #" + adjustedTime.ToString(ci) + "# " +
                "and ISNULL(publish_date,#" + adjustedTime.ToString(ci) + "#) <= #" + adjustedTime.ToString(ci) + "#";
        }

        /// <summary>
        /// Strictly after now, so a link publishing exactly at the adjusted time counts as active,
        /// not future.
        /// </summary>
        private static string GetFutureCompare(DateTime adjustedTime, CultureInfo ci)
        {
            return "publish_date > #" + adjustedTime.ToString(ci) + "#";
        }

        /// <summary>
        /// Strictly before now, matching the Expired flag computed in LinkManageGet.
        /// </summary>
        private static string GetExpiredCompare(DateTime adjustedTime, CultureInfo ci)
        {
            return "expire_date < #" + adjustedTime.ToString(ci) + "#";
        }

        /// <summary>
        /// Writes a Groups element with one Data element per ContentGroup: GroupID, ContextLabelID,
        /// ContextValue, Selected and PrimaryInd as 1/0, optional Date1/Date2, and Sort. The result
        /// is passed to LinkItemSave.
        /// </summary>
        protected string BuildGroupsXML()
        {
            //cache GroupId's for ContextLabelId's
            Dictionary<int, int> GroupIdCache = new Dictionary<int, int>();
            StringBuilder outputBuilder = new StringBuilder("");
            CultureInfo ci = new CultureInfo("en-us");

            // Each XML builder in this class writes into a StringBuilder with the declaration
            // omitted, so the output starts directly at the root element.
            System.Xml.XmlWriter writer = null;
            System.Xml.XmlWriterSettings settings = new XmlWriterSettings();

            //create the settings for the writer
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            //create the writer
            writer = XmlWriter.Create(outputBuilder, settings);
            // On any failure the partial output is cleared and the exception rethrown, so a
            // half-written document never reaches the caller.
            try
            {
                //Build the new Xml document
                writer.WriteStartDocument();

                writer.WriteStartElement("Groups");

                // Throws NullReferenceException when Groups is null; the catch below clears the
                // output and rethrows it.
                foreach (ContentGroup cg in Groups)
                {
                    //add the Data
                    writer.WriteStartElement("Data");

                    //"multiple sites go by labeld"
                    if (cg.ContextLabelId == 0)
                    {
                        // With no context label, the group's own GroupId is written as is.
                        writer.WriteAttributeString("GroupID", cg.GroupId.ToString());
                    }
                    else
                    {
                        // The cache lives only for this call, so groups that share a label make
                        // one provider lookup instead of one each.
                        if (!GroupIdCache.ContainsKey(cg.ContextLabelId))
                        {
                            // Needs school_id; Value throws when it has no value.
                            GroupIdCache.Add(cg.ContextLabelId, LinkGroupIDGet(school_id.Value, cg.ContextLabelId));
                        }
                        writer.WriteAttributeString("GroupID", GroupIdCache[cg.ContextLabelId].ToString());
                    }

                    writer.WriteAttributeString("ContextLabelID", cg.ContextLabelId.ToString());
                    writer.WriteAttributeString("ContextValue", cg.ContextValue.ToString());

                    if (cg.Selected)
                    {
                        writer.WriteAttributeString("Selected", "1");
                    }
                    else
                    {
                        writer.WriteAttributeString("Selected", "0");
                    }

                    if (cg.PrimaryInd)
                    {
                        writer.WriteAttributeString("PrimaryInd", "1");
                    }
                    else
                    {
                        writer.WriteAttributeString("PrimaryInd", "0");
                    }

                    // Dates equal to MinValue count as unset and are left out. Set dates use the
                    // en-US short pattern, for example 3/7/2024.
                    if (cg.PublishDate != DateTime.MinValue)
                    {
                        writer.WriteAttributeString("Date1", cg.PublishDate.ToString("d", ci));
                    }
                    if (cg.ExpireDate != DateTime.MinValue)
                    {
                        writer.WriteAttributeString("Date2", cg.ExpireDate.ToString("d", ci));
                    }
                    writer.WriteAttributeString("Sort", cg.Sort.ToString());

                    //end the Data
                    writer.WriteEndElement();
                }

                //end the Groups 
                writer.WriteEndElement();

                //end the document
                writer.WriteEndDocument();

                //close the writer.
                writer.Close();
            }
            catch (Exception)
            {
                // The builder is cleared before rethrowing, so nothing partial can be read from it
                // afterwards.
                outputBuilder.Remove(0, outputBuilder.Length);
                throw;
            }
            // The Close call inside the try flushes the writer; reading the builder before that
            // could return a partial document.
            return outputBuilder.ToString();
        }

        /// <summary>
        /// Writes a Subcategories element with one Subcategory per entry of data.SubCatInfo, each
        /// holding its Items in SortOrder, for ContentSubCategoryInfoSave. Unlike the other
        /// builders it has no try/catch, so exceptions propagate directly.
        /// </summary>
        private string GetSubCatSaveXmlInfo(LinkItem data)
        {
            StringBuilder outputBuilder = new StringBuilder("");

            System.Xml.XmlWriter writer = null;
            System.Xml.XmlWriterSettings settings = new XmlWriterSettings();

            //create the settings for the writer
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            //create the writer
            writer = XmlWriter.Create(outputBuilder, settings);

            //Build the new Xml document
            writer.WriteStartDocument();

            writer.WriteStartElement("Subcategories");

            // workingSubInfo holds the current entry's id clamped to zero or more; uncateSubInfo
            // counts entries already written.
            int workingSubInfo = 0;
            int uncateSubInfo = 0;
            string finalSubInfo = "";
            bool isuncatsub = true;

            // Throws NullReferenceException when SubCatInfo is null.
            foreach (LinkItem subCatData in data.SubCatInfo)
            {
                workingSubInfo = subCatData.SubCategoryID;

                //add the new 
                writer.WriteStartElement("Subcategory");

                //determine uncategorized
                isuncatsub = ((uncateSubInfo == 0) &&
                            (subCatData.SubCategoryID == 0) &&
                            subCatData.SubCategory.IndexOf("Uncategorized") > -1);

                // Negative ids (entries not yet saved) are written as 0. For example, entries
                // {0,"Uncategorized"}, {-1,"New"} and {7,"Docs"} produce ids 0/0/7 with noncat
                // 1/0/0.
                if (workingSubInfo < 0) workingSubInfo = 0;
                // Only the first entry can be the uncategorized one, because uncateSubInfo is 0
                // only there. Its SubCategory is read only when the first two tests pass, so it
                // must be non-null in that case.
                finalSubInfo = isuncatsub ? "0" : workingSubInfo.ToString();

                writer.WriteAttributeString("subcategory_id", finalSubInfo);
                writer.WriteAttributeString("noncat", isuncatsub ? "1" : "0");
                writer.WriteAttributeString("short_description", subCatData.SubCategory);
                writer.WriteAttributeString("sort_order", subCatData.SubCategorySort.ToString());

                if (subCatData.ItemData != null)
                {
                    writer.WriteStartElement("Items");
                    foreach (LinkItem itemSubCat in subCatData.ItemData)
                    {
                        writer.WriteStartElement("Item");
                        //using linkID for Item
                        writer.WriteAttributeString("context_value", itemSubCat.LinkID.ToString());
                        // Items inherit their parent subcategory's final id, not their own
                        // SubCategoryID.
                        writer.WriteAttributeString("subcategory_id", finalSubInfo);
                        writer.WriteAttributeString("sort_order", itemSubCat.SortOrder.ToString());

                        //Item
                        writer.WriteEndElement();

                    }
                    //Items
                    writer.WriteEndElement();
                }
                //Subcat
                writer.WriteEndElement();

                // Increments after each entry, which limits the uncategorized test to the first
                // position.
                uncateSubInfo++;
            }

            //Subcategories 
            writer.WriteEndElement();

            //end the document
            writer.WriteEndDocument();

            //close the writer.
            writer.Close();

            return outputBuilder.ToString();
        }


        /// <summary>
        /// Process the Image for a new resized image
        /// </summary>
        protected List<PhotoItem> ProcessImage(int loggedInUserId, ref string fileXml,
            ref List<PhotoItem> origPhotos, ref List<PhotoItem> origHoverPhotos)
        {
            // Builds the main PhotoItem, always present, and a hover PhotoItem when HoverFileName
            // is set, both keyed by LinkImageId. It resizes whichever images have their process
            // flag at 1 into the temp folder and writes the file XML. The lists go back through
            // ref because ManageImageFile later pairs its rows with them by index.
            string tempPhysicalPath = ConfigurationManager.AppSettings["pdTempPhysicalPath"];
            PhotoItem photo = new PhotoItem();
            PhotoItem hover = new PhotoItem();

            photo.pk = this.LinkImageId;
            photo.photo_id = this.LinkImageId;
            photo.large_filename = this.LinkImage;
            photo.DeleteInd = this.DeleteOption == 1;

            // The main photo is always the single entry here, even when only a hover file is set,
            // so ManageImageFile always has one main entry to pair.
            List<PhotoItem> photos = new List<PhotoItem>() { photo };
            List<PhotoItem> hoverPhotos = new List<PhotoItem>();
            if (!String.IsNullOrEmpty(this.HoverFileName))
            {
                hover.pk = this.LinkImageId;
                hover.photo_id = this.LinkImageId;
                hover.large_filename = this.HoverFileName;
                hoverPhotos.Add(hover);
            }


            FileUtility fileUtility = new FileUtility(school_id.Value, loggedInUserId, photos);
            LinkCategory categoryData = LinkCategory.LinkCategoryDetailView(this.school_id.Value, this.GroupId, loggedInUserId);
            // GetValueOrDefault(-1) turns null into -1, so null, zero and negative limits all fall
            // back to 320 by 240. For example, a null width and a 500 height give 320 by 500.
            if (!(categoryData.StandardMaxWidth.GetValueOrDefault(-1) > 0))
                categoryData.StandardMaxWidth = 320;

            if (!(categoryData.StandardMaxHeight.GetValueOrDefault(-1) > 0))
                categoryData.StandardMaxHeight = 240;

            if (this.ProcessImageInd == 1)
            {
                // Runs before cImage.ProcessImage, which reads photo.original_filename as its
                // source.
                fileUtility.UpdateImageProperties();
                // The resized copy gets a "large_" prefix, for example "a.png" becomes
                // "large_a.png" in the temp folder; without resizing, large_filename stays the
                // uploaded name.
                photo.large_filename = "large_" + this.LinkImage;
                cProcessedFile resultFile = cImage.ProcessImage(tempPhysicalPath, photo.original_filename,
                    tempPhysicalPath, photo.large_filename, categoryData.StandardMaxWidth.Value, categoryData.StandardMaxHeight.Value,
                    false, null, -1, -1, false, null, -1, -1);

                // The saved dimensions replace whatever the photo held, so the XML reports the
                // resized size.
                photo.large_width = resultFile.SavedWidth;
                photo.large_height = resultFile.SavedHeight;            
            }

            if (this.ProcessHoverImageInd == 1)
            {
                // A separate FileUtility is created over hoverPhotos so the update applies to the
                // hover entry.
                fileUtility = new FileUtility(school_id.Value, loggedInUserId, hoverPhotos);
                fileUtility.UpdateImageProperties();

                // Hover copies get a "hover_" prefix, so they cannot collide with the "large_"
                // main copy in the shared temp folder.
                hover.large_filename = "hover_" + this.HoverFileName;

                cProcessedFile resultFile = cImage.ProcessImage(tempPhysicalPath, hover.original_filename,
                    tempPhysicalPath, hover.large_filename, categoryData.StandardMaxWidth.Value, categoryData.StandardMaxHeight.Value,
                    false, null, -1, -1, false, null, -1, -1);
                
                hover.large_width = resultFile.SavedWidth;
                hover.large_height = resultFile.SavedHeight;      
            }

            // The hover item is passed even when it was never added to hoverPhotos; BuildFileXml
            // only writes hover attributes when its large_filename is non-empty.
            fileXml = BuildFileXml(photo,hover);
            origPhotos = photos;
            origHoverPhotos =  hoverPhotos;
            return photos;
        }


        /// <summary>
        /// Produces a Photos element with one Photo element that merges the main image (pk, id,
        /// title, s_* size attributes and the delete flag) with the hover image (h_* attributes).
        /// An empty string comes back only when both arguments are null.
        /// </summary>
        public string BuildFileXml(PhotoItem photo, PhotoItem hover)
        {
            StringBuilder outputBuilder = new StringBuilder("");
            if (photo != null || hover != null)
            {
                System.Xml.XmlWriter writer = null;
                System.Xml.XmlWriterSettings settings = new XmlWriterSettings();

                //create the settings for the writer
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                //create the writer
                writer = XmlWriter.Create(outputBuilder, settings);

                //Build the new Xml document
                writer.WriteStartDocument();

                writer.WriteStartElement("Photos");

                writer.WriteStartElement("Photo");
                // The photo's members are read directly, even though the surrounding test only
                // requires one of the two arguments to be non-null.
                writer.WriteAttributeString("pk", photo.pk.ToString());
                writer.WriteAttributeString("sort", photo.sort.ToString());
                writer.WriteAttributeString("ft", "1");
                writer.WriteAttributeString("id", photo.photo_id.ToString());
                writer.WriteAttributeString("title", photo.title);
                // The title value is written to both title and tags.
                writer.WriteAttributeString("tags", photo.title);

                // Size attributes appear only when a file name is present, and s_changed is always
                // written as 0.
                if (!String.IsNullOrEmpty(photo.large_filename))
                {
                    writer.WriteAttributeString("s_filename", photo.large_filename);
                    writer.WriteAttributeString("ext", photo.large_extension);
                    writer.WriteAttributeString("s_changed", "0");
                    writer.WriteAttributeString("s_width", photo.large_width.ToString());
                    writer.WriteAttributeString("s_height", photo.large_height.ToString());
                }

                // DeleteInd comes from DeleteOption == 1 in ProcessImage.
                if (photo.DeleteInd)
                {
                    writer.WriteAttributeString("delete", "1");
                }
                else
                {
                    writer.WriteAttributeString("delete", "0");
                }

                writer.WriteAttributeString("delete_apl", "1");

                if (!String.IsNullOrEmpty(photo.caption))
                {
                    writer.WriteCData(photo.caption);
                }

                if (!String.IsNullOrEmpty(photo.long_description))
                {
                    writer.WriteStartElement("description");
                    writer.WriteCData(photo.long_description);
                    writer.WriteEndElement();
                }

                // The hover attributes sit on the same Photo element, so the save receives one row
                // for both images.
                if (!String.IsNullOrEmpty(hover.large_filename))
                {
                    writer.WriteAttributeString("h_filename", hover.large_filename);
                    writer.WriteAttributeString("h_ext", hover.large_extension);
                    writer.WriteAttributeString("h_changed", "0");
                    writer.WriteAttributeString("h_width", hover.large_width.ToString());
                    writer.WriteAttributeString("h_height", hover.large_height.ToString());
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();

                //close the writer.
                writer.Close();
            }
            return outputBuilder.ToString();
        }


        /// <summary>
        /// Uses the photo rows returned by LinkItemSave to finish file handling. Row i of Tables[1]
        /// is paired with origPhotos[i], and row i of Tables[2], when present, with hoverPhotos[i].
        /// Deleted rows with a saved id remove the stored image, deleted rows without one remove
        /// the temp upload, and all other rows move the temp file into ftpimages under the name the
        /// database returned.
        /// </summary>
        protected void ManageImageFile(int loggedInUserId, List<PhotoItem> origPhotos, List<PhotoItem> hoverPhotos, DataSet photoDataSet)
        {
            //manage the temp photo and recopied photo
            List<PhotoItem> newPhotos = cCBO.FillList<PhotoItem>(photoDataSet.Tables[1].CreateDataReader());
            cFile fileManager = new cFile(school_id.Value, loggedInUserId);
            // Folder type under ftpimages; it matches the "/link/" segment that LinkImageUrl
            // builds.
            string typeString = "link";
            int lcv;
            PhotoItem oldPhoto;
            // Both sides must be non-empty, and the returned rows must not outnumber the list
            // entries, or the index lookup throws ArgumentOutOfRangeException.
            if (newPhotos.Count > 0 && origPhotos.Count > 0)
            {
                lcv = -1;
                foreach (PhotoItem np in newPhotos)
                {
                    oldPhoto = np;
                    lcv++;
                    // Pairs by position: the loop variable np is the returned row, and
                    // origPhotos[lcv] is the item ProcessImage built, which holds the temp file
                    // names.
                    PhotoItem newPhoto = origPhotos[lcv];

                    if (oldPhoto.DeleteInd)
                    {
                        // A positive photo_id means the image already exists in storage; otherwise
                        // only the temp upload is removed.
                        if (oldPhoto.photo_id > 0)
                            fileManager.DeleteExistingImage(newPhoto.large_filename, typeString); //detach all images and the object that was displaying it
                        else
                            fileManager.DeleteFromTemp(newPhoto.original_filename);
                    }
                    else
                    {
                        // The temp name (for example "large_a.png") is moved to the name the
                        // database row carries.
                        fileManager.MoveToFtpImages(newPhoto.large_filename, oldPhoto.large_filename, typeString);
                    }
                }
            }
            //hover image
            if (photoDataSet.Tables.Count > 2)
            {
                // The third table carries the hover rows; it is read only when the save returned
                // it.
                newPhotos = cCBO.FillList<PhotoItem>(photoDataSet.Tables[2].CreateDataReader());
                if (newPhotos.Count > 0 && hoverPhotos.Count > 0)
                {
                    lcv = -1;
                    foreach (PhotoItem np in newPhotos)
                    {
                        oldPhoto = np;
                        lcv++;
                        PhotoItem newPhoto = hoverPhotos[lcv];

                        if (oldPhoto.DeleteInd)
                        {
                            if (oldPhoto.photo_id > 0)
                                fileManager.DeleteExistingImage(newPhoto.large_filename, typeString); //detach all images and the object that was displaying it
                            else
                                fileManager.DeleteFromTemp(newPhoto.original_filename);
                        }
                        else
                        {
                            fileManager.MoveToFtpImages(newPhoto.large_filename, oldPhoto.large_filename, typeString);
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Reads every row the delete returned and removes each non-null large, thumb and zoom file
        /// from the link folder. It closes the reader when done.
        /// </summary>
        private void RemoveLinkPhotoFiles(IDataReader reader, int userId)
        {
            cFile fileManager = new cFile(school_id.Value, userId);
            while (reader.Read())
            {
                if (!Convert.IsDBNull(reader["large_filename"]))
                {
                    //all image files for the link live in the link root level and are deleted regardless of type
                    fileManager.DeleteExistingImage((string)reader["large_filename"], "link");
                }
                if (!Convert.IsDBNull(reader["thumb_filename"]))
                {
                    fileManager.DeleteExistingImage((string)reader["thumb_filename"], "link");
                }
                if (!Convert.IsDBNull(reader["zoom_filename"]))
                {
                    fileManager.DeleteExistingImage((string)reader["zoom_filename"], "link");
                }
            }
            // Closing here ends the reader that DeleteObject handed over.
            reader.Close();
        }

        /// <summary>
        /// Add the elements needed including the LinkId used by the sproc
        /// </summary>
        /// <returns>string in the form of xml</returns>
        protected string BuildAddExistingXml(bool createCopy)
        {
            // Writes an ITEMS element with one ITEM for each Selected group, carrying this link's
            // id, the group's context value, the primary and copy flags and the dates, for
            // AddExistingDownloadItem.
            StringBuilder outputBuilder = new StringBuilder("");

            System.Xml.XmlWriter writer = null;
            System.Xml.XmlWriterSettings settings = new XmlWriterSettings();
            CultureInfo ci = new CultureInfo("en-us");

            //create the settings for the writer
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            //create the writer
            writer = XmlWriter.Create(outputBuilder, settings);

            // Any exception, including NullReferenceException from a null Groups, clears the
            // output and is swallowed, so the caller gets an empty string instead of an error.
            try
            {
                // With no groups, no document is written and the result is an empty string.
                if (this.Groups.Count > 0)
                {
                    //Build the new Xml document
                    writer.WriteStartDocument();

                    writer.WriteStartElement("ITEMS");

                    foreach (ContentGroup cg in this.Groups)
                    {
                        //add the Items
                        if (cg.Selected)
                        {
                            writer.WriteStartElement("ITEM");

                            writer.WriteAttributeString("ItemID", this.LinkID.ToString());
                            writer.WriteAttributeString("Type", "1"); //1=type for a link
                            writer.WriteAttributeString("Value", cg.ContextValue.ToString());
                            // Notification and publish flags are always written as 0 for items
                            // added this way.
                            writer.WriteAttributeString("sendnotif", "0");
                            writer.WriteAttributeString("PublishInd", "0");
                         
                            writer.WriteAttributeString("PrimaryInd", (cg.PrimaryInd) ? "1" : "0");
                            writer.WriteAttributeString("CopyInd",(createCopy) ? "1" :"0");
                            // Date1 is always written, even for an unset publish date, which then
                            // formats as 1/1/0001.
                            writer.WriteAttributeString("Date1", cg.PublishDate.ToString("d", ci));
                            // DateTime(1,1,1) equals DateTime.MinValue, so an unset expire date
                            // leaves Date2 out.
                            if (cg.ExpireDate != new DateTime(1, 1, 1))
                            {
                                writer.WriteAttributeString("Date2", cg.ExpireDate.ToString("d", ci));
                            }
                            //end the item
                            writer.WriteEndElement();
                        }
                    }

                    //end the items 
                    writer.WriteEndElement();

                    //end the document
                    writer.WriteEndDocument();

                    //close the writer.
                    writer.Close();
                }
            }
            catch (Exception) { outputBuilder.Remove(0, outputBuilder.Length); }
            return outputBuilder.ToString();
        }

        #endregion
    }
}
