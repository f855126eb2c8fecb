/*
 * Holds one notification message record: its category, type, action and context, sender and
 * message text, recipients, options, queue and send data. Static lookups resolve the school's
 * provider from a school ID, cast it to IDbDataProviderForNotification, and map what it returns
 * into instances through cCBO.FillList or FillType. Instance save methods instead resolve the
 * provider from the object's own school_id, so that value has to be set before any of them runs.
 * SetUpdateMessageXML and SetUpdateUserXML turn the message fields and a recipient list into the
 * MessageXML and UserXML strings on the object. SaveNotificationXML and CreateNotificationNode
 * separately build a notif_details document from checked sendItem entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nNotification;
using System.Xml.Linq;
using clEnum;
using System.Runtime.Serialization;
using clCache;

namespace sellaRel.nNotification
{
    [Serializable]
    public class cNotificationMessage : BaseObj, iNotificationMessage
    {
        /// <summary>
        /// Notification action of a school's online payment form.
        /// </summary>
        public enum TypeEnum
        {
            OnlinePaymentForm = 0
        }

        /// <summary>
        /// Notification type of a message, as cEnum.NotificationType numbers it.
        /// </summary>
        public enum StatusEnum
        {
            Confirmation = 2
        }

        /// <summary>
        /// Context label (and value) of a message that belongs to no particular context, as
        /// cEnum.ContextLabelEnum.Empty.
        /// </summary>
        public enum ContextLabelEnum
        {
            Context = 0
        }

        #region Property declarations
        /// <summary>
        /// FindBulkEmail treats a MessageID of -1 as marking a bulk email entry, so -1 has that
        /// meaning wherever this list is searched.
        /// </summary>
        private int _MessageID;

        [DALColumn("list_id")]
        [DALColumn("message_id")]
        public int MessageID
        {
            get { return _MessageID; }
            set { _MessageID = value; }
        }

        private int _CategoryID;

        [DALColumn("notif_category_id")]
        public int CategoryID
        {
            get { return _CategoryID; }
            set { _CategoryID = value; }
        }

        private int _TypeID;

        [DALColumn("type")]
        [DALColumn("notif_type_id")]
        public int TypeID
        {
            get { return _TypeID; }
            set { _TypeID = value; }
        }

        private string _Category;

        [DALColumn("category_name")]
        public string Category
        {
            get { return _Category; }
            set { _Category = value; }
        }

        private int _ActionID;

        [DALColumn("action_id")]
        public int ActionID
        {
            get { return _ActionID; }
            set { _ActionID = value; }
        }

        private string _Action;

        [DALColumn("action_description")]
        public string Action
        {
            get { return _Action; }
            set { _Action = value; }
        }

        private string _Type;

        [DALColumn("notif_type")]
        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private int _ContextLabelID;

        [DALColumn("context_label_id")]
        public int ContextLabelID
        {
            get { return _ContextLabelID; }
            set { _ContextLabelID = value; }
        }

        private bool _MessageEnabled;

        [DALColumn("message_enabled")]
        public bool MessageEnabled
        {
            get { return _MessageEnabled; }
            set { _MessageEnabled = value; }
        }

        private int _MessageTypeID;

        [DALColumn("message_type_id")]
        public int MessageTypeID
        {
            get { return _MessageTypeID; }
            set { _MessageTypeID = value; }
        }

        private string _MessageType;

        [DALColumn("message_type")]
        public string MessageType
        {
            get { return _MessageType; }
            set { _MessageType = value; }
        }

        private int _NumberOfRecipients;

        [DALColumn("num_recipients")]
        public int NumberOfRecipients
        {
            get { return _NumberOfRecipients; }
            set { _NumberOfRecipients = value; }
        }

        private string _FormName;

        [DALColumn("form_name")]
        public string FormName
        {
            get { return _FormName; }
            set { _FormName = value; }
        }

        private int _CategorySchoolID;

        [DALColumn("notif_category_school_id")]
        public int CategorySchoolID
        {
            get { return _CategorySchoolID; }
            set { _CategorySchoolID = value; }
        }

        private int _ContextValue;

        [DALColumn("context_value")]
        public int ContextValue
        {
            get { return _ContextValue; }
            set { _ContextValue = value; }
        }

        private string _ReplyAddress;

        [DALColumn("replyaddress")]
        [DALColumn("reply_address")]
        public string ReplyAddress
        {
            get { return _ReplyAddress; }
            set { _ReplyAddress = value; }
        }

        private string _FromName;

        [DALColumn("from_name")]
        [DALColumn("fromname")]
        public string FromName
        {
            get { return _FromName; }
            set { _FromName = value; }
        }

        private string _Placeholders;

        /// <summary>
        /// Holds the message's placeholder text under either of its two column names; nothing in
        /// this class parses it.
        /// </summary>
        [DALColumn("data_field")]
        [DALColumn("placeholders")]
        public string Placeholders
        {
            get { return _Placeholders; }
            set { _Placeholders = value; }
        }

        /// <summary>
        /// Has no DALColumn tag; SetUpdateMessageXML writes it as the sub attribute, and a null
        /// value leaves that attribute out.
        /// </summary>
        private string _Subject;

        public string Subject
        {
            get { return _Subject; }
            set { _Subject = value; }
        }

        /// <summary>
        /// Has no DALColumn tag; SetUpdateMessageXML writes it as the body attribute, and a null
        /// value leaves that attribute out.
        /// </summary>
        private string _Body;

        public string Body
        {
            get { return _Body; }
            set { _Body = value; }
        }

        private bool _Active;

        public bool Active
        {
            get { return _Active; }
            set { _Active = value; }
        }

        private int _UserID;

        /// <summary>
        /// Is mapped from a column named id rather than user_id; SetUpdateUserXML reads only this
        /// value from each recipient.
        /// </summary>
        [DALColumn("id")]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        private string _UserName;

        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        private string _TextBody;

        public string TextBody
        {
            get { return _TextBody; }
            set { _TextBody = value; }
        }

        /// <summary>
        /// Is set by SetUpdateUserXML, and stays null when that method gets a null or empty
        /// recipient list.
        /// </summary>
        private string _UserXML;

        public string UserXML
        {
            get { return _UserXML; }
            set { _UserXML = value; }
        }

        /// <summary>
        /// Is filled by SetUpdateMessageXML with an indented messages/message document.
        /// </summary>
        private string _MessageXML;

        public string MessageXML
        {
            get { return _MessageXML; }
            set { _MessageXML = value; }
        }

        private bool _OptionsExist;

        [DALColumn("options_exist")]
        public bool OptionsExist
        {
            get { return _OptionsExist; }
            set { _OptionsExist = value; }
        }

        private string _DisplayOptions;

        [DALColumn("display_options")]
        public string DisplayOptions
        {
            get { return _DisplayOptions; }
            set { _DisplayOptions = value; }
        }

        private bool _Enabled;

        [DALColumn("device_enabled")]
        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }

        private bool _ExcludeInd;

        [DALColumn("exclude_ind")]
        public bool ExcludeInd
        {
            get { return _ExcludeInd; }
            set { _ExcludeInd = value; }
        }

        private bool _Recipients;

        public bool Recipients
        {
            get { return _Recipients; }
            set { _Recipients = value; }
        }

        private bool _published;

        public bool Published
        {
            get { return _published; }
            set { _published = value; }
        }

        private bool _account_enabled;

        [DALColumn("account_enabled")]
        public bool AccountEnabled
        {
            get { return _account_enabled; }
            set { _account_enabled = value; }
        }

        private Int32 _MessageContextID;

        [DALColumn("message_context_id")]
        public Int32 MessageContextID
        {
            get { return _MessageContextID; }
            set { _MessageContextID = value; }
        }

        private Int32 _ContentID;

        [DALColumn("content_id")]
        public Int32 ContentID
        {
            get { return _ContentID; }
            set { _ContentID = value; }
        }

        private DateTime _SendDate;

        [DALColumn("send_date")]
        public DateTime SendDate
        {
            get { return _SendDate; }
            set { _SendDate = value; }
        }

        private string _MessageSP;

        [DALColumn("message_sp")]
        public string MessageSP
        {
            get { return _MessageSP; }
            set { _MessageSP = value; }
        }

        private bool _BCCInd;

        [DALColumn("bcc_ind")]
        public bool BCCInd
        {
            get { return _BCCInd; }
            set { _BCCInd = value; }
        }

        private string _SchoolName;

        [DALColumn("school_name")]
        public string SchoolName
        {
            get { return _SchoolName; }
            set { _SchoolName = value; }
        }

        private string _MailboxName;

        [DALColumn("mailbox_name")]
        public string MailboxName
        {
            get { return _MailboxName; }
            set { _MailboxName = value; }
        }

        private string _XMLField;

        [DALColumn("xml_field")]
        public string XMLField
        {
            get { return _XMLField; }
            set { _XMLField = value; }
        }

        private int _MessageQueueID;

        [DALColumn("message_queue_id")]
        public int MessageQueueID
        {
            get { return _MessageQueueID; }
            set { _MessageQueueID = value; }
        }

        private string _RoleXML;

        [DALColumn("role_list")]
        public string RoleXML
        {
            get { return _RoleXML; }
            set { _RoleXML = value; }
        }

        [DALColumn("icon")]
        [WebApiNotExposed]
        public string Icon { get; set; }

        private bool _isAppSchool;

        [DALColumn("app_ind")]
        public bool IsAppSchool
        {
            get { return _isAppSchool; }
            set { _isAppSchool = value; }
        }

        /// <summary>
        /// Is nullable; when it is null, SetUpdateMessageXML adds no reminder_option attribute.
        /// </summary>
        [DALColumn("reminder_option")]
        public int? ReminderOption { get; set; }

        #endregion Property declarations

        #region Public Methods

        /// <summary>
        /// Like the other static list lookups, resolves the provider for schoolID and explicitly
        /// casts it to IDbDataProviderForNotification, which throws InvalidCastException if that
        /// provider does not implement the interface. It then maps the returned data through
        /// cCBO.FillList; appCategoryID and appOnly are passed through unchanged.
        /// </summary>
        public static List<cNotificationMessage> NotificationCategoriesGet(int schoolID, int appCategoryID, bool appOnly)
        {
            List<cNotificationMessage> l = cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationCategoriesGet(appCategoryID, appOnly));
            return l;
        }

        public static List<cNotificationMessage> NotificationTypesGet(int schoolID)
        {
            List<cNotificationMessage> l = cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationTypesGet());
            return l;
        }

        /// <summary>
        /// Forwards status, contextLabelID and contextValue as plain ints, so nothing here checks
        /// them against StatusEnum or ContextLabelEnum.
        /// </summary>
        public static List<cNotificationMessage> NotificationActionsGet(int schoolID, int categoryID, int typeID, int status, int contextLabelID, int contextValue)
        {
            List<cNotificationMessage> l = cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationActionsGet(categoryID, typeID, status, contextLabelID, contextValue));
            return l;
        }

        /// <summary>
        /// Single-object form of the lookups, mapped through cCBO.FillType instead of FillList.
        /// </summary>
        public static cNotificationMessage NotificationCategoryGet(int schoolID, int categoryID)
        {
            cNotificationMessage c = cCBO.FillType<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationCategoryGet(categoryID));
            return c;
        }

        /// <summary>
        /// Writes straight to the provider; it builds no instance and returns nothing for the
        /// caller to inspect.
        /// </summary>
        public static void NotificationCategorySave(int schoolID, int categoryID, int categorySchoolID, string name, int lastModifyID)
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationCategorySave(categoryID, categorySchoolID, name, lastModifyID);
        }

        public static cNotificationMessage NotificationMessageDefaultGet(int schoolID, int messageID)
        {
            cNotificationMessage c = cCBO.FillType<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationMessageDefaultGet(messageID));
            return c;
        }

        public static List<cNotificationMessage> NotificationMessageGet(int schoolID, int actionID, int typeID, int contextLabelID, int contextValue)
        {
            List<cNotificationMessage> c = cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationMessageGet(actionID, typeID, contextLabelID, contextValue));
            return c;
        }

        public static List<cNotificationMessage> NotificationRecipientsGet(int schoolID, int actionID, int typeID, int contextLabelID, int contextValue)
        {
            List<cNotificationMessage> l = cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationRecipientsGet(actionID, typeID, contextLabelID, contextValue));
            return l;
        }

        /// <summary>
        /// Saves this whole object through the provider chosen by school_id, then always returns 0
        /// whatever the provider did.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationMessageSave(this);
            return 0;
        }

        /// <summary>
        /// Public entry to the protected UpdateObject; the int it returns is dropped.
        /// </summary>
        public void NotificationMessageSave(int loggedInUserId)
        {
            this.UpdateObject(loggedInUserId);
        }

        public static List<cNotificationMessage> NotificationMessageUserGet(int schoolID, int userID, bool? appOnly)
        {
            List<cNotificationMessage> l = cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationMessageUserGet(userID, appOnly));
            return l;
        }

        /// <summary>
        /// Passes null for appOnly, so the provider call gets no app-only filter value.
        /// </summary>
        public static List<cNotificationMessage> NotificationMessageUserGet(int schoolID, int userID)
        {
            return NotificationMessageUserGet(schoolID, userID, null);
        }

        /// <summary>
        /// Like the other instance saves, passes this object itself to the provider, so every
        /// property's current value goes along with it; school_id must be set first.
        /// </summary>
        public void NotificationMessageUserSave()
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationMessageUserSave(this);
        }

        public static List<cNotificationMessage> NotificationMessageSubscribeGet(int SchoolID, int UserID, bool ShowPrivate)
        {
            List<cNotificationMessage> l = cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID)).NotificationMessageSubscribeGet(UserID, ShowPrivate));
            return l;
        }

        public void NotificationMessageSubscribeSave()
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationMessageSubscribeSave(this);
        }

        public static List<cNotificationMessage> NotificationMessageBulkGet(int schoolID, int UserID)
        {
            List<cNotificationMessage> l = cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationMessageBulkGet(UserID));
            return l;
        }

        public static List<cNotificationMessage> NotificationActiveView(int SchoolID, int ActionID, int PK)
        {
            List<cNotificationMessage> l = cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID)).NotificationActiveView(ActionID, PK));
            return l;
        }

        /// <summary>
        /// Returns the provider's bool directly, with no cCBO mapping.
        /// </summary>
        public static bool NotificationMessageActiveInd(int schoolId, int messageId)
        {
            return ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolId)).NotificationMessageActiveInd(messageId);
        }

        public void NotificationMessageBulkSave()
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationMessageBulkSave(this);
        }

        /// <summary>
        /// Matches the shape of Predicate&lt;cNotificationMessage&gt;, so it can be passed to
        /// List.Find or Exists. It returns true only when MessageID is exactly -1; for example, 0
        /// or -2 give false.
        /// </summary>
        public static bool FindBulkEmail(cNotificationMessage m)
        {
            if (m.MessageID == -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void NotificationMessageQueueSave()
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationMessageQueueSave(this);
        }

        /// <summary>
        /// Sends userXML to the provider as its own argument beside this object, so the caller
        /// chooses it and it need not equal the UserXML property.
        /// </summary>
        public void NotificationSendLog(string userXML)
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationSendLog(this, userXML);
        }
        #endregion Public Methods

        #region Static Methods

        public class sendItem
        {
            public int PK;
            public bool rmv;
            /// <summary>
            /// When this is false, SaveNotificationXML writes nothing for the item, so an unchecked
            /// item with rmv true produces no removal entry.
            /// </summary>
            public bool Checked;

            // Members that only nNotification.cs had (that copy stays out of the build).
            /// <summary>
            /// Plain holder read by SaveNotificationXML: PK becomes the pk attribute, rmv the
            /// removal flag, and Checked decides whether the item is written at all.
            /// </summary>
            public sendItem()
            { }
        }

        /// <summary>
        /// Builds one notif_detail element for each checked item inside a notif_details root, with
        /// every entry's type set to actionID and its date set to 1900-01-01. For example, actionID
        /// 5 with items {PK 10, rmv false, checked} and {PK 11, unchecked} gives notif_details
        /// containing one notif_detail with pk="10", type="5", rmv="0" and the 1900 date. An empty
        /// list, or one with no checked items, gives an empty notif_details element.
        /// </summary>
        public static string SaveNotificationXML(int actionID, List<sendItem> items)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            // With character checking on, an invalid XML character would throw; the values written
            // here are ints, flags and dates.
            writerSettings.CheckCharacters = true;
            writerSettings.CloseOutput = true;
            // Leaves out the XML declaration, so the string starts directly with the notif_details
            // element.
            writerSettings.OmitXmlDeclaration = true;
            XmlWriter writer = XmlWriter.Create(sb, writerSettings);
            writer.WriteStartDocument();

            writer.WriteStartElement("notif_details");
            // A null items list throws NullReferenceException when the foreach starts.
            foreach (sendItem i in items)
            {
                if (i.Checked)
                {
                    // The four-argument overload supplies the default 1900-01-01 date.
                    CreateNotificationNode(writer, i.PK, actionID, i.rmv);
                }
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Close flushes the writer's buffered output into sb; reading sb before this could
            // return incomplete XML.
            writer.Close();
            return sb.ToString();
        }

        public static void CreateNotificationNode(XmlWriter writer, int pk, int actionId, bool remove)
        {
            // Uses 1900-01-01 as the date for entries that have no real date of their own.
            CreateNotificationNode(writer, pk, actionId, remove, new DateTime(1900, 1, 1));
        }

        public static void CreateNotificationNode(XmlWriter writer, int pk, int actionId, bool remove, DateTime datevalue)
        {
            writer.WriteStartElement("notif_detail");
            writer.WriteAttributeString("pk", pk.ToString());
            // The type attribute carries the action ID, not a message type.
            writer.WriteAttributeString("type", actionId.ToString());
            if (remove)
            {
                // The flag is always written, as "1" or "0", so readers never see the attribute
                // missing.
                writer.WriteAttributeString("rmv", "1");
            }
            else
            {
                writer.WriteAttributeString("rmv", "0");
            }
            // The "d" format follows the current culture's short date pattern, so the text varies;
            // under en-US the default date becomes 1/1/1900.
            writer.WriteAttributeString("date", datevalue.ToString("d"));
            writer.WriteEndElement();
        }

        /// <summary>
        /// XML Formatted string is for notification bodies that support XML output
        /// </summary>
        public void SetUpdateMessageXML()
        {
            XElement messages = new XElement("messages");
            XElement message = new XElement("message");
            // XElement.SetAttributeValue removes or skips an attribute whose value is null, so
            // each null string property below simply leaves its attribute out.
            message.SetAttributeValue("id", MessageID);
            #region Subscribe DisplayOptions

            message.SetAttributeValue("rply", ReplyAddress);
            message.SetAttributeValue("frm", FromName);
            message.SetAttributeValue("sub", Subject);
            message.SetAttributeValue("body", Body);
            // A null ReminderOption drops this attribute; a value such as 2 is written as
            // reminder_option="2".
            message.SetAttributeValue("reminder_option", ReminderOption);

            #endregion Subscribe DisplayOptions

            messages.Add(message);
            // XElement.ToString() returns indented XML with no declaration.
            MessageXML = messages.ToString();
        }

        public void SetUpdateUserXML(List<cNotificationMessage> recipients)
        {
            // A null list and an empty list both leave UserXML null, so the output never contains
            // an empty recipients element.
            if (recipients == null)
            {
                UserXML = null;
            }
            else if (recipients.Count > 0)
            {
                XElement recipientsXML = new XElement("recipients");
                XElement recipient;
                // Keeps list order and duplicates; recipients with UserIDs 3, 3 and 8 give three
                // recipient elements.
                foreach (cNotificationMessage recip in recipients)
                {
                    recipient = new XElement("recipient");
                    recipient.SetAttributeValue("id", recip.UserID);
                    recipientsXML.Add(recipient);
                }
                UserXML = recipientsXML.ToString();
            }
            else
            {
                UserXML = null;
            }
        }

        #endregion Static Methods
    }
}
