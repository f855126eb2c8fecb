/*
 * Holds the settings of one news category and moves them between the database and callers. Each
 * property maps to one or more result columns through DALColumn attributes, and most setters call
 * the inherited MakeDirty before they store a value. The static methods each get a data reader for
 * the school's provider and turn its rows into NewsCategory objects. NewsCategoryList also joins
 * the user's preset view against the content groups the user can see. The inherited save and
 * delete flow calls CreateObject, UpdateObject and DeleteObject, and these need school_id to be
 * set. DeleteObject removes the database row first and then the photo files that the delete call
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using clEnum;
using NLog;
using System.Configuration;
using sellaRel.nBlExceptions;
using sellaRel.nCommon;
using sellaRel.nTools;
using System.Data.SqlTypes;
using System.Web.Services;
using quateBex.nDalInterfaces;

namespace sellaRel.nContent
{
    /// <summary>
    /// object that represent the data in the NewsCategory table
    /// </summary>
    [DataContract(Namespace = "")]
    public class NewsCategory : GroupItem, INewsCategory
    {
        #region private data

        /// <summary>
        /// Backing fields for the properties below; each setter calls MakeDirty before it assigns,
        /// so the object is flagged even when the new value equals the old one.
        /// </summary>
        private int _usedIn;        //data for UsedIn property
        private string _previewUrl; //data for PreviewUrl property
        private bool _publicGroupInd;   //data for PublicGroupInd property
        private short _isPublic;        //data for IsPublic property
        private string _securityRolesXml;   //data for SecurityRolesXml property
        private int _maxPageNum;    //data for MaxPageNum property
        private int _totalRows;    //data for TotalRows property
        private bool _descInd;      //data for DescInd property
        private bool _briefInd;     //data for BriefInd property
        private bool _rssInd;       //data for RssInd property
        private short? _commentType;//data for CommentType property
        private int? _commentApprovalInd;//data for CommentApprovalInd property
        private int? _minNumberOfImages;    //data for MinNumberOfImages property
        private int? _maxNumberOfImages;    //data for MaxNumberOfImages property
        private bool _captionInd;   //data for captionInd property
        private bool _photoLongInd; //data for PhotoLongInd property
        private int? _standardMaxHeight;    //data for StandardMaxHeight property
        private int? _standardMaxWidth;     //data for StandardMaxWidth property
        private bool _zoom;         //data for ZoomInd property
        private int? _zoomMaxHeight;    //data for ZoomMaxHeight property
        private int? _zoomMaxWidth;     //data for ZoomMaxWidth property
        private bool _thumb;        //data for ThumbInd property
        private int? _thumbMaxHeight;    //data for ThumbMaxHeight property
        private int? _thumbMaxWidth;     //data for ThumbMaxWidth property
        private short _fbConnectind;//data for FbConnectInd property
        private bool _dispFbProfPhoto;  //data for DispFbProfPhoto property
        private int _fbAppId;           //data for FacebookAppId property
        /// <summary>
        /// Also acts as a cache: once PublicRssFeed generates a link it is stored here, and later
        /// reads return it without rebuilding it.
        /// </summary>
        private string _publicRssFeed; //data for public_rss_feed property

        #endregion

        /// <summary>
        /// The unique Database ID of the News Category
        /// </summary>
        [DALColumn("pk"), DALColumn("news_group_id"), DALColumn("dd_id")]
        [WebApiNotExposed]
        public override int group_id
        {
            // The getter and setter only forward to the base class; the override exists so that
            // the pk, news_group_id and dd_id columns all fill the same id.
            get
            {
                return base.group_id;
            }
            set
            {
                base.group_id = value;
            }
        }

        /// <summary>
        /// Common property for the Description of the News Category
        /// </summary>
        [DataMember(Name = "GroupName")]
        [DALColumn("category_description"), DALColumn("dd_description"), DALColumn("description"), DALColumn("news_group_description"), DALColumn("group_name")]
        [WebApiNotExposed]
        public override string group_name
        {
            // Only forwards to the base; the override lets any of the five listed description
            // columns fill the name and serializes it under the name GroupName.
            get
            {
                return base.group_name;
            }
            set
            {
                base.group_name = value;
            }
        }

        /// <summary>
        /// The unique Database ID of the News Category
        /// </summary>
        [DataMember]
        [DALColumn("id"), DALColumn("group_id")]
        [WebApiNotExposed]
        public int GroupId { get; set; }

        /// <summary>
        /// Common id for assoc list page
        /// </summary>
        [DataMember]
        [DALColumn("association_id")]
        public int AssociationId { get; set; }

        /// <summary>
        /// Tells wether the news category is a mp default category or not.
        /// </summary>
        [DataMember]
        [DALColumn("mp_selected")]
        [WebApiNotExposed]
        public bool MpSelected { get; set; }

        /// <summary>
        /// UsedIn property
        /// </summary>
        [DataMember]
        [DALColumn("used_in")]
        [WebApiNotExposed]
        public int UsedIn
        {
            get { return _usedIn; }
            set
            {
                // MakeDirty runs before the field changes, and on every assignment, including
                // those made while rows are being loaded into the object.
                MakeDirty();
                _usedIn = value;
            }
        }

        /// <summary>
        /// PreviewUrl property
        /// </summary>
        [DataMember]
        [DALColumn("preview_url")]
        [WebApiNotExposed]
        public string PreviewUrl
        {
            get { return _previewUrl; }
            set
            {
                MakeDirty();
                _previewUrl = value;
            }
        }

        /// <summary>
        /// PublicGroupInd property
        /// </summary>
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

        /// <summary>
        /// IsPublic property
        /// </summary>
        [DataMember]
        [DALColumn("is_public")]
        [WebApiNotExposed]
        public short IsPublic
        {
            get { return _isPublic; }
            set
            {
                MakeDirty();
                _isPublic = value;
            }
        }

        /// <summary>
        /// SecurityRolesXml property
        /// </summary>
        [DataMember]
        [DALColumn("security_roles"), DALColumn("roles")]
        [WebApiNotExposed]
        public string SecurityRolesXml
        {
            get { return _securityRolesXml; }
            set
            {
                MakeDirty();
                _securityRolesXml = value;
            }
        }

        /// <summary>
        /// MaxPageNum property
        /// </summary>
        [DataMember]
        [DALColumn("max_page_num")]
        [WebApiNotExposed]
        public int MaxPageNum
        {
            get { return _maxPageNum; }
            set
            {
                MakeDirty();
                _maxPageNum = value;
            }
        }

        /// <summary>
        /// TotalRows property
        /// </summary>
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

        /// <summary>
        /// RssInd property
        /// </summary>
        [DataMember]
        [DALColumn("rss_ind")]
        [WebApiNotExposed]
        public bool RssInd
        {
            get { return _rssInd; }
            set
            {
                MakeDirty();
                _rssInd = value;
            }
        }

        /// <summary>
        /// BriefInd property
        /// </summary>
        [DataMember]
        [DALColumn("brief_ind")]
        [WebApiNotExposed]
        public bool BriefInd
        {
            get { return _briefInd; }
            set
            {
                MakeDirty();
                _briefInd = value;
            }
        }

        /// <summary>
        /// DescInd property
        /// </summary>
        [DataMember]
        [DALColumn("description_ind")]
        [WebApiNotExposed]
        public bool DescriptionInd
        {
            get { return _descInd; }
            set
            {
                MakeDirty();
                _descInd = value;
            }
        }

        /// <summary>
        /// CommentType property
        /// </summary>
        [DataMember]
        [DALColumn("comment_type")]
        [WebApiNotExposed]
        public short? CommentType
        {
            get { return _commentType; }
            set
            {
                MakeDirty();
                _commentType = value;
            }
        }

        /// <summary>
        /// CommentApprovalInd property
        /// </summary>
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
        /// MinNumberOfImages property
        /// </summary>
        [DataMember]
        [DALColumn("image_min")]
        [WebApiNotExposed]
        public int? ImageMin
        {
            get { return _minNumberOfImages; }
            set
            {
                MakeDirty();
                _minNumberOfImages = value;
            }
        }

        /// <summary>
        /// MaxNumberOfImages property
        /// </summary>
        [DataMember]
        [DALColumn("image_max")]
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

        /// <summary>
        /// CaptionInd property
        /// </summary>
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

        /// <summary>
        /// PhotoLongInd property
        /// </summary>
        [DataMember]
        [DALColumn("photo_long_ind")]
        [WebApiNotExposed]
        public bool PhotoLongInd
        {
            get { return _photoLongInd; }
            set
            {
                MakeDirty();
                _photoLongInd = value;
            }
        }

        /// <summary>
        /// StandardMaxHeight property
        /// </summary>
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

        /// <summary>
        /// StandardMaxWidth property
        /// </summary>
        [DataMember]
        [DALColumn("Standard_Max_Width")]
        [WebApiNotExposed]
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
        /// ZoomInd property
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

        /// <summary>
        /// ZoomMaxHeight property
        /// </summary>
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

        /// <summary>
        /// ZoomMaxWidth property
        /// </summary>
        [DataMember]
        [DALColumn("Zoom_Max_Width")]
        [WebApiNotExposed]
        public int? ZoomMaxWidth
        {
            get { return _zoomMaxWidth; }
            set
            {
                MakeDirty();
                _zoomMaxWidth = value;
            }
        }

        /// <summary>
        /// ThumbInd property
        /// </summary>
        [DataMember]
        [DALColumn("thumb")]
        [WebApiNotExposed]
        public bool ThumbInd
        {
            get { return _thumb; }
            set
            {
                MakeDirty();
                _thumb = value;
            }
        }

        /// <summary>
        /// ThumbMaxHeight property
        /// </summary>
        [DataMember]
        [DALColumn("Thumb_Max_Height")]
        [WebApiNotExposed]
        public int? ThumbMaxHeight
        {
            get { return _thumbMaxHeight; }
            set
            {
                MakeDirty();
                _thumbMaxHeight = value;
            }
        }

        /// <summary>
        /// ThumbMaxWidth property
        /// </summary>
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
        /// FbConnectInd property
        /// </summary>
        [DataMember]
        [DALColumn("facebook_connect_ind")]
        [WebApiNotExposed]
        public short FbConnectInd
        {
            get { return _fbConnectind; }
            set
            {
                MakeDirty();
                _fbConnectind = value;
            }
        }

        /// <summary>
        /// DispFbProfPhoto property
        /// </summary>
        [DataMember]
        [DALColumn("display_facebook_profile_photo")]
        [WebApiNotExposed]
        public bool DispFbProfPhoto
        {
            get { return _dispFbProfPhoto; }
            set
            {
                MakeDirty();
                _dispFbProfPhoto = value;
            }
        }

        /// <summary>
        /// FacebookAppId property
        /// </summary>
        [DataMember]
        [DALColumn("facebook_app_id")]
        [WebApiNotExposed]
        public int FacebookAppId
        {
            get { return _fbAppId; }
            set
            {
                MakeDirty();
                _fbAppId = value;
            }
        }

        /// <summary>
        /// The RSS Feed for the public news.
        /// </summary>
        [DataMember]
        [WebApiNotExposed]
        public string PublicRssFeed
        {
            // Builds the feed link on first read when no value is stored; an explicit value set
            // through the setter always wins over the generated one.
            get 
            {
                if (string.IsNullOrEmpty(_publicRssFeed))
                {
                    // Without a school id no link is built, so the getter returns whatever is
                    // stored, null or empty.
                    if(school_id != null)
                    {
                        string hostAddress = null;
                        // Outside a web request there is no HttpContext, so the host stays null
                        // and GenerateFeedLink receives null as the host.
                        if (HttpContext.Current != null && HttpContext.Current.Request != null)
                            hostAddress = "http://" + HttpContext.Current.Request.Url.Host;
                        // The link is keyed on GroupId (the id or group_id column), not on
                        // group_id. The result is cached without calling MakeDirty, so reading
                        // this property does not mark the object as changed.
                        _publicRssFeed = FeedLinks.GenerateFeedLink(school_id.Value, 0, hostAddress, cEnum.FeedType.Category, GroupId);
                    }
                }
                // Once a link has been generated it is returned on every later read, even if
                // school_id or GroupId change afterwards.
                return _publicRssFeed; 
            }
            set
            {
                MakeDirty();
                _publicRssFeed = value;
            }
        }

       /// <summary>
       /// Has no DALColumn attribute and no MakeDirty call, so only callers set it; it is still
       /// serialized.
       /// </summary>
       [DataMember]
       public bool SelectedInd { get; set; }

        /// <summary>
        /// Gets the News Categories of the preset view for the specified user.
        /// </summary>
        /// <param name="schoolId">The ID of the current school</param>
        /// <param name="loggedInUserId">The User ID of the logged in user doing the lookup.</param>
        /// <returns></returns>
        public static List<NewsCategory> NewsCategoryList(int schoolId, int loggedInUserId)
        {
            // Also the result for the two early exits: no preset view row, or an empty news_groups
            // value.
            List<NewsCategory> newsCategoryList = new List<NewsCategory>();

            string newsGroups;
            // Only the first row of the preset view is read; the reader is disposed before the
            // second query opens.
            using(var reader = DbProviderFactory.GetDbProvider(schoolId).NewsPresetViewsGet(loggedInUserId))
            {
                if (!reader.Read()) 
                    return newsCategoryList;

                 // news_groups holds a comma-separated list of group ids, for example "3,7,12".
                 newsGroups = reader["news_groups"].ToString();
                if(string.IsNullOrEmpty(newsGroups))
                    return newsCategoryList;
            }
            // Splits on commas only. Tokens are not trimmed and empty entries are kept, so "3,,7"
            // yields "3", "" and "7", and "3, 7" yields " 7".
            string[] newsGroupArray = newsGroups.Split(','.ToString().ToCharArray());
            foreach (var newsGroup in newsGroupArray)
            {
                // Each entry starts with only category_id set from the token; the match below
                // reads group_id, so it relies on how that assignment fills the id.
                NewsCategory category = new NewsCategory() {category_id = newsGroup};
                newsCategoryList.Add(category);
            }

           
            // Maps each content-group id the user can see to its description. Add throws on a
            // repeated dd_id, so the query must return each id once.
            Dictionary<int, string> dataDictionary = new Dictionary<int, string>();
            using (var readerDD = DbProviderFactory.GetDbProvider(schoolId).ContentNewsGroupsGet(loggedInUserId))
            {
                while (readerDD.Read())
                {
                    var name = readerDD["dd_description"].ToString();
                    // The id column is converted with Convert.ToInt32, so a non-numeric or
                    // database-null value throws here.
                    var id = Convert.ToInt32(readerDD["dd_id"]);
                    dataDictionary.Add(id, name);
                }

                // Keeps the categories in the order the preset view lists them, but drops any
                // whose id the user cannot see. For example, with preset "3,7" and visible groups
                // {7:"Sports"}, the result is one category, 7 named "Sports".
                List<NewsCategory> nlist = new List<NewsCategory>();
                foreach (NewsCategory newsCategory in newsCategoryList)
                {
                    if (dataDictionary.ContainsKey(newsCategory.group_id))
                    {
                        // The name comes from the content-group query, because the preset view
                        // supplies only ids.
                        newsCategory.group_name = dataDictionary[newsCategory.group_id];
                        nlist.Add(newsCategory);
                    }
                }
                // The return happens inside the using block, so readerDD is disposed after the
                // list is built.
                return nlist;
            }
        }

        /// <summary>
        /// Gets a list of news content groups filtered for the specified user
        /// </summary>
        /// <param name="schoolId">The current school id</param>
        /// <param name="loggedInUserId">The user id to see the categories for.</param>
        /// <returns></returns>
        public static List<NewsCategory> NewsCategoryPageContentList(int schoolId, int loggedInUserId)
        {
            // Rows from the Facebook-specific content group query are mapped through the DALColumn
            // attributes, so only the columns present in that result fill properties.
            var reader = DbProviderFactory.GetDbProvider(schoolId).NewsContentGroupGetForFacebook(loggedInUserId);
            List<NewsCategory> groupList = cCBO.FillList<NewsCategory>(reader);
            return groupList;
        }

        /// <summary>
        /// Gets a list of news content groups filtered for the specified user
        /// </summary>
        /// <param name="schoolId">The current school id</param>
        /// <param name="loggedInUserId">The user id to see the categories for.</param>
        /// <returns></returns>
        public static List<NewsCategory> NewsCategoryListAll(int schoolId, int loggedInUserId)
        {
            // Same mapping as above, over the provider's full category list for the user.
            var reader = DbProviderFactory.GetDbProvider(schoolId).NewsCategoryListAll(loggedInUserId);
            List<NewsCategory> groupList = cCBO.FillList<NewsCategory>(reader);
            return groupList;
        }

        /// <summary>
        /// Gets a list of news content groups filtered for the specified user and matching the optional
        /// search parameter.
        /// </summary>
        /// <param name="schoolId">The current school id</param>
        /// <param name="loggedInUserId">The user id to see the categories for.</param>
        /// <param name="search">A search expression.</param>
        /// <param name="rowsPerPage">The rows per page.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <returns></returns>
        public static List<NewsCategory> PMNewsCategoriesGet(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            // search, rowsPerPage and pageNumber pass through unchanged, nulls included. Paging
            // columns such as max_page_num and total_rows land in MaxPageNum and TotalRows when
            // the result carries them.
            var reader = DbProviderFactory.GetDbProvider(schoolId).PMNewsCategoriesGet(loggedInUserId, search, rowsPerPage, pageNumber);
            List<NewsCategory> groupList = cCBO.FillList<NewsCategory>(reader);
            return groupList;
        }

        /// <summary>
        /// Gets a group list filtered for the specified user ID.  In this case, all group are in the 
        /// list.  Only the group_name, group_id, and view_name area filled.  This is for editing purposes and 
        /// will not contain the editing info.  Instead, the view_name is shown.
        /// </summary>
        /// <param name="schoolId">The ID of the current school</param>
        /// <param name="loggedInUserId">The User ID for the user we are getting the list for.</param>
        /// <returns></returns>
        public static List<NewsCategory> NewsCategoriesViewGet(int schoolId, int loggedInUserId)
        {
            // Rows carry the view-oriented columns described in the summary and are mapped by
            // FillList like the other list methods.
            var readerObj = DbProviderFactory.GetDbProvider(schoolId).NewsCategoriesViewGet(loggedInUserId);
            cList<NewsCategory> groupList = cCBO.FillList<NewsCategory>(readerObj);
            return groupList;
        }

        /// <summary>
        /// Looks up the News Category data for the specified category.
        /// </summary>
        /// <param name="categoryId">The database ID of the News Category to find.</param>
        /// <param name="schoolId">The ID of the current school</param>
        /// <param name="loggedInUserId">The User ID of the logged in user doing the lookup.</param>
        /// <returns></returns>
        public static NewsCategory NewsCategoryDetailView(int schoolId, int categoryId, int loggedInUserId)
        {
            // The lookup gets only the category id and the fixed argument 6 from this method;
            // loggedInUserId is not passed on.
            IDataReader newsCategoryDetailView = DbProviderFactory.GetDbProvider(schoolId).NewsCategoryDetailView(categoryId, 6);
            // FillType builds one category from the reader; a null result, meaning no matching
            // row, is returned as it is.
            NewsCategory groupItem = cCBO.FillType<NewsCategory>(newsCategoryDetailView);
            // school_id is set from the argument so that PublicRssFeed and the save and delete
            // methods, which all read school_id, work on the returned object.
            if (groupItem != null)
                groupItem.school_id = schoolId;

            return groupItem;
        }

        /// <summary>
        /// Creates a new News Category object in the database.
        /// </summary>
        /// <param name="loggedInUserId"></param>
        protected override int CreateObject(int loggedInUserId)
        {
            // group_id is cleared first, so the object passed to NewsCategorySave carries no id;
            // the id that call returns then becomes the category's id.
            group_id = 0;
            // The cast of the nullable school_id throws InvalidOperationException when no school
            // has been set.
            group_id = DbProviderFactory.GetDbProvider((int)school_id).NewsCategorySave(loggedInUserId, this);
            
            return group_id;
        }

        /// <summary>
        /// Saves News Category info to the database 
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            // Uses the same save call as CreateObject but keeps the current group_id, and stores
            // whatever id the call returns.
            group_id = DbProviderFactory.GetDbProvider((int)school_id).NewsCategorySave(loggedInUserId, this);
            return group_id;
        }

        /// <summary>
        /// Deletes the current object from database
        /// </summary>
        /// <param name="loggedInUserId"></param>
        protected override int DeleteObject(int loggedInUserId)
        {
            //if they tried to delete an object with id = 0, throw exception
            if (group_id < 1)
            {
                // Ids of zero or below are rejected before any database call, so neither rows nor
                // files are touched.
                throw new cBLException("News Category ID must be not null and greater than zero.", ExceptionCode.REQUIRED_DATA);
            }

            //delete the object
            using (var reader = DbProviderFactory.GetDbProvider((int)school_id).NewsCategoryDelete(loggedInUserId, group_id))
            {
                // The delete call returns a reader of the category's photo file names. The files are
                // removed only after the database delete, so a failing file removal never leaves
                // database rows that point to deleted files.
                RemoveNewsPhotoFiles(reader);
            }

            // Returns the id of the deleted category, which stays set on the object.
            return group_id;
        }

        /// <summary>
        /// Walks every row of the reader and deletes the named file from the school's news image
        /// folder.
        /// </summary>
        private void RemoveNewsPhotoFiles(IDataReader reader)
        {
            // The path is the configured root, then the school id, then "\news\"; for example,
            // root "D:\ftp\" and school 12 give "D:\ftp\12\news\". The root is concatenated
            // directly, so it must end with a separator.
            var filePath = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + school_id.Value + "\\news\\";

            // The loop consumes the whole reader; it is not reused after this method.
            while (reader.Read())
            {
                if (reader["file_name"] == null || reader["file_name"] == DBNull.Value)
                    continue;

                // Each delete is tried on its own, so one file that cannot be removed (locked, no
                // permission, bad path) does not stop the remaining files or undo the database
                // delete.
                try
                {
                    // File.Delete does nothing when the file does not exist, so file names already
                    // gone from disk cause no error.
                    File.Delete(filePath + reader["file_name"]);
                }
                catch (Exception)
                {
                }
            }
        }


        // Members that only NewsCategory.2.cs had (that copy stays out of the build).
        [DataMember]
        [DALColumn("group_name")]
        [WebApiNotExposed]
        public string GroupName { get; set; }
    }

}
