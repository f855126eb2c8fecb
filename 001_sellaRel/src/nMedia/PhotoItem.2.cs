using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Runtime.Serialization;
using System.Data;
using quateBex;

namespace sellaRel.nMedia
{
    [DataContract(Namespace = "")]
    [KnownType(typeof(PhotoItem))]
    public class PhotoItem : BaseObj
    {
        private int _photo_id = 0;
        private string _large_filename = "";
        private int _large_height = 0;
        private int _large_width = 0;
        private string _schoolUrl;
        private string _thumb_filename = "";
        private int _thumb_width = 0;
        private int _thumb_height = 0;
        private string _zoom_filename = "";
        private int _zoom_height = 0;
        private int _zoom_width = 0;
        private string _original_filename = "";
        private int _original_height = 0;
        private int _original_width = 0;
        private string _title = "";
        private string _caption = "";
        private string _long_description = "";
        private List<string> _tag_list = new List<string>();
        private string _ftp_subdir;
        private string _file_path;
        private string _thumb_file_path;
        private string _zoom_file_path;
        private string _original_file_path;

        #region properties

        /// <summary>
        /// Gets or sets the photo id.
        /// </summary>
        /// <value>
        /// The photo id.
        /// </value>
        [quateBex.DALColumn("photoid")]
        [quateBex.DALColumn("file_id")]
        [quateBex.DALColumn("id")]
        [DataMember(Name = "Id")]
        public int photo_id
        {
            get { return _photo_id; }
            set { _photo_id = value; }
        }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>
        /// The file path.
        /// </value>
        [quateBex.DALColumn("file_path")]
        [DataMember]
        public string FilePath
        {
            get { return _file_path; }
            set { _file_path = value; }
        }

        /// <summary>
        /// Gets or sets the thumb file path.
        /// </summary>
        /// <value>
        /// The thumb file path.
        /// </value>
        [DataMember]
        [quateBex.DALColumn("thumb_file_path")]
        public string ThumbFilePath
        {
            get { return _thumb_file_path; }
            set { _thumb_file_path = value; }
        }

        /// <summary>
        /// Gets or sets the zoom file path.
        /// </summary>
        /// <value>
        /// The zoom file path.
        /// </value>
        [DataMember]
        [quateBex.DALColumn("zoom_file_path")]
        public string ZoomFilePath
        {
            get { return _zoom_file_path; }
            set { _zoom_file_path = value; }
        }

        /// <summary>
        /// Gets or sets the original file path.
        /// </summary>
        /// <value>
        /// The original file path.
        /// </value>
        [quateBex.DALColumn("original_file_path")]
        [DataMember]
        public string OriginalFilePath
        {
            get { return _original_file_path; }
            set { _original_file_path = value; }
        }

