/*
 * Pairs a cFile helper for one school and user with an optional list of PhotoItem records, and
 * acts on the image files those records name. Photo records get sizes and derived thumbnail or
 * zoom copies in temporary storage, and can be written out as a Photos XML string. After saving,
 * they are matched by position to the saved records so their files are moved into place or
 * deleted. The list is fixed at construction, and most operations return without work when it is
 * null or empty.
 */
namespace sellaRel.nTools
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Web;

    using System.Xml;

    using sellaRel.nMedia;
    using clEnum;

    using quateBex;

    using clFileUtils.nLocal;

    using Newtonsoft.Json;

    internal class FileUtility
    {
        #region Fields, Enums, Constants, etc.

        /// <summary>
        /// Public so callers such as TestScore can use its move and delete operations directly.
        /// </summary>
        public cFile fileFuncs;
        private List<PhotoItem> _photos;

        #endregion

        #region Public Properties

        public List<PhotoItem> Photos
        {
            get
            {
                return this._photos;
            }
        }

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// photosIn may be omitted; the list is kept by reference, so the methods below change the
        /// caller's PhotoItem objects in place.
        /// </summary>
        public FileUtility(int schoolId, int userId, List<PhotoItem> photosIn = null)
        {
            //// Form the data layer.
            this.fileFuncs = new cFile(schoolId, userId);
            this._photos = photosIn;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// For each photo, reads the file at cFile's temp path under large_filename and scales its
        /// dimensions with -1, -1. The result goes to both the original and the large size fields,
        /// and original_filename is set to large_filename, so both name the same temp file.
        /// </summary>
        public void UpdateImageProperties()
        {
            if (this.Photos != null && this.Photos.Count > 0)
            {
                foreach (PhotoItem pi in this.Photos)
                {
                    string extension = this.fileFuncs.GetExtension(fileFuncs._strTempPath + pi.large_filename);
                    // Image.FromFile holds the file open until the image is disposed; the finally
                    // block releases it even when scaling throws.
                    Image photo = Image.FromFile(fileFuncs._strTempPath + pi.large_filename);
                    try
                    {
                        var newSize = fileFuncs.ScalePhotoDimensions(photo, -1, -1);

                        pi.original_height = newSize.Height;
                        pi.original_width = newSize.Width;
                        pi.original_extension = extension;

                        pi.large_height = newSize.Height;
                        pi.large_width = newSize.Width;
                        pi.large_extension = extension;
                        pi.original_filename = pi.large_filename;
                    }
                    finally
                    {
                        if (photo != null)
                            photo.Dispose();
                    }
                }
            }  
        }

        /// <summary>
        /// Pairs savedPhotos with Photos by position, so both lists must be in the same order, and
        /// Photos must be non-null with at least as many entries. An empty savedPhotos does
        /// nothing.
        /// </summary>
        public void ManagePhotoFiles(List<PhotoItem> savedPhotos, string subDir)
        {
            if (savedPhotos.Count > 0 && this.Photos.Count > 0)
            {
                int loopCounter = -1;
                foreach (PhotoItem targetPi in savedPhotos)
                {
                    loopCounter++;
                    PhotoItem localPi = this.Photos[loopCounter];

                    // A deleted photo with a photo_id above 0 loses its large, thumb and original
                    // images in subDir; one without an id only has its original removed from temp.
                    if (targetPi.DeleteInd)
                    {
                        if (targetPi.photo_id > 0)
                        {
                            this.fileFuncs.DeleteExistingImage(localPi.large_filename, subDir);
                            this.fileFuncs.DeleteExistingImage(localPi.thumb_filename, subDir);
                            this.fileFuncs.DeleteExistingImage(localPi.original_filename, subDir);
                        }
                        else
                        {
                            this.fileFuncs.DeleteFromTemp(localPi.original_filename);
                        }
                    }
                    else
                    {
                        // Kept photos have their large and thumb files moved from the local names
                        // to the names on the saved record, inside subDir.
                        this.fileFuncs.MoveToFtpImages(localPi.large_filename, targetPi.large_filename, subDir);
                        this.fileFuncs.MoveToFtpImages(localPi.thumb_filename, targetPi.thumb_filename, subDir);
                    }
                }
            }
        }

        /// <summary>
        /// Thumbnail and zoom copies are produced from tempName, the same source for every photo in
        /// the list, and stored under /ftpimages/pdtemp/. Each kind is made only when its allow
        /// flag is set and both of its size limits are given. The zoom limits default to null, so
        /// callers must pass them to get zoom images.
        /// </summary>
        public void ManageTempFiles(bool allowThumb, bool allowZoom, String tempName,
    int? maxThumbWidth, int? maxThumbHeight, int? maxZoomWidth = null, int? maxZoomHeight = null)
        {
            if (this.Photos != null && this.Photos.Count > 0)
            {
                foreach (PhotoItem pi in this.Photos)
                {
                    if (allowThumb && maxThumbWidth != null && maxThumbHeight != null)
                    {
                        pi.thumb_filename = this.fileFuncs.SaveImageToTemp(tempName,
                            maxThumbWidth.Value, maxThumbHeight.Value, null);
                        pi.thumb_filename_URL = "/ftpimages/pdtemp/" + pi.thumb_filename;

                        //db is expecting string Unit for width and height
                        pi.thumb_width = Convert.ToInt32(new System.Web.UI.WebControls.Unit(this.fileFuncs.GetImageWidth(System.Web.HttpContext.Current.Server.MapPath("/ftpimages/pdtemp/" + pi.thumb_filename))).Value);
                        pi.thumb_height = Convert.ToInt32(new System.Web.UI.WebControls.Unit(this.fileFuncs.GetImageHeight(System.Web.HttpContext.Current.Server.MapPath("/ftpimages/pdtemp/" + pi.thumb_filename))).Value);
                    }

                    if (allowZoom && maxZoomWidth != null && maxZoomHeight != null)
                    {
                        pi.zoom_filename = this.fileFuncs.SaveImageToTemp(tempName,
                            maxZoomWidth.Value, maxZoomHeight.Value, null);
                        pi.zoom_filename_URL = "/ftpimages/pdtemp/" + pi.zoom_filename;

                        pi.zoom_width = Convert.ToInt32(new System.Web.UI.WebControls.Unit(this.fileFuncs.GetImageWidth(System.Web.HttpContext.Current.Server.MapPath("/ftpimages/pdtemp/" + pi.zoom_filename))).Value);
                        pi.zoom_height = Convert.ToInt32(new System.Web.UI.WebControls.Unit(this.fileFuncs.GetImageHeight(System.Web.HttpContext.Current.Server.MapPath("/ftpimages/pdtemp/" + pi.zoom_filename))).Value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns "" when there are no photos; otherwise it returns a Photos element with one
        /// Photo per item, such as &lt;Photos&gt;&lt;Photo pk="1" sort="0" ft="1" ... delete="0"
        /// delete_apl="1" /&gt;&lt;/Photos&gt;.
        /// </summary>
        public string BuildFileXml()
        {
            StringBuilder xml = new StringBuilder("");

            if (this.Photos != null && this.Photos.Count > 0)
            {
                System.Xml.XmlWriter writer = null;
                System.Xml.XmlWriterSettings xmlSettings = new System.Xml.XmlWriterSettings
                {
                    CheckCharacters = true,
                    CloseOutput = true,
                    OmitXmlDeclaration = true
                };

                writer = XmlWriter.Create(xml, xmlSettings);

                writer.WriteStartDocument();
                writer.WriteStartElement("Photos");

                foreach (PhotoItem pi in this.Photos)
                {
                    writer.WriteStartElement("Photo");

                    // Every attribute is written before any content, because XmlWriter cannot add
                    // attributes to an element once text or CDATA has gone into it.
                    writer.WriteAttributeString("pk", pi.pk.ToString());
                    writer.WriteAttributeString("sort", pi.sort.ToString());
                    writer.WriteAttributeString("ft", "1");
                    writer.WriteAttributeString("id", pi.photo_id.ToString());
                    writer.WriteAttributeString("title", pi.title);
                    writer.WriteAttributeString("tags", pi.title);
                    writer.WriteAttributeString("s_filename", pi.large_filename);
                    writer.WriteAttributeString("ext", pi.large_extension);
                    writer.WriteAttributeString("s_changed", "0");
                    writer.WriteAttributeString("s_width", pi.large_width.ToString());
                    writer.WriteAttributeString("s_height", pi.large_height.ToString());

                    // delete mirrors DeleteInd as 1 or 0, while ft, s_changed and delete_apl
                    // always get fixed values.
                    if (pi.DeleteInd)
                    {
                        writer.WriteAttributeString("delete", "1");
                    }
                    else
                    {
                        writer.WriteAttributeString("delete", "0");
                    }

                    writer.WriteAttributeString("delete_apl", "1");

                    if (!string.IsNullOrEmpty(pi.caption))
                    {
                        // The caption is written as CDATA directly inside Photo, while the long
                        // description gets its own description child element.
                        writer.WriteCData(pi.caption);
                    }

                    if (!string.IsNullOrEmpty(pi.long_description))
                    {
                        writer.WriteStartElement("description");
                        writer.WriteCData(pi.long_description);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();                                       
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();

            }

            return xml.ToString();

        }
        #endregion
    }
}
