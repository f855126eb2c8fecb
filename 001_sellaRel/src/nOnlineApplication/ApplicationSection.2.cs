/*
 * Represents one section of an online application form and runs its reads, saves, deletes,
 * validation and reordering against the database provider chosen by school id. The overridden base
 * hooks work in pairs: NewRecordValidation or UpdateRecordValidation checks required fields, and
 * CreateObject or UpdateObject stamps the modifying user and calls ApplicationSectionSave.
 * ApplicationSectionValidate checks an application's sections and, when a submit of a fee-free
 * form returns no rows, queues a submit notification. SectionSortOrderUpdate turns a list of
 * section ids and positions into an order XML and saves them in one provider call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

using quateBex;
using quateBex.nBusObjInterfaces.nOnlineApplication;

using Newtonsoft.Json;

using sellaRel.nBlExceptions;
using sellaRel.nTools;
using clEnum;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class ApplicationSection : BaseObj, IApplicationSection
    {
        [DataMember]
        [DALColumn("oa_application_form_id")]
        public int? ApplicationFormId { get; set; }

        [DALColumn("oa_section_id")]
        [DataMember]
        public int? ApplicationSectionId { get; set; }

        [DALColumn("description")]
        [DataMember]
        public string Name { get; set; }

        [DALColumn("section_position")]
        [DataMember]
        public byte? Position { get; set; }

        [DataMember]
        [DALColumn("section_locked")]
        public bool? Locked { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore leaves LockedType out of Json.NET output when it is null.
        /// applicationId and Valid below behave the same way.
        /// </summary>
        [DALColumn("locked_type")]
        [DataMember]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? LockedType { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [DataMember]
        [DALColumn("oa_application_id")]
        public int? applicationId { get; set; }

        [DALColumn("valid")]
        [DataMember]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Valid { get; set; }

        [DALColumn("oa_form_type_id")]
        [DataMember]
        public int FormType { get; set; }

        /// <summary>
        /// These overrides, and the three that follow, only pass values through to the backing
        /// fields and add no logic.
        /// </summary>
        public override DateTime? insert_date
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

        public override DateTime? modified_date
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

        public override int? last_modify_user_id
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

        /// <summary>
        /// Each assigned value is run through StringUtility.ScrubText before it is stored. The
        /// property has no DataMember, so the data contract serializer leaves it out.
        /// </summary>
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
        /// keyId is passed as a filter and the section id as null, so every matching section of the
        /// form comes back in a list.
        /// </summary>
        public static List<ApplicationSection> ApplicationSectionGet(int schoolId, int loggedInUserId, int applicationFormId, int? keyId)
        {
            var retValue = cCBO.FillList<ApplicationSection>(DbProviderFactory.GetDbProvider(schoolId).ApplicationSectionGet(applicationFormId, null, keyId, loggedInUserId));
            return retValue;
        }

        /// <summary>
        /// Sends the same provider query with the section id set and keyId null, and builds a
        /// single object.
        /// </summary>
        public static ApplicationSection ApplicationSectionGet(int schoolId, int loggedInUserId, int applicationFormId, int applicationSectionId)
        {
            var retValue = cCBO.FillType<ApplicationSection>(DbProviderFactory.GetDbProvider(schoolId).ApplicationSectionGet(applicationFormId, applicationSectionId, null, loggedInUserId));
            return retValue;
        }

        public static List<ApplicationSection> ApplicationSectionValidate(int schoolId, int loggedInUserId, int applicationId, bool? submit, int applicationFormId)
        {
            var retValue = cCBO.FillList<ApplicationSection>(DbProviderFactory.GetDbProvider(schoolId).ApplicationSectionValidate(applicationId, submit, loggedInUserId));

            ApplicationForm applicationForm = ApplicationForm.ApplicationFormGet(schoolId, loggedInUserId, applicationFormId, null);

            // The notification is queued only when the form exists, its Fee is not above zero,
            // submit is true and validation returned no rows. A null Fee counts as not above zero,
            // because null > 0 is false. Example: Fee null, submit true and 0 rows queues a
            // notification; a Fee of 25 or one returned row does not.
            if (applicationForm != null && !(applicationForm.Fee > 0) && (submit ?? false) && (retValue.Count == 0))
            {
                QueueNotificationOnlineAppSubmit(schoolId, loggedInUserId, applicationId);
            }

            return retValue;
        }

        public static void QueueNotificationOnlineAppSubmit(int schoolId, int loggedInUserId, int applicationId)
        {
            //build the XML message that contains the notification information
            StringBuilder XML = new StringBuilder("<notif_details><notif_detail pk=\"");
            XML.Append(applicationId.ToString());
            XML.Append("\" rmv=\"0\" type=\"1\" date=\"");
            // The date is written in the current culture's short date format, so its text depends
            // on the server's culture settings.
            XML.Append(System.DateTime.Now.ToShortDateString());
            XML.Append("\"></notif_detail></notif_details>");

            nNotification.cNotificationMessage message = new nNotification.cNotificationMessage()
            {
                school_id = schoolId,
                ActionID = 57,
                MessageXML = XML.ToString(),
                ContextLabelID = 0,
                ContextValue = 0,
                last_modify_user_id = loggedInUserId
            };

            // Hands the message on through NotificationMessageQueueSave. This method returns
            // nothing and reports no result to its caller.
            message.NotificationMessageQueueSave();
        }

        protected void CommonValidation()
        {
            if (this.Name == null)
            {
                throw new cBLException("Name Other is required.", ExceptionCode.DATA_INTEGRITY);
            }
        }

        /// <summary>
        /// Updates need an existing section id. The id check runs before the name check, so a
        /// record missing both reports the id.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if (this.ApplicationSectionId == null)
            {
                throw new cBLException("ApplicationSectionId is required.", ExceptionCode.DATA_INTEGRITY);
            }

            CommonValidation();
        }

        /// <summary>
        /// New records only need a Name, since the id comes back from the save.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            CommonValidation();
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // school_id must be set: .Value on a null school_id throws InvalidOperationException
            // before anything is logged or saved.
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId, "ApplicationSection.CreateObject", cEnum.ActionType.UPDATE);
            this.last_modify_user_id = loggedInUserId;
            // The id returned by ApplicationSectionSave is stored on the object, so callers can
            // read it there as well as from the return value.
            this.ApplicationSectionId = DbProviderFactory.GetDbProvider(school_id.Value).ApplicationSectionSave(this);
            return this.ApplicationSectionId.Value;
        }

        public static void DeleteApplicationSection(int schoolId, int loggedInUserId, int applicationFormId, int applicationSectionId, bool deleteSectionItems)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "ApplicationSection.DeleteObject", cEnum.ActionType.UPDATE);
            DbProviderFactory.GetDbProvider(schoolId).ApplicationSectionDelete(applicationFormId, applicationSectionId, deleteSectionItems);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId, "ApplicationSection.UpdateObject", cEnum.ActionType.UPDATE);
            this.last_modify_user_id = loggedInUserId;
            // Unlike CreateObject, this ignores the save's return value and returns the existing
            // ApplicationSectionId.
            DbProviderFactory.GetDbProvider(school_id.Value).ApplicationSectionSave(this);
            return this.ApplicationSectionId.Value;
        }

        public static void SectionSortOrderUpdate(int schoolId, int loggedInUserId, int applicationFormId, List<ApplicationSection> sections)
        {
            // An empty list returns here without logging or a database call. A null list would
            // throw on Count.
            if (sections.Count <= 0)
            {
                return;
            }

            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "SectionSortOrderUpdate", cEnum.ActionType.UPDATE);
            DbProviderFactory.GetDbProvider(schoolId).ApplicationFormPositionSave(applicationFormId, GenerateSectionXml(sections), "oa_section");
        }

        /// <summary>
        /// Builds &lt;order&gt;&lt;row pk=".." new_position=".."/&gt;...&lt;/order&gt; with no XML
        /// declaration. Numbers use the invariant culture, so they never pick up culture-specific
        /// formatting. Example: sections (12, position 1) and (15, position 2) give rows pk
        /// 12/new_position 1 and pk 15/new_position 2.
        /// </summary>
        private static string GenerateSectionXml(List<ApplicationSection> sections)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            XmlWriter xmlWriter = XmlWriter.Create(sb, settings);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("order");
            foreach (ApplicationSection field in sections)
            {
                // A single row missing its id or position throws, and no XML is returned, even if
                // earlier rows were valid.
                if (field.ApplicationSectionId == null || field.Position == null)
                {
                    throw new cBLException("ApplicationSectionId and Position must exist for each row.", ExceptionCode.INVALID_ARGS);
                }

                xmlWriter.WriteStartElement("row");
                xmlWriter.WriteAttributeString("pk", field.ApplicationSectionId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmlWriter.WriteAttributeString("new_position", field.Position.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            // Close flushes the writer into the StringBuilder, so sb is read only after this call.
            xmlWriter.Close();

            return sb.ToString();
        }
    }
}
