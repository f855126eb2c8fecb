using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using sellaRel;
using sellaRel.nBlExceptions;
using sellaRel.nContent;
using quateBex.nBusObjInterfaces.nGroups;
/*
 * Stores the bulletin board layout of a group: which content items sit in which row, column and
 * cell. LayoutSave and DefaultLayoutSave turn ContentItems into a BulletinBoard XML document with
 * BuildLayoutXML, set LayoutXml from it and hand the whole object to the school's provider. The
 * flags PublishBulletinBoard, ChangeLayout, CancelPending and ResetToDefault travel with the
 * object for the provider to act on. Default layouts are created, saved and removed through
 * separate provider calls.
 */
namespace sellaRel.nGroups
{
    using sellaRel.nContent;
    using quateBex;
    using quateBex.nBusObjInterfaces;
    using quateBex.nBusObjInterfaces.nGroups;
    using quateBex.nDalInterfaces;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;

    [DataContract]
    public class BulletinBoard : BaseObj, IBulletinBoard, IBaseObj
    {
        [DALColumn("bb_layout_id"), DataMember]
        public int BulletinBoardLayoutId { get; set; }

        [DataMember]
        public List<ContentItem> ContentItems { get; set; }

        [DataMember]
        public int LayoutId { get; set; }

        [DataMember]
        public int SectionId { get; set; }

        [DataMember, DALColumn("association_id")]
        public int AssociationId { get; set; }

        [DataMember]
        public string LayoutXml { get; set; }

        [DataMember]
        public bool PendingInd { get; set; }

        [DataMember]
        public bool ChangeLayout { get; set; }

        [DataMember]
        public bool PublishBulletinBoard { get; set; }

        [DataMember]
        public bool CancelPending { get; set; }

        [DataMember, DALColumn("association_desc")]
        public string AssociationDescription { get; set; }

        [DALColumn("level_num"), DataMember]
        public int LevelNum { get; set; }

        [DataMember, DALColumn("level_desc")]
        public string LevelDescription { get; set; }

        [DataMember, DALColumn("customized_ind")]
        public bool Customized { get; set; }

        [DataMember]
        public bool ResetToDefault { get; set; }

        /// <summary>
        /// LayoutXml is cleared first, so a publish or a layout change sends an empty string. Only
        /// a plain edit of the content placement sends the built XML.
        /// </summary>
        public int LayoutSave(int loggedInUserId)
        {
            this.LayoutXml = string.Empty;
            if (!this.PublishBulletinBoard && !this.ChangeLayout)
            {
                this.LayoutXml = this.BuildLayoutXML(false);
            }
            DbProviderFactory.GetDbProvider(school_id.Value).BulletinBoardLayoutSave(this, loggedInUserId);
            // Always returns 0, whatever the provider did.
            return 0;
        }

        public static List<BulletinBoard> DefaultBulletinBoardsGet(int schoolId, int userId)
        {
            return cCBO.FillList<BulletinBoard>(DbProviderFactory.GetDbProvider(schoolId).DefaultBulletinBoardsGet(userId));
        }

        public static List<ContentItem> BulletinBoardLayoutGet(int schoolId, int bulletinBoardId)
        {
            return cCBO.FillList<ContentItem>(DbProviderFactory.GetDbProvider(schoolId).BulletinBoardLayoutGet(bulletinBoardId));
        }

        public static List<ContentItem> BulletinBoardPossibleContentGet(int schoolId, int associationId)
        {
            return cCBO.FillList<ContentItem>(DbProviderFactory.GetDbProvider(schoolId).BulletinBoardPossibleContentGet(associationId));
        }

        public int DefaultLayoutSave()
        {
            // Built in default form: each item carries an unavailable flag in place of
            // content_index_id.
            this.LayoutXml = this.BuildLayoutXML(true);
            DbProviderFactory.GetDbProvider(school_id.Value).BulletinBoardDefaultLayoutSave(this);
            return 0;
        }

        public int DefaultLayoutCreate()
        {
            // Unlike the other save methods, this one returns the provider's integer result.
            return DbProviderFactory.GetDbProvider(school_id.Value).BulletinBoardCreateDefault(this);
        }

        public int DefaultLayoutRemove()
        {
            DbProviderFactory.GetDbProvider(school_id.Value).BulletinBoardRemoveDefault(this);
            return 0;
        }

        protected string BuildLayoutXML(bool defaultLayout)
        {
            // Each content item becomes one Data element. Content 12 at row 0, column 1, cell 2
            // gives <Data content_id="12" row_index="0" col_index="1" cell_index="2" ... /> inside
            // <BulletinBoard>.
            StringBuilder output = new StringBuilder("");
            XmlWriterSettings settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("BulletinBoard");
                    // A null ContentItems throws NullReferenceException here, which the catch
                    // below takes.
                    foreach (ContentItem item in this.ContentItems)
                    {
                        writer.WriteStartElement("Data");
                        writer.WriteAttributeString("content_id", item.ContentId.ToString());
                        writer.WriteAttributeString("row_index", item.RowIndex.ToString());
                        writer.WriteAttributeString("col_index", item.ColumnIndex.ToString());
                        writer.WriteAttributeString("cell_index", item.CellIndex.ToString());
                        // The generic_settings attribute is left out when the settings are null or
                        // empty.
                        if (!string.IsNullOrEmpty(item.GenericSettings))
                        {
                            writer.WriteAttributeString("generic_settings", item.GenericSettings);
                        }
                        if (defaultLayout)
                        {
                            // Written as "1" or "0", never true or false.
                            if (item.Unavailable)
                            {
                                 writer.WriteAttributeString("unavailable", "1");
                            }
                            else
                            {
                                writer.WriteAttributeString("unavailable", "0");
                            }
                        }
                        else
                        {
                            // Only layouts that are not default carry content_index_id.
                            writer.WriteAttributeString("content_index_id", item.ContentIndexId.ToString());
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
                catch (Exception)
                {
                    // Any exception while writing is swallowed, and the text built so far is
                    // removed.
                    output.Remove(0, output.Length);
                }
            }
            return output.ToString();
        }

        // Members that only BulletinBoard.2.cs had (that copy stays out of the build).
         

        protected string BuildLayoutXML()
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriter xmlWriter = null;
            XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            xmlWriter = XmlWriter.Create(sb, settings);
            try
            {
                // Build Xml String with XmlWriter object: writestartelement, attr, endattr, / writeendelement
                // Attributes need to be encoded
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("BulletinBoard");

                foreach (ContentItem iItem in ContentItems)
                {
                    xmlWriter.WriteStartElement("Data");
                    xmlWriter.WriteAttributeString("content_id", iItem.ContentId.ToString());
                    xmlWriter.WriteAttributeString("content_index_id", iItem.ContentIndexId.ToString());
                    xmlWriter.WriteAttributeString("row_index", iItem.RowIndex.ToString());
                    xmlWriter.WriteAttributeString("col_index", iItem.ColumnIndex.ToString());
                    xmlWriter.WriteAttributeString("cell_index", iItem.CellIndex.ToString());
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
                sb.Remove(0, sb.Length);
            }
            return sb.ToString();
        }
    }
}
