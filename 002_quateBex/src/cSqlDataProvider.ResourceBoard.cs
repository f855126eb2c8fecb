/*
 * Maps calls from the business layer onto SQL Server stored procedures for resource boards,
 * courses, emergency bulletins, playing fields, monitoring teams, enrollment, secure payment
 * responses and gifts. Each method builds a stored-procedure command from the shared _db object
 * and binds its arguments by name, mostly alongside the provider's SchoolId. It then runs the
 * command as a reader, a non-query or a DataSet. Reads hand an open IDataReader back to the
 * caller. Writes return a fixed 0, a server row count, or an id read from an output parameter. The
 * methods keep no state between calls beyond _db and SchoolId, so they need no particular call
 * order.
 */
#region NameSpaces

using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nNotification;
using System.Xml;
using quateBex.nBusObjInterfaces.nSearch;
using System.Data.Common;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nBusObjInterfaces.nEmergencyBulletin;
using quateBex.nBusObjInterfaces.nMonitorTeam;
using quateBex.nBusObjInterfaces.nCCProcessing;
#endregion

namespace quateBex
{
    #region cSqlDataProvider Class
    /// <summary>
    /// cSqlDataProvider Class.
    /// </summary>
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
        #region IDbDataProviderForResourceBoard Members

        // Returns the resource board containers for one persona within the current school,
        // narrowed by a date mask and an optional XML level list. The mask is passed through as a
        // plain integer, so what each bit selects is decided by dbo.resource_board_containers_get.
        // Changing its meaning therefore means changing that procedure and every caller together.
        public IDataReader ResourceBoardContainersGet(int personaId, int dateMask, string levelXml)
        {

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.resource_board_containers_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@persona_id", DbType.Int32, personaId);
                _db.AddInParameter(dbCommand, "@date_mask", DbType.Int32, dateMask);
                // The level list goes through cNull.GetNull before binding, so that helper decides
                // how an absent list is represented. The save methods below bind their XML without
                // that step.
                _db.AddInParameter(dbCommand, "@level_xml", DbType.Xml, cNull.GetNull(levelXml));

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves a container without a photo stamp. Apart from the missing @photo_stamp parameter,
        // it binds the same values to the same procedure as the longer overload further down. Like
        // that overload, it returns the id the procedure reports through @return_id. When a
        // parameter is added to dbo.resource_board_container_save, keep the two overloads in step,
        // or they will bind different parameter sets.
        public int ResourceBoardContainerSave(int resourceBoardContainerId, string shortDescription, string LongDescription, string personaLevelXml,
                                                    bool hasPhoto, string photoExtension, int layoutId, string layoutXML, int lastModifyUserId, int containerType, int contentItemId, int contentGroupId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.resource_board_container_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@rbc_id", DbType.Int32, resourceBoardContainerId);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, shortDescription);
                _db.AddInParameter(dbCommand, "@long_description", DbType.String, LongDescription);
                _db.AddInParameter(dbCommand, "@layout_id", DbType.Int32, layoutId);
                // Layout XML and persona level XML are both bound as given, without cNull, so the
                // caller is responsible for their content.
                _db.AddInParameter(dbCommand, "@layout_xml", DbType.Xml, layoutXML);
                _db.AddInParameter(dbCommand, "@persona_level_xml", DbType.Xml, personaLevelXml);
                _db.AddInParameter(dbCommand, "@has_photo", DbType.Boolean, hasPhoto);
                _db.AddInParameter(dbCommand, "@container_type", DbType.Int32, containerType);
                _db.AddInParameter(dbCommand, "@photo_extension", DbType.String, photoExtension);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.AddInParameter(dbCommand, "@content_item_id", DbType.Int32, cNull.GetNull(contentItemId));
                _db.AddInParameter(dbCommand, "@content_group_id", DbType.Int32, cNull.GetNull(contentGroupId));
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        // Fetches a single container by its id. The provider's SchoolId travels with the id, so
        // the procedure receives both and the caller cannot choose the school.
        public IDataReader ResourceBoardContainerGet(int resourceBoardContainerId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.resource_board_container_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@rbc_id", DbType.Int32, resourceBoardContainerId);
                return _db.ExecuteReader(dbCommand);

            }
        }

        // Sends a decision on a container's pending layout to
        // dbo.content_container_layout_decision, a procedure that takes a container type alongside
        // the id. The type is fixed to the ResourceBoard member of quateBex.Common.ContainerType,
        // so this method only addresses resource board containers. The boolean passes the caller's
        // accept-or-reject choice straight through.
        public void ResourceBoardContainerUpdatePending(int resourceboardContainerId, bool acceptPending)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.content_container_layout_decision"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@container_id", DbType.Int32, resourceboardContainerId);
                // The enum is cast to int to match the Int32 parameter. Renumbering that enum
                // member changes the value the procedure receives.
                _db.AddInParameter(dbCommand, "@container_type", DbType.Int32, (int)quateBex.Common.ContainerType.ResourceBoard);
                _db.AddInParameter(dbCommand, "@accept_pending", DbType.Boolean, acceptPending);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Deletes a container by id within the current school. Unlike the course and bulletin
        // deletes, it sends no acting user id, so nothing in this call identifies who removed the
        // container.
        public void ResourceBoardContainerDelete(int resourceboardContainerId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.resource_board_container_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@rbc_id", DbType.Int32, resourceboardContainerId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Same shape as the persona read above, but with a user id in place of the date mask. It
        // gives dbo.resource_board_user_containers_get the persona, the user and the optional
        // level list, and the level XML again goes through cNull.GetNull.
        public IDataReader ResourceBoardUserContainersGet(int personaId, int userId, string levelXml)
        {

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.resource_board_user_containers_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@persona_id", DbType.Int32, personaId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@level_xml", DbType.Xml, cNull.GetNull(levelXml));

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Runs dbo.authenticated_link_check for a user, a caller-supplied IP address string and a
        // library resource id, and returns the reader unread. What the rows mean is up to the
        // caller. The address is bound as DbType.String exactly as given, with no parsing or
        // format check on this side.
        public IDataReader AuthenicatedLinkCheck(int userId, string ipAddress, int libraryResourceId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.authenticated_link_check"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@ip_address", DbType.String, ipAddress);
                _db.AddInParameter(dbCommand, "@library_resource_id", DbType.Int32, libraryResourceId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Stores the container ordering for one persona as an XML sort document, together with the
        // acting user. Unlike the level lists in the reads, the XML is bound without cNull, so the
        // caller must pass a document the procedure can accept.
        public void ResourceBoardSetPriorities(int personaId, string sortXML, int lastModifyUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.resource_board_container_sort_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@persona_id", DbType.Int32, personaId);
                _db.AddInParameter(dbCommand, "@container_sort", DbType.Xml, sortXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion
        #region "Course"
        // Reads one course by offering id within the current school. The caller owns the returned
        // reader.
        public IDataReader CourseGet(int offeringId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.course_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, offeringId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Writes every mapped field of an ICourse to dbo.course_save in one call. The offering
        // type is not taken from the course but fixed to AcademicCourse. The method returns 0
        // after executing and reads no output parameter, so a caller that needs the stored
        // offering id must read it back separately.
        public int CourseSave(int loggedInUser, ICourse course)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.course_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, course.OfferingId);
                // The enum is cast to int yet bound as DbType.Byte, so its value must lie between
                // 0 and 255 for the parameter conversion to succeed.
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Byte, (int)clEnum.cEnum.OfferingTypeEnum.AcademicCourse);
                _db.AddInParameter(dbCommand, "@course_title", DbType.String, course.CourseTitle);
                _db.AddInParameter(dbCommand, "@course_length", DbType.Single, course.CourseLength);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, course.LevelNum);
                // Optional text fields such as the code, description, abbreviation and standard
                // code pass through cNull.GetNull. CourseTitle is bound directly, so the title is
                // the one text value that skips that helper's empty handling.
                _db.AddInParameter(dbCommand, "@course_code", DbType.String, cNull.GetNull(course.CourseCode));
                _db.AddInParameter(dbCommand, "@publish_ind", DbType.Boolean, course.PublishInd);
                _db.AddInParameter(dbCommand, "@inactive", DbType.Boolean, course.Inactive);
                _db.AddInParameter(dbCommand, "@course_description", DbType.String, cNull.GetNull(course.CourseDescription));
                _db.AddInParameter(dbCommand, "@department_id_list", DbType.Xml, course.DepartmentListXml);
                _db.AddInParameter(dbCommand, "@course_abbreviation", DbType.String, cNull.GetNull(course.CourseAbbreviation));
                _db.AddInParameter(dbCommand, "@standard_code", DbType.String, cNull.GetNull(course.StandardCode));
                // Three helper families are in use here: GetNull_Obsolete<T> for credits and
                // course type, CheckNullSingle and CheckNullDecimal for the GPA values, and
                // GetNull for the integer ids. Each helper decides its own empty representation.
                // When editing a field, keep the helper it already uses, or its null handling will
                // change.
                _db.AddInParameter(dbCommand, "@compulsory_credits", DbType.Single, cNull.GetNull_Obsolete<float>(course.CompulsoryCredits));
                _db.AddInParameter(dbCommand, "@course_type", DbType.Byte, cNull.GetNull_Obsolete<byte>(course.CourseType));
                _db.AddInParameter(dbCommand, "@credits_attempted", DbType.Single, cNull.GetNull_Obsolete<float>(course.CreditsAttempted));
                _db.AddInParameter(dbCommand, "@specify_credit_per_term", DbType.Boolean, course.SpecifyCreditPerTerm);
                _db.AddInParameter(dbCommand, "@gpa_weight", DbType.Single, cNull.CheckNullSingle(course.GpaWeight));
                _db.AddInParameter(dbCommand, "@alt_gpa_weight", DbType.Single, cNull.CheckNullSingle(course.AltGpaWeight));
                // GpaPoint is the only Decimal parameter in the call. It goes through
                // CheckNullDecimal, while the two weights above use CheckNullSingle.
                _db.AddInParameter(dbCommand, "@gpa_point", DbType.Decimal, cNull.CheckNullDecimal(course.GpaPoint));
                _db.AddInParameter(dbCommand, "@transcript_category", DbType.Int32, cNull.GetNull(course.TranscriptCategory));
                _db.AddInParameter(dbCommand, "@standard_grade_plan_group_id", DbType.Int32, cNull.GetNull(course.StandardGradePlanGroupId));
                _db.AddInParameter(dbCommand, "@assessment_grade_plan_group_id", DbType.Int32, cNull.GetNull(course.AssessmentGradePlanGroupId));
                _db.AddInParameter(dbCommand, "@attendance_required", DbType.Boolean, course.AttendanceRequired);
                _db.AddInParameter(dbCommand, "@num_requests_max", DbType.Int32, cNull.GetNull(course.NumRequestsMax));
                _db.AddInParameter(dbCommand, "@num_enrollment_max", DbType.Int32, cNull.GetNull(course.NumEnrollmentMax));
                // The two prerequisite offering ids are sent separately, each through
                // cNull.GetNull, while the AndInd flag that accompanies them is bound directly.
                _db.AddInParameter(dbCommand, "@pre_req_offering_id1", DbType.Int32, cNull.GetNull(course.PreReqOfferingId1));
                _db.AddInParameter(dbCommand, "@pre_req_offering_id2", DbType.Int32, cNull.GetNull(course.PreReqOfferingId2));
                _db.AddInParameter(dbCommand, "@and_ind", DbType.Boolean, course.AndInd);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // Minimum and maximum enrollment are sent as independent nullable ints. Nothing on
                // this side compares them, so any relation between the two is left to the
                // procedure.
                _db.AddInParameter(dbCommand, "@num_enrollment_min", DbType.Int32, cNull.GetNull(course.NumEnrollmentMin));
                // The block type, room type, building and room ids each go through cNull.GetNull,
                // so unset scheduling values are represented however that helper chooses.
                _db.AddInParameter(dbCommand, "@block_type_id", DbType.Int32, cNull.GetNull(course.BlockTypeId));
                _db.AddInParameter(dbCommand, "@room_type_id", DbType.Int32, cNull.GetNull(course.RoomTypeId));
                _db.AddInParameter(dbCommand, "@building_id", DbType.Int32, cNull.GetNull(course.BuildingId));
                _db.AddInParameter(dbCommand, "@room_id", DbType.Int32, cNull.GetNull(course.RoomId));
                // The block list XML is wrapped in cNull.GetNull, the same treatment
                // CourseLinkOption gives its block list. The department list above and the tied
                // course list below are bound raw.
                _db.AddInParameter(dbCommand, "@block_id_list", DbType.Xml, cNull.GetNull(course.BlockListXml));
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, cNull.GetNull(course.SortOrder));
                _db.AddInParameter(dbCommand, "@elective_ind", DbType.Boolean, course.ElectiveInd);
                // LinkNextOfferingId is bound under the name @link_course_id. Unlike the other
                // optional ids, it skips cNull, so its value reaches the procedure unchanged.
                _db.AddInParameter(dbCommand, "@link_course_id", DbType.Int32, course.LinkNextOfferingId);
                _db.AddInParameter(dbCommand, "@tied_course_list", DbType.Xml, course.TiedCourseListXml);
                _db.ExecuteNonQuery(dbCommand);

                // The return value is a constant. It reflects neither the rows written nor any id
                // the procedure creates.
                return 0;

            }
        }

        // Removes a course through dbo.pd_offering_delete, reading only the course's OfferingId
        // plus the acting user from loggedInUser. No other ICourse property is used, and the
        // method returns 0 whatever the procedure does.
        public int CourseDelete(int loggedInUser, ICourse course)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_offering_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, course.OfferingId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(dbCommand);

                return 0;
            }
        }

        // Changes only the active flag of a course. Apart from OfferingId, Inactive is the only
        // ICourse property read, so other edits on the object are not saved by this call.
        public void CourseStatusSave(int loggedInUser, ICourse course)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.course_status_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, course.OfferingId);
                _db.AddInParameter(dbCommand, "@inactive", DbType.Boolean, course.Inactive);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region Emergency Bulletin

        // Reads the emergency bulletins of the current school with no further filter; SchoolId is
        // the only parameter sent.
        public IDataReader EmergencyBulletinGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emergency_bulletin_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }

        }
        // Saves a bulletin keyed by its BroadcastId, together with its title, message, URL,
        // display flags and the sites and roles it targets. The site and role lists are bound as
        // raw XML. The method returns 0 after executing rather than any id.
        public int EmergencyBulletinSave(int loggedInUser, IEmergencyBulletin emergencyBulletin)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emergency_bulletin_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@broadcast_id", DbType.Int32, emergencyBulletin.BroadcastId);
                _db.AddInParameter(dbCommand, "@title", DbType.String, emergencyBulletin.Title);
                _db.AddInParameter(dbCommand, "@message", DbType.String, emergencyBulletin.Message);
                _db.AddInParameter(dbCommand, "@url", DbType.String, emergencyBulletin.Url);
                // Both dates pass through cNull.GetNull, so an unset begin or end time is
                // represented however that helper chooses, not sent as a raw DateTime.
                _db.AddInParameter(dbCommand, "@begin_date", DbType.DateTime, cNull.GetNull(emergencyBulletin.BeginDateTime));
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, cNull.GetNull(emergencyBulletin.EndDateTime));
                // Lightbox and banner are two separate booleans, so this call can send both, one
                // or neither as set. Which combinations are meaningful is decided outside this
                // method.
                _db.AddInParameter(dbCommand, "@display_as_lightbox", DbType.Boolean, emergencyBulletin.DisplayAsLightbox);
                _db.AddInParameter(dbCommand, "@display_as_banner", DbType.Boolean, emergencyBulletin.DisplayAsBanner);
                _db.AddInParameter(dbCommand, "@site_id_list", DbType.Xml, emergencyBulletin.SitesListXml);
                _db.AddInParameter(dbCommand, "@role_id_list", DbType.Xml, emergencyBulletin.RolesListXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(dbCommand);

                return 0;

            }
        }

        // Only BroadcastId is read from the bulletin. The acting user comes from loggedInUser, and
        // the return value is the constant 0.
        public int EmergencyBulletinDelete(int loggedInUser, IEmergencyBulletin eb)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emergency_bulletin_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@broadcast_id", DbType.Int32, eb.BroadcastId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(dbCommand);

                return 0;
            }
        }

        // Returns the bulletins that dbo.emergency_bulletin_active_view reports for one user. The
        // caller must close the reader.
        public IDataReader EmergencyBulletinActiveView(int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emergency_bulletin_active_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Site-based counterpart of the user view above: the site id replaces the user id, and
        // everything else is the same.
        public IDataReader EmergencyBulletinActiveViewSite(int siteId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emergency_bulletin_active_view_site"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@site_id", DbType.Int32, siteId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Deactivates one bulletin by broadcast id. Here the acting user is bound as @user_id,
        // whereas the bulletin save and delete send it as @last_modify_user_id.
        public void EmergencyBulletinDeactivate(int broadcastId, int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.emergency_bulletin_deactivate"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@broadcast_id", DbType.Int32, broadcastId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region Playing Field

        // Saves an athletic playing field through dbo.pb_atl_field_save using room-named
        // parameters, so a field is stored as a room id, name, number, capacity and directions.
        // Capacity arrives as a string and is bound as DbType.String, so no numeric check happens
        // on this side.
        public void PlayingFieldSave(int roomId, string roomName, string roomNumber, string roomCapactiy, string directions, int lastModifyUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_field_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@room_id", DbType.Int32, roomId);
                _db.AddInParameter(dbCommand, "@room_name", DbType.String, roomName);
                _db.AddInParameter(dbCommand, "@room_number", DbType.String, roomNumber);
                _db.AddInParameter(dbCommand, "@room_capacity", DbType.String, roomCapactiy);
                _db.AddInParameter(dbCommand, "@directions", DbType.String, directions);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Deletes a field by the id bound as @field_id, even though the save identifies the same
        // record through @room_id.
        public void PlayingFieldDelete(int fieldId, int lastModifyUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_field_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@field_id", DbType.Int32, fieldId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }


        #endregion

        #region MonitorTeam

        // Returns the monitoring teams for one category as a DataSet. ExecuteDataSet reads all
        // rows before returning, so unlike the reader methods, the caller has no open connection
        // to close.
        public DataSet MonitorTeamList(int categoryId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_comment_monitoring_team_view "))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, categoryId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Saves a monitoring team and returns 0. The team id is bound only when it is positive;
        // otherwise the parameter is left off and the procedure uses its own default. With
        // MonitorTeamId 0 no @monitor_team_id is sent at all, while with 12 it is sent as 12.
        public int MonitorTeamSave(int loggedInUser, IMonitorTeam mt)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_comment_monitoring_team_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                if (mt.MonitorTeamId > 0)
                {
                    _db.AddInParameter(dbCommand, "@monitor_team_id", DbType.Int32, mt.MonitorTeamId);
                }
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, mt.SortOrder);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, mt.ShortDescription);
                _db.AddInParameter(dbCommand, "@email_access", DbType.Boolean, mt.EmailAccess);
                _db.AddInParameter(dbCommand, "@approval_access", DbType.Boolean, mt.ApprovalAccess);
                // Members and comment types are XML strings, but they are bound as DbType.String
                // rather than DbType.Xml, so they arrive as plain text.
                _db.AddInParameter(dbCommand, "@member", DbType.String, mt.MembersXml);
                _db.AddInParameter(dbCommand, "@comment_type", DbType.String, mt.CommentTypeXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, mt.CategoryId);
                _db.ExecuteNonQuery(dbCommand);
                return 0;

            }
        }

        // Deletes a team by MonitorTeamId and takes the acting user from the team's
        // last_modify_user_id property. The caller must therefore set that property before
        // calling, unlike the member delete below, which receives the user as an argument.
        public void MonitorTeamDelete(IMonitorTeam team)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_comment_monitoring_team_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@monitor_team_id", DbType.Int32, team.MonitorTeamId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, team.last_modify_user_id);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Removes one member from a team. The member's id is bound as @user_id, and the acting
        // user is bound separately as @last_modify_user_id.
        public void MonitorTeamMemberDelete(int monitorTeamId, int memberId, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_comment_monitoring_team_member_delete "))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@monitor_team_id", DbType.Int32, monitorTeamId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, memberId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion

        #region Enrollment
        // Lists a student's enrollments for a school year identified by its text label rather than
        // a numeric id, bound exactly as the caller supplies it.
        public IDataReader StudentEnrollmentList(string schoolYearLabel, int studentId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.student_enrollment_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion


        //-----------------------------------------------------------------------------------------------------
        // IDbDataProviderForCCProcessing
        //-------------------------------

        public int SecurePaymentoMTransactionResponseUpdate(int loggedInUser, ISecurePaymentTransactionResponse tr)
		{
			// Records the result of a secure card payment by binding the transaction response
			// fields to dbo.ps_secureresponse_update. Each write is tied to the provider's
			// SchoolId and to the acting user, and the method returns whatever row count the
			// server reports.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.ps_secureresponse_update"))
			{
				// SchoolId is added to nearly every procedure call in this class, so each read and
				// write is limited to the current school rather than taking the school from the
				// caller.
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				// AppId and PsRecurringPaymentId are sent as plain ints with no cNull wrapping, so
				// whatever the response holds, including 0, reaches the procedure.
				_db.AddInParameter(command, "@app_id", DbType.Int32, tr.AppId);
				_db.AddInParameter(command, "@trans_pk", DbType.Int32, tr.TransPk);
				_db.AddInParameter(command, "@trans_id", DbType.String, tr.TransId);
				_db.AddInParameter(command, "@payment_amount", DbType.Decimal, tr.Amount);
				_db.AddInParameter(command, "@ps_recurring_payment_id", DbType.Int32, tr.PsRecurringPaymentId);
				_db.AddInParameter(command, "@creditCardHolder", DbType.String, tr.CreditCardHolder);
				_db.AddInParameter(command, "@creditCardLast4", DbType.String, tr.CreditCardLast4);
				// CardIdentifier is sent as a Guid token. Apart from it, the card is described
				// only by holder name, last four digits, expiry and IIN.
				_db.AddInParameter(command, "@creditCardToken", DbType.Guid, tr.CardIdentifier);
				_db.AddInParameter(command, "@creditCardExpiry", DbType.String, tr.CreditCardExpiry);
				// The IIN travels in two forms: CreditCardIIN as an Int32 and IINCode as a string,
				// each under its own parameter.
				_db.AddInParameter(command, "@creditCardIIN", DbType.Int32, tr.CreditCardIIN);
				_db.AddInParameter(command, "@IINCode", DbType.String, tr.IINCode);
				// The acting user comes from the loggedInUser argument, not from the response
				// object, so the caller decides whom the transaction is attributed to.
				_db.AddInParameter(command, "@trans_user_id", DbType.Int32, loggedInUser);
				_db.AddInParameter(command, "@BillingAddress", DbType.String, tr.BillingAddress);
				_db.AddInParameter(command, "@BillingCity", DbType.String, tr.BillingCity);
				_db.AddInParameter(command, "@BillingState", DbType.String, tr.BillingState);
				_db.AddInParameter(command, "@BillingPostCode", DbType.String, tr.BillingPostCode);
				_db.AddInParameter(command, "@BillingCountry", DbType.String, tr.BillingCountry);
				_db.AddInParameter(command, "@BillingPhone", DbType.String, tr.BillingPhone);
				_db.AddInParameter(command, "@BillingEmail", DbType.String, tr.BillingEmail);
				// The cart number is a Guid that links this response to a cart. Parameters bind by
				// name, so their order here need not match the order in the procedure's
				// declaration.
				_db.AddInParameter(command, "@cart_number", DbType.Guid, tr.CartNumber);
				
				// ExecuteNonQuery yields the rows affected as reported by SQL Server. If the
				// procedure suppresses row counts, the result is -1, so a non-positive value alone
				// does not show whether the update took effect.
				return _db.ExecuteNonQuery(command);
			}
		}

        /// <summary>
        /// Write the transaction response to the DB
        /// 
        /// IDbDataProviderForCCProcessing
        /// </summary>
        /// <param name="loggedInUser"></param>
        /// <param name="tr"></param>
        /// <returns>The rows updated</returns>
        public int SecurePaymentoBTransactionResponseUpdate(int loggedInUser, ISecurePaymentTransactionResponse tr)
        {
			// Saves a payment response to a different procedure with a smaller, differently named
			// set of parameters. The app id, recurring payment id, card token, IIN code, billing
			// phone and email, and cart number are not sent here.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.ps_secure_online_form_payment_save"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@trans_pk", DbType.Int32, tr.TransPk);
				_db.AddInParameter(command, "@trans_id", DbType.String, tr.TransId);
				_db.AddInParameter(command, "@payment_amount", DbType.Decimal, tr.Amount);
				// Card holder and last four digits are sent under cc_-prefixed names. They carry
				// the same properties the other update binds as @creditCardHolder and
				// @creditCardLast4.
				_db.AddInParameter(command, "@cc_name_on_card", DbType.String, tr.CreditCardHolder);
				_db.AddInParameter(command, "@cc_last_4", DbType.String, tr.CreditCardLast4);
				_db.AddInParameter(command, "@creditCardExpiry", DbType.String, tr.CreditCardExpiry);
				// CreditCardIIN is bound here under @cc_payment_type_id, so in this procedure the
				// IIN value fills the payment type parameter.
				_db.AddInParameter(command, "@cc_payment_type_id", DbType.Int32, tr.CreditCardIIN);
				// As in the other payment update, the acting user is the loggedInUser argument
				// rather than a field of the response.
				_db.AddInParameter(command, "@trans_user_id", DbType.Int32, loggedInUser);
				_db.AddInParameter(command, "@cc_billing_address", DbType.String, tr.BillingAddress);
				_db.AddInParameter(command, "@cc_billing_city", DbType.String, tr.BillingCity);
				_db.AddInParameter(command, "@cc_billing_state", DbType.String, tr.BillingState);
				// BillingPostCode is bound under the name @cc_billing_zip; the other billing
				// fields keep their own cc_billing_ names.
				_db.AddInParameter(command, "@cc_billing_zip", DbType.String, tr.BillingPostCode);
				_db.AddInParameter(command, "@cc_billing_country", DbType.String, tr.BillingCountry);

				// Returns the server's affected-row count, with the same -1 caveat as the other
				// payment update when row counts are suppressed.
				return _db.ExecuteNonQuery(command);
			}
		}

        /// <summary>
        /// IDbDataProviderForGift
        /// </summary>
        /// <param name="transPK"></param>
        /// <returns></returns>
        public IDataReader GetSingleGift(int transPK)
	    {
	        // Looks up one gift by its transaction key within the current school and hands the
	        // open reader back to the caller.
	        using (DbCommand command = _db.GetStoredProcCommand("dbo.gv_gift_get"))
	        {
	            _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
	            // The transaction key is the only lookup value besides SchoolId.
	            _db.AddInParameter(command, "@trans_pk", DbType.Int32, transPK);

	            // Enterprise Library's ExecuteReader opens the connection and ties its lifetime to
	            // the returned reader. Disposing the command at the end of this using block
	            // therefore leaves the reader usable, and the caller must close or dispose it to
	            // release the connection. The same rule holds for every reader-returning method in
	            // this class.
	            return _db.ExecuteReader(command);
	        }
	    }

		// Writes a resource board container through dbo.resource_board_container_save and returns
		// the id the procedure writes to @return_id, so the caller learns the id of the row it
		// saved.
		public int ResourceBoardContainerSave(int resourceBoardContainerId, string shortDescription, string LongDescription, string personaLevelXml, bool hasPhoto, string photoStamp, string photoExtension, int layoutId, string layoutXML, int lastModifyUserId, int containerType, int contentItemId, int contentGroupId)
		{
			using (DbCommand command = _db.GetStoredProcCommand("dbo.resource_board_container_save"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@rbc_id", DbType.Int32, resourceBoardContainerId);
				_db.AddInParameter(command, "@short_description", DbType.String, shortDescription);
				_db.AddInParameter(command, "@long_description", DbType.String, LongDescription);
				_db.AddInParameter(command, "@layout_id", DbType.Int32, layoutId);
				// Layout XML and persona level XML are both bound raw as Xml, unlike the level
				// list in the read methods. The caller must supply XML that SQL Server can parse,
				// or the call fails at the server.
				_db.AddInParameter(command, "@layout_xml", DbType.Xml, layoutXML);
				_db.AddInParameter(command, "@persona_level_xml", DbType.Xml, personaLevelXml);
				_db.AddInParameter(command, "@has_photo", DbType.Boolean, hasPhoto);
				_db.AddInParameter(command, "@container_type", DbType.Int32, containerType);
				// photoStamp is the one parameter this overload adds over the shorter one. It is
				// bound as a plain string with no cNull wrapping.
				_db.AddInParameter(command, "@photo_stamp", DbType.String, photoStamp);
				_db.AddInParameter(command, "@photo_extension", DbType.String, photoExtension);
				_db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
				// Content item and group ids go through cNull.GetNull, so that helper decides how
				// they are represented when they have no value. The other int arguments, such as
				// layoutId and containerType, are sent unchanged.
				_db.AddInParameter(command, "@content_item_id", DbType.Int32, cNull.GetNull(contentItemId));
				_db.AddInParameter(command, "@content_group_id", DbType.Int32, cNull.GetNull(contentGroupId));
				// The output parameter has size 4, the byte width of an Int32. It must be added
				// before execution so the procedure has a slot to fill.
				_db.AddOutParameter(command, "@return_id", DbType.Int32, 4);
				_db.ExecuteNonQuery(command);

				// Output values can be read only after ExecuteNonQuery completes. If the procedure
				// leaves @return_id unset, the value is DBNull and Convert.ToInt32 throws
				// InvalidCastException rather than returning 0.
				return Convert.ToInt32(_db.GetParameterValue(command, "@return_id"));
			}
		}

		/// <summary>
		/// IDbDataProviderForCourse
		/// </summary>
		/// <param name="offeringId"></param>
		/// <param name="blockTypeId"></param>
		/// <param name="blockList"></param>
		/// <returns></returns>
		public IDataReader CourseLinkOption(int offeringId, int blockTypeId, string blockList)
		{
			// Reads the link options for a course, given a block type and an optional XML block
			// list. The block list goes through cNull.GetNull, as it does in CourseSave.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.course_link_option_get"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@offering_id", DbType.Int32, offeringId);
				// blockTypeId is sent exactly as given; only the block list passes through cNull.
				_db.AddInParameter(command, "@block_type_id", DbType.Int32, blockTypeId);
				_db.AddInParameter(command, "@block_id_list", DbType.Xml, cNull.GetNull(blockList));

				return _db.ExecuteReader(command);
			}
		}

		/// <summary>
		/// IDbDataProviderForCourse
		/// </summary>
		/// <param name="offeringId"></param>
		/// <returns></returns>
		public IDataReader CoursePrerequisiteGet(int offeringId)
		{
			// Reads the prerequisites of an offering. Unlike the other calls in this class, it
			// sends the offering id alone, with no @school_id parameter.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_offering_prerequisite_get"))
			{
				_db.AddInParameter(command, "@offering_id", DbType.Int32, offeringId);
				return _db.ExecuteReader(command);
			}
		}
    }
    #endregion
}
