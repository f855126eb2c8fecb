using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using quateBex;
using sellaRel;
using quateBex.nObjDisps;
using quateBex.nObjSchemas;
using quateBex.nBusObjInterfaces;
using clEnum.cEnum;
using System.Web.SessionState;

namespace sellaRel.nGroups
{
    using System.Runtime.Serialization;

    [KnownType(typeof(UserGroup))]
    public class UserGroup : BaseObj
    {
        #region Properties

        [DALColumn("pk")]
        public int LeadSectionId
        {
            get
            {
                return (_internal_id != null) ? _internal_id.GetValueOrDefault() : 0;
            }
            set
            {
                this._internal_id = value;
            }
        }

        private int __SectionId;

        [DALColumn("pk")] 
        public int SectionId
        {
            get { return __SectionId; }
            set { __SectionId = value; }    
        }
        
        private int __CurrentSectionId;

        [DALColumn("current_pk")]
        public int CurrentSectionId
        {
            get { return __CurrentSectionId; }
            set { __CurrentSectionId = value; }
        }


        private AssociationEnum __Association;

        [DALColumn("association_id")]
        public AssociationEnum Association
        {
            get { return __Association; }
            set { __Association = value; }
        }


        private int __OfferingId;

        [DALColumn("offering_id")] 
        public int OfferingId      
        {
            get { return __OfferingId; }
            set { __OfferingId = value; }
        }
        
        private string __GroupName;

        [DALColumn("group_name")] 
        public string GroupName        
        {
            get { return __GroupName; }
            set { __GroupName = value; }
        }
        
        private string __SectionName;

        [DALColumn("sectionname")]
        public string SectionName
        {
            get { return __SectionName; }
            set { __SectionName = value; }
        }


        private string __GroupDescription;

        [DALColumn("description")] 
        public string GroupDescription 
        {
            get { return __GroupDescription; }
            set { __GroupDescription = value; }
        }
        
        private string __SchoolYear;

        [DALColumn("school_year_label")]
        public string SchoolYear
        {
            get { return __SchoolYear; }
            set { __SchoolYear = value; }
        }


        private bool __IsOwner;

        [DALColumn("is_owner")] 
        public bool IsOwner
        {
            get { return __IsOwner; }
            set { __IsOwner = value; }
        }
                
        private int __UserId;

        [DALColumn("user_id")] 
        public int UserId
        {
            get { return __UserId; }
            set { __UserId = value; }
        }
        
        private string __UserName;

        [DALColumn("user_name")] 
        public string UserName
        {
            get { return __UserName; }
            set { __UserName = value; }
        }
                          
        private int __CourseLength;
        
        [DALColumn("course_length")] 
        public int CourseLength        
        {
            get { return __CourseLength; }
            set { __CourseLength = value; }
        }

        private string __SectionBlock;

        [DALColumn("section_block")]
        public string SectionBlock
        {
            get { return __SectionBlock; }
            set { __SectionBlock = value; }
        }

        private string __OwnerName;

        [DALColumn("owner")]
        public string OwnerName
        {
            get { return __OwnerName; }
            set { __OwnerName = value; }
        }

        private string __SectionRoom;

        [DALColumn("section_room")]
        public string SectionRoom
        {
            get { return __SectionRoom; }
            set { __SectionRoom = value; }
        }

        private string __DurationLabel;

        [DALColumn("duration")] 
        public string DurationLabel
        {
            get { return __DurationLabel; }
            set { __DurationLabel = value; }
        }

        private string __DurationList;

        public string DurationList
        {
            get { return __DurationList; }
            set { __DurationList = value; }
        }

        private string __Level;

        [DALColumn("level")]
        public string Level
        {
            get { return __Level; }
            set { __Level = value; }
        }

        private string __Category;

        [DALColumn("category")]
        public string Category
        {
            get { return __Category; }
            set { __Category = value; }
        }

        private bool __PublishGroupToUser;
                
        [DALColumn("publish_group_to_user")]
        public bool PublishGroupToUser {
            get { return __PublishGroupToUser; }
            set { __PublishGroupToUser = value; }
        }
        
        private bool __CurrentEnrollment;

        [DALColumn("current_enrollment")]
        public bool CurrentEnrollment
        {
            get { return __CurrentEnrollment; }
            set { __CurrentEnrollment = value; }
        }
        #endregion

