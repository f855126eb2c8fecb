/*
 * Saves a topic and where it appears on the school site, through the data provider chosen by the
 * topic's school id. Create and update both hand the topic and an XML list of its groups to the
 * same save call, and delete optionally sends the groups to drop. Separate calls save the topic's
 * content layout and sort order, move one content item, set priorities, or attach existing topics
 * to a group. Each XML builder writes one root element with one child per list item. When a group
 * has no id of its own, the builders look up a group id by context label.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;

using sellaRel.nBlExceptions;
using Newtonsoft.Json;

namespace sellaRel.nContent
{
    /// <summary>
    /// Topic record mapped to the topic's database columns. It also carries a group list and a
    /// content item list, which the XML builders below turn into provider parameters.
    /// </summary>
    [DataContract()]
    public class Topic : BaseObj, ITopic
    {
        #region "Member Variables"

        #endregion

        #region "Public Interface"

        /// <summary>
        /// Must be positive before DeleteObject will run; BuildTopicsXml writes it as the topic_id
        /// attribute.
        /// </summary>
        [DALColumn("topic_id")]
        [DataMember]
        public Int32 TopicId { get; set; }

        [DALColumn("short_description")]
        [DataMember]
        public String ShortDescription { get; set; }

        [DALColumn("long_description")]
        [DataMember]
        public String LongDescription { get; set; }

        [DALColumn("thumb_filename")]
        [DataMember]
        public string ThumbFilename { get; set; }
        
        /// <summary>
        /// Source for every group XML builder; each entry becomes one Data element.
        /// </summary>
        [DataMember]
        public List<ContentGroup> Groups { get; set; }

        /// <summary>
        /// When 0, DeleteObject sends the group ids of Groups; any other value sends an empty group
        /// string. The value is passed to the provider either way.
        /// </summary>
        [DataMember]
        public int DeleteOption { get; set; }

        [DataMember]
        public int GroupId { get; set; }

        /// <summary>
        /// All contents that belong to the topic and this topic
        /// </summary>
        [DataMember]
        public List<ContentItem> ContentItems { get; set; }

        /// <summary>
        /// Not written by any XML builder here; SetPriorities and BuildSortXML take the index id
        /// from each ContentItem instead.
        /// </summary>
        [DataMember]
        public int TopicIndexId { get; set; }

        [DataMember]
        public int LayoutId { get; set; }
        
        /// <summary>
        /// Used only by MoveContentSave, as the section the moved item goes to.
        /// </summary>
        [DataMember]
        public int SectionId { get; set; }

        /// <summary>
        /// Used to Get the Group ID for the Topic
        /// </summary>
        [DataMember]
        public int ContextLabelId { get; set; }

        [DataMember]
        public string OldThumbFilename { get; set; }
        
        /// <summary>
        /// JsonIgnore keeps this out of Json.NET output, but DataMember still includes it in
        /// DataContract serialization; the same holds for the next three properties.
        /// </summary>
        [DataMember]
        [JsonIgnore]
        public string TempThumbFilename { get; set; }
        
        [DataMember]
        [JsonIgnore]
        public string NewThumbStamp { get; set; }

        [DataMember]
        [JsonIgnore]
        public string NewThumbExt { get; set; }

        [DataMember]
        [JsonIgnore]
        public bool HasThumb { get; set; }

        #endregion

        #region "Object Services"

        /// <summary>
        /// Fails with SchoolIdRequired before any provider call when school_id is null. Otherwise
        /// it returns whatever TopicSave returns, with the groups serialized by the instance
        /// BuildGroupsXML.
        /// </summary>
        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            if (this.school_id != null)
            {
                return ((IDbDataProviderForTopic)DbProviderFactory.GetDbProvider((int)this.school_id)).TopicSave(loggedInUserId, this.BuildGroupsXML(), this);
            }
            throw new cBLException("CreateObject cannot be called on an object without a school id.", ExceptionCode.SchoolIdRequired);
        }

        /// <summary>
        /// Same call as CreateObject; TopicSave gets the same arguments for a new topic and an
        /// existing one.
        /// </summary>
        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            if (this.school_id != null)
            {
                return ((IDbDataProviderForTopic)DbProviderFactory.GetDbProvider((int)this.school_id)).TopicSave(loggedInUserId, this.BuildGroupsXML(), this);
            }
            throw new cBLException("UpdateObject cannot be called on an object without a school id.", ExceptionCode.SchoolIdRequired);
        }
      
        /// <summary>
        /// Looks up a group id for a context label through the text provider. BuildGroupsXML and
        /// BuildGroupsXml use it when a group has no id of its own.
        /// </summary>
        public static int SectionTopicGroupIDGet(int schoolId, int contextLabelID) {
            return ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).TextGroupIDGet(contextLabelID, "TO");
        }

        #region Delete
        /// <summary>
        /// Deletes the Topic based on the Topic ID
        /// </summary>
        /// <exception cref="cBLException">cBLException is thrown if the Topic ID is not set.</exception>
        protected override int DeleteObject(int loggedInUserId)
        {
            
            //Ensure that the Topic ID is required
            if (TopicId <= 0)
            {
                // Rejects 0 and negative ids before any provider call.
                throw new cBLException("Topic ID is Required for Delete: " + this.GetType().Name, ExceptionCode.DBIDRequired);
            }
            // Stays empty unless DeleteOption is 0.
            string groupIDXml = string.Empty;
            //If the delete option is to only remove the selection.
            if (this.DeleteOption == 0) {
                groupIDXml = this.BuildDeleteGroupXML();
            }
            // The provider's result rows are loaded into ContentItems, replacing the earlier list;
            // the method itself always returns 0.
            this.ContentItems = cCBO.FillList<ContentItem>(((IDbDataProviderForTopic)DbProviderFactory.GetDbProvider((int)this.school_id)).TopicDelete(TopicId, groupIDXml, loggedInUserId, this.DeleteOption));
            return 0;
        }


        /// <summary>
        /// Sends the current layout of ContentItems, as serialized by BuildSortXML, for this topic.
        /// </summary>
        public int UpdateContentSort(int loggedInUserId) {

            if (this.school_id != null)
            {
                ((IDbDataProviderForTopic)DbProviderFactory.GetDbProvider((int)this.school_id)).TopicContentSortSave(this.TopicId, this.BuildSortXML(), loggedInUserId);
            }else{
                throw new cBLException("UpdateContentSort cannot be called on an object without a school id.", ExceptionCode.SchoolIdRequired);
            }
    
            return 0;
        
        }


        /// <summary>
        /// Links several existing topics in one provider call. The school id and group list are
        /// taken only from the first topic and applied to all of them. Nothing happens for a null
        /// or empty list, or when the first topic has no school id.
        /// </summary>
        public static void AddExisting(int loggedInUserId,List<Topic> topics) {

            if (topics != null && topics.Count > 0) {
                
                if (topics[0].school_id != null) {
                ((IDbDataProviderForTopic)DbProviderFactory.GetDbProvider((int)topics[0].school_id)).TopicIndexSave(loggedInUserId, Topic.BuildTopicsXml(topics), Topic.BuildGroupsXml(topics[0]));
                }
            
            }
        

        }

        /// <summary>
        /// Only the first entry of ContentItems is read, for its content id and content index id,
        /// together with this topic and SectionId.
        /// </summary>
        public Int32 MoveContentSave()
        {
            return ((IDbDataProviderForTopic)DbProviderFactory.GetDbProvider((int)this.school_id)).MoveContentSave(this.ContentItems[0].ContentId, this.TopicId, this.ContentItems[0].ContentIndexId, this.SectionId, (int)(this.last_modify_user_id));
        }




        /// <summary>
        /// Sends one sort element per content item, pairing its ContentIndexId with its SortOrder.
        /// If ContentItems is null, only the empty topics_sort root is sent.
        /// </summary>
        public void SetPriorities()
        {
            string listXml = string.Empty;
            StringBuilder xmlBuilder = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            using (XmlWriter writer = XmlWriter.Create(xmlBuilder, xmlSettings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("topics_sort");

                if (this.ContentItems != null)
                {
                    foreach (var temp in this.ContentItems)
                    {
                        writer.WriteStartElement("sort");
                        writer.WriteAttributeString("topic_index_id", temp.ContentIndexId.ToString());
                        writer.WriteAttributeString("sort_order", temp.SortOrder.ToString());
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Flushes the XML into the builder before it is read below.
                writer.Close();
            }

            listXml = xmlBuilder.ToString();
            ((IDbDataProviderForTopic)DbProviderFactory.GetDbProvider((int)this.school_id)).TopicSetPriorities(listXml, (int)this.last_modify_user_id);
        }

        #endregion
        #endregion
        #region "Private Methods"

        /// <summary>
        /// Writes a Topics element with one Topic child per topic, holding only its id. For ids 4
        /// and 9 the output is a Topics element with two Topic children whose topic_id attributes
        /// are 4 and 9.
        /// </summary>
        protected static string BuildTopicsXml(List<Topic> topics)
        {
            StringBuilder listXml = new StringBuilder("");
            XmlWriterSettings xmlSettings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            using (XmlWriter writer = XmlWriter.Create(listXml, xmlSettings))
            {
                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Topics");
                    
                foreach (var item in topics)
                {
                    writer.WriteStartElement("Topic");
                    writer.WriteAttributeString("topic_id", item.TopicId.ToString());
                    writer.WriteEndElement();
                }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // write the xml to the string and then close the object.
                    
                    writer.Close();
                }
                catch (Exception)
                {
                    // Discards whatever was written so far when any step throws.
                    listXml.Remove(0, listXml.Length);
                }
            }

            return listXml.ToString();
        }


        /// <summary>
        /// Static form of the group XML, used by AddExisting. It returns an empty string for a null
        /// topic or one with no school id. A single group-id lookup is made: it uses ContextLabelId
        /// when positive, otherwise 2, and that id fills every group whose own GroupId is not
        /// positive.
        /// </summary>
        protected static string BuildGroupsXml(Topic topic)
        {
            if (topic == null || topic.school_id == null)
            {
                return "";
            }

            //Determine the Section Topic List group ID
            Int32 sectionTopicGroupId = 2;
            if (topic.ContextLabelId > 0)
            {
                sectionTopicGroupId = topic.ContextLabelId;
            }

            var groupId = SectionTopicGroupIDGet((int)topic.school_id, sectionTopicGroupId);

            StringBuilder groupXml = new StringBuilder("");
            // A fixed culture keeps the "d" short date pattern in month/day/year order, whatever
            // the server's culture is.
            var enUs = new System.Globalization.CultureInfo("en-us");
            XmlWriterSettings xmlSettings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            using (XmlWriter writer = XmlWriter.Create(groupXml, xmlSettings))
            {
                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Groups");

                    foreach (var item in topic.Groups)
                    {
                        writer.WriteStartElement("Data");
                        if (item.GroupId <= 0)
                        {
                            writer.WriteAttributeString("group_id", groupId.ToString());
                        }
                        else
                        {
                            writer.WriteAttributeString("group_id", item.GroupId.ToString());
                        }

                        writer.WriteAttributeString("context_label_id", item.ContextLabelId.ToString());
                        writer.WriteAttributeString("context_value", item.ContextValue.ToString());

                        if (item.Selected)
                        {
                            writer.WriteAttributeString("selected", "1");
                        }
                        else
                        {
                            writer.WriteAttributeString("selected", "0");
                        }

                        if (item.PrimaryInd)
                        {
                            writer.WriteAttributeString("primary_ind", "1");
                        }
                        else
                        {
                            writer.WriteAttributeString("primary_ind", "0");
                        }

                        writer.WriteAttributeString("pub_date", item.PublishDate.ToString("d", enUs));

                        // DateTime.MinValue means no expiry date, so the attribute is left out
                        // altogether.
                        if (item.ExpireDate != DateTime.MinValue)
                        {
                            writer.WriteAttributeString("exp_date", item.ExpireDate.ToString("d", enUs));
                        }
                        //Sort Order
                        writer.WriteAttributeString("sort_order", "1");

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement(); 
                    writer.WriteEndDocument();

                    writer.Close();
                }
                catch (Exception)
                {
                    groupXml.Remove(0, groupXml.Length);
                    throw;
                }
            }
            return groupXml.ToString();
        }
        
        /// <summary>
        /// Builds the group XML for TopicSave. A group with a positive GroupId keeps it. Otherwise
        /// a group id is looked up by that group's own ContextLabelId, and the result is reused
        /// while consecutive groups share the label. Example: groups with no id and labels 3, 3, 4
        /// cause two lookups, one for 3 and one for 4.
        /// </summary>
        protected string BuildGroupsXML() {
            int sectionTopicGroupId = 0;
            int lastContextLabelId = 0;
            StringBuilder groupXml = new StringBuilder("");
            var enUs = new System.Globalization.CultureInfo("en-us");
            XmlWriterSettings xmlSettings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            using (XmlWriter writer = XmlWriter.Create(groupXml, xmlSettings))
            {
                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Groups");

                    foreach (var item in this.Groups)
                    {
                        writer.WriteStartElement("Data");
                        if (item.GroupId <= 0)
                        {
                            // A lookup result of 0 also forces a new lookup for the next group,
                            // because 0 marks the cache as empty.
                            if (sectionTopicGroupId == 0 || lastContextLabelId != item.ContextLabelId) {
                                lastContextLabelId = item.ContextLabelId;
                                sectionTopicGroupId = SectionTopicGroupIDGet((int)this.school_id, item.ContextLabelId);
                            }
                            writer.WriteAttributeString("group_id", sectionTopicGroupId.ToString());
                        }
                        else
                        {
                            writer.WriteAttributeString("group_id", item.GroupId.ToString());
                        }
                        
                        writer.WriteAttributeString("context_label_id", item.ContextLabelId.ToString());
                        writer.WriteAttributeString("context_value", item.ContextValue.ToString());

                        if (item.Selected)
                        {
                            writer.WriteAttributeString("selected", "1");
                        }
                        else
                        {
                            writer.WriteAttributeString("selected", "0");
                        }

                        if (item.PrimaryInd)
                        {
                            writer.WriteAttributeString("primary_ind", "1");
                        }
                        else
                        {
                            writer.WriteAttributeString("primary_ind", "0");
                        }

                        writer.WriteAttributeString("pub_date", item.PublishDate.ToString("d", enUs));

                        if (item.ExpireDate != DateTime.MinValue)
                        {
                            writer.WriteAttributeString("exp_date", item.ExpireDate.ToString("d", enUs));
                        }

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    writer.Close();
                }
                catch (Exception) {
                    groupXml.Remove(0, groupXml.Length);
                    throw;
                }
                
            }
            return groupXml.ToString();
        }

        /// <summary>
        /// Lists only the group ids of Groups, with no check for non-positive ids, for the delete
        /// call.
        /// </summary>
        protected string BuildDeleteGroupXML()
        {
            StringBuilder groupXml = new StringBuilder("");

            XmlWriterSettings xmlSettings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            using (XmlWriter writer = XmlWriter.Create(groupXml, xmlSettings))
            {
                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Groups");

                    foreach (var item in this.Groups)
                    {
                        writer.WriteStartElement("Data");
                        writer.WriteAttributeString("group_id", item.GroupId.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    writer.Close();
                }
                catch (Exception)
                {
                    groupXml.Remove(0, groupXml.Length);
                    throw;
                }
                
            }
            return groupXml.ToString();

        }

        /// <summary>
        /// Serializes each content item's placement: row, column and cell index plus sort order,
        /// under a Topics root. UpdateContentSort sends this to the provider.
        /// </summary>
        public string BuildSortXML() {

            StringBuilder sortXml = new StringBuilder("");

            XmlWriterSettings xmlSettings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            using (XmlWriter writer = XmlWriter.Create(sortXml, xmlSettings))
            {
                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Topics");

                    foreach (var item in this.ContentItems)
                    {
                        writer.WriteStartElement("Data");
                        writer.WriteAttributeString("content_id", item.ContentId.ToString());
                        writer.WriteAttributeString("content_index_id", item.ContentIndexId.ToString());
                        writer.WriteAttributeString("row_index", item.RowIndex.ToString());
                        writer.WriteAttributeString("col_index", item.ColumnIndex.ToString());
                        writer.WriteAttributeString("cell_index", item.CellIndex.ToString());
                        writer.WriteAttributeString("sort_order", item.SortOrder.ToString());
                        // The attribute is left out for null or empty settings, so there is no
                        // empty generic_settings attribute.
                        if (!string.IsNullOrEmpty(item.GenericSettings)) {
                            writer.WriteAttributeString("generic_settings", item.GenericSettings);
                        }
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    writer.Close();
                }
                catch (Exception)
                {
                    sortXml.Remove(0, sortXml.Length);
                    throw;
                }
            }
            return sortXml.ToString();
        }

        #endregion
    }
}
