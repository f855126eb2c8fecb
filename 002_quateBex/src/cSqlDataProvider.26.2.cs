/*
 * Sends the school platform's gradebook, report, grading, academic content, news comment and
 * message calls to stored procedures through the Enterprise Library Database held in _db. Each
 * method builds a stored-procedure command, adds typed input parameters, and then does one of
 * three things: it runs the command for its side effects, it reads output parameters or a scalar
 * back, or it returns an open IDataReader. A returned reader belongs to the caller, who must close
 * it. Most methods take the school from the SchoolId member rather than from an argument. The
 * syllabus, grading rubric and expectation saves and deletes share two helpers that differ only by
 * procedure name.
 */
using clEnum;
using System;
using System.Data;
using System.Data.Common;
using System.Messaging;
using System.Xml;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nDataDirect;




namespace quateBex
{
    /// <summary>
    /// Summary description for cSqlDataProvider.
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
        #region Gradebook

        /// <summary> Save Gradebook display options </summary>
        /// <param name="schoolId">Specify SchoolId</param>
        /// <param name="sectionId">Specify SectionID</param>
        /// <param name="markingPeriodId">Specify MarkingPeriodId</param>
        /// <param name="userId">Specify UserId</param>
        /// <param name="orderby">Specify OrderBy</param>
        /// <param name="aord">Specify asc/desc order</param>
        /// <param name="weeks">Specify weeks displayed</param>
        /// <param name="dfrom">Specify the starting date</param>
        /// <param name="dto">Specify the ending date</param>
        /// <param name="displayCumGrade">Specify bool value to display or not the cummulative points</param>
        /// <param name="highlightCumGrade">Specify the highlight percentage</param>
        /// <param name="groupBy">Specify groupBy</param>
        public void GradeBookDisplayOptionSave(int schoolId, int sectionId, int markingPeriodId, int userId, string orderby, string aord, string weeks, string dfrom, string dto, bool displayCumGrade, decimal? highlightCumGrade, int groupBy
            , bool viewableByAdvisor, bool viewableByDormsup, bool viewableByStudent, bool viewableByParent, bool viewableByMyAdvisor, bool displayCumGradeYear)
        {
            // Every display option goes into the command on each call, and none can be left out.
            // To change one setting, a caller must still supply the current values of all the
            // others.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_gradebook_display_option_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(dbCommand, "@marking_period_id", DbType.Int32, markingPeriodId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                // Sort column, sort direction, week range and both date bounds are all typed as
                // strings. Nothing here parses or validates them, so text such as an empty dfrom
                // reaches the procedure exactly as given.
                _db.AddInParameter(dbCommand, "@orderby", DbType.String, orderby);
                _db.AddInParameter(dbCommand, "@aord", DbType.String, aord);
                _db.AddInParameter(dbCommand, "@weeks", DbType.String, weeks);
                _db.AddInParameter(dbCommand, "@dfrom", DbType.String, dfrom);
                _db.AddInParameter(dbCommand, "@dto", DbType.String, dto);
                _db.AddInParameter(dbCommand, "@display_cum_grade", DbType.Boolean, displayCumGrade);
                // highlightCumGrade is a nullable decimal, so a caller with no highlight
                // percentage can pass null for this Decimal parameter.
                _db.AddInParameter(dbCommand, "@highlight_cum_grade", DbType.Decimal, highlightCumGrade);
                // groupBy is an integer code, not a column name, so new grouping choices need
                // matching handling in the procedure.
                _db.AddInParameter(dbCommand, "@group_by", DbType.Int32, groupBy);
                //Grading Controls
                _db.AddInParameter(dbCommand, "@viewable_by_advisor", DbType.Boolean, viewableByAdvisor);
                // The viewable-by flags are independent booleans. Any combination of advisor, dorm
                // supervisor, student, parent and own-advisor visibility can be stored in one
                // call.
                _db.AddInParameter(dbCommand, "@viewable_by_dormsup", DbType.Boolean, viewableByDormsup);
                _db.AddInParameter(dbCommand, "@viewable_by_student", DbType.Boolean, viewableByStudent);
                _db.AddInParameter(dbCommand, "@viewable_by_parent", DbType.Boolean, viewableByParent);
                _db.AddInParameter(dbCommand, "@viewable_by_my_advisor", DbType.Boolean, viewableByMyAdvisor);
                // This flag is separate from displayCumGrade, so the year-level and the per-period
                // cumulative display can be switched on and off independently.
                _db.AddInParameter(dbCommand, "@display_cum_grade_year", DbType.Boolean, displayCumGradeYear);
                // ExecuteNonQuery returns an affected-row count that is discarded here. A save
                // that changed nothing and one that changed a row look the same to the caller.
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // The reader goes straight back to the caller, which must dispose it to free its
        // connection. Disposing the command at the end of the using block does not close the
        // reader.
        public IDataReader GradeBookCalculateCumGradeYear(int schoolId, int sectionId, int markingPeriodIdCurrent, string studentUserList, int orderBy)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_gradebook_calculate_cum_grade_year"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(dbCommand, "@marking_period_id_current", DbType.Int32, markingPeriodIdCurrent);
                // studentUserList is one string that holds several users. Its format is not
                // checked here and is passed on as given through cNull.GetNull.
                _db.AddInParameter(dbCommand, "@student_user_list", DbType.String, cNull.GetNull(studentUserList));
                // orderBy is a numeric sort code. It reaches the procedure as an Int32 and is not
                // mapped to a column here.
                _db.AddInParameter(dbCommand, "@order_by", DbType.Int32, orderBy);
                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion


        #region Reports

        /// <summary>
        /// Gets Report's settings for a user
        /// </summary>
        /// <param name="schoolId">Pass School Id</param>
        /// <param name="userId">Pass In User Id</param>
        /// <param name="reportType">Report Type Id, passing in a Null will return all the report types for that user</param>
        /// <returns>Returns report Title</returns>
        public IDataReader ReportUserGet(int schoolId, int userId, int? reportType)
        {
            // Reads a user's report settings for the school passed in as schoolId, not SchoolId.
            // This is one of the few methods here where the caller chooses the school.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_report_user_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@report_type", DbType.Int32, reportType);

                // Like the other readers here, the result stays open after the command is
                // disposed. The caller has to read it and close it.
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion Reports

        #region Data Vision
        /// <summary>
        /// Sample method with a few more than one input parameter.  This will call a SPROC from the Database and Execute it and return the datareader object for  the 
        /// caller.
        /// </summary>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public IDataReader GetPresidentsinDateRange(DateTime StartDate, DateTime EndDate)
        {
            // Both bounds go in as plain DateTime values. A DateTime.MinValue bound is sent as
            // that value. It is not treated as "no bound", which is the opposite of how
            // NewsCommentApprovalSearch handles it.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.DVSampleSP"))
            {
                _db.AddInParameter(dbCommand, "@StartDate", DbType.DateTime, StartDate);
                _db.AddInParameter(dbCommand, "@EndDate", DbType.DateTime, EndDate);

                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion Data Vision

        #region P3-MyDay
        /// <summary>
        /// Gets a logged in user's grade plans for the current year
        /// </summary>
        /// <param name="userId">Logged in user's ID</param>
        /// <param name="mydayDate">Selected date</param>
        /// <param name="sectionId">Section ID</param>
        /// <returns></returns>
        public IDataReader GradingMyDayGradeplans(int userId, DateTime? mydayDate, int? sectionId)
        {
            // The faculty user and date go through cNull.GetNull. sectionId is already an int?, so
            // it goes in unchanged and may be null.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_grading_myday"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@faculty_user_id", DbType.Int32, cNull.GetNull(userId));
                // The date uses DbType.Date rather than DateTime, so only the date part of
                // mydayDate matters to the parameter type.
                _db.AddInParameter(dbCommand, "@myday_date", DbType.Date, cNull.GetNull(mydayDate));
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets grading sections by grade plans
        /// </summary>
        /// <param name="userId">User Id</param>
        /// <param name="GradePlanId">GradePlan Id</param>
        /// <returns></returns>
        public IDataReader GradingSectionsByGradeplan(int userId, int GradePlanId)
        {
            // The grade plan id used here is the same key that the Record Standard Results readers
            // and saves below take together with a section id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_grading_grade_plan_section_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@faculty_user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(dbCommand, "@grade_plan_id", DbType.Int32, cNull.GetNull(GradePlanId));

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets standard grade columns to Record Standard Results
        /// </summary>
        /// <param name="GradePlanId">GradePlan Id</param>
        /// <param name="SectionId">Section Id</param>
        /// <returns></returns>
        public IDataReader GradingRecordStandardGrade(int GradePlanId, int SectionId)
        {
            // Reads the grade columns for one grade plan and section. Both ids go through
            // cNull.GetNull before they are added.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_grading_record_standard_column_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@grade_plan_id", DbType.Int32, cNull.GetNull(GradePlanId));
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, cNull.GetNull(SectionId));

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets students for Record Standard Results and their grades
        /// </summary>
        /// <param name="sectionId">section Id</param>
        /// <param name="gradePlanId">GradePlan Id</param>
        /// <param name="loggedInUserId">Logged in user's ID (for Data Restriction)</param>
        /// <returns></returns>
        public IDataReader GradingRecordStandardStudent(int sectionId, int gradePlanId, int loggedInUserId)
        {
            // Returns an open reader over the section's students for the given plan. The caller
            // must close it before reusing the connection pool heavily.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_grading_record_standard_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(dbCommand, "@grade_plan_id", DbType.Int32, gradePlanId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(loggedInUserId));

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Saves Record Standard Results
        /// </summary>
        /// <param name="sectionId">section Id</param>
        /// <param name="gradeId">Grade Id</param>
        /// <param name="studentUserId">Student User Id</param>
        /// <param name="gradeType">
        /// GradeBoolean, GradeComment GradeLetter, 
        /// GradeLetterPlusMinus, GradeNumber, GradeRubric
        /// </param>
        /// <param name="score">Score</param>
        /// <param name="comment">Comment</param>
        /// <param name="incomplete">Incomplete</param>
        /// <param name="masterUserId">Master UserId</param>
        public void GradingRecordStandardSave(string sectionId, int gradeId, int? studentUserId, byte gradeType, string score, string comment, bool incomplete, int masterUserId)
        {
            // Saves one score for one student and one grade. Recording many cells means one call
            // per cell, each with its own command and round trip. This method provides no
            // transaction across such a batch.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_grading_record_standard_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // sectionId arrives as a string and goes in with a String type. It is never
                // converted to an integer here, so whatever text the caller supplies reaches the
                // procedure.
                _db.AddInParameter(dbCommand, "@section_id", DbType.String, cNull.GetNull(sectionId));
                _db.AddInParameter(dbCommand, "@grade_id", DbType.Int32, gradeId);
                // studentUserId is nullable, so a null student id is passed to the procedure as
                // given.
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentUserId);
                // gradeType is a single byte that selects how the score text is read. A
                // letter-plus-minus grade and a number both travel as text, for example B+ or 87.
                _db.AddInParameter(dbCommand, "@grade_type", DbType.Byte, gradeType);
                _db.AddInParameter(dbCommand, "@score", DbType.String, score);
                _db.AddInParameter(dbCommand, "@comment", DbType.String, comment);
                // The incomplete flag is sent independently of the score, so a row can carry both
                // a score and an incomplete mark.
                _db.AddInParameter(dbCommand, "@incomplete", DbType.Boolean, incomplete);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Saves Review Status in Record Standard Results
        /// </summary>
        /// <param name="sectionId">section Id</param>
        /// <param name="gradePlanId">GradePlan Id</param>
        /// <param name="reviewStatus">Review Status 
        /// (DraftResponseSent = 2, FinalResponseSent = 7, SummativeResponseSent = 6)
        /// </param>
        /// <param name="studentUserId">Comma separated list of student UserIds</param>
        /// <param name="masterUserId">Master UserId</param>
        /// <returns></returns>
        public IDataReader GradingRecordStandardReviewSave(int sectionId, int gradePlanId, byte reviewStatus, string studentUserId, int masterUserId)
        {
            // Sets one review status for many students in a single call. studentUserId is a comma
            // separated string such as 101,102,105, and it is passed unparsed.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_grading_record_standard_review_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(dbCommand, "@grade_plan_id", DbType.Int32, gradePlanId);
                _db.AddInParameter(dbCommand, "@review_status", DbType.Byte, reviewStatus);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.String, studentUserId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));

                // The method saves data but still returns a reader. The caller must read and close
                // it even when it only wants the save to happen.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Saves Review Status of assessments
        /// </summary>
        /// <param name="sectionId">section Id</param>
        /// <param name="gradePlanId">GradePlan Id</param>
        /// <param name="gradeId">Comma separated list of grade Ids</param>
        /// <param name="studentUserId">Comma separated list of student UserIds</param>
        /// <param name="reviewStatus">Review Status 
        /// (DraftResponseSent = 2, FinalResponseSent = 7, SummativeResponseSent = 6)
        /// </param>
        /// <param name="masterUserId">Master UserId</param>
        /// <returns></returns>
        public IDataReader GradingRecordAssessmentSave(int sectionId, int gradePlanId, string gradeId, string studentUserId, int? reviewStatus, int masterUserId)
        {
            // gradeId and studentUserId are both comma separated strings. A call with grades 7,8
            // and students 101,102 sends those two strings exactly as written, and the procedure
            // decides how they combine.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_grading_record_assessment_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(dbCommand, "@grade_plan_id", DbType.Int32, gradePlanId);
                _db.AddInParameter(dbCommand, "@grade_id", DbType.String, gradeId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.String, studentUserId);
                // reviewStatus here is a nullable Int32, so callers may send null. The byte-typed
                // GradingRecordStandardReviewSave above has no way to do that.
                _db.AddInParameter(dbCommand, "@review_status", DbType.Int32, reviewStatus);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save the grades with the formula
        /// </summary>
        /// <param name="gradeId">Specify gradeId</param>
        /// <param name="sectionId">Specify sectionId</param>
        /// <param name="studentXml">Specify studentXml</param>
        /// <param name="formulaId">Specify formulaId</param>
        /// <param name="formulaXml">Specify formulaXml</param>
        /// <param name="masterUserId">Specify masterUserId</param>
        public IDataReader GradingFormulaApply(int gradeId,
                                      int sectionId,
                                      string studentXml,
                                      int? formulaId,
                                      string formulaXml,
                                      int masterUserId)
        {
            // formulaId may be null, and formulaXml goes through cNull.GetNull. A call can
            // therefore carry a stored formula id, a formula written as XML, or both.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_grading_formula_apply"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@grade_id", DbType.Int32, gradeId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                // studentXml is typed as String, not Xml. It is not parsed or checked here, so
                // malformed XML surfaces only from the database call.
                _db.AddInParameter(dbCommand, "@student_xml", DbType.String, studentXml);
                _db.AddInParameter(dbCommand, "@formula_id", DbType.Int32, formulaId);
                _db.AddInParameter(dbCommand, "@formula_xml", DbType.String, cNull.GetNull(formulaXml));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                // The result comes back as an open reader that the caller must consume and close.
                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion P3-MyDay

        #region DataDirect

        /// <summary>
        /// Get IDataReader object from Data Direct
        /// </summary>
        /// <param name="procedureName"></param>
        /// <param name="inputParameters"></param>
        /// <returns></returns>
        public System.Data.IDataReader GetDataDirect(string procedureName, List<InputParameter> inputParameters)
        {
            // Runs whichever stored procedure the caller names, so the shape of the returned rows
            // depends entirely on procedureName and its parameters. Unlike the other methods, it
            // never adds @school_id by itself. A caller that needs the school must include it in
            // the list.
            using (DbCommand dbCommand = _db.GetStoredProcCommand(procedureName))
            {
                // Parameters are added in list order, each with its own name, DbType and value. An
                // empty list runs the procedure with no parameters. A null list throws
                // NullReferenceException here, before any database call.
                foreach (InputParameter inputParameter in inputParameters)
                {
                    _db.AddInParameter(dbCommand, inputParameter.Name, inputParameter.DbType, inputParameter.Value);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion DataDirect

        #region Syllabus / Grading Rubric /Expectations

        #region Shared Methods

        /// <summary>
        /// Save Syllabus / Grading Rubric
        /// </summary>
        /// <param name="content"></param>
        /// <param name="groupXML"></param>
        /// <returns></returns>
        public int AcademicContentSave(
            IAcademicContent content,
            string groupXML,
            string spName
            )
        {
            // Shared by the syllabus, grading rubric and expectations saves, which differ only in
            // spName. Every procedure passed in must therefore accept exactly this parameter set
            // and set @return_id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand(spName))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, content.Id);
                // groupXML is sent as a string with a String type rather than Xml. Its contents
                // are not inspected here.
                _db.AddInParameter(dbCommand, "@select_groups_xml", DbType.String, groupXML);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, content.ShortDescription);
                _db.AddInParameter(dbCommand, "@description", DbType.String, cNull.GetNull(content.Description));
                // SaveAttachment and DeleteAttachment are separate flags. Both are sent as given,
                // and this method does not reconcile them when they are both true.
                _db.AddInParameter(dbCommand, "@save_attachment", DbType.Boolean, content.SaveAttachment);
                _db.AddInParameter(dbCommand, "@delete_attachment", DbType.Boolean, content.DeleteAttachment);
                _db.AddInParameter(dbCommand, "@attachment_extension", DbType.String, cNull.GetNull(content.AttachmentExtension));
                // Reading .Value throws InvalidOperationException when last_modify_user_id is
                // null, before any database call. Callers must therefore set it on every content
                // object they save.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, content.last_modify_user_id.Value);
                _db.AddInParameter(dbCommand, "@timestamp", DbType.String, cNull.GetNull(content.Timestamp));
                // The size of 4 is the byte width of an Int32, which is enough for the returned
                // id.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);
                // The output value is readable only after ExecuteNonQuery has run, which is why it
                // is fetched here. If the procedure leaves @return_id as DBNull, Convert.ToInt32
                // throws InvalidCastException.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        /// <summary>
        /// Delete content
        /// </summary>
        /// <param name="id"></param>
        /// <param name="lastModifyUserId"></param>
        /// <param name="sectionId"></param>
        public void AcademicContentDelete(int id,
                                        int lastModifyUserId, 
                                        int sectionId,
                                        string spName)
        {
            // Shared delete for syllabus, grading rubric and expectations. spName picks the
            // procedure, and the same four parameters go to each.
            using (DbCommand dbCommand = _db.GetStoredProcCommand(spName))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                // sectionId passes through cNull.GetNull before it is added, while id and the
                // modifying user go in as given.
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, cNull.GetNull(sectionId));

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion Shared Methods

        #region Syllabus

        /// <summary>
        /// Get content for Syllabus
        /// </summary>
        /// <param name="sectionID">Specify section Id</param>
        /// <param name="dateFilter">Specify 1 where the target date would be less than or equal to the current date. 2 would be the target date is greater than or equal to the current date</param>
        /// <returns></returns>
        public IDataReader SyllabusForSectionGet(int sectionID, int dateFilter)
        {
            // The school comes from SchoolId, so only the section and the date filter vary. A
            // filter value other than the two documented ones reaches the procedure unchanged.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.syllabus_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
                _db.AddInParameter(dbCommand, "@dateFilter", DbType.Int32, dateFilter);

                // Returns the open reader to the caller, who must close it.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save Syllabus
        /// </summary>
        /// <param name="content"></param>
        /// <param name="groupXML"></param>
        /// <returns></returns>
        public int SyllabusSave(
            IAcademicContent content,
            string groupXML
            )
        {
            // Fixes the procedure name and forwards the call. The id returned is whatever
            // AcademicContentSave reads from @return_id.
            return AcademicContentSave(content, groupXML, "dbo.syllabus_save");
        }

        /// <summary>
        /// Delete Syllabus
        /// </summary>
        /// <param name="id"></param>
        /// <param name="lastModifyUserId"></param>
        /// <param name="sectionId"></param>
        public void SyllabusDelete(int id,                                        
                                        int lastModifyUserId, 
                                        int sectionId)
        {
            // Forwards to the shared delete with the syllabus procedure, keeping the same argument
            // order of id, user, then section.
            AcademicContentDelete(id, lastModifyUserId, sectionId, "dbo.syllabus_delete");
        }

        #endregion Syllabus

        #region Grading Rubric

        /// <summary>
        /// Get Grading Rubric for Section
        /// </summary>
        /// <param name="sectionID">Specify section Id</param>
        /// <param name="dateFilter">Specify 1 where the target date would be less than or equal to the current date. 2 would be the target date is greater than or equal to the current date</param>
        /// <returns></returns>
        public IDataReader GradingRubricForSectionGet(int sectionID, int dateFilter)
        {
            // Has the same shape and parameters as the syllabus and expectations readers, so a
            // change to one filter rule usually needs the same change in all three.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.gradingrubric_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
                _db.AddInParameter(dbCommand, "@dateFilter", DbType.Int32, dateFilter);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save Grading Rubric
        /// </summary>
        /// <param name="content"></param>
        /// <param name="groupXML"></param>
        /// <returns></returns>
        public int GradingRubricSave(
            IAcademicContent content,
            string groupXML
            )
        {
            // Forwards to the shared save with the grading rubric procedure. It returns the id
            // from @return_id.
            return AcademicContentSave(content, groupXML, "dbo.gradingrubric_save");
        }

        /// <summary>
        /// Delete Grading Rubric
        /// </summary>
        /// <param name="id"></param>
        /// <param name="lastModifyUserId"></param>
        /// <param name="sectionId"></param>
        public void GradingRubricDelete(int id, 
                                        int lastModifyUserId,
                                        int sectionId)
        {
            // Forwards to the shared delete with the grading rubric procedure.
            AcademicContentDelete(id, lastModifyUserId, sectionId, "dbo.gradingrubric_delete");
        }

        #endregion Grading Rubric

        #region Expectations

        /// <summary>
        /// Get Expectations for a section
        /// </summary>
        /// <param name="sectionID"></param>
        /// <param name="dateFilter">Specify 1 where the target date would be less than or equal to the current date. 2 would be the target date is greater than or equal to the current date</param>
        /// <returns></returns>
        public IDataReader ExpectationsForSectionGet(int sectionID, int dateFilter)
        {
            // Identical in form to the syllabus and rubric readers except for the procedure name.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.expectations_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
                _db.AddInParameter(dbCommand, "@dateFilter", DbType.Int32, dateFilter);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save Expectations
        /// </summary>
        /// <param name="content"></param>
        /// <param name="groupXML"></param>
        /// <returns></returns>
        public int ExpectationsSave(
            IAcademicContent content,
            string groupXML
            )
        {
            // Forwards to the shared save with the expectations procedure and returns the
            // resulting id.
            return AcademicContentSave(content, groupXML, "dbo.expectations_save");
        }

        /// <summary>
        /// Delete Expectations
        /// </summary>
        /// <param name="id"></param>
        /// <param name="lastModifyUserId"></param>
        /// <param name="sectionId"></param>
        public void ExpectationsDelete(int id, 
                                        int lastModifyUserId,
                                        int sectionId)
        {
            // Forwards to the shared delete with the expectations procedure.
            AcademicContentDelete(id, lastModifyUserId, sectionId, "dbo.expectations_delete");
        }

        #endregion Expectations

        #endregion Syllabus / Grading Rubric /Expectations

        #region NewsComment

        /// <summary>
        /// Get comment list
        /// </summary>
        /// <param name="loggedInUser"></param>
        /// <param name="newsId"></param>
        /// <param name="dateSortOrder"></param>
        /// <returns></returns>
        public IDataReader NewsCommentListAll(
            int loggedInUser,
            int newsId,
            int dateSortOrder)
        {
            // Shares dbo.cm_news_comment_view with NewsCommentApprovalSearch. Which filters apply
            // depends only on which parameters each method adds to the command.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_news_comment_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@news_id", DbType.Int32, newsId);
                // dateSortOrder is an integer code that chooses the ordering by post date. It is
                // passed on without mapping.
                _db.AddInParameter(dbCommand, "@date_sort_order", DbType.Int32, dateSortOrder);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save comment
        /// </summary>
        /// <param name="comment"></param>
        /// <returns></returns>
        public void NewsCommentSave(
            INewsComment comment)
        {
            // Writes one comment. The procedure's decisions come back through output parameters
            // onto the same comment object, so the caller reads ApprovalType and Id from that
            // object after the call.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_news_comment_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@news_id", DbType.Int32, comment.NewsId);
                _db.AddInParameter(dbCommand, "@post_date", DbType.DateTime, comment.PostDate);
                _db.AddInParameter(dbCommand, "@first_name", DbType.String, comment.FirstName);
                _db.AddInParameter(dbCommand, "@last_name", DbType.String, comment.LastName);
                // Exactly one identity parameter is added. A FacbookUserId of 0 sends @email. Any
                // other value, such as 12345, sends @fb_user_id, and the email is not sent at all.
                if (comment.FacbookUserId == 0)
                {
                    _db.AddInParameter(dbCommand, "@email", DbType.String, comment.Email);
                }
                else
                {
                    _db.AddInParameter(dbCommand, "@fb_user_id", DbType.Int32, comment.FacbookUserId);
                }
                // The poster's IP address is stored with the comment as given.
                _db.AddInParameter(dbCommand, "@ip_addr", DbType.String, comment.IPAddress);
                _db.AddInParameter(dbCommand, "@comment", DbType.String, comment.Comment);
                // Both outputs are declared before the command runs. Their values exist only after
                // ExecuteNonQuery.
                _db.AddOutParameter(dbCommand, "@approval_type", DbType.Int32, 4);
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                // The outputs are copied back onto the comment after execution. A DBNull in either
                // makes Convert.ToInt32 throw InvalidCastException, and in that case the comment's
                // Id is never updated.
                comment.ApprovalType = Convert.ToInt32(_db.GetParameterValue(dbCommand, "@approval_type"));
                comment.Id = Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        /// <summary>
        /// Get Comment List for Approval/Deny
        /// </summary>
        /// <param name="contextLabelId"></param>
        /// <param name="contextValue"></param>
        /// <param name="approved"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        public IDataReader NewsCommentApprovalSearch(
            int contextLabelId,
            int contextValue,
            int approved,
            DateTime fromDate,
            DateTime toDate)
        {
            // Uses the same view procedure as NewsCommentListAll but adds approval, date and
            // context filters instead of a news id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_news_comment_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@approved", DbType.Int32, approved);
                // DateTime.MinValue means "no bound", and the parameter is then left off the
                // command. A caller passing default(DateTime) for fromDate and a real toDate sends
                // only @to_date.
                if (fromDate != DateTime.MinValue)
                {
                    _db.AddInParameter(dbCommand, "@from_date", DbType.DateTime, fromDate);
                }
                if (toDate != DateTime.MinValue)
                {
                    _db.AddInParameter(dbCommand, "@to_date", DbType.DateTime, toDate);
                }
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, -99); //For backward compatibility with cm_category.

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save Apporved / Denied Comments
        /// </summary>
        /// <param name="approvalXML"></param>
        public void NewsCommentApprovalSave(
            string approvalXML)
        {
            // Sends every approval and denial decision in one XML document, so moderating many
            // comments is a single round trip.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_news_comment_approval_save_bulk"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The string is typed as Xml and is not parsed here. Malformed content fails at
                // the database.
                _db.AddInParameter(dbCommand, "@comment_approval", DbType.Xml, approvalXML);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion NewsComment

        #region Message / MessagePodium

        /// <summary>
        /// Get Inbox for Logged In User
        /// </summary>
        /// <returns></returns>
        public IDataReader MessageInboxGet(int loggedInUserId, int archiveStatus, int? pageNumber, DateTime? fromDate, DateTime? toDate, string searchTerm)
        {
            // Reads one user's inbox, filtered by archive status, an optional date range and an
            // optional search term.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.message_inbox_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                // archiveStatus is an integer code. It reaches @archived_status without mapping.
                _db.AddInParameter(dbCommand, "@archived_status", DbType.Int32, archiveStatus);
                _db.AddInParameter(dbCommand, "@from_date", DbType.DateTime, cNull.GetNull(fromDate));
                _db.AddInParameter(dbCommand, "@to_date", DbType.DateTime, cNull.GetNull(toDate));

                // page size and page index
                if (pageNumber != null)
                {
                    // Rows per page is fixed at 20, and only pageNumber varies. With pageNumber 3
                    // the procedure receives 20 and 3. When pageNumber is null, neither paging
                    // parameter is added.
                    _db.AddInParameter(dbCommand, "@rows_per_page", DbType.Int32, 20);
                    _db.AddInParameter(dbCommand, "@page_number", DbType.Int32, pageNumber.Value);
                }
                // searchTerm passes through cNull.GetNull and is not escaped or trimmed here.
                _db.AddInParameter(dbCommand, "@search_term", DbType.String, cNull.GetNull(searchTerm));

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Send a new Message
        /// </summary>
        /// <returns></returns>
        public int ConversationSave(int loggedInUser, IConversation conversation, IMessage message)
        {
            // Starts a new conversation through the same procedure that MessageSave uses. The
            // recipients go in as XML, and no @mc_id is added, which is what separates a new
            // conversation from a reply.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.message_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@from_user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(dbCommand, "@recip_ids", DbType.Xml, conversation.ParticipantXml);
                // ExecuteScalar yields the first column of the first row. An empty result gives 0
                // through Convert.ToInt32, and a DBNull cell throws InvalidCastException.
                _db.AddInParameter(dbCommand, "@body", DbType.String, message.Body);

                // return conversationId
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        /// <summary>
        /// Reply to a message
        /// </summary>
        /// <returns></returns>
        public int MessageSave(int loggedInUser, IMessage message)
        {
            // Replies within an existing conversation using the same procedure as
            // ConversationSave, with a different set of parameters.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.message_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@from_user_id", DbType.Int32, loggedInUser);

                // Recipients are sent explicitly as DBNull, because a reply goes to the
                // conversation's existing participants as the procedure determines them.
                _db.AddInParameter(dbCommand, "@recip_ids", DbType.Xml, DBNull.Value);
                // The conversation id is sent as a String-typed parameter, whatever type
                // ConversationId holds.
                _db.AddInParameter(dbCommand, "@mc_id", DbType.String, message.ConversationId);
                _db.AddInParameter(dbCommand, "@body", DbType.String, message.Body);
                // @mpg_id is added only when MessageId has a value. Otherwise the parameter is
                // left off and the procedure's own default applies.
                if (message.MessageId != null)
                {
                    _db.AddInParameter(dbCommand, "@mpg_id", DbType.Int32, cNull.GetNull(message.MessageId.Value));
                }

                // return conversationId
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        #endregion
    }
}
