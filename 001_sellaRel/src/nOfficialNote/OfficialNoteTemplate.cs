/*
 * Represents one official note template and its placeholders, loaded from and saved through the
 * school's official-note data provider. Every mapped property is backed by a private field whose
 * setter calls MakeDirty before storing the value, so any assignment marks the object changed.
 * Placeholders arrive as a list and are flattened into PlaceHolderXml by GenerateXml, which both
 * create and update call right before OfficialNoteTemplateSave. Create also clears TemplateId
 * first. Two static readers return either the templates for a comment type or the detail of one
 * template.
 */
namespace sellaRel.nOfficialNote
{
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using quateBex;
    using quateBex.nBusObjInterfaces.nOfficialNote;
    using Newtonsoft.Json;
    using quateBex.nDalInterfaces;


    /// <summary>
    /// OfficialNote Templat Object
    /// </summary>
    [DataContract]
    public class OfficialNoteTemplate : BaseObj, IOfficialNoteTemplate
    {

        /// <summary>
        /// The template identifier
        /// </summary>
        private int _templateId;

        /// <summary>
        /// The description
        /// </summary>
        private string _description;

        /// <summary>
        /// The template type
        /// </summary>
        private int _templateType;
        
        /// <summary>
        /// The template style
        /// </summary>
        private int _templateStyle;
        
        /// <summary>
        /// The status
        /// </summary>
        private int _status;


        /// <summary>
        /// The body
        /// </summary>
        private string _body;


        /// <summary>
        /// The school logo
        /// </summary>
        private bool _schoolLogo;
               
        /// <summary>
        /// The school watermark
        /// </summary>
        private bool _schoolWatermark;
        
        /// <summary>
        /// The application category identifier
        /// </summary>
        private int _appCategoryId;
        
        /// <summary>
        /// The template mode
        /// </summary>
        private int _templateMode;
        
        /// <summary>
        /// The new template identifier
        /// </summary>
        private int _newTemplateId;

        /// <summary>
        /// The subject_line for the template
        /// </summary>
        private string _subjectLine;

