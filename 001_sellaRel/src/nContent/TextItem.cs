/*
 * Loads and saves page text blocks, either as a single text row or as an album whose photos carry
 * their own text. Reads go through the text provider and, for album-backed sections, through the
 * media provider's album detail, which expands into one TextItem per album row. Saving runs
 * through the BaseObj create, update and delete overrides. A fixed set of ContextLabelID values
 * routes to the album save, which gets a group XML and a file XML built from this object; every
 * other label uses the plain text save. school_id must be set before any override runs.
 */
namespace sellaRel.nContent
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using quateBex;
    using quateBex.nDalInterfaces;
    using quateBex.nBusObjInterfaces.nContent;
    using System.Data;
    using System.Xml;
    using System.Runtime.Serialization;
    using clEnum;
    using System.Web;

    /// <summary>
    /// Used to represent both rows from the php-based text tables and the .net based editabletext and grouptext tables
    /// </summary>
    [DataContract(Namespace="")]
    public class TextItem : BaseObj, IText
    {
        /// <summary>
        /// This one is here for backwards compatibility because the php-based text tables use album instead of description
        /// for section text
        /// </summary>
        [DALColumn("description"), DataMember, DALColumn("album")]
        public string Description { get; set; }

        /// <summary>
        /// Used for new-style text entry (header portion)
        /// </summary>
        [DALColumn("long_text"), DataMember, DALColumn("long_description")]
        public string LongText { get; set; }

        [DALColumn("create_date"), DataMember]
        public DateTime CreateDate { get; set; }

        [DALColumn("allow_edit"), DataMember]
        public bool AllowEdit { get; set; }

        /// <summary>
        /// Filename has no DALColumn, so data mapping does not fill it. GetTextDetails builds it
        /// from the school id and the row's large filename.
        /// </summary>
        [DataMember]
        public string Filename { get; set; }

        [DALColumn("album_id"), DataMember]
        public int AlbumID { get; set; }

        /// <summary>
        /// Only GetTextDetails sets Caption, from the caption column when it is not null.
        /// </summary>
        [DataMember]
        public string Caption { get; set; }

        /// <summary>
        /// ContextLabelID is not mapped from data. It picks the save and delete path in the
        /// overrides and is written into the group XML.
        /// </summary>
        [WebApiNotExposed]
        public int ContextLabelID { get; set; }

        /// <summary>
        /// ContextValue is written into the group XML and passed to the album delete.
        /// </summary>
        [WebApiNotExposed]
        public int ContextValue { get; set; }

        /// <summary>
        /// Used for new-style text entry (photo portion)
        /// </summary>
        [DataMember]
        public List<nMedia.PhotoItem> Photos { get; set; }

        [DALColumn("category_id"), DataMember]
        public int CategoryID { get; set; }

        /// <summary>
        /// FileID is set from file_id only by GetTextDetails.
        /// </summary>
        [DataMember]
        public int FileID { get; set; }

        [DataMember]
        public int SortOrder { get; set; }

        [DALColumn("editable_text_id"), DataMember]
        public int EditableTextId { get; set; }

        [DataMember, DALColumn("image_max")]
        public int? ImageMax { get; set; }

        [DALColumn("caption_ind"), DataMember]
        public bool CaptionInd { get; set; }

        [DALColumn("create_name"), DataMember]
        public string CreateName { get; set; }

        [DataMember, DALColumn("modify_name")]
        public string ModifyName { get; set; }

        /// <summary>
        /// onlyShowPublic is passed through unchanged, null included.
        /// </summary>
        public static TextItem TextItemGet(int schoolId, int loggedInUserId, int textId, bool? onlyShowPublic)
        {
            IDataReader reader = 
                ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).TextItemGet(loggedInUserId, textId, onlyShowPublic);

            List<TextItem> text = cCBO.FillList<TextItem>(reader);

            // Every matching row is mapped, but only the first is returned. An empty result
            // returns null.
            return text.Count > 0 ? text[0] : null;
        }

        public static List<TextItem> SectionTextGet(int schoolId, int sectionID, int loggedInUserID, int contextLabelId)
        {
            // The group id comes from a separate provider call keyed by contextLabelId, made
            // before the text query that needs it.
            int groupID = SectionTextGroupIDGet(schoolId, contextLabelId);

            IDataReader reader = 
                ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).GroupTextGet(250, groupID, contextLabelId, sectionID);

            TextItem t = cCBO.FillType<TextItem>(reader);

            if (t == null)
            {
                return new List<TextItem>();
            }
           
            List<TextItem> texts = null;
            // An AlbumID above zero means the section's text lives in a media album, and the
            // single row is replaced by one item per album row. Otherwise the row is wrapped in a
            // list, so callers always receive a list. Example: AlbumID 15 with three album rows
            // gives three items, and AlbumID 0 gives one.
            if (t.AlbumID > 0)
            {
                texts = GetTextDetails(t, loggedInUserID, schoolId);
            }
            else
            {
                texts = new List<TextItem>();
                texts.Add(t);
            }

            return texts;
        }

        /// <summary>
        /// This is used only by the segments and 'home page' text modules
        /// The standard is to have the album title minus the last two chars for the page number
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="contextLabelID"></param>
        public static int SectionTextGroupIDGet(int schoolId, int contextLabelID)
        {
            // Passes the context label and the fixed string argument to the provider, which
            // returns the group id. SectionTextGet and both save overrides call this first.
            return ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).TextGroupIDGet(contextLabelID, "T ");
        }

        /// <summary>
        /// Reads only table 0 of the album detail; the false argument is passed as given. Each row
        /// becomes a new TextItem that copies AlbumID and CategoryID from the incoming item but
        /// takes its description, file id, long text, image path and caption from the row. When the
        /// album has no rows, the incoming item is returned alone, so the list is never empty.
        /// </summary>
        public static List<TextItem> GetTextDetails(TextItem text, int userID, int schoolId)
        {
            List<TextItem> texts = new List<TextItem>();

            DataSet ds = ((IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId)).MediaAlbumDetailGet(userID, text.AlbumID, false);
            if (ds.Tables[0].Rows.Count > 0)
            {
                TextItem txt = null;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    txt = new TextItem();
                    txt.AlbumID = text.AlbumID;
                    txt.CategoryID = text.CategoryID;
                    // album is read without a null check, and DBNull.ToString gives an empty
                    // string.
                    txt.Description = dr["album"].ToString();
                    // file_id must not be null, because Convert.ToInt32 throws
                    // InvalidCastException on DBNull.
                    txt.FileID = Convert.ToInt32(dr["file_id"]);
                    // Nullable columns leave their property unset when null, so these properties
                    // stay null rather than becoming empty strings.
                    if (!dr.IsNull("album_description"))
                    {
                        txt.LongText = dr["album_description"].ToString();
                    }
                    if (!dr.IsNull("large_filename"))
                    {
                        // Example: school 12 and large_filename a.jpg give
                        // /ftpimages/12/grouptext/a.jpg.
                        txt.Filename = "/ftpimages/" + schoolId.ToString() + "/grouptext/" + dr["large_filename"].ToString();
                    }
                    if (!dr.IsNull("caption"))
                    {
                        txt.Caption = dr["caption"].ToString();
                    }
                    texts.Add(txt);
                }
            }
            else
            {
                texts.Add(text);
            }

            return texts;
        }

        public static TextItem EditableTextGet(int schoolId, int loggedInUserID, int editableTextId)
        {
            IDataReader reader = 
                ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).EditableTextGet(loggedInUserID, editableTextId);

            TextItem item = cCBO.FillType<TextItem>(reader);

            // If FillType yields no item, the photo query is skipped and null is returned.
            if (item != null)
            {
                // Photos come from a second provider call keyed by editableTextId, not from the
                // text row.
                item.Photos = cCBO.FillList<nMedia.PhotoItem>(((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).EditableTextPhotosGet(editableTextId));

                if (item.Photos != null)
                {
                    foreach (nMedia.PhotoItem p in item.Photos)
                    {
                        // Each photo is given the school id and the text subdirectory after
                        // mapping.
                        p.school_id = schoolId;
                        p.FtpSubdir = "text";
                    }
                }
            }

            return item;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // school_id is nullable on BaseObj, and without it no provider can be chosen. The
            // method then throws cBLException with ObjectIsInvalid.
            if (this.school_id != null)
            {
                // These six labels save as a text album. The group id is looked up first because
                // both BuildGroupXML and TextAlbumSave need it. The file XML uses type 4 here and
                // type 1 on the plain text path.
                if (this.ContextLabelID == (int)cEnum.ContextLabelEnum.Course || this.ContextLabelID == (int)cEnum.ContextLabelEnum.Team ||
                    this.ContextLabelID == (int)cEnum.ContextLabelEnum.Advisory || this.ContextLabelID == (int)cEnum.ContextLabelEnum.Affinity ||
                    this.ContextLabelID == (int)cEnum.ContextLabelEnum.Activity || this.ContextLabelID == (int)cEnum.ContextLabelEnum.Dorm)
                {
                    int groupId = TextItem.SectionTextGroupIDGet(this.school_id.Value, this.ContextLabelID);

                    DataSet ds = ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(this.school_id.Value)).TextAlbumSave(
                        loggedInUserId, this, BuildGroupXML(groupId), BuildFileXml("4"), groupId);

                    // Table 1 of the album save result is mapped back into Photos, replacing the
                    // list that was sent.
                    this.Photos = cCBO.FillList<sellaRel.nMedia.PhotoItem>(ds.Tables[1].CreateDataReader());
                }
                else
                {
                    ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(school_id.Value)).TextItemSave(loggedInUserId, this, BuildFileXml("1"));
                }

                // Both paths return 0, and the result of the plain text save is not used here.
                return 0;
            }
            else
            {
                throw new sellaRel.nBlExceptions.cBLException("CreateObject cannot be called on an object without a school id.", sellaRel.nBlExceptions.ExceptionCode.ObjectIsInvalid);
            }
        }

        /// <summary>
        /// Routes exactly as CreateObject does, but keeps the result of either provider call in ds
        /// so Photos can be refreshed on both paths.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            DataSet ds;

            if (this.school_id != null)
            {
                if (this.ContextLabelID == (int)cEnum.ContextLabelEnum.Course || this.ContextLabelID == (int)cEnum.ContextLabelEnum.Team ||
                    this.ContextLabelID == (int)cEnum.ContextLabelEnum.Advisory || this.ContextLabelID == (int)cEnum.ContextLabelEnum.Affinity ||
                    this.ContextLabelID == (int)cEnum.ContextLabelEnum.Activity || this.ContextLabelID == (int)cEnum.ContextLabelEnum.Dorm)
                {
                    int groupId = TextItem.SectionTextGroupIDGet(this.school_id.Value, this.ContextLabelID);

                    ds = ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(this.school_id.Value)).TextAlbumSave(
                        loggedInUserId, this, BuildGroupXML(groupId), BuildFileXml("4"), groupId);
                }
                else
                {
                    ds = ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(this.school_id.Value)).TextItemSave(loggedInUserId, this, BuildFileXml("1"));
                }

                // Photos is reloaded from table 1 when the save returns more than one table and
                // set to null otherwise. Example: a plain text save that returns one table leaves
                // Photos null after the update.
                if (ds.Tables.Count > 1)
                {
                    this.Photos = cCBO.FillList<sellaRel.nMedia.PhotoItem>(ds.Tables[1].CreateDataReader());
                }
                else
                {
                    this.Photos = null;
                }

                return 0;
            }
            else
            {
                throw new sellaRel.nBlExceptions.cBLException("UpdateObject cannot be called on an object without a school id.", sellaRel.nBlExceptions.ExceptionCode.ObjectIsInvalid);
            }
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // AlbumID is the id deleted on both paths and is also the return value.
            int albumId = this.AlbumID;

            if (this.school_id == null)
            {
                throw new sellaRel.nBlExceptions.cBLException("DeleteObject cannot be called on an object without a school id.", sellaRel.nBlExceptions.ExceptionCode.ObjectIsInvalid);
            }

            // The six labels that save as a text album delete through the media album delete. That
            // call uses the TEXT content type, cNull.NullInteger and this object's context label and
            // value. Every other label goes to TextItemDelete with the album id.
            if (this.ContextLabelID == (int)cEnum.ContextLabelEnum.Course || this.ContextLabelID == (int)cEnum.ContextLabelEnum.Team ||
                this.ContextLabelID == (int)cEnum.ContextLabelEnum.Advisory || this.ContextLabelID == (int)cEnum.ContextLabelEnum.Affinity ||
                this.ContextLabelID == (int)cEnum.ContextLabelEnum.Activity || this.ContextLabelID == (int)cEnum.ContextLabelEnum.Dorm)
            {
                ((IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(this.school_id.Value)).MediaAlbumDelete(
                    loggedInUserId, Convert.ToInt32(cEnum.ContentEnum.TEXT), 
                    albumId, cNull.NullInteger, this.ContextLabelID, this.ContextValue, 1);
            }
            else
            {
                ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(this.school_id.Value)).TextItemDelete(loggedInUserId, albumId, false, 1);
            }

            return albumId;
        }

        /// <summary>
        /// Builds one Data element whose GroupID is the value passed in. Example: 40 with
        /// ContextLabelID 2 and ContextValue 7 gives &lt;Groups&gt;&lt;Data Type="1" GroupID="40"
        /// ContextLabelID="2" ContextValue="7" Sort="0" Date1="" Date2="" Selected="1"
        /// PrimaryInd="0" &gt;&lt;/Data&gt;&lt;/Groups&gt;. All inserted values are integers, so
        /// nothing needs escaping.
        /// </summary>
        private string BuildGroupXML(int categoryId)
        {
            StringBuilder groupXml = new StringBuilder();
            groupXml.Append("<Groups><Data Type=\"1\" ");
            groupXml.Append("GroupID=\"");
            groupXml.Append(categoryId.ToString());
            groupXml.Append("\" ContextLabelID=\"");
            groupXml.Append(this.ContextLabelID.ToString());
            groupXml.Append("\" ContextValue=\"");
            groupXml.Append(this.ContextValue.ToString());
            groupXml.Append("\" Sort=\"0\"");
            groupXml.Append(" Date1=\"\" Date2=\"\"");
            groupXml.Append(" Selected=\"1\" PrimaryInd=\"0\" >");
            groupXml.Append("</Data></Groups>");

            return groupXml.ToString();
        }

        private string BuildFileXml(string fileType)
        {
            StringBuilder fileXml = new StringBuilder("");
            // When Photos is null or empty the method returns an empty string, so the provider
            // receives no file XML.
            if (this.Photos != null && this.Photos.Count > 0)
            {
                // Build the file XML snippet.
                XmlWriterSettings settings = new XmlWriterSettings();
                // With CheckCharacters set, the writer throws on characters that are invalid in
                // XML instead of writing them.
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                // Because of OmitXmlDeclaration, WriteStartDocument below emits no declaration,
                // and the string starts at <Files>.
                settings.OmitXmlDeclaration = true;

                using (System.Xml.XmlWriter xw = XmlWriter.Create(fileXml, settings))
                {
                    xw.WriteStartDocument();

                    xw.WriteStartElement("Files");

                    foreach (sellaRel.nMedia.PhotoItem pi in this.Photos)
                    {
                        xw.WriteStartElement("File");
                        // pk, sort and id come from each photo. ft is the same fileType value for
                        // every File element.
                        xw.WriteAttributeString("pk", pi.pk.ToString());
                        xw.WriteAttributeString("sort", pi.sort.ToString());
                        xw.WriteAttributeString("ft", fileType);
                        xw.WriteAttributeString("id", pi.photo_id.ToString());

                        // ext, s_ext and orig_ext are all taken from large_extension.
                        xw.WriteAttributeString("ext", pi.large_extension);
                        xw.WriteAttributeString("s_filename", pi.large_filename);
                        xw.WriteAttributeString("s_ext", pi.large_extension);
                        xw.WriteAttributeString("s_width", pi.large_width.ToString());
                        xw.WriteAttributeString("s_height", pi.large_height.ToString());
                        xw.WriteAttributeString("z_filename", pi.zoom_filename);
                        xw.WriteAttributeString("z_width", pi.zoom_width.ToString());
                        xw.WriteAttributeString("z_height", pi.zoom_height.ToString());
                        xw.WriteAttributeString("t_filename", pi.thumb_filename);
                        xw.WriteAttributeString("t_width", pi.thumb_width.ToString());
                        xw.WriteAttributeString("t_height", pi.thumb_height.ToString());
                        xw.WriteAttributeString("orig_filename", pi.original_filename);
                        xw.WriteAttributeString("orig_ext", pi.large_extension);
                        xw.WriteAttributeString("orig_width", pi.original_width.ToString());
                        xw.WriteAttributeString("orig_height", pi.original_height.ToString());
                        // delete is 1 or 0 according to DeleteInd, while delete_apl is always
                        // written as 1.
                        if (pi.DeleteInd)
                        {
                            xw.WriteAttributeString("delete", "1");
                        }
                        else
                        {
                            xw.WriteAttributeString("delete", "0");
                        }
                        xw.WriteAttributeString("delete_apl", "1");

                        // Caption and description become CDATA child elements, written only when
                        // non-empty. WriteCData throws ArgumentException if the text contains the
                        // CDATA end sequence.
                        if (!String.IsNullOrEmpty(pi.caption))
                        {
                            xw.WriteStartElement("caption");
                            xw.WriteCData(pi.caption);
                            xw.WriteEndElement();
                        }

                        if (!String.IsNullOrEmpty(pi.long_description))
                        {
                            xw.WriteStartElement("description");
                            xw.WriteCData(pi.long_description);
                            xw.WriteEndElement();
                        }

                        xw.WriteEndElement();
                    }

                    xw.WriteEndElement();

                    xw.WriteEndDocument();

                    xw.Close();
                }
            }

            // ToString runs after the writer has been closed, so all output has been flushed into
            // the StringBuilder.
            return fileXml.ToString();
        }
    }
}
