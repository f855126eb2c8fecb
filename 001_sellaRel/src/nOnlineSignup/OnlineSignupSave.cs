/*
 * Turns a student's signup choices into XML fragments and passes them to the school's data
 * provider. Single-student saves first require that byPass is set, that the caller is the student,
 * or that the caller passes the parent check. When that check fails, they throw
 * cBLAuthorizationException. The bulk saves build
 * up to four lists from OnlineSignupSave items, each list reading only the fields its element
 * needs. Every fragment is written without an XML declaration, and a null list becomes an empty
 * string.
 */
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.IO;
using System.Runtime.Serialization;

using quateBex;

using sellaRel.nP3Engine;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using System;
using quateBex.nDalInterfaces;
using clEnum;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nOnlineForm;

namespace sellaRel.nOnlineSignup
{
    /// <summary>
    /// Also serves as a plain row for the bulk lists. Students read StudentId, grades read GradeId,
    /// and sections read LeadSectionId together with either Sort, or AddType and RequestNote.
    /// </summary>
    [DataContractAttribute]
    public class OnlineSignupSave : BaseObj
    {
        [DataMember]
        public int LeadSectionId { get; set; }
        [DataMember]
        public int RequestOrder { get; set; }
        [DataMember]
        public int StudentId { get; set; }
        [DataMember]
        public int Sort { get; set; }
        [DataMember]
        public int GradeId { get; set; }
        [DataMember]
        public int AddType { get; set; }
        [DataMember]
        public string RequestNote { get; set; }
        public static void OnlineSignupSelectionOrderSave(
            int schoolId,
            int studentUserId,
            string[] requestOrder,
            int masterUserId,
            List<sellaRel.nP3Engine.Persona> personas,
            int loggedInUserId,
            bool byPass)
        {
            // CheckCharacters makes the writer throw ArgumentException on characters XML cannot
            // hold, and OmitXmlDeclaration keeps the output a bare fragment. The StringBuilder is
            // the writer's output, so it is read only after the writer has been closed and its
            // buffer flushed.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            StringBuilder xmlValue = new StringBuilder(string.Empty);

            // A null array skips the writer entirely and sends an empty string. An empty array
            // sends an ordernums element with no children.
            if (requestOrder != null)
            {
                using (XmlWriter writer = XmlWriter.Create(xmlValue, settings))
                {
                    writer.WriteStartElement("ordernums");
                    // Position in the array becomes the order number, counting from 1. Example:
                    // ["501","502"] gives order id="501" num="1" and order id="502" num="2". Ids
                    // are written as given, not parsed.
                    for (int j = 0; j < requestOrder.Length; j++)
                    {
                        writer.WriteStartElement("order");
                        writer.WriteAttributeString("id", requestOrder[j]);
                        writer.WriteAttributeString("num", (j + 1).ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.Close();
                }
            }

            // The checks short-circuit left to right, so IsParent is consulted only when byPass is
            // false and the caller is not the student. If all three fail, the method throws.
            if (byPass || loggedInUserId == studentUserId || AccessFuncs.IsParent(schoolId, loggedInUserId, studentUserId, personas))
            {
                DbProviderFactory.GetDbProvider(schoolId).OnlineSignupSelectionOrderSave(studentUserId, xmlValue.ToString(), masterUserId);
            }
            else
            {
                throw (new cBLAuthorizationException("Invalid Access"));
            }
        }

        public static void OnlineSignupSelectionAlternateOrderSave(
            int schoolId,
            int studentUserId,
            int requestLeadSectionId,
            string[] alternateRequestOrder,
            int masterUserId,
            List<sellaRel.nP3Engine.Persona> personas,
            int loggedInUserId,
            bool byPass)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            StringBuilder xmlValue = new StringBuilder(string.Empty);

            // Same shape as the request order save, scoped by requestLeadSectionId: the array
            // lists the alternates for that one request in preference order.
            if (alternateRequestOrder != null)
            {
                using (XmlWriter writer = XmlWriter.Create(xmlValue, settings))
                {
                    writer.WriteStartElement("ordernums");
                    for (int j = 0; j < alternateRequestOrder.Length; j++)
                    {
                        writer.WriteStartElement("order");
                        writer.WriteAttributeString("id", alternateRequestOrder[j]);
                        writer.WriteAttributeString("num", (j + 1).ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.Close();
                }
            }

            if (byPass || loggedInUserId == studentUserId || AccessFuncs.IsParent(schoolId, loggedInUserId, studentUserId, personas))
            {
                DbProviderFactory.GetDbProvider(schoolId).OnlineSignupSelectionAlternateOrderSave(studentUserId, requestLeadSectionId, xmlValue.ToString(), masterUserId);
            }
            else
            {
                throw (new cBLAuthorizationException("Invalid Access"));
            }

        }

        /// <summary>
        /// Nothing here pairs a student with a section. Both lists are written as separate
        /// fragments and go to one provider call together with bulkType.
        /// </summary>
        public static void OnlineSignupRecommendBulkSave(int schoolId, List<OnlineSignupSave> studentUserId, List<OnlineSignupSave> leadSectionId, int loggedInUserId, int masterUserId, int bulkType)
        {
            XmlWriterSettings settingsStudent = new XmlWriterSettings();
            settingsStudent.CheckCharacters = true;
            settingsStudent.CloseOutput = true;
            settingsStudent.OmitXmlDeclaration = true;
            StringBuilder xmlValueStudent = new StringBuilder(string.Empty);

            if (studentUserId != null)
            {
                using (XmlWriter writer = XmlWriter.Create(xmlValueStudent, settingsStudent))
                {
                    writer.WriteStartElement("students");
                    foreach (OnlineSignupSave item in studentUserId)
                    {
                        writer.WriteStartElement("student");
                        writer.WriteAttributeString("id", item.StudentId.ToString());
                        writer.WriteEndElement();

                    }
                    writer.WriteEndElement();
                    writer.Close();
                }
            }

            XmlWriterSettings settingsSection = new XmlWriterSettings();
            settingsSection.CheckCharacters = true;
            settingsSection.CloseOutput = true;
            settingsSection.OmitXmlDeclaration = true;
            StringBuilder xmlValueSection = new StringBuilder(string.Empty);

            if (leadSectionId != null)
            {
                using (XmlWriter writer = XmlWriter.Create(xmlValueSection, settingsSection))
                {
                    writer.WriteStartElement("sections");
                    // Each section carries its LeadSectionId and Sort. Example: section 12 with
                    // sort 2 gives section id="12" sort="2".
                    foreach (OnlineSignupSave item in leadSectionId)
                    {
                        writer.WriteStartElement("section");
                        writer.WriteAttributeString("id", item.LeadSectionId.ToString());
                        writer.WriteAttributeString("sort", item.Sort.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.Close();
                }
            }

            // A fragment is an empty string when its list was null, so the provider receives an
            // empty string rather than null.
            DbProviderFactory.GetDbProvider(schoolId).OnlineSignupRecommendBulkSave(xmlValueStudent.ToString(), xmlValueSection.ToString(),
                loggedInUserId, masterUserId, bulkType);
        }

        /// <summary>
        /// Builds four separate fragments (students, grades, sections and addsections) and sends
        /// them in one call together with levelNum and schoolYearLabel.
        /// </summary>
        public static void OnlineSignupBulkSave(int schoolId, List<OnlineSignupSave> studentUserId, List<OnlineSignupSave> gradeId, List<OnlineSignupSave> sectionId, List<OnlineSignupSave> addSectionId, int loggedInUserId, int masterUserId,int? levelNum,string schoolYearLabel)
        {
            XmlWriterSettings settingsStudent = new XmlWriterSettings();
            settingsStudent.CheckCharacters = true;
            settingsStudent.CloseOutput = true;
            settingsStudent.OmitXmlDeclaration = true;
            StringBuilder xmlValueStudent = new StringBuilder(string.Empty);

            if (studentUserId != null)
            {
                using (XmlWriter writer = XmlWriter.Create(xmlValueStudent, settingsStudent))
                {
                    writer.WriteStartElement("students");
                    foreach (OnlineSignupSave item in studentUserId)
                    {
                        writer.WriteStartElement("student");
                        writer.WriteAttributeString("id", item.StudentId.ToString());
                        writer.WriteEndElement();

                    }
                    writer.WriteEndElement();
                    writer.Close();
                }
            }

            XmlWriterSettings settingsGrade = new XmlWriterSettings();
            settingsGrade.CheckCharacters = true;
            settingsGrade.CloseOutput = true;
            settingsGrade.OmitXmlDeclaration = true;
            StringBuilder xmlValueGrade = new StringBuilder(string.Empty);

            if (gradeId != null)
            {
                using (XmlWriter writer = XmlWriter.Create(xmlValueGrade, settingsGrade))
                {
                    writer.WriteStartElement("grades");
                    foreach (OnlineSignupSave item in gradeId)
                    {
                        writer.WriteStartElement("grade");
                        writer.WriteAttributeString("id", item.GradeId.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.Close();
                }
            }

            XmlWriterSettings settingsSection = new XmlWriterSettings();
            settingsSection.CheckCharacters = true;
            settingsSection.CloseOutput = true;
            settingsSection.OmitXmlDeclaration = true;
            StringBuilder xmlValueSection = new StringBuilder(string.Empty);

            if (sectionId != null)
            {
                using (XmlWriter writer = XmlWriter.Create(xmlValueSection, settingsSection))
                {
                    writer.WriteStartElement("sections");
                    // Sections here carry only LeadSectionId; Sort is not written, unlike in the
                    // recommend save.
                    foreach (OnlineSignupSave item in sectionId)
                    {
                        writer.WriteStartElement("section");
                        writer.WriteAttributeString("id", item.LeadSectionId.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.Close();
                }
            }

            XmlWriterSettings settingsAddSection = new XmlWriterSettings();
            settingsAddSection.CheckCharacters = true;
            settingsAddSection.CloseOutput = true;
            settingsAddSection.OmitXmlDeclaration = true;
            StringBuilder xmlAddValueSection = new StringBuilder(string.Empty);

            if (addSectionId != null)
            {
                using (XmlWriter writer = XmlWriter.Create(xmlAddValueSection, settingsAddSection))
                {
                    writer.WriteStartElement("addsections");
                    // Added sections also carry AddType and the free-text RequestNote. The writer
                    // escapes the note text, and CheckCharacters rejects characters XML cannot
                    // hold.
                    foreach (OnlineSignupSave item in addSectionId)
                    {
                        writer.WriteStartElement("addsection");
                        writer.WriteAttributeString("id", item.LeadSectionId.ToString());
                        writer.WriteAttributeString("addtype", item.AddType.ToString());
                        writer.WriteAttributeString("note", item.RequestNote);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.Close();
                }
            }


            DbProviderFactory.GetDbProvider(schoolId).OnlineSignupBulkSave(xmlValueStudent.ToString(), xmlValueGrade.ToString(),
            xmlValueSection.ToString(), xmlAddValueSection.ToString(), loggedInUserId, masterUserId, levelNum,schoolYearLabel);

        }
        public static void OnlineSignupSelectionSave(
            int schoolId
            ,int studentUserId
            ,int LeadSectionId
            ,int ActionInd
            ,string RequestNote
            ,int durationId
            ,int RequestOrder
            ,int masterUserId
            ,int loggedInUserId
            ,bool byPass
            ,List<sellaRel.nP3Engine.Persona> personas)
        {
            // A failed check throws cBLAuthorizationException, so callers learn that nothing was written.
            if (byPass || loggedInUserId == studentUserId || AccessFuncs.IsParent(schoolId, loggedInUserId, studentUserId, personas))
            {
                DbProviderFactory.GetDbProvider(schoolId).OnlineSignupSelectionSave(studentUserId, LeadSectionId, 
                    ActionInd, RequestNote, durationId, RequestOrder, masterUserId, loggedInUserId);
            }
            else
            {
                throw (new cBLAuthorizationException("Invalid Access"));
            }
        }

        public static void OnlineSignupSelectionAlternateSave(
            int schoolId
            , int studentUserId
            , int requestLeadSectionId
            ,int alternateLeadSectionId
            ,int? alternatePreferenceOrder
            ,int masterUserId
            ,int loggedInUserId
            ,bool byPass
            ,List<sellaRel.nP3Engine.Persona> personas)
        {
            if (byPass || loggedInUserId == studentUserId || AccessFuncs.IsParent(schoolId, loggedInUserId, studentUserId, personas))
            {
                // alternatePreferenceOrder is passed through unchanged, even when null.
                DbProviderFactory.GetDbProvider(schoolId).OnlineSignupSelectionAlternateSave(studentUserId, requestLeadSectionId, 
                    alternateLeadSectionId, alternatePreferenceOrder, masterUserId);
            }
            else
            {
                throw (new cBLAuthorizationException("Invalid Access"));
            }
        }


        // Members that only OnlineSignupSave.2.cs had (that copy stays out of the build).
        public static void OnlineSignupBulkSave(int schoolId, List<OnlineSignupSave> studentUserId, List<OnlineSignupSave> gradeId, List<OnlineSignupSave> sectionId, List<OnlineSignupSave> addSectionId, int loggedInUserId, int masterUserId, int? levelNum)
        {
            var settings = new XmlWriterSettings
            {
                CheckCharacters = true
                ,
                CloseOutput = true
                ,
                OmitXmlDeclaration = true
            };

            StringBuilder students = new StringBuilder(String.Empty);
            if (studentUserId != null)
            {
                XmlWriter xw = XmlWriter.Create(students, settings);
                xw.WriteStartElement("students");
                foreach (OnlineSignupSave item in studentUserId)
                {
                    xw.WriteStartElement("student");
                    xw.WriteAttributeString("id", item.StudentId.ToString());
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.Close();
            }

            var settings2 = new XmlWriterSettings
            {
                CheckCharacters = true
                ,
                CloseOutput = true
                ,
                OmitXmlDeclaration = true
            };

            StringBuilder grades = new StringBuilder(String.Empty);
            if (gradeId != null)
            {
                XmlWriter xw = XmlWriter.Create(grades, settings2);
                xw.WriteStartElement("grades");
                foreach (OnlineSignupSave item in gradeId)
                {
                    xw.WriteStartElement("grade");
                    xw.WriteAttributeString("id", item.GradeId.ToString());
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.Close();
            }
            
            var settingsSections = new XmlWriterSettings
            {
                CheckCharacters = true
                ,
                CloseOutput = true
                ,
                OmitXmlDeclaration = true
            };

            StringBuilder sections = new StringBuilder(String.Empty);
            if (sectionId != null)
            {
                XmlWriter xw = XmlWriter.Create(sections, settingsSections);
                xw.WriteStartElement("sections");
                foreach (OnlineSignupSave item in sectionId)
                {
                    xw.WriteStartElement("section");
                    xw.WriteAttributeString("id", item.LeadSectionId.ToString());
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.Close();
            }

            var settings3 = new XmlWriterSettings
            {
                CheckCharacters = true
                ,
                CloseOutput = true
                ,
                OmitXmlDeclaration = true
            };

            StringBuilder addsections = new StringBuilder(String.Empty);
            if (addSectionId != null)
            {
                XmlWriter xw = XmlWriter.Create(addsections, settings3);
                xw.WriteStartElement("addsections");
                foreach (OnlineSignupSave item in addSectionId)
                {
                    xw.WriteStartElement("addsection");
                    xw.WriteAttributeString("id", item.LeadSectionId.ToString());
                    xw.WriteAttributeString("addtype", item.AddType.ToString());
                    xw.WriteAttributeString("note", item.RequestNote);
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.Close();
            }

            ((IDbDataProviderForOnlineSignup)DbProviderFactory.GetDbProvider(schoolId))
                             .OnlineSignupBulkSave(students.ToString(), grades.ToString(), sections.ToString(), addsections.ToString(), loggedInUserId, masterUserId, levelNum);
        }
    }
}
