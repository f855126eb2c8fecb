/*
 * Reads and saves message conversations, each with its participants and messages, for one school.
 * MessageInboxGet and MessageConversationGet open a reader from the school's provider and pass it
 * to ConversationListBuilder. The builder walks four result sets in a fixed order: conversation
 * rows with participants, then messages, then each message's sender, then read flags. Saving goes
 * through the BaseObj overrides. Validation requires a participant list. CreateObject and
 * UpdateObject rebuild ParticipantXml from Participants before handing this object to
 * ConversationSave. Creating a conversation then queues an inbox notification through its first
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex;
using System.Data;
using sellaRel.nUserManagement;
using System.Globalization;
using sellaRel.nMedia;

namespace sellaRel.nMessage
{

    [DataContract]
    [KnownType(typeof(User))]
    [KnownType(typeof(MessageLog))]
    public class Conversation : BaseObj, IConversation
    {
        /// <summary>
        /// The id lives in the inherited _internal_id; assigning it marks the object dirty,
        /// including the assignment from the save result in CreateObject.
        /// </summary>
        [DALColumn("conversation_id")]
        [DataMember]
        public int? ConversationId
        {
            get { return this._internal_id; }
            set { this.MakeDirty(); this._internal_id = value; }
        }

        protected List<MessageParticipant> _participants;
        [DataMember]
        [DALSubInfo(typeof(List<MessageParticipant>))]
        public List<MessageParticipant> Participants
        {
            get { return _participants; }
            set { MakeDirty(); this._participants = value; }
        }

        protected List<Message> _messages;
        [DALSubInfo(typeof(List<Message>))]
        [DataMember]
        public List<Message> Messages
        {
            get { return _messages; }
            set { MakeDirty(); this._messages = value; }
        }

        /// <summary>
        /// Filled by GenerateParticipantXML just before each save; unlike the other setters this
        /// one does not mark the object dirty.
        /// </summary>
        private string _participantxml;
        public string ParticipantXml
        {
            get { return _participantxml; }
            set { _participantxml = value; }
        }

        /// <summary>
        /// Overridden only so IgnoreDataMember can keep insert_date out of this type's data
        /// contract; the value still comes from the base.
        /// </summary>
        [IgnoreDataMember]
        public override DateTime? insert_date
        {
            get { return base.insert_date; }
            set { base.insert_date = value; }
        }

        /// <summary>
        /// archiveStatus, pageNumber, the date range and searchTerm go to the provider unchanged.
        /// The using block disposes the reader once the builder has consumed all four result sets.
        /// </summary>
        public static List<Conversation> MessageInboxGet(int schoolId, int loggedInUserId, int archiveStatus, int? pageNumber, DateTime? fromDate, DateTime? toDate, string searchTerm)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Conversation.MessageInboxGet", clEnum.cEnum.ActionType.Select);

            List<Conversation> objList = new List<Conversation>();

            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).MessageInboxGet(loggedInUserId, archiveStatus, pageNumber, fromDate, toDate, searchTerm))
            {
                objList = ConversationListBuilder(dr, schoolId);
            }
            return objList;
        }

        /// <summary>
        /// If the reader yields no conversation, this returns a fresh Conversation with a null
        /// ConversationId and no participants or messages rather than null. When rows do come back,
        /// only the first built conversation is returned.
        /// </summary>
        public static Conversation MessageConversationGet(int schoolId, int conversationId, int loggedInUserId, bool markAsRead,
            DateTime startDate, int archiveStatus)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Message.MessageConversationGet", clEnum.cEnum.ActionType.Select);

            Conversation c = new Conversation();

            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).MessageConversationGet(conversationId, loggedInUserId, markAsRead,
                startDate, archiveStatus))
            {
                List<Conversation> cs = ConversationListBuilder(dr, schoolId);
                if (cs != null && cs.Count > 0)
                {
                    c = cs[0];
                }
            }

            return c;
        }

        /// <summary>
        /// Conversations are split only when conversation_id changes between consecutive rows of
        /// the first set, so that set must arrive grouped by id. For example, ids 5,5,7 give two
        /// conversations (5 with two participants), but 5,7,5 would give three. Later sets attach
        /// rows by id lookup and do not depend on order.
        /// </summary>
        private static List<Conversation> ConversationListBuilder(IDataReader reader, int schoolId)
        {
            // note: this makes a number of assumptions about the 4 result sets returned by the reader;
            // it is a private method in this class because of this assumption.

            List<Conversation> result = new List<Conversation>();
            // -1 acts as "no conversation yet", so the first row always starts a new conversation
            // as long as no real id is -1.
            int lastConversationId = -1;
            Conversation lastConversation = null;

            // the first set holds the conversations together with their recipients.
            // join them manually.
            while (reader.Read())
            {
                int thisId = (int)reader["conversation_id"];
                if (thisId != lastConversationId)
                {
                    if (result == null)
                        result = new List<Conversation>();

                    lastConversation = new Conversation()
                    {
                        ConversationId = thisId,
                        school_id = schoolId,
                    };
                    result.Add(lastConversation);
                    lastConversationId = thisId;
                }

                // fill in recipients
                if (lastConversation.Participants == null)
                    lastConversation.Participants = new List<MessageParticipant>();

                    // Every row of the first set adds one participant to the conversation
                    // currently being built, so a conversation with three recipients arrives as
                    // three rows.
                    lastConversation.Participants.Add(new MessageParticipant()
                    {
                        Pk = (int)reader["pk"],
                        AssociationId = (int)reader["association_id"],
                        Name = reader["name"].ToString(),
                    });
            }

            // move on to message results
            reader.NextResult();
            // Each message row is matched to its conversation by a linear search. A row whose
            // conversation did not appear in the first set is dropped.
            while (reader.Read())
            {
                Conversation cnv = result.FirstOrDefault(c => c.ConversationId == (int)reader["conversation_id"]);
                if (cnv != null)
                {
                    if (cnv.Messages == null)
                        cnv.Messages = new List<Message>();

                    cnv.Messages.Add(new Message()
                    {
                        MessageId = (int)reader["message_id"],
                        ConversationId = (int)reader["conversation_id"],
                        Body = reader["body"].ToString(),
                        SendDate = (DateTime)reader["send_date"],
                        school_id = schoolId,
                    });
                }
            }

            // move on to message sender information
            reader.NextResult();
            // The sender is found by scanning the messages of every conversation for the message
            // id. The first match wins, and rows for unknown messages are ignored.
            while (reader.Read())
            {
                Message m = null;
                int messageId = (int) reader["message_id"];
                foreach (Conversation c in result.Where(c => c.Messages != null))
                {
                    m = c.Messages.FirstOrDefault(m2 => m2.MessageId.HasValue && m2.MessageId.Value == messageId);
                    if (m != null)
                        break;
                }
                if (m != null)
                {
                    User u = new User()
                    {
                        user_id = (int)reader["user_id"],
                        firstname = reader["firstname"].ToString(),
                        lastname = reader["lastname"].ToString(),
                        school_id = schoolId,
                    };
                    // The photo is attached only when a thumbnail name is present; otherwise
                    // profile_photo is left unset.
                    if (reader["thumb_filename"] != DBNull.Value)
                    {
                        u.profile_photo = new PhotoItem
                        {
                            thumb_filename = reader["thumb_filename"].ToString()
                        };
                    }

                    m.FromUser = u;
                }
            }

            // message recipient information
            reader.NextResult();
            // Each row overwrites ReadInd on its message, so if several rows share a message id
            // the last one decides. Convert.ToBoolean accepts either a bit or a numeric column
            // value.
            while (reader.Read())
            {
                Message m = null;
                int messageId = (int)reader["message_id"];
                foreach (Conversation c in result.Where(c => c.Messages != null))
                {
                    m = c.Messages.FirstOrDefault(m2 => m2.MessageId.HasValue && m2.MessageId.Value == messageId);
                    if (m != null)
                        break;
                }
                if (m != null)
                {
                    m.ReadInd = Convert.ToBoolean(reader["read_ind"]);
                }
            }

            return result;
        }

        /// <summary>
        /// Archive and UnArchive differ only in the flag passed to ConversationArchive: false here
        /// and true in UnArchive. Both require school_id to be set, and both return the provider's
        /// result as is.
        /// </summary>
        public int Archive(int loggedInUserId) { return DbProviderFactory.GetDbProvider(this.school_id.Value).ConversationArchive(loggedInUserId, this, false); }

        public int UnArchive(int loggedInUserId) { return DbProviderFactory.GetDbProvider(this.school_id.Value).ConversationArchive(loggedInUserId, this, true); }

        // obj level heavy lifting methods

        protected override int CreateObject(int loggedInUserId)
        {
            // school_id must have a value, since .Value is read here and again below.
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "Conversation.CreateObject", clEnum.cEnum.ActionType.Insert);

            // The XML has to exist before ConversationSave, which receives this whole object
            // including ParticipantXml.
            GenerateParticipantXML();

            // When there are no messages, an empty Message is saved alongside the conversation in
            // place of a first message.
            Message msg = new Message();
            if (Messages != null && Messages.Count > 0)
            {
                msg = Messages[0];
            }


            this.ConversationId = DbProviderFactory.GetDbProvider(this.school_id.Value).ConversationSave(loggedInUserId, this, msg);

            // The notification is keyed by the new conversation id, not by a message id. The
            // method returns 0 rather than that id.
            msg.SendMsgInBoxNotification((int)ConversationId, (int)school_id, loggedInUserId);

            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Here Messages must be non-null, because its Count is read without the null check
            // that CreateObject makes.
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "Conversation.UpdateObject", clEnum.cEnum.ActionType.Insert);

            GenerateParticipantXML();

            Message msg = new Message();
            if (Messages.Count > 0)
            {
                msg = Messages[0];
            }

            DbProviderFactory.GetDbProvider(this.school_id.Value).ConversationSave(loggedInUserId, this, msg);
            // The value returned by ConversationSave is not used here; the method returns the id
            // the object already had.
            return ConversationId.Value;
        }

        /// <summary>
        /// When Participants is null, ParticipantXml keeps its previous value. Otherwise it becomes
        /// one row element per participant inside a data element, for example &lt;data&gt;&lt;row
        /// association_id="3" pk="12" name="A" members_to_include="" /&gt;&lt;/data&gt;, with no
        /// XML declaration.
        /// </summary>
        private void GenerateParticipantXML()
        {
            if (Participants != null)
            {

                // we take the caller at their word: there is no validation of the associationID
                // against the pk- if it's wrong it's wrong.
                StringBuilder psb = new StringBuilder();

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                XmlWriter xw = XmlWriter.Create(psb, settings);
                xw.WriteStartDocument();
                xw.WriteStartElement("data");
                foreach (MessageParticipant p in Participants)
                {
                    // A participant missing any of the three values stops the whole build with a
                    // validation exception, and ParticipantXml is left unchanged.
                    if (p.AssociationId <= 0 || p.Pk <= 0 || string.IsNullOrEmpty(p.Name))
                    {
                        throw new cBLException("associationid, pk and name are all required..", ExceptionCode.ValidationFailure);
                    }

                    xw.WriteStartElement("row");

                    xw.WriteAttributeString("association_id", p.AssociationId.ToString(CultureInfo.InvariantCulture));
                    xw.WriteAttributeString("pk", p.Pk.ToString(CultureInfo.InvariantCulture));
                    xw.WriteAttributeString("name", p.Name);

                    // None is written as an empty attribute; any other value is written as its
                    // integer, for example 2 becomes "2".
                    if (p.MembersToInclude == MemberIncludeTypes.None)
                        xw.WriteAttributeString("members_to_include", "");
                    else
                        xw.WriteAttributeString("members_to_include", ((int)p.MembersToInclude).ToString("d"));

                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.WriteEndDocument();
                // Closing flushes the writer into psb; reading psb before this could miss buffered
                // output.
                xw.Close();

                ParticipantXml = psb.ToString();
            }
        }

        /// <summary>
        /// Only a null list is rejected; an empty Participants list passes and yields an empty data
        /// element.
        /// </summary>
        private void CommonValidation()
        {
            // make sure there is a recipient list.  Otherwise we have no entry in convewrsation->conversation_part and this yuck may
            // not be viewable after being inserted into the database...
            if (Participants == null)
            {
                throw new cBLException("Cannot save a conversation without a perticipant list.", ExceptionCode.ValidationFailure);
            }
        }

        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            CommonValidation();
        }

        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            // If ConversationId is null, the lifted comparison is false, so only a set id below 1
            // is rejected here.
            if (ConversationId < 1)
            {
                throw new cBLException("Conversation ID must be greater than zero.", ExceptionCode.InvalidId);
            }
            CommonValidation();
        }
    }
}
