/*
 * Abstract base for academic content published to groups, holding text, attachment, section and
 * date fields plus the list of ContentGroup selections. Subclasses call BuildGroupsXML to turn
 * Groups into one XML string for storage. They call UpdateAttachment to rebuild the stored
 * attachment name from a prefix, the Id, Timestamp and AttachmentExtension. Groups, the attachment
 * flags and the Id must be set before those helpers run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public abstract class AcademicContentBase : BaseObj, IAcademicContent
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string ShortDescription { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Attachment { get; set; }

        [DataMember]
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        [DataMember]
        [DALColumn("publish_date")]
        public DateTime PublishDate { get; set; }

        [DataMember]
        [DALColumn("expire_date")]
        public DateTime ExpireDate { get; set; }

        [WebApiNotExposed]
        [DALColumn("shared_ind")]
        public Boolean SharedInd { get; set; }

        [WebApiNotExposed]
        public List<ContentGroup> Groups { get; set; }

        [WebApiNotExposed]
        public Boolean SaveAttachment { get; set; }

        [WebApiNotExposed]
        public Boolean DeleteAttachment { get; set; }

        [WebApiNotExposed]
        public string AttachmentExtension { get; set; }

        [WebApiNotExposed]
        public string Timestamp { get; set; }

        [WebApiNotExposed]
        public string OriginalAttachment { get; set; }

        /// <summary>
        /// Builds an XML string describing the groups.
        /// <para>Groups XML is similar to: <c><![CDATA[ <Groups><Data ContextValue="290" Selected="1" /><Data ContextValue="296" Selected="0" Date1="6/4/2010" /> </Groups>]]></c></para>
        /// The date format is culture-invariant m/d/yyyy.  (en-US)
        /// </summary>
        protected String BuildGroupsXML()
        {
            StringBuilder sb = new StringBuilder("");
            System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-us");
            // OmitXmlDeclaration stops WriteStartDocument from emitting a declaration, so the
            // string starts at the Groups element.
            XmlWriterSettings settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Groups");
                    // A null Groups throws here, inside the try, and is passed on like any other
                    // failure.
                    foreach (ContentGroup cg in Groups)
                    {
                        writer.WriteStartElement("Data");
                        writer.WriteAttributeString("ContextValue", cg.ContextValue.ToString());
                        if (cg.Selected)
                        {
                            writer.WriteAttributeString("Selected", "1");
                        }
                        else
                        {
                            writer.WriteAttributeString("Selected", "0");
                        }
                        // DateTime.MinValue means no date, so the attribute is left out rather
                        // than writing year 1.
                        if (cg.PublishDate != DateTime.MinValue)
                        {
                            writer.WriteAttributeString("Date1", cg.PublishDate.ToString("d", provider));
                        }

                        if (cg.ExpireDate != DateTime.MinValue)
                        {
                            writer.WriteAttributeString("Date2", cg.ExpireDate.ToString("d", provider));
                        }
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
                catch (Exception)
                {
                    // Clears any partial XML and passes the exception on.
                    sb.Remove(0, sb.Length);
                    throw;
                }

                // The string is taken before the using block disposes the writer, so nothing
                // flushed at disposal after a failure reaches the result.
                return sb.ToString();
            }

        }


        /// <summary>
        /// Updates the instance's attachment value to point to a new value.
        /// </summary>
        /// <param name="prefix">String; prefix for new attachment path</param>
        protected void UpdateAttachment(String prefix)
        {
            if (this.SaveAttachment)
            {
                // Example: prefix "doc", Id 15, Timestamp "T1" and extension ".pdf" give
                // "doc_15_T1.pdf"; no separator is added before the extension, and a null
                // Timestamp or extension concatenates as empty.
                this.Attachment = prefix + "_" + this.Id.ToString() + "_" + this.Timestamp + this.AttachmentExtension;
            }
        }
    }
}
