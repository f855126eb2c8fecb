using System;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Microsoft.VisualBasic;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
/*
 * Reads, saves and deletes, per user type, which parts of a group page are visible, and adds
 * several user types in one call. Each instance is one settings row. Its UserTypes list holds more
 * instances, and AddUserTypes packs their UserTypeId values into a small XML document for the
 * provider. Every database call picks its provider by school id, taken either from a parameter or
 * from the inherited school_id.
 */
namespace sellaRel.nGroups
{
    using quateBex;
    using quateBex.nBusObjInterfaces;
    using quateBex.nBusObjInterfaces.nGroups;
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class GroupPageAccess : BaseObj, IGroupPageAccess, IBaseObj
    {
        [DALColumn("aga_id"), DataMember]
        public int AppAssociationGroupId { get; set; }

        [DataMember, DALColumn("user_type_id")]
        public int UserTypeId { get; set; }

        /// <summary>
        /// One property with two column names, access_type and user_type_description, for the same
        /// text.
        /// </summary>
        [DALColumn("access_type"), DALColumn("user_type_description"), DataMember]
        public string UserType { get; set; }

        [DataMember, DALColumn("list_only")]
        public bool ListOnly { get; set; }

        [DataMember,DALColumn("bulletin_board")]
        public bool BulletinBoardAccess { get; set; }

        [DALColumn("topics_ind"), DataMember]
        public bool TopicAccess { get; set; }

        [DataMember, DALColumn("roster_ind")]
        public bool RosterAccess { get; set; }

        [DALColumn("assignment_ind"), DataMember]
        public bool AssignmentAccess { get; set; }

        [DALColumn("schedule_ind"), DataMember]
        public bool ScheduleAccess { get; set; }

        [DALColumn("start_date"), DataMember]
        public DateTime StartDate { get; set; }

        [DataMember, DALColumn("top_level")]
        public bool TopSection { get; set; }

        /// <summary>
        /// Input for buildUserTypeXml only; each entry adds nothing but its UserTypeId to the XML.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<GroupPageAccess> UserTypes { get; set; }

        public static System.Collections.Generic.List<GroupPageAccess> GetGroupPageAccess(int schoolId, string schoolYearLabel, int levelNum, int associationId, int? associationPK, int lastModfiedUserId)
        {
            return cCBO.FillList<GroupPageAccess>(DbProviderFactory.GetDbProvider(schoolId).GroupPageSettingsGet(schoolYearLabel, levelNum, associationId, associationPK, lastModfiedUserId));
        }

        public void GroupPageAccessSave()
        {
            // Uses the inherited school_id, which must have a value before this is called.
            DbProviderFactory.GetDbProvider(school_id.Value).GroupPageSettingsSave(this);
        }

        public static void GroupPageAccessDelete(int schoolId, int appAssociationGroupId, int? userTypeId, int? associationId, string schoolYearLabel, int? levelNum)
        {
            DbProviderFactory.GetDbProvider(schoolId).GroupPageSettingsDelete(appAssociationGroupId, userTypeId, associationId, schoolYearLabel, levelNum);
        }

        public static System.Collections.Generic.List<GroupPageAccess> AvailableUserTypesGet(int schoolId, int appAssocationGroupId)
        {
            return cCBO.FillList<GroupPageAccess>(DbProviderFactory.GetDbProvider(schoolId).GroupPageAvailableUserTypesGet(appAssocationGroupId));
        }

        public void AddUserTypes()
        {
            // Whatever the caller set, the added user types are sent with list-only access that
            // starts today.
            this.ListOnly = true;
            this.StartDate = DateTime.Today;
            DbProviderFactory.GetDbProvider(school_id.Value).GroupPageSettingsAddUserTypes(this, this.buildUserTypeXml());
        }

        public string buildUserTypeXml()
        {
            // Stays empty when UserTypes is null or has no entries, so the provider then gets an
            // empty string rather than an empty types element.
            string str = string.Empty;
            if ((this.UserTypes != null) && (this.UserTypes.Count > 0))
            {
                System.Text.StringBuilder output = new System.Text.StringBuilder();
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings 
                {
                    CheckCharacters = true,
                    CloseOutput = true,
                    OmitXmlDeclaration = true
                };
                using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(output, settings))
                {
                    // OmitXmlDeclaration means no declaration is written; user types 3 and 7 give
                    // <types><type user_type_id="3" /><type user_type_id="7" /></types>.
                    writer.WriteStartDocument();
                    writer.WriteStartElement("types");
                    foreach (GroupPageAccess access in this.UserTypes)
                    {
                        writer.WriteStartElement("type");
                        writer.WriteAttributeString("user_type_id", access.UserTypeId.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
                // Read only after the writer is closed, so all buffered text has reached the
                // builder.
                str = output.ToString();
            }
            return str;
        }

        // Members that only GroupPageAccess.2.cs had (that copy stays out of the build).
        private Dictionary<cEnum.ContentEnum, long> _contentMasks;
        private long _maskToUse;
        /// <summary>
        /// f_ContentMaskValuesGetTest data -- start
        /// </summary>
        int _agId;
        long _WHEnabledContent;
        long _schoolEnabledContent;
        long _typeEnabledContent;
        bool _typeInd;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _LinksEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _DownloadsEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _EventsEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _NewsEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _AnnouncementEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _PhotoEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _ClassNotesEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _AgentLetterEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _RSSReaderEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _TeamScheduleEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _TeamRosterEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _TeamCoachEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _AssignmentEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _CourseTeachersEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _MessagesEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _SyllabusEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _ExpectationsEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _ScheduleEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _CommentsEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _AdvisorsEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _AdviseesEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _DormResidentsEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _ActivityLeaderEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _ActivityMemberEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _GradebookEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _GradingEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _ExternalVideoEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _GroupReportsEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _EquipmentEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _CommunityMembersEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _AlumniClassmatesEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _AlumniClassGivingEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _AlumniFactsFiguresEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _DormInformationEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _MentorsEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _MenteesEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _GroupInformationEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _AudioEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _VideoEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _GoogleAppsEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _TopicEnabled;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool _WidgetEnabled;
        //f_ContentMaskValuesGetTest data -- end

        /// <summary>
        /// f_ContentMaskValuesGetTest data -- start
        /// </summary>
        [DALColumn("ag_id")]
        [DataMember]
        public int AGId { get { return _agId; } set { _agId = value; } }
        [DataMember]
        [DALColumn("WH_enabled_content")]
        public long WHEnabledContent { get { return _WHEnabledContent; } set { _WHEnabledContent = value; } }
        [DALColumn("school_enabled_content")]
        [DataMember]
        public long SchoolEnabledContent { get { return _schoolEnabledContent; } set { _schoolEnabledContent = value; } }
        [DataMember]
        [DALColumn("type_enabled_content")]
        public long TypeEnabledContent { get { return _typeEnabledContent; } set { _typeEnabledContent = value; } }
        [DataMember]
        [DALColumn("type_ind")]
        public bool TypeInd { get { return _typeInd; } set { _typeInd = value; } }
        [DataMember]
        public bool LinksEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Links] & _maskToUse) != 0 ? true : false); } set { _LinksEnabled = value; } }
        [DataMember]
        public bool DownloadsEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Downloads] & _maskToUse) != 0 ? true : false); } set { _DownloadsEnabled = value; } }
        [DataMember]
        public bool EventsEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Events] & _maskToUse) != 0 ? true : false); } set { _EventsEnabled = value; } }
        [DataMember]
        public bool NewsEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_News] & _maskToUse) != 0 ? true : false); } set { _NewsEnabled = value; } }
        [DataMember]
        public bool AnnouncementEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Announcements] & _maskToUse) != 0 ? true : false); } set { _AnnouncementEnabled = value; } }
        [DataMember]
        public bool PhotoEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Photo] & _maskToUse) != 0 ? true : false); } set { _PhotoEnabled = value; } }
        [DataMember]
        public bool ClassNotesEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_ClassNotes] & _maskToUse) != 0 ? true : false); } set { _ClassNotesEnabled = value; } }
        [DataMember]
        public bool AgentLetterEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_AgentLetter] & _maskToUse) != 0 ? true : false); } set { _AgentLetterEnabled = value; } }
        [DataMember]
        public bool RSSReaderEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_RSSReader] & _maskToUse) != 0 ? true : false); } set { _RSSReaderEnabled = value; } }
        [DataMember]
        public bool TeamScheduleEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_TeamSchedule] & _maskToUse) != 0 ? true : false); } set { _TeamScheduleEnabled = value; } }
        [DataMember]
        public bool TeamRosterEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_TeamRoster] & _maskToUse) != 0 ? true : false); } set { _TeamRosterEnabled = value; } }
        [DataMember]
        public bool TeamCoachEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_TeamCoach] & _maskToUse) != 0 ? true : false); } set { _TeamCoachEnabled = value; } }
        [DataMember]
        public bool AssignmentEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Assignment] & _maskToUse) != 0 ? true : false); } set { _AssignmentEnabled = value; } }
        [DataMember]
        public bool CourseTeachersEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Downloads] & _maskToUse) != 0 ? true : false); } set { _DownloadsEnabled = value; } }
        [DataMember]
        public bool CourseRosterEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_CourseTeachers] & _maskToUse) != 0 ? true : false); } set { _CourseTeachersEnabled = value; } }
        [DataMember]
        public bool TeamPracticeScheduleEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_TeamPracticeSchedule] & _maskToUse) != 0 ? true : false); } set { _ScheduleEnabled = value; } }
        [DataMember]
        public bool MessagesEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Messages] & _maskToUse) != 0 ? true : false); } set { _MessagesEnabled = value; } }
        [DataMember]
        public bool SyllabusEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Downloads] & _maskToUse) != 0 ? true : false); } set { _DownloadsEnabled = value; } }
        [DataMember]
        public bool GradingRubricEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Syllabus] & _maskToUse) != 0 ? true : false); } set { _SyllabusEnabled = value; } }
        [DataMember]
        public bool ExpectationsEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Expectations] & _maskToUse) != 0 ? true : false); } set { _ExpectationsEnabled = value; } }
        [DataMember]
        public bool ScheduleEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Schedule] & _maskToUse) != 0 ? true : false); } set { _ScheduleEnabled = value; } }
        [DataMember]
        public bool CommentsEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Comments] & _maskToUse) != 0 ? true : false); } set { _CommentsEnabled = value; } }
        [DataMember]
        public bool AdvisorsEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Advisors] & _maskToUse) != 0 ? true : false); } set { _AdvisorsEnabled = value; } }
        [DataMember]
        public bool AdviseesEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Advisees] & _maskToUse) != 0 ? true : false); } set { _AdviseesEnabled = value; } }
        [DataMember]
        public bool DormResidentsEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Downloads] & _maskToUse) != 0 ? true : false); } set { _DownloadsEnabled = value; } }
        [DataMember]
        public bool DormSupervisorEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_DormResidents] & _maskToUse) != 0 ? true : false); } set { _DormResidentsEnabled = value; } }
        [DataMember]
        public bool ActivityLeaderEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_ActivityLeader] & _maskToUse) != 0 ? true : false); } set { _ActivityLeaderEnabled = value; } }
        [DataMember]
        public bool ActivityMemberEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_ActivityMember] & _maskToUse) != 0 ? true : false); } set { _ActivityMemberEnabled = value; } }
        [DataMember]
        public bool GradebookEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Gradebook] & _maskToUse) != 0 ? true : false); } set { _GradebookEnabled = value; } }
        [DataMember]
        public bool GradingEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Grading] & _maskToUse) != 0 ? true : false); } set { _GradingEnabled = value; } }
        [DataMember]
        public bool ExternalVideoEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_ExternalVideo] & _maskToUse) != 0 ? true : false); } set { _ExternalVideoEnabled = value; } }
        [DataMember]
        public bool GroupReportsEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_GroupReports] & _maskToUse) != 0 ? true : false); } set { _GroupReportsEnabled = value; } }
        [DataMember]
        public bool EquipmentEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Equipment] & _maskToUse) != 0 ? true : false); } set { _EquipmentEnabled = value; } }
        [DataMember]
        public bool CommunityMembersEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_CommunityMembers] & _maskToUse) != 0 ? true : false); } set { _CommunityMembersEnabled = value; } }
        [DataMember]
        public bool AlumniClassmatesEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_AlumniClassmates] & _maskToUse) != 0 ? true : false); } set { _AlumniClassmatesEnabled = value; } }
        [DataMember]
        public bool AlumniClassGivingEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_AlumniClassGiving] & _maskToUse) != 0 ? true : false); } set { _AlumniClassGivingEnabled = value; } }
        [DataMember]
        public bool AlumniFactsFiguresEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_AlumniFactsFigures] & _maskToUse) != 0 ? true : false); } set { _AlumniFactsFiguresEnabled = value; } }
        [DataMember]
        public bool DormInformationEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_DormInformation] & _maskToUse) != 0 ? true : false); } set { _DormInformationEnabled = value; } }
        [DataMember]
        public bool MentorsEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Mentors] & _maskToUse) != 0 ? true : false); } set { _MentorsEnabled = value; } }
        [DataMember]
        public bool MenteesEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Mentees] & _maskToUse) != 0 ? true : false); } set { _MenteesEnabled = value; } }
        [DataMember]
        public bool GroupInformationEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_GroupInformation] & _maskToUse) != 0 ? true : false); } set { _GroupInformationEnabled = value; } }
        [DataMember]
        public bool AudioEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Audio] & _maskToUse) != 0 ? true : false); } set { _AudioEnabled = value; } }
        [DataMember]
        public bool VideoEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Video] & _maskToUse) != 0 ? true : false); } set { _VideoEnabled = value; } }
        [DataMember]
        public bool TextEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Video] & _maskToUse) != 0 ? true : false); } set { _VideoEnabled = value; } }
        [DataMember]
        public bool GoogleAppsEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_GoogleApps] & _maskToUse) != 0 ? true : false); } set { _GoogleAppsEnabled = value; } }
        [DataMember]
        public bool TopicEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Topic] & _maskToUse) != 0 ? true : false); } set { _TopicEnabled = value; } }
        [DataMember]
        public bool WidgetEnabled { get { return ((_contentMasks[cEnum.ContentEnum.CEContent_Widget] & _maskToUse) != 0 ? true : false); } set { _WidgetEnabled = value; } }
        //f_ContentMaskValuesGetTest data -- end
        /// <summary>
        /// User Type retrieval for type page based on type-ind, school enabled, wh enabled groups enabled, and user access set.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="levelNum"></param>
        /// <returns></returns>
        public static List<GroupPageAccess> GetGroupPageAccess(int schoolId, string schoolYearLabel, int levelNum, int associationId, int associationPK){
            Dictionary<cEnum.ContentEnum, long> dictMask = new Dictionary<cEnum.ContentEnum, long>();
            using (IDataReader rs = ((IDbDataProviderForGroupPageAccess)DbProviderFactory.GetDbProvider(schoolId)).ContentMaskValuesGet()) {
                if (rs != null) {
                    while (rs.Read()) {
                        dictMask.Add((cEnum.ContentEnum)rs[0], (long)rs[1]);
                    }
                }
            }
            List<GroupPageAccess> lstGroupPageAccess = cCBO.FillList<GroupPageAccess>(((IDbDataProviderForGroupPageAccess)DbProviderFactory.GetDbProvider(schoolId)).GroupPageSettingsGet(schoolYearLabel, levelNum, associationId, associationPK));
            foreach (GroupPageAccess gp in lstGroupPageAccess) {
                gp._contentMasks = dictMask;
                gp._maskToUse = 0;  //init
                if (!gp.TypeInd) {
                    if (gp.TypeEnabledContent > 0) {
                        gp._maskToUse = gp.TypeEnabledContent;
                    } else if (gp.SchoolEnabledContent > 0) {
                        gp._maskToUse = gp.SchoolEnabledContent;
                    } else if (gp.WHEnabledContent > 0) {
                        gp._maskToUse = gp.WHEnabledContent;
                    }
                }
            }
            return lstGroupPageAccess;
        }
    }
}
