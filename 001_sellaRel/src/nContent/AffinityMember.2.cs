/*
 * Represents a member of an affinity group and also acts as a container for a group's member list
 * when saving. Static loaders pick a data provider by school id, read rows from it and map them to
 * objects with FillList. Instance operations do the same but take the school from school_id, which
 * must have a value. An action is logged before each provider call. Bulk saves serialize the
 * AffinityMembers list into small XML documents keyed by CategoryId, while the create, update and
 * delete overrides route BaseObj's persistence hooks to the provider.
 */
using System;
using System.Collections.Generic;
using System.Text;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using System.Runtime.Serialization;
using clEnum;
using clEnum.nParams;
using System.Xml;
using System.Data;
using sellaRel.nStudent;

using sellaRel.Utilities;

namespace sellaRel.nContent
{
    public class AffinityMember : BaseObj, IAffinity
    {
        #region Properties

        #region Career Sydezo properties/methods

        /// <summary>
        /// Backing field for AffinityMembers. The Id and SortOrder of each entry become the XML
        /// sent by the bulk save methods, which throw if the list is null.
        /// </summary>
        private List<AffinityMember> _affinityMembers;

        public List<AffinityMember> AffinityMembers { get { return _affinityMembers; } set { _affinityMembers = value; } }

        /// <summary>
        /// Logs the read with user id 0, since no user is passed, then returns the members of
        /// groupId as mapped by FillList from the provider's reader.
        /// </summary>
        public static List<AffinityMember> AffinityGet(int schoolId, int groupId)
        {
            quateBex.cLogger.LogBLAction(schoolId, 0, "AffinityGet", clEnum.cEnum.ActionType.Read);

            IDbDataProviderForAffinity provider = (IDbDataProviderForAffinity)DbProviderFactory.GetDbProvider(schoolId);

            IDataReader dr = provider.AffinityGet(groupId);
            List<AffinityMember> data = FillList<AffinityMember>(dr);

            return data;
        }

        /// <summary>
        /// Same path as AffinityGet but records the calling user and passes dateFilter to the
        /// provider along with groupId; how the filter is applied is up to the provider.
        /// </summary>
        public static List<AffinityMember> AffinityManageGet(int schoolId, int loggedInUserId, int groupId, int dateFilter)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "AffinityManageGet", clEnum.cEnum.ActionType.Read);

            IDbDataProviderForAffinity provider = (IDbDataProviderForAffinity)DbProviderFactory.GetDbProvider(schoolId);

            IDataReader dr = provider.AffinityManageGet(groupId, dateFilter);
            List<AffinityMember> data = FillList<AffinityMember>(dr);

