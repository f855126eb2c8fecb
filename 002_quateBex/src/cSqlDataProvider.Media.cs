/*
 * Builds and runs the stored procedure calls for media albums, photos, featured media,
 * video-vendor settings, teacher year changes, registrations, departments, school and grade
 * levels, and school addresses, all through the shared _db Database object. Almost every call
 * first binds @school_id from SchoolId, so the results always follow the school this provider is
 * set to. Reads return either a live IDataReader, which the caller owns and must close to release
 * its connection, or a DataSet that is fully loaded before the method returns. Saves run as
 * non-queries and read results back from output parameters. The PhotoItem_ML methods only forward
 * to the matching PhotoSet methods.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using clEnum;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
	/// <summary>
	/// Data Access Layer for MSSQL databases.
	/// </summary>
	public partial class cSqlDataProvider : cSqlDataProviderBase, IDbDataProvider, IDbDataProviderForAthletics,
		IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress,
		IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia,
		IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole,
		IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor,
		IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo,
		IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage,
		IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification,
		IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal,
		IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage,
		IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile,
		IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce,
		IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink,
		IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole,
		IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV,
		IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect,
		IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations,
		IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast,
		IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine,
		IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader,
		IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication,
		IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent,
		IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund,
		IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard,
		IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam,
		IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile,
		IDbDataProviderForAssessment, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward,
		IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers,
		IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester,
		IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder,
		IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings,
		IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist,
		IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect,
		IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm,
		IDbDataProviderForMedical, IDbDataProviderForTransferSchool, IDbDataProviderForGoogleApi,
		IDbDataProviderForPersonnelTypes, IDbDataProviderForRegister, IDbDataProviderForDorm,
		IDbDataProviderForFinancials, IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields,
		IDbDataProviderForLti, IDbDataProviderForConduct, IDbDataProviderForFilterableViews,
		IDbDataProviderForAdvisory, IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs,
		IDbDataProviderForAdmProfileSettings, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb
	{
		// Streams the files of one album; processedOnly is passed to the procedure as
		// @processed_files, and fileId narrows the result to a single file.
		public IDataReader MediaAlbumFilesGet(int albumId, int fileId, bool processedOnly)
		{
			// retrieve all information about an item from the cm_database.
			using (var cmd = _db.GetStoredProcCommand("dbo.cm_album_file_view"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@album_id", DbType.Int32, albumId);
				// Only fileId goes through cNull.GetNull before binding; albumId is always sent
				// exactly as given.
				_db.AddInParameter(cmd, "@file_id", DbType.Int32, cNull.GetNull(fileId));
				_db.AddInParameter(cmd, "@processed_files", DbType.Boolean, processedOnly);
				// The command is disposed as the method returns, but the reader it opened is
				// handed to the caller, who must close it to free the connection.
				return
					_db.ExecuteReader(cmd);
			}
		}

		// Adds no logic of its own: it passes every argument unchanged to PhotoSetAlbumList, so
		// the optional-parameter rules there apply here too.
		public IDataReader PhotoItem_MLAlbumList(int loggedInUserId, int albumId, string searchString,
			string includeGroupsXml, bool logView)
		{

			return PhotoSetAlbumList(loggedInUserId, albumId, searchString, includeGroupsXml, logView);
		}

		// Unlike MediaAlbumView, this call sends the user id, so the procedure can take the viewer
		// into account when it lists the album's files.
		public DataSet MediaAlbumDetailGet(int loggedInUserId, int albumId, bool logView)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vMediaAlbumFiles"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);

				_db.AddInParameter(cmd, "@album_id", DbType.Int32, albumId);
				_db.AddInParameter(cmd, "@log_view", DbType.Boolean, logView);
				// ExecuteDataSet loads every result set the procedure returns into tables and
				// closes the connection, so nothing remains open for the caller.
				return _db.ExecuteDataSet(cmd);
			}
		}

		/// <summary>
		///	returns album item properties
		/// </summary>
		public DataSet MediaAlbumView(int loggedInUserId, int albumId, bool logView, bool processedOnly)
		{
			// Sends only the school, the album, the view-logging flag and the processed-files
			// filter; loggedInUserId is never bound.
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_album_view"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@album_id", DbType.Int32, albumId);
				_db.AddInParameter(cmd, "@log_view", DbType.Boolean, logView);
				_db.AddInParameter(cmd, "@processed_files", DbType.Boolean, processedOnly);
				return _db.ExecuteDataSet(cmd);
			}
		}

		// Returns the media attached to one content record, identified by the pair of contentId
		// and pk.
		public IDataReader MediaAttachedGet(int loggedInUserId, int contentId, int pk)
		{

			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.media_attach_content_view"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
				_db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
				return _db.ExecuteReader(cmd);
			}
		}

		// Every filter is bound on every call, with no omitted parameters, so the procedure always
		// receives the caller's exact values, including zeros.
		public IDataReader SectionMediaGet(int loggedInUserId, int displayGroups, int association, int contentId,
			int pk, bool onlyShowPublic, int viewBy)
		{

			// retrieve all information about an item from the cm_database.
			using (var cmd = _db.GetStoredProcCommand("dbo.vMedia"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
				_db.AddInParameter(cmd, "@display_groups", DbType.Int32, displayGroups);
				_db.AddInParameter(cmd, "@association_id", DbType.Int32, association);
				_db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
				_db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
				_db.AddInParameter(cmd, "@onlyShowPublic", DbType.Boolean, onlyShowPublic);
				_db.AddInParameter(cmd, "@view_by", DbType.Int32, viewBy);

				return
					_db.ExecuteReader(cmd);
			}
		}

		// Sends the content item together with its category and a context label/value pair, and
		// returns whatever result sets the procedure produces as a DataSet.
		public DataSet SectionMediaManage(int contentId, int categoryId, int contextLabelId, int contextValue)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_album_category_manage"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
				_db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
				_db.AddInParameter(cmd, "@context_label_id", DbType.Int32, contextLabelId);
				_db.AddInParameter(cmd, "@context_value", DbType.Int32, contextValue);
				return _db.ExecuteDataSet(cmd);
			}
		}

		#region Brightcove

		// Reads the school's stored settings for one video vendor; the vendor and the multimedia
		// integration type are fixed enum constants, so callers cannot ask for any other vendor.
		public IDataReader BrightcoveSettingsGet()
		{
			using (var cmd = _db.GetStoredProcCommand("dbo.intg_vendor_params_school_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@vendor_id", DbType.Int32, cEnum.IntgVendor.BrightcoveIds);
				_db.AddInParameter(cmd, "@integration_type_id", DbType.Int32, cEnum.IntgIntegrationType.MultimediaIds);
				return _db.ExecuteReader(cmd);
			}
		}

		#endregion Brightcove

		// Core photo-list query: the three optional filters are added only when set, and when a
		// parameter is left off the procedure falls back to its own default.
		public IDataReader PhotoSetAlbumList(int loggedInUserId, int albumId, string searchString, string includeGroupsXml, bool logView)
		{
			using (var cmd = _db.GetStoredProcCommand("dbo.vMediaFiles"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);

				// An albumId of zero or less means no album filter; for example 0 sends no
				// @album_id, while 12 sends @album_id = 12.
				if (albumId > 0)
					_db.AddInParameter(cmd, "@album_id", DbType.Int32, albumId);

				// A null or empty search string is treated the same way, and @search is left off
				// the command.
				if (!string.IsNullOrEmpty(searchString))
					_db.AddInParameter(cmd, "@search", DbType.String, searchString);

				// The group filter is sent as XML only when the string is non-empty; its content
				// is passed through without any check on this side.
				if (!string.IsNullOrEmpty(includeGroupsXml))
					_db.AddInParameter(cmd, "@include_groups_xml", DbType.Xml, includeGroupsXml);

				// @log_view is always bound, whichever filters are present.
				_db.AddInParameter(cmd, "@log_view", DbType.Boolean, logView);
				return
					_db.ExecuteReader(cmd);
			}
		}


		// Thin wrapper; it has the same result and the same reader ownership as PhotoSetGetByUser.
		public IDataReader PhotoItem_MLGetByUser(int userId)
		{

			return PhotoSetGetByUser(userId);
		}

		// Streams the photo rows for one user within the current school.
		public IDataReader PhotoSetGetByUser(int userId)
		{
			// retrieve photo set from database.

			using (var cmd = _db.GetStoredProcCommand("dbo.pd_r_user_photo"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
				return _db.ExecuteReader(cmd);
			}
		}

		/// <returns>featured results set</returns>
		public IDataReader MediaFeaturedGet(int loggedInUserId, int? startAt, int? endAt)
		{
			// Pages the featured media: either bound may be left null, so the caller can ask for
			// everything, for a start item onward, or for a closed window.
			using (var cmd = _db.GetStoredProcCommand("dbo.featured_media_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

				// With startAt null, @start_at_item is never added; with startAt = 11 the
				// procedure receives 11.
				if (startAt.HasValue)
					_db.AddInParameter(cmd, "@start_at_item", DbType.Int32, startAt);

				// The end bound works on its own, so passing only endAt = 20 sends @end_at_item
				// without any start item.
				if (endAt.HasValue)
					_db.AddInParameter(cmd, "@end_at_item", DbType.Int32, endAt);

				_db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);

				return _db.ExecuteReader(cmd);
			}
		}

		/// <summary>
		/// AWS COMPLIANCE
		/// </summary>
		public IDataReader NewsPhotosGetList(int starter)
		{
			// This is the only read here that binds no @school_id; the procedure receives just the
			// starter value as @id.
			using (var cmd = _db.GetStoredProcCommand("dbo.news_photo_to_amazon"))
			{
				_db.AddInParameter(cmd, "@id", DbType.Int32, starter);
				return _db.ExecuteReader(cmd);
			}
		}
		#region TEACHERS

		// Saves a year change for a teacher as an immediate change with no withdrawal; the caller
		// supplies only the user, the change XML and the modifying user.
		public void EnrollTeacherInSchoolYear(int userId, string change_xml, int last_modify_user_id)
		{
			using (var cmd = _db.GetStoredProcCommand("dbo.pd_employee_change_pre_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
				// Setting the change flags to true and the withdraw flags to false is what makes
				// the procedure apply change_xml and skip the withdraw branch.
				_db.AddInParameter(cmd, "@change", DbType.Boolean, true);
				_db.AddInParameter(cmd, "@change_effective_immediately", DbType.Boolean, true);
				// The effective date goes through cNull.GetNull, since an immediate change has no
				// date of its own.
				_db.AddInParameter(cmd, "@change_effective_date", DbType.DateTime, cNull.GetNull(cNull.NullDate));
				_db.AddInParameter(cmd, "@change_xml", DbType.String, change_xml);

				_db.AddInParameter(cmd, "@withdraw", DbType.Boolean, false);
				_db.AddInParameter(cmd, "@withdraw_effective_immediately", DbType.Boolean, false);
				_db.AddInParameter(cmd, "@withdraw_effective_date", DbType.DateTime, cNull.GetNull(cNull.NullDate));
				// The withdraw branch still needs a value, so it gets an empty employeechange
				// element instead of a real withdrawal.
				_db.AddInParameter(cmd, "@withdraw_xml", DbType.String, cNull.GetNull("<employeechange />"));

				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
				_db.AddInParameter(cmd, "@modified_by", DbType.String, "");

				// Nothing is read back after the call, so callers get no confirmation beyond the
				// absence of an exception.
				_db.ExecuteNonQuery(cmd);
			}
		}

		#endregion TEACHERS

		#region ENROLLMENTS
		// Despite its name, this streams a student's registration rows looked up by user id, not
		// by an enrollment id.
		public IDataReader EnrollmentsGetById(int userId)
		{
			using (var cmd = _db.GetStoredProcCommand("dbo.pd_registration_student_view"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);

				return
					_db.ExecuteReader(cmd);
			}
		}
		#endregion ENROLLMENTS


		#region ADMINISTRATION

		/// <summary>
		/// Return list of all the departments
		/// </summary>
		public IDataReader DepartmentGetList(int loggedInUserId)
		{
			// The offering type and academic filters are fixed at 1 here, and loggedInUserId is
			// never bound, so every caller gets the same department list for the school.
			using (var cmd = _db.GetStoredProcCommand("dbo.pd_departments"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@offering_type", DbType.Int32, (int)clEnum.cEnum.OfferingTypeEnum.AcademicCourse);
				_db.AddInParameter(cmd, "@academic_ind", DbType.Int32, 1);
				return _db.ExecuteReader(cmd);
			}
		}

		public IDataReader DepartmentGetListFsdPC(int deptType, string levNumCsv)
		{
			// levNumCsv is sent as one string, so a value such as "2,3" reaches @level_num as
			// written and the procedure must split it itself.
			using (var cmd = _db.GetStoredProcCommand("dbo.pd_staff_faculty_depts_ddl"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@dept_type", DbType.Int32, deptType);
				_db.AddInParameter(cmd, "@level_num", DbType.String, levNumCsv);
				return _db.ExecuteReader(cmd);
			}
		}

		#region SCHOOLLEVEL

		/// <summary>
		/// Return list of all school levels
		/// </summary>
		public IDataReader SchoolLevelGetList(int loggedInUserId)
		{
			// Returns the school's levels for a drop-down list; the user id argument is never
			// sent.
			using (var cmd = _db.GetStoredProcCommand("dbo.ddlb_school_level"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				return _db.ExecuteReader(cmd);
			}
		}

		/// <summary>
		/// Return all of the available SchoolOfferingTYpes
		/// </summary>
		public IDataReader SchoolLevelOfferingTypeList()
		{
			using (var cmd = _db.GetStoredProcCommand("dbo.ddlb_offering_type"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				return _db.ExecuteReader(cmd);
			}
		}

		/// <summary>
		/// Return all of the SchoolLevels and their GradeLevels
		/// </summary>
		public IDataReader SchoolLevelsAndGradeLevelsList()
		{
			// One reader carries levels together with their grade levels, so the caller groups the
			// rows itself.
			using (var cmd = _db.GetStoredProcCommand("dbo.school_levels_and_grade_levels_list"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				return _db.ExecuteReader(cmd);
			}
		}

		/// <summary>
		/// Return a School Level by ID
		/// </summary>
		public IDataReader SchoolLevelGet(int schoolLevelID)
		{
			// The school level id is passed as @level_num, the same key that SchoolLevelSave reads
			// back.
			using (var cmd = _db.GetStoredProcCommand("dbo.pd_school_level_prep"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@level_num", DbType.Int32, schoolLevelID);
				return _db.ExecuteReader(cmd);
			}
		}

		/// <summary>
		/// Insert new or update a School Level and return the ID
		/// </summary>
		public int SchoolLevelSave(int loggedInUser, ISchoolLevel schoolLevel)
		{
			// Offering types travel as a comma list of their enum integer values, so types 1 and 3
			// become "1,3"; a null collection or an empty one both become "".
			var offeringTypes = schoolLevel.OfferingTypes != null
				? string.Join(",", schoolLevel.OfferingTypes.Select(n => (int)n))
				: "";
			using (var cmd = _db.GetStoredProcCommand("dbo.pd_schoollevel_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				// @level_num is both input and output: the current ID goes in, and the procedure
				// returns the key of the row it inserted or updated.
				_db.AddInOutParameter(cmd, "@level_num", DbType.Int32, schoolLevel.ID);
				_db.AddInParameter(cmd, "@level_description", DbType.String, schoolLevel.Name);
				_db.AddInParameter(cmd, "@level_abbreviation", DbType.String, schoolLevel.Abbreviation);
				_db.AddInParameter(cmd, "@organize_by", DbType.Int16, schoolLevel.OrganizeBy);
				_db.AddInParameter(cmd, "@sort_order", DbType.Int32, schoolLevel.SortOrder);
				_db.AddInParameter(cmd, "@offering_list", DbType.String, offeringTypes);
				_db.AddInParameter(cmd, "@record_final_grades", DbType.Boolean, schoolLevel.RecordFinalGrades);
				_db.AddInParameter(cmd, "@allow_faculty_managecourses", DbType.Boolean, schoolLevel.FacultyCanManageCourses);
				_db.AddInParameter(cmd, "@allow_parent_managecourses", DbType.Boolean, schoolLevel.ParentsCanManageCourses);
				_db.AddInParameter(cmd, "@allow_student_managecourses", DbType.Boolean, schoolLevel.StudentsCanManageCourses);
				_db.AddInParameter(cmd, "@allow_faculty_manage_roster", DbType.Boolean, schoolLevel.FacultyCanManageRoster);
				_db.AddInParameter(cmd, "@allow_faculty_edit_section_ident", DbType.Boolean, schoolLevel.FacultyCanEditSectionIdentifier);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
				// @return is declared as a 200-character output string, which the procedure sets
				// to report a conflict.
				_db.AddOutParameter(cmd, "@return", DbType.String, 200);
				_db.ExecuteNonQuery(cmd);
				// An unset output comes back as DBNull, and the as-string cast turns it into null;
				// any actual string, even an empty one, counts as a failure.
				var rv = _db.GetParameterValue(cmd, "@return") as string;
				if (rv != null)
				{
					// The exception carries the message key ERR_SCHOOLNAMES_UNIQUE, and
					// schoolLevel.ID keeps its old value because the assignment below is never
					// reached.
					throw new ArgumentException("ERR_SCHOOLNAMES_UNIQUE");
				}
				// The passed-in object is updated in place, so the caller's schoolLevel holds the
				// saved key as well as receiving it as the return value.
				schoolLevel.ID = _db.GetParameterValueOrDefault<int>(cmd, "@level_num");
				return schoolLevel.ID.Value;
			}
		}
		#endregion SCHOOLLEVEL

		#region SCHOOLGRADELEVEL

		/// <summary>
		/// Return a GradeLevel by ID
		/// </summary>
		public IDataReader GradeLevelGet(int gradeLevelID)
		{
			using (var cmd = _db.GetStoredProcCommand("pd_grade_level_prep"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@grade_id", DbType.Int32, gradeLevelID);
				return _db.ExecuteReader(cmd);
			}
		}

		/// <summary>
		/// Insert new GradeLevel and return the ID
		/// </summary>
		public int GradeLevelAdd(int loggedInUser, quateBex.nBusObjInterfaces.nSchoolInfo.IGradeLevelDetail gradeLevel)
		{
			// Creates the grade level; unlike the update path it sends no @inactive flag, so the
			// procedure's default decides that value for new rows.
			using (var cmd = _db.GetStoredProcCommand("dbo.pd_grade_level_add"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@level_num", DbType.Int32, gradeLevel.SchoolLevelID);
				_db.AddInParameter(cmd, "@greeting", DbType.String, gradeLevel.Greeting);
				_db.AddInParameter(cmd, "@sort_order", DbType.Int32, gradeLevel.SortOrder);
				_db.AddInParameter(cmd, "@adm_ind", DbType.Boolean, gradeLevel.AllowInquiryEntry);
				_db.AddInParameter(cmd, "@publish_directory_ind", DbType.Boolean, gradeLevel.PublishOnline);
				_db.AddInParameter(cmd, "@transitional", DbType.Boolean, gradeLevel.Transitional);
				_db.AddInParameter(cmd, "@grade_level_name_id", DbType.Int32, gradeLevel.GradeLevelNameId);
				_db.AddInParameter(cmd, "@promote_grade_level_id", DbType.Int32, gradeLevel.PromoteToGradeLevelId);
				_db.AddInParameter(cmd, "@promote_to_code", DbType.Byte, gradeLevel.PromoteToCode);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
				#pragma warning disable CS0618
				// LevelNumber is still sent as @grade_level_deprecated, so the procedure keeps
				// receiving the old numbering alongside GradeLevelNameId.
				_db.AddInParameter(cmd, "@grade_level_deprecated", DbType.Int32, gradeLevel.LevelNumber);
				#pragma warning restore CS0618
				_db.AddOutParameter(cmd, "@grade_id", DbType.Int32, 4);
				_db.ExecuteNonQuery(cmd);
				// The new key comes only from the @grade_id output; if the procedure leaves it as
				// DBNull, Convert.ToInt32 throws InvalidCastException and no id is returned.
				return Convert.ToInt32(_db.GetParameterValue(cmd, "@grade_id"));
			}
		}

		/// <summary>
		/// Update GradeLevel
		/// </summary>
		public int GradeLevelUpdate(int loggedInUser, quateBex.nBusObjInterfaces.nSchoolInfo.IGradeLevelDetail gradeLevel)
		{
			// Binds the same fields as GradeLevelAdd plus the existing id and the inactive flag.
			using (var cmd = _db.GetStoredProcCommand("dbo.pd_grade_level_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@grade_id", DbType.String, gradeLevel.ID);
				_db.AddInParameter(cmd, "@level_num", DbType.Int32, gradeLevel.SchoolLevelID);
				_db.AddInParameter(cmd, "@greeting", DbType.String, gradeLevel.Greeting);
				_db.AddInParameter(cmd, "@sort_order", DbType.Int32, gradeLevel.SortOrder);
				_db.AddInParameter(cmd, "@adm_ind", DbType.Boolean, gradeLevel.AllowInquiryEntry);
				_db.AddInParameter(cmd, "@publish_directory_ind", DbType.Boolean, gradeLevel.PublishOnline);
				_db.AddInParameter(cmd, "@transitional", DbType.Boolean, gradeLevel.Transitional);
				_db.AddInParameter(cmd, "@inactive", DbType.Boolean, gradeLevel.Inactive);
				_db.AddInParameter(cmd, "@grade_level_name_id", DbType.Int32, gradeLevel.GradeLevelNameId);
				_db.AddInParameter(cmd, "@promote_grade_level_id", DbType.Int32, gradeLevel.PromoteToGradeLevelId);
				_db.AddInParameter(cmd, "@promote_to_code", DbType.Byte, gradeLevel.PromoteToCode);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
				#pragma warning disable CS0618
				_db.AddInParameter(cmd, "@grade_level_deprecated", DbType.Int32, gradeLevel.LevelNumber);
				#pragma warning restore CS0618
				_db.ExecuteNonQuery(cmd);
				// Always returns 0 and reads nothing back; a failure in the procedure surfaces
				// only as an exception from ExecuteNonQuery.
				return 0;
			}
		}

		/// <summary>
		/// Delete GradeLevel
		/// </summary>
		public int GradeLevelDelete(int loggedInUser, quateBex.nBusObjInterfaces.nSchoolInfo.IGradeLevelDetail gradeLevel)
		{
			// Deletion needs only the id and the modifying user; the rest of gradeLevel is never
			// read.
			using (var cmd = _db.GetStoredProcCommand("dbo.pd_grade_level_del"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@grade_id", DbType.String, gradeLevel.ID);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
				_db.ExecuteNonQuery(cmd);
				// As with the update, 0 comes back whatever happens in the procedure, unless an
				// exception is thrown.
				return 0;
			}
		}

		#endregion SCHOOLGRADELEVEL

		#region SchoolAddress

		/// <summary>
		/// Return a School Address by ID
		/// </summary>
		public IDataReader SchoolAddressGet(int schoolLevelId)
		{
			// The address is looked up by school level rather than by its own id: schoolLevelId is
			// bound to @level_num, so each level has its own address.
			using (var cmd = _db.GetStoredProcCommand("dbo.pd_school_address_prep"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@level_num", DbType.Int32, schoolLevelId);
				return _db.ExecuteReader(cmd);
			}
		}

		#endregion

		#endregion

        public void SaveDefaultPersonaId(int schoolId, int userId, int? newPersonaId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_default_persona_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@persona_id", DbType.Int32, newPersonaId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        public int UserViewedSave(int schoolId, int viewerId, int pk, int? viewType, int? pfTaskId, int? pfRoleGroupId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.user_recent_views_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);
                _db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
                if (viewType.HasValue)
                {
                    _db.AddInParameter(cmd, "@view_type", DbType.Int32, viewType);
                }
                if (pfTaskId.HasValue)
                {
                    _db.AddInParameter(cmd, "@pf_task_id", DbType.Int32, pfTaskId);
                }
                if (pfRoleGroupId.HasValue)
                {
                    _db.AddInParameter(cmd, "@pf_role_group_id", DbType.Int32, pfRoleGroupId);
                }
                _db.ExecuteNonQuery(cmd);
                return 1;
            }
        }

        public void UserMaintainGroups(int schoolId, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_groups_data_user_maintain"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Return the featured media this user is able to see on the school home page - a paged list.
        /// </summary>
        public IDataReader MediaFeaturedGet(int loggedInUserId, int schoolid, int? startAt, int? endAt)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_media_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolid);
                if (startAt.HasValue)
                {
                    _db.AddInParameter(cmd, "@start_at_item", DbType.Int32, startAt);
                }
                if (endAt.HasValue)
                {
                    _db.AddInParameter(cmd, "@end_at_item", DbType.Int32, endAt);
                }
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        public void EnrollTeacherInSchoolYear(int schoolId, int userId, string change_xml, int last_modify_user_id)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_employee_change_pre_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@change", DbType.Boolean, true);
                _db.AddInParameter(cmd, "@change_effective_immediately", DbType.Boolean, true);
                _db.AddInParameter(cmd, "@change_effective_date", DbType.DateTime, cNull.GetNull(cNull.NullDate));
                _db.AddInParameter(cmd, "@change_xml", DbType.String, change_xml);
                _db.AddInParameter(cmd, "@withdraw", DbType.Boolean, false);
                _db.AddInParameter(cmd, "@withdraw_effective_immediately", DbType.Boolean, false);
                _db.AddInParameter(cmd, "@withdraw_effective_date", DbType.DateTime, cNull.GetNull(cNull.NullDate));
                _db.AddInParameter(cmd, "@withdraw_xml", DbType.String, cNull.GetNull("<employeechange />"));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.AddInParameter(cmd, "@modified_by", DbType.String, "");
                _db.ExecuteNonQuery(cmd);
            }
        }

        public IDataReader EnrollmentsGetById(int schoolId, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_registration_student_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(cmd);
            }
        }
	}
}
