/*
 * Models an FAQ entry: question, answer, category, publish and expire dates, sort position and the
 * content groups it belongs to. Static methods read FAQ lists through the school's database
 * provider and map reader rows to objects with cCBO. The save path builds an XML document from
 * Groups and passes it with the object to FaqItemSave, resolving group ids for context labels
 * through TextGroupIDGet along the way. SaveFaqSortOrder instead writes the FaqItems list as a
 * compact XML of ids and sort positions for one category. school_id must be set before any
 * instance method runs, since each one reads it to pick the provider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Globalization;
using System.IO;
using System.Xml;

using quateBex;
using quateBex.nDalInterfaces;
using clEnum.nPageableQueryEnums;
using sellaRel.nCommon;
using quateBex.nBusObjInterfaces.nContent;

namespace sellaRel.nContent
{
    public class FaqItem : BaseObj, IFaq
    {
        #region Members
        /// <summary>
        /// Read only by SaveFaqSortOrder, which writes the Id and Sort of each item in this list.
        /// </summary>
        private List<FaqItem> _faqItems;

        private string _question;
        private string _answer;
        private Int32 _categoryId;
        private string _categoryName;
        private DateTime? _publishDate;
        private DateTime? _expireDate;
        private string _createName;
        private string _modifyName;
        private int  _sort;
        private List<sellaRel.nCommon.ContentGroup> _groups;
        private int _deleteOption;

        #endregion

        #region Properties
        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("id")]
        public int Id
        {
            // Maps the nullable internal_id from BaseObj to a plain int, giving 0 when it is
            // unset; setting Id always makes internal_id non-null.
            get
            {
                if (this.internal_id.HasValue)
                {
                    return this.internal_id.Value ;
                }
                else
                {
                    return 0;
                } 
            }
            set
            {
                internal_id = value;
            }
        }

        [DALColumn("q")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Question
        {

            get { return _question; }
            set { _question = value; }
        }

        [DALColumn("a")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Answer
        {
            get { return _answer; }
            set { _answer = value; }
        }


        /// <summary>
        /// Carries two column names, group_id and faq_group_id, so rows using either name supply
        /// the category id.
        /// </summary>
        [DALColumn("group_id")]
        [DALColumn("faq_group_id")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Int32 CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }

        [DALColumn("groupname")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CategoryName
        {
            get { return _categoryName; }
            set { _categoryName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("publish_date")]
        public DateTime? PublishDate
        {
            get { return _publishDate; }
            set { _publishDate = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("expire_date")]
        public DateTime? ExpireDate
        {
            get { return _expireDate; }
            set { _expireDate = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("create_name")]
        public String CreateName
        {
            get { return _createName; }
            set { _createName = value; }
        }

        [DALColumn("modify_name")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String ModifyName
        {
            get { return _modifyName; }
            set { _modifyName = value; }
        }

        [DALColumn("sort_order")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Int32 Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PublishDateDisplay
        {
            get
            {
                // A null date and DateTime.MinValue both give an empty string; otherwise the
                // current culture's short date pattern is used, unlike the fixed en-US format in
                // BuildGroupsXML.
                if (!PublishDate.HasValue || PublishDate.Value == DateTime.MinValue)
                {
                    return "";
                }
                else
                {
                    return PublishDate.Value.ToShortDateString();
                }
            }
            // The empty setter lets the serializer assign a value without changing PublishDate.
            set
            {
                // stub
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ExpireDateDisplay
        {
            get
            {
                // Same rule as PublishDateDisplay, applied to ExpireDate.
                if (!ExpireDate.HasValue || ExpireDate.Value == DateTime.MinValue)
                {
                    return "";
                }
                else
                {
                    return ExpireDate.Value.ToShortDateString();
                }
            }
            set
            {
                // stub
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<ContentGroup> Groups
        {
            get { return _groups; }
            set { _groups = value; }
        }


        /// <summary>
        /// Passed to FaqItemDelete together with the id and category; its value is not interpreted
        /// here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DeleteOption
        {
            get { return _deleteOption; }
            set { _deleteOption = value; }
        }

        public List<FaqItem> FaqItems
        {
            get { return _faqItems; }
            set { _faqItems = value; }
        }
        #endregion


        #region Static Methods

        /// <summary>
        /// Copies schoolId onto each returned item so that instance methods called on the results
        /// can reach the provider.
        /// </summary>
        public static List<FaqItem> FaqItemsViewPC(int schoolId, int categoryId, int? faqId, bool? onlyShowPublic, int loggedInUserId)
        {
            IDataReader ret = DbProviderFactory.GetDbProvider(schoolId).FaqItemsViewPC(categoryId, faqId, onlyShowPublic, loggedInUserId);
            List<FaqItem> lstFaqItems = cCBO.FillList<FaqItem>(ret);

            foreach (FaqItem faq in lstFaqItems)
            {
                faq.school_id = schoolId;
            }

            return lstFaqItems;
        }

        /// <summary>
        /// Unlike FaqItemsViewPC this does not set school_id on the items; loggedInUserId only
        /// feeds the log entry.
        /// </summary>
        public static List<FaqItem> FaqManageGet(int schoolId, int loggedInUserId, int groupId, int dateFilter)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "FaqManageGet", clEnum.cEnum.ActionType.READ_ACTION);

            IDataReader oReader = DbProviderFactory.GetDbProvider(schoolId).FaqManageGet(groupId, dateFilter) ;
            List<FaqItem> listFaq = cCBO.FillList<FaqItem>(oReader);

            return listFaq;
        }


        /// <summary>
        /// Looks up the FAQ group id for a context label; the "F" literal is passed unchanged to
        /// TextGroupIDGet. BuildGroupsXML calls this once per distinct label.
        /// </summary>
        public static int FaqGroupId(int schoolId, int contextLabelID)
        {
            return DbProviderFactory.GetDbProvider(schoolId).TextGroupIDGet(contextLabelID, "F");
        }

        #endregion

        #region Instance Methods


        public void SaveFaqSortOrder(int loggedInUserId)
        {

            cLogger.LogBLAction((int)school_id, loggedInUserId, "SaveFaqSortOrder", clEnum.cEnum.ActionType.MODIFY_ACTION);
            // The XML covers every item in FaqItems and the provider call is scoped to this
            // object's CategoryId, so both must be set before calling.
            string faqItems = GetFaqSortOrderXML(this);
            DbProviderFactory.GetDbProvider((int)school_id).SaveFaqSortOrder(loggedInUserId, this.CategoryId, faqItems);
        }

        protected override int CreateObject(int loggedInUserId)
        {
             cLogger.LogBLAction((int)school_id, loggedInUserId, "FaqItem.CreateObject", clEnum.cEnum.ActionType.MODIFY_ACTION);
           // Returns whatever FaqItemSave returns, whereas UpdateObject makes the same call and
           // always returns 0.
           return  DbProviderFactory.GetDbProvider((int)school_id).FaqItemSave(loggedInUserId,this, this.BuildGroupsXML() );
        }

        protected override int  UpdateObject(int loggedInUserId)
        {
           cLogger.LogBLAction((int)school_id, loggedInUserId, "Faq.UpdateObject", clEnum.cEnum.ActionType.MODIFY_ACTION);
            DbProviderFactory.GetDbProvider((int)school_id).FaqItemSave(loggedInUserId, this, BuildGroupsXML());
            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // Checked before logging, so a rejected delete writes no log entry; an unset
            // internal_id makes Id 0, which also fails here.
            if (this.Id <= 0)
            {
                throw new nBlExceptions.cBLException("FAQ ID is required for delete: " + this.GetType().Name, nBlExceptions.ExceptionCode.REQUIRED);
            }

            cLogger.LogBLAction((int)school_id, loggedInUserId, "Faq.DeleteObject", clEnum.cEnum.ActionType.MODIFY_ACTION);
            DbProviderFactory.GetDbProvider((int)school_id).FaqItemDelete(loggedInUserId, this.Id, this.CategoryId, this.DeleteOption);
            return 0;


        }

        protected string BuildGroupsXML()
        {
            // Caches the group id resolved for each context label, so each distinct label costs
            // one TextGroupIDGet call however many groups share it.
            Dictionary<int, int> dictContextLabelIDs = new Dictionary<int,int>();


            // now build the resource doc from the values that are checked in the form
            System.Text.StringBuilder sb = new System.Text.StringBuilder("");
            // A fixed culture makes the "d" format produce month/day/year without leading zeros,
            // whatever the server's culture is.
            System.Globalization.CultureInfo enUS = new System.Globalization.CultureInfo("en-us");

            System.Xml.XmlWriter writer = null;

            System.Xml.XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            // Output goes into sb, and OmitXmlDeclaration keeps the result to the Groups element
            // alone.
            writer = XmlWriter.Create(sb, settings);

            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Groups");

                foreach (ContentGroup group in this.Groups)
                {


                    // get the group id from the context
                    writer.WriteStartElement("Data");
                    // A zero ContextLabelId means the group's own GroupId is written as is;
                    // otherwise the id comes from the label, so two groups with label 4 trigger
                    // one lookup and both receive the same GroupID.
                    if (group.ContextLabelId == 0)
                    {
                        writer.WriteAttributeString("GroupID", group.GroupId.ToString());
                    }
                    else
                    {
                        if (!dictContextLabelIDs.ContainsKey(group.ContextLabelId))
                        {
                            dictContextLabelIDs.Add(group.ContextLabelId, FaqGroupId(this.school_id.Value, group.ContextLabelId));
                        }
                        writer.WriteAttributeString("GroupID", dictContextLabelIDs[group.ContextLabelId].ToString());
                    }
                    
                    writer.WriteAttributeString("ContextLabelID", group.ContextLabelId.ToString());
                    writer.WriteAttributeString("ContextValue", group.ContextValue.ToString());

                    // Booleans are written as "1" or "0" rather than true or false.
                    if (group.Selected)
                    {
                        writer.WriteAttributeString("Selected", "1");
                    }
                    else
                    {
                        writer.WriteAttributeString("Selected", "0");
                    }

                    if (group.PrimaryInd)
                    {
                        writer.WriteAttributeString("PrimaryInd", "1");
                    }
                    else
                    {
                        writer.WriteAttributeString("PrimaryInd", "0");
                    }


                    // Date1 and Date2 are left out when the date is DateTime.MinValue, so unset
                    // dates produce no attribute at all rather than an empty one.
                    if (group.PublishDate != DateTime.MinValue)
                    {
                        writer.WriteAttributeString("Date1", group.PublishDate.ToString("d", enUS));
                    }

                    if (group.ExpireDate != DateTime.MinValue)
                    {
                        writer.WriteAttributeString("Date2",   group.ExpireDate.ToString("d", enUS)  );
                    }


                    writer.WriteAttributeString("Sort", group.Sort.ToString());
                    writer.WriteEndElement();

                }
                writer.WriteEndElement();
                writer.WriteEndDocument();


                // Close flushes the writer into sb; reading sb before this could miss buffered
                // output.
                writer.Close();
            }
            catch (Exception)
            {
                // On any failure, including a null Groups list or a failed lookup, the partial XML
                // is discarded and the exception is rethrown unchanged.
                sb.Remove(0,sb.Length);
                throw;
            }

            return sb.ToString();
        }


        /// <summary>
        /// Writes one nD element per item in data.FaqItems, with fid holding the item Id and srt
        /// its Sort. Ids 5 and 9 with sorts 1 and 2 give &lt;nR&gt;&lt;nD fid="5" srt="1"
        /// /&gt;&lt;nD fid="9" srt="2" /&gt;&lt;/nR&gt;, and an empty list gives &lt;nR /&gt;.
        /// </summary>
        private string GetFaqSortOrderXML(FaqItem data)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("");

            System.Xml.XmlWriter writer = null;

            System.Xml.XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;


            writer = XmlWriter.Create(sb, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("nR");
            foreach (FaqItem faq in data.FaqItems)
            {
                writer.WriteStartElement("nD");
                writer.WriteAttributeString("fid", faq.Id.ToString());
                writer.WriteAttributeString("srt", faq.Sort.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Close must run before sb.ToString so that the buffered elements reach the builder.
            writer.Close();

            return sb.ToString();
        }

        #endregion


    }
}
