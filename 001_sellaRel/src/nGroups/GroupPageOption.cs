/*
 * Holds the feed and vendor integration choices of a group page, loading them from the database
 * and saving them back. One instance acts as the container: GetGroupOptions fills its Feeds and
 * Integrations from two result sets. GroupOptionsSave turns both lists into XML and sends them
 * with AppAssociationGroupId, school_id and last_modify_user_id taken from that container. Each
 * list item is the same type but uses only the fields its XML needs: ContentId for feeds, VendorId
 * for integrations, and Enabled for both.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using quateBex;

namespace sellaRel.nGroups
{
    [DataContract]
    public class GroupPageOption : BaseObj
    {
        [DALColumn("aga_id"), DataMember]
        public int AppAssociationGroupId
        {
            get;
            set;
        }

        [DALColumn("content_id"), DataMember]
        public int ContentId
        {
            get;
            set;
        }

        [DALColumn("association_id"), DataMember]
        public int AssociationId
        {
            get;
            set;
        }

        [DALColumn("assignment_option"), DataMember]
        public int AssignmentOption
        {
            get;
            set;
        }

        [DALColumn("vendor_id"), DataMember]
        public int VendorId
        {
            get;
            set;
        }

        [DALColumn("vendor_name"), DataMember]
        public string VendorName
        {
            get;
            set;
        }

        /// <summary>
        /// Both XML builders write this back as enabled_ind 1 or 0.
        /// </summary>
        [DALColumn("selected"), DALColumn("enabled_ind"), DataMember]
        public bool Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// Feed choices of the container. Each item's ContentId and Enabled, plus AssignmentOption
        /// for one content id, go into the saved XML.
        /// </summary>
        [DataMember]
        public List<GroupPageOption> Feeds
        {
            get;
            set;
        }

        /// <summary>
        /// Integration choices of the container; each item contributes VendorId and Enabled to the
        /// saved XML.
        /// </summary>
        [DataMember]
        public List<GroupPageOption> Integrations
        {
            get;
            set;
        }

        public static GroupPageOption GetGroupOptions(int schoolId, string schoolYearLabel, int levelNum, int associationId, int? associationPK, int lastModfiedUserId)
        {
            GroupPageOption retval = new GroupPageOption();

            // The procedure returns feeds first and integrations second, so the NextResult call
            // between the two fills must keep this order.
            using (IDataReader idr = DbProviderFactory.GetDbProvider(schoolId).GroupPageOptionsGet(schoolYearLabel, levelNum, associationId, associationPK, lastModfiedUserId))
            {
                retval.Feeds = cCBO.FillList<GroupPageOption>(idr, false);
                idr.NextResult();
                retval.Integrations = cCBO.FillList<GroupPageOption>(idr, false);
            }
            return retval;
        }

        public void GroupOptionsSave()
        {

            // school_id and last_modify_user_id must be set before saving. An empty Feeds or
            // Integrations list is sent as an empty string.
            DbProviderFactory.GetDbProvider(this.school_id.Value).GroupPageOptionsSave(AppAssociationGroupId, buildFeedXml(), buildIntegrationXml(), this.last_modify_user_id.Value);
        }

        public string buildFeedXml()
        {
            string retval = string.Empty;

            // A null or empty Feeds list returns string.Empty rather than an empty feeds element.
            if (Feeds != null && Feeds.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();

                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                // With the declaration omitted, WriteStartDocument adds nothing, so the text
                // starts at the feeds element.
                settings.OmitXmlDeclaration = true;

                using (XmlWriter w = XmlWriter.Create(sb, settings))
                {
                    w.WriteStartDocument();

                    w.WriteStartElement("feeds");
                    foreach (GroupPageOption o in Feeds)
                    {
                        w.WriteStartElement("feed");
                        w.WriteAttributeString("content_id", o.ContentId.ToString());

                        if (o.Enabled)
                        {
                            w.WriteAttributeString("enabled_ind", "1");
                        }
                        else
                        {
                            w.WriteAttributeString("enabled_ind", "0");
                        }

                        // Only content id 58 gets an assignment_option attribute. An enabled item
                        // with ContentId 58 and AssignmentOption 2 becomes a feed element with
                        // content_id 58, enabled_ind 1 and assignment_option 2.
                        if (o.ContentId == 58)
                        {
                            w.WriteAttributeString("assignment_option", o.AssignmentOption.ToString());
                        }
                        w.WriteEndElement();
                    }

                    w.WriteEndElement();
                    w.WriteEndDocument();
                    w.Close();
                }

                retval = sb.ToString();
            }

            return retval;
        }

        public string buildIntegrationXml()
        {
            string retval = string.Empty;

            // A null or empty Integrations list returns string.Empty.
            if (Integrations != null && Integrations.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();

                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                using (XmlWriter w = XmlWriter.Create(sb, settings))
                {
                    w.WriteStartDocument();

                    w.WriteStartElement("vendors");
                    // Each vendor element carries only vendor_id and enabled_ind. For example, a
                    // disabled item with VendorId 4 is written with vendor_id 4 and enabled_ind 0,
                    // and all items sit inside one vendors element.
                    foreach (GroupPageOption o in Integrations)
                    {
                        w.WriteStartElement("vendor");
                        w.WriteAttributeString("vendor_id", o.VendorId.ToString());

                        if (o.Enabled)
                        {
                            w.WriteAttributeString("enabled_ind", "1");
                        }
                        else
                        {
                            w.WriteAttributeString("enabled_ind", "0");
                        }
                        w.WriteEndElement();
                    }

                    w.WriteEndElement();
                    w.WriteEndDocument();
                    w.Close();
                }

                retval = sb.ToString();
            }

            return retval;
        }

    }
}
