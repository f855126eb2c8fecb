/*
 * Models one row of a user's class or group membership and offers static queries that load such
 * rows for a school. Every list query goes through the private GetGroupList, which picks the
 * school's data provider, runs its group query with member level UserIsMemberOrOwner, and maps the
 * rows to UserGroup objects through cCBO. The public wrappers differ only in the listed, published
 * and child flags and in the row window they pass. GetGroupsUserOwns narrows that result in memory
 * to the owned rows. UserGroupInfoGet loads the rows for one section, picks a single row and joins
 * the distinct duration labels into DurationList, while SortUserAssociation orders rows by
 * association, then by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;
using System.Text;
using sellaRel.nTools;
using quateBex;
using clEnum;

namespace sellaRel.nGroups
{
    /// <summary>
    /// UserGroup
    /// </summary>    
    [Serializable]
    [DataContract]
    [KnownType(typeof(sellaRel.nGroups.UserGroup))]
    public class UserGroup : BaseObj
    {
        #region Properties

        /// <summary>
        /// leadsectionid prop
        /// </summary>
        [DataMember]
        [DALColumn("pk")]
        public int LeadSectionId
        {
            // The id is kept in the inherited _internal_id field, so an unset id reads as 0 rather
            // than null, and setting LeadSectionId writes that same shared field.
            get { return _internal_id ?? 0; }
            set { _internal_id = value; }
        }

        /// <summary>
        /// SectionId prop
        /// </summary>  
        [DALColumn("pk")]
        [DataMember]
        public int SectionId { get; set; }

        /// <summary>
        /// Mapped from the current_pk column; no method in this class reads or sets it.
        /// </summary>
        [DataMember]
        [DALColumn("current_pk")]
        public int CurrentSectionId { get; set; }

        /// <summary>
        /// Association prop
        /// </summary>
        [DataMember]
        [DALColumn("association_id")]
        public cEnum.AssociationEnum Association { get; set; }

        /// <summary>
        /// Offering Id prop
        /// </summary>
        [DataMember]
        [DALColumn("offering_id")]
        public int OfferingId { get; set; }

        /// <summary>
        /// GroupName prop
        /// </summary>
        [DataMember]
        [DALColumn("group_name")]
        public string GroupName { get; set; }

        /// <summary>
        /// SectionName prop
        /// </summary>
        [DataMember]
        [DALColumn("sectionname")]
        public string SectionName { get; set; }

        /// <summary>
        /// GroupDescription prop
        /// </summary>
        [DataMember]
        [DALColumn("description")]
        public string GroupDescription { get; set; }

        /// <summary>
        /// SchoolYear prop
        /// </summary>
        [DataMember]
        [DALColumn("school_year_label")]
        public string SchoolYear { get; set; }

        /// <summary>
        /// IsOwner prop
        /// </summary>
        [DataMember]
        [DALColumn("is_owner")]
        public bool IsOwner { get; set; }

        /// <summary>
        /// User Id prop
        /// </summary>
        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        /// <summary>
        /// UserName prop
        /// </summary>
        [DataMember]
        [DALColumn("user_name")]
        public string UserName { get; set; }

        /// <summary>
        /// Length of group (in weeks) prop
        /// </summary>
        [DataMember]
        [DALColumn("course_length")]
        public int CourseLength { get; set; }

        /// <summary>
        /// Grading block name prop
        /// </summary>
        [DataMember]
        [DALColumn("section_block")]
        public string SectionBlock { get; set; }

        /// <summary>
        /// Owner name prop
        /// </summary> 
        [DataMember]
        [DALColumn("owner")]
        public string OwnerName { get; set; }

        /// <summary>
        /// Group section's class room prop
        /// </summary>
        [DataMember]
        [DALColumn("section_room")]
        public string SectionRoom { get; set; }

        /// <summary>
        /// Length in weeks of Group for current user
        /// </summary>
        [DataMember]
        [DALColumn("duration")]
        public string DurationLabel { get; set; }

        /// <summary>
        /// string with all durations delimited by commas
        /// </summary>
        [DataMember]
        public string DurationList { get; set; }

        /// <summary>
        /// grouplevel prop (e.g., JV, Sophomore, etc.)
        /// </summary>
        [DataMember]
        [DALColumn("level")]
        public string Level { get; set; }


        /// <summary>
        /// Value of category defined in Focus->Group Categories
        /// </summary>
        [DataMember]
        [DALColumn("category")]
        public string Category { get; set; }

        /// <summary>
        /// Used in frontdoor to indication if group is published
        /// </summary>
        [DataMember]
        [DALColumn("publish_group_to_user")]
        public bool PublishGroupToUser { get; set; }

        /// <summary>
        /// Used in frontdoor to indication if group is current (not archived school year)
        /// </summary>
        [DataMember]
        [DALColumn("current_enrollment")]
        public bool CurrentEnrollment { get; set; }

        #endregion



        #region Methods

        /// <summary>
        /// Gets the UserGroup list
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="memberLevel"></param>
        /// <param name="association"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="currentEnrollmentOnly"></param>
        /// <param name="viewerId"></param>
        /// <returns></returns>
        static IEnumerable<UserGroup> GetGroupList(int schoolId, int userId, GroupMember.MemberLevelEnum memberLevel, cEnum.AssociationEnum association,
                                        string schoolYearLabel, bool currentEnrollmentOnly, int viewerId, bool childGroups, int childId, int categoryId,
                                        string searchText, int pagingStart, int pagingEnd, bool onlyListedGroups, bool onlyPublishedGroups, bool allPermissionLevels)
        {
            // Passes every filter straight to the school's provider, with pagingStart and
            // pagingEnd bounding the row window, and maps the reader to UserGroup objects with
            // cCBO.FillList. The viewer id is a separate argument, but every wrapper below passes
            // the user's own id for both.
            return cCBO.FillList<UserGroup>(((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).GetGroupList((int)userId, (int)memberLevel, association, schoolYearLabel, currentEnrollmentOnly,
                                                                                    viewerId, childGroups, childId, categoryId, searchText, pagingStart,
                                                                                    pagingEnd, onlyListedGroups, onlyPublishedGroups, allPermissionLevels));
        }

        /// <summary>
        /// CAREFUL: Use this method only if you need all groups the user is a member of, including publish=false.
        /// To get the groups the user actually sees in the frontdoor default view, use GetGroupsUser(schoolId, userId, associationId, schoolYearLabel, currentEnrollment, start, end).
        /// Use this when find data for Group Admin Discussion Moderation default view.
        /// Does not do any paging so limit results by the data we pass in - pass -1 to return all groups
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>        
        /// <param name="associationId"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="currentEnrollment"></param>
        /// <returns></returns>
        public static List<UserGroup> GetGroupsUser(int schoolId, int userId, cEnum.AssociationEnum associationId, string schoolYearLabel, bool currentEnrollment)
        {
            // The fixed window of rows 1 to 10000 caps the result at 10000 groups.
            // onlyListedGroups is true and onlyPublishedGroups false, so unpublished groups the
            // user belongs to are included.
            return (List<UserGroup>)GetGroupList(schoolId, userId, GroupMember.MemberLevelEnum.UserIsMemberOrOwner, associationId, schoolYearLabel,
                                                 currentEnrollment, userId, false, cNull.NullInteger, cNull.NullInteger, null, 1, 10000, true,false,false);
        }

        /// <summary>
        /// Gets all published user groups - this is designed for the frontdoor/layout.aspx, where nothing at the moment is talking
        /// about studentid/parentid being passed in, so only get results to this layout for the logged-in user.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="associationId"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="currentEnrollment"></param>
        /// <returns></returns>
        public static List<UserGroup> GetPublishedGroupsUser(int schoolId, int userId, cEnum.AssociationEnum associationId, string schoolYearLabel, bool currentEnrollment)
        {
            // This is the same call as the unpaged GetGroupsUser with the two flags swapped:
            // onlyListedGroups is false and onlyPublishedGroups is true, so the provider is asked
            // for published groups.
            return (List<UserGroup>)GetGroupList(schoolId, userId, GroupMember.MemberLevelEnum.UserIsMemberOrOwner, associationId, schoolYearLabel,
                                                 currentEnrollment, userId, false, cNull.NullInteger, cNull.NullInteger, null, 1, 10000, false, true,false);
        }

        /// <summary>
        /// CAREFUL: Use this method only if you need all groups the user is a member of or owns, including publish=false.
        /// To get the groups the user actually sees in the frontdoor, use GetPublishedGroupsUser(schoolId, userId, associationId, schoolYearLabel, currentEnrollment).
        /// Use this when the user is browsing MY CLASSES in the frontdoor
        /// This method includes paging so we must pas in the start and end rows of the user group to fetch
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>        
        /// <param name="associationId"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="currentEnrollment"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static List<UserGroup> GetGroupsUser(int schoolId, int userId, cEnum.AssociationEnum associationId, string schoolYearLabel, bool currentEnrollment, int start, int end)
        {
            // Uses the same flags as the unpaged GetGroupsUser, but the caller's start and end
            // replace the fixed 1 to 10000 window. For example, start 11 and end 20 ask the
            // provider for that row range.
            return (List<UserGroup>)GetGroupList(schoolId, userId, GroupMember.MemberLevelEnum.UserIsMemberOrOwner, associationId, schoolYearLabel, currentEnrollment, userId, false, cNull.NullInteger, cNull.NullInteger, null, start, end, true, false, false);
        }

        /// <summary>
        /// Gets all childs classes (published and unpublished)
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="associationId"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="currentEnrollment"></param>
        /// <param name="childId"></param>
        /// <returns></returns>
        public static List<UserGroup> GetGroupsUserChildren(int schoolId, int userId, cEnum.AssociationEnum associationId, string schoolYearLabel, bool currentEnrollment, int childId)
        {
            // childGroups is true and childId is passed, so the provider is asked for the child's
            // groups while userId still fills both the user and viewer arguments. The other flags
            // match GetGroupsUser.
            return (List<UserGroup>)GetGroupList(schoolId, userId, GroupMember.MemberLevelEnum.UserIsMemberOrOwner, associationId, schoolYearLabel, currentEnrollment, userId, true, childId, cNull.NullInteger, null, 1, 10000, true, false,false);
        }

        /// <summary>
        /// Gets all the groups the user owns
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="associationId"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="currentEnrollment"></param>
        /// <returns></returns>
        public static List<UserGroup> GetGroupsUserOwns(int schoolId, int userId, cEnum.AssociationEnum associationId, string schoolYearLabel, bool currentEnrollment)
        {
            // Both onlyListedGroups and onlyPublishedGroups are true here. The owner filter below
            // therefore only sees groups that pass both provider filters and fall within the first
            // 10000 rows.
            IEnumerable<UserGroup> userGroupList = GetGroupList(schoolId, userId, GroupMember.MemberLevelEnum.UserIsMemberOrOwner, associationId, schoolYearLabel, 
                                                                currentEnrollment, userId, false, cNull.NullInteger, cNull.NullInteger, null, 1, 10000, true, true, false);
            List<UserGroup> ret = new List<UserGroup>();
            // Ownership is decided in memory from IsOwner, because the provider is still asked for
            // members and owners alike. For example, three rows with IsOwner true, false, true
            // leave two in the result.
            foreach (UserGroup ug in userGroupList)
            {
                if (ug.IsOwner)
                {
                    ret.Add(ug);
                }
            }
            // Returns an empty list, not null, when the user owns none of the returned groups.
            return ret;
        }

        /// <summary>
        /// Get the user's current year classes
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static List<UserGroup> GetContextGroupList(int schoolId, int userId)
        {
            // Passes only the user id; which groups count as this year's is left to the provider
            // query.
            return cCBO.FillList<UserGroup>(((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).GetContextGroupList((int)userId));
        }

        /// <summary>
        /// Gets all the group this child is a part of.  Published and unpublished groups.
        /// Use this method when a parent/student is in the childs section and trying to get their current years classes
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="association"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="currentEnrollmentOnly"></param>
        /// <returns></returns>
        public static List<UserGroup> GetGroupListByChild(int schoolId, int userId, cEnum.AssociationEnum association, string schoolYearLabel, bool currentEnrollmentOnly)
        {
            // Uses a separate provider query that takes the user, association, year label and
            // enrollment flag, with no paging window and no listed or published flags.
            return cCBO.FillList<UserGroup>(((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).GetGroupListByChild((int)userId, association, schoolYearLabel, currentEnrollmentOnly));
        }

        /// <summary>
        /// Ordering rule: nulls sort first, then rows sort by Association in ascending enum order,
        /// then by GroupName using string.CompareTo, which is culture-sensitive.
        /// </summary>
        public class SortUserAssociation : IComparer<UserGroup>
        {
            public int Compare(UserGroup x, UserGroup y)
            {
                // Two nulls are equal, and a single null sorts before any row.
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }
                else
                {
                    // A lower association value comes first whatever the names are. Within one
                    // association, 'Algebra' sorts before 'Biology'.
                    if (x.Association.CompareTo(y.Association) < 0)
                    {
                        return -1;
                    }
                    else if (x.Association == y.Association)
                    {
                        return x.GroupName.CompareTo(y.GroupName);
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }

        /// <summary>
        /// Gets information about the selected section/group. This would be the group the user selected within 
        /// a grouping of items - so we don't want to return the shcool year in the multiple listing cause we
        /// will assume that this user has selected the differing sections with events scheduled for the selected
        /// section from the profile page. This method would be used on a profile or section/group page. dashboard.aspx.
        /// layout.aspx setContextGroup()
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="sectionId"></param>
        /// <param name="associationId"></param>
        /// <returns>a single 'sample' UserGroup item - just one</returns>
        public static UserGroup UserGroupInfoGet(int schoolId, int loggedInUserId, int sectionId, int associationId)
        {
            // Starts from an empty UserGroup, so when the section query returns no rows the result
            // is a blank object with an empty DurationList rather than null.
            UserGroup ret = new UserGroup();
           
            // The DataSet is disposed when the block ends; its rows are read through
            // CreateDataReader and mapped by cCBO before that happens.
            using (DataSet ds = ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).SectionInfoGet(loggedInUserId, sectionId, associationId))
            {
                cList<UserGroup> userGroupList = cCBO.FillList<UserGroup>(ds.CreateDataReader());
                int idx = 0;

                // Collects the distinct DurationLabel values as one comma-separated string, in row
                // order.
                StringBuilder sDurationList = new StringBuilder();

                foreach (UserGroup ug in userGroupList)
                {
                    if (idx == 0) //just do this once - if this is the selected section OR if this group is the only group found
                    {
                        // A first row with a course length of 1 wins outright. It becomes the
                        // result with only its own duration label, and the loop stops, so no later
                        // row is looked at.
                        if (ug.CourseLength == 1)
                        {
                            ret = ug;
                            sDurationList.Append(ug.DurationLabel);
                            break;
                        }
                    }
                    
                    // Otherwise the row whose SectionId equals the requested section becomes the
                    // result. If no row matches, ret stays the empty object created above.
                    if (ug.SectionId == sectionId) 
                    {
                        ret = ug;
                    }

                    // This is a substring test on the text built so far, so a label is skipped
                    // when it already appears there. For example, labels Fall, Spring, Fall give
                    // 'Fall, Spring'.
                    if (!sDurationList.ToString().Contains(ug.DurationLabel))
                    {
                        // The separator goes only between labels, so a single label gets no
                        // leading or trailing comma.
                        if (sDurationList.Length > 0)
                        {
                            sDurationList.Append(", ");
                        }
                        sDurationList.Append(ug.DurationLabel);
                    }
                    idx++;
                }

                // Worked example: rows for sections 10 (Fall) and 11 (Spring), both with course
                // length 2, and sectionId 11 return the section 11 row with DurationList 'Fall,
                // Spring'.
                ret.DurationList = sDurationList.ToString();
            }
            return ret;
        }



        #endregion
    }
}
