/*
 * Represents one news category (a news group) as a business object: an id, a name and display
 * settings for RSS, comments, images, zoom and thumbnails, and Facebook posting. Most values have
 * DALColumn names and sit in backing fields whose setters call MakeDirty first. Static methods log
 * the action, get the per-school provider from DbProviderFactory, and turn the returned
 * IDataReader into NewsCategory objects through FillList or FillType. The CRUD overrides reach the
 * same provider through school_id.Value, so school_id must be set before any of them runs. A
 * delete also removes the category's photo files from disk, using file names that the delete call
 * returns.
 */
#region

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Services;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using clEnum;

#endregion

namespace sellaRel.nContent
{
    /// <summary>
    /// The class extends nCommon.GroupItem. Its group_id and group_name overrides only forward to
    /// the base, and they exist to carry the attributes listed above them.
    /// </summary>
    [DataContract(Namespace = "")]
    public class NewsCategory : nCommon.GroupItem, INewsCategory
    {
        #region Private Variables

        private int _usedIn;

        private string _previewUrl;

        private bool _publicGroupInd;

        private Int16 _isPublic;

        private string _securityRolesXml;

        /// <summary>
        /// The two paging values start at 0 and stay at that value until something assigns them.
        /// </summary>
        private int _maxPageNum = 0;

        private int _totalRows = 0;

        private bool _rssInd;

        private bool _briefInd;

        private bool _descInd;

        /// <summary>
        /// The comment and image fields are nullable, so a missing value stays apart from 0 instead
        /// of turning into it.
        /// </summary>
        private Int16? _commentType;

        private int? _commentApprovalInd;

        private int? _minNumberOfImages;

        private int? _maxNumberOfImages;

        private bool _captionInd;

        private bool _photoLongInd;

        private int? _standardMaxHeight;

        private int? _standardMaxWidth;

        private bool _zoom;

        private int? _zoomMaxHeight;

        private int? _zoomMaxWidth;

        private bool _thumb;

        private int? _thumbMaxHeight;

        private int? _thumbMaxWidth;

        private Int16 _fbConnectind;

        private bool _dispFbProfPhoto;

        private int _fbAppId;

        private string _publicRssFeed;

        #endregion

        #region Properties

        /// <summary>
        /// The override declares four DALColumn names for the same id, while the getter and setter
        /// only forward to base.group_id.
        /// </summary>
        [DALColumn("dd_id")]
        [DALColumn("pk")]
        [WebApiNotExposed]
        [DALColumn("news_group_id")]
        public override int group_id
        {
            get { return base.group_id; }
            set { base.group_id = value; }
        }

        /// <summary>
        /// Like group_id, this override adds five alternative DALColumn names and keeps the base
        /// storage.
        /// </summary>
        [DALColumn("description")]
        [DALColumn("category_description")]
        [WebApiNotExposed]
        [DALColumn("dd_description")]
        [DALColumn("news_group_description")]
        public override string group_name
        {
            get { return base.group_name; }
            set { base.group_name = value; }
        }

        /// <summary>
        /// GroupId is separate from the inherited group_id. PublicRssFeed builds its link from
        /// GroupId, not from group_id. As an auto-property, it never calls MakeDirty.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("group_id")]
        [DataMember]
        [DALColumn("id")]
        public int GroupId { get; set; }

        [DataMember]
        [DALColumn("association_id")]
        public int AssociationId { get; set; }

        [DataMember]
        [DALColumn("group_name")]
        [WebApiNotExposed]
        public string GroupName { get; set; }

        [DALColumn("mp_selected")]
        [DataMember]
        [WebApiNotExposed]
        public bool MpSelected { get; set; }

        /// <summary>
        /// 1: Expanded, 2: News Groups, 3: Facebook Post (Used internally)
        /// </summary>
        [DataMember]
        [DALColumn("used_in")]
        [WebApiNotExposed]
        public int UsedIn
        {
            get { return _usedIn; }
            set
            {
                // MakeDirty runs on every assignment, even when the same value is stored again.
                // Every backed setter in this class uses the same order: mark dirty first, then
                // store.
                MakeDirty();
                _usedIn = value;
            }
        }

