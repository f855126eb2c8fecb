using sellaRel.nBlExceptions;
using quateBex;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nMedia
{
    /// <summary>
    /// Base Class for a Photo or Audio item
    /// </summary>
    [DataContract(Namespace = "")]
    public class FileItem : BaseObj
    {
        #region Properties

        private Int32 _file_id;

        /// <summary>
        /// Primary Key
        /// </summary>
        [DALColumn("file_id")]
        [DataMember(Name = "Id")]
        public int Id
        {
            get { return _file_id; }
            set { _file_id = value; }
        }

        /// <summary>
        /// FilenameUrl is used by the Web Api to return URLs for the photo and thumbnail
        /// FilenameUrl, FilePath and Filename are the primary properties
        /// SchoolURL is used to combine the two
        /// </summary>
        [DataMember(Name = "FilenameUrl")]
        public string FilenameUrl
        {
            get { return GetUrlPrefix(this.FilePath) + this.Filename; } //SchoolUrl + FilePath + Filename
            set { throw new cBLDataAccessException("You cannot set the URL directly."); }
        }

        private String _filename;

        /// <summary>
        /// Note: Used for Photos and Audio
        /// </summary>
        [DALColumn("large_filename")]
        [DALColumn("filename")]
        [DataMember(Name = "Filename")]
        [WebApiNotExposed]
        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        private int _photo_full_height;

        [DataMember(Name = "Height")]
        [DALColumn("large_height")]
        public int Height
        {
            get { return _photo_full_height; }
            set { _photo_full_height = value; }
        }

        private int _photo_full_width;

        [DataMember(Name = "Width")]
        [DALColumn("large_width")]
        public int Width
        {
            get { return _photo_full_width; }
            set { _photo_full_width = value; }
        }


        /// <summary>
        /// ThumbFilenameURL is used by the Web Api to return URLs for the photo and thumbnail
        /// ThumbFilenameURL, ThumbFilePath and ThumbFilename are the primary properties
        /// SchoolURL is used to combine the two
        /// </summary>
        [DataMember(Name = "ThumbFilenameUrl")]
        public string ThumbFilenameUrl
        {
            get { return GetUrlPrefix(this.ThumbFilePath) + this.ThumbFilename; } //SchoolUrl + ThumbFilePath + ThumbFilename
            set { throw new cBLDataAccessException("You cannot set the URL directly."); }
        }

        private String _photo_thumb_filename;
        /// <summary>
        /// Note: Used for Photos only
        /// </summary>
        [DALColumn("thumb_filename")]
        [WebApiNotExposed]
        [DataMember(Name = "ThumbFilename")]
        public String ThumbFilename
        {
            get { return _photo_thumb_filename; }
            set { _photo_thumb_filename = value; }
        }

        private int _photo_thumb_width;

        [DALColumn("thumb_width")]
        [DataMember(Name = "ThumbWidth")]
        public int ThumbWidth
        {
            get { return _photo_thumb_width; }
            set { _photo_thumb_width = value; }
        }

        private int _photo_thumb_height;
        [DALColumn("thumb_height")]
        [DataMember(Name = "ThumbHeight")]
        public int ThumbHeight
        {
            get { return _photo_thumb_height; }
            set { _photo_thumb_height = value; }
        }

        private String _photo_title;

        [DataMember(Name = "Title")]
        [DALColumn("title")]
        public string Title
        {
            get { return _photo_title; }
            set { _photo_title = value; }
        }



        private String _photo_caption;

        [DataMember(Name = "Caption")]
        [DALColumn("caption")]
        public string Caption 
        {
            get { return _photo_caption; }
            set { _photo_caption = value; }
        }

        private String _photo_description;

        /// <summary>
        /// Note: Description used for Photos and LongDescription used for Audio items
        /// </summary>
        [DataMember(Name = "LongDescription")]
        [DALColumn("long_description")]
        [DALColumn("description")]
        public string LongDescription
        {
            get { return _photo_description; }
            set { _photo_description = value; }
        }

        /// <summary>
        /// TagList contains the list of tags
        /// </summary>
        [DataMember(Name = "TagList")]
        public List<string> TagList
        {
            get { return _photo_tags; }

            set { _photo_tags = value; }
        }

        /// <summary>
        /// Reads/Writes a comma separated list of tags
        /// This property is here to maintain backwards compatabilty with the Javascript which
        /// expects comma separted list of tags rather than a list of tags
        /// </summary>
        [DataMember(Name = "Tags")]
        public string Tags
        {
            get
            {
                if (this.TagList != null)
                    return string.Join(",", this.TagList);
                else
                    return string.Empty;
            }
            set
            {
                // This is only here to make sure the serialization works correctly.
            }
        }


        private List<string> _photo_tags;
        
        [WebApiNotExposed, DBNotExposed]
        public string SchoolUrl { get; set; }


        [DBNotExposed, WebApiNotExposed]
        public override int?  school_id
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

        private string _ftpSubdir;
        [WebApiNotExposed, DBNotExposed]
        public string FtpSubdir
        {
            get { return _ftpSubdir; }
            set { _ftpSubdir = value; }
        }

        private bool _deleteFlag;
        [WebApiNotExposed, DBNotExposed]
        public bool DeleteInd
        {
            get { return _deleteFlag; }
            set { _deleteFlag = value; }
        }

        private bool _converFlag;
        [WebApiNotExposed, DBNotExposed]
        public bool ConverInd
        {
            get { return _converFlag; }
            set { _converFlag = value; }
        }


        private int _photoTitleFlag = 0;
        [DataMember(Name = "PhotoTitleInd")]
        public int PhotoTitleInd
        {
            get { return _photoTitleFlag; }
            set { _photoTitleFlag = value; }
        }

        private int _photoDescriptionFlag = 0;
        [DataMember(Name = "PhotoDescriptionInd")]
        public int PhotoDescriptionInd
        {
            get { return _photoDescriptionFlag; }
            set { _photoDescriptionFlag = value; }
        }

        private int _photoCaptionFlag = 0;
        [DataMember(Name = "PhotoCaptionInd")]
        public int PhotoCaptionInd
        {
            get { return _photoCaptionFlag; }
            set { _photoCaptionFlag = value; }
        }

        /// <summary>
        /// FilePath is the low-res (view version) of the photo or audio
        /// </summary>
        private String _filePath;
        [DataMember]
        [DALColumn("file_path")]
        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        /// <summary>
        /// ThumbFilePath is the thumb version of the photo or audio
        /// </summary>
        private string _thumbFilePath;
        [DataMember]
        [DALColumn("thumb_file_path")]
        public string ThumbFilePath
        {
            get { return _thumbFilePath; }
            set { _thumbFilePath = value; }
        }

        /// <summary>
        /// ZoomFilePath is the high-res (zoom version) of the photo or audio
        /// </summary>
        private string _zoomFilePath;
        [DataMember]
        [DALColumn("zoom_file_path")]
        public string ZoomFilePath
        {
            get { return _zoomFilePath; }
            set { _zoomFilePath = value; }
        }

        private string _originalFilePath;
        [DataMember]
        [DALColumn("original_file_path")]
        public string OriginalFilePath
        {
            get { return _originalFilePath; }
            set { _originalFilePath = value;  }
        }
     
        private Int32 _fileFK;
        /// <summary>
        /// This is a Primary Key used in some of the stored procedures but is not the PK in the photo
        ///  or audio_file tables. For example, if you get a list of photos in a photo album, file_id would
        ///  be the photo_id, but pk would be the primary key for the slideshow_photo table.
        /// </summary>
        [DBNotExposed, WebApiNotExposed]
        public Int32 pk
        {
            get { return _fileFK; }
            set { _fileFK = value; }
        }

        private Int32 _sortOrder = 0;
        [DataMember(Name = "SortOrder")]
        [WebApiNotExposed]
        [DBNotExposed]
        [DALColumn("sort_order")]
        public Int32 sort
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

        private bool _coverFile;
        [DALColumn("cover_file_ind")]
        [WebApiNotExposed, DBNotExposed]
        [DataMember(Name="CoverFile")]
        public bool coverFile
        {
            get { return _coverFile; }
            set { _coverFile = value; }
        }

        private string _originalExt;
        [WebApiNotExposed, DBNotExposed]
        public string original_extension
        {
            get { return _originalExt; }
            set { _originalExt = value; }
        }

   

        private string _largeExt;
        [WebApiNotExposed, DBNotExposed]
        public string large_extension
        {
            get { return _largeExt; }
            set { _largeExt = value; }
        }

        private int _processingStatus;
        [DataMember(Name="ProcessingStatus")]
        [DBNotExposed, WebApiNotExposed]
        [DALColumn("processing_status")]
        public int ProcessingStatus
        {
            get { return _processingStatus; }
            set { _processingStatus = value; }
        }
        private bool _newthumb;
        [DBNotExposed, WebApiNotExposed]
        public bool NewThumb
        {
            get { return _newthumb; }
            set { _newthumb = value; }
        }

        private string GetUrlPrefix(string file_path)
        {
            if (string.IsNullOrEmpty(file_path))
                return "";
            else if (string.IsNullOrEmpty(this.SchoolUrl))
                return file_path;
            else
                return this.SchoolUrl + file_path;
        }

        #endregion
    }

    [DataContract(Namespace = "")]
    public class AudioItem : FileItem
    {
        /// <summary>
        /// Constructor for Audio object
        /// </summary>
        public AudioItem()
        {
            FtpSubdir = "audio";
        }
    }
}
