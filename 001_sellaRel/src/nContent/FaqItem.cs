/*
 * Maps FAQ rows onto FaqItem objects and sends FAQ changes back through the database provider
 * chosen by school id. The static methods load lists of items, and FaqItemsViewPC also stamps each
 * item with its school id. The CreateObject, UpdateObject and DeleteObject overrides serve the
 * BaseObj save and delete path, and both create and update send the item's Groups as XML.
 * SaveFaqSortOrder serializes the child items in FaqItems as id and sort pairs. Every instance
 * method casts school_id to int, so it must be set before any of them runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using System.Xml;
using System.Globalization;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;

namespace sellaRel.nContent
{
    [DataContract]
    public class FaqItem: BaseObj, IFaq
    {
        #region DataMembers
        /// <summary>
        /// Backing list for FaqItems; it stays null until assigned, and GetFaqSortOrderXML reads
        /// each child's Id and Sort from it.
        /// </summary>
        private List<FaqItem> _faqItems;

        [DALColumn("id"), DataMember]
        public int Id
        {
            // While internal_id is null the item reports 0, which DeleteObject treats as "no id"
            // and refuses to delete.
            get { return internal_id.HasValue ? internal_id.Value : 0; }
            set { internal_id = value; }
        }

        [DALColumn("q"), DataMember]
        public string Question { get; set; }

        [DALColumn("a"), DataMember]
        public string Answer { get; set; }

        [DALColumn("faq_group_id"), DataMember]
        [DALColumn("group_id")]
        public int CategoryId { get; set; }

        [DataMember]
        [DALColumn("groupname")]
        public string CategoryName { get; set; }

        [DALColumn("publish_date"), DataMember]
        public DateTime? PublishDate { get; set; }

        [DALColumn("expire_date"), DataMember]
        public DateTime? ExpireDate { get; set; }

        [DataMember]
        [DALColumn("create_name")]
        public string CreateName { get; set; }

        [DALColumn("modify_name"), DataMember]
        public string ModifyName { get; set; }

        [DALColumn("sort_order"), DataMember]
        public int Sort { get; set; }

        [DataMember]
        public string PublishDateDisplay 
        {
            // A null date and the DateTime.MinValue sentinel both display as an empty string; any
            // other date is shown in the server's current-culture short format.
            get
            {
                if (PublishDate == null || PublishDate.Value == DateTime.MinValue)
                    return "";
                else
                    return PublishDate.Value.ToShortDateString();
            }
            // The empty setter lets data contract deserialization accept this member, but incoming
            // text is dropped because PublishDate is the only source.
            set { }
        }

        [DataMember]
        public string ExpireDateDisplay
        {
            get
            {
                if (ExpireDate == null || ExpireDate.Value == DateTime.MinValue)
                    return "";
                else
                    return ExpireDate.Value.ToShortDateString();
            }
            // Same as PublishDateDisplay: the setter ignores input and the getter derives its text
            // from ExpireDate.
            set { }
        }
        /// <summary>
        /// Each entry becomes one Data element in BuildGroupsXML, so this list must be set before
        /// CreateObject or UpdateObject runs.
        /// </summary>
        [DataMember]
        public List<ContentGroup> Groups { get; set; }

        /// <summary>
        /// Passed unchanged to FaqItemDelete; this class gives the value no meaning of its own.
        /// </summary>
        [DataMember]
        public int DeleteOption { get; set; }

        [DataMember]
        public List<FaqItem> FaqItems
        {
            get { return _faqItems; }
            set { _faqItems = value; }
        }
        #endregion

        #region Static Methods

        public static List<FaqItem> FaqItemsViewPC(int schoolId, int categoryId, int? faqId, bool? onlyShowPublic, int loggedInUserId)
        {
            List<FaqItem> items = cCBO.FillList<FaqItem>(DbProviderFactory.GetDbProvider(schoolId).FaqItemsViewPC(categoryId, faqId, onlyShowPublic, loggedInUserId));
            // The school id is stored because later instance calls cast school_id to int to pick a
            // provider, and a null value would throw on that cast.
            foreach (FaqItem item in items)
                item.school_id = schoolId;
            return items;
        }

        public static List<FaqItem> FaqManageGet(int schoolId, int loggedInUserId, int groupId, int dateFilter)
        {
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).FaqManageGet(groupId, dateFilter);
            List<FaqItem> data = cCBO.FillList<FaqItem>(dr);
            return data;
        }

        public static int FaqGroupId(int schoolId, int contextLabelID)
        {
            // BuildGroupsXML calls this at most once for each distinct context label during a
            // save.
            return DbProviderFactory.GetDbProvider(schoolId).TextGroupIDGet(contextLabelID, "F");
        }

        public void SaveFaqSortOrder(int loggedInUserId)
        {
            // The sort values come from the children in FaqItems, while the category and school id
            // come from this container item.
            string xml = GetFaqSortOrderXML(this);
            DbProviderFactory.GetDbProvider((int)this.school_id).SaveFaqSortOrder(loggedInUserId, this.CategoryId, xml);
        }

        #endregion

        protected override int CreateObject(int loggedInUserId)
        {
            // Create and update make the same provider call; only create passes the provider's
            // return value back to the caller.
            return DbProviderFactory.GetDbProvider((int)school_id).FaqItemSave(loggedInUserId, this, BuildGroupsXML());
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider((int)school_id).FaqItemSave(loggedInUserId, this, BuildGroupsXML());
            // The result of the save is discarded, and callers always receive 0.
            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // The check stops an unsaved item (Id of 0) before any database call is made.
            if (this.Id <= 0)
            {
                throw new cBLException("FAQ ID is required for delete: " + this.GetType().Name, ExceptionCode.GeneralDatabaseError);
            }
            DbProviderFactory.GetDbProvider((int)school_id).FaqItemDelete(loggedInUserId, Id, this.CategoryId, DeleteOption);
            return 0;
        }

        protected string BuildGroupsXML()
        {
            // Caches group ids by context label for this call. For example, three groups sharing
            // context label 5 cause one TextGroupIDGet call instead of three.
            Dictionary<int, int> faqGroupIds = new Dictionary<int, int>();
            
            StringBuilder sb = new StringBuilder("");
            CultureInfo culture = new CultureInfo("en-us");
            
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            // With the declaration omitted, WriteStartDocument emits nothing, so the output begins
            // directly at the root element.
            settings.OmitXmlDeclaration = true;

            XmlWriter writer = XmlWriter.Create(sb, settings);
            
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Groups");

                // A null Groups list throws here, and the catch below passes that exception on.
                foreach (ContentGroup group in this.Groups)
                {
                    writer.WriteStartElement("Data");
                    if (group.ContextLabelId == 0)
                    {
                        //personal groups allready have a group-id
                        writer.WriteAttributeString("GroupID", group.GroupId.ToString());
                    }
                    else
                    {
                        //context groups do not, so must get the id from the database
                        if (!faqGroupIds.ContainsKey(group.ContextLabelId))
                            faqGroupIds.Add(group.ContextLabelId, FaqGroupId((int)school_id, group.ContextLabelId));
                        writer.WriteAttributeString("GroupID", faqGroupIds[group.ContextLabelId].ToString());
                    }
                    writer.WriteAttributeString("ContextLabelID", group.ContextLabelId.ToString());
                    writer.WriteAttributeString("ContextValue", group.ContextValue.ToString());
                    if (group.Selected)
                        writer.WriteAttributeString("Selected", "1");
                    else
                        writer.WriteAttributeString("Selected", "0");

                    if (group.PrimaryInd)
                        writer.WriteAttributeString("PrimaryInd", "1");
                    else
                        writer.WriteAttributeString("PrimaryInd", "0");

                    // DateTime.MinValue means "no date", so the attribute is left out rather than
                    // written as the minimum date.
                    if (group.PublishDate != DateTime.MinValue)
                        writer.WriteAttributeString("Date1", group.PublishDate.ToString("d", culture));

                    if (group.ExpireDate != DateTime.MinValue)
                        writer.WriteAttributeString("Date2", group.ExpireDate.ToString("d", culture));

                    writer.WriteAttributeString("Sort", group.Sort.ToString());

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();

            }
            catch (Exception)
            {
                // The catch clears whatever was written so far and rethrows, so FaqItemSave is
                // not called with incomplete groups.
                sb.Remove(0, sb.Length);
                throw;
            }
            finally
            {
                writer.Dispose();
            }

            return sb.ToString();
        }

        private string GetFaqSortOrderXML(FaqItem data)
        {
            StringBuilder sb = new StringBuilder("");

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            XmlWriter writer = XmlWriter.Create(sb, settings);
            
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("nR");

                // Two children with Id 12 and Sort 1, and Id 15 and Sort 2, give <nR><nD fid="12"
                // srt="1" /><nD fid="15" srt="2" /></nR>. A null FaqItems throws here.
                foreach (FaqItem faqItem in data.FaqItems)
                {
                    writer.WriteStartElement("nD");
                    writer.WriteAttributeString("fid", faqItem.Id.ToString());
                    writer.WriteAttributeString("srt", faqItem.Sort.ToString());

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            finally
            {
                writer.Dispose();
            }
            return sb.ToString();
        }

        #region Constructors

        public FaqItem()
            : base()
        {
        }

        #endregion
    }
}
