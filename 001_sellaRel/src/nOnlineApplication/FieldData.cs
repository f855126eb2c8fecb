/*
 * Holds one applicant's value for one form field and saves it, either one field at a time or as a
 * whole form. UpdateApplication checks and normalizes the value and saves it through the school's
 * provider. It keeps the application id the save returns when none was set, then passes any
 * attachment to ManageAttachment, which uses that id in its file-name prefix. FormSubmit instead
 * packs a list of values into one XML document and submits it in a single provider call. Dates go
 * to the database as invariant-culture strings and turn back into DateTime after a single-field
 * save.
 */
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nAdmissions;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Xml.Linq;
using quateBex.nBusObjInterfaces.nAdmissions;
using Newtonsoft.Json;

namespace sellaRel.nOnlineApplication
{
    /// <summary>
    /// KnownType lets the data contract serializer accept the concrete AttachmentFile behind the
    /// IAttachmentFile member.
    /// </summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(AttachmentFile))]
    public class FieldData : BaseObj, IFieldData
    {
        private int? _applicantDataId;
        private int? _applicantProspectId;
        private int? _contractId;
        private int _applicationFormId;
        private int? _sectionItemId;
        private int _fieldElementItemId;
        private int _fieldId;
        private int? _fieldBlockId;
        private object _data;
        private string _dataType;
        private int? _ordinal;
        private int? _canRemove;
        private int? _interest;
        private bool? _isDirty;
        private string _xmlElement;
        private IAttachmentFile _attachmentFile;
        private int? _keyId;
        private int? _subBlock;
        private int? _subBlockOrdinal;
        private string _otherDescription;
        private bool? _isBlockEnabled;
        [DataMember()]
        [DALColumn("oa_application_id")]
        [JsonPropertyAttribute(NullValueHandling = NullValueHandling.Ignore)]
        public int? ApplicantDataId
        {
            get { return _applicantDataId; }
            set { _applicantDataId = value; }
        }
        [DataMember()]
        [DALColumn("prospect_instance_id")]
        [JsonPropertyAttribute(NullValueHandling = NullValueHandling.Ignore)]
        public int? ApplicantProspectId
        {
            get { return _applicantProspectId; }
            set { _applicantProspectId = value; }
        }
        [DataMember()]
        [DALColumn("contract_id")]
        [JsonPropertyAttribute(NullValueHandling = NullValueHandling.Ignore)]
        public int? ContractId
        {
            get { return _contractId; }
            set { _contractId = value; }
        }
        [DataMember()]
        [DALColumn("key_id")]
        [JsonPropertyAttribute(NullValueHandling = NullValueHandling.Ignore)]
        public int? KeyId
        {
            get { return _keyId; }
            set { _keyId = value; }
        }
        [DataMember()]
        [DALColumn("oa_application_form_id")]
        public int ApplicationFormId
        {
            get { return _applicationFormId; }
            set { _applicationFormId = value; }
        }
        [DataMember()]
        [DALColumn("oa_section_item_id")]
        [JsonPropertyAttribute(NullValueHandling = NullValueHandling.Ignore)]
        public int? SectionItemId
        {
            get { return _sectionItemId; }
            set { _sectionItemId = value; }
        }
        [DataMember()]
        [DALColumn("oa_field_block_item_id")]
        public int FieldElementItemId
        {
            get { return _fieldElementItemId; }
            set { _fieldElementItemId = value; }
        }
        [DALColumn("field_id")]
        [DataMember()]
        public int FieldId
        {
            get { return _fieldId; }
            set { _fieldId = value; }
        }
        [DataMember()]
        [DALColumn("oa_field_block_id")]
        public int? FieldBlockId
        {
            get { return _fieldBlockId; }
            set { _fieldBlockId = value; }
        }
        /// <summary>
        /// Can hold a string, a DateTime after a date save, or anything a caller set. DataType
        /// decides how it is read, and "D" marks a date.
        /// </summary>
        [DataMember()]
        [JsonPropertyAttribute(NullValueHandling = NullValueHandling.Ignore)]
        public object Data
        {
            get { return _data; }
            set { _data = value; }
        }
        [DataMember()]
        public string DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }
        [DataMember()]
        public int? Ordinal
        {
            get { return _ordinal; }
            set { _ordinal = value; }
        }
        [DataMember()]
        [DALColumn("sub_block")]
        public int? SubBlock
        {
            get { return _subBlock; }
            set { _subBlock = value; }
        }
        [DataMember()]
        [DALColumn("sub_block_ordinal")]
        public int? SubBlockOrdinal
        {
            get { return _subBlockOrdinal; }
            set { _subBlockOrdinal = value; }
        }
        [DataMember()]
        [DALColumn("can_remove")]
        public int? CanRemove
        {
            get { return _canRemove; }
            set { _canRemove = value; }
        }
        [DataMember()]
        [JsonPropertyAttribute(NullValueHandling = NullValueHandling.Ignore)]
        public int? Interest
        {
            get { return _interest; }
            set { _interest = value; }
        }
        [DataMember()]
        public bool? IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }
        [DataMember()]
        [JsonPropertyAttribute(NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsBlockEnabled
        {
            get { return _isBlockEnabled; }
            set { _isBlockEnabled = value; }
        }
        [DataMember()]
        public string XMLElement
        {
            get { return _xmlElement; }
            set { _xmlElement = value; }
        }
        /// <summary>
        /// Json.NET ignores this member. JSON reads and writes go through AttachmentFileJson, which
        /// names the concrete type so Json.NET can create it when deserializing.
        /// </summary>
        [DataMember()]
        [DALSubInfo(typeof(AttachmentFile))]
        [JsonIgnore]
        public IAttachmentFile AttachmentFile
        {
            get { return _attachmentFile; }
            set { _attachmentFile = value; }
        }
        [DataMember()]
        [DALColumn("other_desc")]
        public string OtherDescription
        {
            get { return _otherDescription; }
            set { _otherDescription = value; }
        }
        /// <summary>
        /// Json.NET uses this private property because of its attribute. The getter returns null
        /// when the stored attachment is a different IAttachmentFile implementation.
        /// </summary>
        [JsonPropertyAttribute("AttachmentFile", TypeNameHandling = TypeNameHandling.None)]
        private AttachmentFile AttachmentFileJson
        {
            get { return _attachmentFile as AttachmentFile; }
            set { _attachmentFile = value; }
        }
        public override Nullable<DateTime> insert_date
        {
            get
            {
                return _insert_date;
            }
            set
            {
                _insert_date = value;
            }
        }
        public override Nullable<DateTime> modified_date
        {
            get
            {
                return _modified_date;
            }
            set
            {
                _modified_date = value;
            }
        }
        public override Nullable<int> last_modify_user_id
        {
            get
            {
                return _last_modify_user_id;
            }
            set
            {
                _last_modify_user_id = value;
            }
        }
        public override List<string> FieldsToNull
        {
            get
            {
                return _fieldsToNull;
            }
            set
            {
                _fieldsToNull = value;
            }
        }
        public string vendor_external_id
        {
            get
            {
                return _vendorExternalId;
            }
            set
            {
                _vendorExternalId = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// A value whose ToString is empty, such as an empty string, counts as having no data.
        /// </summary>
        public bool HasDataValue()
        {
            return Data != null && !string.IsNullOrEmpty(Data.ToString());
        }

        /// <summary>
        /// The cast throws when last_modify_user_id is null, so it must be set before calling this
        /// overload. No section id is passed to the save.
        /// </summary>
        public int UpdateApplication()
        {
            return UpdateApplication((int)last_modify_user_id, null);
        }

        /// <summary>
        /// The school_id cast likewise throws when school_id has no value.
        /// </summary>
        public int UpdateApplication(int loggedInUserId, int? sectionId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, string.Format("{0}.{1}", "FieldData", "UpdateObject"), clEnum.cEnum.ActionType.Update);
            IDbDataProviderForOnlineApplication pDbProvider = (IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider((int)school_id);
            last_modify_user_id = loggedInUserId;
            // The stored attachment name gets the application and field ids as a prefix, and Data
            // takes that name. With ApplicantDataId 42, FieldId 7 and "cv.pdf", the name becomes
            // "42_7_cv.pdf".
            if (AttachmentFile != null && !string.IsNullOrEmpty(AttachmentFile.Attachment))
            {
                AttachmentFile.Attachment = string.Concat(ApplicantDataId.ToString(), "_", FieldId.ToString(), "_", AttachmentFile.Attachment);
                Data = AttachmentFile.Attachment;
            }
            // Starts as today so the restore step below always has a value. It only matters for
            // date fields, where TryParse overwrites it.
            DateTime currentDate = DateTime.Today;
            if (DataType == "D")
            {
                // Parsing uses the current culture. A null or unparseable value stops the save
                // with an InvalidValue exception before anything is written.
                if (Data == null || !DateTime.TryParse(Data.ToString(), out currentDate))
                {
                    throw new cBLException("Invalid Date.", ExceptionCode.InvalidValue, "FieldData", "Data");
                }
                else if (FieldBlockId == 8)
                {
                    // For field block 8 only, a date more than one year after today is rejected.
                    if (currentDate > DateTime.Today.AddYears(1))
                    {
                        throw new cBLException("Invalid Future Birth Date.", ExceptionCode.InvalidValue, "FieldData", "Data");
                    }
                }
                // The invariant-culture string gives the provider one fixed format, whatever the
                // server culture is.
                Data = currentDate.ToString(CultureInfo.InvariantCulture);
            }
            // The provider returns the application id. When this save starts a new application,
            // that id is kept so the attachment step and the return value use it.
            int applicationID = pDbProvider.ApplicationFieldDataSave(this, sectionId);

            if (ApplicantDataId == null)
            {
                ApplicantDataId = applicationID;
            }

            // This runs after the save, so ManageAttachment prefixes AttachmentRemove with the id
            // the save may have just assigned.
            if (AttachmentFile != null)
            {
                ManageAttachment();
            }

            // Restore to DateTime
            if (DataType == "D")
            {
                // After a date save, callers get Data back as a DateTime, not the string that was
                // saved.
                Data = currentDate;
            }
            return (int)ApplicantDataId;
        }

        /// <summary>
        /// Sends the whole form in one call. Unlike UpdateApplication, a date that fails to parse
        /// is skipped, not rejected.
        /// </summary>
        public static void FormSubmit(int schoolId, int? loggedInUserId, int formId, List<FieldData> data, int? source)
        {
            if (data == null || data.Count == 0)
            {
                throw new cBLException("Data is required.", ExceptionCode.MissingValue);
            }
            // A null user is passed to the form lookup as 0, but to the submit call unchanged.
            ApplicationForm form = ApplicationForm.ApplicationFormGet(schoolId, (int)(loggedInUserId == null ? 0 : loggedInUserId), formId, null);
            // An inquiry form whose migration status is below Migrated is refused with a general
            // message.
            if (form.FormType == (int)cEnum.OnlineFormType.Inquiry && form.InquiryMigrateStatus < (int)InquiryMigrationStatus.Migrated)
            {
                throw new cBLException("A problem has occurred. Please contact the school for more information.", ExceptionCode.GeneralError);
            }
            XElement applicationRoot = new XElement("FORM");
            foreach (var fieldData in data)
            {
                XElement field = new XElement("DATA");
                field.SetAttributeValue("FBI", fieldData.FieldElementItemId);
                field.SetAttributeValue("O", fieldData.Ordinal);
                if (fieldData.DataType == "D")
                {
                    DateTime date;
                    // A null or unparseable date writes no D attribute.
                    if (fieldData.Data != null && DateTime.TryParse(fieldData.Data.ToString(), out date))
                    {
                        field.SetAttributeValue("D", date.ToString(CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    field.SetAttributeValue("D", fieldData.Data);
                }
                field.SetAttributeValue("I", fieldData.Interest);
                applicationRoot.Add(field);
            }
            string dataXml = applicationRoot.ToString();
            IDbDataProviderForOnlineApplication pDbProvider = (IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId);
            pDbProvider.ApplicationDataSubmit(loggedInUserId, formId, dataXml, source);
        }

        /// <summary>
        /// The removal name must carry the same application-and-field prefix as the stored file. It
        /// is prefixed only when it does not already start with the application id and an
        /// underscore.
        /// </summary>
        private void ManageAttachment()
        {
            if (!string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                if (!AttachmentFile.AttachmentRemove.StartsWith(this.ApplicantDataId + "_"))
                {
                    AttachmentFile.AttachmentRemove = this.ApplicantDataId + "_" + FieldId + "_" + AttachmentFile.AttachmentRemove;
                }
            }
            // Whether FieldId is 26 is passed to the attachment handler as a flag. The folder path
            // is fixed.
            var hasAttachmentBlock = FieldId == 26;
            AttachmentFile.ManageAttachment((int)school_id, (int)last_modify_user_id, @"admissions\onlineapp", hasAttachmentBlock);
        }

    }

    
}
