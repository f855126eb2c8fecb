/*
 * Models monitor teams and their members as row-mapped business objects, loads them, and saves or
 * deletes them through the school's database provider. MonitorTeamList reads one data set twice,
 * once as members and once as teams. It keeps one team per id and attaches that team's members to
 * it. CreateObject and UpdateObject both rebuild MembersXml and CommentTypeXml from the current
 * lists immediately before handing the whole object to MonitorTeamSave, so changes made to the
 * lists are only reflected in the XML at that point. MonitorTeamMember adds a static call that
 * removes a single member from a team.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using clEnum;
using quateBex;
using System.Data;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nMonitorTeam;
using System.Xml;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace sellaRel.nMonitorTeam
{
    public class MonitorTeam : BaseObj, IMonitorTeam
    {
        private int _MonitorTeamId;
        private string _MonitorTeam;
        private int? _SortOrder;
        private bool _EmailAccess;
        private bool _ApprovalAccess;
        private string _ShortDescription;
        private int _CategoryId;
        /// <summary>
        /// _TeamMemberList and _MembersXml are kept in step only by GenerateMembersXml; changing
        /// the list alone leaves the XML string stale until the next create or update.
        /// </summary>
        private List<MonitorTeamMember> _TeamMemberList;
        private string _MembersXml;
        /// <summary>
        /// _CommentTypeXml likewise is derived from _CommentTypes only when GenerateCommentTypeXml
        /// runs.
        /// </summary>
        private List<CommentTypeItem> _CommentTypes;
        private string _CommentTypeXml;

        /// <summary>
        /// Carries just an id; GenerateCommentTypeXml writes each item as one type element.
        /// </summary>
        [DataContract]
        public class CommentTypeItem
        {
            private int _Id;

            [DataMember]
            public int Id
            {
                get { return _Id; }
                set { _Id = value; }
            }
        }

        [DataMember]
        [DALColumn("monitor_team_id")]
        public int MonitorTeamId
        {
            get { return _MonitorTeamId; }
            set { _MonitorTeamId = value; }
        }
        /// <summary>
        /// Exposes the monitor_team column, which is stored in _MonitorTeam.
        /// </summary>
        [DALColumn("monitor_team")]
        [DataMember]
        public string MonitorTeamDescription
        {
            get { return _MonitorTeam; }
            set { _MonitorTeam = value; }
        }
        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }
        }
        [DALColumn("email_access")]
        [DataMember]
        public bool EmailAccess
        {
            get { return _EmailAccess; }
            set { _EmailAccess = value; }
        }
        [DALColumn("approval_access")]
        [DataMember]
        public bool ApprovalAccess
        {
            get { return _ApprovalAccess; }
            set { _ApprovalAccess = value; }
        }
        [DALColumn("short_description")]
        [DataMember]
        public string ShortDescription
        {
            get { return _ShortDescription; }
            set { _ShortDescription = value; }
        }
        [DALColumn("category_id")]
        [DataMember]
        public int CategoryId
        {
            get { return _CategoryId; }
            set { _CategoryId = value; }
        }
        /// <summary>
        /// Has no DALColumn, so column mapping does not fill it; MonitorTeamList assigns it after
        /// filling the teams.
        /// </summary>
        [DataMember]
        public List<MonitorTeamMember> TeamMemberList
        {
            get { return _TeamMemberList; }
            set { _TeamMemberList = value; }
        }
        /// <summary>
        /// Holds the text produced by GenerateMembersXml; it is overwritten on every create and
        /// update.
        /// </summary>
        public string MembersXml
        {
            get
            {
                return _MembersXml;
            }
            set
            {
                _MembersXml = value;
            }
        }
        [DataMember]
        public List<CommentTypeItem> CommentTypes
        {
            get
            {
                return _CommentTypes;

            }
            set
            {
                _CommentTypes = value;
            }
        }

        public string CommentTypeXml
        {
            get
            {
                return _CommentTypeXml;
            }
            set
            {
                _CommentTypeXml = value;
            }
        }

        /// <summary>
        /// Writes a members root with one member element per entry, with no XML declaration;
        /// members 7 and 9 give &lt;members&gt;&lt;member id="7" /&gt;&lt;member id="9"
        /// /&gt;&lt;/members&gt;, and an empty list gives &lt;members /&gt;.
        /// </summary>
        public void GenerateMembersXml()
        {
            StringBuilder SbXml = new StringBuilder();
            if (TeamMemberList != null)
            {
                XmlWriterSettings XmlSettings = new XmlWriterSettings();
                XmlSettings.CheckCharacters = true;
                XmlSettings.CloseOutput = true;
                XmlSettings.OmitXmlDeclaration = true;
                // CloseOutput is set, and the writer is closed before the builder is read, so all
                // buffered output is flushed into SbXml first.
                XmlWriter XmlDoc = XmlWriter.Create(SbXml, XmlSettings);
                XmlDoc.WriteStartDocument();
                XmlDoc.WriteStartElement("members");
                foreach (var item in TeamMemberList)
                {
                    XmlDoc.WriteStartElement("member");
                    XmlDoc.WriteAttributeString("id", item.MemberId.ToString());
                    XmlDoc.WriteEndElement();
                }
                XmlDoc.WriteEndElement();
                XmlDoc.WriteEndDocument();
                XmlDoc.Close();
            }
            // Runs even when the list is null, so MembersXml is then reset to an empty string
            // rather than keeping its previous value.
            MembersXml = SbXml.ToString();
        }

        /// <summary>
        /// Builds a types root with one type element per comment type; Id 12 is serialized by
        /// JsonConvert as the plain digits 12, giving &lt;types&gt;&lt;type id="12" gid="0"
        /// /&gt;&lt;/types&gt;.
        /// </summary>
        public void GenerateCommentTypeXml()
        {
            StringBuilder sbXml = new StringBuilder();
            if (CommentTypes != null)
            {
                XmlWriterSettings XmlSettings = new XmlWriterSettings();
                XmlSettings.CheckCharacters = true;
                XmlSettings.CloseOutput = true;
                XmlSettings.OmitXmlDeclaration = true;
                XmlWriter xmlDoc = XmlWriter.Create(sbXml, XmlSettings);
                xmlDoc.WriteStartDocument();
                xmlDoc.WriteStartElement("types");
                foreach (var item in CommentTypes)
                {
                    xmlDoc.WriteStartElement("type");
                    xmlDoc.WriteAttributeString("id", JsonConvert.SerializeObject(item.Id));
                    // The gid attribute is always written as 0 for every item.
                    xmlDoc.WriteAttributeString("gid", JsonConvert.SerializeObject(0));
                    xmlDoc.WriteEndElement();
                }
                xmlDoc.WriteEndElement();
                xmlDoc.WriteEndDocument();
                xmlDoc.Close();
            }
            // As with members, a null CommentTypes list leaves CommentTypeXml as an empty string.
            CommentTypeXml = sbXml.ToString();
        }

        /// <summary>
        /// Logs a Get action, then fetches teams for categoryId; the using block disposes the data
        /// set once both fills are done.
        /// </summary>
        public static List<MonitorTeam> MonitorTeamList(int schoolId, int loggedInUserId, int categoryId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "MonitorTeam.MonitorTeamList", cEnum.ActionType.Get);
            List<MonitorTeam> lstResult = new List<MonitorTeam>();
            using (DataSet ds = DbProviderFactory.GetDbProvider(schoolId).MonitorTeamList(categoryId))
            {
                List<MonitorTeamMember> memberList = cCBO.FillList<MonitorTeamMember>(ds.CreateDataReader());
                // Grouping by MonitorTeamId and taking the first of each group leaves one team
                // object per id even when the data repeats a team.
                foreach (var mnt in cCBO.FillList<MonitorTeam>(ds.CreateDataReader()).GroupBy(x => x.MonitorTeamId).Select(x => x.First()))
                {
                    // Attaches only members with MemberId above zero and the same MonitorTeamId; a
                    // team with no such members gets an empty list, not null.
                    mnt.TeamMemberList = new List<MonitorTeamMember>(from x in memberList
                                                                  where x.MemberId > 0 && mnt.MonitorTeamId == x.MonitorTeamId
                                                                  select x);
                    lstResult.Add(mnt);
                }
            }
            return lstResult;
        }

        /// <summary>
        /// Forces MonitorTeamId to 0 before saving, so any id the caller set is not passed to
        /// MonitorTeamSave; the method always returns 0.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            MonitorTeamId = 0;
            cLogger.LogBLAction((int)school_id, loggedInUserId, "MonitorTeam.CreateObject", cEnum.ActionType.Add);
            GenerateMembersXml();
            GenerateCommentTypeXml();
            DbProviderFactory.GetDbProvider((int)school_id).MonitorTeamSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Same steps as CreateObject except that MonitorTeamId is kept, so the save receives the
        /// existing id; always returns 0.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "MonitorTeam.UpdateObject", cEnum.ActionType.Add);
            GenerateMembersXml();
            GenerateCommentTypeXml();
            DbProviderFactory.GetDbProvider((int)school_id).MonitorTeamSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// No XML is generated here; the provider receives the object as it stands, and 0 is always
        /// returned.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "MonitorTeam.DeleteObject", cEnum.ActionType.Delete);
            DbProviderFactory.GetDbProvider((int)school_id).MonitorTeamDelete(this);
            return 0;
        }

    }
    /// <summary>
    /// One member row of a team, filled from monitor_team_id, member_user_id and member_name;
    /// MonitorTeamList filters these by MemberId and team id.
    /// </summary>
    public class MonitorTeamMember : BaseObj
    {
        private int _MonitorTeamId;
        private int _MemberId;
        private string _MemberName;
        [DataMember]
        [DALColumn("monitor_team_id")]
        public int MonitorTeamId
        {
            get { return _MonitorTeamId; }
            set { _MonitorTeamId = value; }
        }
        [DALColumn("member_user_id")]
        [DataMember]
        public int MemberId
        {
            get { return _MemberId; }
            set { _MemberId = value; }
        }
        [DALColumn("member_name")]
        [DataMember]
        public string MemberName
        {
            get { return _MemberName; }
            set { _MemberName = value; }
        }

        /// <summary>
        /// Logs a Delete action, then removes the single member identified by team id and member
        /// id, passing the acting user along.
        /// </summary>
        public static void MonitorTeamMemberDelete(int schoolId, int loggedInUserId, int monitorTeamId, int memberId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "MonitorTeamMember.MonitorTeamMemberDelete", cEnum.ActionType.Delete);
            DbProviderFactory.GetDbProvider(schoolId).MonitorTeamMemberDelete(monitorTeamId, memberId, loggedInUserId);
        }
    }
}
