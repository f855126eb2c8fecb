/*
 * Describes an uploaded attachment and places it in the school's FTP images folder.
 * ManageAttachment first deletes the file named in AttachmentRemove. Then, when both Attachment
 * and AttachmentTemp are set, it may shrink an image through ResizeImageToTemp and moves the temp
 * file into place under the Attachment name. Every file name is checked to be a bare name before
 * any file is touched. DownloadHref and OpenHref build a FileAccess link whose query values are
 * each TripleDES-encrypted and URL-encoded, and both are null unless school_id, Path and
 * Attachment are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using quateBex;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;
using sellaRel.nTools;


namespace sellaRel.nAdmissions
{
    [DataContract(Namespace = "")]
    class AttachmentFile : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.IAttachmentFile
    {
        #region Constants

        /// <summary>
        /// Images whose horizontal or vertical DPI is below this are re-rendered even when their
        /// pixel size already fits.
        /// </summary>
        private const int minResolution = 72;
        /// <summary>
        /// Pixel limit for both width and height when the caller asks for standard dimensions.
        /// </summary>
        private const int maxStandardDimension = 960;
        /// <summary>
        /// Default pixel limit for both width and height, used unless useStandardDimensions is
        /// true.
        /// </summary>
        private const int maxZoomDimension = 2400;

        #endregion
        
        #region Implementation of IAttachmentFile

        /// <summary>
        /// Gets or sets the attachment.
        /// </summary>
        /// <value>
        /// The attachment.
        /// </value>
        [DataMember]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DALColumn("attachment")]
        public string Attachment
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the attachment temp.
        /// </summary>
        /// <value>
        /// The attachment temp.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DataMember]
        public string AttachmentTemp
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the attachment remove.
        /// </summary>
        /// <value>
        /// The attachment remove.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DataMember]
        public string AttachmentRemove
        {
            get;
            set;
        }

        /// <summary>
        /// Folder value encrypted into the access link; the link is null while this is empty.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets the download href.
        /// </summary>
        /// <value>
        /// The download href.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DataMember]
        public string DownloadHref
        {
            get
            {
                // Same link as OpenHref except that the dn flag is true.
                return GetLinkHref(true);
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DataMember]
        public string OpenHref
        {
            get
            {
                return GetLinkHref(false);
            }
        }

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

        /// <summary>
        /// The setter stores the value only after StringUtility.ScrubText, so reading it back may
        /// not return the exact text assigned.
        /// </summary>
        public string vendor_external_id
        {
            get { return _vendorExternalId; }
            set { _vendorExternalId = StringUtility.ScrubText(value); }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Returns null when the school, Path or Attachment is missing. Each value is encrypted
        /// first and then URL-encoded so the encrypted text survives as a query value.
        /// </summary>
        private string GetLinkHref(bool download)
        {
            string linkHref = null;

            if (school_id.HasValue && !String.IsNullOrEmpty(Path) && !String.IsNullOrEmpty(Attachment))
            {
                StringBuilder sbUrl = new StringBuilder("/podium/FileAccess/FileAccess.aspx?s=");
                sbUrl.Append(System.Web.HttpUtility.UrlEncode(cEncryption.EncryptTripleDES(school_id.ToString())));
                sbUrl.Append("&p=");
                sbUrl.Append(System.Web.HttpUtility.UrlEncode(cEncryption.EncryptTripleDES(Path)));
                sbUrl.Append("&pfn=");
                sbUrl.Append(System.Web.HttpUtility.UrlEncode(cEncryption.EncryptTripleDES(Attachment)));
                sbUrl.Append("&dn=");
                // download.ToString() yields "True" or "False", and that text is what gets
                // encrypted.
                sbUrl.Append(System.Web.HttpUtility.UrlEncode(cEncryption.EncryptTripleDES(download.ToString())));
                linkHref = sbUrl.ToString();
            }
            return linkHref;
        }


        #endregion

        #region Public Methods

        /// <summary>
        /// Overload that treats AttachmentTemp as a fresh upload in the temp folder rather than a
        /// file already in the FTP folder.
        /// </summary>
        public bool ManageAttachment(int schoolId,  int loggedInUserId, string targetPath, bool useStandardDimensions = false)
        {
            return ManageAttachment(schoolId, loggedInUserId, targetPath, false, useStandardDimensions);
        }

        /// <summary>
        /// Manages the attachment.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        public bool ManageAttachment(int schoolId, int loggedInUserId, string targetPath, bool processExistingFile, bool useStandardDimensions = false)
        {
            FileUtility fileUtil = new FileUtility(schoolId, loggedInUserId);
            bool retVal = false;
            if (!string.IsNullOrEmpty(AttachmentRemove))
            {
                // Only bare names pass; a name with a directory part, or "." or "..", fails with a
                // data-constraint error before anything is deleted.
                if (!IsPlainFileName(AttachmentRemove))
                {
                    throw new nBlExceptions.cBLException("Invalid attachment file name.", nBlExceptions.ExceptionCode.DATA_CONSTRAINT);
                }
                fileUtil.fileFuncs.DeleteFile(targetPath, AttachmentRemove);
                retVal = true;
            }

            // AttachmentTemp is the file to take, and Attachment is the name it gets inside
            // targetPath; both must be present.
            if (!string.IsNullOrEmpty(this.Attachment) && !string.IsNullOrEmpty(this.AttachmentTemp))
            {
                if (!IsPlainFileName(this.Attachment) || !IsPlainFileName(this.AttachmentTemp))
                {
                    throw new nBlExceptions.cBLException("Invalid attachment file name.", nBlExceptions.ExceptionCode.DATA_CONSTRAINT);
                }

                string imageResult = null;
                // Only extensions the image helper accepts are resized. Other files keep
                // imageResult null, so they are moved as they are, or left untouched when
                // processing an existing file.
                if (clFileUtils.nLocal.cImage.CheckValidImage(System.IO.Path.GetExtension(AttachmentTemp)))
                {
                    //Resize Image

                    string sourcePath = fileUtil.fileFuncs._strTempPath;
                    // An existing file is read from <FTP images path>/<schoolId>/<targetPath>
                    // instead of the temp folder.
                    if (processExistingFile)
                        sourcePath = System.IO.Path.Combine(fileUtil.fileFuncs._strFtpImagesPath, schoolId.ToString(), targetPath);
                    
                    imageResult = ResizeImageToTemp(AttachmentTemp, 
                                                    sourcePath,
                                                    useStandardDimensions,
                                                    fileUtil);
                }

                // The resized copy will take the original's place, so the original in targetPath
                // is deleted first.
                if (processExistingFile && !string.IsNullOrEmpty(imageResult))
                {
                    //Delete the original file that was processed
                    fileUtil.fileFuncs.DeleteFile(targetPath, AttachmentTemp);
                }

                // Example: processExistingFile true with an image already within limits gives
                // imageResult null, so nothing moves and retVal keeps the value set by the removal
                // step.
                if (!processExistingFile || !string.IsNullOrEmpty(imageResult))
                {
                    //Replace file
                    if (!string.IsNullOrEmpty(imageResult))
                        AttachmentTemp = imageResult;
                 
                    // After a resize, the new temp name is moved instead of the original temp
                    // file, and AttachmentTemp keeps that new name afterwards.
                    fileUtil.fileFuncs.MoveToFtpImages(AttachmentTemp, this.Attachment, targetPath);
                    retVal = true;
                }
            }

            return retVal;
        }

        private static bool IsPlainFileName(string fileName)
        {
            // GetFileName strips any directory part, so equality holds only for names without
            // separators; for example, "a/b.jpg" becomes "b.jpg" and fails.
            return fileName == System.IO.Path.GetFileName(fileName) && fileName != "." && fileName != "..";
        }

        /// <summary>
        /// Returns the temp file name of the resized copy. Returns null when the source is missing
        /// or already meets both the resolution and the size limits.
        /// </summary>
        private string ResizeImageToTemp(string sourceFile, string sourcePath, bool useStandardDimensions, FileUtility fileUtil)
        {
            string retVal = null;
            string sourceFullPath = System.IO.Path.Combine(sourcePath, sourceFile);
            if (System.IO.File.Exists(sourceFullPath))
            {
                System.Drawing.Image img = null;
                try
                {
                    int maxWidth = maxZoomDimension;
                    int maxHeight = maxZoomDimension;
                    if (useStandardDimensions)
                    {
                        maxWidth = maxHeight = maxStandardDimension;
                    }

                    img = System.Drawing.Image.FromFile(sourceFullPath);
                    // Example: a 3000x2000 image at 96 DPI under the zoom limits exceeds 2400 in
                    // width, so it goes to ForceResizeImage with 2400 by 2400 and is saved under a
                    // new temp name.
                    if (img.HorizontalResolution < minResolution || img.VerticalResolution < minResolution
                        || img.Width > maxWidth || img.Height > maxHeight)
                    {
                        retVal = fileUtil.fileFuncs.GenerateTempFileName(sourceFile);
                        // img is passed by ref, so the helper may replace it; the finally block
                        // disposes whatever it holds at the end.
                        clFileUtils.nLocal.cImage.ForceResizeImage(ref img, fileUtil.fileFuncs._strTempPath, retVal, maxWidth, maxHeight);

                    }
                }
                finally
                {
                    // Disposing even when loading or resizing throws releases the handle FromFile
                    // keeps on sourceFullPath, so a later delete of that file is not blocked.
                    if (img != null)
                    {
                        img.Dispose();
                        img = null;
                    }
                }
            }

            return retVal;
        }

        #endregion
    }
}
