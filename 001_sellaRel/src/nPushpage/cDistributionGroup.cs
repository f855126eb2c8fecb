/*
 * Represents a distribution group and forwards group, list, member, preview and opt-out operations
 * to the school's cSqlDataProvider instance. Unlike the job class, it reaches the provider through
 * cSqlDataProvider.Instance rather than DbProviderFactory. The same type holds several shapes of
 * data: a group summary with list, user and job counts, a group being saved, and one recipient's
 * view with name, email and unsubscribe flags. Results come back as cCBO-filled objects or lists,
 * as open IDataReaders or as a DataTable, depending on the call. DistributionGroupSave writes a
 * new group's ID back into the object.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Web;
using quateBex;
using System;
using clEnum.cEnum;
using quateBex.nDalInterfaces;


namespace sellaRel.nPushpage
{
  [DataContract]
  public class cDistributionGroup : BaseObj, quateBex.nBusObjInterfaces.nPushpage.IDistributionGroup
  {
    /// <summary>
    /// GroupStatus is stored as a plain int, so these values are what DistributionGroupStatusChange
    /// and the status column carry.
    /// </summary>
    public enum DistributionGroupStatus
    {
      Active = 1,
      Inactive = 2
    }
    /// <summary>
    /// GroupType is a plain int too. The values are 1, 2 and 4 and are not in declaration order.
    /// </summary>
    public enum DistributionGroupTypes
    {
      PublicGroup = 2,
      PrivateGroup = 1,
      TestGroup = 4
    }

    /// <summary>
    /// GroupID and DistributionGroupID share this one field. Only GroupID names a column, but both
    /// are serialized, so setting either one changes both.
    /// </summary>
    private int _DistributionGroupID;
    [DataMember, DALColumn("distribution_group_id")]
    public int GroupID
    {
      get { return _DistributionGroupID; }
      set { _DistributionGroupID = value; }
    }
    [DataMember]
    public int DistributionGroupID
    {
      get { return _DistributionGroupID; }
      set { _DistributionGroupID = value; }
    }
    private string _GroupName;
    [DataMember, DALColumn("distribution_group_name")]
    public string GroupName
    {
      get { return _GroupName; }
      set { _GroupName = value; }
    }
    private int _GroupType;
    [DataMember, DALColumn("distribution_group_type")]
    public int GroupType
    {
      get { return _GroupType; }
      set { _GroupType = value; }
    }
    private int _GroupStatus;
    [DataMember, DALColumn("distribution_group_status")]
    public int GroupStatus
    {
      get { return _GroupStatus; }
      set { _GroupStatus = value; }
    }
    private int _ListCount;
    [DataMember, DALColumn("list_count")]
    public int ListCount
    {
      get { return _ListCount; }
      set { _ListCount = value; }
    }
    private int _UserCount;
    [DataMember, DALColumn("user_count")]
    public int UserCount
    {
      get { return _UserCount; }
      set { _UserCount = value; }
    }
    /// <summary>
    /// ListXML and UserXML have no DataMember, so data contract serialization leaves them out. They
    /// still travel inside the object passed to DistributionGroupSave.
    /// </summary>
    private string _ListXML;
    public string ListXML
    {
      get { return _ListXML; }
      set { _ListXML = value; }
    }
    private string _UserXML;
    public string UserXML
    {
      get { return _UserXML; }
      set { _UserXML = value; }
    }
    private bool _CandEdit;
    [DataMember, DALColumn("can_edit")]
    public bool CanEdit
    {
      get { return _CandEdit; }
      set { _CandEdit = value; }
    }
    private int _UserID;
    [DataMember, DALColumn("user_id")]
    public int UserID
    {
      get { return _UserID; }
      set { _UserID = value; }
    }
    /// <summary>
    /// The recipient-level fields from here down (unsubscribe flags, names and emails) describe one
    /// user's relation to groups. They are the shape returned by UserDistributionGroupsGet.
    /// </summary>
    private bool _PushpageUnsubscribe;
    [DataMember, DALColumn("pushpage_unsubscribe")]
    public bool PushpageUnsubscribe
    {
      get { return _PushpageUnsubscribe; }
      set { _PushpageUnsubscribe = value; }
    }
    private bool _Selected;
    [DataMember, DALColumn("selected")]
    public bool Selected
    {
      get { return _Selected; }
      set { _Selected = value; }
    }
    private bool _Unsubscribed;
    [DataMember, DALColumn("unsubscribed")]
    public bool Unsubscribed
    {
      get { return _Unsubscribed; }
      set { _Unsubscribed = value; }
    }
    private int _JobsCount;
    [DataMember, DALColumn("jobs_count")]
    public int JobsCount
    {
      get { return _JobsCount; }
      set { _JobsCount = value; }
    }
    private int _ActiveJobCount;
    [DataMember, DALColumn("active_job_count")]
    public int ActiveJobCount
    {
      get { return _ActiveJobCount; }
      set { _ActiveJobCount = value; }
    }
    private bool _IsPublic;
    [DataMember, DALColumn("is_public")]
    public bool IsPublic
    {
      get { return _IsPublic; }
      set { _IsPublic = value; }
    }
    private string _FirstName;
    [DataMember, DALColumn("firstname")]
    public string FirstName
    {
      get { return _FirstName; }
      set { _FirstName = value; }
    }
    private string _LastName;
    [DataMember, DALColumn("lastname")]
    public string LastName
    {
      get { return _LastName; }
      set { _LastName = value; }
    }
    private string _Email;
    [DataMember, DALColumn("email")]
    public string Email
    {
      get { return _Email; }
      set { _Email = value; }
    }
    private string _CCEmail;
    [DataMember, DALColumn("cc_email")]
    public string CCEmail
    {
      get { return _CCEmail; }
      set { _CCEmail = value; }
    }



    /// <summary>
    /// Only the job type, active flag and name filter reach the provider. The rows come back as a
    /// list of groups.
    /// </summary>
    public static List<cDistributionGroup> DistributionGroupsGet(int SchoolID, int loggedInUserId, string listName, int jobType, int ActiveInd)
    {
      IDataReader dr = cSqlDataProvider.Instance(SchoolID).DistributionGroupsGet(jobType, ActiveInd, listName);
      return cCBO.FillList<cDistributionGroup>(dr);

    }

    /// <summary>
    /// The list XML and viewer are passed through, and the reader comes back open for the caller to
    /// consume and close.
    /// </summary>
    public static IDataReader DistributionGroupListsAvailable(int SchoolID, int loggedInUserId, string listXML, int viewerID)
    {
      IDataReader dr = cSqlDataProvider.Instance(SchoolID).DistributionGroupListsAvailable(listXML, viewerID);
      return dr;
    }

    /// <summary>
    /// Returns the candidate groups as list manager cList objects rather than as distribution
    /// groups.
    /// </summary>
    public static List<nListManager.cList> DistributionGroupsConvertGet(int SchoolID, int loggedInUserId)
    {
      IDataReader dr = cSqlDataProvider.Instance(SchoolID).DistributionGroupsConvertGet();
      return cCBO.FillList<nListManager.cList>(dr);

    }

    public static void DistributionGroupsConvert(int SchoolID, string listXML, int loggedInUserId)
    {
      cSqlDataProvider.Instance(SchoolID).DistributionGroupsConvert(listXML, loggedInUserId);

    }

    /// <summary>
    /// The provider's return value is converted to int, but it is kept only when this object has no
    /// ID yet. Example: a new group with ID 0 that gets 57 back takes ID 57 in both GroupID and
    /// DistributionGroupID. An existing group with ID 12 keeps 12 whatever the provider returns.
    /// </summary>
    public void DistributionGroupSave(int SchoolID, int loggedInUserID)
    {
      int ReturnVal = System.Convert.ToInt32(cSqlDataProvider.Instance(SchoolID).DistributionGroupSave(loggedInUserID, this));
      if (_DistributionGroupID <= 0)
      {
        _DistributionGroupID = ReturnVal;
      }
    }

    /// <summary>
    /// Unlike the reader-returning calls, this returns a filled DataTable. The report flag and job
    /// ID are passed through with the group, list XML and user XML.
    /// </summary>
    public static DataTable DistributionGroupPreviewGet(int SchoolID, int loggedInUserID, int DistributionGroupID, string listXML, string userXML, int report, int jobID, int viewerID)
    {
      return cSqlDataProvider.Instance(SchoolID).DistributionGroupPreviewGet(DistributionGroupID, listXML, userXML, report, jobID, viewerID);
    }

    /// <summary>
    /// Although declared on an instance, it neither reads nor fills this object. It returns a new
    /// cDistributionGroup built from the reader.
    /// </summary>
    public cDistributionGroup DistributionGroupGet(int SchoolID, int loggedInUserId, int DistributionGroupID, int ViewerID)
    {
      IDataReader dr = cSqlDataProvider.Instance(SchoolID).DistributionGroupGet(DistributionGroupID, ViewerID);
      return cCBO.FillType<cDistributionGroup>(dr);
    }

    public static List<nListManager.cList> DistributionGroupListsGet(int SchoolID, int loggedInUserId, int distributionGroupID, int viewerID)
    {
      IDataReader dr = cSqlDataProvider.Instance(SchoolID).DistributionGroupListsGet(distributionGroupID, viewerID);
      return cCBO.FillList<nListManager.cList>(dr);

    }


    /// <summary>
    /// The open reader is handed to the caller, who owns closing it.
    /// </summary>
    public static IDataReader DistributionGroupUsersGet(int SchoolID, int loggedInUserId, int distributionGroupID, int viewerID)
    {
      IDataReader dr = cSqlDataProvider.Instance(SchoolID).DistributionGroupUsersGet(distributionGroupID, viewerID);
      return dr;
    }

    public static void DistributionGroupDelete(int SchoolID, int loggedInUserId, int distributionGroupID)
    {
      cSqlDataProvider.Instance(SchoolID).DistributionGroupDelete(loggedInUserId, distributionGroupID);
    }
    /// <summary>
    /// Filters by group type, viewer and template, and returns the matches as a list of
    /// cDistributionGroup.
    /// </summary>
    public static List<cDistributionGroup> DistributionGroupsDDLBGet(int SchoolID, int loggedInUserId, int GroupType, int ViewerID, int TemplateID)
    {
      IDataReader dr = cSqlDataProvider.Instance(SchoolID).DistributionGroupsDDLBGet(GroupType, ViewerID, TemplateID);
      return cCBO.FillList<cDistributionGroup>(dr);

    }
    public static void DistributionGroupStatusChange(int SchoolID, int loggedInUserID, int distributionGroupID, int Status)
    {
      cSqlDataProvider.Instance(SchoolID).DistributionGroupStatusChange(loggedInUserID, distributionGroupID, Status);
    }
    /// <summary>
    /// Returns the group's counts in a cDistributionGroup rather than a dedicated type.
    /// </summary>
    public static cDistributionGroup DistributionGroupCountsGet(int SchoolID, int loggedInUserId, int DistributionGroupID)
    {
      IDataReader dr = cSqlDataProvider.Instance(SchoolID).DistributionGroupCountsGet(DistributionGroupID);
      return cCBO.FillType<cDistributionGroup>(dr);
    }


    /// <summary>
    /// Looks up by the send identifier string rather than by user ID, and returns a single object
    /// with the recipient fields.
    /// </summary>
    public static cDistributionGroup UserDistributionGroupsGet(int SchoolID, string SendID)
    {
      IDataReader dr = cSqlDataProvider.Instance(SchoolID).PushpageUserDistributionGroupsGet(SendID);
      return cCBO.FillType<cDistributionGroup>(dr);
    }

    /// <summary>
    /// Records one recipient's unsubscribe choice for one group, keyed by the send identifier.
    /// </summary>
    public static void UserOptOutSave(int SchoolID, string SendID, int GroupID, bool PushpageUnsubscribe)
    {
      cSqlDataProvider.Instance(SchoolID).PushpageUserOptOutSave(SendID, GroupID, PushpageUnsubscribe);
    }





      // Members that only cDistributionGroup.2.cs had (that copy stays out of the build).
        public cDistributionGroup()
        {

        }
  }
}
