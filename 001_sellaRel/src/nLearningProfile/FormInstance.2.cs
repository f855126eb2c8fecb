/*
 * Holds one user's instance of a form and saves it with its answers packed into XML. The mapped
 * setters call MakeDirty, and FormFieldList carries the fields, each with its own settings. On
 * create or update the object logs the action, rebuilds FieldValueXml from FormFieldList through
 * GenerateFieldValueXml, and then passes itself to the learning-profile data provider's
 * FormInstanceSave. The XML is therefore regenerated just before each save.
 */
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nLearningProfile;
using clEnum;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace sellaRel.nLearningProfile
{
    [DataContract]
    public class FormInstance : BaseObj, IFormInstance
    {
        private int _userId;
        [DataMember]
        [DALColumn("user_id", typeof(int))]
        public int UserId
        {
            get { return this._userId; }
            // Each mapped setter calls MakeDirty before storing the value, whether or not the new
            // value differs from the old one.
            set { this.MakeDirty(); this._userId = value; }
        }

        private int _formId;
        [DataMember]
        [DALColumn("form_id", typeof(int))]
        public int FormId
        {
            get { return this._formId; }
            set { this.MakeDirty(); this._formId = value; }
        }
        private int? _formInstanceId;
        [DataMember]
        [DALColumn("form_instance_id", false, typeof(int))]
        public int? FormInstanceId
        {
            get { return this._formInstanceId; }
            set { this.MakeDirty(); this._formInstanceId = value; }
        }

        private int? _authorId;
        [DataMember]
        [DALColumn("author_id", typeof(int))]
        public int? AuthorId
        {
            get { return this._authorId; }
            set { this.MakeDirty(); this._authorId = value; }
        }

        private DateTime _activeBeginDate;
        [DataMember]
        [DALColumn("active_begin_date", typeof(DateTime))]
        public DateTime ActiveBeginDate
        {
            get { return this._activeBeginDate; }
            set { this.MakeDirty(); this._activeBeginDate = value; }
        }

        private DateTime? _activeEndDate;
        [DataMember]
        [DALColumn("active_end_date", true, typeof(DateTime))]
        public DateTime? ActiveEndDate
        {
            get { return this._activeEndDate; }
            set { this.MakeDirty(); this._activeEndDate = value; }
        }

        private byte _statusInd;
        [DataMember]
        [DALColumn("status_ind", typeof(byte))]
        public byte StatusInd
        {
            get { return this._statusInd; }
            set { this.MakeDirty(); this._statusInd = value; }
        }

        /// <summary>
        /// A derived value with no DataMember or DALColumn attribute and no MakeDirty call.
        /// GenerateFieldValueXml overwrites it on every create or update, so any value set by hand
        /// is replaced.
        /// </summary>
        private string _fieldValueXml;
        public string FieldValueXml
        {
            get { return this._fieldValueXml; }
            set { this._fieldValueXml = value; }
        }

        private List<LearningProfileFormField> _formFieldList;
        /// <summary>
        /// Serialized under the name FormFields instead of FormFieldList.
        /// </summary>
        [DataMember(Name = "FormFields")]
        public List<LearningProfileFormField> FormFieldList 
        {
            get { return this._formFieldList; }
            set { this.MakeDirty(); this._formFieldList = value; }
        }


        /// <summary>
        /// Writes FormFieldList as XML. For example, field 5 with a checked setting 3 yields
        /// &lt;form_fields&gt;&lt;form_field id="5"&gt;&lt;values setting="3" checked="true"
        /// /&gt;&lt;/form_field&gt;&lt;/form_fields&gt;.
        /// </summary>
        public void GenerateFieldValueXml()
        {
            StringBuilder sb = new StringBuilder();
            if (this.FormFieldList != null)
            {
                XmlWriterSettings _xmlWriterSetting = new XmlWriterSettings();
                // Characters that XML does not allow make the writer throw instead of producing
                // invalid output.
                _xmlWriterSetting.CheckCharacters = true;
                _xmlWriterSetting.CloseOutput = true;
                // Because the declaration is omitted, the string starts directly at <form_fields>,
                // even though WriteStartDocument is called.
                _xmlWriterSetting.OmitXmlDeclaration = true;
                XmlWriter xmlWriter = XmlWriter.Create(sb, _xmlWriterSetting);
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("form_fields");

                foreach (LearningProfileFormField formField in this.FormFieldList)
                {                   
                    xmlWriter.WriteStartElement("form_field");
                    // JsonConvert turns the int into its plain digits, so 5 becomes "5". The
                    // booleans below become lowercase "true" or "false".
                    xmlWriter.WriteAttributeString("id", JsonConvert.SerializeObject(formField.FormFieldId));
                    // A field with settings gets one values element per setting, holding that
                    // setting's id and checked state. A field whose settings list is empty instead
                    // gets a single values element holding Checked, ShortText and LongText.
                    // FieldSettings must not be null, because its Count is read directly.
                    if (formField.FieldSettings.Count > 0)
                    {
                        foreach (LearningProfileFormFieldSettings _settings in formField.FieldSettings)
                        {
                            xmlWriter.WriteStartElement("values");
                            xmlWriter.WriteAttributeString("setting", JsonConvert.SerializeObject(_settings.SettingId));
                            xmlWriter.WriteAttributeString("checked", JsonConvert.SerializeObject(_settings.Selected));
                            xmlWriter.WriteEndElement();
                        }
                    }
                    else
                    {
                        xmlWriter.WriteStartElement("values");
                        xmlWriter.WriteAttributeString("checked", JsonConvert.SerializeObject(formField.Checked));
                        xmlWriter.WriteAttributeString("short", formField.ShortText);
                        xmlWriter.WriteAttributeString("long", formField.LongText);
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                // Close flushes the buffered output into sb. Reading sb before this point could
                // miss the closing tags.
                xmlWriter.Close();                
            }
            // When FormFieldList is null nothing is written, so FieldValueXml becomes an empty
            // string.
            this.FieldValueXml = sb.ToString();
        }
        /// <summary>
        /// Logs an edit and regenerates FieldValueXml so that the saved XML matches the current
        /// FormFieldList. It then passes the whole object to FormInstanceSave and returns 0
        /// whatever the provider did.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "LearningProfileFormEdit.CreateObject", cEnum.ActionType.Edit);
            GenerateFieldValueXml();
            ((quateBex.nDalInterfaces.IDbDataProviderForLearningProfile)DbProviderFactory.GetDbProvider(this.school_id.Value)).FormInstanceSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Takes the same steps as CreateObject, with the same log label and the same
        /// FormInstanceSave call, so creating and updating reach the provider identically.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "LearningProfileFormEdit.CreateObject", cEnum.ActionType.Edit);
            GenerateFieldValueXml();
            ((quateBex.nDalInterfaces.IDbDataProviderForLearningProfile)DbProviderFactory.GetDbProvider(this.school_id.Value)).FormInstanceSave(loggedInUserId, this);
            return 0;
        }
    }
}
