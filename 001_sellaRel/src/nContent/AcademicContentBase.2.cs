/*
 * Defines the shared shape of academic content items: serializable data fields, several mapped to
 * storage columns, plus working state hidden from the web API for group assignment and attachment
 * handling. Derived types get two helpers. BuildGroupsXML turns the Groups list into an XML
 * string. UpdateAttachment rebuilds the stored attachment name from Id, Timestamp and
 * AttachmentExtension when SaveAttachment is set, so Id must already be assigned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using sellaRel.nBlExceptions;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex;
using clEnum.nDALEnums;
using clEnum;
using clEnum.nParams;
using System.Runtime.Serialization;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public abstract class AcademicContentBase : BaseObj, IAcademicContent
    {
        #region Properties

        #region DataProperties

        [DataMember]
        public int Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("short_description")]
        public string ShortDescription { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Attachment { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("publish_date")]
        public DateTime PublishDate { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("expire_date")]
        public DateTime ExpireDate { get; set; }

        [WebApiNotExposed]
        [DALColumn("shared_ind")]
        public bool SharedInd { get; set; }

        #endregion

        #region Non Properties

        [WebApiNotExposed]
        public List<ContentGroup> Groups { get; set; }

        [WebApiNotExposed]
        public Boolean SaveAttachment { get; set; }
        [WebApiNotExposed]
        public Boolean DeleteAttachment { get; set; }
        [WebApiNotExposed]
        public String AttachmentExtension { get; set; }

        [WebApiNotExposed]
        public String Timestamp { get; set; }

        [WebApiNotExposed]
        public String OriginalAttachment { get; set; }

        #endregion

        #endregion

        #region Methods

        #region Non Public Methods

        /// <summary>
        /// Writes one Data element per ContentGroup, in list order, under a Groups root; for
        /// example, a selected group with context value 7 and no dates gives &lt;Groups&gt;&lt;Data
        /// ContextValue="7" Selected="1" /&gt;&lt;/Groups&gt;. No XML declaration is written even
        /// though WriteStartDocument is called. A null Groups list makes the loop throw. That
        /// exception, like any writer error, is rethrown after the buffer is emptied, so callers
        /// get either a complete string or an exception.
        /// </summary>
        protected string BuildGroupsXML()
        {
            StringBuilder sb = new StringBuilder("");
            // Dates use the fixed en-US short date pattern (month/day/year), so the text does not
            // depend on the server's culture.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-us");
            System.Xml.XmlWriter xw = null;
            System.Xml.XmlWriterSettings xws = new System.Xml.XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            xw = System.Xml.XmlWriter.Create(sb, xws);

            try
            {

                xw.WriteStartDocument();
                xw.WriteStartElement("Groups");

                foreach (ContentGroup item in this.Groups)
                {
                    xw.WriteStartElement("Data");
                    xw.WriteAttributeString("ContextValue", item.ContextValue.ToString());

                    if (item.Selected)
                    {
                        xw.WriteAttributeString("Selected", "1");
                    }
                    else
                    {
                        xw.WriteAttributeString("Selected", "0");
                    }

                    // DateTime.MinValue marks an unset date, and the attribute is then left out,
                    // so Date1 or Date2 appear only when a real date exists.
                    if (item.PublishDate != DateTime.MinValue)
                    {
                        xw.WriteAttributeString("Date1", item.PublishDate.ToString("d", ci));
                    }

                    if (item.ExpireDate != DateTime.MinValue)
                    {
                        xw.WriteAttributeString("Date2", item.ExpireDate.ToString("d", ci));
                    }

                    xw.WriteEndElement();
                }

                xw.WriteEndElement();
                xw.WriteEndDocument();
                xw.Close();

            }
            catch (Exception)
            {
                sb.Remove(0, sb.Length);
                throw;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Only acts when SaveAttachment is true; otherwise Attachment keeps its value. With prefix
        /// "doc", Id 12, Timestamp "T1" and AttachmentExtension ".pdf", the name becomes
        /// "doc_12_T1.pdf". A null Timestamp or extension adds nothing to the result, per C# string
        /// concatenation.
        /// </summary>
        protected void UpdateAttachment(string prefix)
        {
            if (SaveAttachment)
            {
                Attachment = prefix + "_" + Id.ToString() + "_" + Timestamp + AttachmentExtension;
            }
        }

        #endregion

        #endregion
    }
}
