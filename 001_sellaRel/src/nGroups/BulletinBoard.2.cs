/*
 * Holds a bulletin board's layout settings and content items, and saves them through the school's
 * bulletin-board data provider. LayoutSave decides whether the content must be serialized. Only a
 * plain content update, with neither publishing nor a layout change, gets LayoutXml rebuilt from
 * ContentItems by BuildLayoutXML; otherwise LayoutXml is sent empty. The provider receives the
 * whole object, so every property it needs must be set before LayoutSave is called.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Xml;

using quateBex;

using clEnum;
using quateBex.nDalInterfaces;
using sellaRel;
using sellaRel.nBlServices;
using sellaRel.nBlExceptions;
using sellaRel.nContent;
using quateBex.nBusObjInterfaces.nGroups;

namespace sellaRel.nGroups
{
    public class BulletinBoard : BaseObj, IBulletinBoard
    {
        #region Declarations
        /// <summary>
        /// Read only by BuildLayoutXML, where each item becomes one Data element in list order.
        /// </summary>
        private List<ContentItem> _contentItems;
        
        private int _LayoutId;
        private int _SectionId;
        private int _AssociationId;
        private string _layoutXml;

        private bool _pendingInd;
        private bool _changeLayout;
        /// <summary>
        /// Together with _changeLayout, this decides in LayoutSave whether LayoutXml is rebuilt or
        /// left empty.
        /// </summary>
        private bool _publishBulletinBoard;
        private bool _cancelPending;

        #endregion

        #region Properties

        public List<ContentItem> ContentItems
        {
            get { return _contentItems; }
            set { _contentItems = value; }
        }

        public int LayoutId 
        {
            get { return _LayoutId; }
            set { _LayoutId = value; }
        }

        public int SectionId
        {
            get { return _SectionId; }
            set { _SectionId = value; }
        }

        public int AssociationId 
        {
            get { return _AssociationId; }
            set { _AssociationId = value; }
        }

        public string LayoutXml 
        {
            get { return _layoutXml; }
            set { _layoutXml = value; }
        }

        public bool PendingInd 
        {
            get { return _pendingInd; }
            set { _pendingInd = value; }
        }

        public bool ChangeLayout 
        {
            get { return _changeLayout; }
            set { _changeLayout = value; }
        }

        public bool PublishBulletinBoard
        {
            get { return _publishBulletinBoard; }
            set { _publishBulletinBoard = value; }
        }

        public bool CancelPending
        {
            get { return _cancelPending; }
            set { _cancelPending = value; }
        }

        #endregion
        
        #region Methods

        public int LayoutSave(int loggedInUserId)
        {
            // Cleared first so that a value left from an earlier call never reaches the provider
            // when publishing or changing the layout.
            LayoutXml = string.Empty;
            if (!_publishBulletinBoard && !_changeLayout)
            {
                // update contentXml if just updating content
                LayoutXml = BuildLayoutXML();
            }

            ((IDbDataProviderForBulletinBoard) DbProviderFactory.GetDbProvider(this.school_id.Value))
                .BulletinBoardLayoutSave(this, loggedInUserId);
            
            // The result is 0 whatever the provider call does; failures show up only as exceptions
            // from that call.
            return 0;
        }

        #endregion
         
        #region Private Methods

        protected string BuildLayoutXML()
        {
            // The writer fills this builder, and its text is complete only after Close flushes the
            // writer, which is why ToString is read after the try block.
            StringBuilder sb = new StringBuilder("");
            XmlWriter xmlWriter = null;
            XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            // With CheckCharacters on, an invalid XML character in any value throws, and the catch
            // turns that into an empty result.
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            xmlWriter = XmlWriter.Create(sb, settings);
            try
            {
                // Build Xml String with XmlWriter object: writestartelement, attr, endattr, / writeendelement
                // Attributes need to be encoded
                xmlWriter.WriteStartDocument();
                // For one item with ContentId 5, ContentIndexId 2, RowIndex 0, ColumnIndex 1,
                // CellIndex 3 and no GenericSettings, the output is <BulletinBoard><Data
                // content_id="5" content_index_id="2" row_index="0" col_index="1" cell_index="3"
                // /></BulletinBoard>. No declaration is written because OmitXmlDeclaration is set,
                // and an empty list gives <BulletinBoard />.
                xmlWriter.WriteStartElement("BulletinBoard");

                foreach (ContentItem iItem in ContentItems)
                {
                    xmlWriter.WriteStartElement("Data");
                    xmlWriter.WriteAttributeString("content_id", iItem.ContentId.ToString());
                    xmlWriter.WriteAttributeString("content_index_id", iItem.ContentIndexId.ToString());
                    xmlWriter.WriteAttributeString("row_index", iItem.RowIndex.ToString());
                    xmlWriter.WriteAttributeString("col_index", iItem.ColumnIndex.ToString());
                    xmlWriter.WriteAttributeString("cell_index", iItem.CellIndex.ToString());
                    // generic_settings is left out entirely for null or empty settings rather than
                    // written as an empty attribute.
                    if (!string.IsNullOrEmpty(iItem.GenericSettings))
                    {
                        xmlWriter.WriteAttributeString("generic_settings", iItem.GenericSettings);
                    }
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                xmlWriter.Close();
            }
            catch (Exception)
            {
                // Any failure, including a null ContentItems list, yields an empty string instead
                // of partial XML, so LayoutSave then sends an empty LayoutXml.
                sb.Remove(0, sb.Length);
            }
            return sb.ToString();
        }

        #endregion
    }
}
