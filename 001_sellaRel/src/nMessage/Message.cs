/*
 * Represents one inbox message, saves it through the message provider, and then queues an inbox
 * notification for it. CreateObject stores the id returned by MessageSave and passes it to
 * SendMsgInBoxNotification, which Conversation also calls after saving a new conversation.
 * Messages read through Conversation get their sender and read flag filled there.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using sellaRel.nBlExceptions;
using sellaRel.nUserManagement;
using quateBex;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using clEnum.cEnum;
using sellaRel.nNotification;

namespace sellaRel.nMessage
{
    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType(typeof(sellaRel.nUserManagement.User))]
    public class Message : BaseObj, IMessage
    {
        protected Int32 _conversationId;
        protected String _body;
        protected IUser _fromuser;
        protected Int64 _senddateticks;

        /// <summary>
        /// if this is null then the obj is considered new...
        /// </summary>
        [DataMember()]
        [DALColumn("message_id")]
        public int? MessageId
        {
            get { return _internal_id; }
            set { MakeDirty(); _internal_id = value; }
        }

        [DataMember()]
        [DALColumn("conversation_id")]
        public int ConversationId
        {
            // Unlike the other setters, this one does not call MakeDirty, so changing only the
            // conversation does not mark the message as changed.
            get { return _conversationId; }
            set { _conversationId = value; }
        }

        [DataMember()]
        public String Body
        {
            get { return _body; }
            set { MakeDirty(); _body = value; }
        }

        [DALSubInfo(typeof(User))]
        [DataMember()]
        public IUser FromUser
        {
            get { return _fromuser; }
            set { MakeDirty(); _fromuser = value; }
        }

        [DataMember()]
        [DALColumn("send_date")]
        public DateTime SendDate { get; set; }

        /// <summary>
        /// The getter always derives the ticks from SendDate, so the serialized value matches
        /// SendDate.
        /// </summary>
        [DataMember()]
        public long SendDateTicks
        {
            get { return this.SendDate.Ticks; }
            set { _senddateticks = value; }
        }
        [DALColumn("read_ind")]
        [DataMember()]
        public Boolean ReadInd { get; set; }

        /// <summary>
        /// The override only delegates to the base and adds IgnoreDataMember, which leaves
        /// insert_date out of serialization.
        /// </summary>
        [IgnoreDataMember()]
        public override DateTime? insert_date
        {
            get
            {
                return base.insert_date;
            }

            set
            {
                base.insert_date = value;
            }
        }

        /// <summary>
        /// The returned id is stored first because SendMsgInBoxNotification uses it as the
        /// notification's pk. school_id must be set.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.MessageId = ((IDbDataProviderForMessage)DbProviderFactory.GetDbProvider(school_id.Value)).MessageSave(loggedInUserId, this);

            // 56 - New Message in Inbox (Parent/Student).
            this.SendMsgInBoxNotification(MessageId.Value, school_id.Value, loggedInUserId);

            return MessageId.Value; //same result for update..
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            //not used so this should not be called...
            return MessageId.Value; //same result for update..
        }

        /// <summary>
        /// Validation for everyone...
        /// </summary>
        private void CommonValidation()
        {
            //validate
            if (this.Body == null || this.ConversationId == 0) throw new cBLException("Cannot save a message without a message txt or conversation.", ExceptionCode.ValidationFailed);
        }


        /// <summary>
        /// Body may be empty but not null, and ConversationId must be non-zero. Updates
        /// additionally need a MessageId of at least 1.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            CommonValidation();
        }

        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            //validate...
            if (this.MessageId < 1) throw new cBLException("Message ID must be greater than zero.", ExceptionCode.NotFound);
            CommonValidation();
        }

        /// <summary>
        /// Builds the notification XML by string concatenation and queues it. For message 42 it
        /// produces &lt;notif_details&gt;&lt;notif_detail pk="42" type="56" rmv="0"
        /// date="..."&gt;&lt;/notif_detail&gt;&lt;/notif_details&gt;. The date is today's local
        /// date at midnight, in the invariant MM/dd/yyyy HH:mm:ss form.
        /// </summary>
        internal void SendMsgInBoxNotification(int messageId, int schoolId, int loggedInUserId)
        {
            // 56 - New Message in Inbox (Parent/Student).
            Int32 lvActionID = 56;

            // build notification data xml string for msg
            StringBuilder ldNotifMsg = new StringBuilder("<notif_details>" +
                "<notif_detail " +
                    "pk=\"");
            ldNotifMsg.Append(messageId.ToString());
            ldNotifMsg.Append("\" " +
                    "type=\"").Append(lvActionID.ToString()).Append("\" " +
                    "rmv=\"0\" " +
                    "date=\"");
            ldNotifMsg.Append(DateTime.Now.Date.ToString(CultureInfo.InvariantCulture)); // date item added
            ldNotifMsg.Append("\">"
                + "</notif_detail>"
                + "</notif_details>");

            cNotificationMessage lvNewNotificationMessage = new cNotificationMessage()
            {
                school_id = schoolId,
                ActionID = lvActionID,
                MessageXML = ldNotifMsg.ToString(),
                // context variables set to 0 b/c no context...
                ContextLabelID = 0,
                ContextValue = 0,
                last_modify_user_id = loggedInUserId
            };
            // NotificationMessageQueueSave persists the message with the logged-in user recorded
            // as last_modify_user_id.
            lvNewNotificationMessage.NotificationMessageQueueSave(); // Save notification message
        }


    }
}
