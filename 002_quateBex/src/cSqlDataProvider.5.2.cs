/*
 * Wraps the school platform's stored procedures for groups, sections, course offerings, group
 * owners, and affinity, annual fund and audio categories behind the provider's interfaces. Every
 * method follows the same pattern: build a stored-procedure command from the shared _db instance,
 * always bind this.SchoolId so each call is scoped to the current school, add the call's own
 * parameters, then execute. Reads return an IDataReader that the caller must read and close, or a
 * DataSet that is already filled. Writes run ExecuteNonQuery, and one save returns a new id
 * through an output parameter. The methods share no state beyond _db and SchoolId, so they can be
 * called in any order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;

using clEnum;
using quateBex.nDalInterfaces;
using quateBex.nDataDirect;
using System.Web.UI.WebControls;

namespace quateBex
{
    public partial class cSqlDataProvider :
        IDbDataProvider,
        IDbDataProviderForAthletics,
        IDbDataProviderForAuthorization,
        IDbDataProviderForCalendar,
        IDbDataProviderForAddress,
        IDbDataProviderForEducation,
        IDbDataProviderForEmergencyContact,
        IDbDataProviderForMedia,
        IDbDataProviderForOccupation,
        IDbDataProviderForPhone,
        IDbDataProviderForRelationship,
        IDbDataProviderForRole,
        IDbDataProviderForSchoolInfo,
        IDbDataProviderForSecurity,
        IDbDataProviderForUser,
        IDbDataProviderForVendor,
        IDbDataProviderForCM,
        IDbDataProviderForCMPhoto,
        IDbDataProviderForAudio,
        IDbDataProviderForVideo,
        IDbDataProviderForPoll,
        IDbDataProviderForTrivia,
        IDbDataProviderForListManager,
        IDbDataProviderForPushpage,
        IDbDataProviderForStyle,
        IDbDataProviderForUserFiles,
        IDbDataProviderForGroups,
        IDbDataProviderForNotification,
        IDbDataProviderForSearch,
        IDbDataProviderForAssignment,
        IDbDataProviderForPortal,
        IDbDataProviderForPerformanceHistory,
        IDbDataProviderForMessagePodium,
        IDbDataProviderForMessage,
        IDbDataProviderForText,
        IDbDataProviderForNews,
        IDbDataProviderForEvents,
        IDbDataProviderForMobile,
        IDbDataProviderForSchedule,
        IDbDataProviderForAnnouncement,
        IDbDataProviderForFormsCommerce,
        IDbDataProviderForDirectory,
        IDbDataProviderForAttendance,
        IDbDataProviderForLink,
        IDbDataProviderForDownload,
        IDbDataProviderForImpersonate,
        IDbDataProviderForWhConsole,
        IDbDataProviderForP3Engine,
        IDbDataProviderForGradeBook,
        IDbDataProviderForReport,
        IDbDataProviderForDV,
        IDbDataProviderForAssignmentType,
        IDbDataProviderForGrading,
        IDbDataProviderForDataDirect,
        IDbDataProviderForSyllabus,
        IDbDataProviderForGradingRubric,
        IDbDataProviderForExpectations,
        IDbDataProviderForNewsComment,
        IDbDataProviderForTopic,
        IDbDataProviderForBroadcast,
        IDbDataProviderForOfficialNote,
        IDbDataProviderForWidget,
        IDbDataProviderForPageEngine,
        IDbDataProviderForDiscussion,
        IDbDataProviderForAdmissions,
        IDbDataProviderForRssReader,
        IDbDataProviderForGuidedTour,
        IDbDataProviderForOnlineSignup,
        IDbDataProviderForOnlineApplication,
        IDbDataProviderForList,
        IDbDataProviderForFaq,
        IDbDataProviderForOffer,
        IDbDataProviderForContent,
        IDbDataProviderForFormContentType,
        IDbDataProviderForAffinity,
        IDbDataProviderForAnnualFund,
        IDbDataProviderForBusinessIndex,
        IDbDataProviderForSchool,
        IDbDataProviderForResourceBoard,
        IDbDataProviderForEmergencyBulletin,
        IDbDataProviderForPlayingField,
        IDbDataProviderForMonitorTeam,
        IDbDataProviderForEnrollment,
        IDbDataProviderForIntermediateLM,
        IDbDataProviderForLearningProfile,
        IDbDataProviderForAssessnent,
        IDbDataProviderForEnrollmentContract,
        IDbDataProviderForAward,
        IDbDataProviderForAdmissionsTest,
        IDbDataProviderForScheduleMaker,
        IDbDataProviderForDuplicateUsers,
        IDbDataProviderForLogging,
        IDbDataProviderForBulletinBoard,
        IDbDataProviderForAppTester,
        IDbDataProviderForAdmChecklist,
        IDbDataProviderForInquiry,
        IDbDataProviderForPeopleFinder,
        IDbDataProviderForAssignmentCenter,
        IDbDataProviderForGroupPageAccess,
        IDbDataProviderForScoreboardSettings,
        IDbDataProviderForTestScores,
        IDbDataProviderForInterests,
        IDbDataProviderForProspectChecklist,
        IDbDataProviderPreferenceSetting,
        IDbDataProviderForAdmProcessFile,
        IDbDataProviderForEEConnect,
        IDbDataProviderForAdmNeedsChecklist,
        IDbDataProviderForVenue,
        IDbDataProviderForSchoolForm,
        IDbDataProviderForMedical,
        IDbDataProviderForTransferSchool
    {

        #region Group Common

        // Returns the paged, filtered group list from dbo.vGroups for one user within the current
        // school. Fifteen filters go to the procedure, so the filtering and paging are done in the
        // database, not here.
        public IDataReader GetGroupList(
            int userId,
            int memberLevel,
            cEnum.AssociationEnum association,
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
            bool allPermissionLevels
            )
        {
            // The command is built from the stored procedure's name, so the parameter names below
            // must match that procedure's declared parameters exactly.
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.vGroups"))
            {
                // SchoolId comes from the provider instance, not from the arguments, so one
                // provider only ever queries the school it was set up for.
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                // The integer and string filters go through cNull.GetNull before they are bound,
                // while the boolean flags below are passed exactly as given.
                this._db.AddInParameter(com, "@user_id", DbType.Int32, cNull.GetNull(userId));
                this._db.AddInParameter(com, "@member_level", DbType.Int32, cNull.GetNull(memberLevel));
                // The association enum is cast to its integer value so it matches the Int32
                // parameter type.
                this._db.AddInParameter(com, "@association_id", DbType.Int32, (int)association);
                this._db.AddInParameter(com, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                this._db.AddInParameter(com, "@current_enrollment_only", DbType.Boolean, currentEnrollmentOnly);
                this._db.AddInParameter(com, "@viewer_id", DbType.Int32, cNull.GetNull(viewerId));
                this._db.AddInParameter(com, "@child_groups", DbType.Boolean, childGroups);
                this._db.AddInParameter(com, "@child_id", DbType.Int32, cNull.GetNull(childId));
                this._db.AddInParameter(com, "@category_id", DbType.Int32, cNull.GetNull(categoryId));
                this._db.AddInParameter(com, "@search_text", DbType.String, cNull.GetNull(searchText));
                // The paging window is sent as start and end positions rather than as a page
                // number and size, for example 21 and 40 for the second page of twenty.
                this._db.AddInParameter(com, "@start_at", DbType.Int32, cNull.GetNull(pagingStart));
                this._db.AddInParameter(com, "@end_at", DbType.Int32, cNull.GetNull(pagingEnd));
                this._db.AddInParameter(com, "@only_listed_groups", DbType.Boolean, onlyListedGroups);
                this._db.AddInParameter(com, "@only_published_groups", DbType.Boolean, onlyPublishedGroups);
                this._db.AddInParameter(com, "@all_permission_levels", DbType.Boolean, allPermissionLevels);

                // ExecuteReader hands back an open reader, and the caller owns it. It must be
                // closed or disposed to release its connection.
                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }

        // Reads the groups that dbo.user_current_groups_get reports for one user in the current
        // school. Only the school and user are sent.
        public IDataReader GetContextGroupList(int userId)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.user_current_groups_get"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@user_id", DbType.Int32, cNull.GetNull(userId));

                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }



        // A narrower form of GetGroupList that calls dbo.vGroupsByChild with only the user,
        // association, school year and current-enrollment filters.
        public IDataReader GetGroupListByChild(
            int userId,
            cEnum.AssociationEnum association,
            string schoolYearLabel,
            bool currentEnrollmentOnly
            )
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.vGroupsByChild"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@user_id", DbType.Int32, cNull.GetNull(userId));
                this._db.AddInParameter(com, "@association_id", DbType.Int32, (int)association);
                this._db.AddInParameter(com, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                this._db.AddInParameter(com, "@current_enrollment_only", DbType.Boolean, currentEnrollmentOnly);

                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }

        // Returns the members of one group from dbo.pd_groups_users_get. The sectionId argument is
        // bound as @group_id, and membershipType as @user_type, which selects which kind of member
        // is listed.
        public IDataReader GetGroupMembership(cEnum.AssociationEnum association, int sectionId, int membershipType)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.pd_groups_users_get"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@association_id", DbType.Int32, association);
                this._db.AddInParameter(com, "@group_id", DbType.Int32, sectionId);
                this._db.AddInParameter(com, "@user_type", DbType.Int32, membershipType);

                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }
        #endregion

        // Reads employee details for userId through dbo.pd_employee_change_edit, scoped to the
        // current school.
        public IDataReader EmployeeInfoGetByUserId(int loggedInUserId, int userId)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.pd_employee_change_edit"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@user_id", DbType.Int32, userId);

                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }

        }

        // Returns section details as a DataSet, so every result set the procedure produces arrives
        // as its own table and no open reader is handed to the caller.
        public DataSet SectionInfoGet(int loggedInUserId, int sectionId, int associationId)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.pd_section_info_view"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@user_id", DbType.Int32, loggedInUserId);
                this._db.AddInParameter(com, "@section_id", DbType.Int32, sectionId);
                // The association is declared as Int16 here, unlike the Int32 used elsewhere, so
                // the value must fit in that smaller range.
                this._db.AddInParameter(com, "@association_id", DbType.Int16, associationId);

                // ExecuteDataSet reads all rows before returning, so the connection is not held by
                // the caller afterwards.
                DataSet returnValue = this._db.ExecuteDataSet(com);
                return returnValue;
            }
        }

        // Removes a section through pd_cm_section_remove and records the acting user as the last
        // modifier. Nothing is returned, so the outcome is known only from whether an exception is
        // thrown.
        public void SectionDelete(int sectionId, int loggedInUserId)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("pd_cm_section_remove"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@section_id", DbType.Int32, sectionId);
                this._db.AddInParameter(com, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(com);
            }
        }


        // Lists offered sections for a school year, level, association and offering type through
        // dbo.pd_offering_section_manage.
        private IDataReader OfferedSectionsGet(int loggedInUserId, string schoolYearLabel, int levelNum, cEnum.AssociationEnum association, cEnum.OfferingTypeEnum offeringType)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.pd_offering_section_manage"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@user_Id", DbType.Int32, loggedInUserId);
                this._db.AddInParameter(com, "@association_id", DbType.Int32, association);
                this._db.AddInParameter(com, "@school_year_label", DbType.String, schoolYearLabel);
                this._db.AddInParameter(com, "@level_num", DbType.Int32, levelNum);
                // The duration filter is always sent as NULL, so the procedure receives no
                // duration restriction from this method.
                this._db.AddInParameter(com, "@duration_id", DbType.Int32, DBNull.Value);

                this._db.AddInParameter(com, "@offering_type", DbType.Int32, offeringType);
                // The department, grade, search-by and title filters are likewise always NULL, so
                // only the year, level, association and offering type narrow the results.
                this._db.AddInParameter(com, "@department_id", DbType.Int32, DBNull.Value);
                this._db.AddInParameter(com, "@grade_id", DbType.Int32, DBNull.Value);
                this._db.AddInParameter(com, "@search_by", DbType.Int32, DBNull.Value);
                this._db.AddInParameter(com, "@title", DbType.String, DBNull.Value);

                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }

        }

        // Deletes one offered course through dbo.pd_offered_course_delete, identified by offering,
        // duration, parent section and offering type, and records the acting user.
        public void OfferedSectionDelete(int offeringId, int durationId, int parentSectionId, cEnum.OfferingTypeEnum offeringType, int? levelNum, int lastModifyUserId)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.pd_offered_course_delete"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@offering_id", DbType.Int32, offeringId);
                this._db.AddInParameter(com, "@duration_id", DbType.Int32, durationId);
                this._db.AddInParameter(com, "@parent_section_id", DbType.Int32, parentSectionId);
                this._db.AddInParameter(com, "@offering_type", DbType.Int32, offeringType);
                this._db.AddInParameter(com, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                // A nullable level is mapped explicitly: a levelNum of 5 is sent as 5, and null is
                // sent as DBNull. The boxing cast gives both branches of the conditional the same
                // object type.
                this._db.AddInParameter(com, "@level_num", DbType.Int32, levelNum.HasValue ? (object)levelNum.Value : DBNull.Value);

                this._db.ExecuteNonQuery(com);
            }
        }

        // Offers courses in bulk by passing an XML document that describes them to
        // dbo.pd_offering_offer, together with the offering type and the acting user.
        public int OfferingOffer(int loggedInUserId, string offeringXml, cEnum.OfferingTypeEnum offeringType)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.pd_offering_offer"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@offering_type", DbType.Int16, offeringType);
                // The offering description is bound as an XML parameter, so the string must be
                // well-formed XML for the call to succeed.
                this._db.AddInParameter(com, "@offering_xml", DbType.Xml, offeringXml);
                this._db.AddInParameter(com, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(com);
                // Returns 0 in every case. No value is read back from the procedure.
                return 0;
            }
        }




        // Reads group owner roles from dbo.pd_group_owner_role for the current school and returns
        // them as a reader.
        public IDataReader GroupOwnerRoleGet(cEnum.OfferingTypeEnum offeringType)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.pd_group_owner_role"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@offering_type", DbType.Int32, offeringType);
                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }

        // Prepares the addition of group owners by sending a list of users, the section and the
        // offering type to dbo.pd_group_owner_add_prep, and returns whatever rows that procedure
        // produces.
        public IDataReader GroupOwnerAddPrep(string userList, int sectionId, cEnum.OfferingTypeEnum offeringType)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.pd_group_owner_add_prep"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                // The user list is passed as one string, so its format is whatever the procedure
                // parses. This method does no splitting or checking of it.
                this._db.AddInParameter(com, "@user_list", DbType.String, userList);
                this._db.AddInParameter(com, "@offering_type", DbType.Int32, offeringType);
                this._db.AddInParameter(com, "@section_id", DbType.Int32, sectionId);

                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }

        // Saves a set of sections under one offering, duration and parent section through
        // dbo.offer_section_save. The section list travels as XML.
        public void OfferSectionSave(int durationId, int offeringId, int parentSectionId, string sectionList, int lastModifyUserId, bool singleSave)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.offer_section_save"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@duration_id", DbType.Int32, durationId);
                this._db.AddInParameter(com, "@offering_id", DbType.Int32, offeringId);
                this._db.AddInParameter(com, "@parent_section_id", DbType.Int32, parentSectionId);
                this._db.AddInParameter(com, "@section_list", DbType.Xml, sectionList);
                this._db.AddInParameter(com, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                this._db.AddInParameter(com, "@modified_by", DbType.String, "");
                // singleSave is passed straight through as a flag to the procedure.
                this._db.AddInParameter(com, "@single_save", DbType.Boolean, singleSave);

                this._db.ExecuteNonQuery(com);
            }
        }

        // Returns a page of affinity categories for the current school and user. The search text
        // and paging values are optional.
        public IDataReader AffinityCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.pm_get_affinity_groups"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@user_id", DbType.Int32, loggedInUserId);
                // Each optional parameter is added only when supplied, so the procedure's own
                // default applies when it is absent. A null search and an empty search both leave
                // @cat_name out.
                if (!string.IsNullOrEmpty(search))
                {
                    this._db.AddInParameter(com, "@cat_name", DbType.String, search);
                }
                // The paging values are checked independently. With rowsPerPage 20 and pageNumber
                // 3 both are sent, and if only one has a value only that one is bound.
                if (rowsPerPage.HasValue)
                {
                    this._db.AddInParameter(com, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber.HasValue)
                {
                    this._db.AddInParameter(com, "@page_number", DbType.Int32, pageNumber.Value);
                }
                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }

        // Reads one affinity category through dbo.cm_affinity_group_view. The category id is bound
        // as @group_id.
        public IDataReader AffinityCategoryDetail(int loggedInUserId, int categoryId)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.cm_affinity_group_view"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                // The content type is fixed to AffinityCategory, which tells the shared group
                // procedures which kind of content the group id belongs to.
                this._db.AddInParameter(com, "@content_id", DbType.Int32, (int)cEnum.ContentEnum.AffinityCategory);
                this._db.AddInParameter(com, "@group_id", DbType.Int32, categoryId);
                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }


        // Inserts or updates an affinity category through dbo.cm_affinity_group_save and returns
        // the id the procedure reports. The category's id comes from the categoryId argument, and
        // the other fields come from the category object.
        public int AffinityCategorySave(int loggedInUserId, int categoryId, nBusObjInterfaces.nContent.IAffinityCategory category)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.cm_affinity_group_save"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@group_id", DbType.Int32, categoryId);
                // The procedure's @description parameter is filled from the category's group_name
                // property.
                this._db.AddInParameter(com, "@description", DbType.String, category.group_name);

                this._db.AddInParameter(com, "@used_in", DbType.Int32, category.UsedIn);
                // The preview URL is always sent as NULL.
                this._db.AddInParameter(com, "@preview_url", DbType.String, DBNull.Value);
                this._db.AddInParameter(com, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                this._db.AddInParameter(com, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                this._db.AddInParameter(com, "@is_public", DbType.Int16, category.IsPublic);
                this._db.AddInParameter(com, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                this._db.AddInParameter(com, "@content_id", DbType.Int32, (int)cEnum.ContentEnum.AffinityCategory);
                // @return_id is declared as an output parameter of size 4, which fits a 32-bit
                // integer. It is how the procedure returns the saved category's id.
                this._db.AddOutParameter(com, "@return_id", DbType.Int32, 4);
                this._db.ExecuteNonQuery(com);
                // The output value can be read only after ExecuteNonQuery has run. If the
                // procedure leaves it NULL, Convert.ToInt32 on DBNull throws instead of returning
                // 0.
                int returnValue = Convert.ToInt32(this._db.GetParameterValue(com, "@return_id"));
                return returnValue;
            }
        }

        // Deletes an affinity category. The category id is bound as @affinity_group_id, with the
        // same AffinityCategory content type used by the view and save calls.
        public void AffinityCategoryDelete(int loggedInUserId, int categoryId)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.cm_affinity_group_delete"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@affinity_group_id", DbType.Int32, categoryId);
                this._db.AddInParameter(com, "@content_id", DbType.Int32, (int)cEnum.ContentEnum.AffinityCategory);
                this._db.ExecuteNonQuery(com);
            }
        }

        // Reads the affinity entries of one group through dbo.vAffinity for the current school.
        public IDataReader AffinityGet(int groupId)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.vAffinity"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@group_id", DbType.Int32, groupId);
                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }

        // Reads the members of an affinity category through dbo.cm_affinity_members, keyed by
        // school and group.
        public IDataReader AffinityManageGet(int groupId, int dateFilter)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.cm_affinity_members"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@affinity_group_id", DbType.Int32, groupId);
                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }

        // Stores a new member order for an affinity group. The order arrives as an XML list bound
        // as a string, and the acting user is recorded.
        public void SaveAffinitySortOrder(int loggedInUserId, int groupId, string listXml)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.cm_affinity_sort_save"))
            {
                this._db.AddInParameter(com, "@group_id", DbType.Int32, groupId);
                this._db.AddInParameter(com, "@list_xml", DbType.String, listXml);
                this._db.AddInParameter(com, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                this._db.ExecuteNonQuery(com);
            }
        }

        // Saves affinity members for one group by passing them as XML to
        // dbo.cm_affinity_member_save. The XML is bound as a plain string rather than with
        // DbType.Xml.
        public void SaveAffinityMember(int loggedInUserId, int groupId, string affinityXml)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.cm_affinity_member_save"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@group_id", DbType.Int32, groupId);
                this._db.AddInParameter(com, "@member_xml", DbType.String, affinityXml);
                this._db.AddInParameter(com, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                this._db.ExecuteNonQuery(com);
            }
        }

        // Saves an affinity item's bio through dbo.cm_affinity_new_save. Both the item and its
        // category are taken from the affinity object, and the rows the procedure returns come
        // back as a reader.
        public IDataReader AffinityBioSave(int loggedInUserId, nBusObjInterfaces.nContent.IAffinity affinity)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.cm_affinity_new_save"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@group_id", DbType.Int32, affinity.CategoryId);
                this._db.AddInParameter(com, "@Affinityid", DbType.Int32, affinity.Id);
                this._db.AddInParameter(com, "@bio", DbType.String, affinity.Bio);
                this._db.AddInParameter(com, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // Because this save returns a reader, the caller must read and close it, or the
                // connection stays held.
                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }

        // Deletes one affinity item, identified by its id together with its group id, within the
        // current school.
        public void AffinityItemDelete(int loggedInUserId, int id, int groupId)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.cm_affinity_delete"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@Affinityid", DbType.Int32, id);
                this._db.AddInParameter(com, "@group_id", DbType.Int32, groupId);
                this._db.ExecuteNonQuery(com);
            }
        }

        // Reads annual fund items through dbo.vAnnualFund. The groupId argument is bound as @id.
        public IDataReader AnnualFundItemsViewPC(int groupId)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.vAnnualFund"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@id", DbType.Int32, groupId);
                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }

        // Same optional-parameter pattern as AffinityCategoryList, but it calls
        // dbo.pm_get_annualfunds to page through annual fund categories.
        public IDataReader AnnualFundCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.pm_get_annualfunds"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@user_id", DbType.Int32, loggedInUserId);
                // Search and paging values are added only when present, so leaving them out lets
                // the procedure's defaults decide the filter and the page.
                if (!string.IsNullOrEmpty(search))
                {
                    this._db.AddInParameter(com, "@cat_name", DbType.String, search);
                }
                if (rowsPerPage.HasValue)
                {
                    this._db.AddInParameter(com, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber.HasValue)
                {
                    this._db.AddInParameter(com, "@page_number", DbType.Int32, pageNumber.Value);
                }
                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }

        // Same optional-parameter pattern again, calling dbo.pm_get_pva. It also sends a content
        // type so the procedure lists audio categories.
        public IDataReader AudioCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.pm_get_pva"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@user_id", DbType.Int32, loggedInUserId);
                if (!string.IsNullOrEmpty(search))
                {
                    this._db.AddInParameter(com, "@cat_name", DbType.String, search);
                }
                if (rowsPerPage.HasValue)
                {
                    this._db.AddInParameter(com, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber.HasValue)
                {
                    this._db.AddInParameter(com, "@page_number", DbType.Int32, pageNumber.Value);
                }

                // The content type is added after the optional parameters. Parameters are bound by
                // name, so this order does not matter to the procedure.
                this._db.AddInParameter(com, "@content_id", DbType.Int32, cEnum.ContentEnum.AudioCategory);
                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }

        // Reads one audio category through the generic dbo.cm_category_view. The AudioCategory
        // content type tells that procedure which kind of category the id refers to.
        public IDataReader AudioCategoryDetail(int loggedInUserId, int categoryId)
        {
            using (DbCommand com = this._db.GetStoredProcCommand("dbo.cm_category_view"))
            {
                this._db.AddInParameter(com, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(com, "@content_id", DbType.Int32, (int)cEnum.ContentEnum.AudioCategory);
                this._db.AddInParameter(com, "@category_id", DbType.Int32, categoryId);
                IDataReader returnValue = this._db.ExecuteReader(com);
                return returnValue;
            }
        }
    }
}