        #region GetList Functions
        private static IEnumerable<UserGroup> GetGroupList(
            int schoolId, 
			int userId, 
			GroupMember.MemberLevelEnum memberLevel, 
			AssociationEnum association, 
			string schoolYearLabel, 
			bool currentEnrollmentOnly, 
			int viewerId, 
			bool childGroups, 
			int childId, 
			int categoryId, 
			string searchText, 
			int pagingStart,  
			int pagingEnd, 
            bool onlyListedGroups, 
			bool onlyPublishedGroups, 
			bool allPermissionLevels)
        {
            return cCBO.FillList<UserGroup>(
                DbProviderFactory.GetDbProvider(schoolId)
                    .GetGroupList(
					    userId, 
					    (int)memberLevel, 
					    association, 
					    schoolYearLabel, 
					    currentEnrollmentOnly, 
					    viewerId, 
					    childGroups, 
					    childId, 
					    categoryId, 
					    searchText, 
					    pagingStart, 
					    pagingEnd, 
                        onlyListedGroups, 
					    onlyPublishedGroups, 
					    allPermissionLevels
                        ));
        }

        #region Used by the WebApp

        /// <summary>
		/// This is called for:
		///	*	the Messages 'class/group' dropdown
		///		Groups tab
		///		Classes tab
		///		CourseDefault (individual and team only)
		///		Drive top right dropdown
		///		
		/// Quick Links:
		///		Quick 'Schedule' link
		///		Quick 'My Caledar' links
		/// 
		/// Has to show all groups that a user is a member of. The sql proc GetGroupList handles all permissions.
		/// </summary>
		/// <param name="schoolId"></param>
		/// <param name="userId"></param>
        /// <param name="associationId"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="currentEnrollment"></param>        
        /// <returns></returns>
        public static List<UserGroup> GetGroupsUser(
			int schoolId, 
			int userId, 
			AssociationEnum associationId, 
			string schoolYearLabel, 
			bool currentEnrollment)
        {
            return GetGroupList(
               schoolId,
               userId,
               GroupMember.MemberLevelEnum.UserIsMemberOrOwner,
               associationId,
               schoolYearLabel,
               currentEnrollment,
               userId,
               false, // child groups
               cNull.NullInteger,
               cNull.NullInteger,
               null,
               1,
               10000,
               true,
               false, // only published
               false) // all permission levels        
               as List<UserGroup>;
        }
        #endregion

        #region Used by Section Search
        /// <summary>
        /// This is used for:
        /// 
        /// Groups Index Page
        /// Groups Directory Page (obsolete)
        /// 
        /// It retrieves a list of unique published sections (names/descriptions) sutitable for showing to non-members.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="associationId"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="currentEnrollment"></param>
        public static List<UserGroup> GetPublishedGroupsUser(
			int schoolId, 
			int userId, 
			AssociationEnum associationId, 
			string schoolYearLabel, 
			bool currentEnrollment)
        {
            return GetGroupList(
               schoolId,
               userId,
               GroupMember.MemberLevelEnum.UserIsMemberOrOwner,
               associationId,
               schoolYearLabel,
               currentEnrollment,
               userId,
               false, // child groups
               cNull.NullInteger,
               cNull.NullInteger,
               null,
               1,
               10000,
               false,
               true, // only published
               false) // all permission levels        
               as List<UserGroup>;
        }

        #endregion

        #region Used by the new WebApp stuff for the back end role cache
        /// <summary>
		/// This is called for:
		///	*	building the list of groups for the admin role cache
		///	
		/// This is different from the GetGroupsUser function as it has the option of getting ALL sections for
		/// A school without filtering by permission. We only want to use that DB path for staff, not parents in the
		/// permalink war.
		/// </summary>
		/// <param name="schoolId"></param>
		/// <param name="userId"></param>
        /// <param name="associationId"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="currentEnrollment"></param>    
		/// <param name="start"></param>
		/// <param name="end"></param>    
        /// <returns></returns>
        public static List<UserGroup> GetGroupsUser(
			int schoolId, 
			int userId, 
			AssociationEnum associationId, 
			string schoolYearLabel, 
			bool currentEnrollment,
			int start,
			int end)
        {
            return GetGroupList(
               schoolId,
               userId,
               GroupMember.MemberLevelEnum.UserIsMemberOrOwner,
               associationId,
               schoolYearLabel,
               currentEnrollment,
               userId,
               false, // child groups
               cNull.NullInteger,
               cNull.NullInteger,
               null,
               start,
               end,
               true,
               false, // only published
               false) // all permission levels        
               as List<UserGroup>;
        }

        #endregion GetList Functions

        #region Used for Parent Notes
        /// <summary>
        /// This is used for:
        /// 
        /// Parent Notes (to show only groups for a child as that's the only way parent notes work)
        /// 
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="associationId"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="currentEnrollment"></param>
        /// <param name="childId"></param>
        /// <returns></returns>
        public static List<UserGroup> GetGroupsUserChildren(
			int schoolId, 
			int userId, 
			AssociationEnum associationId, 
			string schoolYearLabel, 
			bool currentEnrollment, 
			int childId)
        {
            return GetGroupList(
               schoolId,
               userId,
               GroupMember.MemberLevelEnum.UserIsMemberOrOwner,
               associationId,
               schoolYearLabel,
               currentEnrollment,
               userId,
               true, // child groups
               childId,
               cNull.NullInteger,
               null,
               1,
               10000,
               true,
               false, // only published
               false) // all permission levels        
               as List<UserGroup>;
        }
        #endregion

