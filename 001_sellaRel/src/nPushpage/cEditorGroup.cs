/*
 * Stores rows about editor groups, their users, distribution groups and templates, using one flat
 * class for every result shape. Static methods read and save group membership, template access and
 * send rights through cSqlDataProvider.Instance for the school, not the DbProviderFactory used
 * elsewhere here. Saves take users, templates and send rights as XML strings. EditorGroupValidate
 * sends the same kind of user and template XML for a group and gets back rows of this type.
 */
using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using clEnum;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace sellaRel.nPushpage
{
	[DataContract()]
	public class cEditorGroup : BaseObj
	{
		#region "Properties"
		private int _GroupID;
		/// <summary>
		/// AccessLevel below is stored as a plain int, so comparing it with these members needs a
		/// cast, as in AccessLevel == (int)AccessLevels.All, where All is -1.
		/// </summary>
		public enum AccessLevels
		{
			All = -1,
			None = 0,
			Selected = 1,
			Custom = 2
		}
		private string _GroupName;
		private int _GroupCount;
		private int _UserID;
		private string _UserName;
		private int _UserCount;
		private bool _HasAccess;
		private int _AccessLevel;
		private int _DistributionGroupID;
		private string _DistributionGroup;
		private int _TemplateID;
		private string _TemplateName;
		private string _FirstName;
		private string _LastName;
		[DALColumn("group_id")]
		[DataMember()]
		public int GroupID {
			get { return _GroupID; }
			set { _GroupID = value; }
		}

		[DALColumn("short_description")]
		[DataMember()]
		public string GroupName {
			get { return _GroupName; }
			set { _GroupName = value; }
		}

		[DALColumn("group_count")]
		[DataMember()]
		public int GroupCount {
			get { return _GroupCount; }
			set { _GroupCount = value; }
		}

		/// <summary>
		/// GroupID and UserID come from different columns, group_id and id, so one object can carry
		/// both a group and a user.
		/// </summary>
		[DALColumn("id")]
		[DataMember()]
		public int UserID {
			get { return _UserID; }
			set { _UserID = value; }
		}

		[DALColumn("name")]
		[DataMember()]
		public string UserName {
			get { return _UserName; }
			set { _UserName = value; }
		}

		[DALColumn("user_count")]
		[DataMember()]
		public int UserCount {
			get { return _UserCount; }
			set { _UserCount = value; }
		}

		[DALColumn("has_access")]
		[DataMember()]
		public bool HasAccess {
			get { return _HasAccess; }
			set { _HasAccess = value; }
		}

		[DALColumn("access_level")]
		[DataMember()]
		public int AccessLevel {
			get { return _AccessLevel; }
			set { _AccessLevel = value; }
		}

		[DALColumn("distribution_group_id")]
		[DataMember()]
		public int DistributionGroupID {
			get { return _DistributionGroupID; }
			set { _DistributionGroupID = value; }
		}

		[DALColumn("distribution_group_name")]
		[DataMember()]
		public string DistributionGroup {
			get { return _DistributionGroup; }
			set { _DistributionGroup = value; }
		}

		[DALColumn("template_id")]
		[DataMember()]
		public int TemplateID {
			get { return _TemplateID; }
			set { _TemplateID = value; }
		}

		[DALColumn("template_name")]
		[DataMember()]
		public string TemplateName {
			get { return _TemplateName; }
			set { _TemplateName = value; }
		}

		[DALColumn("firstname")]
		[DataMember()]
		public string FirstName {
			get { return _FirstName; }
			set { _FirstName = value; }
		}

		[DALColumn("lastname")]
		[DataMember()]
		public string LastName {
			get { return _LastName; }
			set { _LastName = value; }
		}
		#endregion

		#region "methods"
		public static List<cEditorGroup> EditorGroupsGet(int SchoolID, int loggedInUserId, int userID)
		{
			IDataReader dr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupsGet(userID);
			return cCBO.FillList<cEditorGroup>(dr);
		}

		public static List<cEditorGroup> EditorUsersGet(int SchoolID, int loggedInUserId)
		{
			IDataReader dr = cSqlDataProvider.Instance(SchoolID).PushpageEditorUsersGet();
			return cCBO.FillList<cEditorGroup>(dr);
		}

		public static List<cEditorGroup> EditorGroupUsersGet(int SchoolID, int loggedInUserId, int groupID)
		{
			IDataReader dr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupUsersGet(groupID);
			return cCBO.FillList<cEditorGroup>(dr);
		}

		/// <summary>
		/// Uses FillType instead of FillList, so it returns one object for the group rather than a
		/// list.
		/// </summary>
		public static cEditorGroup EditorGroupDetailsGet(int SchoolID, int loggedInUserId, int groupID)
		{
			IDataReader dr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupDetailsGet(groupID);
			return cCBO.FillType<cEditorGroup>(dr);
		}

		/// <summary>
		/// Fills cTemplateIssue objects, not cEditorGroup, from the group's template rows.
		/// </summary>
		public static List<cTemplateIssue> EditorGroupTemplatesGet(int SchoolID, int loggedInUserId, int groupID)
		{
			IDataReader dr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupTemplatesGet(groupID);
			return cCBO.FillList<cTemplateIssue>(dr);
		}

		/// <summary>
		/// This loader and EditorGroupSendAccessGet return the same row type and differ only in the
		/// provider call they make.
		/// </summary>
		public static List<cEditorGroup> EditorGroupSendTestAccessGet(int SchoolID, int loggedInUserId, int groupID)
		{
			IDataReader dr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupSendTestAccessGet(groupID);
			return cCBO.FillList<cEditorGroup>(dr);
		}

		public static List<cEditorGroup> EditorGroupSendAccessGet(int SchoolID, int loggedInUserId, int groupID)
		{
			IDataReader dr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupSendAccessGet(groupID);
			return cCBO.FillList<cEditorGroup>(dr);
		}

		/// <summary>
		/// Saves access for several groups and users in one call from two XML strings, and passes
		/// the logged-in user ID along.
		/// </summary>
		public static void EditorUserAccessSave(int SchoolID, int loggedInUserId, string groupXML, string userXML)
		{
			cSqlDataProvider.Instance(SchoolID).PushpageEditorUserAccessSave(loggedInUserId, groupXML, userXML);
		}

		/// <summary>
		/// Each access integer is paired with its XML list: tempateAccess with templateXML,
		/// sendTestAccess with sendTestXML, and sendAccess with sendXML. All of them are forwarded
		/// in one provider call.
		/// </summary>
		public static void EditorGroupSave(int SchoolID, int loggedInUserID, int groupID, string groupDescription, string userXML, int tempateAccess, string templateXML, int sendTestAccess, string sendTestXML, int sendAccess, string sendXML)
		{
			cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupSave(loggedInUserID, groupID, groupDescription, userXML, tempateAccess, templateXML, sendTestAccess, sendTestXML, sendAccess, sendXML);
		}

		public static void EditorGroupDelete(int SchoolID, int loggedInUserID, int groupID)
		{
			cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupDelete(loggedInUserID, groupID);
		}

		/// <summary>
		/// Passes the group ID with the proposed user and template XML, and returns the provider's
		/// rows as cEditorGroup objects.
		/// </summary>
		public static List<cEditorGroup> EditorGroupValidate(int SchoolID, int loggedInUserID, int groupID, string userXML, string templateXML)
		{
			IDataReader dr = cSqlDataProvider.Instance(SchoolID).PushpageEditorGroupValidate(groupID, userXML, templateXML);
			return cCBO.FillList<cEditorGroup>(dr);
		}
		#endregion
	}
}
