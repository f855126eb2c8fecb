using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using quateBex.nDalInterfaces.nContent;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class TextItem : BaseObj, IText
    {
        private string _description;
        private string _longText;
        private DateTime _createDate;
        private bool _allowEdit;
        private string _fileName;
        private int _albumId;
        private string _caption;
        private int _contextLabelId;
        private int _contextValue;
        private List<nMedia.PhotoItem> _photos;
        private int _categoryId;
        private int _fileId;
        private int _sortOrder;
        private int _editableTextId;
        private int? _imageMax;
        private bool _captionInd;
        private string _createName;
        private string _modifyName;


        #region IText Implementation

        [DataMemberAttribute]
        [DALColumn("description")]
        [DALColumn("album")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        [DataMemberAttribute]
        [DALColumn("long_text")]
        [DALColumn("long_description")]
        public string LongText
        {
            get
            {
                return _longText;
            }
            set
            {
                _longText = value;
            }
        }

        [DataMemberAttribute]
        [DALColumn("create_date")]
        public DateTime CreateDate
        {
            get
            {
                return _createDate;
            }
            set
            {
                _createDate = value;
            }
        }

        [DataMemberAttribute]
        [DALColumn("allow_edit")]
        public bool AllowEdit
        {
            get
            {
                return _allowEdit;
            }
            set
            {
                _allowEdit = value;
            }
        }

        [DataMemberAttribute]
        public string Filename
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }

        [DataMemberAttribute]
        [DALColumn("album_id")]
        public int AlbumID
        {
            get
            {
                return _albumId;
            }
            set
            {
                _albumId = value;
            }
        }

        [DataMemberAttribute]
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                _caption = value;
            }
        }

        [WebApiNotExposed]
        public int ContextLabelID
        {
            get
            {
                return _contextLabelId;
            }
            set
            {
                _contextLabelId = value;
            }
        }
        [WebApiNotExposed]
        public int ContextValue
        {
            get
            {
                return _contextValue;
            }
            set
            {
                _contextValue = value;
            }
        }

        [DataMemberAttribute]
        public List<nMedia.PhotoItem> Photos
        {
            get
            {
                return _photos;
            }
            set
            {
                _photos = value;
            }
        }

        //end IText
        #endregion

        #region Text Module Properties

        [DataMemberAttribute]
        [DALColumn("category_id")]
        public int CategoryID
        {
            get
            {
                return _categoryId;
            }
            set
            {
                _categoryId = value;
            }
        }

        [DataMemberAttribute]
        public int FileID
        {
            get
            {
                return _fileId;
            }
            set
            {
                _fileId = value;
            }
        }

        [DataMemberAttribute]
        public int SortOrder
        {
            get
            {
                return _sortOrder;
            }
            set
            {
                _sortOrder = value;
            }
        }

        [DataMemberAttribute]
        [DALColumn("editable_text_id")]
        public int EditableTextId
        {
            get
            {
                return _editableTextId;
            }
            set
            {
                _editableTextId = value;
            }
        }

        [DataMemberAttribute]
        [DALColumn("image_max")]
        public int? ImageMax
        {
            get
            {
                return _imageMax;
            }
            set
            {
                _imageMax = value;
            }
        }

        [DataMemberAttribute]
        [DALColumn("caption_ind")]
        public bool CaptionInd
        {
            get
            {
                return _captionInd;
            }
            set
            {
                _captionInd = value;
            }
        }

        [DataMemberAttribute]
        [DALColumn("create_name")]
        public string CreateName
        {
            get
            {
                return _createName;
            }
            set
            {
                _createName = value;
            }
        }

        [DataMemberAttribute]
        [DALColumn("modify_name")]
        public string ModifyName
        {
            get
            {
                return _modifyName;
            }
            set
            {
                _modifyName = value;
            }
        }

        //End Text Module Properties
        #endregion

        //Gets a text group item. This uses the groupID and section value
        //passed in to query the group_text table.
        public static TextItem TextItemGet(int schoolId, int loggedInUserId, int textId, bool? onlyShowPublic)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "TextItemGet"
                , (clEnum.cEnum.ActionType)(byte)clEnum.cEnum.ActionType.READ);
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId).TextItemGet(loggedInUserId, textId, onlyShowPublic);
            List<TextItem> g = cCBO.FillList<TextItem>(r);
            return (g.Count > 0 ? g[0] : null);
        }

        //gets a text section by the contextlabelid and section id.
        public static List<TextItem> SectionTextGet(int schoolId, int sectionID, int loggedInUserID, int contextLabelId)
        {
            int groupId;

            //find the group id associated with the contexname
            groupId = SectionTextGroupIDGet(schoolId, contextLabelId);

            IDataReader r = DbProviderFactory.GetDbProvider(schoolId).GroupTextGet((int)clEnum.cEnum.ContentEnum.GROUP_TEXT, groupId, contextLabelId, sectionID);
            //build the album object from the data reader.
            TextItem t = cCBO.FillType<TextItem>(r);
            if (t == null)
            {
                return new List<TextItem>();
            }
            List<TextItem> tList = null;

            if (t.AlbumID > 0)
            {
                //one or more rows - GetTextDetails handles setting up
                //the properties to satisfy the API.
                tList = GetTextDetails(t, loggedInUserID, schoolId);
            }
            else
            {
                //No album
                //for now build up the collection with the original group_text
                //item. If we go to multllpe rows get rid of this.
                tList = new List<TextItem>();
                tList.Add(t);
            }

            return tList;
        }

        public static int SectionTextGroupIDGet(int schoolId, int contextLabelID)
        {
            return DbProviderFactory.GetDbProvider(schoolId).TextGroupIDGet(contextLabelID, "T ");
        }


        //called internally after we have the album/text item
        //We are going to refit the data members to give
        //us a more API appropriate object. This means
        //pushing some of the derby column names into the data member
        //UI should be changed to use the new names but allow backwards compatibility.
        public static List<TextItem> GetTextDetails(TextItem text, int userID, int schoolId)
        {
            List<TextItem> textList = new List<TextItem>();

            //get the details
            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).MediaAlbumDetailGet(userID, text.AlbumID, false);

            if (ds.Tables[0].Rows.Count > 0)
            {
                TextItem t = null;
                //For now keep populating back to the albums object and try
                //and get the API transition prepared.
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    t = new TextItem();
                    t.AlbumID = text.AlbumID;
                    t.CategoryID = text.CategoryID;
                    t.Description = r["album"].ToString();
                    t.FileID = Convert.ToInt32(r["file_id"]);

                    if (!r.IsNull("album_description"))
                    {
                        t.LongText = r["album_description"].ToString();
                    }
                    if (!r.IsNull("large_filename"))
                    {
                        t.Filename = "/ftpimages/" + schoolId.ToString() + "/grouptext/" + r["large_filename"].ToString();
                    }
                    if (!r.IsNull("caption"))
                    {
                        t.Caption = r["caption"].ToString();
                    }
                    textList.Add(t);
                }
            }
            else
            {
                //No album
                //for now build up the collection with the original group_text
                //item. If we go to multiple rows get rid of this.
                textList.Add(text);
            }
            return textList;
        }

        public static TextItem EditableTextGet(int schoolId, int loggedInUserID, int editableTextId)
        {
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId)
                .EditableTextGet(loggedInUserID, editableTextId);
            TextItem t = cCBO.FillType<TextItem>(r);

            if (t != null)
            {
                //Fill the photos underneath it.
                t.Photos = cCBO.FillList<nMedia.PhotoItem>(DbProviderFactory.GetDbProvider(schoolId).EditableTextPhotosGet(editableTextId));

                if (t.Photos != null)
                {
                    foreach (nMedia.PhotoItem p in t.Photos)
                    {
                        p.school_id = schoolId;
                        //Set this to text because that is what the CreateObject call expects to see. And that is what the FtpFilePath enum uses
                        //to decide where to save the files.
                        p.FtpSubdir = "text";
                    }
                }
            }

            return t;
        }

        //The CreateObject in our base class is called whenever
        //we derived from BaseObj and we are not called directly from
        //a Save Properties page for video, etc. Instead we call the normal save page
        protected override int CreateObject(int loggedInUserId)
        {
            if (school_id.HasValue)
            {
                int groupID;
                DataSet ds;

                //For the broadcast tables we are using the context values
                //to replace the CategoryID. the AlbumID column is now a
                //generic pointer to where the Text/Album is located across multiple
                //tables.
                if (ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Course
                    || ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Team
                    || ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Advisory
                    || ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Affinity
                    || ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Activity)
                {
                    //convert the context label id to a group id
                    //and save as we do in the old DMS
                    groupID = SectionTextGroupIDGet(school_id.Value, ContextLabelID);

                    ds = DbProviderFactory.GetDbProvider(school_id.Value)
                        .TextAlbumSave(loggedInUserId, this
                            , BuildGroupXML(groupID), BuildFileXml("4"), groupID);

                    //Fill the Photos collection. This should allow the header
                    //and thumb controls to update in the UI
                    Photos = cCBO.FillList<nMedia.PhotoItem>(ds.Tables[1].CreateDataReader());
                }
                else
                {
                    //We need to handle the API, BL, UI tiers
                    //as done in the new membership groups editor
                    DbProviderFactory.GetDbProvider(school_id.Value)
                        .TextItemSave(loggedInUserId, this
                            , BuildFileXml("1"));
                }
            }
            else
            {
                throw new cBLException("CreateObject cannot be called on an object without a school id.", ExceptionCode.TEXT_COMP_ERR);
            }
            return (int)clEnum.cEnum.ContentStatus.OK;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            DataSet ds;
            int groupID;

            if (school_id.HasValue)
            {
                if (ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Course
                    || ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Team
                    || ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Advisory
                    || ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Affinity
                    || ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Activity)
                {
                    //convert the context label id to a group id
                    //and save as we do in the old DMS
                    groupID = SectionTextGroupIDGet(school_id.Value, ContextLabelID);

                    //update the album with our data
                    ds = DbProviderFactory.GetDbProvider(school_id.Value)
                        .TextAlbumSave(loggedInUserId, this
                            , BuildGroupXML(groupID), BuildFileXml("4"), groupID);
                }
                else
                {
                    ds = DbProviderFactory.GetDbProvider(school_id.Value)
                        .TextItemSave(loggedInUserId, this
                            , BuildFileXml("1"));
                }

                //The save routine returns a data set with the item
                //and the list of files in subsequent tables.
                if (ds.Tables.Count > 1)
                {
                    Photos = cCBO.FillList<nMedia.PhotoItem>(ds.Tables[1].CreateDataReader());
                }
                else
                {
                    Photos = null;
                }
            }
            else
            {
                throw new cBLException("UpdateObject cannot be called on an object without a school id.", ExceptionCode.TEXT_COMP_ERR);
            }
            return (int)clEnum.cEnum.ContentStatus.OK;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            //set the PK
            int pk = AlbumID;
            
            if (school_id.HasValue)
            {
                // the derby module also uses the Text delete screen
                //which calls the existing deleting which is no longer
                //valid with the new data. so reroute when we see
                //those policy areas.
                if (ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Course
                    || ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Team
                    || ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Advisory
                    || ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Affinity
                    || ContextLabelID == (int)clEnum.cEnum.ContextLabelEnum.Activity)
                {
                    DbProviderFactory.GetDbProvider(school_id.Value).MediaAlbumDelete(loggedInUserId, Convert.ToInt32(clEnum.cEnum.ContentEnum.GROUP_TEXT)
                    , pk, cNull.NullInteger, ContextLabelID, ContextValue, 1);
                }
                else
                {
                    DbProviderFactory.GetDbProvider(school_id.Value).TextItemDelete(loggedInUserId, pk, false, 1);
                }
            }
            else
            {
                throw new cBLException("DeleteObject cannot be called on an object without a school id.", ExceptionCode.TEXT_COMP_ERR);
            }

            
            return pk;
        }

        #region supporting funcs
        private string BuildGroupXML(int categoryId)
        {
            StringBuilder s = new StringBuilder();

            //Current way that text is handled in the DMS.
            s.Append("<Groups><Data Type=\"1\" ");
            s.Append("GroupID=\"");
            s.Append(categoryId.ToString());
            s.Append("\" ContextLabelID=\"");
            s.Append(ContextLabelID.ToString());
            s.Append("\" ContextValue=\"");
            s.Append(ContextValue.ToString());
            s.Append("\" Sort=\"0\"");
            s.Append(" Date1=\"\" Date2=\"\"");
            s.Append(" Selected=\"1\" PrimaryInd=\"0\" >");
            s.Append("</Data></Groups>");

            return s.ToString();
        }


        // This method is necessary for Singular object Item Save methods.
        private string BuildFileXml(string fileType)
        {
            StringBuilder sXML = new StringBuilder("");


            //1  - section/games
            //4  - text

            if(Photos != null)
            {
                if(Photos.Count > 0)
             {
                XmlWriter w = null;
                XmlWriterSettings wSettings = new XmlWriterSettings();

                wSettings.CheckCharacters = true;
                wSettings.CloseOutput = true;
                wSettings.OmitXmlDeclaration = true;

                w = XmlWriter.Create(sXML, wSettings);

                w.WriteStartDocument();
                w.WriteStartElement("Files");

                foreach (nMedia.PhotoItem p in Photos)
                {
                    w.WriteStartElement("File");

                    w.WriteAttributeString("pk", p.pk.ToString());
                    w.WriteAttributeString("sort", p.sort.ToString());
                    //Moved out to the call because we don't know yet that it is a text file.
                    w.WriteAttributeString("ft", fileType);
                    w.WriteAttributeString("id", p.photo_id.ToString());

                    w.WriteAttributeString("ext", p.large_extension);
                    w.WriteAttributeString("s_filename", p.large_filename);
                    w.WriteAttributeString("s_ext", p.large_extension);
                    w.WriteAttributeString("s_width", p.large_width.ToString());
                    w.WriteAttributeString("s_height", p.large_height.ToString());

                    w.WriteAttributeString("z_filename", p.zoom_filename);
                    w.WriteAttributeString("z_width", p.zoom_width.ToString());
                    w.WriteAttributeString("z_height", p.zoom_height.ToString());

                    w.WriteAttributeString("t_filename", p.thumb_filename);
                    w.WriteAttributeString("t_width", p.thumb_width.ToString());
                    w.WriteAttributeString("t_height", p.thumb_height.ToString());

                    w.WriteAttributeString("orig_filename", p.original_filename);
                    w.WriteAttributeString("orig_ext", p.large_extension);
                    w.WriteAttributeString("orig_width", p.original_width.ToString());
                    w.WriteAttributeString("orig_height", p.original_height.ToString());

                    if (p.DeleteInd)
                    {
                        w.WriteAttributeString("delete", "1");
                    }
                    else
                    {
                        w.WriteAttributeString("delete", "0");
                    }

                    w.WriteAttributeString("delete_apl", "1");

                    if (!String.IsNullOrEmpty(p.caption))
                    {
                        w.WriteStartElement("caption");
                        w.WriteCData(p.caption);
                        w.WriteEndElement();
                    }

                    if (!String.IsNullOrEmpty(p.long_description))
                    {
                        w.WriteStartElement("description");
                        w.WriteCData(p.long_description);
                        w.WriteEndElement();
                    }

                    w.WriteEndElement();
                }

                w.WriteEndElement();
                w.WriteEndDocument();

                w.Close();
            } 
            }

            return sXML.ToString();
        }
        #endregion
    }
}