        [DALColumn("preview_url")]
        [WebApiNotExposed]
        [DataMember]
        public string PreviewUrl
        {
            get { return _previewUrl; }
            set
            {
                MakeDirty();
                _previewUrl = value;
            }
        }

        [DataMember]
        [DALColumn("public_group_ind")]
        [WebApiNotExposed]
        public bool PublicGroupInd
        {
            get { return _publicGroupInd; }
            set
            {
                MakeDirty();
                _publicGroupInd = value;
            }
        }

        [WebApiNotExposed]
        [DALColumn("is_public")]
        [DataMember]
        public Int16 IsPublic
        {
            get { return _isPublic; }
            set
            {
                MakeDirty();
                _isPublic = value;
            }
        }

        /// <summary>
        /// SecurityRolesXml accepts either of two column names, roles or security_roles.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("roles")]
        [DALColumn("security_roles")]
        [DataMember]
        public string SecurityRolesXml
        {
            get { return _securityRolesXml; }
            set
            {
                MakeDirty();
                _securityRolesXml = value;
            }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("max_page_num")]
        public int MaxPageNum
        {
            get { return _maxPageNum; }
            set
            {
                MakeDirty();
                _maxPageNum = value;
            }
        }

        [DataMember]
        [DALColumn("total_rows")]
        [WebApiNotExposed]
        public int TotalRows
        {
            get { return _totalRows; }
            set
            {
                MakeDirty();
                _totalRows = value;
            }
        }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("rss_ind")]
        public bool RssInd
        {
            get { return _rssInd; }
            set
            {
                MakeDirty();
                _rssInd = value;
            }
        }

        [DALColumn("brief_ind")]
        [WebApiNotExposed]
        [DataMember]
        public bool BriefInd
        {
            get { return _briefInd; }
            set
            {
                MakeDirty();
                _briefInd = value;
            }
        }

        [DALColumn("description_ind")]
        [WebApiNotExposed]
        [DataMember]
        public bool DescriptionInd
        {
            get { return _descInd; }
            set
            {
                MakeDirty();
                _descInd = value;
            }
        }

        [DataMember]
        [DALColumn("comment_type")]
        [WebApiNotExposed]
        public Int16? CommentType
        {
            get { return _commentType; }
            set
            {
                MakeDirty();
                _commentType = value;
            }
        }

        [DataMember]
        [DALColumn("comment_approval_ind")]
        [WebApiNotExposed]
        public int? CommentApprovalInd
        {
            get { return _commentApprovalInd; }
            set
            {
                MakeDirty();
                _commentApprovalInd = value;
            }
        }

        /// <summary>
        /// ImageMin and ImageMax store into _minNumberOfImages and _maxNumberOfImages. When you
        /// search for the fields, note that their names do not match the property names.
        /// </summary>
        [DALColumn("image_min")]
        [WebApiNotExposed]
        [DataMember]
        public int? ImageMin
        {
            get { return _minNumberOfImages; }
            set
            {
                MakeDirty();
                _minNumberOfImages = value;
            }
        }

        [DALColumn("image_max")]
        [DataMember]
        [WebApiNotExposed]
        public int? ImageMax
        {
            get { return _maxNumberOfImages; }
            set
            {
                MakeDirty();
                _maxNumberOfImages = value;
            }
        }

        [DataMember]
        [DALColumn("caption_ind")]
        [WebApiNotExposed]
        public bool CaptionInd
        {
            get { return _captionInd; }
            set
            {
                MakeDirty();
                _captionInd = value;
            }
        }

        [DALColumn("photo_long_ind")]
        [WebApiNotExposed]
        [DataMember]
        public bool PhotoLongInd
        {
            get { return _photoLongInd; }
            set
            {
                MakeDirty();
                _photoLongInd = value;
            }
        }

