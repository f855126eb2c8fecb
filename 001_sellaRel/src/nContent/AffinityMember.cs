/*
 * Models one member of an affinity group with name, graduation, business, bio and thumbnail
 * fields, and also carries a batch of members in AffinityMembers. The static getters ask the
 * school's data provider for a reader and fill a list with cCBO.FillList. Saving members, creating
 * and saving sort order each serialize AffinityMembers to a small XML document and send it with
 * CategoryId as the group, so that list and school_id must be set first. Updates pass the whole
 * object to AffinityBioSave, and deletes need a positive Id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using System.Xml;

namespace sellaRel.nContent
{
    [DataContract]
    public class AffinityMember : BaseObj, IAffinity
    {

        /// <summary>
        /// The list the save helpers serialize; this object's own Id and SortOrder are sent only if
        /// it is also in the list.
        /// </summary>
        private List<AffinityMember> _affinityMembers;

        [DataMember]
        [DALColumn("pk")]
        [DALColumn("id")]
        public int Id
        {
            get {
                // Backed by the inherited internal_id; null reads as 0, which DeleteObject
                // rejects.
                if (this.internal_id != null)
                    return (int)this.internal_id;
                else
                    return 0;
            }
            set { this.internal_id = value; }
        }

        [DataMember]
        [DALColumn("affinity_group_id")]
        [DALColumn("group_id")]
        public int CategoryId { get; set; }

        [DataMember]
        [DALColumn("groupname")]
        public string CategoryName { get; set; }

        [DataMember]
        [DALColumn("lastname")]
        [DALColumn("Last Name")]
        public string LastName { get; set; }

        [DataMember]
        [DALColumn("firstname")]
        [DALColumn("First Name")]
        public string FirstName { get; set; }

        [DataMember]
        [DALColumn("Nick Name")]
        public string  NickName{ get; set; }

        [DataMember]
        [DALColumn("prefix")]
        public string Prefix { get; set; }

        [DataMember]
        [DALColumn("Maiden Name")]
        public string MaidenName { get; set; }

        [DataMember]
        [DALColumn("membername")]
        public string MemberName { get; set; }

        [DataMember]
        [DALColumn("Middle Initial")]
        public string MiddleInitial { get; set; }

        [DataMember]
        [DALColumn("fullname")]
        public string FullName { get; set; }

        [DataMember]
        [DALColumn("middlename")]
        public string MiddleName { get; set; }

        [DataMember]
        [DALColumn("suffix")]
        public string Suffix { get; set; }

        [DataMember]
        [DALColumn("grad_year")]
        public string GradYear { get; set; }

        [DataMember]
        [DALColumn("grad_year_short")]
        public string GradYearShort { get; set; }

        [DataMember]
        [DALColumn("sortorder")]
        public int SortOrder { get; set; }

        [DataMember]
        [DALColumn("bio")]
        public string Bio { get; set; }

        [DataMember]
        [DALColumn("thumb")]
        [DALColumn("thumb_filename")]
        public string UserThumb { get; set; }

        [DataMember]
        [DALColumn("thumb_url")]
        public string ThumbUrl { get; set; }

        [DataMember]
        [DALColumn("business_name")]
        public string BusinessName { get; set; }

        [DataMember]
        [DALColumn("business_phone")]
        public string BusinessPhone { get; set; }

        [DataMember]
        [DALColumn("job_title")]
        public string JobTitle { get; set; }

        [DataMember]
        [DALColumn("education")]
        public string Education { get; set; }

        [DataMember]
        [DALColumn("email")]
        public string Email { get; set; }

        [DataMember]
        [DALColumn("appointed")]
        public string Appointed { get; set; }

        [DataMember]
        [DALColumn("appointed_year")]
        public string AppointedYear { get; set; }



        public string InsertDateDisplay
        {
            get
            {
                // A null or MinValue insert date shows as an empty string; otherwise short date, a
                // space and short time are written in the current culture.
                if (this.insert_date == null || this.insert_date == DateTime.MinValue)
                {
                    return "";
                }
                else
                {
                    return this.insert_date.Value.ToShortDateString() + ' ' + this.insert_date.Value.ToShortTimeString();
                }
            }
        }


        public List<AffinityMember> AffinityMembers
        {
            get { return _affinityMembers; }
            set { _affinityMembers = value; }
        }


        public static List<AffinityMember> AffinityGet(int schoolId, int groupId)
        {
            IDataReader rs = DbProviderFactory.GetDbProvider(schoolId).AffinityGet(groupId);

            List<AffinityMember> result = cCBO.FillList<AffinityMember>(rs);

            return result;
        }

        public static List<AffinityMember> AffinityManageGet(int schoolId, int loggedInUserId, int groupId, int dateFilter)
        {
            IDataReader rs = DbProviderFactory.GetDbProvider(schoolId).AffinityManageGet(groupId, dateFilter);

            List<AffinityMember> result = cCBO.FillList<AffinityMember>(rs);

            return result;
        }

        public void SaveAffinitySortOrder(Int32 loggedInUserId)
        {
            // Example: members Id 7 with SortOrder 1 and Id 9 with SortOrder 2 produce <nR><nD
            // aid="7" srt="1" /><nD aid="9" srt="2" /></nR>.
            string xmlString = GetAffinitySortOrderXML(this);
            // school_id is cast to int to choose the provider.
            DbProviderFactory.GetDbProvider((int)this.school_id).SaveAffinitySortOrder(loggedInUserId, this.CategoryId, xmlString);
        }

        public void SaveAffinityMembers(Int32 loggedInUserId)
        {
            // Sends every member in AffinityMembers with rs "1" under this CategoryId;
            // CreateObject makes the same call.
            DbProviderFactory.GetDbProvider((int)this.school_id).SaveAffinityMember(loggedInUserId, this.CategoryId, GetMemberXML(this, "1"));
        }


        protected override int CreateObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider((int)this.school_id).SaveAffinityMember(loggedInUserId, this.CategoryId, GetMemberXML(this, "1"));
            // Always reports 1; the provider call's outcome is not read.
            return 1;
        }

        protected override int UpdateObject(Int32 loggedInUserId)
        {
            using (IDataReader r = DbProviderFactory.GetDbProvider((int)this.school_id).AffinityBioSave(loggedInUserId, this))
            {
                // Advances the reader past its first result set without reading any value, then
                // reports 0.
                r.NextResult();
            }

            return 0;
        }

        protected override int DeleteObject(Int32 loggedInUserId)
        {
            // An unset Id (0) or a negative one throws MISSING_PRIMARY_KEY before any provider
            // call.
            if (this.Id <= 0)
                throw new nBlExceptions.cBLException("Affinity ID is required for delete: " + this.GetType().Name, nBlExceptions.ExceptionCode.MISSING_PRIMARY_KEY);

            DbProviderFactory.GetDbProvider((int)this.school_id).AffinityItemDelete(loggedInUserId, this.Id, this.CategoryId);

            return 0;
        }

        /// <summary>
        /// Writes a List element with one D per member carrying pk (the member Id) and rs, which
        /// the shown callers always set to "1". An empty list gives &lt;List /&gt;, and a null list
        /// throws when enumerated.
        /// </summary>
        private string GetMemberXML(AffinityMember data, string rs)
        {
            StringBuilder sb = new StringBuilder("");

            XmlWriterSettings settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("List");
                foreach (AffinityMember item in data.AffinityMembers)
                {
                    writer.WriteStartElement("D");
                    writer.WriteAttributeString("pk", item.Id.ToString());
                    writer.WriteAttributeString("rs", rs);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Same shape as GetMemberXML but with nR and nD elements and aid and srt attributes,
        /// written as plain integers.
        /// </summary>
        private string GetAffinitySortOrderXML(AffinityMember data)
        {
            StringBuilder sb = new StringBuilder("");

            XmlWriterSettings settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("nR");
                foreach (AffinityMember item in data.AffinityMembers)
                {
                    writer.WriteStartElement("nD");
                    writer.WriteAttributeString("aid", item.Id.ToString());
                    writer.WriteAttributeString("srt", item.SortOrder.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            return sb.ToString();
        }
    }
}
