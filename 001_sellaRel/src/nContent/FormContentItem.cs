/*
 * Represents one form field row that also carries its form's columns (intro, group name,
 * multi-submit flags), filled from the database through DALColumn mappings. FormFieldsGetPC loads
 * the fields. The caller fills each field's Value with the user's answer and passes the list to
 * FormDataSavePC. FormDataSavePC serializes the answered fields to XML and saves them through the
 * school's provider. When the save returns a positive id and notification is requested, it queues
 * a notification message for that submission. The BaseObj create, update and delete overrides do
 * nothing, so the static methods are the only write path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using quateBex;
using System.Xml;
using Eltelix.AppFx.BBPay.ServiceProxy;
using System.Web.UI;
using sellaRel.nNotification;
using System.Data.Common;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;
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
        /// <summary>
        /// Holds the user's answer for this field. It is set by the caller rather than loaded, and
        /// GetFormDataXml writes only fields where this is non-empty.
        /// </summary>
        private string _value;

        [DataMember]
        [DALColumn("form_id")]
        public int FormId
        {
            // Reads 0 when internal_id is unset, the same convention BaseObj ids use elsewhere.
            get { return internal_id.HasValue ? internal_id.Value : 0; }
            set { internal_id = value; }
        }
        [DataMember]
        [DALColumn("groupname")]
        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; }
        }
        [DALColumn("form_intro"), DataMember]
        public string FormIntro
        {
            get { return _formIntro; }
            set { _formIntro = value; }
        }

        [DALColumn("mult_sub_private"), DataMember]
        public bool AllowMultiSubmitPrivate
        {
            get { return _allowMultiSubmitPrivate; }
            set { _allowMultiSubmitPrivate = value; }
        }
        [DataMember]
        [DALColumn("mult_sub_public")]
        public bool AllowMultiSubmitPublic
        {
            get { return _allowMultiSubmitPublic; }
            set { _allowMultiSubmitPublic = value; }
        }

        [DataMember]
        [DALColumn("label")]
        public string FormFieldLabel
        {
            get { return _formFieldLabel; }
            set { _formFieldLabel = value; }
        }
        [DataMember]
        [DALColumn("form_field_id")]
        public int FormFieldId
        {
            get { return _formFieldId; }
            set { _formFieldId = value; }
        }
        [DALColumn("form_type_id"), DataMember]
        public int FormFieldType
        {
            get { return _formFieldType; }
            set { _formFieldType = value; }
        }
        [DALColumn("default_value"), DataMember]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }
        /// <summary>
        /// This member is not a data member, so the raw comma-separated text stays on the server
        /// and is exposed only through SelectValue.
        /// </summary>
        [DALColumn("select_value")]
        public string SelectValueStr 
        {
            get { return _selectValue; }
            set { _selectValue = value; }
        }
        [DataMember]
        public List<string> SelectValue
        {
            get 
            {
                // Returns null, not an empty list, when there are no options. "a,b, c" splits into
                // "a", "b" and " c" with the space kept, and "a,,b" keeps an empty middle entry.
                List<string> values = null;
                if (!string.IsNullOrEmpty(_selectValue))
                {
                    values = new List<string>();
                    
                    string[] selectValues = _selectValue.Split(new char[] {','});
                    for (int i=0; i < selectValues.Length; i++)
                    {
                        values.Add(selectValues[i]);
                    }
                }
                return values;
            }
            // The empty setter lets deserialization accept the member; the list is always rebuilt
            // from SelectValueStr.
            set { }
        }
        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder 
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }
        [DataMember]
        [DALColumn("heading")]
        public string Heading
        {
            get { return _heading; }
            set { _heading = value; }
        }
        [DALColumn("num_cols"), DataMember]
        public int? NumCols
        {
            get { return _numCols; }
            set { _numCols = value; }
        }
        [DALColumn("num_rows"), DataMember]
        public int? NumRows
        {
            get { return _numRows; }
            set { _numRows = value; }
        }
        [DALColumn("required_ind"), DataMember]
        public bool RequiredInd
        {
            get { return _requiredInd; }
            set { _requiredInd = value; }
        }
        [DALColumn("height"), DataMember]
        public int? Height
        {
            get { return _height; }
            set { _height = value; }
        }
        [DALColumn("format_example"), DataMember]
        public string FormatExample
        {
            get { return _formatExample; }
            set { _formatExample = value; }
        }
        [DataMember]
        [DALColumn("heading_required")]
        public bool HeadingRequired
        {
            get { return _headingRequired; }
            set { _headingRequired = value; }
        }
        [DataMember]
        [DALColumn("short_description")]
        public string FormFieldDesc
        {
            get { return _formFieldDesc; }
            set { _formFieldDesc = value; }
        }
        [DataMember]
        public string FormFieldClientKey
        {
            get 
            { 
                // For example, FormFieldId 42 gives the key "field_42".
                return "field_" + FormFieldId; 
            }
        }
        [DataMember]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }


        #region "static methods"

        public static List<FormContentItem> FormFieldsGetPC(int schoolId, int loggedInUserId, int formId, bool? queryType)
        {
            // queryType is passed to the provider unchanged, including null.
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).FormFieldsGetPC(loggedInUserId, formId, queryType);
            List<FormContentItem> data = cCBO.FillList<FormContentItem>(dr);
            return data;
        }
        #endregion "static methods"


        /// <summary>
        /// All three overrides return 0 without touching the database; submissions are saved
        /// through FormDataSavePC instead.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {     
            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            return 0;
        }

        public static int FormDataSavePC(int schoolId, int formId, List<FormContentItem> formData, int loggedInUserId, bool sendNotification)
        {
            // The XML is built before any database call, so invalid XML characters in an answer
            // throw here and nothing is saved.
            string xml = GetFormDataXml(formData, formId, schoolId, loggedInUserId);
            int id = DbProviderFactory.GetDbProvider(schoolId).FormDataSavePC(loggedInUserId, formId, xml);
            // A notification is sent only when the provider returns a positive id and the caller
            // asked for one; the id is returned either way.
            if (id > 0)
            {
                if (sendNotification)
                {
                    SendFormNotification(schoolId, formId, id, loggedInUserId);
                }
            }

            return id;
        }

        public static string GetFormDataXml(List<FormContentItem> submittedFormData, int formId, int schoolId, int user_id)
        {
            StringBuilder sb = new StringBuilder("");

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            XmlWriter writer = XmlWriter.Create(sb, settings);
            
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("FB");

                foreach (FormContentItem item in submittedFormData)
                {
                    // Blank or null answers are skipped entirely, so unanswered fields leave no
                    // element in the submission.
                    if (!String.IsNullOrEmpty(item.Value))
                    {
                        writer.WriteStartElement("D");
                        writer.WriteAttributeString("I", item.FormFieldId.ToString());
                        writer.WriteAttributeString("S", item.SortOrder.ToString());
                        writer.WriteAttributeString("L", item.FormFieldLabel);
                        // The appended "<br>" is escaped by the writer. Field 7 with sort 2, label
                        // "Q" and value "yes" becomes <D I="7" S="2" L="Q" V="yes&lt;br&gt;" />.
                        writer.WriteAttributeString("V", item.Value + "<br>");
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();

            }
            finally
            {
                // Disposal runs even when writing throws, and the exception still propagates to
                // the caller.
                writer.Dispose();
            }

            return sb.ToString();
        }

        public static void SendFormNotification(int schoolId, int formId, int pk, int loggedInUserId)
        {
            // The same value is used both as the type attribute in the message XML and as
            // ActionID, so the two stay in step.
            int notifType = 6;
            
            // The message XML is assembled by concatenation; only the integer pk, the type and a
            // date string are inserted, so no escaping step is applied.
            StringBuilder sb = new StringBuilder("<notif_details><notif_detail pk=\"");
            sb.Append(pk.ToString());
            sb.Append("\" type=\"").Append(notifType.ToString()).Append("\" rmv=\"0\" date=\"");
            // The date text follows the server's current culture at the moment of sending.
            sb.Append(DateTime.Now.ToShortDateString());
            sb.Append("\"></notif_detail></notif_details>");

            cNotificationMessage notifyMessage = new cNotificationMessage();
            notifyMessage.school_id = schoolId;
            notifyMessage.ActionID = notifType;
            notifyMessage.MessageXML = sb.ToString();
            notifyMessage.ContextLabelID = 19;
            // ContextValue ties the notification to this form under the fixed context label.
            notifyMessage.ContextValue = formId;
            // For anonymous submissions (user id 0 or less) last_modify_user_id keeps its default.
            if (loggedInUserId > 0)
                notifyMessage.last_modify_user_id = loggedInUserId;

            // The notification is queued for later delivery rather than sent within this call.
            notifyMessage.NotificationMessageQueueSave();
        }

        #region Constructors

        public FormContentItem()
        {
        }

        #endregion
    }
}
