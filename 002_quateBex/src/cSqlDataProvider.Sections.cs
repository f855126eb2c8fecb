/*
 * Runs the school-scoped stored procedures for addresses, terms, durations, groups and their
 * members, course sections, offerings, group owners and affinity groups, as one part of a provider
 * class that implements many data interfaces. Every method takes the same path: it asks the
 * Enterprise Library Database in _db for a stored procedure command, binds SchoolId and the
 * caller's arguments as input parameters, and then runs the command as a non-query, a scalar, a
 * DataSet or a data reader. The only state the methods share is _db and SchoolId. A returned
 * reader belongs to the caller, who must close it to release its connection, while the command
 * itself is disposed when the method returns.
 */
using System.Data;
using System.Data.Common;
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;
using clEnum.cEnum;
using quateBex.nProvider;
using quateBex.nDalInterfaces;
using System.Data.SqlClient;
using System.Xml;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using Database = Microsoft.Practices.EnterpriseLibrary.Data.Database;
using IDataReader = System.Data.IDataReader;
using quateBex.nBusObjInterfaces;
using DbType = System.Data.DbType;

namespace quateBex
{
    public partial class cSqlDataProvider : cSqlDataProviderBase,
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
        IDbDataProviderForAssessment,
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
        IDbDataProviderForTransferSchool,
        IDbDataProviderForGoogleApi,
        IDbDataProviderForPersonnelTypes,
        IDbDataProviderForRegister,
        IDbDataProviderForDorm,
        IDbDataProviderForFinancials,
        IDbDataProviderForPaymentServices,
        IDbDataProviderForCustomFields,
        IDbDataProviderForLti,
        IDbDataProviderForConduct,
        IDbDataProviderForFilterableViews,
        IDbDataProviderForAdvisory,
        IDbDataProviderForConnectRE,
        IDbDataProviderForBackgroundJobs,
        IDbDataProviderForAdmProfileSettings,
        IDbDataProviderForSmartTuition,
        IDbDataProviderForSsatb
    {
        #region IDbDataProvider Members

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="SchoolAddressSave - NonQuery or Get ()"]/*' />
        public int SchoolAddressSave(int loggedInUserId, ISchoolAddress schoolAddress)
        {
            // Each address field is bound exactly as the object holds it. None of them goes
            // through cNull.GetNull the way the group filters below do, so whatever the caller has
            // set is what the procedure receives.
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_school_address_save"))
            {
                // The school comes from the provider's SchoolId and not from the address object,
                // so this method writes only to the current school's address rows.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, schoolAddress.SchoolLevelId);
                _db.AddInParameter(cmd, "@code", DbType.String, schoolAddress.SchoolCode);
                _db.AddInParameter(cmd, "@addressline1", DbType.String, schoolAddress.AddressLine1);
                _db.AddInParameter(cmd, "@addressline2", DbType.String, schoolAddress.AddressLine2);
                _db.AddInParameter(cmd, "@addressline3", DbType.String, schoolAddress.AddressLine3);
                _db.AddInParameter(cmd, "@city", DbType.String, schoolAddress.City);
                _db.AddInParameter(cmd, "@state_short", DbType.String, schoolAddress.State);
                _db.AddInParameter(cmd, "@province", DbType.String, schoolAddress.Province);
                _db.AddInParameter(cmd, "@zip", DbType.String, schoolAddress.Zip);
                _db.AddInParameter(cmd, "@country", DbType.String, schoolAddress.Country);
                _db.AddInParameter(cmd, "@phone_number", DbType.String, schoolAddress.Phone);
                _db.AddInParameter(cmd, "@url", DbType.String, schoolAddress.Website);
                _db.AddInParameter(cmd, "@fax_number", DbType.String, schoolAddress.Fax);
                // The caller's user id is sent as the last modifying user. Apart from SchoolId, it
                // is the only value here that does not come from schoolAddress.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
                // The result is the SchoolLevelId that was passed in, not a value read back from
                // the database. For example, an address with SchoolLevelId 2 returns 2 whether or
                // not the procedure changed anything.
                return schoolAddress.SchoolLevelId;
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="SchoolAddressGetBySchoolId - Get (System.Data.IDataReader)"]/*' />
        public IDataReader SchoolAddressList()
        {
            // Lists addresses by school alone, with no level filter, so all level rows for
            // SchoolId come back in a single reader.
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_school_address"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Enterprise Library hands ownership of the reader to the caller. It must be
                // closed or disposed, or the connection stays open after the command is disposed.
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="TermsGet - Get (System.Data.IDataReader)"]/*' />
        public IDataReader TermsGet(string schoolYear)
        {
            // The school year is sent as a string label rather than as a numeric id, so the caller
            // must pass the label in the form the procedure matches on.
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_school_year_detail"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year", DbType.String, schoolYear);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="DurationGetDropDown - Get (System.Data.IDataReader)"]/*' />
        public IDataReader DurationDropdownGet(int levelNum,
            string schoolYearLabel, int offeringType, int? gradeId, int? sectionId, int overrideSectionTerm)
        {
            // The nullable gradeId and sectionId are bound directly, without cNull.GetNull, so a
            // missing value reaches AddInParameter as a null reference. The remaining arguments,
            // including overrideSectionTerm, are sent as given.
            using (var cmd = _db.GetStoredProcCommand("dbo.ddlb_duration"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(cmd, "@grade_id", DbType.Int32, gradeId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@override_section_term", DbType.Int32, overrideSectionTerm);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="DurationDelete - NonQuery or Get ()"]/*' />
        public void DurationDelete(int durationId)
        {
            // Deletes by school and duration id and returns nothing. The caller gets no count of
            // affected rows, and a failure surfaces only as an exception from ExecuteNonQuery.
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_duration_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="DurationPrep - Get (System.Data.IDataReader)"]/*' />
        public IDataReader DurationPrep(int durationId)
        {
            // Reads the rows the procedure prepares for one duration in the current school. The
            // reader must be closed by the caller.
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_duration_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="DepartmentUserGetList - Get (System.Data.IDataReader)"]/*' />
        public IDataReader DepartmentUserGetList(int loggedInUserId, int userId)
        {
            // Only SchoolId and userId are bound, so the result depends on the user being looked
            // up.
            using (var cmd = _db.GetStoredProcCommand("dbo.intg_fac_dept_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="GroupGetList - Get (System.Data.IDataReader)"]/*' />
        public IDataReader GetGroupList(int userId, int memberLevel, AssociationEnum association,
            string schoolYearLabel, bool currentEnrollmentOnly, int viewerId, bool childGroups, int childId, int categoryId, string searchText, int pagingStart, int pagingEnd, bool onlyListedGroups, bool onlyPublishedGroups, bool allPermissionLevels)
        {
            // Returns one page of groups. Every numeric filter and the search text pass through
            // cNull.GetNull. The association is cast to its int value, and the four booleans are
            // sent as they are, so false always reaches the procedure as false rather than as a
            // missing value.
            using (var cmd = _db.GetStoredProcCommand("dbo.vGroups"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(cmd, "@member_level", DbType.Int32, cNull.GetNull(memberLevel));
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, (int)association);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                _db.AddInParameter(cmd, "@current_enrollment_only", DbType.Boolean, currentEnrollmentOnly);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(viewerId));
                _db.AddInParameter(cmd, "@child_groups", DbType.Boolean, childGroups);
                _db.AddInParameter(cmd, "@child_id", DbType.Int32, cNull.GetNull(childId));
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, cNull.GetNull(categoryId));
                _db.AddInParameter(cmd, "@search_text", DbType.String, cNull.GetNull(searchText));
                // Paging is sent as a start bound and an end bound rather than as a page size and
                // page number, so callers must work out both ends of the window themselves.
                _db.AddInParameter(cmd, "@start_at", DbType.Int32, cNull.GetNull(pagingStart));
                _db.AddInParameter(cmd, "@end_at", DbType.Int32, cNull.GetNull(pagingEnd));
                _db.AddInParameter(cmd, "@only_listed_groups", DbType.Boolean, onlyListedGroups);
                _db.AddInParameter(cmd, "@only_published_groups", DbType.Boolean, onlyPublishedGroups);
                _db.AddInParameter(cmd, "@all_permission_levels", DbType.Boolean, allPermissionLevels);
                return _db.ExecuteReader(cmd);
            }
        }

        // Lists the current groups of a single user. Only the school and the user are bound, and
        // userId goes through cNull.GetNull as it does in GetGroupList.
        public IDataReader GetContextGroupList(int userId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.user_current_groups_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="GroupGetListByChild - Get (System.Data.IDataReader)"]/*' />
        public IDataReader GetGroupListByChild(int userId, AssociationEnum association, string schoolYearLabel, bool currentEnrollmentOnly)
        {
            // Takes a narrower filter set than GetGroupList: there is no paging, viewer, category
            // or search argument, and only the user, association, year label and enrollment flag
            // are bound.
            using (var cmd = _db.GetStoredProcCommand("dbo.vGroupsByChild"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, (int)association);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                _db.AddInParameter(cmd, "@current_enrollment_only", DbType.Boolean, currentEnrollmentOnly);
                return _db.ExecuteReader(cmd);
            }
        }


        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="GetGroupMembership - Get (System.Data.IDataReader)"]/*' />
        public IDataReader GetGroupMembership(AssociationEnum association, int sectionId, int membershipType)
        {
            // The sectionId argument is bound as @group_id and membershipType as @user_type. The
            // association enum is passed without an int cast, unlike in GetGroupList.
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_groups_users_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, association);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@user_type", DbType.Int32, membershipType);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="EmployeeInfoGetByUserId - Get (System.Data.IDataReader)"]/*' />
        public IDataReader EmployeeInfoGetByUserId(int loggedInUserId, int userId)
        {
            // Only the school and userId are bound for this read. The reader that comes back must
            // be closed by the caller.
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_employee_change_edit"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="SectionInfoGet - Get (System.Data.IDataReader)"]/*' />
        public DataSet SectionInfoGet(int loggedInUserId, int sectionId, int associationId)
        {
            // ExecuteDataSet loads every result set into memory before it returns, so unlike the
            // reader methods nothing is left open for the caller.
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_section_info_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                // The association is bound as Int16, so associationId must fit in the range -32768
                // to 32767 for the conversion to succeed.
                _db.AddInParameter(cmd, "@association_id", DbType.Int16, associationId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="SectionDelete - NonQuery or Get ()"]/*' />
        public void SectionDelete(int sectionId, int loggedInUserId)
        {
            using (var cmd = _db.GetStoredProcCommand("pd_cm_section_remove"))
            {
                // The section id comes before the user id in this signature, the reverse of most
                // methods here, so swapping two int arguments at a call site still compiles.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="BulkSectionCreate - NonQuery or Get ()"]/*' />
        public void BulkSectionCreate(int levelNum, int durationId, int masterUserId,
            CreateCourseSection createCourseSection, CalculatedLowerMin calculatedLowerMin,
            CalculatedHigherMax calculatedLHigherMax, CourseWithoutRequest coursesWithoutRequests,
            bool clearExisting, string departmentXml)
        {
            // masterUserId is recorded as the last modifying user. The section, minimum, maximum
            // and no-request settings are passed as their own typed values but bound as Int32.
            using (var cmd = _db.GetStoredProcCommand("dbo.bulk_section_create"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@create_course_section", DbType.Int32, createCourseSection);
                _db.AddInParameter(cmd, "@calculated_lower_min", DbType.Int32, calculatedLowerMin);
                _db.AddInParameter(cmd, "@calculated_higher_max", DbType.Int32, calculatedLHigherMax);
                _db.AddInParameter(cmd, "@course_without_requests", DbType.Int32, coursesWithoutRequests);
                _db.AddInParameter(cmd, "@clear_existing", DbType.Boolean, clearExisting);
                // Any department XML that contains an empty dept element is sent as DBNull. For
                // example, "<depts><dept /></depts>" becomes DBNull, and so does a string that has
                // "<dept />" next to filled dept elements. departmentXml must not be null, because
                // Contains is called on it before any null mapping.
                _db.AddInParameter(cmd, "@department_xml", DbType.Xml,
                    departmentXml.Contains("<dept />") ? DBNull.Value : cNull.GetNull((object)departmentXml));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="OfferedSectionBulkCheck - Get (System.Data.IDataReader)"]/*' />
        public IDataReader BulkSectionCreateCheck(int levelNum, int durationId, string departmentXml)
        {
            // Takes the same level, duration and department XML as BulkSectionCreate and applies
            // the same empty-dept rule, so with the same arguments both procedures receive
            // identical inputs.
            using (var cmd = _db.GetStoredProcCommand("dbo.bulk_section_create_check"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@department_xml", DbType.Xml,
                    departmentXml.Contains("<dept />") ? DBNull.Value : cNull.GetNull((object)departmentXml));
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="OfferedSectionsGet - Get (System.Data.IDataReader)"]/*' />
        private IDataReader OfferedSectionsGet(int loggedInUserId, string schoolYearLabel, int levelNum,
            AssociationEnum association, OfferingTypeEnum offeringType)
        {
            // Always binds DBNull for duration, department, grade, search mode and title. Only the
            // school, user, association, year label, level and offering type narrow the result.
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_offering_section_manage"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_Id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, association);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(cmd, "@department_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@grade_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@search_by", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@title", DbType.String, DBNull.Value);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="OfferedSectionDelete - NonQuery or Get ()"]/*' />
        public void OfferedSectionDelete(int offeringId, int durationId, int parentSectionId, OfferingTypeEnum offeringType, int? levelNum, int lastModifyUserId)
        {
            // Removes an offered course identified by the offering, duration and parent section,
            // with the offering type and modifying user recorded alongside.
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_offered_course_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_id", DbType.Int32, offeringId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@parent_section_id", DbType.Int32, parentSectionId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                // A missing level becomes DBNull.Value, and a present level is boxed as its int.
                // For example, null sends DBNull and 3 sends 3.
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum.HasValue ? (object)levelNum.Value : DBNull.Value);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="OfferingOffer - NonQuery or Get ()"]/*' />
        public int OfferingOffer(int loggedInUserId, string offeringXml, OfferingTypeEnum offeringType)
        {
            // The offering details travel as a single XML parameter, so offeringXml must be
            // well-formed or SQL Server rejects the conversion. The offering type is bound as
            // Int16 here rather than Int32.
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_offering_offer"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int16, offeringType);
                _db.AddInParameter(cmd, "@offering_xml", DbType.Xml, offeringXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
                return 0;
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="GroupOwnerGet - Get (System.Data.IDataReader)"]/*' />
        public IDataReader GroupOwnerRoleGet(OfferingTypeEnum offeringType)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_group_owner_role"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, (int)offeringType);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="GroupOwnerAddPrep - Get (System.Data.IDataReader)"]/*' />
        public IDataReader GroupOwnerAddPrep(string userList, int sectionId, OfferingTypeEnum offeringType)
        {
            // The user list is sent as a plain string, not as XML, so its format must match what
            // the procedure parses. The section and offering type scope the preparation.
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_group_owner_add_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_list", DbType.String, userList);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="OfferedSectionGetUpdateStatus - Get (System.Data.IDataReader)"]/*' />
        public IDataReader OfferSave(int durationId, int offeringId, UpdateOfferStatusAction actionInd, int lastModifyUserId)
        {
            // Although it saves, this method returns a reader. Work or errors that follow the
            // procedure's first result set surface only as the caller reads through or closes that
            // reader, so the reader must be consumed.
            using (var cmd = _db.GetStoredProcCommand("dbo.offer_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@offering_id", DbType.Int32, offeringId);
                // The action enum is bound as Int32 and decides which status change the procedure
                // applies to the offering in the given duration.
                _db.AddInParameter(cmd, "@action_ind", DbType.Int32, actionInd);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="OfferedSectionUpdateStatus - NonQuery or Get ()"]/*' />
        public int OfferSectionSave(int durationId, int offeringId, int parentSectionId, string sectionList, int lastModifyUserId, bool singleSave)
        {
            // The result is declared outside the using block, so the scalar is kept after the
            // command is disposed and is returned afterwards.
            var result = 0; 
            using (var cmd = _db.GetStoredProcCommand("dbo.offer_section_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@offering_id", DbType.Int32, offeringId);
                _db.AddInParameter(cmd, "@parent_section_id", DbType.Int32, parentSectionId);
                // Declared as a string but bound as Xml, so sectionList must be well-formed XML
                // for SQL Server to accept it.
                _db.AddInParameter(cmd, "@section_list", DbType.Xml, sectionList);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.AddInParameter(cmd, "@single_save", DbType.Boolean, singleSave);
                // ExecuteScalar yields the first column of the first row. Convert.ToInt32 turns a
                // returned 17 into 17 and a null (no rows) into 0, and it throws
                // InvalidCastException on DBNull.
                result = Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
            return result;
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="AffinityCategoryGetStoredProc - Get (System.Data.IDataReader)"]/*' />
        public IDataReader AffinityCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            // Lists the school's affinity groups as seen by the logged-in user. Search and paging
            // are optional, and each is added only when supplied, so the procedure's own defaults
            // apply to anything left out.
            using (var cmd = _db.GetStoredProcCommand("dbo.pm_get_affinity_groups"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // An empty search string is treated like null, so "" adds no @cat_name and does
                // not filter on an empty name.
                if (!string.IsNullOrEmpty(search))
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);
                // Each paging value is checked separately. For example, rowsPerPage 20 with
                // pageNumber null sends only @rows_per_page, and the procedure default fills in
                // the page number.
                if (rowsPerPage.HasValue)
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                if (pageNumber.HasValue)
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <include file='../docs/CoreDal.xml' path='doc/method[@name="AffinityCategoryDetail - Get (System.Data.IDataReader)"]/*' />
        public IDataReader AffinityCategoryDetail(int loggedInUserId, int categoryId)
        {
            // The content id is a fixed constant sent with every call, so callers cannot choose
            // it.
            const int affinityContentId = 34;

            // categoryId is bound as @group_id, so one affinity group is returned for the current
            // school under the fixed content id.
            using (var cmd = _db.GetStoredProcCommand("dbo.cm_affinity_group_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, affinityContentId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion
    }
}
