using System;
using System.Collections.Generic;
using System.Text;
using quateBex;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using System.Xml;

namespace sellaRel.nAcademics
{
    public class OfferSection : BaseObj
    {
        [DataMember]
        public Nullable<int> SectionId { get; set; }
        [DataMember]
        public Nullable<int> LeadSectionId { get; set; }
        [DataMember]
        public string SectionIdentifier { get; set; }
        [DataMember]
        public Nullable<int> BlockId { get; set; }
        [DataMember]
        public Nullable<int> RoomId { get; set; }
        [DataMember]
        public bool DeleteSection { get; set; }
        [DataMember]
        public List<OfferingSectionTeacher> TeacherList { get; set; }
        [DataMember]
        public List<OfferingSectionStudent> StudentList { get; set; }

        public class OfferingSectionTeacher
        {
            [DataMember]
            public int FacultyUserId { get; set; }
            [DataMember]
            public Nullable<int> Role { get; set; }
            [DataMember]
            public Nullable<bool> Head { get; set; }
        }

        public class OfferingSectionStudent
        {
            [DataMember]
            public int StudentUserId { get; set; }
            [DataMember]
            public DateTime EnrollDate { get; set; }
            [DataMember]
            public Nullable<int> DropType { get; set; }
            [DataMember]
            public Nullable<DateTime> DropDate { get; set; }
            [DataMember]
            public bool DeleteInd { get; set; }
        }


        public static void OfferSectionSave(int schoolId, int durationId, int offeringId, int parentSectionId, List<OfferSection> sectionList, int lastModifyUserId, bool singleSave)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            StringBuilder sb = new StringBuilder("");
            XmlWriter writer;
            if (null != sectionList)
            {
                writer = XmlWriter.Create(sb, settings);
                writer.WriteStartElement("sections");
                foreach (OfferSection section in sectionList)
                {
                    writer.WriteStartElement("section");
                    writer.WriteAttributeString("sid", section.SectionId.ToString());
                    writer.WriteAttributeString("lsid", section.LeadSectionId.ToString());
                    if (!string.IsNullOrEmpty(section.SectionIdentifier)) { writer.WriteAttributeString("identifier", section.SectionIdentifier); }
                    if (section.BlockId != null) { writer.WriteAttributeString("block_id", section.BlockId.ToString()); }
                    if (section.RoomId != null) { writer.WriteAttributeString("room_id", section.RoomId.ToString()); }
                    if (section.DeleteSection) { writer.WriteAttributeString("rmv", "true"); }

                    writer.WriteStartElement("Groupowners");
                    foreach (OfferingSectionTeacher teacher in section.TeacherList)
                    {
                        if (teacher.FacultyUserId > 0)
                        {
                            writer.WriteStartElement("Groupowner");
                            writer.WriteAttributeString("user_id", teacher.FacultyUserId.ToString());
                            writer.WriteAttributeString("type", teacher.Role.ToString());
                            writer.WriteAttributeString("head", teacher.Head.ToString());
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();

                    writer.WriteStartElement("members");
                    foreach (OfferingSectionStudent student in section.StudentList)
                    {
                        if (student.StudentUserId > 0)
                        {
                            writer.WriteStartElement("member");
                            writer.WriteAttributeString("user_id", student.StudentUserId.ToString());
                            writer.WriteAttributeString("enroll_date", student.EnrollDate.ToShortDateString());
                            writer.WriteAttributeString("delete_ind", student.DeleteInd.ToString());
                            if (student.DeleteInd)
                            {
                                writer.WriteAttributeString("drop_type", student.DropType.ToString());
                                writer.WriteAttributeString("drop_date", student.DropDate.ToString());
                            }
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();

                    writer.WriteEndElement(); //End Section  
                }
                writer.WriteEndElement();//End Sections
                writer.Close();
            }

            DbProviderFactory.GetDbProvider(schoolId).OfferSectionSave(durationId, offeringId, parentSectionId, sb.ToString(), lastModifyUserId, singleSave);
        }
    }
}
