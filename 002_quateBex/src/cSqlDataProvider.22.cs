/*
 * Binds method arguments to stored procedure parameters for assignments, drop box submissions and
 * assignment calendar views, runs each procedure once, and returns what it produced: nothing, a
 * single scalar, a streaming IDataReader or a fully loaded DataSet. Each method builds its own
 * DbCommand from the shared _db object, adds @school_id from SchoolId first and then its own
 * parameters, and executes. Methods share no state beyond _db and SchoolId, so they can be called
 * in any order. Two procedures, si_drop_box_save and si_drop_box_remove, are each reached by two
 * methods that differ in argument shape or return type.
 */
namespace quateBex
{
    using nBusObjInterfaces.nCommunication;
    using nBusObjInterfaces.nMember;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using quateBex.nBusObjInterfaces.nAcademics;
    using quateBex.nBusObjInterfaces.nCommon;
    using quateBex.nBusObjInterfaces.nContent;
    using nDalInterfaces;
    using nProvider;
    using quateBex.nBusObjInterfaces;
    using System.Data.SqlTypes;
    using quateBex.nBusObjInterfaces.nFinancials;

    /// <summary>
    /// Public class cSqlDataProvider - sql method library of data access class
    /// </summary>
    public partial class cSqlDataProvider : cSqlDataProviderBase, IDbDataProvider, IDbDataProviderForAthletics,
        IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress,
        IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia,
        IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship,
        IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity,
        IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM,
        IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo,
        IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager,
        IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles,
        IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch,
        IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory,
        IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText,
        IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile,
        IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce,
        IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink,
        IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole,
        IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport,
        IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading,
        IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric,
        IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic,
        IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget,
        IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions,
        IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup,
        IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, 
        IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, 
        IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, 
        IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, 
        IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, 
        IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessment, 
        IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, 
        IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, 
        IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, 
        IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, 
        IDbDataProviderForGroupPageAccess,
        IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests,
        IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, 
        IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, 
        IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool, 
        IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes, IDbDataProviderForRegister,
        IDbDataProviderForDorm, IDbDataProviderForFinancials, IDbDataProviderForPaymentServices, 
        IDbDataProviderForCustomFields, IDbDataProviderForLti, IDbDataProviderForConduct, IDbDataProviderForFilterableViews,
        IDbDataProviderForAdvisory, IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings, 
        IDbDataProviderForSmartTuition, IDbDataProviderForSsatb
    {
        #region cm_assignment_save
        /// <summary>
        /// save assignment. encapsulate all the detail chunk of assignmnet into a class
        /// ,and cleanup all the sp parameters
        /// </summary>
        /// <param name="assignment"></param>
        /// <param name="loggedInUserID"></param>
        public void Assignment2Save(IAssignment2 assignment, int loggedInUserID)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_assignment_save");
            // The whole assignment is written in one procedure call: ids, descriptions, group XML,
            // grading flags, drop box, assessment, discussion and LTI options all go in together.
            // Adding a field to IAssignment2 that must be persisted means adding its parameter
            // here as well.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignment.AssignmentId);
            _db.AddInParameter(dbCommand, "@assignment_type_id", DbType.Int32, assignment.AssignmentTypeId);
            // ShortDescription, LongDescription and AbbrDescription pass through cNull.GetNull
            // before binding. Embed, bound to @embed_text further down, is passed as given without
            // that call.
            _db.AddInParameter(dbCommand, "@short_desc", DbType.String, cNull.GetNull(assignment.ShortDescription));
            _db.AddInParameter(dbCommand, "@long_desc", DbType.String, cNull.GetNull(assignment.LongDescription));
            // GroupXml is bound as DbType.Xml, so the server parses it as XML. The assignment's
            // groups travel in this one document rather than through separate calls.
            _db.AddInParameter(dbCommand, "@groups_xml", DbType.Xml, assignment.GroupXml);
            // The modifying user comes from the loggedInUserID argument, not from any property on
            // the assignment object, so the caller decides who is recorded.
            _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);
            _db.AddInParameter(dbCommand, "@inc_grade_book", DbType.Boolean, assignment.IncGradeBook);
            _db.AddInParameter(dbCommand, "@abbr_description", DbType.String, cNull.GetNull(assignment.AbbrDescription));
            // MaxPoints is wrapped in a nullable decimal and passed to cNull.GetNull with
            // DBNull.Value as the second argument. Factor on the next line follows the same
            // pattern, and both are bound as DbType.Decimal.
            _db.AddInParameter(dbCommand, "@max_points", DbType.Decimal, cNull.GetNull(new decimal?(assignment.MaxPoints), DBNull.Value));
            _db.AddInParameter(dbCommand, "@factor", DbType.Decimal, cNull.GetNull(new decimal?(assignment.Factor), DBNull.Value));
            _db.AddInParameter(dbCommand, "@extra_credit", DbType.Boolean, assignment.ExtraCredit);
            _db.AddInParameter(dbCommand, "@inc_cum_grade", DbType.Boolean, assignment.IncCumGrade);
            _db.AddInParameter(dbCommand, "@publish_grade", DbType.Boolean, assignment.PublishGrade);
            _db.AddInParameter(dbCommand, "@has_grades", DbType.Boolean, assignment.HasGrades);
            _db.AddInParameter(dbCommand, "@drop_box_ind", DbType.Boolean, assignment.DropboxInd);
            // The drop box file count and late time go through cNull.GetNull like the other
            // optional values. The late time is bound as DbType.DateTime here, while
            // DropBoxSettingsSave binds its late time as DbType.Time.
            _db.AddInParameter(dbCommand, "@drop_box_num_files", DbType.Int32, cNull.GetNull(assignment.DropboxNumFiles));
            _db.AddInParameter(dbCommand, "@drop_box_late_time", DbType.DateTime, cNull.GetNull(assignment.DropboxLateTime));
            _db.AddInParameter(dbCommand, "@max_score", DbType.Int32, cNull.GetNull(assignment.MaxScore));
            // @max_score_ind is bound as Int32, while the other indicator flags in this call are
            // Boolean, so MaxScoreInd is sent as a number.
            _db.AddInParameter(dbCommand, "@max_score_ind", DbType.Int32, cNull.GetNull(assignment.MaxScoreInd));
            _db.AddInParameter(dbCommand, "@time_to_complete", DbType.Int32, cNull.GetNull(assignment.TimeToComplete));
            _db.AddInParameter(dbCommand, "@num_attempts", DbType.Int32, cNull.GetNull(assignment.NumberOfAttempts));
            // The assessment switches on this line and the next two are plain booleans bound
            // directly, with no cNull.GetNull call, so they always carry true or false.
            _db.AddInParameter(dbCommand, "@randomize_questions", DbType.Boolean, assignment.RandomizeQuestions);
            _db.AddInParameter(dbCommand, "@assessment_ind", DbType.Boolean, assignment.AssessmentInd);
            _db.AddInParameter(dbCommand, "@questions_together", DbType.Boolean, assignment.QuestionsTogether);
            _db.AddInParameter(dbCommand, "@discussion_ind", DbType.Boolean, assignment.DiscussionInd);
            _db.AddInParameter(dbCommand, "@share_discussion", DbType.Boolean, assignment.ShareDiscussion);
            // Property and parameter names differ here. AlwaysShowDiscussion feeds
            // @show_discussion_ind, AllowDiscussionAttach feeds @allow_discussion_attachment, and
            // SaveForLater feeds @allow_pause. Keep this mapping intact when renaming either side.
            _db.AddInParameter(dbCommand, "@show_discussion_ind", DbType.Boolean, assignment.AlwaysShowDiscussion);
            _db.AddInParameter(dbCommand, "@allow_discussion_attachment", DbType.Boolean, assignment.AllowDiscussionAttach);
            _db.AddInParameter(dbCommand, "@embed_text", DbType.String, assignment.Embed);
            _db.AddInParameter(dbCommand, "@allow_pause", DbType.Boolean, assignment.SaveForLater);
            // The two LTI parameters are added only when their property is non-null. When a
            // property is null, no parameter is sent at all, which leaves the value to whatever
            // the procedure declares for an omitted argument rather than passing an explicit
            // database null.
            if (assignment.LtiProviderId != null)
                _db.AddInParameter(dbCommand, "@lti_provider_id", DbType.Int32, cNull.GetNull(assignment.LtiProviderId));
            if (assignment.LtiToolId != null)
                _db.AddInParameter(dbCommand, "@lti_tool_id", DbType.Int32, cNull.GetNull(assignment.LtiToolId));
            // The affected-row count from ExecuteNonQuery is discarded, so this method gives the
            // caller no sign of whether a row was inserted, updated or left unchanged.
            _db.ExecuteNonQuery(dbCommand);
        }
        #endregion

        #region si_drop_box_assignment_get
        /// <summary>
        /// get drop box assignment
        /// </summary>
        /// <param name="facultyUserID"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="Current"></param>
        /// <param name="sectionID"></param>
        /// <param name="callingAssignmentID"></param>
        /// <param name="viewBy"></param>
        /// <returns></returns>
        public IDataReader DropBoxAssignmentsGet(int facultyUserID, string schoolYearLabel, bool Current, int sectionID, int callingAssignmentID, int viewBy)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.si_drop_box_assignment_get");
            // The faculty user, school year label, current flag and section narrow the list.
            // viewBy is passed through unchanged as @view_by.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@faculty_user_id", DbType.Int32, facultyUserID);
            _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
            _db.AddInParameter(dbCommand, "@current_ind", DbType.Boolean, Current);
            _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
            // callingAssignmentID goes to @alt_assignment_id through cNull.GetNull, while the
            // section id is always sent as given. The seven-argument DropBoxSubmissionsGet uses
            // the same pattern.
            _db.AddInParameter(dbCommand, "@alt_assignment_id", DbType.Int32, cNull.GetNull(callingAssignmentID));
            _db.AddInParameter(dbCommand, "@view_by", DbType.Int32, viewBy);
            // The reader is returned unread. The caller owns it and should dispose it once done so
            // the underlying connection is released.
            return _db.ExecuteReader(dbCommand);
        }
        #endregion
        #region si_drop_box_view
        /// <summary>
        /// get drop box submissions
        /// </summary>
        /// <param name="facultyUserID"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="Current"></param>
        /// <param name="sectionID"></param>
        /// <param name="assignmentID"></param>
        /// <param name="callingAssignmentID"></param>
        /// <param name="viewBy"></param>
        /// <returns></returns>
        public IDataReader DropBoxSubmissionsGet(int facultyUserID, string schoolYearLabel, bool Current, int sectionID, int assignmentID, int callingAssignmentID, int viewBy)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.si_drop_box_view");
            // This overload takes the same faculty, year, current, section, calling-assignment and
            // view arguments as DropBoxAssignmentsGet, plus a specific assignmentID, and calls
            // si_drop_box_view. The three-argument overload of the same name calls
            // si_drop_box_submitted instead.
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
        #endregion
        #region si_drop_box_save
        /// <summary>
        /// save drop box details
        /// </summary>
        /// <param name="submission"></param>
        /// <param name="loggedInUserID"></param>
        /// <returns></returns>
        public int DropBoxSave(IAssignmentSubmission submission, int loggedInUserID)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.si_drop_box_save");
            // DropBoxID is the only key passed through cNull.GetNull. The student user id and
            // assignment index id are bound exactly as given.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@drop_box_id", DbType.Int32, cNull.GetNull(submission.DropBoxID));
            _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, submission.StudentUserID);
            _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, submission.AssignmentIndexID);
            _db.AddInParameter(dbCommand, "@ready_ind", DbType.Boolean, submission.ReadyInd);
            _db.AddInParameter(dbCommand, "@detail", DbType.String, cNull.GetNull(submission.Detail));
            // FileDetail is bound as DbType.Xml here, whereas AssignmentDropBoxSave sends the same
            // @file_detail parameter as DbType.String.
            _db.AddInParameter(dbCommand, "@file_detail", DbType.Xml, cNull.GetNull(submission.FileDetail));
            _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);
            // The result is the first column of the first row returned. If the procedure returns
            // no rows, ExecuteScalar yields null and Convert.ToInt32 turns that into 0. A database
            // null in that cell makes Convert.ToInt32 throw InvalidCastException.
            return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
        }
        #endregion
        #region si_drop_box_student_view
        /// <summary>
        /// get drop box submission (by student)
        /// </summary>
        /// <param name="dropBoxID"></param>
        /// <returns></returns>
        public IDataReader DropBoxGet(int dropBoxID)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.si_drop_box_student_view");
            // Looks up a single drop box record by its id within the current school and returns
            // the reader unread.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@drop_box_id", DbType.Int32, dropBoxID);
            return _db.ExecuteReader(dbCommand);
        }
        #endregion
        #region pd_user_folder_get
        /// <summary>
        /// get a store proce of user file folder
        /// </summary>
        /// <param name="studentUserID"></param>
        /// <returns></returns>
        public string DropBoxFolderGet(int studentUserID)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.pd_user_folder_get");
            // studentUserID is bound as @user_id. The folder value is the first column of the
            // first row, converted with ToString, so any typed result comes back as text.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, studentUserID);
            return Convert.ToString(_db.ExecuteScalar(dbCommand));
        }
        #endregion
        #region si_drop_box_student_get
        /// <summary>
        /// get drop box submission (by student)
        /// </summary>
        /// <param name="facultyUserID"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="current"></param>
        /// <param name="sectionID"></param>
        /// <param name="assignmentID"></param>
        /// <returns></returns>
        public IDataReader DropBoxStudentsGet(int facultyUserID, string schoolYearLabel, bool current, int sectionID, int assignmentID)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.si_drop_box_student_get");
            // Uses the same filters as the seven-argument DropBoxSubmissionsGet, minus the calling
            // assignment and view mode. The assignment id is required here and bound as given.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@faculty_user_id", DbType.Int32, facultyUserID);
            _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
            _db.AddInParameter(dbCommand, "@current_ind", DbType.Boolean, current);
            _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
            _db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignmentID);
            return _db.ExecuteReader(dbCommand);
        }
        #endregion
        #region si_drop_box_remove
        /// <summary>
        /// get a store proce of drop box remove file
        /// </summary>
        /// <param name="dropBoxFileID"></param>
        /// <param name="loggedInUserID"></param>
        /// <returns></returns>
        public void DropBoxFileDelete(int dropBoxFileID, int loggedInUserID)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.si_drop_box_remove");
            // Removes one drop box file by its file id, not by its drop box id.
            // AssignmentDropBoxRemove calls the same procedure with the same three parameters.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@drop_box_file_id", DbType.Int32, dropBoxFileID);
            _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);
            _db.ExecuteNonQuery(dbCommand);
        }
        #endregion
        #region si_drop_box_submitted
        /// <summary>
        /// get drop box submissions
        /// </summary>
        /// <param name="assignmentID"></param>
        /// <param name="sectionID"></param>
        /// <param name="viewerId"></param>
        /// <returns></returns>
        public IDataReader DropBoxSubmissionsGet(int assignmentID, int sectionID, int viewerId)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.si_drop_box_submitted");
            // The argument order is assignment, then section, which is the reverse of the
            // seven-argument overload's section, then assignment. viewerId goes to @viewer_id.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignmentID);
            _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
            _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerId);
            return _db.ExecuteReader(dbCommand);
        }
        #endregion

        #region cm_assignment_drop_box_save
        /// <summary>
        /// update/save drop box settings
        /// </summary>
        /// <param name="assignmentId"></param>
        /// <param name="dbInd"></param>
        /// <param name="numFiles"></param>
        /// <param name="lateTime"></param>
        /// <param name="modifiedById"></param>
        /// <returns></returns>
        public IDataReader DropBoxSettingsSave(int assignmentId, int dbInd, int numFiles, DateTime lateTime, int modifiedById)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.cm_assignment_drop_box_save");
            // dbInd is an int and is bound as Int32 to @drop_box_ind, whereas Assignment2Save
            // sends that parameter as Boolean. The file count is bound as given, without
            // cNull.GetNull.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignmentId);
            _db.AddInParameter(dbCommand, "@drop_box_ind", DbType.Int32, dbInd);
            _db.AddInParameter(dbCommand, "@drop_box_num_files", DbType.Int32, numFiles);
            _db.AddInParameter(dbCommand, "@drop_box_late_time", DbType.Time, lateTime);
            _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifiedById);
            // Although this method saves, it returns a reader. The caller must dispose it to
            // release the connection, and any rows the procedure sends back arrive through it.
            return _db.ExecuteReader(dbCommand);
        }
        #endregion

        #region si_drop_box_file_external_id_save
        /// <summary>
        /// Saves the external id for a dropbox file.
        /// </summary>
        /// <param name="dropBoxFileId">The drop box file identitifer.</param>
        /// <param name="externalId">The external identitifer</param>
        public void DropBoxExternalIdSave(int dropBoxFileId, string externalId)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.si_drop_box_file_external_id_save");
            // Records externalId against one drop box file. externalId is passed as given, with no
            // null conversion, and nothing is returned.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@drop_box_file_id", DbType.Int32, dropBoxFileId);
            _db.AddInParameter(dbCommand, "@external_id", DbType.String, externalId);
            _db.ExecuteNonQuery(dbCommand);
        }
        #endregion

        #region cm_assignment_index_update
        /// <summary>
        /// update assignment index
        /// </summary>
        /// <param name="assignIndexId"></param>
        /// <param name="publishInd"></param>
        /// <param name="publishOnAssignInd"></param>
        /// <param name="modifiedById"></param>
        /// <returns></returns>
        public IDataReader AssignmentIndexPublishOption(int assignIndexId, bool? publishInd, bool? publishOnAssignInd, int modifiedById)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.cm_assignment_index_update");
            // Works on an assignment index id rather than an assignment id, so it changes the
            // publish options of one indexed assignment entry.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignIndexId);
            // A null publishInd falls back through ?? to the value of cNull.GetNull(false), while
            // true or false is sent unchanged. The next line does the same for publishOnAssignInd
            // into @publish_on_assigned_ind.
            _db.AddInParameter(dbCommand, "@publish_ind", DbType.Boolean, publishInd ?? cNull.GetNull(false));
            _db.AddInParameter(dbCommand, "@publish_on_assigned_ind", DbType.Boolean, publishOnAssignInd ?? cNull.GetNull(false));
            _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifiedById);
            // The procedure's output comes back as an unread reader, which the caller must consume
            // or dispose.
            return _db.ExecuteReader(dbCommand);
        }
        #endregion

        #region si_drop_box_save
        /// <summary>
        /// save drop box files
        /// </summary>
        /// <param name="dropBoxId"></param>
        /// <param name="studentUserId"></param>
        /// <param name="assignIndexId"></param>
        /// <param name="readyInd"></param>
        /// <param name="detail"></param>
        /// <param name="fileDetail"></param>
        /// <param name="modifiedById"></param>
        /// <returns></returns>
        public IDataReader AssignmentDropBoxSave(int? dropBoxId, int studentUserId, int assignIndexId, bool readyInd,
            string detail, string fileDetail, int modifiedById)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.si_drop_box_save");
            // Calls the same procedure as DropBoxSave but takes loose arguments instead of an
            // IAssignmentSubmission. It returns the procedure's output as a reader rather than a
            // scalar, and only the nullable dropBoxId goes through cNull.GetNull.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@drop_box_id", DbType.Int32, cNull.GetNull(dropBoxId));
            _db.AddInParameter(dbCommand, "student_user_id", DbType.Int32, studentUserId);
            _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignIndexId);
            _db.AddInParameter(dbCommand, "@ready_ind", DbType.Boolean, readyInd);
            // detail and fileDetail are bound as given without cNull.GetNull. fileDetail is typed
            // DbType.String here, where DropBoxSave binds the same parameter as DbType.Xml.
            _db.AddInParameter(dbCommand, "@detail", DbType.String, detail);
            _db.AddInParameter(dbCommand, "@file_detail", DbType.String, fileDetail);
            _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifiedById);
            return _db.ExecuteReader(dbCommand);
        }
        #endregion

        #region si_drop_box_remove
        /// <summary>
        /// drop box file delete
        /// </summary>
        /// <param name="dropBoxFileId"></param>
        /// <param name="modifiedById"></param>
        public void AssignmentDropBoxRemove(int dropBoxFileId, int modifiedById)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.si_drop_box_remove");
            // Same procedure and same parameters as DropBoxFileDelete. Only the argument names
            // differ.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@drop_box_file_id", DbType.Int32, dropBoxFileId);
            _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modifiedById);
            _db.ExecuteNonQuery(dbCommand);
        }
        #endregion

        #region vAssignment
        /// <summary>
        /// get assignments
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="primaryKey"></param>
        /// <param name="includeGroups"></param>
        /// <param name="showAllUserGroups"></param>
        /// <param name="dateFilterType"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public IDataReader AssignmentsGet(int userId, int? primaryKey, string includeGroups, bool showAllUserGroups, int dateFilterType, DateTime? startDate, DateTime? endDate, int loggedInUserId)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.vAssignment");
            // Reads assignments through vAssignment. primaryKey, includeGroups and both dates go
            // through cNull.GetNull, so each can be left unset, while dateFilterType and the
            // viewer id are always sent as given.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
            _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, 1); // assignment centre
            _db.AddInParameter(dbCommand, "@pk", DbType.Int32, cNull.GetNull(primaryKey));
            _db.AddInParameter(dbCommand, "@include_groups", DbType.String, cNull.GetNull(includeGroups));
            _db.AddInParameter(dbCommand, "@all_users_groups", DbType.Boolean, cNull.GetNull(showAllUserGroups));
            // dateFilterType is passed as given. AssignmentContentGet sends the fixed value 2 for
            // a parameter with this same name.
            _db.AddInParameter(dbCommand, "@dateFilterType", DbType.Int32, dateFilterType);
            _db.AddInParameter(dbCommand, "@sDate", DbType.DateTime, cNull.GetNull(startDate));
            _db.AddInParameter(dbCommand, "@eDate", DbType.DateTime, cNull.GetNull(endDate));
            // userId and loggedInUserId are bound to different parameters, @user_id and
            // @viewer_id, so the user whose assignments are read may differ from the caller.
            _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
            return _db.ExecuteReader(dbCommand);
        }

        // Reads through vAssignmentCalendar with the same user, key, group and date parameters as
        // AssignmentsGet, plus presetId. It uses viewBy and groupBy in place of dateFilterType and
        // adds a custom filter, a school year label and a current-enrollment switch. It returns a
        // DataSet, so every result set the procedure emits is loaded into memory before return,
        // each as its own table.
        public DataSet AssignmentsGetByPresetId(int presetId, int userId, int? primaryKey, string includeGroups, bool showAllUserGroups,
            int viewBy, int groupBy, DateTime? startDate, DateTime? endDate, string customFilter,
            string schoolYearlabel, bool currentEnrollmentOnly, int loggedInUserId)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.vAssignmentCalendar");
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, presetId);
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
            _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, 1); // assignment centre
            _db.AddInParameter(dbCommand, "@pk", DbType.Int32, cNull.GetNull(primaryKey));
            _db.AddInParameter(dbCommand, "@include_groups", DbType.String, cNull.GetNull(includeGroups));
            // showAllUserGroups is a non-nullable bool but still passes through cNull.GetNull, as
            // does currentEnrollmentOnly further down.
            _db.AddInParameter(dbCommand, "@all_users_groups", DbType.Boolean, cNull.GetNull(showAllUserGroups));
            _db.AddInParameter(dbCommand, "@viewBy", DbType.Int32, viewBy);
            _db.AddInParameter(dbCommand, "@groupBy", DbType.Int32, groupBy);
            _db.AddInParameter(dbCommand, "@sDate", DbType.DateTime, cNull.GetNull(startDate));
            _db.AddInParameter(dbCommand, "@eDate", DbType.DateTime, cNull.GetNull(endDate));
            // customFilter and schoolYearlabel are strings that go through cNull.GetNull before
            // binding, so the caller may leave them null.
            _db.AddInParameter(dbCommand, "@custom_filter", DbType.String, cNull.GetNull(customFilter));
            _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(schoolYearlabel));
            _db.AddInParameter(dbCommand, "@current_enrollment_only", DbType.Boolean, cNull.GetNull(currentEnrollmentOnly));
            _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
            return _db.ExecuteDataSet(dbCommand);
        }
        #endregion
        #region app_calendar_preset_menu_app
        /// <summary>
        /// get assignment view menu
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public IDataReader AssignmentViewMenuGet(int userId)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.app_calendar_preset_menu_app");
            // @preset_type_id is fixed at 2 here and in AssignmentViewGet, so the menu and the
            // single view read the same preset type. Change both together.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
            _db.AddInParameter(dbCommand, "@preset_type_id", DbType.Int32, 2);
            return _db.ExecuteReader(dbCommand);
        }
        #endregion
        #region app_calendar_preset_view
        /// <summary>
        /// get assignment view
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="presetId"></param>
        /// <returns></returns>
        public IDataReader AssignmentViewGet(int userId, int presetId)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.app_calendar_preset_view");
            // Looks up one preset by presetId for userId, using the same fixed preset type as
            // AssignmentViewMenuGet.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
            _db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, presetId);
            _db.AddInParameter(dbCommand, "@preset_type_id", DbType.Int32, 2);
            return _db.ExecuteReader(dbCommand);
        }
        #endregion
        #region cm_assignment_content_view
        /// <summary>
        /// Get Assignment based on id
        /// </summary>
        /// <param name="assignmentId"></param>
        /// <returns></returns>
        public DataSet AssignmentContentGet(int assignmentId)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.cm_assignment_content_view");
            // The assignment id goes in as @context_value rather than @assignment_id. The DataSet
            // result means each result set the procedure returns arrives as a separate table.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, assignmentId);
            _db.AddInParameter(dbCommand, "@dateFilterType", DbType.Int32, 2); // filter by assigned date
            return _db.ExecuteDataSet(dbCommand);
        }
        #endregion
        #region cm_assignment_attachments_get
        /// <summary>
        /// Get Attachments for Assignment.
        /// </summary>
        /// <param name="assignmentId"></param>
        /// <returns></returns>
        public DataSet AssignmentAttachmentsGet(int assignmentId)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.cm_assignment_attachments_get");
            // Returns a DataSet rather than a reader, so the attachments are fully read and the
            // command has finished before the caller sees them.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignmentId);
            return _db.ExecuteDataSet(dbCommand);

        }
        #endregion
        #region cm_assignment_myday
        /// <summary>
        /// Get View for Widget
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public IDataReader AssignmentMyDayGet(int userId)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.cm_assignment_myday");
            // userId is bound to @faculty_user_id, so the value is passed to the procedure under a
            // faculty parameter whatever the caller's naming.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@faculty_user_id", DbType.Int32, userId);
            return _db.ExecuteReader(dbCommand);
        }
        #endregion

        #region cm_assignment_get_sections
        /// <summary>
        /// Get section links for the specified assignment.
        /// </summary>
        /// <param name="assignmentId">Assignment identifier.</param>
        /// <returns>
        /// Data reader of section links
        /// </returns>
        public IDataReader AssignmentSectionLinksGet(int assignmentId)
        {
            using DbCommand dbCommand = _db.GetStoredProcCommand(@"dbo.cm_assignment_get_sections");
            // Reads the section links of one assignment within the current school and returns an
            // unread reader that the caller must dispose.
            _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignmentId);
            return _db.ExecuteReader(dbCommand);
        }

        #endregion
    }
}
