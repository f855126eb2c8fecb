/*
 * Imports existing content items into one or more site sections by sending two XML documents to
 * the content data provider. SectionList, a comma-separated list of section ids, becomes a
 * sections document, and ContentItems becomes a content document. Both are built in memory and
 * passed, with the last modifying user, to ImportExistingContent. school_id, last_modify_user_id,
 * SectionList and ContentItems must all be set before the call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class SectionContent : BaseObj
    {
        #region - Attributes -
        private string _sectionList;
        private List<ContentGroup> _contentItems;
        #endregion

        #region - Properties -
        public string SectionList
        {
            get { return _sectionList; }
            set { _sectionList = value; }
        }

        public List<ContentGroup> ContentItems
        {
            get { return _contentItems; }
            set { _contentItems = value; }
        }
        #endregion

        #region - Methods -
        public void ImportExistingContent()
        {
            // school_id.Value and last_modify_user_id.Value throw InvalidOperationException when
            // either is unset.
            IDbDataProviderForContent dataProvider =
                (IDbDataProviderForContent)DbProviderFactory.GetDbProvider(school_id.Value);

            dataProvider.ImportExistingContent(
                                                this.getSectionXml(),
                                                this.getContentXml(),
                                                last_modify_user_id.Value
                                                );
        }

        protected string getContentXml()
        {
            StringBuilder outputXML = new StringBuilder("");
            XmlWriterSettings wSettings = new XmlWriterSettings();
            // With CheckCharacters the writer throws on characters not allowed in XML.
            // OmitXmlDeclaration keeps the string free of an XML declaration, so it holds only the
            // content element.
            wSettings.CheckCharacters = true;
            wSettings.CloseOutput = true;
            wSettings.OmitXmlDeclaration = true;

            using (XmlWriter w = XmlWriter.Create(outputXML, wSettings))
            {
                w.WriteStartDocument();
                w.WriteStartElement("content");
                // A null ContentItems throws NullReferenceException here; an empty list gives an
                // empty content element.
                foreach (ContentGroup cg in this.ContentItems)
                {
                    w.WriteStartElement("item");
                    // Each group becomes one item element. content_id takes cg.Type through
                    // ToString, and primary_ind is always 0 for imported items.
                    w.WriteAttributeString("content_id", cg.Type.ToString());
                    w.WriteAttributeString("content_item_id", cg.ContentItemId.ToString());
                    w.WriteAttributeString("group_id", cg.GroupId.ToString());
                    w.WriteAttributeString("context_label_id", cg.ContextLabelId.ToString());
                    w.WriteAttributeString("primary_ind", "0");
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndDocument();
                // Close flushes the writer into the StringBuilder before ToString reads it; the
                // using block would also dispose the writer.
                w.Close();
            }

            return outputXML.ToString();
        }

        protected string getSectionXml()
        {
            StringBuilder outputXML = new StringBuilder("");
            XmlWriterSettings wSettings = new XmlWriterSettings();
            wSettings.CheckCharacters = true;
            wSettings.CloseOutput = true;
            wSettings.OmitXmlDeclaration = true;

            using (XmlWriter w = XmlWriter.Create(outputXML, wSettings))
            {
                w.WriteStartDocument();
                w.WriteStartElement("sections");
                // Split keeps empty entries and spaces, so "3,,5 " gives section ids 3, an empty
                // one and "5 " with a trailing space. A null SectionList throws
                // NullReferenceException.
                foreach (string s in this.SectionList.Split(','))
                {
                    w.WriteStartElement("section");
                    w.WriteAttributeString("section_id", s);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndDocument();
                w.Close();
            }

            return outputXML.ToString();
        }
        #endregion
    }
}
