/*
 * Represents one pushpage distribution group as a property bag and provides the per-school calls
 * that list, load, save, convert, delete and change the status of such groups. The static getters
 * take an IDataReader from cSqlDataProvider.Instance(SchoolID) and pass it to cCBO.FillList or
 * cCBO.FillType to build cDistributionGroup or cList objects. Two getters return the reader
 * itself, and one returns a DataTable. Every method except the last two first calls
 * cLogger.LogBLAction with its own name, adding ActionType.Update for writes, and then makes a
 * single provider call. DistributionGroupSave is the only method that changes the current object:
 * it copies back the returned ID when the object had none.
 */
using System;
using System.Collections.Generic;
using quateBex;
using clEnum.cEnum;
using quateBex.nDalInterfaces;
using System.Data;

namespace sellaRel.nPushpage
{
    public class cDistributionGroup : BaseObj, quateBex.nBusObjInterfaces.nPushpage.IDistributionGroup
    {
        /// <summary>
        /// Active is 1 and Inactive is 2. GroupStatus is stored as a plain int, so comparisons
        /// against these members need a cast.
        /// </summary>
        public enum DistributionGroupStatus { Active = 1, Inactive = 2 }
        /// <summary>
        /// The members are declared out of numeric order: PrivateGroup is 1, PublicGroup is 2 and
        /// TestGroup is 4. No member has the value 3, and the enum has no [Flags] attribute, so a
        /// stored 3 would match no named member.
        /// </summary>
        public enum DistributionGroupTypes { PublicGroup = 2, PrivateGroup = 1, TestGroup = 4 }

        public cDistributionGroup()
        {

        }
       
        /// <summary>
        /// This one field backs both GroupID and DistributionGroupID. Writing either property
        /// changes the value read through the other.
        /// </summary>
        private int _DistributionGroupID;
        private string _GroupName;
        private int _GroupType;
        private int _GroupStatus;
        private int _ListCount;
        private int _UserCount;
        private string _ListXML;
        private string _UserXML;
        /// <summary>
        /// This field backs the CanEdit property and is used under that property name.
        /// </summary>
        private Boolean _CandEdit;
        private int _UserID;
        private bool _PushpageUnsubscribe;
        private bool _Selected;
        private bool _Unsubscribed;
        private int _JobsCount;
        private int _ActiveJobCount;
        private bool _IsPublic;
        private string _FirstName;
        private string _LastName;
        private string _Email;
        private string _CCEmail;


        #region IDistributionGroup Members
        /// <summary>
        /// GroupID only forwards to DistributionGroupID. It carries the distribution_group_id
        /// DALColumn tag, so the column name is attached here and not to the property that owns the
        /// field.
        /// </summary>
        [DALColumn("distribution_group_id")]
        public int GroupID
        {
            get
            {
                return this.DistributionGroupID;
            }
            set
            {
                this.DistributionGroupID = value;
            }
        }
        /// <summary>
        /// This property has no DALColumn tag. It shares its value with GroupID through
        /// _DistributionGroupID.
        /// </summary>
        public int DistributionGroupID
        {
            get { return _DistributionGroupID; }
            set { _DistributionGroupID = value; }
        }