        /// <summary>
        /// Gets or sets the template identifier.
        /// </summary>
        [DataMember]
        [DALColumn("template_id")]
        public int TemplateId
        {
            // Getters return the backing field directly, and only the setters have a side effect.
            get { return _templateId; }
            set
            {
                // MakeDirty runs on every assignment before the field changes, even when the new
                // value equals the current one. All the other property setters follow this
                // pattern.
                MakeDirty();
                _templateId = value;
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DALColumn("description")]
        [DataMember]
        public string Description
        {
            get { return _description; }
            set
            {
                MakeDirty();
                _description = value;
            }
        }

        /// <summary>
        /// Gets or sets the template type.
        /// </summary>
        [DataMember]
        [DALColumn("template_type")]
        public int TemplateType
        {
            get { return _templateType; }
            set
            {
                MakeDirty();
                _templateType = value;
            }
        }

        /// <summary>
        /// Gets or sets the template style.
        /// </summary>
        [DataMember]
        [DALColumn("template_style")]
        public int TemplateStyle
        {
            get { return _templateStyle; }
            set
            {
                MakeDirty();
                _templateStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember]
        [DALColumn("status")]
        public int Status
        {
            get { return _status; }
            set
            {
                MakeDirty();
                _status = value;
            }
        }

        /// <summary>
        /// Gets or sets the body.
        /// </summary>
        [DALColumn("body")]
        [DataMember]
        public string Body
        {
            get { return _body; }
            set
            {
                MakeDirty();
                _body = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the school logo is shown.
        /// </summary>
        [DALColumn("school_logo")]
        [DataMember]
        public bool SchoolLogo
        {
            get { return _schoolLogo; }
            set
            {
                MakeDirty();
                _schoolLogo = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the school watermark is shown.
        /// </summary>
        [DALColumn("school_watermark")]
        [DataMember]
        public bool SchoolWatermark
        {
            get { return _schoolWatermark; }
            set
            {
                MakeDirty();
                _schoolWatermark = value;
            }
        }

        /// <summary>
        /// Gets or sets the application category identifier.
        /// </summary>
        [DataMember]
        [DALColumn("app_category_id")]
        public int AppCategoryId
        {
            get { return _appCategoryId; }
            set
            {
                MakeDirty();
                _appCategoryId = value;
            }
        }

        /// <summary>
        /// Gets or sets the template mode.
        /// </summary>
        [DataMember]
        [DALColumn("template_mode")]
        public int TemplateMode
        {
            get { return _templateMode; }
            set
            {
                MakeDirty();
                _templateMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the new template identifier.
        /// </summary>
        [DALColumn("new_template_id")]
        [DataMember]
        public int NewTemplateId
        {
            get { return _newTemplateId; }
            set
            {
                MakeDirty();
                _newTemplateId = value;
            }
        }

        /// <summary>
        /// Gets or sets the subject line.
        /// </summary>
        /// <value>
        /// The subject line.
        /// </value>
        [DataMember]
        [DALColumn("subject_line")]
        public string SubjectLine
        {
            get { return _subjectLine; }
            set
            {
                MakeDirty();
                _subjectLine = value;
            }
        }

        /// <summary>
        /// Gets or sets the place holders.
        /// </summary>
        /// <value>
        /// The place holders.
        /// </value>
        [DataMember(Name = "PlaceHolders")]
        public List<PlaceHolderItem> PlaceHolders { get; set; }

        /// <summary>
        /// Gets or sets the place holder XML.
        /// </summary>
        /// <value>
        /// The place holder XML.
        /// </value>
        public string PlaceHolderXml { get; set; }

        /// <summary>
        /// Generate PlaceHolder XML.
        /// </summary>
        public void GenerateXml()
        {
            // A null PlaceHolders leaves PlaceHolderXml empty, while an empty list produces
            // <Placeholders />.
            StringBuilder sb = new StringBuilder();
            if (PlaceHolders != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;
                // CloseOutput closes the writer's output at the end of the using block, and sb can
                // still be read afterwards.
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Placeholders");
                    foreach (PlaceHolderItem item in this.PlaceHolders)
                    {
                        writer.WriteStartElement("P");
                        // Each placeholder becomes a P element whose id is written in its JSON
                        // form through JsonConvert.SerializeObject. A number 12 gives
                        // <Placeholders><P placeholder_id="12" /></Placeholders>, while a string
                        // keeps its surrounding quotes, which the writer escapes as &quot; inside
                        // the attribute.
                        writer.WriteAttributeString("placeholder_id", JsonConvert.SerializeObject(item.PlaceholderId));
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
            }

            // The assignment replaces any earlier XML, so running GenerateXml after setting
            // PlaceHolders to null leaves an empty string rather than the old list.
            PlaceHolderXml = sb.ToString();
        }
        
        /// <summary>
        /// Officials the note template get.
        /// </summary>
        /// <param name="schoolId">The school identifier.</param>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="commentTypeId">The comment type identifier.</param>
        /// <returns></returns>
        public static List<OfficialNoteTemplate> OfficialNoteTemplateGet(int schoolId, int loggedInUserId,  int? commentTypeId)
        {
            // loggedInUserId and the possibly null commentTypeId are passed on unchanged, and each
            // row of the reader becomes one template.
            IDataReader reader = ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(schoolId)).OfficialNoteTemplateGet(loggedInUserId, commentTypeId);
            // FillList returns a cList, which is handed back through the List return type.
            cList<OfficialNoteTemplate> infoList = cCBO.FillList<OfficialNoteTemplate>(reader);
            return infoList;
        }

        /// <summary>
        /// Officials the note template detail get.
        /// </summary>
        /// <param name="schoolId">The school identifier.</param>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="templateId">The template identifier.</param>
        /// <returns></returns>
        public static OfficialNoteTemplate OfficialNoteTemplateDetailGet(int schoolId, int templateId, int loggedInUserId)
        {
            // The argument order here is schoolId, templateId, loggedInUserId, unlike the other
            // readers. Only templateId is sent to the provider.
            DataSet ds = ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(schoolId)).OfficialNoteTemplateDetailGet(templateId);
            OfficialNoteTemplate info = null;
            if (ds != null)
            {              
                // Only table 0 of the DataSet is read, and it must exist.
                info = cCBO.FillType<OfficialNoteTemplate>(ds.Tables[0].CreateDataReader());
            }

            // TemplateId is overwritten with the requested id after filling, so the returned
            // object carries the id that was asked for. The assignment also calls MakeDirty.
            if (info != null)
            {
                info.TemplateId = templateId;
            }

            return info;
        }

        /// <summary>
        /// Create object.
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        protected override int CreateObject(int loggedInUserId)
        {
            // The object handed to the save call carries TemplateId 0 whatever the caller had set,
            // and this assignment also marks it dirty.
            this.TemplateId = 0;
            // Placeholders are flattened right before the save so that PlaceHolderXml matches the
            // current list.
            this.GenerateXml();
            ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(this.school_id.Value)).OfficialNoteTemplateSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Update object.
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            // Same as CreateObject except that TemplateId is kept, so the existing template id
            // goes to OfficialNoteTemplateSave with freshly generated placeholder XML. Returns 0.
            this.GenerateXml();
            ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(this.school_id.Value)).OfficialNoteTemplateSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Sends loggedInUserId and the object to OfficialNoteTemplateDelete without regenerating
        /// the placeholder XML. school_id must be set.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(this.school_id.Value)).OfficialNoteTemplateDelete(loggedInUserId, this);
            return 0;
        }
    }
}
