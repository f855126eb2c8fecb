/*
 * Holds a media album's data and the static operations that load, save, list and delete albums
 * through the school's data providers. Most fields are filled from provider result sets by cCBO,
 * and several derived properties build URLs, display dates or labels from them. List queries can
 * return one row per album and group, so AlbumGetList merges adjacent rows with the same album_id
 * into one album whose GroupList gathers the distinct groups. SectionMediaManage instead filters a
 * DataSet in memory by publish and expire dates against the school-adjusted clock and maps the
 * rows by hand. Results are stamped with the school id so that instance calls such as DeleteAlbum
 * can reach the right provider.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Web;
using System.Text;
using System.Globalization;
using Newtonsoft.Json;
using System.Xml.Serialization;

using sellaRel.nCommon;
using sellaRel.nSchoolInfo;
using sellaRel.nBlExceptions;
using sellaRel.nText;
using sellaRel.nSecurity;
using sellaRel.nScreenContext;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMedia;
using clEnum.cEnum;

namespace sellaRel.nMedia
{
    [DataContract(Namespace="")]
    public class Album : BaseObj, IAlbum
    {
        private string _album_name = "";
        private string _album_description = "";

        private string _cover_filename = "";
        private string _cover_caption = "";
        private string _cover_title = "";
        private int _cover_width = 0;
        private int _cover_height = 0;
        private int _num_views = 0;
        private bool _featured_ind = false;
        private int _content_id = 0;
        private DateTime? _feature_date = null;
        private DateTime? _feature_expire_date = null;

        private int _file_count = 0;
        private bool _allow_download = false;
        private DateTime? _pri_publish_date = null;
        private DateTime? _expire_date = null;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
            private string _expire_date_display;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _publish_date_display;

        private bool _feed_ind = false;

        /// <summary>
        /// Starts as an empty list rather than null so CombineDupRowsIntoLists can add groups to a
        /// freshly filled album without a null check.
        /// </summary>
        private List<GroupItem> _groupList = new List<nCommon.GroupItem>();

        private string _FilenameUrl = "";

        [DataMember(Name = "AlbumId")]
        public int album_id
        {
            // Wraps the base internal_id, so an album with no id reads as 0; callers such as
            // DeleteObject use that to reject unsaved albums.
            get
            {
                if (internal_id.HasValue)
                {
                    return internal_id.Value;
                }
                else
                {
                    return 0;
                }
            }
            set { internal_id = value; }
        }
        [DALColumn("album")]
        [DataMember(Name = "AlbumName")]
        public string album_name
        {
            get { return _album_name; }
            set { _album_name = value; }
        }

        [DataMember(Name = "AlbumDescription")]
        [DALColumn("album_description")]
        [DALColumn("long_description")]
        public string album_description
        {
            get { return _album_description; }
            set { _album_description = value; }
        }
        [DataMember(Name = "ContentId")]
        public int content_id
        {
            get { return _content_id; }
            set { _content_id = value; }
        }
        [DALColumn("cover_file_path")]
        [DataMember]
        public string CoverFilePath { get; set; }
        [DALColumn("file_path")]
        [DataMember]
        public string FilePath { get; set; }
        [DataMember(Name = "CoverFilename")]
        [WebApiNotExposed]
        public string cover_filename
        {
            get { return _cover_filename; }
            set { _cover_filename = (value); }
        }
        [DataMember(Name = "CoverFilenameUrl")]
        public string cover_filename_URL
        {
            get
            {
                // Both parts must be non-empty; otherwise the URL is "" rather than a half path.
                if ((string.IsNullOrEmpty(CoverFilePath)) ||
                    (string.IsNullOrEmpty(cover_filename)))
                {
                    return "";
                }
                else
                {
                    // Plain concatenation with no separator added, so CoverFilePath must already
                    // end with its own delimiter, e.g. "/media/" + "a.jpg" gives "/media/a.jpg".
                    return CoverFilePath + cover_filename;
                }
            }
            // The empty setter discards any assigned value, so the URL is always derived from
            // CoverFilePath and cover_filename.
            set
            {
            }
        }
        [DataMember(Name = "CoverCaption")]
        public string cover_caption
        {
            get { return _cover_caption; }
            set { _cover_caption = value; }
        }
        [DataMember(Name = "CoverTitle")]
        public string cover_title
        {
            get { return _cover_title; }
            set { _cover_title = value; }
        }
        [DataMember(Name = "CoverWidth")]
        public int cover_width
        {
            get { return _cover_width; }
            set { _cover_width = value; }
        }
        [DataMember(Name = "CoverHeight")]
        public int cover_height
        {
            get { return _cover_height; }
            set { _cover_height = value; }
        }
        [DataMember(Name = "NumberOfViews")]
        public int num_views
        {
            get { return _num_views; }
            set { _num_views = value; }
        }
        [DataMember(Name = "Featured")]
        public bool featured_ind
        {
            get { return _featured_ind; }
            set { _featured_ind = value; }
        }
        [DataMember(Name = "FeatureDate")]
        [DALColumn("feature_date")]
        public DateTime? feature_date
        {
            get { return _feature_date; }
            set { _feature_date = value; }
        }
        [DataMember(Name = "FeatureExpireDate")]
        [DALColumn("feature_expire_date")]
        public DateTime? feature_expire_date
        {
            get { return _feature_expire_date; }
            set { _feature_expire_date = value; }
        }
        [DataMember(Name = "FileCount")]
        public int file_count
        {
            get { return _file_count; }
            set { _file_count = value; }
        }
        [DataMember(Name = "AllowDownload")]
        [DALColumn("allow_download")]
        [WebApiNotExposed]
        public bool allow_download
        {
            get { return _allow_download; }
            set { _allow_download = value; }
        }


        [DataMember(Name = "PublishDate")]
        [DALColumn("publish_date")]
        [DALColumn("pri_publish_date")]
        public DateTime? pri_publish_date
        {
            get { return _pri_publish_date; }
            set { _pri_publish_date = value; }
        }
        [DataMember(Name = "ExpireDate")]
        [DALColumn("expire_date")]
        public DateTime? expire_date
        {
            get { return _expire_date; }
            set { _expire_date = value; }
        }
        [DataMember(Name = "PublishDateDisplay")]
        public string PublishDateDisplay
        {
            get
            {
                // DateTime.MinValue is treated the same as no date, so an unset column yields ""
                // instead of a year-one date.
                if ((!_pri_publish_date.HasValue) || (_pri_publish_date.Value == DateTime.MinValue))
                {
                    return "";
                }
                else
                {
                    // Formats with the thread's current culture via ToShortDateString and keeps
                    // the result in the backing field as well as returning it.
                    return _publish_date_display = _pri_publish_date.Value.ToShortDateString();
                }
            }
            set { _publish_date_display = value; }
        }
        [DataMember(Name = "ExpireDateDisplay")]
        public string ExpireDateDisplay
        {
            get
            {
                // Same rule as PublishDateDisplay: a missing or MinValue expire date shows as "".
                if ((!_expire_date.HasValue) || (_expire_date.Value == DateTime.MinValue))
                {
                    return "";
                }
                else
                {
                    return _expire_date_display = _expire_date.Value.ToShortDateString();
                }
            }
            set { _expire_date_display = value; }
        }

        [WebApiNotExposed]
        public bool feed_ind
        {
            get { return _feed_ind; }
            set { _feed_ind = value; }
        }


        [DBNotExposed]
        [DataMember(Name = "GroupList")]
        [WebApiNotExposed]
        public List<GroupItem> GroupList
        {
            get { return _groupList; }
            set { _groupList = value; }
        }

        [DataMember(Name = "GroupName")]
        [DALColumn("group_name")]
        [WebApiNotExposed]
        public string group_name { get; set; }

        [WebApiNotExposed]
        [DALColumn("group_id")]
        [DataMember(Name = "GroupId")]
        public int group_id { get; set; }

        [WebApiNotExposed]
        public AssociationEnum association_id { get; set; }

        [WebApiNotExposed]
        public bool has_view_page { get; set; }
        [WebApiNotExposed]
        public bool publish_group_to_user { get; set; }
        [WebApiNotExposed]
        public bool allow_edit { get; set; }

        [WebApiNotExposed]
        [DataMember(Name = "LargeFilename")]
        public string large_filename { get; set; }
        [WebApiNotExposed]
        public int large_width { get; set; }
        [WebApiNotExposed]
        public int large_height { get; set; }
        [DataMember(Name = "ContentLabel")]
        public string ContentLabel
        {
            get
            {
                // Casts the raw content_id to ContentEnum; an id with no matching enum member
                // prints as its number, e.g. "999".
                return ((ContentEnum)content_id).ToString();
            }
        }
        [DataMember(Name = "FilenameUrl")]
        public string FilenameUrl
        {
            get
            {
                // With no FilePath the backing field is returned; with one, the URL is FilePath
                // joined directly to large_filename, so the path needs its own trailing separator.
                if (string.IsNullOrEmpty(FilePath))
                {
                    return _FilenameUrl;
                }
                else
                {
                    return FilePath + large_filename;
                }
            }
            set { _FilenameUrl = ""; }
        }

        [DataMember(Name = "LongDescriptionInd")]
        [DALColumn("long_description_ind")]
        public int LongDescriptionInd { get; set; }

        [DataMember(Name = "PhotoCaptionInd")]
        [DALColumn("photo_caption_ind")]
        public int PhotoCaptionInd { get; set; }

        [DataMember(Name = "PhotoDescriptionInd")]
        [DALColumn("photo_description_ind")]
        public int PhotoDescriptionInd { get; set; }

        [DataMember(Name = "PhotoTitleInd")]
        [DALColumn("photo_title_ind")]
        public int PhotoTitleInd { get; set; }
        [DALColumn("max_photo")]
        [DataMember(Name = "maxPhoto")]
        public int maxPhoto { get; set; }

        [WebApiNotExposed]
        public int ContextLabelID { get; set; }
        [WebApiNotExposed]
        public int ContextValue { get; set; }
        [WebApiNotExposed]
        public int DeleteOption { get; set; }

        [WebApiNotExposed]
        public int RemoveCategoryId  { get; set; }
        [WebApiNotExposed]
        public int SortOrder { get; set; }

        [DataMember(Name = "Files")]
        public List<FileItem> Files { get; set; }

        [WebApiNotExposed]
        [DataMember(Name = "ProcessedCount")]
        public int proc_count { get; set; }

        [WebApiNotExposed]
        [DataMember(Name = "InProcessCount")]
        public int in_proc_count { get; set; }

        public static Album AlbumGetById(int schoolId, int loggedInUserId, int albumId)
        {
            // Ids of zero or below are rejected before any provider is created.
            if (albumId <= 0)
            {
                throw new cBLException("albumId must be greater than zero",
                    ExceptionCode.FacadeServerError);
            }
            else
            {
                IDbDataProviderForCMPhoto db = (IDbDataProviderForCMPhoto)DbProviderFactory.GetDbProvider(schoolId);
                // The same AlbumGetList provider call serves AlbumGetListByCategoryId; here
                // int.MinValue goes in the group slot and the album id is passed, and FillType
                // yields a single album.
                return cCBO.FillType<Album>(db.AlbumGetList(loggedInUserId, int.MinValue, albumId));
            }
        }
        public static List<Album> AlbumGetListByCategoryId(int schoolId, int loggedInUserId, string associationGroupId)
        {
            // The view is logged before the id is parsed, so a malformed id is still logged.
            cLogger.LogBLAction(schoolId, loggedInUserId, "AlbumGetListByCategoryId", ActionType.View);
            // Takes the second underscore-separated segment as the group id, e.g. "x_12" gives 12;
            // a string with no underscore throws IndexOutOfRangeException and a non-numeric
            // segment throws FormatException.
            int assocGroupId = int.Parse(associationGroupId.Split('_')[1]);
            IDbDataProviderForCMPhoto db = (IDbDataProviderForCMPhoto)DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<Album>(db.AlbumGetList(loggedInUserId, assocGroupId, int.MinValue));
        }
        public static List<Album> AlbumGetList(int schoolId, int loggedInUserId, ContentEnum contentId,
            string includeGroupsXml, MediaPageSettings.ViewByOptions viewBy, DateTime? startDate, 
            DateTime? endDate, bool onMessageInd)
        {
            // Association is -1 for a signed-in user and 0 when loggedInUserId is 0, then cast to
            // AssociationEnum for the provider call.
            int association = -1;
            if (loggedInUserId == 0) association = 0;

            IDbDataProviderForMedia dbProvider = (IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId);
            List<Album> albumList = cCBO.FillList<Album>(dbProvider.MediaAlbumGet(loggedInUserId, 1, (AssociationEnum)association,
                contentId, null, includeGroupsXml, false, (int)viewBy, startDate, endDate, onMessageInd));

            // The provider may return one row per album and group, so rows are merged into one
            // album per id with a GroupList.
            List<Album> aList = CombineDupRowsIntoLists(schoolId, albumList);
            return aList;
        }

        public static Dictionary<string, string> SaveToAlbum(int schoolId, int loggedInUserId, int? albumId, string albumTitle, 
            string albumDescription, DateTime publishDate, DateTime purgeDate, string groupXML, string photoXML)
        {
            var resultDict = new Dictionary<string, string>();

            // A null albumId means create: it is sent as 0, and a title is required in that case
            // only.
            if (!albumId.HasValue)
            {
                albumId = 0;
                if (string.IsNullOrEmpty(albumTitle))
                {
                    throw new cBLException("albumTitle is required when creating a new album.",
                        ExceptionCode.AlbumIdRequired);
                }
            }

            IDbDataProviderForCMPhoto dbProvider = (IDbDataProviderForCMPhoto)DbProviderFactory.GetDbProvider(schoolId);
            DataSet resultSet = dbProvider.PhotoItemAdd(loggedInUserId, albumId.Value, albumTitle, 
                albumDescription, publishDate, purgeDate, groupXML, photoXML);
            // Only the first row of the first two tables is read: album_id from table 0 and the
            // photo's id and file names from table 1. With fewer than two tables the dictionary
            // comes back empty.
            if ((resultSet != null) && (resultSet.Tables.Count >= 2))
            {
                resultDict.Add("album_id", resultSet.Tables[0].Rows[0]["album_id"].ToString());
                resultDict.Add("photo_id", resultSet.Tables[1].Rows[0]["id"].ToString());
                resultDict.Add("orig_filename", resultSet.Tables[1].Rows[0]["orig_filename"].ToString());
                resultDict.Add("s_filename", resultSet.Tables[1].Rows[0]["s_filename"].ToString());
                resultDict.Add("t_filename", resultSet.Tables[1].Rows[0]["t_filename"].ToString());
                resultDict.Add("z_filename", resultSet.Tables[1].Rows[0]["z_filename"].ToString());
            }
            return resultDict;
        }

        public static List<Album> AttachedMediaGet(int schoolId, int loggedInUserId, int contentId, int contentPk)
        {
            IDbDataProviderForMedia dbProvider = (IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId);
            List<Album> attachedMedia = cCBO.FillList<Album>(dbProvider.MediaAttachedGet(loggedInUserId,
                contentId, contentPk));

            // Each item gets the caller's school id so later instance calls can route to the same
            // school's provider.
            foreach (Album item in attachedMedia)
            {
                item.school_id = schoolId;
            }
            return attachedMedia;
        }

        /// <summary>
        /// Since some entries retrieved from the database contain multiple rows (one row
        /// for every group/category formerly associated with the entry, this function
        /// combines those rows into entries that contain lists.
        /// </summary>
        /// <param name="albumList"></param>
        /// <returns></returns>
        private static List<Album> CombineDupRowsIntoLists(int schoolId, List<Album> albumList)
        {
            List<Album> mediaList = new List<Album>();
            Album prevItem = new Album();

            // The sentinel id -1 makes the first row always start a new album.
            prevItem.album_id = -1;

            int i = 0;
            foreach (Album item in albumList)
            {
                item.school_id = schoolId;
                // A new id makes this row the album kept in the result; later rows with the same
                // id only add their group to it.
                if (item.album_id != prevItem.album_id)
                {
                    i++;
                    mediaList.Add(item);
                    prevItem = item;
                    // The kept album's own group columns become its first GroupList entry, unless
                    // the list already has that association and group pair.
                    if (!ContainsGroup(prevItem.GroupList, item.association_id, item.group_id))
                    {
                        prevItem.GroupList.Add(new GroupItem()
                        {
                            group_name = item.group_name,
                            group_id = item.group_id,
                            association_id = item.association_id,
                            publish_group_link = item.publish_group_to_user,
                            allow_edit = item.allow_edit
                        });
                    }
                }
                else
                {
                    // Duplicate rows add their group only if that association and group pair is
                    // not already listed, so repeated pairs collapse to one entry.
                    if (!ContainsGroup(prevItem.GroupList, item.association_id, item.group_id))
                    {
                        prevItem.GroupList.Add(new GroupItem()
                        {
                            group_name = item.group_name,
                            group_id = item.group_id,
                            association_id = item.association_id,
                            publish_group_link = item.publish_group_to_user,
                            allow_edit = item.allow_edit
                        });
                    }
                }
            }
            return mediaList;
        }
        private static bool ContainsGroup(List<GroupItem> groupList, AssociationEnum associationId, int groupId)
        {
            // Linear match on both association_id and group_id; the same group_id under another
            // association counts as a different group.
            foreach (GroupItem item in groupList)
            {
                if ((item.association_id == associationId) &&
                    (item.group_id == groupId))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Deletes this object.
        /// </summary>
        /// <returns></returns>
        public int DeleteAlbum()
        {
            // Deletes as the user recorded in last_modify_user_id, so that value must be set on
            // the object before calling.
            return DeleteObject(last_modify_user_id.Value);
        }
        protected override int DeleteObject(int loggedInUserId)
        {
            // Unsaved albums read as id 0 through album_id and are rejected before logging or any
            // provider call.
            if (album_id <= 0)
            {
                throw new cBLException("Album ID is Required for Delete: " + GetType().Name,
                    ExceptionCode.AlbumIdRequired);
            }

            // Uses school_id.Value, so the album must carry a school id, as the list methods here
            // set.
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AlbumDelete", ActionType.Delete);

            IDbDataProviderForMedia dbProvider =
                (IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(school_id.Value);
            // Passes the extra settings RemoveCategoryId, ContextLabelID, ContextValue and
            // DeleteOption straight through, so they must be set on the instance beforehand. The
            // method returns 0 after the provider call completes.
            dbProvider.MediaAlbumDelete(loggedInUserId, Convert.ToInt32(content_id), album_id,
                RemoveCategoryId, ContextLabelID, ContextValue, DeleteOption);
            return (0);
        }

        public static List<FileItem> MediaAlbumFilesGet(int schoolId, int albumId, int fileId, bool processedOnly)
        {
            IDbDataProviderForMedia dbProvider = (IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId);
            List<FileItem> mediaList = cCBO.FillList<FileItem>(dbProvider.MediaAlbumFilesGet(albumId, fileId, processedOnly));

            return mediaList;
        }

        public static Album MediaAlbumView(int schoolId, int loggedInUserId, int albumId, bool logView, 
            bool processedOnly, string ftpSubDir)
        {
            IDbDataProviderForMedia dbProvider = (IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId);
            // Expects four tables in order: album header, groups, files and tags, with each tag
            // row's first column naming a file id and its second the tag text.
            DataSet ds = dbProvider.MediaAlbumView(loggedInUserId, albumId, logView, processedOnly);
            Album album = cCBO.FillType<PhotoAlbum>(ds.CreateDataReader(ds.Tables[0]));
            album.GroupList = cCBO.FillList<GroupItem>(ds.CreateDataReader(ds.Tables[1]));
            album.Files = cCBO.FillList<FileItem>(ds.CreateDataReader(ds.Tables[2]));
            // Each file inherits the album's title, caption and description indicator settings and
            // the caller's FTP subdirectory.
            foreach (FileItem item in album.Files)
            {
                item.FtpSubdir = ftpSubDir;
                item.PhotoTitleInd = album.PhotoTitleInd;
                item.PhotoCaptionInd = album.PhotoCaptionInd;
                item.PhotoDescriptionInd = album.PhotoDescriptionInd;
                // A fresh reader over the whole tag table is opened for every file and only rows
                // whose file id matches are kept, so the work grows with files times tags.
                var tagReader = ds.CreateDataReader(ds.Tables[3]);
                item.TagList = new List<string>(1000);
                while (tagReader.Read())
                {
                    if (item.Id == (int)tagReader.GetValue(0)) 
                    {
                        item.TagList.Add(tagReader.GetString(1));
                    }
                }
            }

            return album;
        }
        public static List<Album> MediaFeaturedGet(int schoolId, int loggedInUserId, int? startAt, int? endAt)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "NewsFeaturedGet", ActionType.View);

            IDataReader reader = ((IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId)).
                MediaFeaturedGet(loggedInUserId, schoolId, startAt, endAt);
            List<Album> aList = cCBO.FillList<Album>(reader);

            // Stamps the school id on each album, as the other list methods here do.
            aList.ForEach(n => n.school_id = schoolId);

            return aList;
        }


        public static List<Album> SectionMediaGet(int schoolId, int loggedInUserId, int displayGroups, int association,
            int contentId, int pk, bool onlyShowPublic, int viewBy)
        {
            var albumList = cCBO.FillList<Album>(((IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId)).
                SectionMediaGet(loggedInUserId, displayGroups, association, contentId, pk, onlyShowPublic, viewBy));

            // Sets school_id so instance operations on these albums can reach the school's
            // provider.
            foreach (Album album in albumList)
            {
                album.school_id = schoolId;
            }
            return albumList;
        }

        public static List<Album> SectionMediaManage(int schoolId, int loggedInUserId,
            int contentId, int contextLabelId, int contextValue, bool active, bool future, bool expired, int? groupId)
        {

            List<Album> albumList = new List<Album>();

            // Without an explicit group, the group is looked up from the context label and content
            // type through GetGroupID.
            if (!groupId.HasValue)
            {
                groupId = GetGroupID(schoolId, contextLabelId, contentId);
            }
            DataSet ds = ((IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId)).SectionMediaManage(contentId,
                groupId.Value, contextLabelId, contextValue);
            // An empty first table returns an empty list without loading school settings.
            if (ds.Tables[0].Rows.Count > 0)
            {
                #region Filter Rows
                DataView dv = new DataView(ds.Tables[0]);
                // The base clause keeps only rows that have an album; every other clause is
                // appended after it with " And ".
                StringBuilder rowFilter = new StringBuilder("album_id is not null");

                SchoolParams sp = SchoolParams.SchoolParamsGet(schoolId, loggedInUserId);
                // Dates are compared against server time shifted by the school's HoursFromServer,
                // not raw server time.
                DateTime adjustedTime = System.DateTime.Now.AddHours(sp.HoursFromServer);

                // if all true, don't need any filter
                if (active && future && expired)
                { }
                else
                {
                    // A fixed en-US culture formats the time so the date literals inside # ... #
                    // in the filter do not change with the server's culture.
                    CultureInfo ci = new CultureInfo("en-US");
                    rowFilter.Append(" And ");
                    // Two selected states are ORed together; one state uses its clause alone. For
                    // example, active only with a time of t gives "album_id is not null And
                    // ISNULL(expire_date,#t#) >= #t# and ISNULL(publish_date,#t#) <= #t#".
                    if (active && future)
                    {
                        rowFilter.Append("((" + GetActiveCompare(adjustedTime, ci) + ") or (");
                        rowFilter.Append(GetFutureCompare(adjustedTime, ci) + "))");
                    }
                    else if (active && expired)
                    {
                        rowFilter.Append("((" + GetActiveCompare(adjustedTime, ci) + ") or (");
                        rowFilter.Append(GetExpiredCompare(adjustedTime, ci) + "))");
                    }
                    else if (future && expired)
                    {
                        rowFilter.Append("((" + GetFutureCompare(adjustedTime, ci) + ") or (");
                        rowFilter.Append(GetExpiredCompare(adjustedTime, ci) + "))");
                    }
                    else if (active)
                    {
                        rowFilter.Append(GetActiveCompare(adjustedTime, ci));
                    }
                    else if (future)
                    {
                        rowFilter.Append(GetFutureCompare(adjustedTime, ci));
                    }
                    else if (expired)
                    {
                        rowFilter.Append(GetExpiredCompare(adjustedTime, ci));
                    }
                    else
                    {
                        // With no state selected this contradicts the base "album_id is not null",
                        // so no rows pass.
                        rowFilter.Append("album_id is null");
                    }
                }
                dv.RowFilter = rowFilter.ToString();
                #endregion
                if (dv.Count > 0)
                {
                    Album album = null;
                    // Rows are mapped by hand rather than through cCBO, and each row becomes its
                    // own album with no merging of duplicate album ids.
                    foreach (DataRowView drv in dv)
                    {
                        album = new Album();
                        albumList.Add(album);

                        // Accepts either group_id or category_id, and group_name or category,
                        // depending on which columns the result set has; with neither, the
                        // defaults stay.
                        if (dv.Table.Columns.Contains("group_id"))
                        {
                            album.group_id = cNull.CheckNullInteger(drv["group_id"]);
                        }
                        else if (dv.Table.Columns.Contains("category_id"))
                        {
                            album.group_id = cNull.CheckNullInteger(drv["category_id"]);
                        }
                        if (dv.Table.Columns.Contains("group_name"))
                        {
                            album.group_name = cNull.CheckNull(drv["group_name"]);
                        }
                        else if (dv.Table.Columns.Contains("category"))
                        {
                            album.group_name = cNull.CheckNull(drv["category"]);
                        }

                        album.album_id = cNull.CheckNullInteger(drv["album_id"]);
                        album.album_name = cNull.CheckNull(drv["album"]);
                        album.CoverFilePath = cNull.CheckNull(drv["cover_file_path"]);
                        album.cover_filename = cNull.CheckNull(drv["cover_filename"]);
                        album.FilePath = cNull.CheckNull(drv["file_path"]);
                        album.large_filename = cNull.CheckNull(drv["large_filename"]);
                        album.num_views = cNull.CheckNullInteger(drv["num_views"]);
                        album.file_count = cNull.CheckNullInteger(drv["file_count"]);
                        album.proc_count = cNull.CheckNullInteger(drv["proc_count"]);
                        album.in_proc_count = cNull.CheckNullInteger(drv["in_proc_count"]);
                        album.allow_download = cNull.CheckNullBoolean(drv["allow_download"]);
                        album.school_id = schoolId;

                        // The date columns are read only when not DBNull, leaving the property
                        // null so the display getters return "".
                        if (!Convert.IsDBNull(drv["publish_date"]))
                        {
                            album.pri_publish_date = (DateTime)drv["publish_date"];
                        }
                        if (!Convert.IsDBNull(drv["expire_date"]))
                        {
                            album.expire_date = (DateTime)drv["expire_date"];
                        }
                    }
                }
            }
            return albumList;
        }

        public static int GetGroupID(int schoolId, int contextLabelId, int contentId)
        {
            string assoc = "";
            // Maps the content type to an association code for the provider lookup; 166 and any
            // unlisted content id pass an empty code.
            switch (contentId)
            {
                case 31: // a/v
                    assoc = "P";
                    break;
                case 165: // documents
                    assoc = "AD";
                    break;
                case 167: // media galleries
                    assoc = "VD";
                    break;
                case 166:
                    break;
            }
            return ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).TextGroupIDGet(contextLabelId, assoc);
        }

        private static string GetActiveCompare(DateTime adjustedTime, CultureInfo ci)
        {
            // A null expire_date or publish_date is replaced by the current time, so an album with
            // no expiry never counts as expired and one with no publish date counts as already
            // published.
            return ("ISNULL(expire_date,#" + adjustedTime.ToString(ci) + "#) >= #" +
                adjustedTime.ToString(ci) + "# and ISNULL(publish_date,#" + adjustedTime.ToString(ci) + "#) <= #" + adjustedTime.ToString(ci) + "#");
        }
        private static string GetFutureCompare(DateTime adjustedTime, CultureInfo ci)
        {
            // Only rows with a publish date later than now match; a null publish date never counts
            // as future.
            return ("publish_date > #" + adjustedTime.ToString(ci) + "#");
        }
        private static string GetExpiredCompare(DateTime adjustedTime, CultureInfo ci)
        {
            // Only rows whose expire date has passed match; a null expire date never counts as
            // expired.
            return ("expire_date < #" + adjustedTime.ToString(ci) + "#");
        }
    }
}
