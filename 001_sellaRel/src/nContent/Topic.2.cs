/*
 * Saves, deletes and reorders topics and their links to content groups by turning object state
 * into XML strings for the topic data provider. Create and update share one path: both require
 * school_id and pass BuildGroupsXML, where groups without a GroupId get one looked up per context
 * label through SectionTopicGroupIDGet. Delete can send the groups to unlink, and it replaces
 * ContentItems with the provider's result. Sorting, priority setting and moving content read
 * ContentItems, so callers fill that list first; AddExisting links many topics at once using the
 * first topic's school and groups.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.Net.Mail;
using System.Web;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;
using sellaRel.nSchoolInfo;
using quateBex.nBusObjInterfaces.nContent;


namespace sellaRel.nContent
{
    /// <summary>
    /// Store the properties for a topic and in association with a department and/or group objects
    /// </summary>
    public class Topic : BaseObj, ITopic
    {
        private int _TopicId;
        /// <summary>
        /// Database topic_id identifier
        /// </summary>
        [DALColumn("topic_id")]
        public int TopicId
        {
            get { return _TopicId; }
            set { _TopicId = value; }
        }
        private string _ShortDescription;
        /// <summary>
        /// Topic short description
        /// </summary>
        [DALColumn("short_description")]
        public string ShortDescription
        {
            get { return _ShortDescription; }
            set { _ShortDescription = value; }
        }

        private string _LongDescription;
        /// <summary>
        /// Topic long description
        /// </summary>
        [DALColumn("long_description")]
        public string LongDescription
        {
            get { return _LongDescription; }
            set { _LongDescription = value; }
        }

        private string _ThumbFilename;
        /// <summary>
        /// Topic thumb image filename
        /// </summary>
        [DALColumn("thumb_filename")]
        public string ThumbFilename
        {
            get { return _ThumbFilename; }
            set { _ThumbFilename = value; }
        }

        /// <summary>
        /// Read by every group XML builder. It must be non-null before create, update, a
        /// DeleteOption 0 delete or AddExisting, since each of these iterates it directly.
        /// </summary>
        private List<ContentGroup> _groups;
        /// <summary>
        /// The topic output collection of associated Department, Subject, Course and Session objects
        /// </summary>
        public List<ContentGroup> Groups
        {
            get { return _groups; }
            set { _groups = value; }
        }

        /// <summary>
        /// Passed unchanged to TopicDelete as the delete mode; DeleteObject only builds group XML
        /// when it is 0.
        /// </summary>
        private int _deleteOption;
        /// <summary>
        /// Deletion options
        /// </summary>
        public int DeleteOption
        {
            get { return _deleteOption; }
            set { _deleteOption = value; }
        }

        private int _groupId;
        /// <summary>
        /// Division of topic group filter; based on the class being one of Department, Subject, Course or Session
        /// </summary>
        public int GroupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }

        /// <summary>
        /// Input for the sort, priority and move saves; a delete overwrites it with rows returned
        /// by the provider.
        /// </summary>
        private List<ContentItem> _contentItems;
        /// <summary>
        /// The Text Boxes and Calendar elements containing the topics content
        /// </summary>
        public List<ContentItem> ContentItems
        {
            get { return _contentItems; }
            set { _contentItems = value; }
        }

        private int _TopicIndexId;
        /// <summary>
        /// The Topic Id used to get the content for a Calendar record
        /// </summary>
        public int TopicIndexId
        {
            get { return _TopicIndexId; }
            set { _TopicIndexId = value; }
        }
        private int _LayoutId;
        /// <summary>
        /// The Template Id used for a Text Box record
        /// </summary>
        public int LayoutId
        {
            get { return _LayoutId; }
            set { _LayoutId = value; }
        }
        private int _SectionId;
        /// <summary>
        /// The Section Id for a Calendar record
        /// </summary>
        public int SectionId
        {
            get { return _SectionId; }
            set { _SectionId = value; }
        }

        /// <summary>
        /// Read by the static BuildGroupsXml as the label for its single group-id lookup; zero or
        /// negative falls back to label 2.
        /// </summary>
        private int _ContextLabelId;
        /// <summary>
        /// The Context Label Id for the group the topic is associated to
        /// </summary>
        public int ContextLabelId
        {
            get { return _ContextLabelId; }
            set { _ContextLabelId = value; }
        }

        /// <summary>
        /// A null school_id throws cBLException with OBJECT_NOT_FOUND before any XML is built.
        /// Otherwise the provider's TopicSave result is returned as is.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            if (this.school_id != null)
            {
                var oDB = (IDbDataProviderForTopic) DbProviderFactory.GetDbProvider((int) this.school_id);
                return oDB.TopicSave(loggedInUserId, BuildGroupsXML(), this);
            }
            else
            {
                throw new cBLException("CreateObject cannot be called on an object without a school id.",
                    ExceptionCode.OBJECT_NOT_FOUND);
            }
        }
        /// <summary>
        /// Same call and arguments as CreateObject, so TopicSave receives nothing that tells an
        /// update from a create.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            if (this.school_id != null)
            {
                var oDB = (IDbDataProviderForTopic) DbProviderFactory.GetDbProvider((int) school_id);
                return oDB.TopicSave(loggedInUserId, BuildGroupsXML(), this);
            }
            else
            {
                throw new cBLException(
                    "UpdateObject cannot be called on an object without a school id.",
                    ExceptionCode.OBJECT_NOT_FOUND);
            }
        }

        /// <summary>
        ///Gets the topic Section Group ID by school
        /// </summary>
        /// <param name="schoolId">The school whose data provider is used</param>
        /// <param name="contextLabelID">The context label of the group</param>
        public static int SectionTopicGroupIDGet(int schoolId, int contextLabelID)
        {
            // Uses the text provider interface rather than the topic one, passing the context
            // label and the literal "TO".
            IDbDataProviderForText oDB = (IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId);
            return (oDB.TextGroupIDGet(contextLabelID, "TO"));
        }

        /// <summary>
        /// Requires a positive TopicId, which is checked before logging, and a set school_id. It
        /// returns 0 whenever it completes; the provider's rows go into ContentItems instead.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            if (TopicId <= 0)
            {
                throw new cBLException("Topic ID is Required for Delete: " + this.GetType().Name, ExceptionCode.INVALID_OBJECT_ID);
            }
            cLogger.LogBLAction((int)this.school_id, loggedInUserId, "TopicDelete", clEnum.cEnum.ActionType.SAVE);//log action

            string strXML = string.Empty;
            // Only option 0 sends the group ids from Groups; any other option passes an empty
            // string.
            if (DeleteOption == 0)
            {
                strXML = BuildDeleteGroupXML();
            }

            // The reader's rows are mapped into ContentItem objects that replace whatever list was
            // set before the call.
            this.ContentItems = cCBO.FillList<ContentItem>(((IDbDataProviderForTopic)DbProviderFactory.GetDbProvider((int)this.school_id)).TopicDelete(TopicId, strXML, loggedInUserId, DeleteOption));

            return 0;
        }

        /// <summary>
        /// Save all sorted topic contents
        /// </summary>
        /// <param name="loggedInUserId">The user saving the sort order</param>
        public int UpdateContentSort(int loggedInUserId)
        {
            // Sends the grid position and order of every item in ContentItems via BuildSortXML. A
            // null school_id throws; otherwise 0 is returned.
            if (this.school_id != null)
            {
                ((IDbDataProviderForTopic)DbProviderFactory.GetDbProvider((int)school_id)).TopicContentSortSave(this.TopicId, this.BuildSortXML(), loggedInUserId);
            }
            else
            {
                throw new cBLException("UpdateContentSort cannot be called on an object without a school id.",
                    ExceptionCode.OBJECT_NOT_FOUND);
            }
            return 0;
        }

        /// <summary>
        /// Add existing topics to groups; collection is a plural Topic object
        /// </summary>
        public static void AddExisting(int loggedInUserId, List<Topic> topics)
        {
            // Does nothing for a null or empty list, or when the first topic has no school_id.
            // Otherwise all topics use the first topic's school provider, and only the first
            // topic's Groups and ContextLabelId shape the group XML, so the other topics' groups
            // are not read.
            if (topics?.Count > 0 && topics[0].school_id != null)
            {
                ((IDbDataProviderForTopic)DbProviderFactory.GetDbProvider((int)topics[0].school_id)).TopicIndexSave(loggedInUserId, BuildTopicsXml(topics), BuildGroupsXml(topics[0]));
            }
        }

        /// <summary>
        /// Move content between topics, sections and cells
        /// </summary>
        public int MoveContentSave()
        {
            // Moves only the first entry of ContentItems into this TopicId and SectionId. The list
            // must hold at least one item, and school_id and last_modify_user_id must be set.
            return ((IDbDataProviderForTopic) DbProviderFactory.GetDbProvider((int) school_id)).MoveContentSave(ContentItems[0].ContentId, TopicId, ContentItems[0].ContentIndexId, SectionId, (int) last_modify_user_id);
        }

        /// <summary>
        /// Set topic priorities
        /// </summary>
        public void SetPriorities()
        {
            // Builds topic_index_id and sort_order pairs from each content item's ContentIndexId
            // and SortOrder, then sends them with last_modify_user_id.
            string strXML = string.Empty;
            var sb = new System.Text.StringBuilder();

            XmlWriter writer = null;
            XmlWriterSettings settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            writer = XmlWriter.Create(sb, settings);

            writer.WriteStartDocument();
            writer.WriteStartElement("topics_sort");

            // With a null ContentItems an empty topics_sort element is still sent.
            if (ContentItems != null)
            {
                foreach (ContentItem oData in ContentItems)
                {
                    writer.WriteStartElement("sort");
                    writer.WriteAttributeString("topic_index_id", oData.ContentIndexId.ToString());
                    writer.WriteAttributeString("sort_order", oData.SortOrder.ToString());
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            writer.WriteEndDocument();
            // Close flushes buffered output into sb before it is read below.
            writer.Close();

            strXML = sb.ToString();

            ((IDbDataProviderForTopic) DbProviderFactory.GetDbProvider((int) school_id)).TopicSetPriorities(strXML, (int) last_modify_user_id);
        }

        /// <summary>
        /// Writes a Topics element holding one Topic element per topic_id. Unlike the other
        /// builders it swallows exceptions and returns an empty string, so AddExisting then sends
        /// empty topic XML instead of failing.
        /// </summary>
        protected static string BuildTopicsXml(List<Topic> topics)
        {
            var sb = new System.Text.StringBuilder("");
            XmlWriter writer = null;
            var settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            writer = XmlWriter.Create(sb, settings);
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Topics");
                foreach (var oData in topics)
                {
                    writer.WriteStartElement("Topic");
                    writer.WriteAttributeString("topic_id", oData.TopicId.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Close();
            }
            catch (Exception)
            {
                sb.Remove(0, sb.Length);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns an empty string for a null topic or one without school_id. It makes one group-id
        /// lookup up front and reuses it for every group whose GroupId is zero or negative,
        /// whatever that group's own ContextLabelId.
        /// </summary>
        protected static string BuildGroupsXml(Topic topic)
        {
            if (topic == null || topic.school_id == null)
            {
                return "";
            }
            // Label 2 is the default: for example, ContextLabelId 0 looks up label 2, while
            // ContextLabelId 4 looks up label 4.
            var contextLabelId = 2;
            if (topic.ContextLabelId > 0)
            {
                contextLabelId = topic.ContextLabelId;
            }

            var groupId = SectionTopicGroupIDGet((int) topic.school_id, contextLabelId);

            var sb = new System.Text.StringBuilder("");
            // A fixed en-US culture makes the "d" format give month/day/year whatever the server
            // culture is.
            var _culture = new System.Globalization.CultureInfo("en-us");

            XmlWriter writer = null;
            var settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            writer = XmlWriter.Create(sb, settings);
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Groups");
                foreach (var oData in topic.Groups)
                {
                    writer.WriteStartElement("Data");
                    if (oData.GroupId <= 0)
                    {
                        writer.WriteAttributeString("group_id", groupId.ToString());
                    }
                    else
                    {
                        writer.WriteAttributeString("group_id", oData.GroupId.ToString());
                    }
                    writer.WriteAttributeString("context_label_id", oData.ContextLabelId.ToString());
                    writer.WriteAttributeString("context_value", oData.ContextValue.ToString());
                    if (oData.Selected)
                    {
                        writer.WriteAttributeString("selected", "1");
                    }
                    else
                    {
                        writer.WriteAttributeString("selected", "0");
                    }
                    if (oData.PrimaryInd)
                    {
                        writer.WriteAttributeString("primary_ind", "1");
                    }
                    else
                    {
                        writer.WriteAttributeString("primary_ind", "0");
                    }
                    writer.WriteAttributeString("pub_date", oData.PublishDate.ToString("d", _culture));
                    // DateTime.MinValue marks an unset expiry, and exp_date is then left out.
                    if (oData.ExpireDate != DateTime.MinValue)
                    {
                        writer.WriteAttributeString("exp_date", oData.ExpireDate.ToString("d", _culture));
                    }
                    // Every row gets sort_order 1 here; the instance BuildGroupsXML writes no
                    // sort_order attribute.
                    writer.WriteAttributeString("sort_order", "1");


                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Close();

            }
            catch (Exception)
            {
                // Partial output is discarded and the exception is rethrown to the caller.
                sb.Remove(0, sb.Length);
                throw;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Create the XML block for topic groups based on the properties of this object
        /// </summary>
        protected string BuildGroupsXML()
        {
            // groupId caches the last looked-up id, and lastGroupId holds the context label it was
            // fetched for, despite its name. A new lookup happens only when no id is cached or a
            // group without its own id has a different label from the previous lookup.
            int groupId = 0;
            int lastGroupId = 0;

            var sb = new System.Text.StringBuilder("");
            var _culture = new System.Globalization.CultureInfo("en-us");

            XmlWriter writer = null;
            var settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            writer = XmlWriter.Create(sb, settings);
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Groups");
                foreach (var oData in Groups)
                {
                    writer.WriteStartElement("Data");
                    if (oData.GroupId <= 0)
                    {
                        // For example, groups with labels 2, 2, 3 and GroupId 0 cause two lookups,
                        // for 2 and then 3; a later group with label 2 looks up again, since only
                        // the latest label is kept. A lookup returning 0 is repeated for the next
                        // such group.
                        if (groupId == 0 || lastGroupId != oData.ContextLabelId)
                        {
                            lastGroupId = oData.ContextLabelId;
                            // Casts school_id to int, so it must be set; CreateObject and
                            // UpdateObject check this before calling.
                            groupId = SectionTopicGroupIDGet((int) this.school_id, (int) oData.ContextLabelId);
                        }
                        writer.WriteAttributeString("group_id", groupId.ToString());
                    }
                    else
                    {
                        writer.WriteAttributeString("group_id", oData.GroupId.ToString());
                    }
                    writer.WriteAttributeString("context_label_id", oData.ContextLabelId.ToString());
                    writer.WriteAttributeString("context_value", oData.ContextValue.ToString());
                    if (oData.Selected)
                    {
                        writer.WriteAttributeString("selected", "1");
                    }
                    else
                    {
                        writer.WriteAttributeString("selected", "0");
                    }
                    if (oData.PrimaryInd)
                    {
                        writer.WriteAttributeString("primary_ind", "1");
                    }
                    else
                    {
                        writer.WriteAttributeString("primary_ind", "0");
                    }
                    writer.WriteAttributeString("pub_date", oData.PublishDate.ToString("d", _culture));
                    if (oData.ExpireDate != DateTime.MinValue)
                    {
                        writer.WriteAttributeString("exp_date", oData.ExpireDate.ToString("d", _culture));
                    }

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Close();

            }
            catch (Exception)
            {
                sb.Remove(0, sb.Length);
                throw;
            }
            return sb.ToString();
        }
        /// <summary>
        /// Create the XML block for group deletions based on the properties of this object
        /// </summary>
        protected string BuildDeleteGroupXML()
        {
            // Lists only the group_id of each entry in Groups, writing ids of zero or less as they
            // are.
            var sb = new System.Text.StringBuilder("");

            XmlWriter writer = null;
            XmlWriterSettings settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            writer = XmlWriter.Create(sb, settings);
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Groups");
                foreach (ContentGroup oData in this.Groups)
                {
                    writer.WriteStartElement("Data");
                    writer.WriteAttributeString("group_id", oData.GroupId.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            catch (Exception)
            {
                sb.Remove(0, sb.Length);
                throw;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Create the XML block for new sorted topic contents based on the properties of this object
        /// </summary>
        protected string BuildSortXML()
        {
            // Writes one Data element per content item with its content and index ids, row, column
            // and cell indexes, and sort order; ContentItems must not be null.
            var sb = new StringBuilder("");

            XmlWriter writer = null;
            var settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            writer = XmlWriter.Create(sb, settings);
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Topics");
                foreach (ContentItem oData in this.ContentItems)
                {
                    writer.WriteStartElement("Data");
                    writer.WriteAttributeString("content_id", oData.ContentId.ToString());
                    writer.WriteAttributeString("content_index_id", oData.ContentIndexId.ToString());
                    writer.WriteAttributeString("row_index", oData.RowIndex.ToString());
                    writer.WriteAttributeString("col_index", oData.ColumnIndex.ToString());
                    writer.WriteAttributeString("cell_index", oData.CellIndex.ToString());
                    writer.WriteAttributeString("sort_order", oData.SortOrder.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Close();

            }
            catch (Exception)
            {
                sb.Remove(0, sb.Length);
                throw;
            }
            return sb.ToString();
        }
    }
}
