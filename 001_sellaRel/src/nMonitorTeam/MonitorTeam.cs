/*
 * Holds a monitoring team with its member and comment-type lists, and turns those lists into XML
 * strings that go with the object to the team save call. MonitorTeamList builds teams from one
 * joined result set, read twice: once as member rows and once as team rows collapsed to one per
 * team id. CreateObject and UpdateObject must regenerate both XML strings before saving, because
 * the provider gets the whole object and otherwise sees whatever the strings last held.
 * DeleteObject needs no XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMonitorTeam;
using System.Xml;
using Newtonsoft.Json;


namespace sellaRel.nMonitorTeam
{
    [DataContract]
    public class MonitorTeam : BaseObj, IMonitorTeam, IBaseObj
    {
        [DALColumn("monitor_team_id")]
        [DataMember]
        public Int32  MonitorTeamId{get;set;}
        [DataMember]
        [DALColumn("monitor_team")]
        public String  MonitorTeamDescription{get;set;}
        [DataMember]
        [DALColumn("sort_order")]
        public Int32?  SortOrder{get;set;}
        [DALColumn("email_access")]
        [DataMember]
        public Boolean  EmailAccess{get;set;}
        [DALColumn("approval_access")]
        [DataMember]
        public Boolean  ApprovalAccess{get;set;}
        [DataMember]
        [DALColumn("short_description")]
        public String  ShortDescription{get;set;}
        [DataMember]
        [DALColumn("category_id")]
        public Int32  CategoryId{get;set;}
        /// <summary>
        /// Not saved directly: GenerateMembersXml flattens it into MembersXml. MembersXml has no
        /// DataMember attribute, so data-contract serialization leaves it out.
        /// </summary>
        [DataMember]
        public List<MonitorTeamMember> TeamMemberList { get; set; }
        public string MembersXml { get; set; }
        [DataMember]
        public List<CommentTypeItem> CommentTypes { get; set; }
        public string CommentTypeXml { get; set; }
        
        
        /// <summary>
        /// Writes one member element per list entry, carrying only the id attribute, so ids 3 and 7
        /// give &lt;members&gt;&lt;member id="3" /&gt;&lt;member id="7" /&gt;&lt;/members&gt;.
        /// OmitXmlDeclaration stops WriteStartDocument from adding an XML declaration. A null
        /// TeamMemberList leaves MembersXml as an empty string, not an empty members element.
        /// </summary>
        public void GenerateMembersXml()
        {
            StringBuilder sbMembersList = new StringBuilder();
            if (TeamMemberList != null)
            {
                XmlWriterSettings xmlSettings = new XmlWriterSettings();
                xmlSettings.CheckCharacters = true;
                xmlSettings.CloseOutput = true;
                xmlSettings.OmitXmlDeclaration = true;
                
                using (XmlWriter xmlWrite = XmlWriter.Create(sbMembersList, xmlSettings))
                {
                    xmlWrite.WriteStartDocument();
                    xmlWrite.WriteStartElement("members");

                    foreach (var member in TeamMemberList)
                    {
                        xmlWrite.WriteStartElement("member");
                        xmlWrite.WriteAttributeString("id", member.MemberId.ToString());
                        xmlWrite.WriteEndElement();
                        
                    }
                    xmlWrite.WriteEndElement();
                    xmlWrite.WriteEndDocument();
                    xmlWrite.Close();
                }
                
            }
            MembersXml = sbMembersList.ToString();
        }

        /// <summary>
        /// Builds the same shape as GenerateMembersXml under a types root. JsonConvert turns an int
        /// into its plain digits, so Id 12 gives id="12". The gid attribute is always written as 0.
        /// A null CommentTypes yields an empty string.
        /// </summary>
        public void GenerateCommentTypeXml()
        {
            StringBuilder sbCommentType = new StringBuilder();
            if (CommentTypes != null)
            {
                XmlWriterSettings xmlSettings = new XmlWriterSettings();
                xmlSettings.CheckCharacters = true;
                xmlSettings.CloseOutput = true;
                xmlSettings.OmitXmlDeclaration = true;

                using (XmlWriter xmlWrite = XmlWriter.Create(sbCommentType, xmlSettings))
                {
                    xmlWrite.WriteStartDocument();
                    xmlWrite.WriteStartElement("types");

                    foreach (var ct in CommentTypes)
                    {
                        xmlWrite.WriteStartElement("type");
                        xmlWrite.WriteAttributeString("id", JsonConvert.SerializeObject(ct.Id));
                        xmlWrite.WriteAttributeString("gid", JsonConvert.SerializeObject(0));
                        xmlWrite.WriteEndElement();

                    }
                    xmlWrite.WriteEndElement();
                    xmlWrite.WriteEndDocument();
                    xmlWrite.Close();
                }

            }
            CommentTypeXml = sbCommentType.ToString();
        }
        
        
        /// <summary>
        /// Each row of the returned set pairs a team with one member. For example, rows (team 1,
        /// member 5), (team 1, member 9) and (team 2, member 0) give team 1 with members 5 and 9,
        /// and team 2 with an empty list, because rows whose member id is 0 or below are dropped.
        /// Team fields come from the first row seen for each id.
        /// </summary>
        public static List<MonitorTeam> MonitorTeamList(Int32 schoolId, Int32 loggedInUserId,  Int32 categoryId)
        {
            List<MonitorTeam> memberTeamList = new List<MonitorTeam>();
            IDbDataProviderForMonitorTeam db = (IDbDataProviderForMonitorTeam)DbProviderFactory.GetDbProvider(schoolId);
            using (DataSet ds = db.MonitorTeamList(categoryId))
            {
                // CreateDataReader gives a fresh reader over the same table, which lets the same
                // rows be mapped once as members and again as teams.
                List<MonitorTeamMember> memberList = cCBO.FillList<MonitorTeamMember>(ds.CreateDataReader());
                var distinctTeams = cCBO.FillList<MonitorTeam>(ds.CreateDataReader()).GroupBy(x => x.MonitorTeamId).Select(x => x.First());
                foreach (var team in distinctTeams)
                {
                    team.TeamMemberList = new List<MonitorTeamMember>(memberList.Where(x => x.MemberId > 0 && team.MonitorTeamId == x.MonitorTeamId));
                    memberTeamList.Add(team);
                }
            }
            return memberTeamList;
        }

        /// <summary>
        /// MonitorTeamId is forced to 0, so the shared MonitorTeamSave call receives 0 for a new
        /// team, while UpdateObject passes the existing id. school_id must be set, or .Value
        /// throws.
        /// </summary>
        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            
            this.MonitorTeamId = 0;
            this.GenerateMembersXml();
            this.GenerateCommentTypeXml();
            IDbDataProviderForMonitorTeam db = (IDbDataProviderForMonitorTeam)DbProviderFactory.GetDbProvider(this.school_id.Value);
            db.MonitorTeamSave(loggedInUserId, this);
            return 0;
        }

        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            this.GenerateMembersXml();
            this.GenerateCommentTypeXml();
            IDbDataProviderForMonitorTeam db = (IDbDataProviderForMonitorTeam)DbProviderFactory.GetDbProvider(this.school_id.Value);
            db.MonitorTeamSave(loggedInUserId, this);
            return 0;
        }

        protected override Int32 DeleteObject(Int32 loggedInUserId)
        {
            IDbDataProviderForMonitorTeam db = (IDbDataProviderForMonitorTeam)DbProviderFactory.GetDbProvider(this.school_id.Value);
            db.MonitorTeamDelete(this);
            return 0;
        }

        [DataContract]
        public class CommentTypeItem
        {
            [DataMember]
            public Int32 Id { get; set; }
        }
    }
    /// <summary>
    /// One row of team membership. MonitorTeamList matches it to its team by MonitorTeamId.
    /// </summary>
    [DataContract]
    public class MonitorTeamMember : BaseObj
    {
        [DataMember]
        [DALColumn("monitor_team_id")]
        public Int32 MonitorTeamId { get; set; }
        [DataMember]
        [DALColumn("member_user_id")]
        public Int32 MemberId{ get; set;    }
        [DataMember]
        [DALColumn("member_name")]
        public String MemberName{ get; set; }

        /// <summary>
        /// Removes a single member by team id and member id without loading or resaving the team.
        /// </summary>
        public static void MonitorTeamMemberDelete(Int32 schoolId, Int32 loggedInUserId, Int32 monitorTeamId, Int32 memberId)
        {
            IDbDataProviderForMonitorTeam db = (IDbDataProviderForMonitorTeam)DbProviderFactory.GetDbProvider(schoolId);
            db.MonitorTeamMemberDelete(monitorTeamId, memberId, loggedInUserId);            
        }
    }
}
