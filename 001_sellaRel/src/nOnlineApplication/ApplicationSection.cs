/*
 * Loads, validates, saves, deletes and reorders the sections of an online application form through
 * the school's data provider, and queues a submit notification for free applications. Each static
 * call picks the provider by school id. The protected overrides validate and persist a single
 * section instance. Reordering sends every section's id and new position to the provider as one
 * XML batch. Validation asks the database which sections are still invalid; on a submit with no
 * invalid sections and no positive fee, it queues the submit notification.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Runtime.Serialization;

using sellaRel.nBlExceptions;
using NLog;
using Newtonsoft.Json;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using sellaRel.nNotification;
using sellaRel.nTools;
using clEnum;

namespace sellaRel.nOnlineApplication
{
    #region ApplicationSection Class

    /// <summary>
    /// Contains the attributes and method of the ApplicationSection business object.
    /// </summary>
    [DataContract(Namespace = "")]
    public class ApplicationSection : BaseObj, IApplicationSection
    {
        #region Properties

        [DataMember, DALColumn("oa_application_form_id")]
        public Int32? ApplicationFormId { get; set; }
        [DataMember, DALColumn("oa_section_id")]
        public Int32? ApplicationSectionId { get; set; }
        [DataMember, DALColumn("description")]
        public String Name { get; set; }
        [DataMember, DALColumn("section_position")]
        public Byte? Position { get; set; }
        [DataMember, DALColumn("section_locked")]
        public Boolean? Locked { get; set; }
        [DataMember, DALColumn("locked_type")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Int32? LockedType { get; set; }
        [DataMember, DALColumn("oa_application_id")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Int32? applicationId { get; set; }
        [DataMember, DALColumn("valid")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Boolean? Valid { get; set; } 

        /// <summary>
        /// the type of form from table tbl_oa_form_type
        /// </summary>
        [DataMember, DALColumn("oa_form_type_id")]
        public Int32 FormType { get; set; }
        [DataMember, DALColumn("is_empty_section")]
        public Boolean? EmptySection { get; set; }

        public override Nullable<DateTime> insert_date { get { return _insert_date; } set { _insert_date = value; } }
        public override Nullable<DateTime> modified_date { get { return _modified_date; } set { _modified_date = value; } }
        public override Nullable<int> last_modify_user_id { get { return _last_modify_user_id; } set { _last_modify_user_id = value; } }
        public override List<string> FieldsToNull { get { return _fieldsToNull; } set { _fieldsToNull = value; } }
        public string vendor_external_id { get { return _vendorExternalId; } set { _vendorExternalId = nTools.StringUtility.ScrubText(value); } }

        #endregion


        /// <summary>
        /// Both overloads call the same provider method. This one passes keyId and no section id,
        /// and maps every returned row. The other overload passes a section id and maps a single
        /// row.
        /// </summary>
        public static List<ApplicationSection> ApplicationSectionGet(int schoolId, int loggedInUserId, int? masterUserId, int applicationFormId, int? keyId)
        {
            return cCBO.FillList<ApplicationSection>(DbProviderFactory.GetDbProvider(schoolId).ApplicationSectionGet(applicationFormId, null, keyId, loggedInUserId, masterUserId));
        }

        public static ApplicationSection ApplicationSectionGet(int schoolId, int loggedInUserId, int? masterUserId, int applicationFormId, int applicationSectionId)
        {
            return cCBO.FillType<ApplicationSection>(DbProviderFactory.GetDbProvider(schoolId).ApplicationSectionGet(applicationFormId, applicationSectionId, null, loggedInUserId, masterUserId));
        }

        /// <summary>
        /// Returns the sections the database reports as not valid, so an empty list means the
        /// application passed. The notification is queued only when all three hold: submit is true,
        /// the list is empty, and the form's fee is missing or at most zero. A form with a positive
        /// fee never queues it from this method.
        /// </summary>
        public static List<ApplicationSection> ApplicationSectionValidate(int schoolId, int loggedInUserId, int masterUserId, int applicationId, bool? submit, int applicationFormId)
        {
            List<ApplicationSection> unvalidatedSections = cCBO.FillList<ApplicationSection>(DbProviderFactory.GetDbProvider(schoolId).ApplicationSectionValidate(applicationId, submit, loggedInUserId, masterUserId));

            var applicationForm = ApplicationForm.ApplicationFormGet(schoolId, loggedInUserId, applicationFormId, null);
            if (applicationForm != null && (!applicationForm.Fee.HasValue || applicationForm.Fee <= 0) &&
                submit == true && unvalidatedSections.Count == 0)
            {
                QueueNotificationOnlineAppSubmit(schoolId, loggedInUserId, applicationId);
            }

            return unvalidatedSections;
        }

        public static void QueueNotificationOnlineAppSubmit(int schoolId, int loggedInUserId, int applicationId)
        {
            // The payload is built by string concatenation. applicationId is an int, so it needs
            // no escaping. The date uses the invariant short pattern MM/dd/yyyy whatever the
            // server culture is.
            var notificationXML = new StringBuilder("<notif_details><notif_detail pk=\"");
            notificationXML.Append(applicationId);
            notificationXML.Append("\" rmv=\"0\" type=\"1\" date=\"");
            notificationXML.Append(DateTime.Now.ToString("d", CultureInfo.InvariantCulture));
            notificationXML.Append("\"></notif_detail></notif_details>");

            cNotificationMessage notificationMessage = new cNotificationMessage
            {
                school_id = schoolId,
                ActionID = (byte)cEnum.NotificationAction.OnlineApplicationSubmitted,
                MessageXML = notificationXML.ToString(),
                ContextLabelID = 0,
                ContextValue = 0
            };
            notificationMessage.last_modify_user_id = loggedInUserId;
            notificationMessage.NotificationMessageQueueSave();
        }

        /// <summary>
        /// Shared by new-record and update validation. Only a null Name fails; an empty string
        /// passes.
        /// </summary>
        protected void CommonValidation()
        {
            if (this.Name == null)
                throw new cBLException("Name Other is required.", ExceptionCode.MissingRequiredParameter);
        }

        /// <summary>
        /// An update needs the section id. This check runs before the name check, so a missing id
        /// is reported first.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if (!this.ApplicationSectionId.HasValue)
                throw new cBLException("ApplicationSectionId is required.", ExceptionCode.MissingRequiredParameter);
            this.CommonValidation();
        }

        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            this.CommonValidation();
        }

        /// <summary>
        /// The provider's save returns the section id, which is stored on the object and returned.
        /// school_id must have a value, or .Value throws InvalidOperationException.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;

            this.ApplicationSectionId = DbProviderFactory
                .GetDbProvider(this.school_id.Value)
                .ApplicationSectionSave(this);

            return this.ApplicationSectionId.Value;
        }

        /// <summary>
        /// deleteSectionItems goes straight to the provider together with the form and section ids.
        /// </summary>
        public static void DeleteApplicationSection(int schoolId, int loggedInUserId, int applicationFormId, int applicationSectionId, bool deleteSectionItems)
        {
            DbProviderFactory
                .GetDbProvider(schoolId)
                .ApplicationSectionDelete(applicationFormId, applicationSectionId, deleteSectionItems);
        }

        /// <summary>
        /// Uses the same save call as CreateObject but ignores its return value. It returns the id
        /// already on the object, which must be set or .Value throws.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;

            DbProviderFactory
                .GetDbProvider(this.school_id.Value)
                .ApplicationSectionSave(this);

            return this.ApplicationSectionId.Value;
        }

        /// <summary>
        /// An empty list returns without a database call. Otherwise all positions are sent in one
        /// XML batch tagged "oa_section" for the given form.
        /// </summary>
        public static void SectionSortOrderUpdate(int schoolId, int loggedInUserId, int applicationFormId, List<ApplicationSection> sections)
        {
            if (sections.Count <= 0)
                return;

            DbProviderFactory
                .GetDbProvider(schoolId)
                .ApplicationFormPositionSave(applicationFormId, GenerateSectionXml(sections), "oa_section");
        }

        /// <summary>
        /// Produces a fragment such as &lt;order&gt;&lt;row pk="12" new_position="3"
        /// /&gt;&lt;/order&gt;. No XML declaration is written because OmitXmlDeclaration is set.
        /// </summary>
        private static String GenerateSectionXml(List<ApplicationSection> sections)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("order");

                foreach (ApplicationSection section in sections)
                {
                    // Any section without an id or a position aborts the whole batch with
                    // BadParameterValues before the provider is called. As a result, no positions
                    // from that list are sent.
                    if (!section.ApplicationSectionId.HasValue || !section.Position.HasValue)
                        throw new cBLException("ApplicationSectionId and Position must exist for each row.", ExceptionCode.BadParameterValues);

                    writer.WriteStartElement("row");
                    writer.WriteAttributeString("pk", section.ApplicationSectionId.Value.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("new_position", section.Position.Value.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            return sb.ToString();
        }

        // Members that only ApplicationSection.2.cs had (that copy stays out of the build).
        public static List<ApplicationSection> ApplicationSectionGet(int schoolId, int loggedInUserId, int applicationFormId, int? keyId)
        {
            var retValue = cCBO.FillList<ApplicationSection>(DbProviderFactory.GetDbProvider(schoolId).ApplicationSectionGet(applicationFormId, null, keyId, loggedInUserId));
            return retValue;
        }
        public static ApplicationSection ApplicationSectionGet(int schoolId, int loggedInUserId, int applicationFormId, int applicationSectionId)
        {
            var retValue = cCBO.FillType<ApplicationSection>(DbProviderFactory.GetDbProvider(schoolId).ApplicationSectionGet(applicationFormId, applicationSectionId, null, loggedInUserId));
            return retValue;
        }
        public static List<ApplicationSection> ApplicationSectionValidate(int schoolId, int loggedInUserId, int applicationId, bool? submit, int applicationFormId)
        {
            var retValue = cCBO.FillList<ApplicationSection>(DbProviderFactory.GetDbProvider(schoolId).ApplicationSectionValidate(applicationId, submit, loggedInUserId));

            ApplicationForm applicationForm = ApplicationForm.ApplicationFormGet(schoolId, loggedInUserId, applicationFormId, null);

            if (applicationForm != null && !(applicationForm.Fee > 0) && (submit ?? false) && (retValue.Count == 0))
            {
                QueueNotificationOnlineAppSubmit(schoolId, loggedInUserId, applicationId);
            }

            return retValue;
        }
    }
    #endregion
}
