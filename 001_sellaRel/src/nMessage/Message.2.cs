/*
 * Represents one message in a conversation, with its sender, send date and read flag. Creating a
 * message saves it through the school's provider, stores the returned id and queues an inbox
 * notification for it. UpdateObject writes nothing and returns the current id.
 * SendMsgInBoxNotification builds a small notification XML and queues it through
 * cNotificationMessage. Conversation.CreateObject also calls it, passing a conversation id.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using sellaRel.nUserManagement;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex;
using System.Globalization;
using sellaRel.nNotification;

namespace sellaRel.nMessage
{
    [DataContract]
    [KnownType(typeof(User))]
    [KnownType(typeof(MessageLog))]
    public class Message : BaseObj , IMessage
    {
        /// <summary>
        /// Backed by the inherited _internal_id; setting it marks the object dirty.
        /// </summary>
        [DALColumn("message_id")]
        [DataMember]
        public int? MessageId
        {
            get { return this._internal_id; }
            set { this.MakeDirty(); this._internal_id = value; }
        }

        /// <summary>
        /// Changing the conversation does not mark the object dirty, unlike Body and FromUser.
        /// </summary>
        protected int _conversationId;
        [DALColumn("conversation_id")]
        [DataMember]
        public int ConversationId
        {
            get { return _conversationId; }
            set { _conversationId = value; }
        }

        protected string _body;
        [DataMember]
        public string Body
        {
            get { return _body; }
            set { this.MakeDirty(); this._body = value; }
        }

        /// <summary>
        /// Typed as the interface. DALSubInfo names User as the concrete type, and the KnownType
        /// attribute on the class lets User be serialized through it.
        /// </summary>
        protected IUser _fromuser;
        [DALSubInfo(typeof(User))]
        [DataMember]
        public IUser FromUser
        {
            get { return _fromuser; }
            set { this.MakeDirty(); this._fromuser = value; }
        }

        private DateTime _senddate;
        [DALColumn("send_date")]
        [DataMember]
        public DateTime SendDate
        {

            get { return _senddate; }
            set { _senddate = value; }
        }

        protected long _senddateticks;
        [DataMember]
        public long SendDateTicks
        {
            // The getter always recomputes the value from SendDate, so a value set here is stored
            // in _senddateticks but never read back.
            get { return SendDate.Ticks; }
            set { _senddateticks = value; }
        }

        private bool _readind;
        [DataMember]
        [DALColumn("read_ind")]
        public bool ReadInd
        {
            get { return _readind; }
            set { _readind = value; }
        }

        [IgnoreDataMember]
        public override DateTime? insert_date
        {
            get { return base.insert_date; }
            set { base.insert_date = value; }
        }

        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "Message.CreateObject", clEnum.cEnum.ActionType.Insert);

            // school_id must be set. The new id from MessageSave is stored before the notification
            // so that the notification can use it.
            MessageId = DbProviderFactory.GetDbProvider(this.school_id.Value).MessageSave(loggedInUserId, this);

            SendMsgInBoxNotification((int)MessageId, (int)school_id, loggedInUserId);

            return MessageId.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // No provider call is made, so updates are not persisted. MessageId must be non-null.
            return MessageId.Value;
        }

        private void CommonValidation()
        {
            // Only a null Body is rejected, so an empty string passes; a ConversationId of 0
            // counts as missing.
            if (Body == null || ConversationId == 0) { throw new cBLException("Cannot save a message without a message txt or conversation.", ExceptionCode.ValidationFailure); }
        }

        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            CommonValidation();
        }

        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            // A null MessageId makes the lifted comparison false, so it passes this check.
            if (MessageId < 1)
            {
                throw new cBLException("Message ID must be greater than zero.", ExceptionCode.InvalidId);
            }
            CommonValidation();
        }

        		internal void SendMsgInBoxNotification(int messageId, int schoolId, int loggedInUserId)
		{
            // The same value is used both as the type attribute in the XML and as ActionID.
            int actionId = 56;
			// The XML is built by plain string concatenation. Only numbers and a formatted date go
			// into attribute values, so nothing there needs escaping.
			System.Text.StringBuilder msbuilder = new System.Text.StringBuilder("<notif_details><notif_detail pk=\"");
            msbuilder.Append(messageId.ToString()).Append("\" type=\"").Append(actionId.ToString()).Append("\" rmv=\"0\" date=\"");
			// DateTime.Now.Date gives today's local date at midnight, and the invariant culture
			// fixes the text format, which always ends in a 00:00:00 time.
			msbuilder.Append(DateTime.Now.Date.ToString(CultureInfo.InvariantCulture));
			msbuilder.Append("\"></notif_detail></notif_details>");
			cNotificationMessage objNotificationMessage = new cNotificationMessage();
			objNotificationMessage.school_id = schoolId;
			objNotificationMessage.ActionID = actionId;
			objNotificationMessage.MessageXML = msbuilder.ToString();
			// The context label and value are both set to 0. The caller's user id is recorded as
			// the last modifier before the message is queued.
			objNotificationMessage.ContextLabelID = 0;
			objNotificationMessage.ContextValue = 0;
			objNotificationMessage.last_modify_user_id = loggedInUserId;
			objNotificationMessage.NotificationMessageQueueSave();

		}
    }
}
