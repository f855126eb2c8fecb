/*
 * Represents one field of a form, carrying both the form-level settings (intro, multi-submit
 * flags) and the field's own label, type, layout and submitted value. Objects are filled from data
 * readers through the DALColumn mappings and serialized through DataMember. FormFieldsGetPC loads
 * the fields for a form, and a caller sets Value on each field and passes the list to
 * FormDataSavePC. FormDataSavePC turns the non-empty values into an FB/D XML string with
 * GetFormDataXml and saves it through the form data provider. When a positive key comes back and
 * the caller asked for it, it then queues a notification through SendFormNotification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;
using System.Xml;
using quateBex.nBusObjInterfaces.nContent;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class FormContentItem : BaseObj, IFormContentItem
    {
        private string _groupName;
        private string _formIntro;
        private bool _allowMultiSubmitPrivate;
        private bool _allowMultiSubmitPublic;
        private string _formFieldLabel;
        private int _formFieldId;
        private int _formFieldType;
        private string _defaultValue;
        private string _selectValue;
        private int _sortOrder;
        private string _heading;
        private int? _numCols;
        private int? _numRows;
        private bool _requiredInd;
        private int? _height;
        private string _formatExample;
        private bool _headingRequired;
        private string _formFieldDesc;
        private string _value;

        /// <summary>
        /// FormId is stored in the base internal_id. A null id reads back as 0, and assigning
        /// stores the value there, so FormId and internal_id always agree.
        /// </summary>
        [DataMember]
        [DALColumn("form_id")]
        public int FormId
        {
            get
            {
                if (internal_id.HasValue)
                    return (int)internal_id;
                else
                    return 0;
            }
            set
            {
                this.internal_id = value;
            }
        }

        [DataMember]
        [DALColumn("groupname")]
        public string GroupName { get => _groupName; set => _groupName = value; }

        [DataMember]
        [DALColumn("form_intro")]
        public string FormIntro { get => _formIntro; set => _formIntro = value; }

        [DataMember]
        [DALColumn("mult_sub_private")]
        public bool AllowMultiSubmitPrivate { get => _allowMultiSubmitPrivate; set => _allowMultiSubmitPrivate = value; }

        [DataMember]
        [DALColumn("mult_sub_public")]
        public bool AllowMultiSubmitPublic { get => _allowMultiSubmitPublic; set => _allowMultiSubmitPublic = value; }

        [DataMember]
        [DALColumn("label")]
        public string FormFieldLabel { get => _formFieldLabel; set => _formFieldLabel = value; }

        [DataMember]
        [DALColumn("form_field_id")]
        public int FormFieldId { get => _formFieldId; set => _formFieldId = value; }

        [DataMember]
        [DALColumn("form_type_id")]
        public int FormFieldType { get => _formFieldType; set => _formFieldType = value; }

        [DataMember]
        [DALColumn("default_value")]
        public string DefaultValue { get => _defaultValue; set => _defaultValue = value; }

        /// <summary>
        /// Raw comma-separated option list as stored in the select_value column. It has no
        /// DataMember, so serialized output carries only the split SelectValue form.
        /// </summary>
        [DALColumn("select_value")]
        public string SelectValueStr
        {
            get { return _selectValue; }
            set { _selectValue = value; }
        }

        /// <summary>
        /// Rebuilt from SelectValueStr on every read by splitting on commas without trimming:
        /// "yes,no" gives ["yes","no"], "a, b" gives ["a"," b"], and null or empty gives null
        /// rather than an empty list. Because the setter discards its value, edits to a returned
        /// list or values arriving through deserialization never reach the stored string.
        /// </summary>
        [DataMember]
        public List<string> SelectValue
        {
            get
            {
                List<string> selectValues = null;
                if (!string.IsNullOrEmpty(_selectValue))
                {
                    selectValues = new List<string>();
                    string[] values = _selectValue.Split(',');
                    for (int i = 0; i < values.Length; i++)
                    {
                        selectValues.Add(values[i]);
                    }
                }

                return selectValues;
            }
            set
            {
                // do not allow anything to be set
            }
        }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder {  get => _sortOrder; set => _sortOrder = value; }

        [DataMember]
        [DALColumn("heading")]
        public string Heading { get => _heading; set => _heading = value; }

        [DataMember]
        [DALColumn("num_cols")]
        public int? NumCols { get => _numCols; set => _numCols = value; }

        [DataMember]
        [DALColumn("num_rows")]
        public int? NumRows {  get => _numRows; set => _numRows = value; }

        [DataMember]
        [DALColumn("required_ind")]
        public bool RequiredInd { get => _requiredInd; set => _requiredInd = value; }

        [DataMember]
        [DALColumn("height")]
        public int? Height { get => _height; set => _height = value; }
        
        [DataMember]
        [DALColumn("format_example")]
        public string FormatExample { get => _formatExample; set => _formatExample = value; }

        [DataMember]
        [DALColumn("heading_required")]
        public bool HeadingRequired { get => _headingRequired; set => _headingRequired = value; }

        [DataMember]
        [DALColumn("short_description")]
        public string FormFieldDesc { get => _formFieldDesc; set => _formFieldDesc = value; }

        //  append "field_" and add as [DataMember] for json serialize
        [DataMember]
        public string FormFieldClientKey
        {
            // Read-only key derived from FormFieldId, so id 42 gives "field_42". It follows any
            // change to FormFieldId and, with no setter, is output only.
            get
            {
                return ("field_" + FormFieldId);
            }
        }

        [DataMember]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Logs a READ action, asks the per-school provider for the fields of formId (queryType
        /// passed through unchanged), and maps each reader row to an item by its DALColumn names.
        /// Value is not filled here.
        /// </summary>
        public static List<FormContentItem> FormFieldsGetPC(int schoolId, int loggedInUserId, int formId, bool? queryType)
        {
            //  logging
            cLogger.LogBLAction(schoolId, loggedInUserId, "FormFieldsGetPC", clEnum.cEnum.ActionType.READ);

            var dbProvider = (IDbDataProviderForFormContentType)DbProviderFactory.GetDbProvider(schoolId);

            var dr = dbProvider.FormFieldsGetPC(loggedInUserId, formId, queryType);

            List<FormContentItem> flds = cCBO.FillList<FormContentItem>(dr);

            return flds;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            //  logging
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "FormContentItem.CreateObject", clEnum.cEnum.ActionType.WRITE);

            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            //  logging
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "FormContentItem.UpdateObject", clEnum.cEnum.ActionType.WRITE);

            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            //  logging
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "FormContentItem.DeleteObject", clEnum.cEnum.ActionType.WRITE);

            return 0;
        }

        /// <summary>
        /// Returns the key the provider hands back for the saved submission. A key of 0 or below is
        /// returned as is and also suppresses the notification, so callers must check it
        /// themselves.
        /// </summary>
        public static int FormDataSavePC(int schoolId, int formId, List<FormContentItem> formData, int loggedInUserId, bool sendNotification)
        {
            //  this is what is passed in db
            //
            // <FB>
            //    <D I="1048405" S="1" L="Test SMFIM" V="yes,no"></D>
            //    <D I="1139120" S="2" L="radio 3" V="yes"></D>
            //    <D I="1139122" S="3" L="radio mult 2" V="yes"></D>
            //    <D I="1139123" S="4" L="Radio Mult 3" V="yes"></D>

            string formDataXml = GetFormDataXml(formData, formId, schoolId, loggedInUserId);

            IDbDataProviderForFormContentType dbProvider = (IDbDataProviderForFormContentType)DbProviderFactory.GetDbProvider(schoolId);

            int pk = dbProvider.FormDataSavePC(loggedInUserId, formId, formDataXml);

            //  don't send if not allowed
            if (pk > 0 && sendNotification)
            {
                SendFormNotification(schoolId, formId, pk, loggedInUserId);
            }

            return pk;
        }

        /// <summary>
        /// constructs a string representaion of data sent
        /// </summary>
        public static string GetFormDataXml(List<FormContentItem> submittedFormData, int formId, int schoolId, int user_id)
        {
            StringBuilder tmp = new StringBuilder("");
            XmlWriter xmlW = null;

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            // The writer wraps the StringBuilder directly, and the Close at the end flushes
            // buffered output into it. Reading tmp before Close could give a truncated string.
            xmlW = XmlWriter.Create(tmp, settings);
            // OmitXmlDeclaration is set, so WriteStartDocument emits no declaration and the result
            // starts directly with the FB element.
            xmlW.WriteStartDocument();
            xmlW.WriteStartElement("FB");

            //  build from submitted data, this will have already been checked against what is in form db
            foreach (FormContentItem fld in submittedFormData)
            {
                // Fields with a null or empty Value are left out entirely, so the XML holds only
                // answered fields, in list order.
                if (!string.IsNullOrEmpty(fld.Value))
                {
                    xmlW.WriteStartElement("D");
                    xmlW.WriteAttributeString("I", fld.FormFieldId.ToString());
                    xmlW.WriteAttributeString("S", fld.SortOrder.ToString());
                    xmlW.WriteAttributeString("L", fld.FormFieldLabel);
                    // The appended "<br>" is attribute text and is escaped by the writer, so a
                    // value "yes" is stored as V="yes&lt;br&gt;".
                    xmlW.WriteAttributeString("V", fld.Value + "<br>");
                    xmlW.WriteEndElement();
                }
            }

            //  end form
            xmlW.WriteEndElement();
            xmlW.WriteEndDocument();
            xmlW.Close();

            return tmp.ToString();
        }

        public static void SendFormNotification(int schoolId, int formId, int pk, int loggedInUserId)
        {
            //	FORM notifications are action type 6
            int nAction = 6;

            // The notification payload is a single notif_detail built by plain string
            // concatenation; pk and the action are ints and the date a short date string, so no
            // XML escaping is applied.
            StringBuilder msgXml = new StringBuilder("<notif_details><notif_detail pk=\"");
            msgXml.Append(pk.ToString());
            msgXml.Append("\" type=\"").Append(nAction.ToString())
                .Append("\" rmv=\"0\" date=\"");
            // Uses local server time and the current thread culture's short date pattern, so the
            // text of this date varies with the server's culture settings.
            msgXml.Append(DateTime.Now.ToShortDateString());
            msgXml.Append("\"></notif_detail></notif_details>");

            sellaRel.nNotification.cNotificationMessage msg = new nNotification.cNotificationMessage();
            msg.school_id = schoolId;
            msg.ActionID = nAction;
            msg.MessageXML = msgXml.ToString();
            msg.ContextLabelID = 19;
            msg.ContextValue = formId;
            // The modifying user is set only for positive ids; when 0 is passed the message keeps
            // its default value.
            if (loggedInUserId > 0)
                msg.last_modify_user_id = loggedInUserId;

            msg.NotificationMessageQueueSave();
        }

    }

}
