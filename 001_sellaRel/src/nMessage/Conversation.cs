/*
 * Reads inbox conversations as a tree of participants, messages, senders and read flags, and saves
 * a conversation together with its first message. The two static getters take a multi-result
 * reader from the message provider and pass it to ConversationListBuilder. The builder walks four
 * result sets in a fixed order and links each row to objects built from the earlier sets. Saving
 * turns Participants into an XML string in ParticipantXml, passes it with the first message to
 * ConversationSave, and on create raises an inbox notification.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nDalInterfaces;
using sellaRel.nMedia;
using sellaRel.nMessage;
using sellaRel.nUserManagement;
using clEnum.cEnum;
using sellaRel.nNotification;

namespace sellaRel.nMessage
{
    /// <summary>
    /// KnownType lets the serializer accept User instances where a member is typed as an interface,
    /// as Message.FromUser is.
    /// </summary>
    [KnownType(typeof(User))]
    [DataContract]
    public class Conversation : BaseObj, IConversation
    {
        /// <summary>
        /// These lists stay null until they are set or filled; the builder creates each one on its
        /// first row.
        /// </summary>
        protected List<MessageParticipant> _participants;
        protected List<Message> _messages;

        /// <summary>
        /// if this is null then the obj is considered new...
        /// </summary>
        [DataMember()]
        [DALColumn("conversation_id")]
        public int? ConversationId
        {
            get { return _internal_id; }
            set { MakeDirty(); _internal_id = value; }
        }

        [DataMember()]
        [DALSubInfo(typeof(List<MessageParticipant>))]
        public List<MessageParticipant> Participants
        {
            get { return _participants; }
            set { MakeDirty(); _participants = value; }
        }

        [DataMember()]
        [DALSubInfo(typeof(List<Message>))]
        public List<Message> Messages
        {
            get { return _messages; }
            set { MakeDirty(); _messages = value; }
        }

        /// <summary>
        /// This is not a DataMember, so it is never serialized. GenerateParticipantXML rewrites it
        /// just before each save.
        /// </summary>
        public string ParticipantXml { get; set; }

        /// <summary>
        /// The override only delegates to the base and adds IgnoreDataMember, which keeps
        /// insert_date out of this type's serialized form.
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
        /// All filters and the page number go to the provider unchanged. The using block disposes
        /// the reader after the builder has consumed every result set, and an empty first set
        /// yields an empty list.
        /// </summary>
        public static List<Conversation> MessageInboxGet(int schoolId, int loggedInUserId, int archiveStatus,
            int? pageNumber, DateTime? fromDate, DateTime? toDate, String searchTerm)
        {
            List<Conversation> conv = new List<Conversation>();
            using (IDataReader reader = ((IDbDataProviderForMessage)DbProviderFactory.GetDbProvider(schoolId)).MessageInboxGet(loggedInUserId, archiveStatus,
                pageNumber, fromDate, toDate, searchTerm))
            {
                //cbo cannot see mulitple result sets so, 
                //we use this builder that takes a dataReader and creates the object tree manually...
                conv = ConversationListBuilder(reader, schoolId);
            }
            return conv;


        }

        public static Conversation MessageConversationGet(int schoolId, int conversationId, int loggedInUserId, Boolean markAsRead, DateTime startDate, int archiveStatus)
        {
            // Starting with an empty Conversation means the caller never gets null; with no rows
            // it returns with a null ConversationId and null lists.
            Conversation conv = new Conversation();
            using (IDataReader reader = ((IDbDataProviderForMessage)DbProviderFactory.GetDbProvider(schoolId)).MessageConversationGet(conversationId, loggedInUserId, markAsRead, startDate, archiveStatus))
            {
                //cbo cannot see mulitple result sets so, 
                //we use this builder that takes a dataReader and creates the object tree manually...

                List<Conversation> lst = ConversationListBuilder(reader, schoolId);
                if (lst != null && lst.Count > 0)
                {
                    // Only the first conversation is kept, and markAsRead and archiveStatus are
                    // only passed on to the provider.
                    conv = lst[0];
                }
            }
            return conv;
        }

        #region innerworkings


        /// <summary>
        /// This builds the tree of Converstions, and then for each converstion its Msgs and for each Msg--its Users
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        private static List<Conversation> ConversationListBuilder(IDataReader reader, int schoolId)
        {
            // Result sets must arrive in this order: conversations with one row per participant,
            // then messages, then senders, then read flags. Each NextResult moves to the next set,
            // so a missing or reordered set makes the column reads fail or links rows to the wrong
            // objects.
            List<Conversation> retConversations = new List<Conversation>();


            /////////////////////////
            ///CONVERSATIONS, Includes Participants Result Set
            //Get all of the message participants related to the conversation Id. since only certain people cart to see this conversation we need to show participants
            int currentConversationId = -1;
            // Rows of the first set must be grouped by conversation_id, because a new Conversation
            // starts whenever the id differs from the previous row. For ids 7, 7, 9 the result is
            // two conversations with two and one participants; 7, 9, 7 would give three
            // conversations.
            Conversation curConversation = null;

            //first lets get all of the conversations and their participants
            while (reader.Read())
            {
                int convId = (int)reader["conversation_id"];
                //if they are a new conversation then we will create one, otherwise it should already have been created...
                if ((int)convId != currentConversationId)
                {//initialize a new ConversationId
                    if (retConversations == null) retConversations = new List<Conversation>();

                    curConversation = new Conversation()
                                        {
                                            ConversationId = (int)convId,
                                            school_id = schoolId
                                        };

                    retConversations.Add(curConversation);
                    //this is our new conversation id..
                    currentConversationId = convId;
                }

                //get participants from the first result set
                if (curConversation.Participants == null) curConversation.Participants = new List<MessageParticipant>();
                // Every row adds a participant, including the row that opened the conversation.
                curConversation.Participants.Add(new MessageParticipant
                {//new rep
                    Pk = (int)reader["pk"],
                    AssociationId = (int)reader["association_id"],
                    Name = reader["name"].ToString()
                });

            }

            ////////////////////////////
            //GET Messages for our conversations...from second result set
            //init our datareader to the second result set which are our messages
            reader.NextResult();

            // Each message finds its conversation by a linear search on ConversationId, and a
            // message whose conversation is not in the first set is dropped.
            while (reader.Read())
            {
                //find the conversation this msg belongs to
                Conversation conversation = retConversations.Where(c => c.ConversationId == (int)reader["conversation_id"]).FirstOrDefault();

                if(conversation != null)
                {
                    if (conversation.Messages == null)
                    {
                        conversation.Messages = new List<Message>();
                    }
                    //we add our child Msgs to our converations...
                    conversation.Messages.Add(new Message()
                    {
                        MessageId = (int)reader["message_id"],
                        ConversationId = (int)reader["conversation_id"],
                        Body = reader["body"].ToString(),
                        SendDate = (DateTime)reader["send_date"],
                        school_id = schoolId

                    });
                }
            }

            ////////////////////////////
            //GET User Details for the message from Third result set

            //init our datareader to the third result set which acts like the 2nd table of a sql version
            reader.NextResult();
            // Sender rows are joined to messages by message_id. The search runs across every
            // conversation and stops at the first match, and a row for an unknown message is
            // skipped.
            while (reader.Read())
            {
                Message msg = null;
                int messageId = (int)reader["message_id"];
                //find our msg...in "sql terms we are joining our first CountBy Datatable to the first through the shared/related column..."
                foreach(Conversation c in retConversations.Where(c=> c.Messages != null))
                {
                    msg = c.Messages.Where(m => m.MessageId != null && m.MessageId.Value == messageId).FirstOrDefault();
                    if (msg != null)
                    {//we have our msg so we can move on...
                        break;
                    }
                }

                //should always get a result here since the results are paired up...
                if (msg != null)
                {
                    User user = new User()
                    {
                        user_id = (int)reader["user_id"],
                        firstname = reader["firstname"].ToString(),
                        lastname = reader["lastname"].ToString(),
                        school_id = schoolId
                    };

                    if (reader["thumb_filename"] != null && reader["thumb_filename"] != DBNull.Value)
                    {
                        user.profile_photo = new PhotoItem();
                        user.profile_photo.thumb_filename = reader["thumb_filename"].ToString();
                    }

                    // If two sender rows share a message_id, the later row replaces the earlier
                    // sender.
                    msg.FromUser = user;
                }


            }

            /////////////////////////////
            //Get Read status for Users from the fourth result set

            //init our datareader to the fourth result set
            reader.NextResult();
            // Read flags are joined to messages the same way as senders. Convert.ToBoolean accepts
            // a bit or numeric column, where 0 is false and any other number is true.
            while (reader.Read())
            {
                Message msg = null;
                int messageId = (int)reader["message_id"];
                //find our msg...in "sql terms we are joining our first CountBy Datatable to the first through the shared/related column..."
                foreach(Conversation c in retConversations.Where(c=> c.Messages != null))
                {
                    msg = c.Messages.Where(m => m.MessageId != null && m.MessageId.Value == messageId).FirstOrDefault();
                    if (msg != null)
                    {//we have our msg so we can move on...
                        break;
                    }
                }

                if (msg != null)
                {
                    msg.ReadInd = Convert.ToBoolean(reader["read_ind"]);
                }

            }

            return retConversations;
        }
        #endregion

        /// <summary>
        /// Archive passes false and UnArchive passes true as the last ConversationArchive argument,
        /// and both return the provider's result. school_id must be set.
        /// </summary>
        public int Archive(int loggedInUserId)
        {
            return ((IDbDataProviderForMessage)DbProviderFactory.GetDbProvider(school_id.Value)).ConversationArchive(loggedInUserId, this, false);
        }

        public int UnArchive(int loggedInUserId)
        {
            return ((IDbDataProviderForMessage)DbProviderFactory.GetDbProvider(school_id.Value)).ConversationArchive(loggedInUserId, this, true);
        }

        /// <summary>
        /// Overriding here b/c we are not using CBO/Reflecion but storeprocs to save our object...
        /// </summary>
        /// <returns></returns>
        protected override int CreateObject(int loggedInUserId)
        {

            //generate our xml for the SP to insert
            GenerateParticipantXML();

            //always send along just 1 mesage on a save..
            Message msg = new Message();
            // When Messages is null or empty, a blank Message goes to ConversationSave; otherwise
            // only Messages[0] is sent, so later entries are not saved by this call.
            if (Messages != null && Messages.Count > 0) msg = Messages[0];

            // ConversationSave returns the new id, which is stored before the notification is
            // raised. As a result, the notification's pk is this conversation id rather than a
            // message id.
            ConversationId = ((IDbDataProviderForMessage)DbProviderFactory.GetDbProvider(school_id.Value)).ConversationSave(loggedInUserId, this, msg);
            // Send notification(s)
            msg.SendMsgInBoxNotification(ConversationId.Value, school_id.Value, loggedInUserId);

            return 0; //not used...
        }

        /// <summary>
        /// Overriding here b/c we are not using CBO/Reflecion but storeprocs to save our object...
        /// </summary>
        /// <returns></returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            //generate our xml for the SP to insert
            GenerateParticipantXML();

            //always send along just 1 mesage on a save..
            Message msg = new Message();
            // The same rule holds as on create: only Messages[0], or a blank Message, is passed,
            // and Messages must not be null.
            if (Messages.Count > 0) msg = Messages[0];

            ((IDbDataProviderForMessage)DbProviderFactory.GetDbProvider(school_id.Value)).ConversationSave(loggedInUserId, this, msg);
            // The provider's return value is ignored and the existing id is returned; no
            // notification is raised on update.
            return ConversationId.Value; //same result for update..
        }

        /// <summary>
        /// Generates an xml doc for SPs to read...
        /// </summary>
        /// <returns></returns>
        private void GenerateParticipantXML()
        {

            // With no participants nothing is written, and ParticipantXml keeps its previous
            // value.
            if (Participants != null)
            {
                StringBuilder txmlReturn = new StringBuilder();

                // CheckCharacters makes the writer throw on characters that are not legal in XML.
                // OmitXmlDeclaration makes the string start directly at the data element.
                XmlWriterSettings xSettings = new XmlWriterSettings();
                xSettings.CheckCharacters = true;
                xSettings.CloseOutput = true;
                xSettings.OmitXmlDeclaration = true;
                using (XmlWriter writer = XmlWriter.Create(txmlReturn, xSettings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("data");

                    //foreach participant create an xml doc
                    foreach (MessageParticipant p in Participants)
                    {
                        // An invalid participant throws before ParticipantXml is assigned, so a
                        // failed save leaves the previous XML in place. For association 3, pk 12,
                        // name Class A and no members, the row reads <row association_id="3"
                        // pk="12" name="Class A" members_to_include="" />.
                        if (p.AssociationId < 1 || p.Pk < 1 || String.IsNullOrEmpty(p.Name))
                            throw new cBLException("associationid, pk and name are all required..", ExceptionCode.ValidationFailed);
                        writer.WriteStartElement("row");
                        writer.WriteAttributeString("association_id", p.AssociationId.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("pk", p.Pk.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("name", p.Name);
                        // None is written as an empty attribute, and any other value as its number
                        // through the "d" format; for example, a value of 2 becomes "2".
                        if (p.MembersToInclude == MemberIncludeTypes.None)
                        {
                            writer.WriteAttributeString("members_to_include", String.Empty);
                        }
                        else
                        {
                            writer.WriteAttributeString("members_to_include", p.MembersToInclude.ToString("d"));
                        }
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }

                ParticipantXml = txmlReturn.ToString();

            }
        }



        /// <summary>
        /// Validation for everyone...
        /// </summary>
        private void CommonValidation()
        {
            //validate
            if (this.Participants == null) throw new cBLException("Cannot save a conversation without a perticipant list.", ExceptionCode.ValidationFailed);
        }


        /// <summary>
        /// New records need only a non-null participant list, so an empty list passes.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            CommonValidation();
        }

        /// <summary>
        /// Updates also require a ConversationId of at least 1 before the same participant check
        /// runs.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            //validate...
            if (ConversationId < 1) throw new cBLException("Conversation ID must be greater than zero.", ExceptionCode.NotFound);
            CommonValidation();
        }
    }
}