        [DALColumn("distribution_group_name")]
        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }

        }
        [DALColumn("distribution_group_type")]
        public int GroupType
        {
            get { return _GroupType; }
            set { _GroupType = value; }
        }
        [DALColumn("distribution_group_status")]
        public int GroupStatus
        {
            get { return _GroupStatus; }
            set { _GroupStatus = value; }
        }
        [DALColumn("list_count")]
        public int ListCount
        {
            get { return _ListCount; }
            set { _ListCount = value; }
        }

        [DALColumn("user_count")]
        public int UserCount
        {
            get { return _UserCount; }
            set { _UserCount = value; }
        }
        /// <summary>
        /// Unlike most properties here, ListXML and UserXML carry no DALColumn tag.
        /// </summary>
        public string ListXML
        {
            get { return _ListXML; }
            set { _ListXML = value; }
        }
        public string UserXML
        {
            get { return _UserXML; }
            set { _UserXML = value; }
        }

        [DALColumn("can_edit")]
        public bool CanEdit
        {
            get{return _CandEdit;}
            set{_CandEdit = value;}
        }

        [DALColumn("user_id")]
        public int UserID
        {
            get
            {
                return _UserID;
            }
            set
            {
                _UserID = value;
            }
        }

        [DALColumn("pushpage_unsubscribe")]
        public bool PushpageUnsubscribe
        {
            get
            {
                return _PushpageUnsubscribe;
            }
            set
            {
                _PushpageUnsubscribe = value;
            }
        }


        [DALColumn("selected")]
        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                _Selected = value;
            }
        }

        [DALColumn("unsubscribed")]
        public bool Unsubscribed
        {
            get
            {
                return _Unsubscribed;
            }
            set
            {
                _Unsubscribed = value;
            }
        }

        [DALColumn("jobs_count")]
        public int JobsCount
        {
            get
            {
                return _JobsCount;
            }
            set
            {
                _JobsCount = value;
            }
        }

        [DALColumn("active_job_count")]
        public int ActiveJobCount
        {
            get
            {
                return _ActiveJobCount;
            }
            set
            {
                _ActiveJobCount = value;
            }
        }

        [DALColumn("is_public")]
        public bool IsPublic
        {
            get
            {
                return _IsPublic;
            }
            set
            {
                _IsPublic = value;
            }
        }

        [DALColumn("firstname")]
        public string FirstName
        {
            get
            {
                return _FirstName;
            }
            set
            {
                _FirstName = value;
            }
        }

        [DALColumn("lastname")]
        public string LastName
        {
            get
            {
                return _LastName;
            }
            set
            {
                _LastName = value;
            }
        }

        [DALColumn("email")]
        public string Email
        {
            get
            {
                return _Email;
            }
            set
            {
                _Email = value;
            }
        }

        [DALColumn("cc_email")]
        public string CCEmail
        {
            get
            {
                return _CCEmail;
            }
            set
            {
                _CCEmail = value;
            }
        }
        #endregion

        /// <summary>
        /// The arguments reach the provider in a different order than this signature declares:
        /// jobType, ActiveInd, listName. Keep that order if either side changes.
        /// </summary>
        public static List<cDistributionGroup> DistributionGroupsGet(int SchoolID, int loggedInUserId, string listName, int jobType, int ActiveInd)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "DistributionGroupsGet");
            IDataReader r = cSqlDataProvider.Instance(SchoolID).DistributionGroupsGet(jobType, ActiveInd, listName);
            return cCBO.FillList<cDistributionGroup>(r);


        }

        /// <summary>
        /// Returns the provider's reader without reading or closing it. The caller owns the open
        /// IDataReader and must dispose of it.
        /// </summary>
        public static IDataReader DistributionGroupListsAvailable(int SchoolID, int loggedInUserId, string listXML, int viewerID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "DistributionGroupListsAvailable");
            IDataReader r = cSqlDataProvider.Instance(SchoolID).DistributionGroupListsAvailable(listXML, viewerID);
            return r;
        }

        /// <summary>
        /// Fills cList objects from the nListManager namespace, not cDistributionGroup objects.
        /// </summary>
        public static List<sellaRel.nListManager.cList> DistributionGroupsConvertGet(int SchoolID, int loggedInUserId)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "DistributionGroupsConvertGet");
            IDataReader r = cSqlDataProvider.Instance(SchoolID).DistributionGroupsConvertGet();
            return cCBO.FillList<sellaRel.nListManager.cList>(r);
        }

        /// <summary>
        /// Logged as an Update. The provider receives listXML first and the user ID second, the
        /// reverse of this method's parameter order.
        /// </summary>
        public static void DistributionGroupsConvert(int SchoolID, string listXML, int loggedInUserId)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "DistributionGroupsConvert", cEnum.ActionType.Update);
            cSqlDataProvider.Instance(SchoolID).DistributionGroupsConvert(listXML, loggedInUserId);
        }

        /// <summary>
        /// The provider receives the whole current object. Set every property before calling this.
        /// </summary>
        public void DistributionGroupSave(int SchoolID, int loggedInUserID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserID, "DistributionGroupSave", cEnum.ActionType.Update);
            // The provider's result comes back as an object and goes through Convert.ToInt32. A
            // null result therefore becomes 0.
            int distributionGroupID = Convert.ToInt32(cSqlDataProvider.Instance(SchoolID).DistributionGroupSave(loggedInUserID, this));
            // The returned ID is only adopted when the object had none. A new group with ID 0 that
            // gets 57 back keeps 57. An existing group with ID 12 stays 12 whatever the provider
            // returns.
            if (this._DistributionGroupID <= 0)
            {
                this._DistributionGroupID = distributionGroupID;
            }

        }

        /// <summary>
        /// The provider already returns a DataTable, so no cCBO fill step follows.
        /// </summary>
        public static DataTable DistributionGroupPreviewGet(int SchoolID, int loggedInUserID, int DistributionGroupID, string listXML, string userXML, int report, int jobID, int viewerID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserID, "DistributionGroupPreviewGet");
            return cSqlDataProvider.Instance(SchoolID).DistributionGroupPreviewGet(DistributionGroupID, listXML, userXML, report, jobID, viewerID);
        }

        /// <summary>
        /// This is an instance method, but it neither reads nor changes this. The caller must use
        /// the returned object.
        /// </summary>
        public cDistributionGroup DistributionGroupGet(int SchoolID, int loggedInUserId, int DistributionGroupID, int ViewerID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "DistributionGroupGet");
            IDataReader r = cSqlDataProvider.Instance(SchoolID).DistributionGroupGet(DistributionGroupID, ViewerID);
            return cCBO.FillType<cDistributionGroup>(r);
        }

        public static List<sellaRel.nListManager.cList> DistributionGroupListsGet(int SchoolID, int loggedInUserId, int distributionGroupID, int viewerID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "DistributionGroupListsGet");
            IDataReader r = cSqlDataProvider.Instance(SchoolID).DistributionGroupListsGet(distributionGroupID, viewerID);
            return cCBO.FillList<sellaRel.nListManager.cList>(r);
        }

        /// <summary>
        /// Like DistributionGroupListsAvailable, this hands the open reader to the caller, who must
        /// dispose of it.
        /// </summary>
        public static IDataReader DistributionGroupUsersGet(int SchoolID, int loggedInUserId, int distributionGroupID, int viewerID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "DistributionGroupUsersGet");
            IDataReader r = cSqlDataProvider.Instance(SchoolID).DistributionGroupUsersGet(distributionGroupID, viewerID);
            return r;
        }

        /// <summary>
        /// The provider takes the logged-in user ID before the group ID.
        /// </summary>
        public static void DistributionGroupDelete(int SchoolID, int loggedInUserId, int distributionGroupID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "DistributionGroupDelete", cEnum.ActionType.Update);
            cSqlDataProvider.Instance(SchoolID).DistributionGroupDelete(loggedInUserId, distributionGroupID);
        }

        /// <summary>
        /// Same reader-to-list path as DistributionGroupsGet, filtered by GroupType, ViewerID and
        /// TemplateID.
        /// </summary>
        public static List<cDistributionGroup> DistributionGroupsDDLBGet(int SchoolID, int loggedInUserId, int GroupType, int ViewerID, int TemplateID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "DistributionGroupsDDLBGet");
            IDataReader r = cSqlDataProvider.Instance(SchoolID).DistributionGroupsDDLBGet(GroupType, ViewerID, TemplateID);
            return cCBO.FillList<cDistributionGroup>(r);
        }

        /// <summary>
        /// Status is a raw int. The values declared in DistributionGroupStatus are 1 and 2.
        /// </summary>
        public static void DistributionGroupStatusChange(int SchoolID, int loggedInUserID,int distributionGroupID, int Status)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserID, "DistributionGroupStatusChange", cEnum.ActionType.Update);
            cSqlDataProvider.Instance(SchoolID).DistributionGroupStatusChange(loggedInUserID, distributionGroupID, Status);
        }
        /// <summary>
        /// Uses FillType, so the result is a single cDistributionGroup rather than a list.
        /// </summary>
        public static cDistributionGroup DistributionGroupCountsGet(int SchoolID, int loggedInUserId, int DistributionGroupID)
        {
            cLogger.LogBLAction(SchoolID, loggedInUserId, "DistributionGroupCountsGet");
            IDataReader r = cSqlDataProvider.Instance(SchoolID).DistributionGroupCountsGet(DistributionGroupID);
            return cCBO.FillType<cDistributionGroup>(r);
        }
        /// <summary>
        /// This method and UserOptOutSave write no cLogger entry. They take a string SendID instead
        /// of a logged-in user ID, and this one returns a single object through FillType.
        /// </summary>
        public static cDistributionGroup UserDistributionGroupsGet(int SchoolID, string SendID)
        {
            IDataReader r = cSqlDataProvider.Instance(SchoolID).PushpageUserDistributionGroupsGet(SendID);
            return cCBO.FillType<cDistributionGroup>(r);
        }
        
        /// <summary>
        /// Forwards the send key, the group ID and the unsubscribe flag to the provider in one
        /// call.
        /// </summary>
        public static void UserOptOutSave(int SchoolID, string SendID,int GroupID, bool PushpageUnsubscribe)
        {
            cSqlDataProvider.Instance(SchoolID).PushpageUserOptOutSave(SendID, GroupID, PushpageUnsubscribe);
        }


    }

}
