/*
 * Holds one learning-profile form entry for a user and turns its field values into an XML string
 * before saving. Each mapped property setter marks the object dirty before it stores the value. On
 * create or update, GenerateFieldValueXml first walks FormFieldList and fills FieldValueXml. The
 * school's learning-profile data provider then saves the whole object with the same
 * FormInstanceSave call, so FieldValueXml only matches the fields right after a save or an
 * explicit call.
 */
namespace sellaRel.nLearningProfile
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using quateBex;
    using quateBex.nDalInterfaces;
    using clEnum;
    using Newtonsoft.Json;

    [DataContract]
    public class FormInstance : BaseObj, quateBex.nBusObjInterfaces.nLearningProfile.IFormInstance
    {
        private int _userId;
        private int _formId;
        private int? _formInstanceId;
        private int? _authorId;
        private DateTime _activeBeginDate;
        private DateTime? _activeEndDate;
        private byte _statusInd;
        /// <summary>
        /// When this is null, generating the XML leaves FieldValueXml as an empty string; otherwise
        /// each item becomes one form_field element, in list order.
        /// </summary>
        private List<LearningProfileFormField> _formFieldList;
        
        [DataMember]
        [DALColumn("user_id")]
        public int UserId
        {
            get { return this._userId; }
            set { this.MakeDirty(); this._userId = value; }
        }

        [DataMember]
        [DALColumn("form_id")]
        public int FormId
        {
            get { return this._formId; }
            set { this.MakeDirty(); this._formId = value; }
        }

        [DataMember]
        [DALColumn("form_instance_id")]
        public int? FormInstanceId
        {
            get { return this._formInstanceId; }
            set { this.MakeDirty(); this._formInstanceId = value; }
        }

        [DataMember]
        [DALColumn("author_id")]
        public int? AuthorId
        {
            get { return this._authorId; }
            set { this.MakeDirty(); this._authorId = value; }
        }

        [DataMember]
        [DALColumn("active_begin_date")]
        public DateTime ActiveBeginDate
        {
            get { return this._activeBeginDate; }
            set { this.MakeDirty(); this._activeBeginDate = value; }
        }

        [DataMember]
        [DALColumn("active_end_date")]
        public DateTime? ActiveEndDate
        {
            get { return this._activeEndDate; }
            set { this.MakeDirty(); this._activeEndDate = value; }
        }
        
        [DataMember]
        [DALColumn("status_ind")]
        public byte StatusInd
        {
            get { return this._statusInd; }
            set { this.MakeDirty(); this._statusInd = value; }
        }

        public string FieldValueXml { get; set; } //this should only ever used internally in SAVE; DataContract deserializer might bomb trying to ignore this when invoked with an empty string for instance; so be sure to never use [DataMember] here

        [DataMember(Name = "FormFields")]
        public List<LearningProfileFormField> FormFieldList
        {
            get { return this._formFieldList; }
            set { this.MakeDirty(); this._formFieldList = value; }
        }


        /// <summary>
        /// Generates the xml formatted string for field values.
        /// Field_id is stored in XML rather than the sql DB field so that no connection to the DB is needed to generate these.
        /// Also, this allows the ability to have non-required fields/elements in the xml.
        /// One example where this is used is few certain element_id's have multiple values.
        /// Another example: the short text and long text fields.
        /// </summary>
        public void GenerateFieldValueXml()
        {
            // Stays empty when FormFieldList is null, so FieldValueXml becomes an empty string
            // rather than an empty form_fields element.
            StringBuilder xmlString = new StringBuilder();
            if (this.FormFieldList != null)
            {
                XmlWriterSettings xmlSettings = new XmlWriterSettings();
                // With CheckCharacters on, a short or long text holding characters not allowed in
                // XML makes the writer throw an ArgumentException rather than write invalid XML.
                xmlSettings.CheckCharacters = true;
                xmlSettings.CloseOutput = true;
                // No XML declaration is written, so the string starts directly at form_fields even
                // though WriteStartDocument is called.
                xmlSettings.OmitXmlDeclaration = true;
                using (XmlWriter xml = XmlWriter.Create(xmlString, xmlSettings))
                {
                    xml.WriteStartDocument();
                    xml.WriteStartElement("form_fields");
                    foreach (LearningProfileFormField formField in this.FormFieldList)
                    {
                        //create the element node
                        xml.WriteStartElement("form_field"); //element type
                        // JsonConvert writes the id as its JSON text, so an id of 7 is stored as
                        // id="7".
                        xml.WriteAttributeString("id", JsonConvert.SerializeObject(formField.FormFieldId)); //field #

                        // A field with settings writes one values element per setting and no text;
                        // a field without settings writes a single values element with its checked
                        // flag and both texts. Example: field 7 with settings 3 and 4 gives a
                        // form_field with id 7 holding two values elements, setting 3 and setting
                        // 4, each with its own Selected flag as checked.
                        if (formField.FieldSettings.Count > 0) //multiple settings to save
                        {
                            foreach (LearningProfileFormFieldSettings settings in formField.FieldSettings)
                            {
                                xml.WriteStartElement("values");
                                xml.WriteAttributeString("setting", JsonConvert.SerializeObject(settings.SettingId));
                                // Each setting element is written with the setting's own Selected
                                // flag as checked; the field's own Checked flag is only used in the
                                // branch without settings.
                                xml.WriteAttributeString("checked", JsonConvert.SerializeObject(settings.Selected));
                                xml.WriteEndElement();
                            }
                        }
                        else
                        {
                            xml.WriteStartElement("values");
                            // Checked is written as JSON text, true or false, beside the short and
                            // long text of the same field.
                            xml.WriteAttributeString("checked", JsonConvert.SerializeObject(formField.Checked));
                            xml.WriteAttributeString("short", formField.ShortText);
                            xml.WriteAttributeString("long", formField.LongText);
                            xml.WriteEndElement();
                        }
                        
                        xml.WriteEndElement();
                    }
                    xml.WriteEndElement();
                    xml.WriteEndDocument();
                    // Closing ends the document and flushes all pending output into xmlString
                    // before it is read below.
                    xml.Close();
                }
            }
            this.FieldValueXml = xmlString.ToString();
        }

        /// <summary>
        /// Regenerates FieldValueXml from the current FormFieldList before handing the object to
        /// FormInstanceSave, then returns 0 rather than a new id.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.GenerateFieldValueXml();
            ((IDbDataProviderForLearningProfile)sellaRel.DbProviderFactory.GetDbProvider(school_id.Value)).FormInstanceSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Runs the same steps as CreateObject; FormInstanceSave serves both new and existing
        /// entries.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            this.GenerateFieldValueXml();
            ((IDbDataProviderForLearningProfile)sellaRel.DbProviderFactory.GetDbProvider(school_id.Value)).FormInstanceSave(loggedInUserId, this);
            return 0;
        }
    }
}
