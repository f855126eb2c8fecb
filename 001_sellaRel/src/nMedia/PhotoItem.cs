/*
 * Represents one photo with large, thumbnail, zoom and original renditions, each with a file name,
 * width, height and its own database path, and turns these into client URLs. Each *_URL property
 * joins a prefix from GetUrlPrefix with the matching file name. When no path came from the
 * database, the prefix falls back to a folder built from school_id and FtpSubdir. The static
 * loaders fetch rows through the school's media data provider and fill PhotoItem objects.
 * PhotoItemGetByUser and PhotoItemAlbumList then set school_id or FtpSubdir so that fallback can
 * work, and the album loader also reads a second result set of tags.
 */
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using clEnum;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nMedia
{
    [KnownType(typeof(sellaRel.nMedia.PhotoItem)), DataContract(Namespace = "")]
    [Serializable]
    public class PhotoItem : BaseObj
    {
        #region Private Variables
        private int _photo_id;
        private int _large_height = 0;
        private int _large_width = 0;
        private int _thumb_width = 0;
        private int _thumb_height = 0;
        private int _zoom_height = 0;
        private int _zoom_width = 0;
        private int _original_height = 0;
        private int _original_width = 0;
        private string _large_filename = "";
        private string _thumb_filename = "";
        private string _zoom_filename = "";
        private string _original_filename = "";
        private string _title = "";
        private string _caption = "";
        private string _long_description = "";
        private string _schoolUrl;
        private string _ftp_subdir;
        private List<string> _tag_list = new List<string>();
        /// <summary>
        /// The four path fields stay null until filled, and GetUrlPrefix treats null or empty as a
        /// signal to build the /ftpimages fallback folder.
        /// </summary>
        private string _file_path = null;
        private string _thumb_file_path = null;
        private string _zoom_file_path = null;
        private string _original_file_path = null;
        #endregion

        #region Properties
        [DALColumn("file_id"),
        DALColumn("id"),
        DALColumn("photoid"),
        DataMember(Name = "Id")]
        public int photo_id
        {
            get { return _photo_id; }
            set { _photo_id = value; }
        }

        #region Database-mapped file path strings
        /// <summary>
		/// Represents the path coming back from the database like "S029304/News/"
		/// </summary>
		[DALColumn("file_path"), 
        DataMember()]
        public string FilePath
        {
            get { return _file_path; }
            set { _file_path = value; }
        }

        [DALColumn("thumb_file_path"), 
        DataMember()]
        public string ThumbFilePath
        {
            get { return _thumb_file_path; }
            set { _thumb_file_path = value; }
        }

        [DALColumn("zoom_file_path"), 
        DataMember()]
        public string ZoomFilePath
        {
            get { return _zoom_file_path; }
            set { _zoom_file_path = value; }
        }

        [DALColumn("original_file_path"), 
        DataMember()]
        public string OriginalFilePath
        {
            get { return _original_file_path; }
            set { _original_file_path = value; }
        }
        #endregion

        #region File path strings to be passed along to the appropriate client side method
        /// <summary>
		/// Represents the image path to be passed back to the client.  It basically
		/// take the file_path and appends the picture file name to it.
		/// </summary>
		[DataMember(Name = "LargeFilenameUrl")]
        public string large_filename_URL
        {
            // Example: with no FilePath, school_id 12, FtpSubdir "photo", no SchoolUrl and
            // large_filename "a.jpg", the result is "/ftpimages/12/photo/a.jpg". An empty file
            // name gives "" rather than a bare folder.
            get
            {
                if (!String.IsNullOrEmpty(large_filename))
                    return this.GetUrlPrefix(this._file_path) + large_filename;
                else
                    return "";
            }
            // Incoming values are ignored; the URL is always recomputed from the path and the file
            // name.
            set { }
        }
        #endregion

        [DALColumn("s_filename"),
        DALColumn("large_filename"),
        DALColumn("filename"),
        WebApiNotExposed, 
        DataMember(Name = "LargeFilename")]
        public string large_filename
        {
            get { return _large_filename; }
            set { _large_filename = value; }
        }
        [DALColumn("height"),
        DALColumn("s_height"),
        DataMember(Name = "LargeHeight"),
        DALColumn("large_height")]
        public int large_height
        {
            // A negative stored value reads as 0, so a stored -1 returns 0. The raw field keeps
            // the negative value, and isEmpty still sees it.
            get { return Math.Max(_large_height, 0); }
            set { _large_height = value; }
        }
        [DALColumn("width"),
        DALColumn("s_width"),
        DataMember(Name = "LargeWidth"),
        DALColumn("large_width")]
        public int large_width
        {
            get { return Math.Max(_large_width, 0); }
            set { _large_width = value; }
        }

        [DataMember(Name = "ThumbFilenameUrl")]
        public string thumb_filename_URL
        {
            get
            {
                // Uses the thumbnail's own path column rather than FilePath, so each rendition can
                // sit in a different folder. The same fallback applies when that column is empty.
                if (!String.IsNullOrEmpty(thumb_filename))
                    return this.GetUrlPrefix(this._thumb_file_path) + thumb_filename;
                else
                    return "";
            }
            set { }
        }
        [DALColumn("t_filename"),
        DALColumn("thumb_filename"),
        DataMember(Name = "ThumbFilename"),
        WebApiNotExposed]
        public string thumb_filename
        {
            get { return _thumb_filename; }
            set { _thumb_filename = value; }
        }
        [DALColumn("t_width"),
        DALColumn("thumb_width"),
        DataMember(Name = "ThumbWidth")]
        public int thumb_width
        {
            get { return Math.Max(_thumb_width, 0); }
            set { _thumb_width = value; }
        }
        [DALColumn("thumb_height"),
        DataMember(Name = "ThumbHeight"),
        DALColumn("t_height")]
        public int thumb_height
        {
            get { return Math.Max(_thumb_height, 0); }
            set { _thumb_height = value; }
        }

        [DataMember(Name = "ZoomFilenameUrl")]
        public string zoom_filename_URL
        {
            get
            {
                // Prefixed from ZoomFilePath, with the same fallback rules as the other
                // renditions.
                if (!String.IsNullOrEmpty(zoom_filename))
                    return this.GetUrlPrefix(this._zoom_file_path) + zoom_filename;
                else
                    return "";
            }
            set { }
        }
        [DALColumn("zoom_filename"),
        DALColumn("z_filename"), WebApiNotExposed]
        public string zoom_filename
        {
            get { return _zoom_filename; }
            set { _zoom_filename = value; }
        }
        [DALColumn("z_width"),
        DALColumn("zoom_width"),
        DataMember(Name = "ZoomWidth")]
        public int zoom_width
        {
            get { return Math.Max(_zoom_width, 0); }
            set { _zoom_width = value; }
        }
        [DALColumn("zoom_height"),
        DALColumn("z_height"),
        DataMember(Name = "ZoomHeight")]
        public int zoom_height
        {
            get { return Math.Max(_zoom_height, 0); }
            set { _zoom_height = value; }
        }

        [DataMember(Name = "OriginalFilenameUrl")]
        public string original_filename_URL
        {
            get
            {
                // Prefixed from OriginalFilePath; an empty original_filename gives "".
                if (!String.IsNullOrEmpty(original_filename))
                    return this.GetUrlPrefix(this._original_file_path) + original_filename;
                else
                    return "";
            }
            set { }
        }
        [WebApiNotExposed, 
        DataMember(Name = "OriginalFilename")]
        public string original_filename
        {
            get { return _original_filename; }
            set { _original_filename = value; }
        }
        [DataMember(Name = "OriginalWidth")]
        public int original_width
        {
            get { return Math.Max(_original_width, 0); }
            set { _original_width = value; }
        }
        [DataMember(Name = "OriginalHeight")]
        public int original_height
        {
            get { return Math.Max(_original_height, 0); }
            set { _original_height = value; }
        }
        [DataMember(Name = "Title")]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }
        [DALColumn("caption"), 
        DataMember(Name = "Caption")]
        public string caption
        {
            get { return _caption; }
            set { _caption = value; }
        }
        [DALColumn("long_description"), 
        DataMember(Name = "LongDescription")]
        public string long_description
        {
            get { return _long_description; }
            set { _long_description = value; }
        }

        [DataMember(Name = "TagList")]
        public List<string> tag_list
        {
            // Starts as an empty list; PhotoItemAlbumList appends tags to it from the second
            // result set.
            get { return _tag_list; }
            set { _tag_list = value; }
        }

        [DBNotExposed, 
        WebApiNotExposed]
        public string SchoolUrl
        {
            // Prepended verbatim in GetUrlPrefix with no separator added, so the slashes of this
            // value and of the path must fit together.
            get { return _schoolUrl; }
            set { _schoolUrl = value; }
        }
        [DBNotExposed, 
        WebApiNotExposed]
        public override int? school_id
        {
            // Passes through to the base value unchanged and only adds the two attributes.
            get { return base.school_id; }
            set { base.school_id = value; }
        }
        [DBNotExposed, 
        WebApiNotExposed]
        public string FtpSubdir
        {
            // Names the folder under /ftpimages/{school_id}/ that is used when a path field is
            // empty. The loaders set it to "user" or "photo".
            get { return _ftp_subdir; }
            set { _ftp_subdir = value; }
        }

        [DBNotExposed, 
        WebApiNotExposed, 
        DALColumn("delete")]
        public bool DeleteInd { get; set; }
        [DBNotExposed, 
        WebApiNotExposed]
        public bool ConverInd { get; set; }
        [DBNotExposed, 
        WebApiNotExposed]
        public int pk { get; set; }
        [DBNotExposed, 
        WebApiNotExposed]
        public int sort { get; set; }
        [DBNotExposed, 
        WebApiNotExposed]
        public string original_extension { get; set; }
        [DALColumn("ext"), 
        DALColumn("large_extension"), 
        DBNotExposed, 
        WebApiNotExposed]
        public string large_extension { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Uses the database path when one is present, otherwise
        /// /ftpimages/{school_id}/{FtpSubdir}/, and then puts SchoolUrl in front when it is set. A
        /// null school_id or FtpSubdir becomes an empty segment, e.g. "/ftpimages//photo/".
        /// </summary>
        private string GetUrlPrefix(string file_path)
        {
            if (String.IsNullOrEmpty(file_path))
                file_path = "/ftpimages/" + school_id.ToString() + "/" + FtpSubdir + "/";

            if (String.IsNullOrEmpty(SchoolUrl))
                return file_path;

            return SchoolUrl + file_path;
        }

        /// <summary>
        /// True only when the large, thumbnail and zoom file names and sizes, the caption and the
        /// long description are all unset. Title, tags, paths and the original rendition are not
        /// checked. The raw fields are tested, so a negative size counts as set.
        /// </summary>
        public bool isEmpty()
        {
            bool result = Convert.ToBoolean(
                String.IsNullOrEmpty(_large_filename) &&
                _large_height == 0 &&
                _large_width == 0 &&
                String.IsNullOrEmpty(_thumb_filename) &&
                _thumb_width == 0 &&
                _thumb_height == 0 &&
                String.IsNullOrEmpty(_zoom_filename) &&
                _zoom_height == 0 &&
                _zoom_width == 0 &&
                String.IsNullOrEmpty(_caption) &&
                String.IsNullOrEmpty(_long_description));
            return result;
        }

        public static PhotoItem PhotoItemGetByUser(int schoolId, int loggedInUserId, int userId)
        {
            // validate parameters
            if (userId < 1)
            {
                // Ids below 1 are rejected with InvalidId before any database call.
                throw new cBLException("User ID must be greater than zero.", ExceptionCode.InvalidId);
            }

            // get data reader and fill photo item object
            IDataReader idr = ((IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId)).PhotoItem_MLGetByUser(userId);

            PhotoItem pi = cCBO.FillType<PhotoItem>(idr);

            // When FillType returns an object, school_id and the "user" subfolder are set so the
            // URL properties can fall back to /ftpimages/{schoolId}/user/.
            if (null != pi)
            {
                pi.school_id = schoolId;
                pi.FtpSubdir = "user";
            }

            return pi;
        }

        public static List<PhotoItem> PhotoItemAlbumList(int schoolId, int loggedInUserId, int albumId, string searchString, string includeGroupsXml, bool logView)
        {
            // get data reader and fill photo item object
            using (IDataReader idr = ((IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId)).PhotoItem_MLAlbumList(loggedInUserId, albumId, searchString, includeGroupsXml, logView))
            {

            // The same reader serves two result sets: photo rows first, then tag rows keyed by
            // file_id.
            List<PhotoItem> pil = cCBO.FillList<PhotoItem>(idr, false);
            List<PhotoItem> pi = new List<PhotoItem>();
            // A photo's rows may repeat, but only consecutive duplicates are dropped, so the
            // provider must return a photo's rows together. Example: ids 5,5,7 keep 5 and 7, while
            // 5,7,5 keeps all three.
            int file_id = -1;
            foreach (PhotoItem obj in pil)
            {
                if (obj.photo_id != file_id)
                {
                    obj.school_id = schoolId;
                    obj.FtpSubdir = "photo";
                    pi.Add(obj);

                    file_id = obj.photo_id;
                }
            }

            // Moves to the second result set, whose rows carry file_id and tag columns.
            idr.NextResult();
            while (idr.Read())
            {
                // Each tag goes to the first kept photo with that id, and tags for ids that are
                // not in the list are dropped. The search is a linear scan for every tag row.
                foreach (PhotoItem f in pi)
                {
                    if (f.photo_id == Convert.ToInt32(idr["file_id"]))
                    {
                        f.tag_list.Add(idr["tag"].ToString());
                        break;
                    }
                }
            }

            return pi;
            }
        }

        public static List<PhotoItem> PhotoAlbumFilesGet(int schoolId, int albumId, int fileId, bool processedOnly)
        {
            IDbDataProviderForMedia db = (IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId);
            // Returns the rows as filled, without the duplicate collapse, the tag loading or the
            // school_id and FtpSubdir setup that the other loaders do. URLs here therefore depend
            // on the path columns.
            List<PhotoItem> photos = cCBO.FillList<PhotoItem>(db.MediaAlbumFilesGet(albumId, fileId, processedOnly));

            return photos;
        }
        #endregion
    }
}
