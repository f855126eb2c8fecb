/*
 * Holds an online form record that is exchanged over data contracts and mapped to database columns
 * through DALColumn attributes, along with up to three notification messages (confirmation,
 * administration and reminder) and an administrator recipient list. Insert and update validation
 * both run CommonFormValidation. It checks each active notification only when the form itself is
 * active, then calls the overridable CommonValidation hook. NotificationsGet loads the
 * notifications from a multi-table DataSet, NotificationSave writes one back tagged with this
 * form's id, and NotificationQueueManage posts a reminder schedule entry computed from DueDate.
 * The static NotificationDefaultsGet picks default messages from the form type alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nNotification;

using System.Runtime.Serialization;
using System.Xml.Linq;
using clEnum;

namespace sellaRel.nOnlineForm
{
	[DataContract(Namespace = "")]
	[KnownType(typeof(sellaRel.nOnlineApplication.GatewayAccount))]
	public class OnlineForm : BaseObj, quateBex.nBusObjInterfaces.nOnlineForm.IOnlineForm
	{
        /// <summary>
        /// Bit mask 0x78 covers bits 3 to 6 (values 8, 16, 32 and 64). NotificationDefaultsGet
        /// treats a form type as matching when it sets no bits outside this mask: 24 &amp; 0x78 =
        /// 24 matches, while 2 &amp; 0x78 = 0 does not.
        /// </summary>
        private const int SchoolFormTypeMask = 0x78;
        private int? _ApplicationFormId;
        private int _FormType;
        private string _FormTypeName;
        private int _FormSaveType;
        private DateTime? _EffectiveDate;
        private DateTime? _EndDate;
        private DateTime? _DueDate;
        private string _Name;
        private bool? _ActiveInd;
        private bool? _OkToEdit;
        private int? _ESigNbr;
        private int _SavedCnt;
        private int _SubmittedCnt;
        private int _ProcessedCnt;
        private bool _SampleFormInd;
        private string _InsertBy;
		private cNotificationMessage _ConfirmNotification;
        private cNotificationMessage _AdminNotification;
        private List<cNotificationMessage> _AdminRecipients;
        private cNotificationMessage _RemindNotification;

		#region Interface Overrides

		[quateBex.DALColumn("oa_application_form_id")]
        [DataMember]
        public int? ApplicationFormId
        {
            get { return _ApplicationFormId; }
            set { _ApplicationFormId = value; }
        }

		/// <summary>
		/// Two column names map onto this one property.
		/// </summary>
		[quateBex.DALColumn("oa_form_type_id")]
        [quateBex.DALColumn("form_type")]
        [DataMember]
        public int FormType
        {
            get { return _FormType; }
            set { _FormType = value; }
        }

		[quateBex.DALColumn("form_type_name")]
        [DataMember]
        public string FormTypeName
        {
            get { return _FormTypeName; }
            set { _FormTypeName = value; }
        }

		[quateBex.DALColumn("save_type_id")]
        [DataMember]
        public int FormSaveType
        {
            get { return _FormSaveType; }
            set { _FormSaveType = value; }
        }

		[quateBex.DALColumn("effdate")]
        [DataMember]
        public DateTime? EffectiveDate
        {
            get { return _EffectiveDate; }
            set { _EffectiveDate = value; }
        }

		[quateBex.DALColumn("enddate")]
        [DataMember]
        public DateTime? EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; }
        }

		[quateBex.DALColumn("due_date")]
        [DataMember]
        public DateTime? DueDate {
            get { return _DueDate; }
            set { _DueDate = value; }
        }

		[quateBex.DALColumn("description")]
		[DataMember]
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		/// <summary>
		/// A null value counts as inactive in NotificationValidation, which then skips every
		/// notification check.
		/// </summary>
		[quateBex.DALColumn("active_ind")]
		[DataMember]
		public bool? ActiveInd
		{
			get { return _ActiveInd; }
			set { _ActiveInd = value; }
		}
		
		[quateBex.DALColumn("ok_to_edit")]
		[DataMember]
		public bool? OkToEdit
		{
			get { return _OkToEdit; }
			set { _OkToEdit = value; }
		}

		[quateBex.DALColumn("eSig_nbr_required")]
		[DataMember]
		public int? ESigNbr 
		{
			get { return _ESigNbr; }
			set { _ESigNbr = value; }
		}

        [quateBex.DALColumn("saved_cnt")]
        [DataMember]
        public int SavedCnt {
            get { return _SavedCnt; }
            set { _SavedCnt = value; }
        }

        [quateBex.DALColumn("submitted_cnt")]
        [DataMember]
        public int SubmittedCnt {
            get { return _SubmittedCnt; }
            set { _SubmittedCnt = value; }
        }

        [quateBex.DALColumn("processed_cnt")]
        [DataMember]
        public int ProcessedCnt {
            get { return _ProcessedCnt; }
            set { _ProcessedCnt = value; }
        }

        [DataMember]
        [quateBex.DALColumn("sample_form_ind")]
        public bool SampleFormInd
        {
            get { return this._SampleFormInd; }
            set { this._SampleFormInd = value; }
        }

        [quateBex.DALColumn("insert_by")]
        [DataMember]
        public string InsertBy
        {
            get { return _InsertBy; }
            set { _InsertBy = value; }
        }

		/// <summary>
		/// The notification properties have no DALColumn mapping. NotificationsGet fills them and
		/// NotificationSave persists them one at a time.
		/// </summary>
		[DataMember]
		public cNotificationMessage ConfirmNotification
		{
			get { return _ConfirmNotification; }
			set { _ConfirmNotification = value; }
		}

        //Administration-type notification is keyed here on administrator form type, but may pass validation for other form types.
        //BL has no way of validating the recipient list for the form type ... only the client and these
        //particular rules can know which sorts of administrator categories (standard, interviewer, none) may be selected for
        //a given form type.  While the generic admin category may be chosen for most any form type, AM/PM interview categories
        //apply only for the administrator form type.
        [DataMember]
        public cNotificationMessage AdminNotification {
            get { return _AdminNotification; }
            set { _AdminNotification = value; }
        }

        /// <summary>
        /// Filled from the third table in NotificationsGet only when an admin notification exists,
        /// and its Count is copied into AdminNotification.NumberOfRecipients.
        /// </summary>
        [DataMember]
        public List<cNotificationMessage> AdminRecipients {
            get { return _AdminRecipients; }
            set { _AdminRecipients = value; }
        }

        /// <summary>
        /// Validated with ReminderFieldsValid, so when active it also needs a DueDate and a
        /// ReminderOption from 0 to 7.
        /// </summary>
        [DataMember]
        public cNotificationMessage RemindNotification {
            get { return _RemindNotification; }
            set { _RemindNotification = value; }
        }

        #endregion
		#region Methods and Properties

        /// <summary>
        /// Updates need an existing ApplicationFormId before the shared checks run, while new
        /// records skip this check.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId) {
			if (!ApplicationFormId.HasValue) {
				throw (new cBLException("ApplicationFormId is required.", ExceptionCode.FieldRequiresValue));
			}
			CommonFormValidation();
		}

		protected override void NewRecordValidation(int schoolId, int loggedInUserId)
		{
			CommonFormValidation();
		}

        /// <summary>
        /// Empty hook that derived forms can override. CommonFormValidation calls it after the
        /// three notification checks.
        /// </summary>
        protected virtual void CommonValidation() {

        }

        /// <summary>
        /// The checks run in a fixed order and the first failure throws, so a missing confirmation
        /// field is reported before any admin or reminder problem.
        /// </summary>
        protected void CommonFormValidation() {
            NotificationValidation(ConfirmNotification, "Confirmation");
            NotificationValidation(AdminNotification, "Administration");
            NotificationValidation(RemindNotification, "Reminder", true);
            CommonValidation();
        }

        protected void NotificationValidation(cNotificationMessage notification, string notifyType, bool reminder = false) {
            bool valid;

            // A null or inactive notification, or a form whose ActiveInd is false or null, passes
            // without any field checks.
            if (notification != null && notification.Active && this.ActiveInd.GetValueOrDefault(false)) {
                valid = reminder ? ReminderFieldsValid(notification) : NotificationFieldsValid(notification);
                if (!valid) {
                    throw new cBLException(notifyType + " notification fields required.", ExceptionCode.FieldRequiresValue);
                }
            }
        }

        private bool NotificationFieldsValid(cNotificationMessage notification) {
            // Reply address, sender name, subject and body must all contain non-whitespace text.
            return !string.IsNullOrWhiteSpace(notification.ReplyAddress)
                && !string.IsNullOrWhiteSpace(notification.FromName)
                && !string.IsNullOrWhiteSpace(notification.Subject)
                && !string.IsNullOrWhiteSpace(notification.Body);
        }

        private bool ReminderFieldsValid(cNotificationMessage notification) {
            // Adds the form's DueDate and the reminder option to the common field checks.
            // ReminderOption 3 with a DueDate passes, while 8, a negative value or a missing
            // DueDate fails.
            return NotificationFieldsValid(notification)
                && this.DueDate.HasValue
                && notification.ReminderOption.HasValue
                && notification.ReminderOption.Value >= 0
                && notification.ReminderOption.Value <= 7;
        }

        protected override int DeleteObject(int loggedInUserId) {
            // The delete is logged before the provider call, and both school_id and
            // ApplicationFormId must have values or .Value throws.
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "OnlineForm.DeleteObject", cEnum.ActionType.Delete);

            ((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(this.school_id.Value)).ApplicationFormDelete(this.ApplicationFormId.Value);
            // The deleted form's id is returned as the result.
            return ApplicationFormId.Value;
        }

        protected void NotificationsGet(int schoolId, int loggedInUserId) {
            // The provider call sits outside the try, so the finally block only disposes a DataSet
            // that was actually returned.
            DataSet dsNotify = ((IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId)).OnlineFormNotificationsGet(loggedInUserId, ApplicationFormId.Value);

            try {
                // All notification properties are cleared first, so a result with fewer than three
                // tables leaves them null rather than holding values from an earlier load.
                this.RemindNotification = null;
                this.AdminNotification = this.ConfirmNotification = null;
                this.AdminRecipients = null;

                // Tables are read by position: 0 is confirmation, 1 is administration, 2 holds the
                // admin recipients and an optional 3 is the reminder.
                if (dsNotify.Tables.Count >= 3) {
                    this.ConfirmNotification = cCBO.FillType<cNotificationMessage>(dsNotify.Tables[0].CreateDataReader());
                    this.AdminNotification = cCBO.FillType<cNotificationMessage>(dsNotify.Tables[1].CreateDataReader());
                    // Recipients are read only when an admin notification was found; otherwise the
                    // third table is ignored.
                    if (AdminNotification != null) {
                        this.AdminRecipients = cCBO.FillList<cNotificationMessage>(dsNotify.Tables[2].CreateDataReader());
                        if (this.AdminRecipients != null)
                            this.AdminNotification.NumberOfRecipients = this.AdminRecipients.Count;
                    }

                    if (dsNotify.Tables.Count >= 4) {
                        this.RemindNotification = cCBO.FillType<cNotificationMessage>(dsNotify.Tables[3].CreateDataReader());
                    }
                }
            } finally {
                if (dsNotify != null)
                    dsNotify.Dispose();
            }
        }

        //typeId is filter basis, while actionId is notification instance info (stored in context_xml)
        protected void NotificationSave(cNotificationMessage notification, List<cNotificationMessage> recipients, int typeId, int actionId, int contextLabelId, int loggedInUserId) {

            // A null notification makes the whole call do nothing.
            if (notification != null) {
                notification.school_id = this.school_id;

                notification.TypeID = typeId;
                notification.ActionID = actionId;
                notification.ContextLabelID = contextLabelId;
                // Ties the stored notification to this form, so ApplicationFormId must be set.
                notification.ContextValue = this.ApplicationFormId.Value;

                // The message XML is always rebuilt, while the user XML is built only when a
                // recipient list is passed in.
                notification.SetUpdateMessageXML();
                if (recipients != null)
                    notification.SetUpdateUserXML(recipients);

                // The notification is marked dirty and then updated under the logged-in user id.
                notification.MakeDirty();
                notification.Update(loggedInUserId);
            }
        }

        protected void NotificationQueueManage(cNotificationMessage notification) {
            DateTime? dtBase = null;
            XElement root, el;
            int drop = 1; //drop from scheduled queue, unless set below

            if (this.DueDate.HasValue && notification.ReminderOption.HasValue) {
                // The reminder date is DueDate minus ReminderOption days: due on the 10th with
                // option 3 gives the 7th. Without either value, dtBase stays null.
                dtBase = this.DueDate.Value.AddDays(-1 * notification.ReminderOption.Value);
            }

            root = new XElement("notif_details");
            el = new XElement("notif_detail");

            el.SetAttributeValue("pk", this.ApplicationFormId.Value);
            el.SetAttributeValue("type", notification.ActionID);
            // When dtBase is null the date attribute is left off, since XElement.SetAttributeValue
            // adds no attribute for a null value.
            el.SetAttributeValue("date", dtBase);
            // The entry stays queued (rmv 0) only for an active notification with complete fields
            // and a reminder date of today or later. A past date, a missing date or an inactive
            // message sends rmv 1.
            if (notification.Active && NotificationFieldsValid(notification) && dtBase.HasValue && dtBase.Value.CompareTo(DateTime.Today) >= 0)
                drop = 0;
            el.SetAttributeValue("rmv", drop);
            root.Add(el);

            // The single-entry notif_details document replaces MessageXML before the queue save is
            // called, so ApplicationFormId must be set.
            notification.MessageXML = root.ToString();

            notification.NotificationMessageQueueSave();
        }

        /// <summary>
        /// Builds default notifications keyed by the names of the properties they fill. A form type
        /// that matches no branch returns an empty dictionary.
        /// </summary>
        public static Dictionary<string, object> NotificationDefaultsGet(int schoolId, int formType) {
            Dictionary<string, object> defaults = new Dictionary<string, object>();
            int? confirmActionId = null, adminActionId = null, remindActionId = null;
            cNotificationMessage message;

            // Type 4 gets confirmation and admin defaults but no reminder. Any type whose bits all
            // lie inside SchoolFormTypeMask, including 0, gets all three. Type 2 gets only a
            // reminder.
            if (formType == 4) {
                confirmActionId = 98;
                adminActionId = 97;
            } else if ((formType & SchoolFormTypeMask) == formType) {
                confirmActionId = 100;
                adminActionId = 99;
                remindActionId = 102;
            } else if (formType == 2) {
                remindActionId = 101;
            }

            if (confirmActionId.HasValue) {
                message = cNotificationMessage.NotificationMessageDefaultGet(schoolId, confirmActionId.Value);
                // The confirmation and admin defaults start active.
                message.Active = true;
                defaults.Add("ConfirmNotification", message);
            }

            if (adminActionId.HasValue) {
                message = cNotificationMessage.NotificationMessageDefaultGet(schoolId, adminActionId.Value);
                message.Active = true;
                defaults.Add("AdminNotification", message);
                // The admin default also comes with an empty recipient list.
                defaults.Add("AdminRecipients", new List<cNotificationMessage>());
            }

            if (remindActionId.HasValue) {
                message = cNotificationMessage.NotificationMessageDefaultGet(schoolId, remindActionId.Value);
                // The reminder default starts inactive, so NotificationValidation skips it until
                // it is turned on.
                message.Active = false;
                defaults.Add("RemindNotification", message);
            }

            return defaults;
        }

		#endregion
	}
}
