using sellaRel.nTools;
using quateBex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using clEnum;
using quateBex.nDalInterfaces;
/*
 * Creates and updates official notes on students, and queues a notification message for each
 * affected note when email is requested. OfficialNoteCreate decrypts an optional conversation id
 * and turns the student and access-group lists into small XML strings. It hands these to the
 * school's official-note data provider and fills OfficialNoteSave rows from the result. The
 * comment_id_xml on each row then names the note ids that get notifications. OfficialNoteUpdate
 * takes the same path for one existing note, whose id arrives encrypted. The class serves both as
 * the input item (StudentId, GroupId) and as the result row (comment_id_xml).
 */
namespace sellaRel.nOfficialNote
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using quateBex;
    using System.Runtime.Serialization;
    using sellaRel.nNotification;
    using quateBex.nBusObjInterfaces.nOfficialNote;
    using quateBex.nDalInterfaces;
    using sellaRel.nTools;

    /// <summary>
    /// Use to save an Official Note record with all necessary information.
    /// </summary>
    [DataContract]
    public class OfficialNoteSave : BaseObj
    {
       
        /// <summary>
        /// Gets or sets the identifier.
        /// The id.
        /// </summary>
        [DALColumn("student_user_id")]
        [DataMember]
        public int StudentId { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// The id.
        /// </summary>
        [DataMember]
        public int GroupId { get; set; }

        /// <summary>
        /// Gets or sets the subject_line.
        /// The subject line of the Official Note.
        /// </summary>
        [DALColumn("subject_line")]        
        [DataMember]
        public string SubjectLine { get; set; }

        /// <summary>
        /// Gets or sets the comment_id.
        /// The OfficialNote comment Id form OfficialNote list.
        /// </summary>
        [DataMember]
        public string comment_id_xml { get; set; }


        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Returns the rows the provider reports for the created notes. The student and accessGroup
        /// lists are read only for their StudentId and GroupId values, and a null list sends an
        /// empty string instead of XML. Notifications go out only when sendEmail is true and
        /// preview is exactly false, so a null preview queues none.
        /// </summary>
        public static List<OfficialNoteSave> OfficialNoteCreate(int schoolId, int commentTypeId, List<OfficialNoteSave> student, int? sectionId, string subjectLine, string comment, byte statusInd, List<OfficialNoteSave> accessGroup, int masterUserId, bool sendEmail, bool? inboxInd, int? categoryId, int? templateId, string conversationId, bool? preview)
        {
            // Stays null when no conversationId is given. Otherwise the string goes through
            // DecryptAPIParameter with the OfficialNoteInboxDetail key name and masterUserId, and
            // the result must convert to an integer or Convert.ToInt32 throws.
            int? dconversationId = null;
            if (!string.IsNullOrEmpty(conversationId))
            {
                dconversationId = Convert.ToInt32(cEncryption.DecryptAPIParameter("OfficialNoteInboxDetail", masterUserId, conversationId));
            }

            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.CheckCharacters = true;
            xmlWriterSettings.CloseOutput = true;
            xmlWriterSettings.OmitXmlDeclaration = true;
			// For students with ids 5 and 8 this becomes <students><student id="5" /><student
			// id="8" /></students>, and an empty list gives <students />. OmitXmlDeclaration keeps
			// any XML declaration out of the string.
			StringBuilder studentXml = new StringBuilder(string.Empty);
            if (student != null)
            {
                using (XmlWriter writer = XmlWriter.Create(studentXml, xmlWriterSettings))
                {
                    writer.WriteStartElement("students");
                    foreach (OfficialNoteSave item in student)
                    {
                        writer.WriteStartElement("student");
                        writer.WriteAttributeString("id", item.StudentId.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.Close();
                }
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            // Access groups get the same shape, one group element per item carrying GroupId, for
            // example <groups><group id="3" /></groups>.
            StringBuilder sb = new StringBuilder(string.Empty);
            if (accessGroup != null)
            {
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartElement("groups");
                    foreach (OfficialNoteSave item in accessGroup)
                    {
                        writer.WriteStartElement("group");
                        writer.WriteAttributeString("id", item.GroupId.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.Close();
                }
            }

          // Each result row is expected to carry comment_id_xml, which the notification loop below
          // parses. That loop runs only after the provider call returns, so a save that throws
          // queues nothing.
          List<OfficialNoteSave> oNoteList = cCBO.FillList<OfficialNoteSave>(
                ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(schoolId)).OfficialNoteCreate(commentTypeId, studentXml.ToString(), sectionId, subjectLine, comment, statusInd,sb.ToString(), masterUserId, inboxInd, categoryId, templateId, dconversationId, preview));

            if (sendEmail && preview == false)
            {
                foreach (OfficialNoteSave item in oNoteList)
                {
                    // LoadXml throws on a null or malformed comment_id_xml. That ends the loop, so
                    // messages already queued for earlier ids stay queued while later ids get
                    // none.
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(item.comment_id_xml);
                    // GetElementsByTagName finds comment elements at any depth, so one row can
                    // yield several note ids, each with its own queued message.
                    XmlNodeList newNodeList = doc.GetElementsByTagName("comment");
                    for (int i = 0; i < newNodeList.Count; i++)
                    {
                        string commentId = newNodeList[i].Attributes["id"].Value;
                        //Notification
                        //Create XML
                        StringBuilder xmlDetails = new StringBuilder("<notif_details><notif_detail pk=\"");
                        // The detail XML is built by string concatenation around the note id, with
                        // fixed type, rmv and date attribute values. For note id 41 it begins
                        // <notif_details><notif_detail pk="41" type="3" rmv="0".
                        xmlDetails.Append(commentId.ToString());
                        xmlDetails.Append("\" type=\"3\" rmv=\"0\" date=\"");
                        xmlDetails.Append("1/1/1900");
                        xmlDetails.Append("\"></notif_detail></notif_details>");
                        cNotificationMessage objNotifyMessage = new cNotificationMessage();
                        objNotifyMessage.school_id = schoolId;
                        // ActionID is 58 when categoryId is 34, and 9 otherwise, including when
                        // categoryId is null.
                        objNotifyMessage.ActionID = (categoryId == 34 && categoryId != null) ? 58 : 9;
                        objNotifyMessage.MessageXML = xmlDetails.ToString();
                        objNotifyMessage.ContextLabelID = 20; //Official Note category id
                        objNotifyMessage.ContextValue = commentTypeId;
                        objNotifyMessage.last_modify_user_id = masterUserId;
                        // One message is queued per note id. Each carries the school, the comment
                        // type as ContextValue and masterUserId as the modifying user.
                        objNotifyMessage.NotificationMessageQueueSave();
                    }
                }
            }

            return oNoteList;
        }        

        /// <summary>
        /// Updates an OfficialNote based on passed parameters
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="commentId"></param>
        /// <param name="commentTypeId"></param>   
        /// <param name="subjectLine"></param>
        /// <param name="comment"></param>
        /// <param name="statusInd"></param>
        /// <param name="accessGroup"></param>
        /// <param name="reviewed"></param>
        /// <param name="deleted"></param>
        /// <param name="masterUserId"></param>
        /// <param name="sendEmail"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="categoryId"></param>
        public static void OfficialNoteUpdate(int schoolId, string commentId, int commentTypeId, string subjectLine, string comment, byte statusInd, List<OfficialNoteSave> accessGroup, bool reviewed, bool deleted, int masterUserId, bool sendEmail, int loggedInUserId, int? categoryId)
        {
            // The encrypted commentId is decrypted with loggedInUserId, not masterUserId as in
            // OfficialNoteCreate, and the result must convert to an integer.
            int OfficialNoteId = Convert.ToInt32(cEncryption.DecryptAPIParameter("OfficialNoteInboxDetail", loggedInUserId, commentId));
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            
            // A null accessGroup sends an empty string, while a non-null list sends a groups
            // element even when it is empty, so the two cases reach the provider differently.
            StringBuilder sb = new StringBuilder(string.Empty);
            if (accessGroup != null)
            {
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartElement("groups");
                    foreach (OfficialNoteSave item in accessGroup)
                    {
                        writer.WriteStartElement("group");
                        writer.WriteAttributeString("id", item.GroupId.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.Close();
                }
            }

            ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(schoolId)).OfficialNoteUpdate(OfficialNoteId, commentTypeId, subjectLine, comment, statusInd, sb.ToString(), reviewed, deleted, masterUserId);

            // Unlike OfficialNoteCreate there is no preview check, and exactly one message is
            // queued, keyed on the decrypted note id. The ActionID rule and the other message
            // fields match the create path.
            if (sendEmail)
            {
                //Notification
                //Create XML
                StringBuilder xmlDetails = new StringBuilder("<notif_details><notif_detail pk=\"");
                xmlDetails.Append(OfficialNoteId.ToString());
                xmlDetails.Append("\" type=\"3\" rmv=\"0\" date=\"");
                xmlDetails.Append("1/1/1900");
                xmlDetails.Append("\"></notif_detail></notif_details>");
                cNotificationMessage objNotifyMessage = new cNotificationMessage();
                objNotifyMessage.school_id = schoolId;
                objNotifyMessage.ActionID = (categoryId == 34 && categoryId != null) ? 58 : 9;
                objNotifyMessage.MessageXML = xmlDetails.ToString();
                objNotifyMessage.ContextLabelID = 20; //Official Note category id
                objNotifyMessage.ContextValue = commentTypeId;
                objNotifyMessage.last_modify_user_id = masterUserId;
                objNotifyMessage.NotificationMessageQueueSave();
            }
        }

        // Members that only OfficialNoteSave.2.cs had (that copy stays out of the build).
        /// <summary>
        /// This function is used to Update an Official Note
        /// </summary>
        /// <param name="schoolId">The ID of the school in which we need to create an official note.</param>
        /// <param name="commentId">The ID of the Comment</param>
        /// <param name="commentTypeId">The ID of the Official Note type.</param>
        /// <param name="subjectLine">Contains the subject Line.</param>
        /// <param name="comment">Contains the Comment or the body of the note.</param>
        /// <param name="statusInd">Contains the status of the note.</param>
        /// <param name="accessGroup">Contains a list of Access Groups for whom to create the note.</param>
        /// <param name="reviewed">Contains whether a note was reviewed or not.</param>
        /// <param name="deleted">Specifies whether the note was deleted or not.</param>
        /// <param name="masterUserId">The user Id by whom the note is being created.</param>
        /// <param name="sendEmail">Specifies whether an email needs to be sent or not..</param>
        /// <param name="loggedInUserId">The Id of the User performing this action.</param>

        public static void OfficialNoteUpdate(int schoolId, string commentId, int commentTypeId, string subjectLine, string comment, byte statusInd,
            List<OfficialNoteSave> accessGroup, bool reviewed, bool deleted, int masterUserId, bool sendEmail, int loggedInUserId)
        {
            int id = Convert.ToInt32(cEncryption.DecryptAPIParameter("OfficialNoteInboxDetail", loggedInUserId, commentId));

            //Getting the Access Group List xml
            XmlWriterSettings accessGroupXMLWriterSettings = new XmlWriterSettings();
            accessGroupXMLWriterSettings.CheckCharacters = true;
            accessGroupXMLWriterSettings.CloseOutput = true;
            accessGroupXMLWriterSettings.OmitXmlDeclaration = true;
            StringBuilder accessGroupSB = new StringBuilder(string.Empty);

            if (accessGroup != null)
            {
                XmlWriter writerAccessGroup = XmlWriter.Create(accessGroupSB, accessGroupXMLWriterSettings);
                writerAccessGroup.WriteStartElement("groups");

                foreach (OfficialNoteSave objAccessGroup in accessGroup)
                {
                    writerAccessGroup.WriteStartElement("group");
                    writerAccessGroup.WriteAttributeString("id", objAccessGroup.GroupId.ToString());
                    writerAccessGroup.WriteEndElement();
                }
                writerAccessGroup.WriteEndElement();
                writerAccessGroup.Close();
            }

            ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(schoolId)).OfficialNoteUpdate(id,
                commentTypeId, subjectLine, comment, statusInd, accessGroupSB.ToString(), reviewed, deleted, masterUserId);

            if (sendEmail)
            {

                StringBuilder MessageXML = new StringBuilder("<notif_details><notif_detail pk=\"");

                MessageXML.Append(id.ToString());
                MessageXML.Append("\" type=\"3\" rmv=\"0\" date=\"");
                MessageXML.Append("1/1/1900");
                MessageXML.Append("\"></notif_detail>");

                MessageXML.Append("</notif_details>");

                sellaRel.nNotification.cNotificationMessage objOfficialNote = new sellaRel.nNotification.cNotificationMessage();
                objOfficialNote.school_id = schoolId;
                objOfficialNote.ActionID = 9;
                objOfficialNote.MessageXML = MessageXML.ToString();
                objOfficialNote.ContextLabelID = 20;
                objOfficialNote.ContextValue = commentTypeId;
                objOfficialNote.last_modify_user_id = masterUserId;
                objOfficialNote.NotificationMessageQueueSave();


            }
        }
    }
}
