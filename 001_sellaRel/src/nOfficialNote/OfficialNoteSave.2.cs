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

namespace sellaRel.nOfficialNote
{
    public class OfficialNoteSave : BaseObj
    {
        int _student_user_id;
        int _group_id;
        string _subject_line;
        string _comment_id_xml;
        string _comment;

        /// <summary>
        /// Student id
        /// </summary>
        /// <value>int</value>
        /// <returns>int</returns>
        [DALColumn("student_user_id")]
        [System.Runtime.Serialization.DataMember]
        public int StudentId { get { return _student_user_id; } set { _student_user_id = value; } }

        /// <summary>
        /// Group id
        /// </summary>
        /// <value>int</value>
        /// <returns>int</returns>
        [System.Runtime.Serialization.DataMember]
        public int GroupId { get { return _group_id; } set { _group_id = value; } }

        /// <summary>
        /// Subject Line
        /// </summary>
        /// <value>string</value>
        /// <returns>string</returns>
        [DALColumn("subject_line")]
        [System.Runtime.Serialization.DataMember]
        public string SubjectLine { get { return _subject_line; } set { _subject_line = value; } }

        /// <summary>
        /// Comment Id XML
        /// </summary>
        /// <value>string</value>
        /// <returns>string</returns>
        public string comment_id_xml { get { return _comment_id_xml; } set { _comment_id_xml = value; } }

        /// <summary>
        /// Comment
        /// </summary>
        /// <value>string</value>
        /// <returns>string</returns>
        public string Comment { get { return _comment; } set { _comment = value; } }

        /// <summary>
        /// This function is used to create a new Official Note
        /// </summary>
        /// <param name="schoolId">The ID of the school in which we need to create an official note.</param>
        /// <param name="commentTypeId">The ID of the Official Note type.</param>
        /// <param name="student">Contains the list of student for whom we need to create a note.</param>
        /// <param name="sectionId">Contains the ID of the section.</param>
        /// <param name="subjectLine">Contains the subject Line.</param>
        /// <param name="comment">Contains the Comment or the body of the note.</param>
        /// <param name="statusInd">Contains the status of the note.</param>
        /// <param name="accessGroup">Contains a list of Access Groups for whom to create the note.</param>
        /// <param name="masterUserId">The user Id by whom the note is being created.</param>
        /// <param name="inboxInd">Inbox Indicator.</param>
        /// <param name="categoryId">The Category Id of the note.</param>
        /// <param name="templateId">The Id of the Template for which the note needs to be created.</param>
        /// <param name="conversationId">The Id of the conversation.</param>
        /// <param name="preview">Specifies if a preview needs to be generated for the email.</param>
        /// <returns>A List of OfficialNoteSave Object</returns>
        public static List<OfficialNoteSave> OfficialNoteCreate(int schoolId, int commentTypeId,
            List<OfficialNoteSave> student, int? sectionId, string subjectLine, string comment, byte statusInd,
            List<OfficialNoteSave> accessGroup, int masterUserId, bool sendEmail, bool? inboxInd, int? categoryId, int? templateId, string conversationId,
            bool? preview)
        {
            int? iConversationID = null;
            if (!string.IsNullOrEmpty(conversationId))
            {
                iConversationID = Convert.ToInt32(cEncryption.DecryptAPIParameter("OfficialNoteInboxDetail", masterUserId, conversationId));
            }

            //Getting the Student List xml
            XmlWriterSettings studentXMLWriterSettings = new XmlWriterSettings();
            studentXMLWriterSettings.CheckCharacters = true;
            studentXMLWriterSettings.CloseOutput = true;
            studentXMLWriterSettings.OmitXmlDeclaration = true;
            StringBuilder studentSB = new StringBuilder(string.Empty);

            if (student != null)
            {
                XmlWriter writerStudent = XmlWriter.Create(studentSB, studentXMLWriterSettings);
                writerStudent.WriteStartElement("students");

                foreach (OfficialNoteSave objStudent in student)
                {
                    writerStudent.WriteStartElement("student");
                    writerStudent.WriteAttributeString("id", objStudent.StudentId.ToString());
                    writerStudent.WriteEndElement();
                }
                writerStudent.WriteEndElement();
                writerStudent.Close();
            }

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

            List<OfficialNoteSave> officialNoteList = cCBO.FillList<OfficialNoteSave>(
                ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(schoolId)).OfficialNoteCreate(commentTypeId, studentSB.ToString(),
                sectionId, subjectLine, comment, statusInd, accessGroupSB.ToString(), masterUserId, inboxInd, categoryId, templateId, iConversationID, preview));

            if (sendEmail && preview == false)
            {
                foreach (OfficialNoteSave data in officialNoteList)
                {
                    XmlDocument comment_id_xml_doc = new XmlDocument();
                    comment_id_xml_doc.XmlResolver = null;
                    comment_id_xml_doc.LoadXml(data.comment_id_xml);

                    XmlNodeList nodes_comment_id = comment_id_xml_doc.GetElementsByTagName("comment");

                    for (int Iteration_id = 0; Iteration_id < nodes_comment_id.Count; Iteration_id++)
                    {
                        String notif_comment_id = nodes_comment_id[Iteration_id].Attributes["id"].Value;

                        StringBuilder MessageXML = new StringBuilder("<notif_details><notif_detail pk=\"");

                        MessageXML.Append(notif_comment_id.ToString());
                        MessageXML.Append("\" type=\"3\" rmv=\"0\" date=\"");
                        MessageXML.Append("1/1/1900");
                        MessageXML.Append("\"></notif_detail>");

                        MessageXML.Append("</notif_details>");
                      

                        int actionid = (categoryId == 34 ? 58 : 9);

                        sellaRel.nNotification.cNotificationMessage objOfficialNote = new sellaRel.nNotification.cNotificationMessage();
                        objOfficialNote.school_id = schoolId;
                        objOfficialNote.ActionID = actionid;
                        objOfficialNote.MessageXML = MessageXML.ToString();
                        objOfficialNote.ContextLabelID = 20;
                        objOfficialNote.ContextValue = commentTypeId;
                        objOfficialNote.last_modify_user_id = masterUserId;
                        objOfficialNote.NotificationMessageQueueSave();

                       
                    }

                }
            }

            return officialNoteList;
        }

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