            return data;
        }

        /// <summary>
        /// Sends each member's SortOrder for group CategoryId. For example, members 5 and 8 with
        /// SortOrder 1 and 2 give &lt;nR&gt;&lt;nD aid="5" srt="1" /&gt;&lt;nD aid="8" srt="2"
        /// /&gt;&lt;/nR&gt;.
        /// </summary>
        public void SaveAffinitySortOrder(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId, "SaveAffinitySortOrder", clEnum.cEnum.ActionType.Update);

            string xml = GetAffinitySortOrderXML(this);

            IDbDataProviderForAffinity provider = (IDbDataProviderForAffinity)DbProviderFactory.GetDbProvider(school_id.Value);
            provider.SaveAffinitySortOrder(loggedInUserId, CategoryId, xml);
        }

        /// <summary>
        /// Submits every Id in AffinityMembers for CategoryId with the rs flag set to "1";
        /// CreateObject issues the identical provider call.
        /// </summary>
        public void SaveAffinityMembers(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId, "SaveAffinityMembers", clEnum.cEnum.ActionType.Update);

            IDbDataProviderForAffinity provider = (IDbDataProviderForAffinity)DbProviderFactory.GetDbProvider(school_id.Value);
            provider.SaveAffinityMember(loggedInUserId, CategoryId, GetMemberXML(this, "1"));
        }

        /// <summary>
        /// Persists the AffinityMembers list rather than a single new row, and returns 1 regardless
        /// of what the provider did.
        /// </summary>
        protected override int CreateObject(Int32 loggedInUserId)
        {
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId, "AffinityMember.CreateObject", clEnum.cEnum.ActionType.Update);
            IDbDataProviderForAffinity provider = (IDbDataProviderForAffinity)DbProviderFactory.GetDbProvider(school_id.Value);
            provider.SaveAffinityMember(loggedInUserId, CategoryId, GetMemberXML(this, "1"));

            return 1;
        }

        /// <summary>
        /// Hands the whole object to AffinityBioSave, then advances the returned reader to its next
        /// result set before the using block disposes it. No rows are read, and the method always
        /// returns 0.
        /// </summary>
        protected override int UpdateObject(Int32 loggedInUserId)
        {
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId, "Affinity.UpdateObject", clEnum.cEnum.ActionType.Update);
            IDbDataProviderForAffinity provider = (IDbDataProviderForAffinity)DbProviderFactory.GetDbProvider(school_id.Value);

            using (IDataReader dr = provider.AffinityBioSave(loggedInUserId, this))
            {
                dr.NextResult();
            }
            return 0;
        }

        /// <summary>
        /// The guard runs before logging or any provider call. Since Id reads 0 when internal_id is
        /// null, an object that was never given an id is rejected with RequiredDataMissing. The
        /// delete is scoped by both Id and CategoryId.
        /// </summary>
        protected override int DeleteObject(Int32 loggedInUserId)
        {
            if (Id <= 0) throw new cBLException("Affinity ID is required for delete: " + this.GetType().Name, ExceptionCode.RequiredDataMissing);

            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId, "Affinity.DeleteObject", clEnum.cEnum.ActionType.Update);
            IDbDataProviderForAffinity provider = (IDbDataProviderForAffinity)DbProviderFactory.GetDbProvider(school_id.Value);

            IDataReader dr = provider.AffinityItemDelete(loggedInUserId, Id, CategoryId);

            return 0;
        }

        #region Local XML Methods
        /// <summary>
        /// Builds a List root with one D element per member, carrying its Id as pk and the given rs
        /// value. For example, ids 3 and 9 with rs "1" give &lt;List&gt;&lt;D pk="3" rs="1"
        /// /&gt;&lt;D pk="9" rs="1" /&gt;&lt;/List&gt;. No declaration is written, and writer
        /// errors are not caught here but reach the caller.
        /// </summary>
        private string GetMemberXML(AffinityMember data, string rs)
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriter xw = null;
            XmlWriterSettings xws = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            xw = XmlWriter.Create(sb, xws);

            xw.WriteStartDocument();
            xw.WriteStartElement("List");

            foreach (AffinityMember item in data.AffinityMembers)
            {
                xw.WriteStartElement("D");
                xw.WriteAttributeString("pk", item.Id.ToString());
                xw.WriteAttributeString("rs", rs);                
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
            xw.WriteEndDocument();
            xw.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Same writer setup as GetMemberXML but with nR and nD elements holding aid (the member
        /// Id) and srt (its SortOrder). Entries follow the order of AffinityMembers, while each
        /// entry also carries its own SortOrder value.
        /// </summary>
        private string GetAffinitySortOrderXML(AffinityMember data)
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriter xw = null;
            XmlWriterSettings xws = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            xw = XmlWriter.Create(sb, xws);

            xw.WriteStartDocument();
            xw.WriteStartElement("nR");

            foreach (AffinityMember item in data.AffinityMembers)
            {
                xw.WriteStartElement("nD");
                xw.WriteAttributeString("aid", item.Id.ToString());
                xw.WriteAttributeString("srt", item.SortOrder.ToString());
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
            xw.WriteEndDocument();
            xw.Close();

            return sb.ToString();

        }
        #endregion

        #endregion

        #region Non Career Sydezo

        /// <summary>
        /// Stored in internal_id from BaseObj. Reading it returns 0 while internal_id is null,
        /// which DeleteObject treats as a missing id.
        /// </summary>
        [DALColumn("id")]
        [DataMember]
        [DALColumn("pk")]
        public int Id { get { return internal_id.HasValue ? internal_id.Value : 0; } set { internal_id = value; } }

        [DALColumn("affinity_group_id")]
        [DataMember]
        [DALColumn("group_id")]
        public int CategoryId { get; set; }

        [DALColumn("groupname")]
        [DataMember]
        public string CategoryName { get; set; }

        [DALColumn("Last Name")]
        [DALColumn("lastname")]
        [DataMember]
        public string LastName { get; set; }

        [DALColumn("firstname")]
        [DataMember]
        [DALColumn("First Name")]
        public string FirstName { get; set; }

        [DALColumn("Nick Name")]
        [DataMember]
        public string NickName { get; set; }

        [DataMember]
        [DALColumn("prefix")]
        public string Prefix { get; set; }

        [DALColumn("Maiden Name")]
        [DataMember]
        public string MaidenName { get; set; }

        [DALColumn("membername")]
        [DataMember]
        public string MemberName { get; set; }

        [DataMember]
        [DALColumn("Middle Initial")]
        public string MiddleInitial { get; set; }

        [DALColumn("fullname")]
        [DataMember]
        public string FullName { get; set; }

        [DALColumn("middlename")]
        [DataMember]
        public string MiddleName { get; set; }

        [DataMember]
        [DALColumn("suffix")]
        public string Suffix { get; set; }

        [DALColumn("grad_year")]
        [DataMember]
        public string GradYear { get; set; }

        [DataMember]
        [DALColumn("grad_year_short")]
        public string GradYearShort { get; set; }

        [DataMember]
        [DALColumn("sortorder")]
        public int SortOrder { get; set; }

        [DALColumn("bio")]
        [DataMember]
        public string Bio { get; set; }

        [DALColumn("thumb_filename")]
        [DataMember]
        [DALColumn("thumb")]
        public string UserThumb { get; set; }

        [DataMember]
        [DALColumn("thumb_url")]
        public string ThumbUrl { get; set; }

        [DALColumn("business_name")]
        [DataMember]
        public string BusinessName { get; set; }

        [DALColumn("business_phone")]
        [DataMember]
        public string BusinessPhone { get; set; }

        [DALColumn("job_title")]
        [DataMember]
        public string JobTitle { get; set; }

        [DataMember]
        [DALColumn("education")]
        public string Education { get; set; }

        [DataMember]
        [DALColumn("email")]
        public string Email { get; set; }

        [DALColumn("appointed")]
        [DataMember]
        public string Appointed { get; set; }

        [DataMember]
        [DALColumn("appointed_year")]
        public string AppointedYear { get; set; }

        private string _insert_date_display { get; set; }

        /// <summary>
        /// Returns an empty string when insert_date is null or MinValue. Otherwise it returns the
        /// short date and short time joined by a space, both formatted in the current thread
        /// culture and recomputed from insert_date on each read.
        /// </summary>
        public string InsertDateDisplay
        {
            get
            {
                if (!insert_date.HasValue || insert_date.Value == DateTime.MinValue)
                {
                    return "";
                }
                else
                {
                    return insert_date.Value.ToShortDateString() + ' ' + insert_date.Value.ToShortTimeString();
                }
            }
            set
            {
                this._insert_date_display = value;
            }
        }

        #endregion

        #endregion
    }
}
