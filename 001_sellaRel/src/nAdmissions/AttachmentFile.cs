/*
 * Describes one admissions attachment and manages its file on disk. Attachment is the stored file
 * name, AttachmentTemp an uploaded temporary file and AttachmentRemove a name to delete.
 * ManageAttachment acts on these three, resizing oversized or low-resolution images before moving
 * them into the school's ftpimages folder. Setting Folder after school_id derives Path.
 * GetLinkHref turns Path into either a plain link or an encrypted FileAccess.aspx link, exposed as
 * DownloadHref and OpenHref.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using clEnum;
using clFileUtils.nLocal;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Security.Authentication;
using sellaRel.nTools;
using quateBex.nDalInterfaces;
using IoFile = System.IO.File;
using IoPath = System.IO.Path;

namespace sellaRel.nAdmissions
{
    [DataContract(Namespace = "")]
    class AttachmentFile : BaseObj, IAttachmentFile
    {
        #region Constants
        /// <summary>
        /// Images whose horizontal or vertical dpi is below this value are resized even when their
        /// pixel size fits.
        /// </summary>
        private const int minResolution = 72;
        /// <summary>
        /// Pixel limits per side: 960 when standard dimensions are requested, otherwise 2400.
        /// </summary>
        private const int maxStandardDimension = 960;
        private const int maxZoomDimension = 2400;
        #endregion


        #region Member Variables
        /// <summary>
        /// Links are encrypted by default; setting this to false yields the raw Path plus
        /// Attachment.
        /// </summary>
        private bool _encodeUrls = true;
        #endregion 


        #region Serialized Properties
        [DALColumn("attachment")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DataMember]
        public string Attachment { get; set; }
        [DataMember]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string AttachmentTemp { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DataMember]
        public string AttachmentRemove { get; set; }
        #endregion 


        #region Derived Properties
        private string _folder;
        public string Folder
        {
            get { return _folder; }
            // school_id must already be set, otherwise Path stays null and no link is produced.
            // Example: school_id 7 and Folder " docs " give Folder "docs" and Path
            // "/ftpimages/7/docs/". Blank input clears both.
            set
            {
                if (!String.IsNullOrWhiteSpace(value))
                {
                    _folder = value.Trim();
                    this.Path = school_id.HasValue ? "/ftpimages/" + school_id + "/" + this.Folder + "/" : null;
                }
                else
                {
                    _folder = null;
                    this.Path = null;
                }
            }
        }
        public string Path { get; set; }
        public bool EncodeUrls
        {
            get { return _encodeUrls; }
            set { _encodeUrls = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DataMember]
        public string DownloadHref
        {
            get { return this.GetLinkHref(true); }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DataMember]
        public string OpenHref
        {
            get { return this.GetLinkHref(false); }
        }
        public string AuthToken { get; set; }
        public int? Authenticator { get; set; }
        
        //override to remove serialization
        public override DateTime? insert_date 
        {
            get { return _insert_date; }
            set { _insert_date = value; }
        }
        public override DateTime? modified_date 
        {
            get { return _modified_date; }
            set { _modified_date = value; }
        }
        public override int? last_modify_user_id
        {
            get { return _last_modify_user_id; }
            set { _last_modify_user_id = value; }
        }
        public override List<string> FieldsToNull
        {
            get { return _fieldsToNull; }
            set { _fieldsToNull = value; }
        }
        #endregion

        public string vendor_external_id
        {
            get { return _vendorExternalId; }
            // Stores the value only after StringUtility.ScrubText has processed it.
            set { _vendorExternalId = sellaRel.nTools.StringUtility.ScrubText(value); }
        }
        #region Methods
        /// <summary>
        /// Returns null unless both Path and Attachment are set, and with the JsonProperty settings
        /// a null leaves DownloadHref and OpenHref out of the JSON. The download flag is the only
        /// difference between the two links.
        /// </summary>
        private string GetLinkHref(bool download)
        {
            string link = null;

            if (!String.IsNullOrEmpty(Path) && !String.IsNullOrEmpty(Attachment))
            {
                if (EncodeUrls)
                {
                    StringBuilder link_href = new StringBuilder("/podium/FileAccess/FileAccess.aspx?s=");
                    // The school_id, Path, file name and download flag ("True" or "False") are
                    // each encrypted with EncryptTripleDES and then URL-encoded as query values.
                    link_href.Append(HttpUtility.UrlEncode(sellaRel.nTools.cEncryption.EncryptTripleDES(school_id.ToString())));
                    link_href.Append("&p=");
                    link_href.Append(HttpUtility.UrlEncode(sellaRel.nTools.cEncryption.EncryptTripleDES(Path)));
                    link_href.Append("&pfn=");
                    link_href.Append(HttpUtility.UrlEncode(sellaRel.nTools.cEncryption.EncryptTripleDES(Attachment)));
                    link_href.Append("&dn=");
                    link_href.Append(HttpUtility.UrlEncode(sellaRel.nTools.cEncryption.EncryptTripleDES(download.ToString())));
                    // The token and authenticator are added only when both exist, and they are
                    // appended as given without encryption or encoding.
                    if (Authenticator != null && !String.IsNullOrWhiteSpace(AuthToken))
                    {
                        link_href.Append("&t=");
                        link_href.Append(AuthToken);
                        link_href.Append("&a=");
                        link_href.Append(Authenticator.ToString());
                    }
                    link = link_href.ToString();
                }
                else
                {
                    // Unencoded form, e.g. "/ftpimages/7/docs/a.pdf".
                    link = Path + Attachment;
                }
            }

            return link;
        }

        

        public bool ManageAttachment(int schoolId, int loggedInUserId, string targetPath, bool useStandardDimensions = false)
        {
            // Same as the main overload with processExistingFile false, so the source is the
            // upload temp folder.
            return ManageAttachment(schoolId, loggedInUserId, targetPath, false, useStandardDimensions);
        }

        /// <summary>
        /// Returns true if any file was deleted or moved. Removal and upload are independent steps,
        /// so one call can delete an old file and also place a new one.
        /// </summary>
        public bool ManageAttachment(int schoolId, int loggedInUserId, string targetPath, bool processExistingFile, bool useStandardDimensions = false)
        {
            FileUtility fileUtil = new FileUtility(schoolId, loggedInUserId, null);
            bool fileProcessed = false;

            //remove the file if requested
            if (!string.IsNullOrEmpty(this.AttachmentRemove) && IsFileNameOnly(this.AttachmentRemove))
            {
                // IsFileNameOnly has already rejected names with path characters, "." or "..", so
                // only a file directly in targetPath is deleted.
                fileUtil.fileFuncs.DeleteFile(targetPath, AttachmentRemove);
                fileProcessed = true;
            }

            //upload new file and create thumbnail
            if (!string.IsNullOrEmpty(this.Attachment) && !string.IsNullOrEmpty(this.AttachmentTemp) &&
                IsFileNameOnly(this.Attachment) && IsFileNameOnly(this.AttachmentTemp))
            {
                string tempFileName = null;

                // Only files whose extension cImage.CheckValidImage accepts are resized; other
                // files are moved as uploaded.
                if (cImage.CheckValidImage(IoPath.GetExtension(AttachmentTemp)))
                {
                    var tempFilePath = fileUtil.fileFuncs.TempPath;
                    if (processExistingFile)
                    {
                        // The source is the file already in ftpimages/{schoolId}/{targetPath}
                        // rather than the temp folder.
                        tempFilePath = IoPath.Combine(fileUtil.fileFuncs.FtpImagesPath, schoolId.ToString(), targetPath);
                    }

                    // Gives a new temp file name only when a resize happened, otherwise null.
                    tempFileName = ResizeImageToTemp(AttachmentTemp, tempFilePath, useStandardDimensions, fileUtil);
                }

                if (processExistingFile && !String.IsNullOrEmpty(tempFileName))
                {
                    // When an existing file was resized, the original in targetPath is deleted
                    // before the resized copy is moved in under the Attachment name.
                    fileUtil.fileFuncs.DeleteFile(targetPath, AttachmentTemp);
                }

                // An existing file that needed no resize is left alone and not counted, while an
                // upload is always moved, resized or not. Example: a 3000x2000 upload at 96 dpi
                // exceeds 2400, gets a new temp name, and that file is moved as Attachment.
                if (!processExistingFile || !String.IsNullOrEmpty(tempFileName))
                {
                    if (!String.IsNullOrEmpty(tempFileName))
                    {
                        this.AttachmentTemp = tempFileName;
                    }
                    fileUtil.fileFuncs.MoveToFtpImages(this.AttachmentTemp, this.Attachment, targetPath);
                    fileProcessed = true;
                }
            }
            
            return fileProcessed;

        }

        private static bool IsFileNameOnly(string fileName)
        {
            // Accepts a bare name only: it must not be blank, must hold no characters from
            // GetInvalidFileNameChars (which include directory separators), and must not be "." or
            // "..".
            return !String.IsNullOrWhiteSpace(fileName)
                && fileName.IndexOfAny(IoPath.GetInvalidFileNameChars()) < 0
                && fileName != "."
                && fileName != "..";
        }

        /// <summary>
        /// Reads sourcePath/sourceFile and writes any resized copy to the temp folder, whatever the
        /// source folder was. Returns null when the file does not exist or already fits.
        /// </summary>
        private string ResizeImageToTemp(string sourceFile, string sourcePath, bool useStandardDimensions, FileUtility fileUtil)
        {
            
            string tempFileName = null;
            var filePath = IoPath.Combine(sourcePath, sourceFile);

            
            if (IoFile.Exists(filePath))
            {
                Image i = null;
                try
                {
                    int horizontalDimension = maxZoomDimension;
                    int verticalDimension = maxZoomDimension;

                    // Example: with standard dimensions, a 1200x800 image at 96 dpi exceeds 960
                    // and is resized, while an 800x600 image at 72 dpi is kept.
                    if (useStandardDimensions)
                        horizontalDimension = verticalDimension = maxStandardDimension;

                    i = Image.FromFile(filePath);

                    if (i.HorizontalResolution < minResolution ||
                        i.VerticalResolution < minResolution ||
                        i.Width > horizontalDimension ||
                        i.Height > verticalDimension)
                    {
                        tempFileName = fileUtil.fileFuncs.GenerateTempFileName(sourceFile);
                        // The image is passed by ref, so the instance disposed below is whatever i
                        // holds after this call.
                        cImage.ForceResizeImage(ref i, fileUtil.fileFuncs.TempPath, tempFileName, horizontalDimension, verticalDimension);
                    }
                }
                finally
                {
                    // Disposing in finally, even after an error, releases the file lock that
                    // Image.FromFile holds, which the later delete of the source needs.
                    if (i != null)
                    {
                        i.Dispose();
                        i = null;
                    }
                }
            }
            
            return tempFileName;
        }
        #endregion
    }
}
