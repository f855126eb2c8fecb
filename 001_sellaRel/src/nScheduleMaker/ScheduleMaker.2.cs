/*
 * Holds one section's placement (faculty, plus an optional block and room) and offers static saves
 * for the schedule maker. ScheduleMakerSectionSave turns a list of these objects into a sections
 * XML string and passes it, with the duration and offering ids, to the schedule-maker data
 * provider. The two job methods pass their arguments to the provider unchanged. Each call gets its
 * provider from the school id it is given.
 */
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using clEnum;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace sellaRel.nScheduleMaker
{
    public class ScheduleMaker : BaseObj
    {
        [DataMember]
        public Int32 SectionId { get; set; }

        [DataMember]
        public String SectionIdentifier { get; set; }

        [DataMember]
        public Int32 FacultyUserId { get; set; }

        [DataMember]
        public Int32? BlockId { get; set; }

        [DataMember]
        public Int32? RoomId { get; set; }

        public static void ScheduleMakerSectionSave(Int32 schoolId, Int32 durationId, Int32 offeringId, List<ScheduleMaker> sectionList, int masterUserId)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // With CheckCharacters on, the writer throws on characters that XML does not allow,
            // for example in SectionIdentifier, instead of writing them.
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            // Stays empty when sectionList is null, so the provider then receives an empty string
            // rather than a sections document. An empty list instead yields <sections />.
            StringBuilder sb = new StringBuilder(String.Empty);
            XmlWriter writer;

            if (sectionList != null)
            {
                // start Xml writer and root element
                writer = XmlWriter.Create(sb, settings);
                writer.WriteStartElement("sections");

                foreach (ScheduleMaker d in sectionList)
                {
                    // begin section element
                    writer.WriteStartElement("section");
                    writer.WriteAttributeString("id", d.SectionId.ToString());


                    // Optional attributes are written only when present. Example: SectionId 5,
                    // identifier "A", FacultyUserId 9, BlockId 3 and RoomId null give <section
                    // id="5" identifier="A" faculty_user_id="9" block_id="3" />.
                    if (!String.IsNullOrEmpty(d.SectionIdentifier))
                        writer.WriteAttributeString("identifier", d.SectionIdentifier.ToString());

                    writer.WriteAttributeString("faculty_user_id", d.FacultyUserId.ToString());

                    if (d.BlockId.HasValue)
                        writer.WriteAttributeString("block_id", d.BlockId.ToString());

                    if (d.RoomId.HasValue)
                        writer.WriteAttributeString("room_id", d.RoomId.ToString());

                    // end section element
                    writer.WriteEndElement();
                }

                // end root, close writer
                writer.WriteEndElement();
                // Closing flushes the buffered output into sb. Reading sb before this point could
                // miss the end of the document.
                writer.Close();
            }

            var dp = (IDbDataProviderForScheduleMaker)DbProviderFactory.GetDbProvider(schoolId);
            dp.ScheduleMakerSectionSave(durationId, offeringId, sb.ToString(), masterUserId);
        }

        public static void ScheduleMakerJobSave(Int32 schoolId, String schoolYearlabel, Int32 offeringTypeId, Int32 levelNum,Int32 durationId, int masterUserId)
        {
            var dp = (IDbDataProviderForScheduleMaker)DbProviderFactory.GetDbProvider(schoolId);
            dp.ScheduleMakerJobSave(schoolYearlabel, offeringTypeId, levelNum, durationId, masterUserId);
        }

        public static void ScheduleMakerJobViewLogSave(Int32 schoolId, int masterUserId)
        {
            var dp = (IDbDataProviderForScheduleMaker)DbProviderFactory.GetDbProvider(schoolId);
            dp.ScheduleMakerJobViewLogSave(masterUserId);
        }
    }
}