        [DataMember]
        [DALColumn("Standard_Max_Height")]
        [WebApiNotExposed]
        public int? StandardMaxHeight
        {
            get { return _standardMaxHeight; }
            set
            {
                MakeDirty();
                _standardMaxHeight = value;
            }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("Standard_Max_Width")]
        public int? StandardMaxWidth
        {
            get { return _standardMaxWidth; }
            set
            {
                MakeDirty();
                _standardMaxWidth = value;
            }
        }

        /// <summary>
        /// ZoomInd and ThumbInd store into _zoom and _thumb. Each has a max height and a max width
        /// next to it, and both of those are nullable.
        /// </summary>
        [DataMember]
        [DALColumn("zoom_ind")]
        [WebApiNotExposed]
        public bool ZoomInd
        {
            get { return _zoom; }
            set
            {
                MakeDirty();
                _zoom = value;
            }
        }

        [DataMember]
        [DALColumn("Zoom_Max_Height")]
        [WebApiNotExposed]
        public int? ZoomMaxHeight
        {
            get { return _zoomMaxHeight; }
            set
            {
                MakeDirty();
                _zoomMaxHeight = value;
            }
        }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("Zoom_Max_Width")]
        public int? ZoomMaxWidth
        {
            get { return _zoomMaxWidth; }
            set
            {
                MakeDirty();
                _zoomMaxWidth = value;
            }
        }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("thumb")]
        public bool ThumbInd
        {
            get { return _thumb; }
            set
            {
                MakeDirty();
                _thumb = value;
            }
        }

        [WebApiNotExposed]
        [DALColumn("Thumb_Max_Height")]
        [DataMember]
        public int? ThumbMaxHeight
        {
            get { return _thumbMaxHeight; }
            set
            {
                MakeDirty();
                _thumbMaxHeight = value;
            }
        }

        [DataMember]
        [DALColumn("Thumb_Max_Width")]
        [WebApiNotExposed]
        public int? ThumbMaxWidth
        {
            get { return _thumbMaxWidth; }
            set
            {
                MakeDirty();
                _thumbMaxWidth = value;
            }
        }

        /// <summary>
        /// 0:DONT Connect, 1:Connect all news blurbs to Facebook, and 2:Let users decide by checkbox 
        /// </summary>
        [DataMember]
        [DALColumn("facebook_connect_ind")]
        [WebApiNotExposed]
        public Int16 FbConnectInd
        {
            get { return _fbConnectind; }
            set
            {
                MakeDirty();
                _fbConnectind = value;
            }
        }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("display_facebook_profile_photo")]
        public bool DispFbProfPhoto
        {
            get { return _dispFbProfPhoto; }
            set
            {
                MakeDirty();
                _dispFbProfPhoto = value;
            }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("facebook_app_id")]
        public int FacebookAppId
        {
            get { return _fbAppId; }
            set
            {
                MakeDirty();
                _fbAppId = value;
            }
        }

        [DataMember]
        [WebApiNotExposed]
        public string PublicRssFeed
        {
            get
            {
                // The feed link is built on the first read only, and only when no value is stored
                // and school_id has a value. The result is cached in the field without calling
                // MakeDirty, so reading the property never marks the object dirty. If the stored
                // value is empty, the link is built again on the next read.
                if (string.IsNullOrEmpty(_publicRssFeed) && school_id != null)
                {
                    string baseUrl = null;
                    // Outside a web request there is no HttpContext, so baseUrl stays null and is
                    // passed to GenerateFeedLink as null.
                    if (HttpContext.Current != null && HttpContext.Current.Request != null)
                    {
                        baseUrl = "http://" + HttpContext.Current.Request.Url.Host;
                    }
                    // The link is keyed on GroupId and the school, with PageContentFeed as the
                    // feed type and News as the content type.
                    _publicRssFeed = FeedLinks.GenerateFeedLink(school_id.Value, 0, baseUrl,
                        cEnum.FeedType.PageContentFeed, GroupId, cEnum.ContentEnum.News, -1);
                }

                return _publicRssFeed;
            }
            set
            {
                MakeDirty();
                _publicRssFeed = value;
            }
        }

        /// <summary>
        /// SelectedInd has no DALColumn and no WebApiNotExposed, unlike most neighbouring
        /// properties. Its auto-setter does not call MakeDirty.
        /// </summary>
        [DataMember]
        public bool SelectedInd { get; set; }

        #endregion

        #region Work Functions

        /// <summary>
        /// Get All the News Categories Avaialble in this School for this User
        /// 
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static List<NewsCategory> NewsCategoryList(int schoolId,
            int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "NewsCategoryList",
                cEnum.ActionType.PageContentLoad);
            var nl = new List<NewsCategory>();

            string cats;
            // Only the first row of the preset views result is read. Its news_groups column holds
            // a comma-separated list of category ids. If there is no row or the list is empty, an
            // empty list is returned before the second query runs.
            using (IDataReader reader = DbProviderFactory.GetDbProvider(
                schoolId).NewsPresetViewsGet(loggedInUserId))
            {
                if (!reader.Read())
                {
                    return nl;
                }
                cats = reader["news_groups"].ToString();
                if (string.IsNullOrEmpty(cats))
                {
                    return nl;
                }
            }

            var splitters = ",".ToCharArray();
            // String.Split keeps empty entries, so "4,9" gives "4" and "9", and "4,,9" gives three
            // entries, one of them "".
            var ind = cats.Split(splitters);

            foreach (string id in ind)
            {
                var nc = new NewsCategory();
                // Only category_id is set on each placeholder, and the matching loop below keys on
                // group_id.
                nc.category_id = id;
                nl.Add(nc);
            }
            // The dictionary maps dd_id to dd_description for the groups the user can see.
            // Dictionary.Add throws ArgumentException if the reader returns the same dd_id twice.
            var dd = new Dictionary<int, string>();
            using (
                IDataReader reader =
                    DbProviderFactory.GetDbProvider(schoolId).ContentNewsGroupsGet(loggedInUserId))
            {
                while (reader.Read())
                {
                    string nm = reader["dd_description"].ToString();
                    // A NULL dd_id cannot be converted by Convert.ToInt32 and would throw here.
                    int nmId = Convert.ToInt32(reader["dd_id"]);
                    dd.Add(nmId, nm);
                }
            }
            // Only preset entries whose id exists in the dictionary are kept, and they keep the
            // preset order and receive their names from it. For example, the preset "4,9" with
            // groups {4: "Sports"} yields one category, 4, named "Sports". An id listed twice in
            // the preset appears twice.
            var nl2 = new List<NewsCategory>();
            foreach (NewsCategory nc in nl)
            {
                if (dd.ContainsKey(nc.group_id))
                {
                    nc.group_name = dd[nc.group_id];
                    nl2.Add(nc);
                }
                else
                {
                    //Category does not exist any more
                }
            }
            return nl2;
        }

        /// <summary>
        /// For Facebook Use Only
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static List<NewsCategory> NewsCategoryPageContentList(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "NewsCategoryPageContentList",
                cEnum.ActionType.PageContentLoad);
            // This reader is not wrapped in a using block here. It is passed straight to FillList,
            // which builds one NewsCategory per row.
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).NewsContentGroupGetForFacebook(loggedInUserId);
            List<NewsCategory> nc = FillList<NewsCategory>(reader);
            return nc;
        }

        /// <summary>
        /// Get All News Categories List
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static List<NewsCategory> NewsCategoryListAll(int schoolId,
            int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "NewsCategoryListAll",
              cEnum.ActionType.PageContentLoad);
            // The whole-list query receives only the user id, with no search or paging arguments.
            IDataReader reader =
                DbProviderFactory.GetDbProvider(schoolId).NewsCategoryListAll(loggedInUserId);

            List<NewsCategory> publicCalendars = FillList<NewsCategory>(reader);
            return publicCalendars;
        }

        /// <summary>
        /// Get All the News Categories Available in this School for the logged in user
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static List<NewsCategory> NewsCategoriesViewGet(int schoolId, int loggedInUserId)
        {
            // Unlike most methods here, this one writes no LogBLAction entry before it queries.
            IDataReader reader = DbProviderFactory.GetDbProvider(
                schoolId).NewsCategoriesViewGet(loggedInUserId);

            return FillList<NewsCategory>(reader);
        }

        /// <summary>
        /// Fetch msgCenter News Categories from this school for this user
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="search"></param>
        /// <param name="rowsPerPage"></param>
        /// <param name="pageNumber"></param>
        /// <returns></returns>
        public static List<NewsCategory> PMNewsCategoriesGet(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            // The search text and the nullable paging arguments go to the provider unchanged. Null
            // rowsPerPage or pageNumber are passed on as null.
            IDataReader reader = DbProviderFactory.GetDbProvider(
                schoolId).PMNewsCategoriesGet(loggedInUserId, search, rowsPerPage, pageNumber);

            List<NewsCategory> nl = FillList<NewsCategory>(reader);
            return nl;
        }

        /// <summary>
        /// Fetches one category by id. The provider receives the Admin authentication level instead
        /// of the user id, so loggedInUserId is used only for the log entry. The result gets
        /// school_id set because PublicRssFeed and the CRUD overrides depend on it. When FillType
        /// returns null, the caller gets null.
        /// </summary>
        public static NewsCategory NewsCategoryDetailView(int schoolId, int categoryId, int loggedInUserId)
        {
            // The log call and the provider call share this line. The reader is created only after
            // the log call has run.
            cLogger.LogBLAction(schoolId, loggedInUserId, "NewsCategoryDetailView",
                cEnum.ActionType.PageContentLoad); IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).NewsCategoryDetailView(categoryId, (int)cEnum.AuthenticationLevel.Admin);

            var nc = FillType<NewsCategory>(reader);

            if (nc != null) nc.school_id = schoolId;
            return nc;
        }

        #endregion

        #region CRUD

        /// <summary>
        /// The creation path shares NewsCategorySave with UpdateObject. Clearing group_id to 0
        /// before the call is the only difference between the two here. The id returned by the save
        /// replaces group_id and is also the method's result. If school_id has no value,
        /// school_id.Value throws InvalidOperationException before anything is saved.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "NewsCategory.CreateObject",
                cEnum.ActionType.BLUpdate);

            group_id = 0;
            group_id = DbProviderFactory.GetDbProvider(school_id.Value).NewsCategorySave(loggedInUserId, this);

            return group_id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "NewsCategory.UpdateObject",
                cEnum.ActionType.BLUpdate);
            
            // The update sends the current group_id through the same save call and then stores
            // whatever id comes back.
            group_id = DbProviderFactory.GetDbProvider(school_id.Value).
                NewsCategorySave(loggedInUserId, this);

            return group_id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "NewsCategory.DeleteObject",
                cEnum.ActionType.BLUpdate);
   
            // The log entry has already been written when this check runs. An id below 1 throws
            // cBLException with InvalidArgument before the database is touched.
            if (group_id < 1)
            {
                throw new cBLException("News Category ID must be not null and greater than zero.",
                    ExceptionCode.InvalidArgument);
            }
            // The delete call returns a reader of file names. The files are removed while the
            // reader is still open, and the using block disposes the reader once every row has
            // been read.
            using (IDataReader reader = DbProviderFactory.GetDbProvider(school_id.Value).NewsCategoryDelete(loggedInUserId, group_id))
            {
                RemoveNewsPhotoFiles(reader);
            }
            return group_id;
        }


        private void RemoveNewsPhotoFiles(IDataReader reader)
        {
            // The folder is the ftpimagesPhysicalPath setting, then the school id, then "\news\".
            // No separator is added after the setting, so the setting must end with one. For
            // example, "D:\img\" with school 12 gives "D:\img\12\news\".
            var path = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + school_id + "\\news\\";

            while (reader.Read())
            {
                // Rows whose file_name is null or DBNull are skipped, so a category without photos
                // can be deleted without touching the disk.
                if (reader["file_name"] != null && reader["file_name"] != DBNull.Value)
                {
                    try
                    {
                        // Any exception from File.Delete is caught and ignored. A file that is
                        // missing or locked does not stop the remaining files from being
                        // processed, and it does not make the already completed database delete
                        // fail.
                        File.Delete(path + reader["file_name"]);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }
        #endregion
    }
}
