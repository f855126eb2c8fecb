/*
 * Sends a school's section list and content items to the content provider as two XML strings for
 * ImportExistingContent. SectionList is a comma-separated string of section ids, and ContentItems
 * holds the content groups. Both must be set before the import runs, because each XML builder
 * reads one of them without checking for null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Runtime.Serialization;

using sellaRel;
using sellaRel.nCommon;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using clEnum;
using quateBex;
using quateBex.SqlProvider;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class SectionContent : BaseObj
    {
        #region Properties
        private string _sectionList;
        public string SectionList
        {
            get { return _sectionList; }
            set { _sectionList = value; }
        }

        private List<ContentGroup> _contentItems;
        public List<ContentGroup> ContentItems
        {
            get { return _contentItems; }
            set { _contentItems = value; }
        }

        
        #endregion Properties

        #region Methods

        #region public
        /// <summary>
        /// Builds the section XML first and the content XML second. It then passes both strings,
        /// with last_modify_user_id cast to int, to the provider for school_id.Value.
        /// </summary>
        public void ImportExistingContent()
        {
            ((quateBex.nDalInterfaces.IDbDataProviderForContent)DbProviderFactory.GetDbProvider(school_id.Value)).ImportExistingContent(getSectionXml(), getContentXml(), (int)last_modify_user_id);
        }
        #endregion public

        #region protected
        protected string getContentXml()
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriter w = null;
            // OmitXmlDeclaration means WriteStartDocument adds no XML declaration to the output,
            // so the string starts directly at the root element.
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };

            w = XmlWriter.Create(sb, xmlWriterSettings);

            w.WriteStartDocument();

            w.WriteStartElement("content");

            foreach (ContentGroup cg in ContentItems)
            {

                w.WriteStartElement("item");
                // Each group becomes one empty item element. Type is written as content_id, and
                // primary_ind is always "0".
                w.WriteAttributeString("content_id", cg.Type.ToString());
                w.WriteAttributeString("content_item_id", cg.ContentItemId.ToString());
                w.WriteAttributeString("group_id", cg.GroupId.ToString());
                w.WriteAttributeString("context_label_id", cg.ContextLabelId.ToString());
                w.WriteAttributeString("primary_ind", "0");
                w.WriteEndElement();

            }

            w.WriteEndElement();

            w.WriteEndDocument();

            // Close flushes the writer into the StringBuilder. Without it, ToString could return
            // output that is cut short.
            w.Close();

            return sb.ToString();
        }

        protected string getSectionXml()
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriter w = null;
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };

            w = XmlWriter.Create(sb, xmlWriterSettings);

            w.WriteStartDocument();

            w.WriteStartElement("sections");
            // The split does not trim or drop entries. For example, "3,5,8" gives three section
            // elements, while "3, 5" gives the ids "3" and " 5".
            string[] sList = SectionList.Split(',');
            foreach (string s in sList)
            {
                w.WriteStartElement("section");
                w.WriteAttributeString("section_id", s);
                w.WriteEndElement();
            }

            w.WriteEndElement();

            w.WriteEndDocument();

            w.Close();

            return sb.ToString();
        }

        #endregion protected

        
        #endregion Methods
    }

}