        /// <summary>
        /// This is used for:
        ///		Messages dropdown
        ///		Wireframe Upload Dropdown
        ///		
        ///		**NOTE: Since it uses GetGroupsUser, it is pre-filtered for individual 
        ///		and team sections!
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="associationId"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="currentEnrollment"></param>
        /// <returns></returns>		
		public static List<UserGroup> GetGroupsUserOwns(
			int schoolId, 
			int userId, 
			AssociationEnum associationId, 
			string schoolYearLabel, 
			bool currentEnrollment)
        {
            IEnumerable<UserGroup> list = GetGroupList(
                schoolId,
                userId,
                GroupMember.MemberLevelEnum.UserIsMemberOrOwner,
                associationId,
                schoolYearLabel,
                currentEnrollment,
                userId,
                false, // child groups
                cNull.NullInteger,
                cNull.NullInteger,
                null,
                1,
                10000,
                true,
                true, // only published
                false); // all permission levels    

            List<UserGroup> reducedList = new List<UserGroup>();
            foreach (UserGroup ug in list)
            {
                if (ug.IsOwner)
                    reducedList.Add(ug);
            }

            return reducedList;
        }       

        #region GetList Folder Dropdowns
        /// <summary>
        /// This is called from the Folders grid for:
        ///		Context dropdown list only		
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static List<UserGroup> GetContextGroupList(int schoolId, int userId)
        {
            return cCBO.FillList<UserGroup>(DbProviderFactory.GetDbProvider(schoolId).GetContextGroupList(userId));
        }

        #endregion

        #region GetList from Admission Module		
        public static List<UserGroup> GetGroupListByChild(
            int schoolId, int userId, 
            AssociationEnum association, 
            string schoolYearLabel, 
            bool currentEnrollmentOnly)
        {
            return cCBO.FillList<UserGroup>(DbProviderFactory.GetDbProvider(schoolId).GetGroupListByChild(userId, association, schoolYearLabel, currentEnrollmentOnly)); 
        }

        #endregion
            
        public class SortUserAssociation : IComparer<UserGroup>
        {
            public int Compare(UserGroup x, UserGroup y)
            {
                if (x == null && y == null)
                    return 0;
                else if (x == null)
                    return -1;
                else if (y == null)    
                    return 1;
                else if (x.Association < y.Association )
                    return -1;
                else if (x.Association == y.Association )
                {
                    return (x.GroupName).CompareTo(y.GroupName);
                }
                else
                    return 1;
            }
        }

        #endregion
        /// <summary>
        /// This function will get all of the sections that a given course belongs to. From user grid>SchedCourses>Block tab
        /// </summary>
        /// <param name="schoolId">Current school id</param>
        /// <param name="loggedInUserId">Current user's id</param>
        /// <param name="sectionId">Current section Id</param>
        /// <param name="associationId">Current scheduling association</param>
        /// <returns>A UserGroup structure</returns>
        public static UserGroup UserGroupInfoGet(int schoolId, int loggedInUserId, int sectionId, int associationId)
        {
            UserGroup ug = new UserGroup();
            using (DataSet ds = DbProviderFactory.GetDbProvider(schoolId).SectionInfoGet(loggedInUserId, sectionId, associationId))
            {
                //fill 
                cList<UserGroup> ugList = cCBO.FillList<UserGroup>(ds.CreateDataReader());
                int i = 0;
                StringBuilder label = new StringBuilder();
                foreach (UserGroup ugi in ugList)
                {
                    if (i == 0)      //first UserGroup is used to save data for the selected UserGroup.  No need to do the rest
                    {
                        if (ugi.CourseLength == 1)       //a semester course
                        {
                            ug = ugi;    //this is the selected UserGroup
                            label.Append(ugi.DurationLabel);
                            break;   //break off loop, we have all the data we need now
                        }
                    }
                    if (ugi.SectionId == sectionId)      //if the id's are equal, assign this UserGroup as ug
                        ug = ugi;
                    string scales = label.ToString();
                    if (!scales.Contains(ugi.DurationLabel))    //finally, build a string for the labels that display next to the teachers name
                    {
                        if (label.Length > 0)
                            label.Append(", ");
                        label.Append(ugi.DurationLabel);
                    }
                    i++;
                }
                ug.DurationList = label.ToString(); //assign the collected labels to the selected group
            }
            return ug;
        }
    }
}
