using System;
using System.Collections.Generic;
using quateBex.nBusObjInterfaces.nOfficialNote;
using System.Text;
using quateBex;
using System.Xml;
using clEnum;
using quateBex.nDalInterfaces;
using NewtonSoft = Newtonsoft.Json;

namespace sellaRel.nOfficialNote
{
    [System.Runtime.Serialization.DataContract]
    public class OfficialNoteTemplate : BaseObj,IOfficialNoteTemplate
    {
        #region Constants and Data Members

        ///<summary>
        ///Contains the data member associated with the property. This is the Id for the note type.
        ///</summary>
        private Int32 _templateId;

        ///<summary>
        ///Contains the data member associated with Description.
        ///</summary>
        private String _description;

        ///<summary>
        ///Contains the data member associated with Template Type.
        ///</summary>
        private Int32 _templateType;

        ///<summary>
        ///Contains the data member associated with Template Style.
        ///</summary>
        private Int32 _templateStyle;

        ///<summary>
        ///Contains the data member associated with Status.
        ///</summary>
        private Int32 _status;

        ///<summary>
        ///Contains the data member associated with Body.
        ///</summary>
        private String _body;

        ///<summary>
        ///Contains the data member associated with School Logo.
        ///</summary>
        private Boolean _schoolLogo;

        ///<summary>
        ///Contains the data member associated with School Watermark.
        ///</summary>
        private Boolean _schoolWatermark;

        ///<summary>
        ///Contains the data member associated with Application category id.
        ///</summary>
        private Int32 _appCategoryId;

        ///<summary>
        ///Contains the data member associated with Template Mode.
        ///</summary>
        private Int32 _templateMode;

        ///<summary>
        ///Contains the data member associated with new template id.
        ///</summary>
        private Int32 _newTemplateId;

        ///<summary>
        ///Contains the data member associated with Subject Line.
        ///</summary>
        private String _subjectLine;
        #endregion

        #region OfficialNoteTemplate properties
        [System.Runtime.Serialization.DataMember]
        [DALColumn("template_id")]
        public Int32 TemplateId
        {
            get { return _templateId; }
            set 
            { 
                MakeDirty();
                _templateId = value; 
            }
        }

        [DALColumn("description")]
        [System.Runtime.Serialization.DataMember]
        public String Description
        {
            get { return _description; }
            set 
            { 
                MakeDirty();
                _description = value; 
            }
        }

