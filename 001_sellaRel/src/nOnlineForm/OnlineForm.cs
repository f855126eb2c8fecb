/*
 * Holds one school online form's settings, maps them to database columns and to WCF and JSON
 * contracts, and supplies the shared rules that derived form types call from their insert, update
 * and delete paths. Before a save, every active notification template on an active form must have
 * a reply address, sender name, subject and body; the reminder also needs a due date and a
 * reminder option. NotificationsGet fills the three templates and the admin recipients from one
 * multi-table result. NotificationSave stamps a template with this form's id, so the form must
 * already have one. NotificationQueueManage then schedules or withdraws the reminder. Static
 * helpers build attachment folders and paths, map categories to payment blocks, and convert
 * payment options between a list of ids and XML.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Data;
using System.Web;
using System.Runtime.Serialization;
using System.Collections.Generic;
using sellaRel.nOnlineApplication;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nBusObjInterfaces.nOnlineForm;
using System.Configuration;
using System.IO;
using clEnum;
using System.Globalization;
using quateBex.nDalInterfaces;
using sellaRel.nNotification;
using Newtonsoft.Json;

namespace sellaRel.nOnlineForm
{
    [DataContract(Namespace = "")]
    [KnownType(typeof(sellaRel.nOnlineApplication.GatewayAccount))]
    public class OnlineForm : BaseObj, IOnlineForm
    {

        #region OnlineForm
        public OnlineForm()
        {
            // The constructor creates an empty gateway account, so GatewayAccount and its JSON
            // counterpart are not null right after construction.
            GatewayAccount = new sellaRel.nOnlineApplication.GatewayAccount();
        }

        /// <summary>
        /// Keeps bits 3 through 7 (binary 11111000). A type passes the test (formType &amp; mask)
        /// == formType only when it has no bits outside that range. For example, 8 and 24 pass, 2
        /// and 4 fail, and 0 also passes.
        /// </summary>
        private const int SchoolFormTypeMask = 248;

        [DALColumn("oa_application_form_id")]
        [DataMember]
        public int? ApplicationFormId { get; set; }

        [DALColumn("oa_form_type_id"), DALColumn("form_type")]
        [DataMember]
        public int FormType { get; set; }

        [DALColumn("form_type_name")]
        [DataMember]
        public string FormTypeName { get; set; }

        [DALColumn("save_type_id")]
        [DataMember]
        public int FormSaveType { get; set; }

        [DALColumn("effdate")]
        [DataMember]
        public DateTime? EffectiveDate { get; set; }

        [DALColumn("enddate")]
        [DataMember]
        public DateTime? EndDate { get; set; }

        [DALColumn("due_date"), DALColumn("duedate")]
        [DataMember]
        public DateTime? DueDate { get; set; }

        [DALColumn("description")]
        [DataMember]
        public string Name { get; set; }

        [DALColumn("active_ind")]
        [DataMember]
        public bool? ActiveInd { get; set; }

        [DALColumn("ok_to_edit")]
        [DataMember]
        public bool? OkToEdit { get; set; }

        [DALColumn("payment_ind")]
        [DataMember]
        public bool FormTypeSupportsPayment { get; set; }

        [DALColumn("payment_support_ind")]
        [DataMember]
        public bool PaymentSectionVisible { get; set; }

        [DALColumn("secure_payment_processing_type")]
        [DataMember]
        public int SecurePaymentProcessingType { get; set; }

        [DALColumn("fee_amt")]
        [DataMember]
        public decimal? Fee { get; set; }

        [DALColumn("app_waiver_code")]
        [DataMember]
        public string WaiverCode { get; set; }

        [DALColumn("deposit_method_type")]
        [DataMember]
        public int? DepositMethodType { get; set; }

        [DALColumn("payment_xml")]
        [DataMember]
        public string PaymentXML { get; set; }

        /// <summary>
        /// Json.NET skips the interface-typed member, and the private property below takes its
        /// place, because Json.NET needs a concrete type to create when it reads JSON.
        /// </summary>
        [JsonIgnore]
        [DALSubInfo(typeof(sellaRel.nOnlineApplication.GatewayAccount))]
        [DataMember]
        public IGatewayAccount GatewayAccount { get; set; }

        [JsonProperty("GatewayAccount")]
        private sellaRel.nOnlineApplication.GatewayAccount GatewayAccountJson
        {
            // The as-cast yields null when the account is some other IGatewayAccount
            // implementation, so such an account is written to JSON as null.
            get { return GatewayAccount as sellaRel.nOnlineApplication.GatewayAccount; }
            set { GatewayAccount = value; }
        }

        /// <summary>
        /// No column maps to this list. FillPaymentOptions fills it from PaymentXML, and
        /// GetPmtOptionsXML turns it back into XML for saving.
        /// </summary>
        [DataMember]
        public List<int> PaymentOptions { get; set; }

        [DALColumn("eSig_nbr_required")]
        [DataMember]
        public int? ESigNbr { get; set; }

        [DALColumn("eSig_from")]
        [DataMember]
        public int? ESigFrom { get; set; }

        [DALColumn("saved_cnt")]
        [DataMember]
        public int SavedCnt { get; set; }

        [DALColumn("submitted_cnt")]
        [DataMember]
        public int SubmittedCnt { get; set; }

        [DALColumn("processed_cnt")]
        [DataMember]
        public int ProcessedCnt { get; set; }

        [DALColumn("sample_form_ind")]
        [DataMember]
        public bool SampleFormInd { get; set; }

        [DALColumn("notif_reminder_when_active")]
        [DataMember]
        public bool? ReminderWhenActive { get; set; }

        [DALColumn("insert_by")]
        [DataMember]
        public string InsertBy { get; set; }

        [DataMember]
        public cNotificationMessage ConfirmNotification { get; set; }

        [DataMember]
        public cNotificationMessage AdminNotification { get; set; }

        [DataMember]
        public List<cNotificationMessage> AdminRecipients { get; set; }

        [DataMember]
        public cNotificationMessage RemindNotification { get; set; }
        #endregion

        #region Object Events - Overrides
        /// <summary>
        /// An update needs an existing form id. An insert skips that check but runs the same
        /// notification checks and the CommonValidation hook.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if (!ApplicationFormId.HasValue)
            {
                throw new cBLException("ApplicationFormId is required.", ExceptionCode.INCOMPLETE);
            }

            CommonFormValidation();
        }

        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            CommonFormValidation();
        }

        /// <summary>
        /// This hook lets derived form types add their own rules. It runs last in
        /// CommonFormValidation, after all three notification checks have passed.
        /// </summary>
        protected virtual void CommonValidation()
        { }

        protected void CommonFormValidation()
        {
            NotificationValidation(ConfirmNotification, "Confirmation");
            NotificationValidation(AdminNotification, "Administration");
            // Only the reminder goes through the stricter check, which also looks at the due date
            // and the reminder option.
            NotificationValidation(RemindNotification, "Reminder", true);
            CommonValidation();
        }

        /// <summary>
        /// A null or inactive template is skipped, and so is every template when ActiveInd is false
        /// or null. A form that is not active can therefore be saved with incomplete templates.
        /// notifyType only names the template in the exception message.
        /// </summary>
        protected void NotificationValidation(cNotificationMessage notification, string notifyType, bool reminder = false)
        {
            bool isValid;

            if (notification != null && notification.Active)
            {
                if (ActiveInd == true)
                {
                    isValid = reminder ? ReminderFieldsValid(notification) : NotificationFieldsValid(notification);

                    if (!isValid)
                    {
                        throw new cBLException(notifyType + " notification fields required.", ExceptionCode.INCOMPLETE);
                    }
                }
            }
        }

        public bool NotificationFieldsValid(cNotificationMessage notification)
        {
            return !string.IsNullOrWhiteSpace(notification.ReplyAddress)
                && !string.IsNullOrWhiteSpace(notification.FromName)
                && !string.IsNullOrWhiteSpace(notification.Subject)
                && !string.IsNullOrWhiteSpace(notification.Body);
        }

        /// <summary>
        /// A reminder is valid only when the four basic fields are set and the form has a due date.
        /// Then either ReminderWhenActive is true, in which case no option is needed, or the option
        /// is a defined NotifReminderOption value. A null option or an undefined number fails the
        /// check.
        /// </summary>
        private bool ReminderFieldsValid(cNotificationMessage notification)
        {
            bool isValid = false;

            if (NotificationFieldsValid(notification) && DueDate != null)
            {
                if (ReminderWhenActive == true)
                    isValid = true;
                else
                    isValid = notification.ReminderOption != null && Enum.IsDefined(typeof(cEnum.NotifReminderOption), notification.ReminderOption);
            }

            return isValid;
        }

        /// <summary>
        /// The delete needs school_id and ApplicationFormId to be set, because .Value throws on a
        /// null. It returns the id of the deleted form.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            IDbDataProviderForOnlineApplication db = DbProviderFactory.GetDbProvider(school_id.Value);
            db.ApplicationFormDelete(ApplicationFormId.Value);

            return ApplicationFormId.Value;
        }

        /// <summary>
        /// The form id must be set before this is called. Table 0 holds the confirmation, table 1
        /// the admin template, table 2 the admin recipients and the optional table 3 the reminder.
        /// </summary>
        protected void NotificationsGet(int schoolId, int loggedInUserId)
        {
            DataSet data;
            IDbDataProviderForSchoolForm db = DbProviderFactory.GetDbProvider(schoolId);

            data = db.OnlineFormNotificationsGet(loggedInUserId, ApplicationFormId.Value);

            using (data)
            {
                // Everything is cleared first, so templates from an earlier load do not survive
                // when the result set has fewer tables or empty rows.
                ConfirmNotification = AdminNotification = RemindNotification = null;
                AdminRecipients = null;
                if (data.Tables.Count >= 3)
                {
                    ConfirmNotification = cCBO.FillType<cNotificationMessage>(data.Tables[0].CreateDataReader());
                    AdminNotification = cCBO.FillType<cNotificationMessage>(data.Tables[1].CreateDataReader());
                    // Recipients are read only when an admin template exists, and their count is
                    // copied onto it. Without an admin template, AdminRecipients stays null.
                    if (AdminNotification != null)
                    {
                        AdminRecipients = cCBO.FillList<cNotificationMessage>(data.Tables[2].CreateDataReader());
                        if (AdminRecipients != null)
                        {
                            AdminNotification.NumberOfRecipients = AdminRecipients.Count;
                        }
                    }

                    if (data.Tables.Count >= 4)
                    {
                        RemindNotification = cCBO.FillType<cNotificationMessage>(data.Tables[3].CreateDataReader());
                    }
                }
            }
        }

        /// <summary>
        /// A null notification is skipped without error. Otherwise the template is tied to this
        /// form through its context value, which requires ApplicationFormId to be set. The ActionID
        /// set here is later written by NotificationQueueManage as the queue entry's type.
        /// </summary>
        protected void NotificationSave(cNotificationMessage notification, List<cNotificationMessage> recipients, int typeId, int actionId, int contextLabelId, int loggedInUserId)
        {
            if (notification != null)
            {
                notification.school_id = school_id;
                notification.TypeID = typeId;
                notification.ActionID = actionId;
                notification.ContextLabelID = contextLabelId;
                notification.ContextValue = ApplicationFormId.Value;
                notification.SetUpdateMessageXML();
                
                // The recipient XML is built only when a list is given, so templates saved without
                // recipients keep whatever recipient data the update logic already has.
                if (recipients != null)
                {
                    notification.SetUpdateUserXML(recipients);
                }
                // The template is marked dirty before Update is called, so it is written even if
                // none of its own fields were edited.
                notification.MakeDirty();

                notification.Update(loggedInUserId);
            }
        }

        /// <summary>
        /// Builds one notif_detail entry that either schedules the reminder (rmv 0) or asks for it
        /// to be removed (rmv 1), and saves it through the template. It needs ApplicationFormId and
        /// reads ActionID, so NotificationSave has to run first.
        /// </summary>
        protected void NotificationQueueManage(cNotificationMessage notification)
        {
            DateTime? queueDate = null;
            XElement settings;
            XElement setting;
            int rmv;

            if (DueDate != null && notification.ReminderOption != null)
            {
                // With option 999 the reminder goes out on the later of EffectiveDate and today,
                // but no later than EndDate. A null EffectiveDate makes the comparison false, so
                // today is used. A null EndDate leaves the date unchanged.
                if (notification.ReminderOption == 999)
                {
                    queueDate = EffectiveDate > DateTime.Today ? EffectiveDate : DateTime.Today;
                    queueDate = queueDate > EndDate ? EndDate : queueDate;
                }
                else
                {
                    // Any other option counts days back from the due date. For example, a due date
                    // twelve days from today with option 7 gives a queue date five days from
                    // today.
                    queueDate = DueDate.Value.AddDays(-1 * notification.ReminderOption.Value);
                }
            }

            settings = new XElement("notif_details");
            setting = new XElement("notif_detail");
            setting.SetAttributeValue("pk", ApplicationFormId.Value);
            setting.SetAttributeValue("type", notification.ActionID);
            if (queueDate != null)
            {
                // The date is written in invariant short-date form, MM/dd/yyyy, so the stored text
                // does not depend on the server culture.
                setting.SetAttributeValue("date", queueDate.Value.ToString("d", CultureInfo.InvariantCulture));
            }

            // The entry is kept only when the template is active and complete and its date is
            // today or later. A past date, a missing due date or a missing option always produces
            // a removal entry, and that entry is still saved.
            rmv = 1;
            if (notification.Active && NotificationFieldsValid(notification) && queueDate != null)
            {
                if (queueDate.Value.CompareTo(DateTime.Today) >= 0)
                    rmv = 0;
            }
            setting.SetAttributeValue("rmv", rmv);

            settings.Add(setting);
            notification.MessageXML = settings.ToString();

            notification.NotificationMessageQueueSave();
        }

        /// <summary>
        /// Returns default templates keyed by the matching property names, so the caller can assign
        /// them directly. Confirmation and admin defaults start active and come with an empty
        /// recipient list. The reminder default starts inactive.
        /// </summary>
        public static Dictionary<string, object> NotificationDefaultsGet(int schoolId, int formType)
        {
            int? confirmTypeId;
            int? adminTypeId;
            int? reminderTypeId;
            cNotificationMessage defaults;
            Dictionary<string, object> templates;
            
            confirmTypeId = adminTypeId = reminderTypeId = null;

            // The tests run in order: type 4 gets confirmation and admin, any type that passes the
            // mask gets all three templates, and type 2 gets only the reminder. Every other type
            // gets an empty dictionary.
            if (formType == 4)
            {
                confirmTypeId = 98;
                adminTypeId = 97;
            }
            else if ((formType & SchoolFormTypeMask) == formType)
            {
                confirmTypeId = 100;
                adminTypeId = 99;
                reminderTypeId = 102;
            }
            else if (formType == 2)
            {
                reminderTypeId = 101;
            }

            templates = new Dictionary<string, object>();
            if (confirmTypeId != null)
            {
                defaults = cNotificationMessage.NotificationMessageDefaultGet(schoolId, confirmTypeId.Value);
                defaults.Active = true;
                templates.Add("ConfirmNotification", defaults);
            }

            if (adminTypeId != null)
            {
                defaults = cNotificationMessage.NotificationMessageDefaultGet(schoolId, adminTypeId.Value);
                defaults.Active = true;
                templates.Add("AdminNotification", defaults);
                templates.Add("AdminRecipients", new List<cNotificationMessage>());
            }

            if (reminderTypeId != null)
            {
                defaults = cNotificationMessage.NotificationMessageDefaultGet(schoolId, reminderTypeId.Value);
                defaults.Active = false;
                templates.Add("RemindNotification", defaults);
            }

            return templates;
        }

        /// <summary>
        /// Only types 1 and 2 carry fee rules. Fetches load them and updates save them only when
        /// this returns true.
        /// </summary>
        public bool SupportsFeeRules()
        {
            return FormType == 1 || FormType == 2;
        }
        #endregion

        #region custom methods

        /// <summary>
        /// Types that pass the mask use schoolforms\form; all others use admissions\onlineapp.
        /// urlPath switches the separator to forward slashes.
        /// </summary>
        public static string GetAttachmentFolder(int formType, bool urlPath)
        {
            string separator;
            string folderFormat;

            separator = urlPath ? "/" : "\\";

            folderFormat = ((formType & SchoolFormTypeMask) == formType) ? "schoolforms{0}form" : "admissions{0}onlineapp";

            return string.Format(folderFormat, separator);
        }

        public static string GetAttachmentPath(int schoolId, int formType, bool urlPath)
        {
            string separator;
            string attachmentFolder;
            string attachmentPathFormat;

            separator = urlPath ? "/" : "\\";
            attachmentFolder = GetAttachmentFolder(formType, urlPath);
            // Both branches build the same layout. For example, school 12, type 8 and urlPath true
            // give /ftpimages/12/schoolforms/form.
            attachmentPathFormat = ((formType & SchoolFormTypeMask) == formType) ? "{0}ftpimages{0}{1}{0}{2}" : "{0}ftpimages{0}{1}{0}{2}";
            return string.Format(attachmentPathFormat, separator, schoolId, attachmentFolder);
        }

        /// <summary>
        /// Admissions and NIS share block 20, solicitation for information uses block 26, and every
        /// other category returns null.
        /// </summary>
        public static int? GetPaymentBlockId(cEnum.AppCategoryEnum appCategory)
        {
            int? blockId = null;

            switch (appCategory)
            {
                case cEnum.AppCategoryEnum.Admissions:
                case cEnum.AppCategoryEnum.NIS:
                    blockId = 20;
                    break;
                case cEnum.AppCategoryEnum.SolicitationForInformation:
                    blockId = 26;
                    break;
            }

            return blockId;
        }

        /// <summary>
        /// Returns the applicant data id of the field with id 2. When that field is absent or
        /// carries no id, the result is 0.
        /// </summary>
        public static int GetApplicationId(SectionItem data)
        {
            int applicantDataId = 0;
            FieldElementItem field = data.FindFieldByFieldId(2);

            if (field != null && field.FieldItem.FieldData.ApplicantDataId != null)
                applicantDataId = field.FieldItem.FieldData.ApplicantDataId.Value;

            return applicantDataId;
        }

        /// <summary>
        /// Both names are relative to the school's attachment folder under the
        /// ftpimagesPhysicalPath setting. The copy is made there, and then the source file is
        /// handed to the file helper under the destination name. If the source folder or file is
        /// missing, nothing happens.
        /// </summary>
        protected static void CopyFile(string source, string destination, int schoolId, int oldId, int newId, int formType)
        {
            string filePath;
            string oldAttDir;
            string newAttDir;
            clFileUtils.nLocal.cFile localFile;

            oldAttDir = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + schoolId.ToString() + "\\" + GetAttachmentFolder(formType, false) + "\\";
            filePath = oldAttDir + source;
            newAttDir = oldAttDir + destination;

            if (Directory.Exists(oldAttDir) && File.Exists(filePath))
            {
                // File.Copy does not overwrite, so it throws an IOException when the destination
                // file already exists.
                File.Copy(filePath, newAttDir);

                // save remote file
                localFile = new clFileUtils.nLocal.cFile(schoolId, 0);
                localFile.MoveToAmazon(filePath, destination, GetAttachmentFolder(formType, false));
            }
        }

        public static bool IsOnlineFormCategory(cEnum.AppCategoryEnum category)
        {
            // NOTE: only allow online forms for these categories
            switch (category)
            {
                case cEnum.AppCategoryEnum.Admissions:
                case cEnum.AppCategoryEnum.NIS:
                case cEnum.AppCategoryEnum.SolicitationForInformation:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Reads Options elements from the payment XML fragment and appends each ID attribute to
        /// PaymentOptions. The existing list is kept and duplicates are not removed. A non-numeric
        /// ID makes Convert.ToInt32 throw FormatException.
        /// </summary>
        public void FillPaymentOptions(string paymentXML)
        {
            if (PaymentOptions == null)
            {
                PaymentOptions = new List<int>();
            }

            using (XmlTextReader reader = new XmlTextReader(paymentXML, XmlNodeType.Element, null))
            {
                // With no resolver, the reader does not fetch external resources named in the
                // payment XML.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if (reader.Name != null && reader.Name == "Options" && reader.NodeType == XmlNodeType.Element && reader.AttributeCount > 0)
                    {
                        String item_id = reader.GetAttribute("ID");
                        if (item_id != null)
                        {
                            PaymentOptions.Add(Convert.ToInt32(item_id.ToString(CultureInfo.InvariantCulture)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Produces a Payment root with one Options element per id, for example
        /// &lt;Payment&gt;&lt;Options ID="3" /&gt;&lt;/Payment&gt;. An empty list gives &lt;Payment
        /// /&gt;, and a null list gives null.
        /// </summary>
        public string GetPmtOptionsXML()
        {
            XElement root = new XElement("Payment");

            if (PaymentOptions != null)
            {
                foreach (var sOption in PaymentOptions)
                {
                    XElement oOption = new XElement("Options");
                    oOption.SetAttributeValue("ID", sOption.ToString(CultureInfo.InvariantCulture));
                    root.Add(oOption);

                }

                return root.ToString();
            }
            return null;
        }
        #endregion
    }
}
