/*
 * Row type and static calls for editor groups: listing groups and users, group details and
 * templates, send and send-test access lists, and saving, validating and deleting groups. Every
 * method first logs the action for the school and acting user. It then calls
 * cSqlDataProvider.Instance directly, instead of casting a DbProviderFactory provider as the other
 * pushpage types do. One cEditorGroup shape serves group rows, user rows and access rows alike, so
 * which properties matter depends on the method that produced the list. Saves take their
 * selections as XML strings.
 */
using System.Collections.Generic;
using quateBex;

namespace sellaRel.nPushpage
{
	public class cEditorGroup: BaseObj
	{
        #region "Properties"
        int _GroupID;
        [DALColumn("group_id")]
        public int GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        }

        string _GroupName;
        /// <summary>
        /// The group's name comes from the short_description column.
        /// </summary>
        [DALColumn("short_description")]
        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
        }

        int _GroupCount;
        [DALColumn("group_count")]
        public int GroupCount
        {
            get { return _GroupCount; }
            set { _GroupCount = value; }
        }

        int _UserID;
        /// <summary>
        /// Matched only by the column id, not by user_id.
        /// </summary>
        [DALColumn("id")]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        string _UserName;
        /// <summary>
        /// Maps to a single name column; FirstName and LastName come separately from firstname and
        /// lastname.
        /// </summary>
        [DALColumn("name")]
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        int _UserCount;
        [DALColumn("user_count")]
        public int UserCount
        {
            get { return _UserCount; }
            set { _UserCount = value; }
        }

        bool _HasAccess;
        [DALColumn("has_access")]
        public bool HasAccess
        {
            get { return _HasAccess; }
            set { _HasAccess = value; }
        }

        /// <summary>
        /// Stored as a plain int. The AccessLevels enum below lists All -1, None 0, Selected 1 and
        /// Custom 2, but nothing in this class converts between the two.
        /// </summary>
        int _AccessLevel;
        [DALColumn("access_level")]
        public int AccessLevel
        {
            get
            {
                return _AccessLevel;
            }
            set
            {
                _AccessLevel = value;
            }
        }

        int _DistributionGroupID;
        [DALColumn("distribution_group_id")]
        public int DistributionGroupID
        {
            get { return _DistributionGroupID; }
            set { _DistributionGroupID = value; }
        }

        string _DistributionGroup;
        [DALColumn("distribution_group_name")]
        public string DistributionGroup
        {
            get { return _DistributionGroup; }
            set { _DistributionGroup = value; }
        }

        int _TemplateID;
        [DALColumn("template_id")]
        public int TemplateID
        {
            get { return _TemplateID; }
            set { _TemplateID = value; }
        }

        string _TemplateName;
        [DALColumn("template_name")]
        public string TemplateName
        {
            get { return _TemplateName; }
            set { _TemplateName = value; }
        }

        string _FirstName;
        [DALColumn("firstname")]
        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }

        string _LastName;
        [DALColumn("lastname")]
        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }

        #endregion

        #region "Enums"
        public enum AccessLevels
        {
            All = -1,
            None = 0,
            Selected = 1,
            Custom = 2
		}
        #endregion

        #region "Methods"
        /// <summary>
        /// Lists groups for the userID argument. That is separate from loggedInUserId, which is
        /// used only for the log entry.
        /// </summary>
        public static List<cEditorGroup> EditorGroupsGet(int SchoolID, int loggedInUserId, int userID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "EditorGroupsGet", clEnum.cEnum.ActionType.Read);
            var rdr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupsGet(userID);
            return cCBO.FillList<cEditorGroup>(rdr);
        }

        /// <summary>
        /// Takes no filter beyond the school; each reader row fills a cEditorGroup.
        /// </summary>
        public static List<cEditorGroup> EditorUsersGet(int SchoolID, int loggedInUserId)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "EditorUsersGet", clEnum.cEnum.ActionType.Read);
            var rdr = cSqlDataProvider.Instance(SchoolID).PushpageEditorUsersGet();
            return cCBO.FillList<cEditorGroup>(rdr);
        }

        public static List<cEditorGroup> EditorGroupUsersGet(int SchoolID, int loggedInUserId, int groupID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "EditorGroupUsersGet", clEnum.cEnum.ActionType.Read);
            var rdr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupUsersGet(groupID);
            return cCBO.FillList<cEditorGroup>(rdr);
        }

        public static cEditorGroup EditorGroupDetailsGet(int SchoolID, int loggedInUserId, int groupID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "EditorGroupDetailsGet", clEnum.cEnum.ActionType.Read);
            // FillType turns the reader into a single cEditorGroup holding the group's details.
            var rdr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupDetailsGet(groupID);
            return cCBO.FillType<cEditorGroup>(rdr);
        }

        /// <summary>
        /// Returns cTemplateIssue rows rather than cEditorGroup rows, filled the same way from the
        /// provider's reader.
        /// </summary>
        public static List<cTemplateIssue> EditorGroupTemplatesGet(int SchoolID, int loggedInUserId, int groupID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "EditorGroupTemplatesGet", clEnum.cEnum.ActionType.Read);
            var rdr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupTemplatesGet(groupID);
            return cCBO.FillList<cTemplateIssue>(rdr);
        }

        /// <summary>
        /// Send-test access and send access come from two separate provider calls, but both share
        /// the cEditorGroup row shape.
        /// </summary>
        public static List<cEditorGroup> EditorGroupSendTestAccessGet(int SchoolID, int loggedInUserId, int groupID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "EditorGroupSendTestAccessGet", clEnum.cEnum.ActionType.Read);
            var rdr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupSendTestAccessGet(groupID);
            return cCBO.FillList<cEditorGroup>(rdr);
        }

        public static List<cEditorGroup> EditorGroupSendAccessGet(int SchoolID, int loggedInUserId, int groupID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "EditorGroupSendAccessGet", clEnum.cEnum.ActionType.Read);
            var rdr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupSendAccessGet(groupID);
            return cCBO.FillList<cEditorGroup>(rdr);
        }

        /// <summary>
        /// Saves group and user access in one provider call, each list passed as an XML string
        /// along with the acting user.
        /// </summary>
        public static void EditorUserAccessSave(int SchoolID, int loggedInUserId, string groupXML, string userXML)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "EditorUserAccessSave", clEnum.cEnum.ActionType.Update);
            cSqlDataProvider.Instance(SchoolID).PushpageEditorUserAccessSave(loggedInUserId, groupXML, userXML);
        }

        /// <summary>
        /// The three int access arguments, tempateAccess, sendTestAccess and sendAccess, each
        /// travel with their own XML list and are forwarded unchanged. groupID and groupDescription
        /// identify and name the group being saved.
        /// </summary>
        public static void EditorGroupSave(int SchoolID, int loggedInUserID, int groupID, string groupDescription, string userXML, int tempateAccess, string templateXML, int sendTestAccess, string sendTestXML, int sendAccess, string sendXML)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserID, "EditorGroupSave", clEnum.cEnum.ActionType.Update);
            cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupSave(loggedInUserID, groupID, groupDescription, userXML, tempateAccess, templateXML, sendTestAccess, sendTestXML, sendAccess, sendXML);
        }

        /// <summary>
        /// Logged as an Update action; the acting user id goes to both the log entry and the
        /// provider.
        /// </summary>
        public static void EditorGroupDelete(int SchoolID, int loggedInUserID, int groupID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserID, "EditorGroupDelete", clEnum.cEnum.ActionType.Update);
            cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupDelete(loggedInUserID, groupID);
        }

        /// <summary>
        /// Logged as a read. It passes the proposed user and template XML for the group to the
        /// provider and returns the provider's answer as cEditorGroup rows; nothing is saved here.
        /// </summary>
        public static List<cEditorGroup> EditorGroupValidate(int SchoolID, int loggedInUserID, int groupID, string userXML, string templateXML)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserID, "EditorGroupValidate", clEnum.cEnum.ActionType.Read);
            var rdr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupValidate(groupID, userXML, templateXML);
            return cCBO.FillList<cEditorGroup>(rdr);
        }
        #endregion
	}
}
