/*
 * Models a media album as a serializable object and supplies static operations that fetch, log,
 * delete, filter and add to albums through a database provider chosen by school id. Most reads go
 * through the cCBO fill helpers and then stamp school_id on each result, so later instance calls
 * such as DeleteObject reach the same school's provider. MediaAlbumGet returns one row per album
 * and group, and CombineDupRowsIntoLists folds those rows into one album each with a GroupList.
 * SectionMediaManage narrows a raw table with a date filter built from the school's local time and
 * then maps rows by hand. MediaAlbumView builds one album from four result tables, and SaveToAlbum
 * returns the ids and filenames produced by a photo upload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMedia;
using sellaRel.nCommon;
using sellaRel.nBlExceptions;
using clEnum;
using sellaRel.nSchoolInfo;

namespace sellaRel.nMedia
{
    /// <summary>
    /// Summary description for Album.
    /// </summary>
    [DataContract(Namespace = "")]
    public class Album : BaseObj, IAlbum
    {
        #region Private Fields
        private int _content_id;
        private string _album_name = "";
        private string _album_description = "";
        private string _cover_filename = "";
        private string _cover_caption = "";
        private string _cover_title = "";
        private int _cover_width;
        private int _cover_height;
        private int _num_views;
        private bool _featured_ind;
        private Nullable<DateTime> _feature_date;
        private Nullable<DateTime> _feature_expire_date;
        private Nullable<DateTime> _pri_publish_date = null;
        private Nullable<DateTime> _expire_date = null;
        private int _file_count;
        private bool _allow_download;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _expire_date_display;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _publish_date_display;
            
        private bool _feed_ind;

        /// <summary>
        /// Starts as an empty list rather than null, so CombineDupRowsIntoLists can add to the
        /// GroupList of a freshly filled album without a null check.
        /// </summary>
        private List<GroupItem> _groupList = new List<GroupItem>();
        private string _FilenameUrl = ""; 
        #endregion

        #region Public Properties
        #region Album Properties
        [DataMember(Name="AlbumId")]
        public int album_id
        {
		    // Backed by the inherited internal_id, and a null id reads as 0. This is why the
		    // lookup and delete methods treat any value of 0 or below as missing.
		    get { return internal_id == null ? 0 : (int)internal_id; }
		    set { internal_id = value; }
		}

        [DataMember(Name = "AlbumName")]
        [DALColumn("album")]
        public string album_name
        {
		    get { return _album_name; }
		    set { _album_name = value; }
		}

        [DALColumn("long_description")]
        [DALColumn("album_description")]
        [DataMember(Name="AlbumDescription")]
        public string album_description
        {
		    get { return _album_description; }
		    set { _album_description = value; }
		}

        [DataMember(Name = "ContentId")]
        public int content_id { 
		    get{return _content_id;}
		    set{_content_id = value;}
		    }

        [DALColumn("cover_file_path")]
        [DataMember]
        public string CoverFilePath { get; set; }

        [DataMember]
        [DALColumn("file_path")]
        public string FilePath { get; set; }

        [DataMember(Name="CoverFilename")]
        [WebApiNotExposed]
        public string cover_filename
        {
		    get { return _cover_filename; }
		    set { _cover_filename = value; }
		}
		
	    [DataMember(Name="CoverFilenameUrl")]
        public string cover_filename_URL
        {
		    get 
		    {
		        // No separator is inserted, so CoverFilePath must already end with one: path "p/"
		        // and name "c.jpg" give "p/c.jpg". If either part is null or empty the result is
		        // the empty string.
		        if (string.IsNullOrEmpty(CoverFilePath) || string.IsNullOrEmpty(cover_filename))
		            return "";

		        return CoverFilePath + cover_filename;
		    }
            set { }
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

        [DataMember(Name="CoverWidth")]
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
        public Nullable<DateTime> feature_date
        {
		    get { return _feature_date; }
		    set { _feature_date = value; }
		}

        [DALColumn("feature_expire_date")]
        [DataMember(Name = "FeatureExpireDate")]
        public Nullable<DateTime> feature_expire_date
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

        [WebApiNotExposed]
        [DataMember(Name = "AllowDownload")]
        [DALColumn("allow_download")]
        public bool allow_download
        {
		    get { return _allow_download; }
		    set { _allow_download = value; }
		}

        [DataMember(Name = "PublishDate")]
        [DALColumn("pri_publish_date")]
        [DALColumn("publish_date")]
        public Nullable<DateTime> pri_publish_date
        {
		    get { return _pri_publish_date; }
		    set { _pri_publish_date = value; }
		}
		
        [DataMember(Name="ExpireDate")]
        [DALColumn("expire_date")]
        public Nullable<DateTime> expire_date
		{
		    get { return _expire_date; }
		    set { _expire_date = value; }
		}

        [DataMember(Name = "PublishDateDisplay")]
        public string PublishDateDisplay
		{
            // Formats with the current thread culture's short date pattern and also stores the
            // text in the backing field. A null date and DateTime.MinValue both display as an
            // empty string.
            get { return _pri_publish_date.HasValue && _pri_publish_date.Value != DateTime.MinValue ?
                    _publish_date_display = _pri_publish_date.Value.ToShortDateString() : ""; }
            set { _publish_date_display = value; }
		}
		
        [DataMember(Name="ExpireDateDisplay")]
        public string ExpireDateDisplay
		{
            // Same rule as PublishDateDisplay: a null date or DateTime.MinValue gives an empty
            // string, and any other date gives the current culture's short date.
            get { return _expire_date.HasValue && _expire_date.Value != DateTime.MinValue ?
                    _expire_date_display = _expire_date.Value.ToShortDateString() : ""; }
            set { _expire_date_display = value; }
		}

        [WebApiNotExposed]
        public bool feed_ind
        {
		    get { return _feed_ind; }
		    set { _feed_ind = value; }
		}
        #endregion

        #region Misc Properties
        [DataMember(Name = "GroupList")]
        [DBNotExposed]
        [WebApiNotExposed]
        public List<GroupItem> GroupList
        {
		    get { return _groupList; }
		    set { _groupList = value; }
		}
        
        [DataMember(Name="GroupName")]
        [WebApiNotExposed]
        [DALColumn("group_name")]
        public string group_name{ get; set; }

        [DALColumn("group_id")]
        [DataMember(Name="GroupId")]
        [WebApiNotExposed]
        public int group_id { get; set; }

        [WebApiNotExposed]
        public cEnum.AssociationEnum association_id { get; set; }

        [WebApiNotExposed]
        public bool has_view_page { get; set; }

        [WebApiNotExposed]
        public bool publish_group_to_user { get; set; }

        [WebApiNotExposed]
        public bool allow_edit { get; set; }
        #endregion

        #region Extra for BO only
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
            // Casts the numeric content id to ContentEnum and returns the member name. An id with
            // no matching member comes back as its digits, as Enum.ToString does.
            get { return ((cEnum.ContentEnum)content_id).ToString(); }
        }
        
        [DataMember(Name="FilenameUrl")]
        public string FilenameUrl
        {
            get
            {
                // When FilePath is empty this returns the backing field. Otherwise it joins
                // FilePath and large_filename with no separator between them.
                return string.IsNullOrEmpty(FilePath) ? _FilenameUrl : FilePath + large_filename;
            }
            set
            {
                _FilenameUrl = "";
            }
        }
        
        [DataMember(Name="LongDescriptionInd")]
        [DALColumn("long_description_ind")]
        public int LongDescriptionInd { get; set; }

        [DataMember(Name="PhotoCaptionInd")]
        [DALColumn("photo_caption_ind")]
        public int PhotoCaptionInd { get; set; }
        
        [DataMember(Name="PhotoDescriptionInd")]
        [DALColumn("photo_description_ind")]
        public int PhotoDescriptionInd { get; set; }
        
        [DataMember(Name="PhotoTitleInd")]
        [DALColumn("photo_title_ind")]
        public int PhotoTitleInd { get; set; }

        [DataMember(Name = "maxPhoto")]
        [DALColumn("max_photo")]
        public int maxPhoto { get; set; }

        [WebApiNotExposed]
        public int ContextLabelID { get; set; }

        [WebApiNotExposed]
        public int ContextValue { get; set; }

        /// <summary>
        /// 0 = Management Album
        /// 1 = Category Delete 
        /// 2 = Album Remove Only
        /// </summary>
        [WebApiNotExposed]
        public int DeleteOption { get; set; }

        [WebApiNotExposed]
        public int RemoveCategoryId { get; set; }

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
        #endregion
        #endregion

        #region Create
        public static Album AlbumGetById(int schoolId, int loggedInUserId, int albumId)
        {
            // Rejects zero and negative ids before any database work and raises the input-required
            // code.
            if (albumId <= 0)
            {
                throw new cBLException("albumId must be greater than zero",  ExceptionCode.InputPkRequired);
            }

            IDbDataProviderForCMPhoto pro = DbProviderFactory.GetDbProvider(schoolId);
            // Uses the same provider call as AlbumGetListByCategoryId with the roles swapped. Here
            // int.MinValue fills the group argument and the album id is supplied, and FillType
            // turns the reader into one Album.
            return cCBO.FillType<Album>(pro.AlbumGetList(loggedInUserId, int.MinValue, albumId));
        }

        /// <summary>
        /// Log the view of the album
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="albumId"></param>
        /// <returns></returns>
        public static Album LogView(int schoolId, int albumId)
        {
            if (albumId <= 0)
            {
                throw new cBLException("albumId must be greater than zero", ExceptionCode.InputPkRequired);
            }

            IDbDataProviderForCMPhoto pro = DbProviderFactory.GetDbProvider(schoolId);
            // Returns the album as the provider reports it after the view is recorded.
            return cCBO.FillType<Album>(pro.AlbumLogView(albumId));
        }

        public static List<Album> AlbumGetListByCategoryId(int schoolId, int loggedInUserId, string associationGroupId)
        {
            // split the 1_1257 into an actual groupID of 1257
            int groupId = int.Parse((associationGroupId.Split('_'))[1]);

            // The id must contain an underscore followed by a whole number. "1257" alone throws
            // IndexOutOfRangeException and "1_x" throws FormatException, both before any provider
            // is touched.
            IDbDataProviderForCMPhoto pro = DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<Album>(pro.AlbumGetList(loggedInUserId, groupId, int.MinValue));
        }

        public static List<Album> AlbumGetList(int schoolId, int loggedInUserId, cEnum.ContentEnum contentId, string includeGroupsXml, 
            MediaPageSettings.ViewByOptions viewBy, Nullable<DateTime> startDate, Nullable<DateTime> endDate, bool onMessageInd)
        {
            // Signed-in users send -1 as the association, while an anonymous caller (user id 0) is
            // limited to the Public association.
            int associationId = -1;
            if (loggedInUserId == 0)
            {
                associationId = (int)cEnum.AssociationEnum.Public;
            }

            // The media provider is used here, while the lookups above use the photo provider;
            // both come from the same factory keyed by school id.
            IDbDataProviderForMedia pro = DbProviderFactory.GetDbProvider(schoolId);
            // Results arrive as one row per album and group pairing, which is why they are merged
            // below.
            List<Album> albumList = cCBO.FillList<Album>(pro.MediaAlbumGet(loggedInUserId, 1, (cEnum.AssociationEnum)associationId, 
                contentId, null, includeGroupsXml, false, (int)viewBy, startDate, endDate, onMessageInd));

            List<Album> fixedListByGroup = CombineDupRowsIntoLists(schoolId, albumList);
            return fixedListByGroup;
        }

        /// <summary>
        /// The sql call returns 1 row for each group that each album is associated with. In this method, convert a list of albums
        /// with each album having a single GroupItem, to a list of albums, where each album has an addition GroupItem for each of the groups
        /// that it's associated with.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="albumList"></param>
        /// <returns></returns>
        private static List<Album> CombineDupRowsIntoLists(int schoolId, List<Album> albumList)
        {
            // The merge compares each row only with the last album started, so all rows for one
            // album must arrive next to each other. Rows (A,g1),(A,g2),(B,g1) give A with groups
            // g1 and g2, then B with g1, while an A row arriving after B would start a second A
            // entry.
            List<Album> newList = new List<Album>();

            // Track the current pk. If the pk is the same as the last one we got, this is a group associated with the
            // last Album object processed, so add it to the current  GroupList.
            Album cur = new Album();
            // Using -1 makes sure the first row always starts a new entry, since it cannot equal
            // any positive album id.
            cur.album_id = -1;
            int newListCount = 0;
            
            foreach (Album item in albumList)
            {
                // Every row gets the school id, whether it is kept or folded in; only the first
                // row of each album survives as a list entry.
                item.school_id = schoolId;
                // If the album_id is the same as the previous row, add it's group to the groupList
                if (item.album_id == cur.album_id)
                {
                    // If the same association and group pair appears twice for one album, it is
                    // added only once.
                    if (!ContainsGroup(cur.GroupList, item.association_id, item.group_id))
                    {
                        cur.GroupList.Add(new GroupItem { association_id = item.association_id, group_id = item.group_id, 
                            group_name = item.group_name, publish_group_link = item.publish_group_to_user, 
                            allow_edit = item.allow_edit});
                    }
                }
                // This is a new album and needs to go in the list
                else
                {
                    newListCount++;
                    newList.Add(item);
                    // The row object itself becomes the album entry, so the album's name, cover
                    // and dates come from the first row of its run.
                    cur = item;

                    // Add the groupID to this new album. We need to do this because we need to add the groups
                    // to the GroupList whether this is a dup or not.
                    if (!ContainsGroup(cur.GroupList, item.association_id, item.group_id))
                    {
                        cur.GroupList.Add(new GroupItem { association_id = item.association_id, 
                            group_id = item.group_id, group_name = item.group_name, 
                            publish_group_link = item.publish_group_to_user, allow_edit = item.allow_edit});
                    }
                }
            }
            return newList;
        }

        private static bool ContainsGroup(List<GroupItem> groupList, cEnum.AssociationEnum associationId, int groupId)
        {
            foreach (GroupItem grp in groupList)
            {
                // Both the association and the group id must match; the same group id under a
                // different association counts as a separate group.
                if (grp.association_id == associationId && grp.group_id == groupId)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
        #region Delete
        public int DeleteAlbum()
        {
            // The acting user passed to the provider is last_modify_user_id, so that property must
            // be set before calling.
            return DeleteObject((int)last_modify_user_id);
        }

        /// <summary>
        /// Delete an object from the datastore
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns>If loggedInUserId is 0, return is 0</returns>
        protected override int DeleteObject(int loggedInUserId)
        {
            // Requires an album id and uses school_id to pick the provider, so an album built by
            // hand needs both set. Albums returned by the list readers above already carry
            // school_id.
            if (album_id <= 0)
	        {
                throw new cBLException("Album ID is Required for Delete: " + GetType().Name, ExceptionCode.RequiredInput);
	        }

            IDbDataProviderForMedia pro = DbProviderFactory.GetDbProvider((int)school_id);
            // DeleteOption, RemoveCategoryId, ContextLabelID and ContextValue are passed through
            // unchanged, so they must be set to match the kind of removal wanted.
            pro.MediaAlbumDelete(loggedInUserId, Convert.ToInt32(content_id), album_id, RemoveCategoryId, 
                ContextLabelID, ContextValue, DeleteOption);

            // The result is 0 whenever the provider call returns.
            return 0;
        }
        #endregion
        #region Photos
        public static List<FileItem> MediaAlbumFilesGet(int schoolId, int albumId, int fileId, bool processedOnly)
        {
            IDbDataProviderForMedia pro = DbProviderFactory.GetDbProvider(schoolId);
            // Passes the arguments straight through; school_id is not set on the returned file
            // items.
            List<FileItem> fileItems = cCBO.FillList<FileItem>(pro.MediaAlbumFilesGet(albumId, fileId, processedOnly));
            
            return fileItems;
        }

        /// <summary>
        /// Returns Album Props, Assocation Rows, File Props, Tags
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="albumId"></param>
        /// <param name="logView"></param>
        /// <param name="processedOnly"></param>
        /// <param name="ftpSubDir"> </param>
        /// <returns></returns>
        public static Album MediaAlbumView(int schoolId, int loggedInUserId, int albumId, bool logView, bool processedOnly, 
                                           string ftpSubDir)
        {
            IDbDataProviderForMedia pro = DbProviderFactory.GetDbProvider(schoolId);
            // The DataSet is read by table position: 0 is the album row, 1 its group associations,
            // 2 its files and 3 the tags, with the file id in column 0 and the tag text in column
            // 1. If there are fewer than four tables, Tables[i] throws.
            DataSet ds = pro.MediaAlbumView(loggedInUserId, albumId, logView, processedOnly);
            // Filled as PhotoAlbum, which must derive from Album to be assigned here.
            Album retAlbum = cCBO.FillType<PhotoAlbum>(ds.CreateDataReader(new[] { ds.Tables[0] }));

            retAlbum.GroupList = cCBO.FillList<GroupItem>(ds.CreateDataReader(new[] { ds.Tables[1] }));
            retAlbum.Files = cCBO.FillList<FileItem>(ds.CreateDataReader(new[] { ds.Tables[2] }));

            foreach (FileItem filerow in retAlbum.Files)
            {
                // Each file takes the album's title, caption and description indicators and the
                // given FTP subdirectory.
                filerow.FtpSubdir = ftpSubDir;
                filerow.PhotoTitleInd = retAlbum.PhotoTitleInd;
                filerow.PhotoCaptionInd = retAlbum.PhotoCaptionInd;
                filerow.PhotoDescriptionInd = retAlbum.PhotoDescriptionInd;

                // A fresh reader is opened for every file and the whole tag table is scanned each
                // time, so the work grows with files times tags. For file 7 and tag rows
                // (7,"band"), (9,"x"), (7,"trip"), TagList ends as "band" then "trip", in table
                // order.
                IDataReader d = ds.CreateDataReader(new[] { ds.Tables[3] });
                filerow.TagList = new List<string>(1000);
                
                while (d.Read())
                {
                    // Column 0 is unboxed straight to int, so it must hold an Int32; a DBNull or
                    // another numeric type throws InvalidCastException.
                    if (filerow.Id == (int)d.GetValue(0))
                    {
                        filerow.TagList.Add(d.GetString(1));
                    }
                }
            }

            return retAlbum;
        }

        public static List<Album> MediaFeaturedGet(int schoolId, int loggedInUserId, Nullable<int> startAt, Nullable<int> endAt)
        {
            IDbDataProviderForMedia pro = DbProviderFactory.GetDbProvider(schoolId);
            // startAt and endAt go to the provider unchanged, null included.
            IDataReader reader = pro.MediaFeaturedGet(loggedInUserId, startAt, endAt);

            List<Album> albumList = cCBO.FillList<Album>(reader);
            // Stamping school_id lets DeleteObject and other instance calls on these albums find
            // the right provider.
            albumList.ForEach(n => n.school_id = schoolId);
            return albumList;
        }

        // Return album in list for context object
        public static List<Album> AttachedMediaGet(int schoolId, int loggedInUserId, int contentId, int contentPk)
        {
            IDbDataProviderForMedia pro = DbProviderFactory.GetDbProvider(schoolId);
            List<Album> list = cCBO.FillList<Album>(pro.MediaAttachedGet(loggedInUserId, contentId, contentPk));
            foreach (Album album in list)
            {
                album.school_id = schoolId;
            }
            return list;
        }
        
        public static List<Album> SectionMediaGet(int schoolId, int loggedInUserId, int displayGroups, int association, int contentId, int pk, bool onlyShowPublic, int viewBy)
        {
            IDbDataProviderForMedia pro = DbProviderFactory.GetDbProvider(schoolId);
            // Rows are returned as filled, with no group merge like the one in AlbumGetList.
            List<Album> list = cCBO.FillList<Album>(pro.SectionMediaGet(loggedInUserId, displayGroups, association, contentId, pk, onlyShowPublic, viewBy));
                
            foreach (Album album in list)
            {
                album.school_id = schoolId;
            }
            
            return list;
        }
        
        public static List<Album> SectionMediaManage(int schoolId, int loggedInUserId, int contentId, int contextLabelId, int contextValue, bool active, bool future, bool expired, int? groupId)
        {
            List<Album> list = new List<Album>();
            // A null group id is looked up through GetGroupID from the context label and content
            // type. A supplied id, even 0, is used as it is.
            if (!groupId.HasValue)
	        {
                groupId = Album.GetGroupID(schoolId, contextLabelId, contentId);
	        }

            IDbDataProviderForMedia pro = DbProviderFactory.GetDbProvider(schoolId);
            DataSet results = pro.SectionMediaManage(contentId, (int) groupId, contextLabelId, contextValue);

            // When the first table is empty, no filter is built and an empty list is returned.
            if (results.Tables[0].Rows.Count > 0)
            {
                // The DataView is disposed when the block ends. Rows are copied into Album objects
                // before that, so the returned list does not depend on it.
                using (DataView dataView = new DataView(results.Tables[0]))
                {
                // The filter always starts with this clause, so each date condition can be
                // appended after " And " without treating the first one specially.
                StringBuilder awp = new StringBuilder("album_id is not null");

                SchoolParams schoolParams = SchoolParams.SchoolParamsGet(schoolId, loggedInUserId);
                // School local time is the server clock shifted by HoursFromServer. With the
                // server at 14:00 and an offset of -3, comparisons use 11:00.
                DateTime schoolLocalTime = System.DateTime.Now.AddHours(schoolParams.HoursFromServer);

                // When all three flags are set, no date clause is added and every row with an
                // album id is kept. Any other mix joins the chosen conditions with OR; with all
                // three false, no album is kept.
                if (!(active && future && expired))
                {
                    // Dates between # marks in a RowFilter are read in US format, so en-US
                    // formatting keeps the literals parseable whatever the thread culture is.
                    CultureInfo ci = new CultureInfo("en-US");
                    awp.Append(" And ");

                    if (active && future)
                    {
                        awp.Append("((");
                        awp.Append(GetActiveCompare(schoolLocalTime, ci));
                        awp.Append(") or (");
                        awp.Append(GetFutureCompare(schoolLocalTime, ci));
                        awp.Append("))");
                    }
                    else if (active && expired)
                    {
                        awp.Append("((");
                        awp.Append(GetActiveCompare(schoolLocalTime, ci));
                        awp.Append(") or (");
                        awp.Append(GetExpiredCompare(schoolLocalTime, ci));
                        awp.Append("))");
                    }
                    else if (future && expired)
                    {
                        awp.Append("((");
                        awp.Append(GetFutureCompare(schoolLocalTime, ci));
                        awp.Append(") or (");
                        awp.Append(GetExpiredCompare(schoolLocalTime, ci));
                        awp.Append("))");
                    }
                    else if (active)
                    {
                        awp.Append(GetActiveCompare(schoolLocalTime, ci));
                    }
                    else if (future)
                    {
                        awp.Append(GetFutureCompare(schoolLocalTime, ci));
                    }
                    else if (expired)
                    {
                        awp.Append(GetExpiredCompare(schoolLocalTime, ci));
                    }
                    else
                    {
                        awp.Append("album_id is null");
                    }
                }
                // Setting RowFilter applies the expression at once, and dataView.Count then counts
                // only the matching rows.
                dataView.RowFilter = awp.ToString();

                if (dataView.Count > 0)
                {
                    Album groupingRow = null;
                    foreach (DataRowView row in dataView)
	                {
		                // Each filtered row becomes its own Album with no merging, so an album
		                // attached to two groups yields two entries, one per group.
		                groupingRow = new Album();
		                list.Add(groupingRow);
                        
                        // A result set may name its group columns either group_id and group_name
                        // or category_id and category, and whichever exists is used. If neither
                        // exists, the group fields keep their defaults.
                        if (dataView.Table.Columns.Contains("group_id"))
                        {
                            groupingRow.group_id = cNull.CheckNullInteger(row["group_id"]);
                        }
                        else if (dataView.Table.Columns.Contains("category_id"))
                        {
                            groupingRow.group_id = cNull.CheckNullInteger(row["category_id"]);
                        }

                        if (dataView.Table.Columns.Contains("group_name"))
                        {
                            groupingRow.group_name = cNull.CheckNull(row["group_name"]);
                        }
                        else if (dataView.Table.Columns.Contains("category"))
                        {
                            groupingRow.group_name = cNull.CheckNull(row["category"]);
                        }
                        
		                // These columns must exist in the table; a missing column name makes the
		                // row indexer throw.
		                groupingRow.album_id = cNull.CheckNullInteger(row["album_id"]);
		                groupingRow.album_name = cNull.CheckNull(row["album"]);
                        groupingRow.CoverFilePath = cNull.CheckNull(row["cover_file_path"]);
		                groupingRow.cover_filename = cNull.CheckNull(row["cover_filename"]);
                        groupingRow.FilePath = cNull.CheckNull(row["file_path"]);
		                groupingRow.large_filename = cNull.CheckNull(row["large_filename"]);
		                groupingRow.num_views = cNull.CheckNullInteger(row["num_views"]);
		                groupingRow.file_count = cNull.CheckNullInteger(row["file_count"]);
                        groupingRow.proc_count = cNull.CheckNullInteger(row["proc_count"]);
                        groupingRow.in_proc_count = cNull.CheckNullInteger(row["in_proc_count"]);
                        groupingRow.allow_download = cNull.CheckNullBoolean(row["allow_download"]);
                        groupingRow.school_id = schoolId;
                        // Dates are assigned only when they are not DBNull, so a missing publish
                        // or expire date stays null. The column must hold DateTime values for the
                        // cast.
                        if (!Convert.IsDBNull(row["publish_date"]))
                        {
                            groupingRow.pri_publish_date = (DateTime)row["publish_date"];
                        }
                        if (!Convert.IsDBNull(row["expire_date"]))
                        {
                            groupingRow.expire_date = (DateTime)row["expire_date"];
                        }
	                }
                }
                }

            }

            return list;
        }

        public static int GetGroupID(int schoolId, int contextLabelId, int contentId)
        {
            string appendID = "";
            // Content types other than the three handled here leave the suffix empty and still
            // query the provider.
            switch (contentId)
            {
                case (int)cEnum.ContentEnum.PHOTO_GALLERY:
                    appendID = "P";
                    break;

                case (int)cEnum.ContentEnum.DOCUMENT_VIDEO:
                    appendID = "VD";
                    break;

                case (int)cEnum.ContentEnum.DOCUMENT_ARTICLE:
                    appendID = "AD";
                    break;
            }

            //Get Group ID
            IDbDataProviderForText pro = DbProviderFactory.GetDbProvider(schoolId);
            // The provider turns the context label and suffix into the group id that
            // SectionMediaManage filters by.
            return pro.TextGroupIDGet(contextLabelId, appendID);
        }

        private static string GetActiveCompare(DateTime adjustedTime, CultureInfo ci)
        {
            // Active means started and not ended. A null expire_date or publish_date is replaced
            // by the comparison time and so satisfies its half, which makes an album with no dates
            // at all always active.
            return "ISNULL(expire_date,#" + adjustedTime.ToString(ci) + "#) >= #" + adjustedTime.ToString(ci) + "#" +
                   " and ISNULL(publish_date,#" + adjustedTime.ToString(ci) + "#) <= #" + adjustedTime.ToString(ci) + "#";
        }
        private static string GetFutureCompare(DateTime adjustedTime, CultureInfo ci)
        {
            // A null publish_date never matches, so albums without a publish date are never
            // future.
            return "publish_date > #" + adjustedTime.ToString(ci) + "#";
        }
        private static string GetExpiredCompare(DateTime adjustedTime, CultureInfo ci)
        {
            // A null expire_date never matches, so albums without an expiry are never expired.
            return "expire_date < #" + adjustedTime.ToString(ci) + "#";
        }
        #endregion
        #region Photo Uploader
        /// <summary>
        /// Creates an album if albumId is 0 or none passed in and adds a photo item.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="albumId"></param>
        /// <param name="albumTitle"></param>
        /// <param name="albumDescription"></param>
        /// <param name="publishDate"></param>
        /// <param name="purgeDate"></param>
        /// <param name="groupXML"></param>
        /// <param name="photoXML"></param>
        /// <returns>A dictionary with data for the new album and the new photo</returns>
        /// <example>
        /// "
        /// '<dataroot>
        /// '<data-layout-row>
        /// '    <album_id>29176</album_id>
        /// '  </data-layout-row>
        /// '  <data-layout-row>
        /// '    <photo_id>207243</photo_id>
        /// '    <orig_filename>201301235e72fe.png</orig_filename>
        /// '    <s_filename>201304230403a7.jpg</s_filename>
        /// '    <t_filename>201304239347e9.jpg</t_filename>
        /// '    <z_filename>201304230038a7.jpg</z_filename>
        /// '  </data-layout-row>
        /// '</dataroot>
        /// </example>
        public static Dictionary<String, String> SaveToAlbum(int schoolId, int loggedInUserId, int? albumId, string albumTitle, 
                    string albumDescription, DateTime publishDate, DateTime purgeDate, string groupXML, string photoXML)
        {
            var returnVals = new Dictionary<String, String>();

            // Only a null albumId creates a new album, and then a title is required. An explicit 0
            // skips the title check and is also sent to the provider as 0.
            if (!albumId.HasValue)
            {
                albumId = 0;
                if (string.IsNullOrEmpty(albumTitle))
                {
                    throw new cBLException("albumTitle is required when creating a new album.", ExceptionCode.RequiredInput);
                }
            }
                
            IDbDataProviderForCMPhoto pro = DbProviderFactory.GetDbProvider(schoolId);
            // publishDate and purgeDate are not nullable, so callers always send both.
            DataSet ds = pro.PhotoItemAdd(loggedInUserId, albumId.Value, albumTitle, albumDescription, publishDate, purgeDate, 
                                          groupXML, photoXML);

            // A null DataSet or fewer than two tables gives an empty dictionary. Otherwise the
            // first row of table 0 gives album_id, and the first row of table 1 gives the photo id
            // (column "id") and its four filenames, all as strings. An empty table here throws on
            // Rows[0].
            if (ds != null && ds.Tables.Count >= 2)
            {
                returnVals.Add("album_id", ds.Tables[0].Rows[0]["album_id"].ToString());
                returnVals.Add("photo_id", ds.Tables[1].Rows[0]["id"].ToString());
                returnVals.Add("orig_filename", ds.Tables[1].Rows[0]["orig_filename"].ToString());
                returnVals.Add("s_filename", ds.Tables[1].Rows[0]["s_filename"].ToString());
                returnVals.Add("t_filename", ds.Tables[1].Rows[0]["t_filename"].ToString());
                returnVals.Add("z_filename", ds.Tables[1].Rows[0]["z_filename"].ToString());
            }

            return returnVals;
        }

        #endregion
        
        //ctor
        public Album()
        {

        }
    }
}