        [DALColumn("template_type")]
        [System.Runtime.Serialization.DataMember]
        public Int32 TemplateType
        {
            get { return _templateType; }
            set 
            { 
                MakeDirty();
                _templateType = value; 
            }
        }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("template_style")]
        public Int32 TemplateStyle
        {
            get { return _templateStyle; }
            set 
            { 
                MakeDirty();
                _templateStyle = value; 
            }
        }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("status")]
        public Int32 Status
        {
            get { return _status; }
            set 
            { 
                MakeDirty();
                _status = value; 
            }
        }

        [DALColumn("body")]
        [System.Runtime.Serialization.DataMember]
        public String Body
        {
            get { return _body; }
            set
            {
                MakeDirty();
                _body = value;
            }
        }

        [DALColumn("school_logo")]
        [System.Runtime.Serialization.DataMember]
        public Boolean SchoolLogo
        {
            get { return _schoolLogo; }
            set
            {
                MakeDirty();
                _schoolLogo = value;
            }
        }

        [DALColumn("school_watermark")]
        [System.Runtime.Serialization.DataMember]
        public Boolean SchoolWatermark
        {
            get { return _schoolWatermark; }
            set 
            { 
                MakeDirty();
                _schoolWatermark = value; 
            }
        }

        [DALColumn("app_category_id")]
        [System.Runtime.Serialization.DataMember]
        public Int32 AppCategoryId
        {
            get { return _appCategoryId; }
            set
            {
                MakeDirty();
                _appCategoryId = value;
            }
        }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("template_mode")]
        public Int32 TemplateMode
        {
            get { return _templateMode; }
            set 
            { 
                MakeDirty();
                _templateMode = value; 
            }
        }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("new_template_id")]
        public Int32 NewTemplateId
        {
            get { return _newTemplateId; }
            set 
            { 
                MakeDirty();
                _newTemplateId = value; 
            }
        }

        [System.Runtime.Serialization.DataMember] 
        [DALColumn("subject_line")]
        public String SubjectLine
        {
            get { return _subjectLine; }
            set 
            { 
                MakeDirty();
                _subjectLine = value; 
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PlaceHolders")]
        public List<PlaceHolderItem> PlaceHolders { get; set; }

        public string PlaceHolderXml { get; set; }

        #endregion

        #region OfficialNoteTemplate functions

        public void GenerateXml()
        {
            var sb = new StringBuilder();

            if (PlaceHolders != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;                
                settings.OmitXmlDeclaration = true;

                XmlWriter writer = XmlWriter.Create(sb, settings);

                writer.WriteStartDocument();
                writer.WriteStartElement("Placeholders");

                foreach (PlaceHolderItem objItem in PlaceHolders)
                {
                    writer.WriteStartElement("P");
                    writer.WriteAttributeString("placeholder_id", NewtonSoft.JsonConvert.SerializeObject(objItem.PlaceholderId));
                    writer.WriteEndElement();

                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            PlaceHolderXml = sb.ToString();

        }

        /// <summary>
        /// This function is used to get list of templates based on the note type Id.
        /// </summary>
        /// <param name="schoolId">The ID of the school in which we need to perform this operation.</param>
        /// <param name="loggedInUserId">The Id of the user for which we need to get the details.</param>
        /// <param name="commentTypeId">Contains a value which will be used as a search parameter.</param>
        /// <returns>A list of OfficialNoteTemplates .</returns>
        public static List<OfficialNoteTemplate> OfficialNoteTemplateGet(int schoolId, int loggedInUserId, Int32? commentTypeId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "OfficialNote.OfficialNoteTemplateGet");

            System.Data.IDataReader rdrOfficialNoteTemplates = ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(schoolId)).OfficialNoteTemplateGet(loggedInUserId,commentTypeId);

            cList<OfficialNoteTemplate> returnCollection = cCBO.FillList<OfficialNoteTemplate>(rdrOfficialNoteTemplates);

            return returnCollection;
        }

        public static OfficialNoteTemplate OfficialNoteTemplateDetailGet(int schoolId, int templateId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "OfficialNote.OfficialNoteTemplateGet");

            OfficialNoteTemplate returnObj = null;

            System.Data.DataSet ds = ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(schoolId)).OfficialNoteTemplateDetailGet(templateId);

            if (ds != null)
            {
                returnObj = cCBO.FillType<OfficialNoteTemplate>(ds.Tables[0].CreateDataReader());
            }

            if (returnObj != null)
            {
                returnObj.TemplateId = templateId;
            }
            return returnObj;
        }

        #endregion

        #region Parent overridden methods

        protected override int CreateObject(int loggedInUserId)
        {
            TemplateId = 0;

            cLogger.LogBLAction(school_id.Value, loggedInUserId, "OfficialNoteTemplate.CreateObject", cEnum.ActionType.Insert);

            GenerateXml();

            ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(school_id.Value)).OfficialNoteTemplateSave(loggedInUserId, this);

            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "OfficialNoteTemplate.UpdateObject", cEnum.ActionType.Insert);

            GenerateXml();

            ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(school_id.Value)).OfficialNoteTemplateSave(loggedInUserId, this);

            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "OfficialNoteTemplate.DeleteObject", cEnum.ActionType.Insert);

            ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(school_id.Value)).OfficialNoteTemplateDelete(loggedInUserId, this);

            return 0;
        }
        #endregion

    }
    
}