        /// <summary>
        /// Gets or sets the large filename URL.
        /// </summary>
        /// <value>
        /// The large filename URL.
        /// </value>
        [DataMember(Name = "LargeFilenameUrl")]
        public string large_filename_URL
        {
            get
            {
                if (!String.IsNullOrEmpty(large_filename))
                {
                    return this.GetUrlPrefix(_file_path) + large_filename;
                }
                else
                {
                    return "";
                }
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the large filename.
        /// </summary>
        /// <value>
        /// The large filename.
        /// </value>
        [quateBex.DALColumn("s_filename")]
        [quateBex.WebApiNotExposed]        
        [quateBex.DALColumn("large_filename")]
        [DataMember(Name = "LargeFilename")]
        [quateBex.DALColumn("filename")]
        public string large_filename
        {
            get { return _large_filename; }
            set { _large_filename = value; }
        }


        /// <summary>
        /// Gets or sets the height of the large.
        /// </summary>
        /// <value>
        /// The height of the large.
        /// </value>
        [DataMember(Name = "LargeHeight")]
        [quateBex.DALColumn("large_height")]
        [quateBex.DALColumn("s_height")]
        [quateBex.DALColumn("height")]        
        public int large_height
        {
            get { return Math.Max(_large_height, 0); }
            set { _large_height = value; }
        }

        /// <summary>
        /// Gets or sets the width of the large.
        /// </summary>
        /// <value>
        /// The width of the large.
        /// </value>
        [DataMember(Name = "LargeWidth")]
        [quateBex.DALColumn("s_width")]
        [quateBex.DALColumn("width")]        
        [quateBex.DALColumn("large_width")]
        public int large_width
        {
            get { return Math.Max(_large_width, 0); }
            set { _large_width = value; }
        }

        /// <summary>
        /// Gets or sets the thumb filename URL.
        /// </summary>
        /// <value>
        /// The thumb filename URL.
        /// </value>
        [DataMember(Name = "ThumbFilenameUrl")]
        public string thumb_filename_URL
        {
            get
            {
                if (!String.IsNullOrEmpty(thumb_filename))
                {
                    return this.GetUrlPrefix(_thumb_file_path) + thumb_filename;
                }
                else
                {
                    return "";
                }
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the thumb filename.
        /// </summary>
        /// <value>
        /// The thumb filename.
        /// </value>
        [quateBex.DALColumn("thumb_filename")]
        [quateBex.DALColumn("t_filename")]
        [quateBex.WebApiNotExposed]
        [DataMember(Name = "ThumbFilename")]
        public string thumb_filename
        {
            get { return _thumb_filename; }
            set { _thumb_filename = value; }
        }

        /// <summary>
        /// Gets or sets the width of the thumb.
        /// </summary>
        /// <value>
        /// The width of the thumb.
        /// </value>
        [quateBex.DALColumn("t_width")]
        [quateBex.DALColumn("thumb_width")]
        [DataMember(Name = "ThumbWidth")]
        public int thumb_width
        {
            get { return Math.Max(_thumb_width, 0); }
            set { _thumb_width = value; }
        }

        /// <summary>
        /// Gets or sets the height of the thumb.
        /// </summary>
        /// <value>
        /// The height of the thumb.
        /// </value>
        [quateBex.DALColumn("t_height")]
        [quateBex.DALColumn("thumb_height")]
        [DataMember(Name = "ThumbHeight")]
        public int thumb_height
        {
            get { return Math.Max(_thumb_height, 0); }
            set { _thumb_height = value; }
        }

        /// <summary>
        /// Gets or sets the zoom filename URL.
        /// </summary>
        /// <value>
        /// The zoom filename URL.
        /// </value>
        [DataMember(Name = "ZoomFilenameUrl")]
        public string zoom_filename_URL
        {
            get
            {
                if (!String.IsNullOrEmpty(zoom_filename))
                {
                    return this.GetUrlPrefix(_zoom_file_path) + zoom_filename;
                }
                else
                {
                    return "";
                }
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the zoom filename.
        /// </summary>
        /// <value>
        /// The zoom filename.
        /// </value>
        [quateBex.DALColumn("zoom_filename")]
        [quateBex.DALColumn("z_filename")]
        [quateBex.WebApiNotExposed]
        public string zoom_filename
        {
            get { return _zoom_filename; }
            set { _zoom_filename = value; }
        }

        /// <summary>
        /// Gets or sets the width of the zoom.
        /// </summary>
        /// <value>
        /// The width of the zoom.
        /// </value>
        [DataMember(Name = "ZoomWidth")]
        [quateBex.DALColumn("z_width")]
        [quateBex.DALColumn("zoom_width")]
        public int zoom_width
        {
            get { return Math.Max(_zoom_width, 0); }
            set { _zoom_width = value; }
        }

        /// <summary>
        /// Gets or sets the height of the zoom.
        /// </summary>
        /// <value>
        /// The height of the zoom.
        /// </value>
        [quateBex.DALColumn("z_height")]
        [DataMember(Name = "ZoomHeight")]
        [quateBex.DALColumn("zoom_height")]
        public int zoom_height
        {
            get { return Math.Max(_zoom_height, 0); }
            set { _zoom_height = value; }
        }

        /// <summary>
        /// Gets or sets the original filename URL.
        /// </summary>
        /// <value>
        /// The original filename URL.
        /// </value>
        [DataMember(Name = "OriginalFilenameUrl")]
        public string original_filename_URL
        {
            get
            {
                if (!String.IsNullOrEmpty(original_filename))
                {
                    return this.GetUrlPrefix(_original_file_path) + original_filename;
                }
                else
                {
                    return "";
                }
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the original filename.
        /// </summary>
        /// <value>
        /// The original filename.
        /// </value>
        [quateBex.WebApiNotExposed]
        [DataMember(Name = "OriginalFilename")]
        public string original_filename
        {
            get { return _original_filename; }
            set { _original_filename = value; }
        }

        /// <summary>
        /// Gets or sets the width of the original.
        /// </summary>
        /// <value>
        /// The width of the original.
        /// </value>
        [DataMember(Name = "OriginalWidth")]
        public int original_width
        {
            get { return Math.Max(_original_width, 0); }
            set { _original_width = value; }
        }

        /// <summary>
        /// Gets or sets the height of the original.
        /// </summary>
        /// <value>
        /// The height of the original.
        /// </value>
        [DataMember(Name = "OriginalHeight")]
        public int original_height
        {
            get { return Math.Max(_original_height, 0); }
            set { _original_height = value; }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        [DataMember(Name = "Title")]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        /// <value>
        /// The caption.
        /// </value>
        [quateBex.DALColumn("caption")]
        [DataMember(Name = "Caption")]
        public string caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        /// <summary>
        /// Gets or sets the long description.
        /// </summary>
        /// <value>
        /// The long description.
        /// </value>
        [DataMember(Name = "LongDescription")]
        [quateBex.DALColumn("long_description")]
        public string long_description
        {
            get { return _long_description; }
            set { _long_description = value; }
        }

        /// <summary>
        /// Gets or sets the tag list.
        /// </summary>
        /// <value>
        /// The tag list.
        /// </value>
        [DataMember(Name = "TagList")]
        public List<string> tag_list
        {
            get { return _tag_list; }
            set { _tag_list = value; }
        }

        /// <summary>
        /// Gets or sets the school URL.
        /// </summary>
        /// <value>
        /// The school URL.
        /// </value>
        [quateBex.DBNotExposed]
        [quateBex.WebApiNotExposed]
        public string SchoolUrl
        {
            get { return _schoolUrl; }
            set { _schoolUrl = value; }
        }

        /// <summary>
        /// Gets or sets the school id.
        /// </summary>
        /// <value>
        /// The school id.
        /// </value>
        [quateBex.DBNotExposed]
        [quateBex.WebApiNotExposed]
        public override int? school_id
        {
            get
            {
                return base.school_id;
            }
            set
            {
                base.school_id = value;
            }
        }

        /// <summary>
        /// Gets or sets the FTP subdir.
        /// </summary>
        /// <value>
        /// The FTP subdir.
        /// </value>
        [DBNotExposed]
        [WebApiNotExposed]
        public string FtpSubdir
        {
            get { return _ftp_subdir; }
            set { _ftp_subdir = value; }
        }

        [WebApiNotExposed]
        [DBNotExposed]
        [DALColumn("delete")]
        public bool DeleteInd { get; set; }


        [WebApiNotExposed]
        [DBNotExposed]
        public bool ConverInd { get; set; }

        [DBNotExposed]
        [WebApiNotExposed]
        public int pk { get; set; }

        [DBNotExposed]
        [WebApiNotExposed]
        public int sort { get; set; }

        [DBNotExposed]
        [WebApiNotExposed]
        public string original_extension { get; set; }

        [DALColumn("large_extension")]
        [WebApiNotExposed]
        [DBNotExposed]
        [DALColumn("ext")]
        public string large_extension { get; set; }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Gets the URL prefix.
        /// </summary>
        /// <returns></returns>
        private string GetUrlPrefix(string file_path)
        {
            if (string.IsNullOrEmpty(file_path))
            {
                file_path = "/ftpimages/" + school_id.ToString() + "/" + "" + this.FtpSubdir + "/";
            }

            if (string.IsNullOrEmpty(SchoolUrl))
            {
                return file_path;
            }

            return SchoolUrl + file_path;
        }

        /// <summary>
        /// Whether or not the photo item is empty.
        /// </summary>
        /// <returns></returns>
        public bool isEmpty()
        {
            bool blnEmpty = Convert.ToBoolean(String.IsNullOrEmpty(_large_filename) && _large_height == 0 && _large_width == 0 && String.IsNullOrEmpty(_thumb_filename) && _thumb_width == 0 && _thumb_height == 0 && String.IsNullOrEmpty(_zoom_filename) && _zoom_height == 0 && _zoom_width == 0 && String.IsNullOrEmpty(_caption) && String.IsNullOrEmpty(_long_description));
            return blnEmpty;
        }

        #endregion

        #region database calls
        /// <summary>
        /// Gets the photo item by user.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="userId">The user id.</param>
        /// <returns></returns>
        public static PhotoItem PhotoItemGetByUser(int schoolId, int loggedInUserId, int userId)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "PhotoItemGetByUser", clEnum.cEnum.ActionType.LIST);
            if (userId < 1)
            {
                throw new nBlExceptions.cBLException("User ID must be greater than zero.", nBlExceptions.ExceptionCode.DATA_REQUIRED);
            }

            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).PhotoItem_MLGetByUser(userId);
            PhotoItem photoItem = cCBO.FillType<PhotoItem>(reader);
            if (photoItem != null)
            {
                photoItem.school_id = schoolId;
                photoItem.FtpSubdir = "user";
            }

            return photoItem;
        }


        /// <summary>
        /// Gets the photo item album list.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="albumId">The album id.</param>
        /// <param name="searchString">The search string.</param>
        /// <param name="includeGroupsXml">The include groups XML.</param>
        /// <param name="logView">if set to <c>true</c> [log view].</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <returns></returns>
        public static List<PhotoItem> PhotoItemAlbumList(int schoolId, int loggedInUserId, int albumId, string searchString, string includeGroupsXml, bool logView)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "PhotoItemAlbumList", clEnum.cEnum.ActionType.LIST);

            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).PhotoItem_MLAlbumList(loggedInUserId, albumId, searchString, includeGroupsXml, logView))
            {
            List<PhotoItem> photos = cCBO.FillList<PhotoItem>(reader, false);
            List<PhotoItem> referenced_photos = new List<PhotoItem>();

            int? last_photo_id = -1;
            foreach (PhotoItem photo in photos)
            {
                if (photo.photo_id != last_photo_id)
                {
                    photo.FtpSubdir = "photo";
                    photo.school_id = schoolId;
                    referenced_photos.Add(photo);
                    last_photo_id = photo.photo_id;
                }
            }

            reader.NextResult();
            while (reader.Read())
            {
                foreach (PhotoItem item in referenced_photos)
                {
                    if (item.photo_id == Convert.ToInt32(reader["file_id"]))
                    {
                        item.tag_list.Add(reader["tag"].ToString());
                        break;
                    }
                }
            }

            return referenced_photos;
            }
        }

        /// <summary>
        /// Photos the album files get.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="albumId">The album id.</param>
        /// <param name="fileId">The file id.</param>
        /// <param name="processedOnly">if set to <c>true</c> [processed only].</param>
        /// <returns></returns>
        public static List<PhotoItem> PhotoAlbumFilesGet(int schoolId, int albumId, int fileId, bool processedOnly)
        {
            List<PhotoItem> photos = cCBO.FillList<PhotoItem>(DbProviderFactory.GetDbProvider(schoolId).MediaAlbumFilesGet(albumId, fileId, processedOnly));
            return photos;
        }


        #endregion
    }
}
