/*
 * Saves students' online signup choices by turning ordered ids and item lists into small XML
 * strings and passing them, along with the plain parameters, to the school's signup data provider.
 * Instances serve only as carriers in the bulk calls, where one or two properties are read from
 * each item. The per-student methods allow the write when byPass is set, when the logged-in user
 * is the student, or when AccessFuncs.IsParent confirms a parent link, and otherwise throw
 * cBLAuthorizationException. The bulk methods call the provider directly. Every XML string is
 * written with settings that omit the declaration, so it starts at the root element.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Runtime.Serialization;

using quateBex;
using sellaRel.nPortfolio;
using quateBex.SPBase;
using quateBex.nDalInterfaces;
using clEnum;
using quateBex.nBusObjInterfaces;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using sellaRel.nP3Engine;
using quateBex.nBusObjInterfaces.nOnlineForm;

using System.IO;

namespace sellaRel.nOnlineSignup
{
    /// <summary>
    /// Holds one item of a bulk request. Which properties matter depends on the list the item is
    /// in: StudentId for students, LeadSectionId and Sort for recommended sections, and
    /// LeadSectionId, AddType and RequestNote for added sections.
    /// </summary>
    public class OnlineSignupSave : BaseObj
    {
        #region Declarations

        private int _LeadSectionId;
        [DataMember]
        public int LeadSectionId
        {
            get { return _LeadSectionId; }
            set { _LeadSectionId = value; }
        }

        private int _RequestOrder;
        [DataMember]
        public int RequestOrder
        {
            get { return _RequestOrder; }
            set { _RequestOrder = value; }
        }

        private int _StudentId;
        [DataMember]
        public int StudentId
        {
            get { return _StudentId; }
            set { _StudentId = value; }
        }

        /// <summary>
        /// Written as the sort attribute beside LeadSectionId in OnlineSignupRecommendBulkSave.
        /// </summary>
        private int _Sort;
        [DataMember]
        public int Sort
        {
            get { return _Sort; }
            set { _Sort = value; }
        }

        private int _GradeId;
        [DataMember]
        public int GradeId
        {
            get { return _GradeId; }
            set { _GradeId = value; }
        }

        /// <summary>
        /// Written as the addtype attribute of an addsection element in OnlineSignupBulkSave.
        /// </summary>
        private int _AddType;
        [DataMember]
        public int AddType
        {
            get { return _AddType; }
            set { _AddType = value; }
        }

        /// <summary>
        /// Written as the note attribute of an addsection element; XmlWriter escapes any markup
        /// characters in it.
        /// </summary>
        private string _RequestNote;
        [DataMember]
        public string RequestNote
        {
            get { return _RequestNote; }
            set { _RequestNote = value; }
        }
        #endregion Declarations

        /// <summary>
        /// Builds the XML before checking access, then either saves it or throws. Positions are
        /// 1-based: a requestOrder of 12 and 40 becomes order id 12 num 1 and order id 40 num 2
        /// under an ordernums root.
        /// </summary>
        public static void OnlineSignupSelectionOrderSave(int schoolId, int studentUserId, string[] requestOrder, int masterUserId,
                            List<nP3Engine.Persona> personas, int loggedInUserId, bool byPass)
        {
            var settings = new XmlWriterSettings
                               {
                                   CheckCharacters = true
                                   , CloseOutput = true
                                   , OmitXmlDeclaration = true
                               };

            // Stays empty when requestOrder is null, so the provider receives an empty string. An
            // empty array instead yields an empty ordernums element.
            StringBuilder ordernums = new StringBuilder(String.Empty);
            if (requestOrder != null)
            {
                // CheckCharacters makes the writer throw on characters that XML does not allow, so
                // an id containing one fails before any database call.
                XmlWriter xw = XmlWriter.Create(ordernums, settings);
                xw.WriteStartElement("ordernums");
                for (var oCtr = 0; oCtr < requestOrder.Length; oCtr++)
                {
                    xw.WriteStartElement("order");
                    xw.WriteAttributeString("id", requestOrder[oCtr]);
                    xw.WriteAttributeString("num", (oCtr + 1).ToString());
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                // Close flushes the writer into the StringBuilder; reading ordernums before this
                // could miss buffered output.
                xw.Close();
            }

            // The checks short-circuit, so IsParent is consulted only when the call is neither
            // bypassed nor made by the student.
            if (byPass || loggedInUserId == studentUserId || AccessFuncs.IsParent(schoolId, loggedInUserId, studentUserId, personas))
            {
                ((IDbDataProviderForOnlineSignup)DbProviderFactory.GetDbProvider(schoolId))
                                 .OnlineSignupSelectionOrderSave(studentUserId, ordernums.ToString(), masterUserId);
            }
            else
            {
                throw new cBLAuthorizationException("Invalid Access");
            }
        }

        /// <summary>
        /// Follows the same build, check and save steps as OnlineSignupSelectionOrderSave. The
        /// alternate ids are numbered from 1, and the request's lead section id is passed alongside
        /// them.
        /// </summary>
        public static void OnlineSignupSelectionAlternateOrderSave(int schoolId, int studentUserId, int requestLeadSectionId, string[] alternateRequestOrder, int masterUserId,
                             List<nP3Engine.Persona> personas, int loggedInUserId, bool byPass)
        {
            var settings = new XmlWriterSettings
            {
                CheckCharacters = true
                ,
                CloseOutput = true
                ,
                OmitXmlDeclaration = true
            };

            StringBuilder alternateordernums = new StringBuilder(String.Empty);
            
            if (alternateRequestOrder != null)
            {
                XmlWriter xw = XmlWriter.Create(alternateordernums, settings);
                xw.WriteStartElement("ordernums");
                for (var oCtr = 0; oCtr < alternateRequestOrder.Length; oCtr++)
                {
                    xw.WriteStartElement("order");
                    xw.WriteAttributeString("id", alternateRequestOrder[oCtr]);
                    xw.WriteAttributeString("num", (oCtr + 1).ToString());
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.Close();
            }

            if (byPass || loggedInUserId == studentUserId || AccessFuncs.IsParent(schoolId, loggedInUserId, studentUserId, personas))
            {
                ((IDbDataProviderForOnlineSignup)DbProviderFactory.GetDbProvider(schoolId))
                                 .OnlineSignupSelectionAlternateOrderSave(studentUserId, requestLeadSectionId, alternateordernums.ToString(), masterUserId);
            }
            else
            {
                throw new cBLAuthorizationException("Invalid Access");
            }
        }

        /// <summary>
        /// Despite their names, both list parameters hold OnlineSignupSave items: students are
        /// written from StudentId, and sections from LeadSectionId with Sort. A null list sends an
        /// empty string for its part. bulkType is passed through unchanged.
        /// </summary>
        public static void OnlineSignupRecommendBulkSave(int schoolId, List<OnlineSignupSave> studentUserId, List<OnlineSignupSave> leadSectionId, int loggedInUserId, int masterUserId, int bulkType)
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

            StringBuilder sections = new StringBuilder(String.Empty);
            if (leadSectionId != null)
            {
                XmlWriter xw = XmlWriter.Create(sections, settings2);
                xw.WriteStartElement("sections");
                foreach (OnlineSignupSave item in leadSectionId)
                {
                    xw.WriteStartElement("section");
                    xw.WriteAttributeString("id", item.LeadSectionId.ToString());
                    xw.WriteAttributeString("sort", item.Sort.ToString());
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.Close();
            }

            ((IDbDataProviderForOnlineSignup)DbProviderFactory.GetDbProvider(schoolId))
                             .OnlineSignupRecommendBulkSave(students.ToString(), sections.ToString(), loggedInUserId, masterUserId, bulkType);
        }

        /// <summary>
        /// Builds four XML strings, one per list, and sends them in a single provider call; each
        /// null list becomes an empty string. sectionId and addSectionId both write LeadSectionId
        /// as the id, and only addsection elements carry addtype and note.
        /// </summary>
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
                    // XmlWriter escapes RequestNote, so quotes or ampersands in a note arrive as
                    // attribute data.
                    xw.WriteAttributeString("note", item.RequestNote);
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.Close();
            }

            ((IDbDataProviderForOnlineSignup)DbProviderFactory.GetDbProvider(schoolId))
                             .OnlineSignupBulkSave(students.ToString(), grades.ToString(), sections.ToString(), addsections.ToString(), loggedInUserId, masterUserId, levelNum);
        }

        /// <summary>
        /// The single-selection counterpart of the order save. It applies the same access rule,
        /// then passes every argument except schoolId, byPass and personas straight to the
        /// provider.
        /// </summary>
        public static void OnlineSignupSelectionSave(int schoolId, int studentUserId, int LeadSectionId, 
                            int ActionInd, string RequestNote, int durationId, int RequestOrder, int masterUserId, 
                            int loggedInUserId, bool byPass, List<nP3Engine.Persona> personas)
        {
            if (byPass || loggedInUserId == studentUserId || AccessFuncs.IsParent(schoolId, loggedInUserId, studentUserId, personas))
            {
                ((IDbDataProviderForOnlineSignup)DbProviderFactory.GetDbProvider(schoolId))
                                 .OnlineSignupSelectionSave(studentUserId, LeadSectionId, ActionInd, RequestNote, durationId, RequestOrder, masterUserId, loggedInUserId);
            }
            else
            {
                throw new cBLAuthorizationException("Invalid Access");
            }
        }

        /// <summary>
        /// Passes alternatePreferenceOrder through as nullable. Unlike in
        /// OnlineSignupSelectionSave, loggedInUserId is used only for the access check and is not
        /// sent to the provider.
        /// </summary>
        public static void OnlineSignupSelectionAlternateSave(int schoolId, int studentUserId, int requestLeadSectionId, int alternateLeadSectionId, int? alternatePreferenceOrder,
                    int masterUserId, int loggedInUserId, bool byPass, List<nP3Engine.Persona> personas)
        {
            if (byPass || loggedInUserId == studentUserId || AccessFuncs.IsParent(schoolId, loggedInUserId, studentUserId, personas))
            {
                ((IDbDataProviderForOnlineSignup)DbProviderFactory.GetDbProvider(schoolId))
                                 .OnlineSignupSelectionAlternateSave(studentUserId, requestLeadSectionId, alternateLeadSectionId, alternatePreferenceOrder, masterUserId);
            }
            else
            {
                throw new cBLAuthorizationException("Invalid Access");
            }
        }
    }
}
