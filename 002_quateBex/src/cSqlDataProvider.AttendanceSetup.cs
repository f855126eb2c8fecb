/*
 * Runs the portal's attendance, enrollment, offering, roster, schedule-block and school-switcher
 * operations as database stored procedures, through the Enterprise Library Database object held in
 * _db. Every method has the same shape: it builds a stored-procedure command, adds typed input
 * parameters, and then executes it. Most calls start with the provider's SchoolId, so each call is
 * scoped to one school. Read methods return an open IDataReader or a filled DataSet. Save methods
 * return the scalar the procedure selects, converted to int. Where one call must touch many rows,
 * such as students, owners, members, sort orders or enrollment items, the rows travel as a single
 * XML string. The shown methods read only _db and SchoolId and keep no state of their own, so they
 * can be called in any order.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace quateBex
{
	public partial class cSqlDataProvider :
		/* Misc Interfaces */
		IDbDataProvider,

	/* Athletics Interfaces */
		IDbDataProviderForAthletics,

		IDbDataProviderForAuthorization,

	/* nSchema Interfaces */
		IDbDataProviderForAddress,
		IDbDataProviderForEducation,
		IDbDataProviderForEmergencyContact,
		IDbDataProviderForMedia,
		IDbDataProviderForOccupation,
		IDbDataProviderForPhone,
		IDbDataProviderForUser,
		IDbDataProviderForRelationship,
		IDbDataProviderForRole,
		IDbDataProviderForSchoolInfo,
		IDbDataProviderForSecurity,
		IDbDataProviderForVendor,

	/* CM Interfaces */
		IDbDataProviderForCalendar,
		IDbDataProviderForCM,
		IDbDataProviderForCMPhoto,
		IDbDataProviderForAudio,
		IDbDataProviderForVideo,
		IDbDataProviderForPoll,
		IDbDataProviderForTrivia,
		IDbDataProviderForListManager,
		IDbDataProviderForPushpage,

	/* quateBex Interfaces */
		IDbDataProviderForStyle,
		IDbDataProviderForUserFiles,

	/* Collaboration Interfaces */
		IDbDataProviderForGroups,
		IDbDataProviderForNotification,
		IDbDataProviderForSearch,

	/* Portal Interfaces */
		IDbDataProviderForAssignment,
		IDbDataProviderForPortal,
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
		IDbDataProviderForPerformanceHistory,
		IDbDataProviderForImpersonate,
		IDbDataProviderForWhConsole,
		IDbDataProviderForP3Engine,

	/* Gradebook Interfaces */
		IDbDataProviderForGradeBook,
		IDbDataProviderForReport,
		IDbDataProviderForDV,
		IDbDataProviderForAssignmentType,
		IDbDataProviderForSyllabus,
		IDbDataProviderForGrading,
		IDbDataProviderForDataDirect,
		IDbDataProviderForNewsComment,
		IDbDataProviderForGradingRubric,
		IDbDataProviderForExpectations,

		IDbDataProviderForTopic,
		IDbDataProviderForBroadcast,

	/* uDirectory Interfaces */
		IDbDataProviderForOfficialNote,

	/* Admin Interfaces */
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
		#region IDbDataProviderForAttendance

		// Searches for students to record absences against. Year, offering type, level and
		// duration are required filters. gradeId and sectionId are nullable ints, so a caller can
		// leave those filters unset. searchType and search are passed through unchanged for the
		// procedure to interpret.
		public IDataReader AttendanceStudentSearch(string schoolYear, int offeringType, int levelNum, int durationId, int? gradeId, int? sectionId, string searchType, string search)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.si_attendance_absence_user_search"))
			{

				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYear);
				_db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
				_db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
				_db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
				_db.AddInParameter(dbCommand, "@grade_id", DbType.Int32, gradeId);
				_db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
				_db.AddInParameter(dbCommand, "@search_type", DbType.String, searchType);
				_db.AddInParameter(dbCommand, "@search_val", DbType.String, search);

				// The command is disposed when the using block ends, but the reader returned by
				// ExecuteReader stays open. The caller owns the reader and must close or dispose
				// it, or the connection it holds is not released. The same applies to every
				// IDataReader method below.
				return _db.ExecuteReader(dbCommand);
			}
		}

		// Records one absence summary for many students in a single call. StudentListXml carries
		// the student list, and every listed student gets the same dates, time window, excuse type
		// and comment.
		public void AttendanceStudentRecordSave(quateBex.nBusObjInterfaces.nAttendance.IAttendanceStudent attendance)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.si_attendance_absence_record_summary"))
			{

				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@school_year_label", DbType.String, attendance.SchoolYearLabel);
				_db.AddInParameter(dbCommand, "@begin_date", DbType.DateTime, attendance.StartDate);
				_db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, attendance.EndDate);

				// Keeps only the time of day by pinning it to a fixed date. For example, a
				// StartTime of 8:30 AM gives the short time "8:30 AM", which becomes "1/1/1900
				// 8:30 AM" and parses to 1900-01-01 08:30. Seconds are dropped because the short
				// time format has none. Both the format and the parse follow the current culture.
				DateTime ts1 = Convert.ToDateTime("1/1/1900 " + attendance.StartTime.ToShortTimeString());
				DateTime ts2 = Convert.ToDateTime("1/1/1900 " + attendance.EndTime.ToShortTimeString());

				// The time window is sent apart from @begin_date and @end_date, so the procedure
				// receives both a date range and a daily time range.
				_db.AddInParameter(dbCommand, "@start_time", DbType.DateTime, ts1);
				_db.AddInParameter(dbCommand, "@end_time", DbType.DateTime, ts2);

				_db.AddInParameter(dbCommand, "@excuse_type_id", DbType.Int32, attendance.ExcuseTypeId);
				_db.AddInParameter(dbCommand, "@excuse_comment", DbType.String, attendance.Comment);
				_db.AddInParameter(dbCommand, "@member_xml", DbType.String, attendance.StudentListXml);

				// Two user ids are sent. last_modify_user_id records who made the change, and
				// UserId is sent separately as @user_id.
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, attendance.last_modify_user_id);
				_db.AddInParameter(dbCommand, "@user_id", DbType.Int32, attendance.UserId);

				_db.ExecuteNonQuery(dbCommand);
			}
		}

		// Returns a DataSet rather than a reader, so all rows are buffered before the method
		// returns. The caller then holds no open connection.
		public DataSet AttendanceCategoryList(int categoryId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.si_att_attendance_types_get"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@excuse_category_id", DbType.Int32, categoryId);

				return _db.ExecuteDataSet(dbCommand);
			}
		}

		// Deletes an excuse category for this school. The category's last_modify_user_id is sent
		// as @user_id, which identifies who performed the delete.
		public void AttendanceCategoryDelete(quateBex.nBusObjInterfaces.nAttendance.IAttendanceCategory category)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.si_attendance_excuse_category_delete"))
			{

				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@excuse_category_id", DbType.String, category.CategoryId);
				_db.AddInParameter(dbCommand, "@user_id", DbType.Int32, category.last_modify_user_id);

				_db.ExecuteNonQuery(dbCommand);
			}
		}

		// Deletes a single excuse type. It follows the same pattern as the category delete: the
		// modifying user goes in @user_id.
		public void AttendanceExcuseDelete(quateBex.nBusObjInterfaces.nAttendance.IAttendanceExcuse excuse)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.si_attendance_excuse_delete "))
			{

				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@excuse_type_id", DbType.String, excuse.ExcuseTypeId);
				_db.AddInParameter(dbCommand, "@user_id", DbType.Int32, excuse.last_modify_user_id);


				_db.ExecuteNonQuery(dbCommand);
			}
		}

		// Inserts or updates one excuse type within its category, including sort position, active
		// and public flags, and the Excused value. It returns the int the procedure selects.
		public int AttendanceExcuseSave(quateBex.nBusObjInterfaces.nAttendance.IAttendanceExcuse excuse)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.si_att_attendance_types_save_single "))
			{

				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@excuse_category_id", DbType.Int32, excuse.CategoryId);
				_db.AddInParameter(dbCommand, "@excuse_type_id", DbType.Int32, excuse.ExcuseTypeId);
				_db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, excuse.SortOrder);
				_db.AddInParameter(dbCommand, "@excuse_description", DbType.String, excuse.ExcuseDescription);
				_db.AddInParameter(dbCommand, "@inactive_excuse", DbType.Boolean, excuse.InactiveExcuse);
				_db.AddInParameter(dbCommand, "@public_ind", DbType.Boolean, excuse.PublicInd);
				_db.AddInParameter(dbCommand, "@excused", DbType.Int32, excuse.Excused);

				// If the procedure returns no rows, ExecuteScalar yields null, and
				// Convert.ToInt32(null) returns 0. A caller therefore sees 0 rather than an
				// exception in that case.
				return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
			}
		}

		// Reorders categories in one call. The whole ordering arrives in categoryXML and is sent
		// typed as XML, so the caller must supply well-formed XML.
		public void AttendanceCategorySort(string categoryXML)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.si_att_attendance_types_save_order"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@sort_order", DbType.Xml, categoryXML);

				_db.ExecuteNonQuery(dbCommand);
			}
		}

		// Saves a category together with its excuse types in one call. ExcuseXml carries the
		// nested excuse list alongside the category's description, sort position and inactive
		// flag. Unlike the deletes, no user id is sent. It returns the procedure's scalar
		// converted to int, which is 0 when nothing is returned.
		public int AttendanceCategorySave(quateBex.nBusObjInterfaces.nAttendance.IAttendanceCategory category)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.si_att_attendance_types_save  "))
			{

				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@excuse_category_id", DbType.Int32, category.CategoryId);
				_db.AddInParameter(dbCommand, "@category_description", DbType.String, category.CategoryDescription);
				_db.AddInParameter(dbCommand, "@category_sort", DbType.Int32, category.CategorySort);
				_db.AddInParameter(dbCommand, "@category_inactive", DbType.Boolean, category.CategoryInactive);
				_db.AddInParameter(dbCommand, "@excuse_types", DbType.String, category.ExcuseXml);

				return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
			}
		}

		// Fetches one student's attendance detail rows for a school year, limited to one excuse
		// category.
		public IDataReader AttendanceStudentRecordDetail(int userId, int excuseCategoryId, string schoolYear)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.si_user_attendance_info_detail_get"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYear);

				_db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, userId);
				_db.AddInParameter(dbCommand, "@excuse_category_id", DbType.Int32, excuseCategoryId);

				return _db.ExecuteReader(dbCommand);
			}
		}

		// Changes the lock state of a section's attendance record. allowEdit is sent as a boolean.
		// masterUserId goes through cNull.GetNull before becoming @last_modify_user_id.
		public void AttendanceSectionUnlock(int attendanceId, bool allowEdit, int masterUserId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.si_section_attendance_unlock "))
			{

				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@attendance_id", DbType.Int32, attendanceId);
				_db.AddInParameter(dbCommand, "@allow_edit", DbType.Boolean, allowEdit);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));

				_db.ExecuteNonQuery(dbCommand);
			}
		}

		// Lists attendance record methods for a school year. The caller's user id is sent as
		// @viewer_id, so results are requested for that viewer.
		public IDataReader AttendanceRecordMethodList(string schoolYear, int userId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.si_att_record_method_get"))
			{

				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYear);
				_db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, userId);

				return _db.ExecuteReader(dbCommand);
			}
		}

		// Saves how attendance is recorded for a year, level and offering type. The affected
		// offerings and meeting sets are sent as two XML lists, so one call covers all of them.
		// Three ids are sent: the modifying user, the viewer and the viewer persona. It returns
		// the procedure's scalar, which is 0 if none is returned.
		public int AttendanceRecordMethodSave(quateBex.nBusObjInterfaces.nAttendance.IAttendanceRecordMethod recordMethod)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.si_att_record_method_save"))
			{

				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@record_method_id", DbType.Int32, recordMethod.RecordMethodId);
				_db.AddInParameter(dbCommand, "@school_year_label", DbType.String, recordMethod.SchoolYear);
				_db.AddInParameter(dbCommand, "@level_num", DbType.Int32, recordMethod.LevelNum);
				_db.AddInParameter(dbCommand, "@method_type", DbType.Int32, recordMethod.MethodType);
				_db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, recordMethod.OfferingType);
				_db.AddInParameter(dbCommand, "@record_by", DbType.Int32, recordMethod.RecordBy);
				_db.AddInParameter(dbCommand, "@offering_list", DbType.Xml, recordMethod.OfferingXML);
				_db.AddInParameter(dbCommand, "@meeting_list", DbType.Xml, recordMethod.ScheduleSetXML);

				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, recordMethod.last_modify_user_id);
				_db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, recordMethod.ViewerId);
				_db.AddInParameter(dbCommand, "@viewer_persona_id", DbType.Int32, recordMethod.ViewerPersonaId);

				return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
			}
		}

		#endregion

		#region IDbDataProviderForEnrollment

		// Lists offering sections for the management screen as seen by loggedInUserId. The enum
		// arguments are passed as values under DbType.Int32. The optional int filters and the
		// title go through cNull.GetNull, whereas levelNum and durationId are sent as given.
		public IDataReader GetSections(int loggedInUserId, AssociationEnum association, string schoolYearLabel, int levelNum, int durationId, OfferingTypeEnum offeringType, int deparmentId, int gradeId, int searchBy, string title)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_offering_section_manage"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
				_db.AddInParameter(dbCommand, "@association_id", DbType.Int32, association);
				_db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
				_db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
				_db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
				_db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
				_db.AddInParameter(dbCommand, "@department_id", DbType.Int32, cNull.GetNull(deparmentId));
				_db.AddInParameter(dbCommand, "@grade_id", DbType.Int32, cNull.GetNull(gradeId));
				_db.AddInParameter(dbCommand, "@search_by", DbType.Int32, cNull.GetNull(searchBy));
				// title is cast to object before the cNull.GetNull call, which selects the
				// object-typed form of that call for a string value.
				_db.AddInParameter(dbCommand, "@title", DbType.String, cNull.GetNull((object)title));
				return _db.ExecuteReader(dbCommand);
			}
		}

		// Returns the roster of one section as viewed by loggedInUserId.
		public IDataReader EnrollmentGet(int loggedInUserId, int sectionId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.pl_ac_roster_view"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId); ;
				_db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
				_db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
				return _db.ExecuteReader(dbCommand);
			}
		}

		// Reads a single offering by id within this school.
		public IDataReader OfferingGet(int offeringId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_offering_view"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId); ;
				_db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, offeringId);
				return _db.ExecuteReader(dbCommand);
			}
		}

		// Enrolls a batch in one call. enrollmentItems is an XML list of items, sent typed as XML,
		// and each item shares the same duration, offering type and enrollDate as its begin date.
		public void EnrollmentAdd(int durationId, int offeringType, string enrollmentItems, DateTime enrollDate,
															int loggedInUserId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.gr_ac_enrollment_group"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId); ;
				_db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
				_db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
				_db.AddInParameter(dbCommand, "@items_xml", DbType.Xml, enrollmentItems);
				_db.AddInParameter(dbCommand, "@begin_date", DbType.DateTime, enrollDate);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

				_db.ExecuteNonQuery(dbCommand);
			}
		}

		// Drops one student from one section of an offering for a duration. dropDate is nullable
		// and becomes @end_date. The two flags and the comment record why the drop happened.
		public void EnrollmentDrop(int studentId, int durationId, int offeringId, int sectionId, DateTime? dropDate, bool changedSections, bool scheduleError, string comment, int loggedInUserId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.gr_ac_enrollment_drop"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId); ;
				_db.AddInParameter(dbCommand, "@student_id", DbType.Int32, studentId);
				_db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
				_db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, offeringId);
				_db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
				_db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, dropDate);
				// The booleans are sent as ints. Convert.ToInt32(true) is 1 and
				// Convert.ToInt32(false) is 0.
				_db.AddInParameter(dbCommand, "@changed_sections", DbType.Int32, Convert.ToInt32(changedSections));
				_db.AddInParameter(dbCommand, "@schedule_error", DbType.Int32, Convert.ToInt32(scheduleError));
				_db.AddInParameter(dbCommand, "@comment", DbType.String, comment);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
				_db.ExecuteNonQuery(dbCommand);
			}
		}

		#endregion

		#region IDbDataProviderForOfferingBase

		// Lists the sections of an offering for one duration and school year.
		public IDataReader SectionGetByOffering(int offeringId, int durationId, string schoolYearLabel)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_offering_section_view"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId); ;
				_db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, offeringId);
				_db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
				_db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
				return _db.ExecuteReader(dbCommand);
			}
		}

		// Deletes an offering, recording loggedInUserId as the modifying user.
		public void OfferingDelete(int offeringId, int loggedInUserId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_offering_delete"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId); ;
				_db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, offeringId);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
				_db.ExecuteNonQuery(dbCommand);
			}
		}

		#endregion

		#region IDbDataProviderForSchedule

		// Returns the grade detail rows for a user in a section as a reader, not as a bool. The
		// caller has to inspect the rows it gets back.
		public IDataReader HasGradeData(int userId, int sectionId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.gr_ac_grade_detail"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
				_db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
				return _db.ExecuteReader(dbCommand);
			}
		}

		#endregion

		#region IDbDataProviderForManageOfferings

		// Lists owner types for an offering type. Here the enum is converted explicitly with
		// Convert.ToInt32, which is the same value GetSections sends by passing the enum directly.
		public IDataReader GroupOwnerTypeGet(OfferingTypeEnum offeringType)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_group_owner_type"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, Convert.ToInt32(offeringType));
				return _db.ExecuteReader(dbCommand);
			}
		}

		// Adds owners to several sections at once. sectionIdList is a single string and
		// newOwnerXml is sent as a plain string, not typed as XML. Both the modifying user's id
		// and the modifiedBy text are recorded.
		public void GroupOwnerAdd(string sectionIdList, OfferingTypeEnum offeringType, string newOwnerXml, int loggedInUserId, string modifiedBy)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_group_owner_save"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@section_id_list", DbType.String, sectionIdList);
				_db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, Convert.ToInt32(offeringType));
				_db.AddInParameter(dbCommand, "@new_owners", DbType.String, newOwnerXml);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
				_db.AddInParameter(dbCommand, "@modified_by", DbType.String, modifiedBy);
				_db.ExecuteNonQuery(dbCommand);
			}
		}

		#endregion

		#region IDbDataProviderForRosterManagement

		// Saves a section's full owner and member lists in one call. Both lists are sent typed as
		// XML, so they must be well-formed.
		public void RosterManagementSave(int sectionId, int lastModifyUserId, string ownersXml, string membersXml)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.manage_roster_save"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
				_db.AddInParameter(dbCommand, "@owner_xml", DbType.Xml, ownersXml);
				_db.AddInParameter(dbCommand, "@member_xml", DbType.Xml, membersXml);
				_db.ExecuteNonQuery(dbCommand);
			}
		}

		#endregion

		#region IDbDataProviderForSectionFacultyManagement

		// Lists the faculty assigned to one section.
		public IDataReader FacultyView(int sectionId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_faculty_view"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@section_id", DbType.String, sectionId);
				return _db.ExecuteReader(dbCommand);
			}
		}


		// Removes one faculty member from a section. The userId argument is sent as @member_id.
		public void FacultyDelete(int sectionId, int userId, int loggedInUserId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_faculty_item_delete"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
				_db.AddInParameter(dbCommand, "@member_id", DbType.Int32, userId);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
				_db.ExecuteNonQuery(dbCommand);
			}
		}

		#endregion

		#region IDbDataProvideryForManageBlockMeetingTimes

		// Lists schedule blocks for a level and offering type. blockTypeId and inactiveInd are
		// nullable, so either filter can be left unset.
		public IDataReader ManageBlocksGet(int levelNum, OfferingTypeEnum offeringType, int loggedInUserId, int? blockTypeId, int? inactiveInd)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.si_schedule_manage_blocks_get"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
				_db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
				_db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
				_db.AddInParameter(dbCommand, "@block_type_id", DbType.Int32, blockTypeId);
				_db.AddInParameter(dbCommand, "@inactive_ind", DbType.Int32, inactiveInd);
				return _db.ExecuteReader(dbCommand);
			}
		}

		#endregion

		#region IDbDataProviderForSchoolSwitcher

		// Lists schools, optionally for a given user.
		public IDataReader SchoolsGet(int masterUserId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_schools_get"))
			{
				// @user_id is added only for positive ids. For 0 or negative ids the procedure
				// runs with no @user_id parameter at all.
				if (masterUserId > 0)
				{
					_db.AddInParameter(dbCommand, "@user_id", DbType.Int32, masterUserId);
				}
				return _db.ExecuteReader(dbCommand);
			}
		}

		// Marks a school as a favorite for a user. This method uses the schoolId argument rather
		// than the provider's SchoolId, so a favorite can name any school.
		public void SchoolFavoriteAdd(int schoolId, int masterUserId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_schools_fav_save"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
				_db.AddInParameter(dbCommand, "@user_id", DbType.Int32, masterUserId);

				_db.ExecuteNonQuery(dbCommand);
			}
		}

		// Removes a favorite school for a user. Like the add, it uses the passed schoolId, not the
		// provider's SchoolId.
		public void SchoolFavoriteRemove(int schoolId, int masterUserId)
		{
			using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_schools_fav_delete"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
				_db.AddInParameter(dbCommand, "@user_id", DbType.Int32, masterUserId);

				_db.ExecuteNonQuery(dbCommand);
			}
		}

		#endregion

        /// <summary>
        /// Saves the owners and members of a roster in one call, each set passed as an XML string.
        /// </summary>
        public void RosterManagementSave(int? sectionId, int lastModifyUserId, string ownersXml, string membersXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.manage_roster_save"))
            {
                
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // A null sectionId is bound as DBNull.Value so the parameter goes out as SQL NULL.
                // The (object) cast is needed because int and DBNull share no type, and the
                // conditional operator requires both branches to have one.
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId.HasValue? (object)sectionId.Value: DBNull.Value);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.AddInParameter(dbCommand, "@owner_xml", DbType.Xml, ownersXml);
                _db.AddInParameter(dbCommand, "@member_xml", DbType.Xml, membersXml);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Provisions a demo instance for the named user and returns the procedure's rows, with
        /// sandbox sent as Int16 1 or 0. The three optional settings are added only when supplied.
        /// A null dbVersion or freezeTime, or a null or empty purposeTag, leaves that parameter off
        /// the command entirely instead of sending NULL.
        /// </summary>
        public IDataReader DemoSiteCreate(
            string whUserName, int whUser, bool sandbox,
            int? dbVersion, DateTime? freezeTime, string purposeTag)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.create_demo_instance"))
            {
                // Sets the timeout to 300 seconds, five minutes. Refresh, backup and delete below
                // leave the command's default timeout in place, so only creation gets the longer
                // limit.
                dbCommand.CommandTimeout = 300;
                _db.AddInParameter(dbCommand, "@user_name", DbType.String, whUserName);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, whUser);
                _db.AddInParameter(dbCommand, "@sand_box", DbType.Int16, sandbox ? 1 : 0);
                if (dbVersion.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@version", DbType.Int16, dbVersion);
                }
                if (freezeTime.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@freeze_date", DbType.DateTime, freezeTime);
                }
                if (!string.IsNullOrEmpty(purposeTag))
                {
                    _db.AddInParameter(dbCommand, "@purpose", DbType.String, purposeTag);
                }
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Refreshes the demo instance of the named user; like backup and delete, it sends only the
        /// user name and id.
        /// </summary>
        public IDataReader DemoSiteRefresh(string whUserName, int whUser)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.refresh_demo_instance"))
            {
                _db.AddInParameter(dbCommand, "@user_name", DbType.String, whUserName);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, whUser);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Backs up the demo instance of the named user and returns the procedure's rows.
        /// </summary>
        public IDataReader DemoSiteBackup(string whUserName, int whUser)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.backup_demo_instance"))
            {
                _db.AddInParameter(dbCommand, "@user_name", DbType.String, whUserName);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, whUser);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Drops the demo instance of the named user and returns the procedure's rows.
        /// </summary>
        public IDataReader DemoSiteDelete(string whUserName, int whUser)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.drop_demo_instance"))
            {
                _db.AddInParameter(dbCommand, "@user_name", DbType.String, whUserName);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, whUser);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Reads the rows of demo_master_picker without any parameters.
        /// </summary>
        public IDataReader DemoSiteMasterList()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.demo_master_picker"))
            {
                return _db.ExecuteReader(dbCommand);
            }
        }
	}
}
