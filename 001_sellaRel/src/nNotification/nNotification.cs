/*
 * Reads and saves notification data for one school and builds the XML strings that carry message
 * and recipient details. cNotificationMessage is a row object whose properties are tagged with the
 * column names they are filled from. It also hosts static query methods that pick the school's
 * provider with DbProviderFactory.GetDbProvider, cast it to IDbDataProviderForNotification and
 * pass its result to cCBO to build typed objects. Its instance save methods use the object's own
 * school_id, so that must hold a value before any save is called. cNotificationOption and
 * cNotificationSubscriber follow the same provider pattern for options and subscribers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Text;
using System.Xml.Linq;
using quateBex;
using quateBex.nBusObjInterfaces.nNotification;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nNotification
{
    /// <summary>
    /// One type serves as category, type, action, message template, recipient, subscription, bulk
    /// e-mail and queue entry, so any one query fills only some of its properties. The properties a
    /// given call does not touch keep their type defaults: 0, false or null.
    /// </summary>
    [Serializable]
    [DataContract]
    public class cNotificationMessage : BaseObj, iNotificationMessage
    {
        /// <summary>
        /// Backing fields for the properties below; each is reached only through its matching
        /// property, so changing a property's body changes what the DAL mapping and the XML helpers
        /// see.
        /// </summary>
        private int _MessageID;
        private int _CategoryID;
        private int _TypeID;
        private string _Category;
        private int _ActionID;
        private string _Action;
        private string _Type;
        private int _ContextLabelID;
        private bool _MessageEnabled;
        private int _MessageTypeID;
        private string _MessageType;
        private int _NumberOfRecipients;
        private string _FormName;
        private int _CategorySchoolID;
        private int _ContextValue;
        private string _ReplyAddress;
        private string _FromName;
        private string _Placeholders;
        private string _Subject;
        private string _Body;
        private bool _Active;
        private int _UserID;
        private string _UserName;
        private string _TextBody;
        private string _UserXML;
        private string _MessageXML;
        private bool _OptionsExist;
        private string _DisplayOptions;
        private bool _Enabled;
        private bool _ExcludeInd;
        private bool _Recipients;
        private bool _published;
        private bool _account_enabled;
        private int _MessageContextID;
        private int _ContentID;
        private DateTime _SendDate;
        private string _MessageSP;
        private bool _BCCInd;
        private string _SchoolName;
        private string _MailboxName;
        private string _XMLField;
        private int _MessageQueueID;
        private string _RoleXML;
        private bool _isAppSchool;

        /// <summary>
        /// Carries two column names, message_id and list_id, so the same property is linked to
        /// whichever of the two a result set uses. FindBulkEmail reads it and treats -1 as the bulk
        /// marker, and SetUpdateMessageXML writes it as the id attribute.
        /// </summary>
        [DALColumn("message_id")]
        [DataMember]
        [DALColumn("list_id")]
        public int MessageID
        {
            get
            {
                return _MessageID;
            }
            set
            {
                _MessageID = value;
            }
        }

        /// <summary>
        /// Category key; NotificationCategoryGet and NotificationCategorySave work with the same
        /// kind of id.
        /// </summary>
        [DataMember]
        [DALColumn("notif_category_id")]
        public int CategoryID
        {
            get
            {
                return _CategoryID;
            }
            set
            {
                _CategoryID = value;
            }
        }

        /// <summary>
        /// Linked to both notif_type_id and type, so type ids from either column name land here.
        /// </summary>
        [DALColumn("notif_type_id")]
        [DataMember]
        [DALColumn("type")]
        public int TypeID
        {
            get
            {
                return _TypeID;
            }
            set
            {
                _TypeID = value;
            }
        }
        /// <summary>
        /// Display name of the category, distinct from CategoryID, which holds the key.
        /// </summary>
        [DALColumn("category_name")]
        [DataMember]
        public string Category
        {
            get
            {
                return _Category;
            }
            set
            {
                _Category = value;
            }
        }

        /// <summary>
        /// Action key; the message, recipient, option and subscriber queries in this file all take
        /// an action id as their filter.
        /// </summary>
        [DALColumn("action_id")]
        [DataMember]
        public int ActionID
        {
            get
            {
                return _ActionID;
            }
            set
            {
                _ActionID = value;
            }
        }

        [DALColumn("action_description")]
        [DataMember]
        public string Action
        {
            get
            {
                return _Action;
            }
            set
            {
                _Action = value;
            }
        }

        [DALColumn("notif_type")]
        [DataMember]
        public string Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
            }
        }

        /// <summary>
        /// Context label and context value are passed together as a pair to NotificationActionsGet,
        /// NotificationMessageGet and NotificationRecipientsGet.
        /// </summary>
        [DALColumn("context_label_id")]
        [DataMember]
        public int ContextLabelID
        {
            get
            {
                return _ContextLabelID;
            }
            set
            {
                _ContextLabelID = value;
            }
        }
        [DALColumn("message_enabled")]
        [DataMember]
        public bool MessageEnabled
        {
            get
            {
                return _MessageEnabled;
            }
            set
            {
                _MessageEnabled = value;
            }
        }

        [DALColumn("message_type_id")]
        [DataMember]
        public int MessageTypeID
        {
            get
            {
                return _MessageTypeID;
            }
            set
            {
                _MessageTypeID = value;
            }
        }
        [DALColumn("message_type")]
        [DataMember]
        public string MessageType
        {
            get
            {
                return _MessageType;
            }
            set
            {
                _MessageType = value;
            }
        }

        /// <summary>
        /// Recipient count as read from the num_recipients column; nothing in this class computes
        /// or updates it.
        /// </summary>
        [DataMember]
        [DALColumn("num_recipients")]
        public int NumberOfRecipients
        {
            get
            {
                return _NumberOfRecipients;
            }
            set
            {
                _NumberOfRecipients = value;
            }
        }

        [DataMember]
        [DALColumn("form_name")]
        public string FormName
        {
            get
            {
                return _FormName;
            }
            set
            {
                _FormName = value;
            }
        }

        /// <summary>
        /// Key of the school-level category row, passed to NotificationCategorySave alongside the
        /// shared category id.
        /// </summary>
        [DataMember]
        [DALColumn("notif_category_school_id")]
        public int CategorySchoolID
        {
            get
            {
                return _CategorySchoolID;
            }
            set
            {
                _CategorySchoolID = value;
            }
        }

        [DataMember]
        [DALColumn("context_value")]
        public int ContextValue
        {
            get
            {
                return _ContextValue;
            }
            set
            {
                _ContextValue = value;
            }
        }

        /// <summary>
        /// Linked to both reply_address and replyaddress; SetUpdateMessageXML writes it as the rply
        /// attribute and leaves that attribute out when it is null.
        /// </summary>
        [DataMember]
        [DALColumn("reply_address")]
        [DALColumn("replyaddress")]
        public string ReplyAddress
        {
            get
            {
                return _ReplyAddress;
            }
            set
            {
                _ReplyAddress = value;
            }
        }

        /// <summary>
        /// Linked to both from_name and fromname; SetUpdateMessageXML writes it as the frm
        /// attribute and leaves that attribute out when it is null.
        /// </summary>
        [DataMember]
        [DALColumn("from_name")]
        [DALColumn("fromname")]
        public string FromName
        {
            get
            {
                return _FromName;
            }
            set
            {
                _FromName = value;
            }
        }

        /// <summary>
        /// Linked to both placeholders and data_field, so either column fills the same string.
        /// </summary>
        [DataMember]
        [DALColumn("placeholders")]
        [DALColumn("data_field")]
        public string Placeholders
        {
            get
            {
                return _Placeholders;
            }
            set
            {
                _Placeholders = value;
            }
        }

        /// <summary>
        /// No column attribute is attached; SetUpdateMessageXML writes this as the sub attribute,
        /// so it needs to be set before that call.
        /// </summary>
        [DataMember]
        public string Subject
        {
            get
            {
                return _Subject;
            }
            set
            {
                _Subject = value;
            }
        }

        /// <summary>
        /// No column attribute is attached; SetUpdateMessageXML writes this as the body attribute,
        /// where XElement escapes any markup in it as attribute text.
        /// </summary>
        [DataMember]
        public string Body
        {
            get
            {
                return _Body;
            }
            set
            {
                _Body = value;
            }
        }
        [DataMember]
        public bool Active
        {
            get
            {
                return _Active;
            }
            set
            {
                _Active = value;
            }
        }

        /// <summary>
        /// Linked to the id column; SetUpdateUserXML reads this value from each recipient object to
        /// build its recipient elements.
        /// </summary>
        [DataMember]
        [DALColumn("id")]
        public int UserID
        {
            get
            {
                return _UserID;
            }
            set
            {
                _UserID = value;
            }
        }

        [DataMember]
        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                _UserName = value;
            }
        }

        [DataMember]
        public string TextBody
        {
            get
            {
                return _TextBody;
            }
            set
            {
                _TextBody = value;
            }
        }

        /// <summary>
        /// Holds the recipients XML built by SetUpdateUserXML, or null when that call received an
        /// empty or null list.
        /// </summary>
        [DataMember]
        public string UserXML
        {
            get
            {
                return _UserXML;
            }
            set
            {
                _UserXML = value;
            }
        }

        /// <summary>
        /// Holds the messages XML built by SetUpdateMessageXML; nothing else in this class assigns
        /// it.
        /// </summary>
        [DataMember]
        public string MessageXML
        {
            get
            {
                return _MessageXML;
            }
            set
            {
                _MessageXML = value;
            }
        }

        /// <summary>
        /// Whether the action has selectable options; the option rows themselves come from
        /// cNotificationOption.NotificationOptionsView.
        /// </summary>
        [DataMember]
        [DALColumn("options_exist")]
        public bool OptionsExist
        {
            get
            {
                return _OptionsExist;
            }
            set
            {
                _OptionsExist = value;
            }
        }

        [DataMember]
        [DALColumn("display_options")]
        public string DisplayOptions
        {
            get
            {
                return _DisplayOptions;
            }
            set
            {
                _DisplayOptions = value;
            }
        }

        /// <summary>
        /// Maps device_enabled rather than a column named enabled, so it describes the device
        /// setting and not MessageEnabled.
        /// </summary>
        [DataMember]
        [DALColumn("device_enabled")]
        public bool Enabled
        {
            get
            {
                return _Enabled;
            }
            set
            {
                _Enabled = value;
            }
        }

        [DataMember]
        [DALColumn("exclude_ind")]
        public bool ExcludeInd
        {
            get
            {
                return _ExcludeInd;
            }
            set
            {
                _ExcludeInd = value;
            }
        }

        /// <summary>
        /// A flag rather than a list; the recipient list itself travels as UserXML.
        /// </summary>
        [DataMember]
        public bool Recipients
        {
            get
            {
                return _Recipients;
            }
            set
            {
                _Recipients = value;
            }
        }

        [DataMember]
        public bool Published
        {
            get
            {
                return _published;
            }
            set
            {
                _published = value;
            }
        }

        [DataMember]
        [DALColumn("account_enabled")]
        public bool AccountEnabled
        {
            get
            {
                return _account_enabled;
            }
            set
            {
                _account_enabled = value;
            }
        }

        [DataMember]
        [DALColumn("message_context_id")]
        public int MessageContextID
        {
            get
            {
                return _MessageContextID;
            }
            set
            {
                _MessageContextID = value;
            }
        }

        [DataMember]
        [DALColumn("content_id")]
        public int ContentID
        {
            get
            {
                return _ContentID;
            }
            set
            {
                _ContentID = value;
            }
        }
        //for bulk edit-notification

        [DataMember]
        [DALColumn("send_date")]
        public DateTime SendDate
        {
            get
            {
                return _SendDate;
            }
            set
            {
                _SendDate = value;
            }
        }

        [DataMember]
        [DALColumn("message_sp")]
        public string MessageSP
        {
            get
            {
                return _MessageSP;
            }
            set
            {
                _MessageSP = value;
            }
        }

        #region Properties and Methods
        [DataMember]
        [DALColumn("bcc_ind")]
        public bool BCCInd
        {
            get
            {
                return _BCCInd;
            }
            set
            {
                _BCCInd = value;
            }
        }

        [DataMember]
        [DALColumn("school_name")]
        public string SchoolName
        {
            get
            {
                return _SchoolName;
            }
            set
            {
                _SchoolName = value;
            }
        }

        [DataMember]
        [DALColumn("mailbox_name")]
        public string MailboxName
        {
            get
            {
                return _MailboxName;
            }
            set
            {
                _MailboxName = value;
            }
        }

        [DataMember]
        [DALColumn("xml_field")]
        public string XMLField
        {
            get
            {
                return _XMLField;
            }
            set
            {
                _XMLField = value;
            }
        }

        /// <summary>
        /// Queue row key, read from message_queue_id; NotificationMessageQueueSave sends the whole
        /// object to the provider, this value included.
        /// </summary>
        [DataMember]
        [DALColumn("message_queue_id")]
        public int MessageQueueID
        {
            get
            {
                return _MessageQueueID;
            }
            set
            {
                _MessageQueueID = value;
            }
        }

        /// <summary>
        /// Linked to role_list and holds a string; nothing in this class builds or parses its
        /// content.
        /// </summary>
        [DALColumn("role_list")]
        [DataMember]
        public string RoleXML
        {
            get
            {
                return _RoleXML;
            }
            set
            {
                _RoleXML = value;
            }
        }
        /// <summary>
        /// Carries the WebApiNotExposed attribute alongside DataMember, so it remains part of the
        /// data contract.
        /// </summary>
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("icon")]
        public string Icon { get; set; }

        #endregion
        

        #region Data Methods

        /// <summary>
        /// Gets a listing of all the notification categories
        /// </summary>
        /// <param name="schoolID">User's school ID, otherwise -1</param>
        /// <returns>collection of notification category cNotificationMessage objects</returns>
        public static List<cNotificationMessage> NotificationCategoriesGet(int schoolID, int appCategoryID, bool appOnly)
        {
            // Every static reader follows this pattern: choose the provider for the school, cast
            // it to the notification interface, and let cCBO build the list. The cast throws
            // InvalidCastException if that provider does not implement
            // IDbDataProviderForNotification.
            return cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationCategoriesGet(appCategoryID, appOnly));
          
            
        }


        /// <summary>
        /// Gets a listing of all notification types
        /// </summary>
        /// <param name="schoolID">User's school ID, otherwise -1</param>
        /// <returns>collection of notification type cNotificationMessage objects</returns>
        public static List<cNotificationMessage> NotificationTypesGet(int schoolID)
        {
            // No filter is passed besides the school, which only decides which provider is used.
            return cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationTypesGet());
        }


        /// <summary>
        /// Gets a listing of notification actions
        /// </summary>
        /// <param name="schoolID">User's school ID, otherwise -1</param>
        /// <returns>collection of notification action cNotificationMessage objects</returns>
        public static List<cNotificationMessage> NotificationActionsGet(int schoolID, int categoryID, int typeID, int status, int contextLabelID, int contextValue)
        {
            // All five filters go to the provider unchanged; this method does no checking of their
            // values.
            return cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationActionsGet(categoryID, typeID, status, contextLabelID, contextValue));
        }

        /// <summary>
        /// Gets a specific notification category
        /// </summary>
        /// <param name="schoolID">User's school ID, otherwise -1</param>
        /// <param name="categoryID">Category ID</param>
        /// <returns>notification category cNotificationMessage object</returns>
        public static cNotificationMessage NotificationCategoryGet(int schoolID, int categoryID)
        {
            // FillType builds one object instead of a list, for reads expected to return a single
            // category.
            return cCBO.FillType<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationCategoryGet(categoryID));
        }

        /// <summary>
        /// Saves a school-based notification category
        /// </summary>
        /// <param name="schoolID">User's school ID, otherwise -1</param>
        /// <param name="categoryID">Category ID</param>
        /// <param name="categorySchoolID">Current status</param>
        /// <param name="name">Name of new category</param>
        /// <param name="lastModifyID">ID of user performing save</param>
        public static void NotificationCategorySave(int schoolID, int categoryID, int categorySchoolID, string name, int lastModifyID)
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationCategorySave(categoryID, categorySchoolID, name, lastModifyID);
        }

        /// <summary>
        /// Gets a specific notification message
        /// </summary>
        /// <param name="schoolID">User's school ID, otherwise -1</param>
        /// <param name="messageID">Message ID</param>
        /// <returns>notification message cNotificationMessage object with subject and body</returns>
        public static cNotificationMessage NotificationMessageDefaultGet(int schoolID, int messageID)
        {
            // Single-row read through FillType; the summary promises subject and body, which
            // depend on what the provider returns.
            return cCBO.FillType<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationMessageDefaultGet(messageID));
        }

        /// <summary>
        /// Gets a listing of all notification messages
        /// </summary>
        /// <param name="schoolID">User's school ID, otherwise -1</param>
        /// <param name="actionID">Action ID (can be null)</param>
        /// <param name="typeID">Type ID (can be null)</param>
        /// <param name="contextLabelID">Context Label ID (can be null)</param>
        /// <param name="contextValue">Context Value (can be null)</param>
        /// <returns>collection of notification message cNotificationMessage typed-objects</returns>
        public static List<cNotificationMessage> NotificationMessageGet(int schoolID, int actionID, int typeID, int contextLabelID, int contextValue)
        {
            // Filters go to the provider as plain ints, so any "no filter" value must be one the
            // provider recognises.
            return cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationMessageGet(actionID, typeID, contextLabelID, contextValue));
        }

        /// <summary>
        /// Get a list of recipients to receive a notification
        /// </summary>
        /// <param name="schoolID">User's school ID, otherwise -1</param>
        /// <param name="actionID">Action ID</param>
        /// <param name="typeID">Type ID</param>
        /// <param name="contextLabelID">Context Label ID</param>
        /// <param name="contextValue">Context Value</param>
        /// <returns>collection of notification category cNotificationMessage typed-objects</returns>
        public static List<cNotificationMessage> NotificationRecipientsGet(int schoolID, int actionID, int typeID, int contextLabelID, int contextValue)
        {
            // Returns rows as cNotificationMessage objects; the recipient's id lands in UserID
            // through its id column mapping.
            return cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationRecipientsGet(actionID, typeID, contextLabelID, contextValue));
        }
        /// <summary>
        /// Sends the whole object to NotificationMessageSave on the provider of this object's own
        /// school, so school_id must be set before the call.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationMessageSave(this);

            // Always returns 0, whatever the provider did.
            return 0;
        }
        
        /// <summary>
        /// Public entry point to the protected UpdateObject override, so outside callers can save a
        /// message template.
        /// </summary>
        public void NotificationMessageSave(int loggedInUserId)
        {
            UpdateObject(loggedInUserId);
                        
        }

        /// <summary>
        /// Get a list of user-subscribed notifications
        /// </summary>
        /// <param name="schoolID">User's school ID, otherwise -1</param>
        /// <param name="userID">User ID</param>
        /// <returns>collection of user-subscribed notification cNotificationMessage typed-objects</returns>
        public static List<cNotificationMessage> NotificationMessageUserGet(int schoolID, int userID, bool? appOnly)
        {
            // appOnly is nullable and passed through as it stands; the shorter overload below
            // passes null.
            return cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationMessageUserGet(userID, appOnly));
        }

        /// <summary>
        /// Get a list of user-subscribed notifications
        /// </summary>
        /// <param name="schoolID">User's school ID, otherwise -1</param>
        /// <param name="userID">User ID</param>
        /// <returns>collection of user-subscribed notification cNotificationMessage typed-objects</returns>
        public static List<cNotificationMessage> NotificationMessageUserGet(int schoolID, int userID)
        {
            // Same query as the overload above with appOnly fixed at null.
            return cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationMessageUserGet(userID, null));
        }

        /// <summary>
        /// Saves a user-subscribed notification
        /// </summary>
        public void NotificationMessageUserSave()
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationMessageUserSave(this);
        }
        #region NTFY-164
        /// <summary>
        /// Gets a list of all notifications that a user can subscribe to that are either public or only for the logged-in user
        /// </summary>
        /// <param name="SchoolID">User's school ID, otherwise -1</param>
        /// <param name="UserID">User's ID ontained from a logged in user, or CommonFunc.LoggedInUser</param>
        /// <param name="ShowPrivate">Determines whether the data is of the 'public' or 'private' type, then load accordingly</param>
        /// <returns></returns>
        public static List<cNotificationMessage> NotificationMessageSubscribeGet(int SchoolID, int UserID, bool ShowPrivate)
        {
            // ShowPrivate goes straight to the provider, which chooses between public rows and the
            // user's own private rows.
            return cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID)).NotificationMessageSubscribeGet(UserID, ShowPrivate));
        }

        /// <summary>
        /// Sends this object to the subscription save for its own school; school_id must hold a
        /// value.
        /// </summary>
        public void NotificationMessageSubscribeSave()
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationMessageSubscribeSave(this);
        }
        #endregion
        /// <summary>
        /// Get a list of bulk-emails
        /// </summary>
        /// <param name="schoolID">User's school ID, otherwise -1</param>
        /// <param name="UserID">User ID</param>
        /// <returns>collection of bulk-emails cNotificationMessage typed-objects</returns>
        public static List<cNotificationMessage> NotificationMessageBulkGet(int schoolID, int UserID)
        {
            // Same fill pattern as the other readers, filtered by the user id.
            return cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationMessageBulkGet(UserID));
        }
        /// <summary>
        /// Get a list of bulk-emails
        /// </summary>
        /// <param name="SchoolID">User's school ID, otherwise -1</param>
        /// <param name="ActionID">Action ID</param>
        /// <param name="PK">PK</param>
        /// <returns>collection of cNotificationMessage objects</returns>
        public static List<cNotificationMessage> NotificationActiveView(int SchoolID, int ActionID, int PK)
        {
            // Despite its summary, this returns whatever rows the provider's
            // NotificationActiveView yields for the action and key.
            return cCBO.FillList<cNotificationMessage>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID)).NotificationActiveView(ActionID, PK));
        }

        /// <summary>
        /// Finds out if a notification message is active or not.
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="messageId">Message Id</param>
        /// <returns></returns>
        public static bool NotificationMessageActiveInd(int schoolId, int messageId)
        {
            // Returns the provider's bool directly with no cCBO mapping, so no object is built.
            return ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolId)).NotificationMessageActiveInd(messageId);
        }
        /// <summary>
        /// Saves a bulk-email
        /// </summary>
        public void NotificationMessageBulkSave()
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationMessageBulkSave(this);
        }

        /// <summary>
        /// Finds the Bulk Notifications
        /// </summary>
        /// <param name="m">cNotificationMessage object</param>
        /// <returns>True for Bulk Notfications</returns>
        public static bool FindBulkEmail(cNotificationMessage m)
        {
            // Predicate form, usable with List methods such as FindAll; a MessageID of -1 marks an
            // entry as a bulk e-mail, and any other id returns false.
            return (m.MessageID == -1);
        }

        /// <summary>
        /// Queue a notification message
        /// </summary>
        public void NotificationMessageQueueSave()
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationMessageQueueSave(this);
        }

        /// <summary>
        /// Log a notification message
        /// </summary>
        /// <param name="userXML">Recipients xml</param>
        public void NotificationSendLog(string userXML)
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationSendLog(this, userXML);
        }
        #endregion
        #region XML Methods
        /// <summary>
        /// Function to create notification xml
        /// Notification xml shares the same ids as the pk for authorization detail xml
        /// 
        /// Usage: to keep track of recipients while saving changes
        /// </summary>
        /// <param name="actionID">action id which differentiates wht type of PK data was provided</param>
        /// <param name="items">items to be written; only checked items are included</param>
        public static string SaveNotificationXML(int actionID, List<sendItem> items)
        {
            // The writer appends into this builder, and the finished XML is read from it only
            // after the writer is closed.
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.CheckCharacters = true;
            xws.CloseOutput = true;
            // OmitXmlDeclaration makes the WriteStartDocument call below write no declaration, so
            // the string starts directly at notif_details.
            xws.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, xws))
            {
                writer.WriteStartDocument();

                // Root element; with no checked items the result is just an empty notif_details
                // element. A null items list throws NullReferenceException in the loop.
                writer.WriteStartElement("notif_details");
                // loop through  elements
                foreach (sendItem i in items)
                {
                    // Unchecked items are skipped entirely. Example with actionID 3 and items PK
                    // 12 (checked, rmv false) and PK 15 (unchecked): only one notif_detail is
                    // written, with pk 12, type 3, rmv 0 and the 1900-01-01 default date.
                    if (i.Checked)
                    {
                        cNotificationMessage.CreateNotificationNode(writer, i.PK, actionID, i.rmv);
                    }
                }
                writer.WriteEndElement();

                writer.WriteEndDocument();

                // Closing the writer flushes everything it has buffered into sb; reading sb before
                // this point could return an incomplete string.
                writer.Close();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Create node and put attributes
        /// </summary>
        /// <param name="writer">xml file to be written</param>
        /// <param name="pk">primary key (ex. user id)</param>
        /// <param name="actionId">action id which declares what type of pk was used</param>
        /// <param name="remove">indicates whether or not this is a removal detail (false = is being added)</param>
        public static void CreateNotificationNode(XmlWriter writer, int pk, int actionId, bool remove)
        {
            // Uses 1 January 1900 as the date when the caller supplies none, so every node written
            // through this overload carries that date.
            CreateNotificationNode(writer, pk, actionId, remove, new DateTime(1900,1,1));
         
        }
        /// <summary>
        /// Create node puts attributes. This is an overload to date 
        /// </summary>
        /// <param name="writer">xml file to be written</param>
        /// <param name="pk">primary key (ex. user id)</param>
        /// <param name="actionId">action id which declares what type of pk was used</param>
        /// <param name="remove">indicates whether or not this is a removal detail (false = is being added)</param>
        public static void CreateNotificationNode(XmlWriter writer, int pk, int actionId, bool remove, DateTime datevalue)
        {
            // Writes one notif_detail child element, so the writer must already be inside an open
            // parent element such as notif_details.
            writer.WriteStartElement("notif_detail");
            writer.WriteAttributeString("pk", pk.ToString());
            writer.WriteAttributeString("type", actionId.ToString());
            // The removal flag becomes "1" or "0" instead of the writer's own true or false text.
            if (remove)
                writer.WriteAttributeString("rmv", "1");
            else
                writer.WriteAttributeString("rmv", "0"); 
            // Format "d" is the current culture's short date pattern, so the same DateTime can
            // produce different text on servers with different culture settings.
            writer.WriteAttributeString("date", datevalue.ToString("d"));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Create properly formated messages xml
        /// </summary>
        public void SetUpdateMessageXML()
        {
            // Builds a messages root holding a single message element from this object's fields.
            XElement list = new XElement("messages");
            XElement message = new XElement("message");
            message.SetAttributeValue("id", MessageID);
            // SetAttributeValue with a null value adds no attribute, so a null ReplyAddress,
            // FromName, Subject or Body simply leaves that attribute out.
            message.SetAttributeValue("rply", ReplyAddress);
            message.SetAttributeValue("frm", FromName);
            message.SetAttributeValue("sub", Subject);
            message.SetAttributeValue("body", Body);
            // ReminderOption is int?, so when it has no value the reminder_option attribute is
            // omitted. Example: MessageID 7, Subject "Hi" and all else null gives a message
            // element with only id="7" and sub="Hi".
            message.SetAttributeValue("reminder_option", ReminderOption);
            list.Add(message);

            // XElement.ToString writes indented text with no XML declaration, and that string
            // becomes MessageXML.
            MessageXML = list.ToString();
        }

        /// <summary>
        /// Fills UserXML with a recipients element holding one recipient per entry, each carrying
        /// that entry's UserID as its id.
        /// </summary>
        public void SetUpdateUserXML(List<cNotificationMessage> recipients)
        {
            // An empty or null list sets UserXML to null instead of leaving an empty recipients
            // element, so callers can check for null to see that there are no recipients.
            if (recipients != null && recipients.Count > 0)
            {
                XElement list = new XElement("recipients");
                // No duplicates are removed: recipients with UserIDs 4, 9 and 4 produce three
                // recipient elements, in list order.
                foreach (cNotificationMessage r in recipients)
                {
                    XElement recipient = new XElement("recipient");
                    recipient.SetAttributeValue("id", r.UserID);
                    list.Add(recipient);
                }
                UserXML = list.ToString();
            }
            else
                UserXML = null;
        }
        #endregion 
            
            /// <summary>
            /// For Bulk emails
            /// </summary>
        public class sendItem
        {
            /// <summary>
            /// Plain holder read by SaveNotificationXML: PK becomes the pk attribute, rmv the
            /// removal flag, and Checked decides whether the item is written at all.
            /// </summary>
            public sendItem()
            { }
            public int PK;
            public bool rmv;
            public bool Checked;
        }

        /// <summary>
        /// Linked to app_ind; a separate flag from the appOnly filter that the category and user
        /// queries take.
        /// </summary>
        [DataMember]
        [DALColumn("app_ind")]
        public bool IsAppSchool
        {
            get
            {
                return _isAppSchool;
            }
            set
            {
                _isAppSchool = value;
            }
        }
        /// <summary>
        /// Nullable so that "no reminder chosen" differs from 0; SetUpdateMessageXML omits the
        /// attribute when this has no value.
        /// </summary>
        [DataMember]
        [DALColumn("reminder_option")]
        public int? ReminderOption { get; set; }
    }
    /// <summary>
    /// Option row for an action, read and saved through the same provider pattern as
    /// cNotificationMessage; its properties carry no column attributes.
    /// </summary>
    [Serializable]
    [DataContract]
    public class cNotificationOption : BaseObj, iNotificationOption
    {
        /// <summary>
        /// Key that FindSelectedOption compares in both of its predicates.
        /// </summary>
        [DataMember]
        public int action_option_id { get; set; }
        [DataMember]
        public int option_type_id { get; set; }
        [DataMember]
        public string option_type { get; set; }
        [DataMember]
        public string reminder_time { get; set; }
        [DataMember]
        public int reminder_value { get; set; }
        [DataMember]
        public string options { get; set; }
        [DataMember]
        public int user_id { get; set; }
        /// <summary>
        /// Compared by FindSelectedOption.MatchOne together with action_option_id.
        /// </summary>
        [DataMember]
        public int option_value { get; set; }
        [DataMember]
        public string option_description { get; set; }

        /// <summary>
        /// Get a list of options
        /// </summary>
        /// <param name="SchoolID">User's school ID, otherwise -1</param>
        /// <param name="ActionID">Action ID</param>
        /// <returns>collection of notification action option cNotificationOption typed-objects</returns>
        public static List<cNotificationOption> NotificationOptionsView(int SchoolID, int ActionID)
        {
            // Passes the action id to the provider's NotificationOptionView; note the singular
            // name on the provider side.
            return cCBO.FillList<cNotificationOption>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID)).NotificationOptionView(ActionID));
        }

        public static List<cNotificationOption> NotificationOptionsReminder(int schoolID)
        {
            // Takes no filter beyond the school that chooses the provider.
            return cCBO.FillList<cNotificationOption>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationOptionsReminder());
        }

        /// <summary>
        /// Sends this option to the save for its own school_id, which must hold a value.
        /// </summary>
        public void NotificationOptionsSave()
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationOptionsSave(this);
        }

        /// <summary>
        /// Gets a listing of user-selected notification options
        /// </summary>
        /// <param name="SchoolID">User's school ID, otherwise -1</param>
        /// <param name="ActionID">Action ID</param>
        /// <param name="UserID">Logged-in user ID</param>
        /// <returns>collection of notification option cNotificationOption typed-objects</returns>
        public static List<cNotificationOption> NotificationOptionsUserView(int SchoolID, int ActionID, int UserID)
        {
            // Returns the options the given user has selected for the action, as rows read by the
            // provider.
            return cCBO.FillList<cNotificationOption>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID)).NotificationOptionUserView(ActionID, UserID));
        }

        public static List<cNotificationOption> NotificationOptionsCategory(int SchoolID, int UserID, cEnum.ContentEnum ContentID)
        {
            // The ContentEnum value is handed to the provider as an enum, with no conversion here.
            return cCBO.FillList<cNotificationOption>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID)).NotificationOptionsCategory(UserID, ContentID));
        }


        /// <summary>
        /// Wraps one option so it can be matched inside List methods such as Find or Exists through
        /// Predicate delegates.
        /// </summary>
        public class FindSelectedOption
        {
            private cNotificationOption value;

            /// <summary>
            /// Wires the predicates but leaves value null, and both predicates read value's fields,
            /// so this instance cannot match until it holds an option.
            /// </summary>
            public FindSelectedOption(){
                this.MatchOne  = _MatchOne;
                this.MatchTwo  = _MatchTwo;
            }
            
            /// <summary>
            /// Stores the option to compare against, then binds the predicate fields to this
            /// instance's private methods.
            /// </summary>
            public FindSelectedOption(cNotificationOption o)
            {
                value = o;
                this.MatchOne = _MatchOne;
                this.MatchTwo = _MatchTwo;
            }

            /// <summary>
            /// Public delegate field bound to _MatchOne by each constructor, so callers can pass it
            /// straight to a List search.
            /// </summary>
            public Predicate<cNotificationOption> MatchOne;

            /// <summary>
            /// Exact match: the option key and the chosen value must both be equal, so a different
            /// value under the same key does not match.
            /// </summary>
            bool _MatchOne(cNotificationOption o)
            {
              return ((this.value.action_option_id == o.action_option_id) &&
                    (this.value.option_value == o.option_value));
            }

            /// <summary>
            /// Public delegate field bound to _MatchTwo by each constructor.
            /// </summary>
            public Predicate<cNotificationOption> MatchTwo;

            /// <summary>
            /// Looser match that compares only the option key, finding any selection for that
            /// option whatever its value.
            /// </summary>
            bool _MatchTwo(cNotificationOption o)
            {
                return (this.value.action_option_id == o.action_option_id);
            }

        }

    }

    /// <summary>
    /// Subscriber row; user_id, option_type and my_category are mapped by column attribute, and the
    /// other properties carry none.
    /// </summary>
    [DataContract]
    public class cNotificationSubscriber : BaseObj
    {
        [DataMember]
        [DALColumn("user_id")]
        public int UserID { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string Number { get; set; }
        [DataMember]
        [DALColumn("option_type")]
        public string OptionType { get; set; }
        [DataMember]
        [DALColumn("my_category")]
        public string Category { get; set; }

        /// <summary>
        /// viewer goes to the provider together with the action id and is not used otherwise here.
        /// </summary>
        public static List<cNotificationSubscriber> NotificationSubscribersGet(int SchoolID, int ActionID, int viewer)
        {
            // Same pattern as the other readers: choose the school's provider, cast it, and let
            // cCBO build the typed list.
            List<cNotificationSubscriber> subscribers = cCBO.FillList<cNotificationSubscriber>(
                ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID)).NotificationSubscribersGet(ActionID, viewer));

            return subscribers;
        }

    }
}
