/*
 * Each method wraps one stored procedure: it adds the current school's SchoolId as @school_id,
 * copies its arguments into typed parameters and runs the procedure through the shared _db object.
 * Read methods return either an open IDataReader, which the caller must close, or a filled
 * DataSet. Write methods return nothing, a scalar or a reader from the procedure. Assignment
 * records are written by AssignmentSave or Assignment2Save, posted to sections by
 * Assignmnet2SectionsAdd, and then flagged by AssignmentIndexPublishOption. The drop-box methods
 * read, save and remove student submissions tied to an assignment index. The methods here share
 * only _db and SchoolId.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using nBusObjInterfaces = quateBex.nBusObjInterfaces;
using System.Data.SqlTypes;
using quateBex.nDalInterfaces;


namespace quateBex
{
	public partial class cSqlDataProvider : IDbDataProvider
	{
		#region Assignment

		#region Get Assignment
		/// <summary>
		/// Get assignments
		/// </summary>
		/// <param name="userId">Login user id</param>
		/// <param name="primaryKey">
		/// If provided, load only 1 assignment.
		/// </param>
		/// <param name="includeGroups">
		/// Comma limited list of group ids.
		/// </param>
		/// <param name="showAllUserGroups">
		/// For student now only. Ignore if provided for others.
		/// </param>
		/// <param name="startDate">Display start date</param>
		/// <param name="endDate">Display end date</param>
		/// <returns></returns>
		public IDataReader AssignmentsGet(int userId, int? primaryKey,
			string includeGroups, bool showAllUserGroups,
			int dateFilterType,
			DateTime? startDate, DateTime? endDate,
			int loggedInUserId)
		{
			// Each call builds a fresh stored-procedure command and adds its parameters by name;
			// the using block disposes the command once the procedure has run.
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vAssignment"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
				// @association_id is always sent as 1 here and in AssignmentsGetByPresetId, while
				// AssignmentDefaultTimeGet takes it as an argument.
				_db.AddInParameter(dbCommand, "@association_id", DbType.Int32, 1);
				_db.AddInParameter(dbCommand, "@pk", DbType.Int32, cNull.GetNull(primaryKey));
				_db.AddInParameter(dbCommand, "@include_groups", DbType.String, cNull.GetNull(includeGroups));
				_db.AddInParameter(dbCommand, "@all_users_groups", DbType.Boolean, cNull.GetNull(showAllUserGroups));
				// dateFilterType goes in as given, while the optional key, group list and dates
				// pass through cNull.GetNull.
				_db.AddInParameter(dbCommand, "@dateFilterType", DbType.Int32, dateFilterType);
				_db.AddInParameter(dbCommand, "@sDate", DbType.DateTime, cNull.GetNull(startDate));
				_db.AddInParameter(dbCommand, "@eDate", DbType.DateTime, cNull.GetNull(endDate));
				_db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
				// Enterprise Library opens the connection for ExecuteReader and ties it to the
				// reader, so the reader stays usable after the command is disposed; the caller
				// owns it and must close or dispose it to release the connection.
				return _db.ExecuteReader(dbCommand);
			}
		}

		/// <summary>
		/// Reads default times for the listed sections of one content item in a school year through
		/// dbo.cm_default_times_get, returning an open reader for the caller to close.
		/// </summary>
		public IDataReader AssignmentDefaultTimeGet(int schoolId,
			int associationId,
			string schoolYearLabel,
			int contentId,
			string sectionList)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_default_times_get"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
				_db.AddInParameter(dbCommand, "@association_id", DbType.Int32, associationId);
				_db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
				_db.AddInParameter(dbCommand, "@content_id", DbType.Int32, contentId);
				// @section_list is typed Xml, so sectionList must be well-formed XML text for the
				// server to accept it; unlike the optional values elsewhere, it skips
				// cNull.GetNull.
				_db.AddInParameter(dbCommand, "@section_list", DbType.Xml, sectionList);
				return _db.ExecuteReader(dbCommand);
			}
		}

		/// <summary>
		/// Works like AssignmentsGet but calls dbo.vAssignmentCalendar and adds a preset, view and
		/// grouping choices, a custom filter, a school year and an enrollment switch.
		/// ExecuteDataSet reads every result set into tables and closes the connection before
		/// returning, so unlike the reader methods the caller holds no open connection.
		/// </summary>
		public DataSet AssignmentsGetByPresetId(int presetId, int userId, int? primaryKey,
			string includeGroups, bool showAllUserGroups,
			int viewBy, int groupBy,
			DateTime? startDate, DateTime? endDate,
			string customFilter,
			string schoolYearlabel,
			bool currentEnrollmentOnly,
			int loggedInUserId)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vAssignmentCalendar"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, presetId);
				_db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
				_db.AddInParameter(dbCommand, "@association_id", DbType.Int32, 1);
				_db.AddInParameter(dbCommand, "@pk", DbType.Int32, cNull.GetNull(primaryKey));
				_db.AddInParameter(dbCommand, "@include_groups", DbType.String, cNull.GetNull(includeGroups));
				_db.AddInParameter(dbCommand, "@all_users_groups", DbType.Boolean, cNull.GetNull(showAllUserGroups));
				_db.AddInParameter(dbCommand, "@viewBy", DbType.Int32, viewBy);
				_db.AddInParameter(dbCommand, "@groupBy", DbType.Int32, groupBy);
				_db.AddInParameter(dbCommand, "@sDate", DbType.DateTime, cNull.GetNull(startDate));
				_db.AddInParameter(dbCommand, "@eDate", DbType.DateTime, cNull.GetNull(endDate));
				_db.AddInParameter(dbCommand, "@custom_filter", DbType.String, cNull.GetNull(customFilter));
				_db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(schoolYearlabel));
				_db.AddInParameter(dbCommand, "@current_enrollment_only", DbType.Boolean, cNull.GetNull(currentEnrollmentOnly));
				_db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
				return _db.ExecuteDataSet(dbCommand);
			}
		}

		#endregion

		#region Save Assignment

		/// <summary>
		/// Writes an assignment from IAssignment through dbo.cm_assignment_save. Assignment2Save
		/// calls the same procedure with these parameters plus assessment and discussion ones;
		/// because this method leaves those out, the call only succeeds if the procedure gives them
		/// defaults. Nothing is read back, so a newly created id is not returned here.
		/// </summary>
		public void AssignmentSave(nBusObjInterfaces.nAcademics.IAssignment assignment, int loggedInUserID)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_assignment_save"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignment.AssignmentID);
				_db.AddInParameter(dbCommand, "@assignment_type_id", DbType.Int32, assignment.AssignmentTypeID);
				_db.AddInParameter(dbCommand, "@short_desc", DbType.String, cNull.GetNull(assignment.Brief));
				_db.AddInParameter(dbCommand, "@long_desc", DbType.String, cNull.GetNull(assignment.Detail));
				_db.AddInParameter(dbCommand, "@groups_xml", DbType.Xml, cNull.GetNull(assignment.GroupsXML));
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);
				_db.AddInParameter(dbCommand, "@inc_grade_book", DbType.Boolean, assignment.IncGradeBook);
				_db.AddInParameter(dbCommand, "@abbr_description", DbType.String, cNull.GetNull(assignment.AbbrDescription));
				// Points and factor use the two-argument cNull.GetNull overload with DBNull.Value
				// as its second argument, unlike the single-argument calls around them.
				_db.AddInParameter(dbCommand, "@max_points", DbType.Decimal, cNull.GetNull(assignment.MaxPoints, DBNull.Value));
				_db.AddInParameter(dbCommand, "@factor", DbType.Decimal, cNull.GetNull(assignment.Factor, DBNull.Value));
				_db.AddInParameter(dbCommand, "@extra_credit", DbType.Boolean, assignment.ExtraCredit);
				_db.AddInParameter(dbCommand, "@inc_cum_grade", DbType.Boolean, assignment.IncCumGrade);
				_db.AddInParameter(dbCommand, "@publish_grade", DbType.Boolean, assignment.PublishGrade);
				_db.AddInParameter(dbCommand, "@has_grades", DbType.Boolean, assignment.HasGrades);

				// The three drop-box settings are saved along with the whole assignment;
				// DropBoxSettingsSave can change them alone through a separate procedure.
				_db.AddInParameter(dbCommand, "@drop_box_ind", DbType.Boolean, assignment.DropBoxInd);
				_db.AddInParameter(dbCommand, "@drop_box_num_files", DbType.Int32, cNull.GetNull(assignment.DropBoxNumFiles));
				_db.AddInParameter(dbCommand, "@drop_box_late_time", DbType.DateTime,
					cNull.GetNull(assignment.DropBoxLateTime));
				_db.ExecuteNonQuery(dbCommand);
			}
		}
		public void Assignmnet2SectionsAdd(nBusObjInterfaces.nAcademics.IAssignment2 assignment, DateTime assigned, DateTime due, int loggedInUserId)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_assignment_index_save"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignment.AssignmentId);
				_db.AddInParameter(dbCommand, "@groups_xml", DbType.Xml, assignment.SectionAddXml);
				_db.AddInParameter(dbCommand, "@assigned_date", DbType.Date, cNull.GetNull(assigned.Date));
				_db.AddInParameter(dbCommand, "@assigned_time", DbType.DateTime, cNull.GetNull(assigned));
				_db.AddInParameter(dbCommand, "@due_date", DbType.Date, cNull.GetNull(due.Date));
				_db.AddInParameter(dbCommand, "@due_time", DbType.DateTime, cNull.GetNull(due));
				// The publish flags are fixed here as 1 and 0; AssignmentIndexPublishOption later
				// writes flags of the same names for a single assignment index through
				// dbo.cm_assignment_index_update.
				_db.AddInParameter(dbCommand, "@publish_ind", DbType.Int32, 1);
				_db.AddInParameter(dbCommand, "@publish_on_assigned_ind", DbType.Int32, 0);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
				_db.ExecuteNonQuery(dbCommand);
			}
		}

		/// <summary>
		/// Saves an IAssignment2 through the same dbo.cm_assignment_save as AssignmentSave. It
		/// sends matching parameters for the shared fields, followed by the score, attempt,
		/// assessment and discussion settings.
		/// </summary>
		public void Assignment2Save(nBusObjInterfaces.nAcademics.IAssignment2 assignment, int loggedInUserID)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_assignment_save"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignment.AssignmentId);
				_db.AddInParameter(dbCommand, "@assignment_type_id", DbType.Int32, assignment.AssignmentTypeId);
				_db.AddInParameter(dbCommand, "@short_desc", DbType.String, cNull.GetNull(assignment.ShortDescription));
				_db.AddInParameter(dbCommand, "@long_desc", DbType.String, cNull.GetNull(assignment.LongDescription));
				// GroupXml is typed Xml and must hold well-formed XML when set; it skips the
				// cNull.GetNull mapping used for the descriptions.
				_db.AddInParameter(dbCommand, "@groups_xml", DbType.Xml, assignment.GroupXml);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);
				_db.AddInParameter(dbCommand, "@inc_grade_book", DbType.Boolean, assignment.IncGradeBook);
				_db.AddInParameter(dbCommand, "@abbr_description", DbType.String, cNull.GetNull(assignment.AbbrDescription));
				_db.AddInParameter(dbCommand, "@max_points", DbType.Decimal, cNull.GetNull(assignment.MaxPoints, DBNull.Value));
				_db.AddInParameter(dbCommand, "@factor", DbType.Decimal, cNull.GetNull(assignment.Factor, DBNull.Value));
				_db.AddInParameter(dbCommand, "@extra_credit", DbType.Boolean, assignment.ExtraCredit);
				_db.AddInParameter(dbCommand, "@inc_cum_grade", DbType.Boolean, assignment.IncCumGrade);
				_db.AddInParameter(dbCommand, "@publish_grade", DbType.Boolean, assignment.PublishGrade);
				_db.AddInParameter(dbCommand, "@has_grades", DbType.Boolean, assignment.HasGrades);

				_db.AddInParameter(dbCommand, "@drop_box_ind", DbType.Boolean, assignment.DropboxInd);
				_db.AddInParameter(dbCommand, "@drop_box_num_files", DbType.Int32, cNull.GetNull(assignment.DropboxNumFiles));
				_db.AddInParameter(dbCommand, "@drop_box_late_time", DbType.DateTime,
					cNull.GetNull(assignment.DropboxLateTime));
				// MaxScore, MaxScoreInd, TimeToComplete and NumberOfAttempts go through
				// cNull.GetNull as Int32, while the boolean flags after them are sent as plain
				// values.
				_db.AddInParameter(dbCommand, "@max_score", DbType.Int32, cNull.GetNull(assignment.MaxScore));
				_db.AddInParameter(dbCommand, "@max_score_ind", DbType.Int32, cNull.GetNull(assignment.MaxScoreInd));
				_db.AddInParameter(dbCommand, "@time_to_complete", DbType.Int32, cNull.GetNull(assignment.TimeToComplete));
				_db.AddInParameter(dbCommand, "@num_attempts", DbType.Int32, cNull.GetNull(assignment.NumberOfAttempts));
				_db.AddInParameter(dbCommand, "@randomize_questions", DbType.Boolean, assignment.RandomizeQuestions);
				_db.AddInParameter(dbCommand, "@assessment_ind", DbType.Boolean, assignment.AssessmentInd);
				_db.AddInParameter(dbCommand, "@questions_together", DbType.Boolean, assignment.QuestionsTogether);
				_db.AddInParameter(dbCommand, "@discussion_ind", DbType.Boolean, assignment.DiscussionInd);
				_db.AddInParameter(dbCommand, "@share_discussion", DbType.Boolean, assignment.ShareDiscussion);
				_db.AddInParameter(dbCommand, "@show_discussion_ind", DbType.Boolean, assignment.AlwaysShowDiscussion);
				_db.AddInParameter(dbCommand, "@allow_discussion_attachment", DbType.Boolean, assignment.AllowDiscussionAttach);
				_db.AddInParameter(dbCommand, "@embed_text", DbType.String, assignment.Embed);
				_db.ExecuteNonQuery(dbCommand);
			}
		}



		#endregion

		#region Drop box

		/// <summary>
		/// Lists drop-box assignments for a faculty user's section in a school year. Current and
		/// viewBy are passed straight through, and callingAssignmentID is the only argument sent
		/// through cNull.GetNull. The caller must close the returned reader.
		/// </summary>
		public IDataReader DropBoxAssignmentsGet(int facultyUserID, string schoolYearLabel, Boolean Current, Int32 sectionID, int callingAssignmentID, int viewBy)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_drop_box_assignment_get"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@faculty_user_id", DbType.Int32, facultyUserID);
				_db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
				_db.AddInParameter(dbCommand, "@current_ind", DbType.Boolean, Current);
				_db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
				_db.AddInParameter(dbCommand, "@alt_assignment_id", DbType.Int32, cNull.GetNull(callingAssignmentID));
				_db.AddInParameter(dbCommand, "@view_by", DbType.Int32, viewBy);
				return _db.ExecuteReader(dbCommand);
			}
		}

		/// <summary>
		/// Uses the same filters as DropBoxAssignmentsGet plus one assignmentID, read through
		/// dbo.si_drop_box_view. The three-argument overload of this name further down calls
		/// dbo.si_drop_box_submitted instead, so the two overloads return different procedures'
		/// results.
		/// </summary>
		public IDataReader DropBoxSubmissionsGet(int facultyUserID, string schoolYearLabel, Boolean Current, Int32 sectionID, int assignmentID, int callingAssignmentID, int viewBy)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_drop_box_view"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@faculty_user_id", DbType.Int32, facultyUserID);
				_db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
				_db.AddInParameter(dbCommand, "@current_ind", DbType.Boolean, Current);
				_db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
				_db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignmentID);
				_db.AddInParameter(dbCommand, "@alt_assignment_id", DbType.Int32, cNull.GetNull(callingAssignmentID));
				_db.AddInParameter(dbCommand, "@view_by", DbType.Int32, viewBy);
				return _db.ExecuteReader(dbCommand);
			}
		}

		/// <summary>
		/// Saves one student submission through dbo.si_drop_box_save and returns the integer the
		/// procedure selects. ExecuteScalar takes the first column of the first row.
		/// Convert.ToInt32 turns a null result (no rows) into 0 and throws InvalidCastException on
		/// a database NULL, so a return of 0 means no row came back.
		/// </summary>
		public int DropBoxSave(nBusObjInterfaces.nAcademics.IAssignmentSubmission submission, int loggedInUserID)
		{
			int result;
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_drop_box_save"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@drop_box_id", DbType.Int32, cNull.GetNull(submission.DropBoxID));
				_db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, submission.StudentUserID);
				_db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, submission.AssignmentIndexID);
				_db.AddInParameter(dbCommand, "@ready_ind", DbType.Boolean, submission.ReadyInd);
				_db.AddInParameter(dbCommand, "@detail", DbType.String, cNull.GetNull(submission.Detail));
				// FileDetail is typed Xml, so when set it must be well-formed XML text.
				_db.AddInParameter(dbCommand, "@file_detail", DbType.Xml, cNull.GetNull(submission.FileDetail));
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);

				// The result is assigned inside the using block and returned after it, so the
				// command is already disposed when the value leaves the method.
				result = Convert.ToInt32(_db.ExecuteScalar(dbCommand));
			}
			return result;
		}

		/// <summary>
		/// Reads one submission by its drop-box id through dbo.si_drop_box_student_view; the reader
		/// stays open until the caller closes it.
		/// </summary>
		public IDataReader DropBoxGet(int dropBoxID)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_drop_box_student_view"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@drop_box_id", DbType.Int32, dropBoxID);
				return _db.ExecuteReader(dbCommand);
			}
		}

		/// <summary>
		/// Returns, as text, the folder value that dbo.pd_user_folder_get yields for a user.
		/// ExecuteScalar takes the first column of the first row. A database NULL, or no row at all,
		/// gives an empty string.
		/// </summary>
		public string DropBoxFolderGet(int studentUserID)
		{
			string result;
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_folder_get"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@user_id", DbType.Int32, studentUserID);
				result = Convert.ToString(this._db.ExecuteScalar(dbCommand));
			}
			return result;
		}
		/// <summary>
		/// Lists the students for one assignment in a faculty user's section and school year
		/// through dbo.si_drop_box_student_get; unlike the two queries above, it takes no viewBy or
		/// calling assignment.
		/// </summary>
		public IDataReader DropBoxStudentsGet(int facultyUserID, string schoolYearLabel, Boolean current, Int32 sectionID, int assignmentID)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_drop_box_student_get"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@faculty_user_id", DbType.Int32, facultyUserID);
				_db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
				_db.AddInParameter(dbCommand, "@current_ind", DbType.Boolean, current);
				_db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
				_db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignmentID);
				return _db.ExecuteReader(dbCommand);
			}
		}



		/// <summary>
		/// Removes one drop-box file through dbo.si_drop_box_remove and records who made the
		/// change; AssignmentDropBoxRemove further down calls the same procedure with the same
		/// three parameters.
		/// </summary>
		public void DropBoxFileDelete(int dropBoxFileID, int loggedInUserID)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_drop_box_remove"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@drop_box_file_id", DbType.Int32, dropBoxFileID);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);
				_db.ExecuteNonQuery(dbCommand);
			}
		}


		/// <summary>
		/// This three-argument overload lists submissions for an assignment in a section as seen by
		/// viewerId. It calls dbo.si_drop_box_submitted rather than the dbo.si_drop_box_view used
		/// by the seven-argument overload above.
		/// </summary>
		public IDataReader DropBoxSubmissionsGet(int assignmentID, int sectionID, int viewerId)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_drop_box_submitted"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignmentID);
				_db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
				_db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerId);
				return _db.ExecuteReader(dbCommand);
			}
		}

		/// <summary>
		/// Changes only an assignment's drop-box settings through dbo.cm_assignment_drop_box_save,
		/// whereas AssignmentSave and Assignment2Save send them with the whole record. It returns
		/// the procedure's reader, so the caller must close it even if it reads nothing.
		/// </summary>
		public IDataReader DropBoxSettingsSave(int assignmentId, int dbInd, int numFiles, DateTime lateTime, int modifiedById)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_assignment_drop_box_save"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignmentId);
				_db.AddInParameter(dbCommand, "@drop_box_ind", DbType.Int32, dbInd);
				_db.AddInParameter(dbCommand, "@drop_box_num_files", DbType.Int32, numFiles);
				// lateTime goes in as DbType.Time here, while the full-save methods send the late
				// time as DbType.DateTime.
				_db.AddInParameter(dbCommand, "@drop_box_late_time", DbType.Time, lateTime);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifiedById);
				return _db.ExecuteReader(dbCommand);
			}
		}

		/// <summary>
		/// Stores an external id string against one drop-box file; externalId is passed without the
		/// cNull.GetNull mapping.
		/// </summary>
		public void DropBoxExternalIdSave(int dropBoxFileId, string externalId)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_drop_box_file_external_id_save"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@drop_box_file_id", DbType.Int32, dropBoxFileId);
				_db.AddInParameter(dbCommand, "@external_id", DbType.String, externalId);
				_db.ExecuteNonQuery(dbCommand);
			}
		}

		#endregion


		#region Assignment Center

		/// <summary>
		/// Sets the publish flags on one assignment index. Each flag is handled on its own: a flag
		/// with a value is sent as that value, and an unset flag gets cNull.GetNull(false), so a
		/// call may set one flag and leave the other unset. The caller must close the returned
		/// reader.
		/// </summary>
		public IDataReader AssignmentIndexPublishOption(int assignIndexId, bool? publishInd, bool? publishOnAssignInd, int modifiedById)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_assignment_index_update"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignIndexId);
				_db.AddInParameter(dbCommand, "@publish_ind", DbType.Boolean, publishInd.HasValue ? publishInd.Value : cNull.GetNull(false));
				_db.AddInParameter(dbCommand, "@publish_on_assigned_ind", DbType.Boolean, publishOnAssignInd.HasValue ? publishOnAssignInd.Value : cNull.GetNull(false));
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifiedById);
				return _db.ExecuteReader(dbCommand);
			}
		}

		#endregion

		#region Assignment drop box

		/// <summary>
		/// Saves a submission through the same dbo.si_drop_box_save as DropBoxSave, but it takes
		/// separate arguments instead of an IAssignmentSubmission. It returns the procedure's
		/// output as a reader rather than a converted scalar, and only dropBoxId goes through
		/// cNull.GetNull.
		/// </summary>
		public IDataReader AssignmentDropBoxSave(int? dropBoxId, int studentUserId, int assignIndexId, bool readyInd, string detail, string fileDetail, int modifiedById)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_drop_box_save"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@drop_box_id", DbType.Int32, cNull.GetNull(dropBoxId));
				_db.AddInParameter(dbCommand, "student_user_id", DbType.Int32, studentUserId);
				_db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignIndexId);
				_db.AddInParameter(dbCommand, "@ready_ind", DbType.Boolean, readyInd);
				_db.AddInParameter(dbCommand, "@detail", DbType.String, detail);
				_db.AddInParameter(dbCommand, "@file_detail", DbType.String, fileDetail);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifiedById);
				return _db.ExecuteReader(dbCommand);
			}
		}

		/// <summary>
		/// Makes the same call as DropBoxFileDelete: dbo.si_drop_box_remove with the school, the
		/// file id and the modifying user.
		/// </summary>
		public void AssignmentDropBoxRemove(int dropBoxFileId, int modifiedById)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_drop_box_remove"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@drop_box_file_id", DbType.Int32, dropBoxFileId);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifiedById);
				_db.ExecuteNonQuery(dbCommand);
			}
		}
		#endregion

		#endregion
	}
}
