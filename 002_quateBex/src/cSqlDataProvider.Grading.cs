/*
 * Wraps a set of stored procedures as typed methods on the shared provider class, one method per
 * call. Each method asks _db for a stored procedure command, adds SchoolId from the base class
 * plus its own arguments, and runs the command in one of three ways: it returns an open data
 * reader, runs it for effect only, or reads back output parameters or a scalar.
 * GetPresidentsinDateRange and GetDataDirect are the only methods that send no school id. The
 * syllabus, grading rubric and expectations save and delete calls share two helpers that differ
 * only in the procedure name, so those procedures must accept identical parameter lists.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nDalInterfaces;
using quateBex.nDataDirect;
using quateBex.nProvider;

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

        #region GradeBook
        // Runs si_gradebook_calculate_cum_grade_year for one section and marking period and
        // returns its rows as an open reader. studentUserList is sent as a single string, so its
        // format is agreed between the caller and the procedure, not checked here.
        public IDataReader GradeBookCalculateCumGradeYear(int sectionId, int markingPeriodIdCurrent,
            string studentUserList, int orderBy)
        {
            // The command is disposed when the using block ends, but the reader returned from
            // inside it stays open and keeps its connection. Every caller of a reader-returning
            // method here must close or dispose that reader to release the connection.
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.si_gradebook_calculate_cum_grade_year"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(dbCommand, "@marking_period_id_current", DbType.Int32, markingPeriodIdCurrent);
                // Only the student list goes through cNull.GetNull; the section, marking period
                // and order values are sent exactly as given.
                _db.AddInParameter(dbCommand, "@student_user_list", DbType.String, cNull.GetNull(studentUserList));
                _db.AddInParameter(dbCommand, "@order_by", DbType.Int32, orderBy);

                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion

        #region Report

        // Returns the report rows for one user in the current school. reportType is nullable but
        // is always added as a parameter, so a null still appears in the call instead of being
        // left out.
        public IDataReader ReportUserGet(int userId, int? reportType)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.app_report_user_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@report_type", DbType.Int32, reportType);

                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

        #region DV
        // Sends only the two dates to dbo.DVSampleSP and returns its reader. It is the only call
        // in this region that adds no @school_id, so its rows are not limited by SchoolId in this
        // code.
        public IDataReader GetPresidentsinDateRange(DateTime StartDate, DateTime EndDate)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.DVSampleSP"))
            {
                _db.AddInParameter(dbCommand, "@StartDate", DbType.DateTime, StartDate);
                _db.AddInParameter(dbCommand, "@EndDate", DbType.DateTime, EndDate);

                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

        #region Grading

        // Returns the grade plans for a faculty member's day view. userId and mydayDate pass
        // through cNull.GetNull, while sectionId goes in directly as a nullable value.
        public IDataReader GradingMyDayGradeplans(int userId, DateTime? mydayDate, int? sectionId)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.si_grading_myday"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@faculty_user_id", DbType.Int32, cNull.GetNull(userId));
                // The date is typed as DbType.Date rather than DateTime, so only its calendar-date
                // part is meant to reach the procedure.
                _db.AddInParameter(dbCommand, "@myday_date", DbType.Date, cNull.GetNull(mydayDate));
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Lists the sections tied to one grade plan for the given faculty user, scoped to
        // SchoolId. Both ids pass through cNull.GetNull before they are added.
        public IDataReader GradingSectionsByGradeplan(int userId, int GradePlanId)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.si_grading_grade_plan_section_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@faculty_user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(dbCommand, "@grade_plan_id", DbType.Int32, cNull.GetNull(GradePlanId));

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the standard-grade columns for a grade plan within a section. Unlike the method
        // that reads student rows, it sends no user id.
        public IDataReader GradingRecordStandardGrade(int GradePlanId, int SectionId)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.si_grading_record_standard_column_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@grade_plan_id", DbType.Int32, cNull.GetNull(GradePlanId));
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, cNull.GetNull(SectionId));
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the per-student standard-grade rows for a section and grade plan. The logged-in
        // user id passes through cNull.GetNull, while section and plan ids are sent as given.
        public IDataReader GradingRecordStandardStudent(int sectionId, int gradePlanId, int loggedInUserId)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.si_grading_record_standard_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(dbCommand, "@grade_plan_id", DbType.Int32, gradePlanId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(loggedInUserId));

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves one standard-grade entry and returns nothing, so the caller gets no new id or
        // status back. The section id arrives as a string and is sent as DbType.String, unlike the
        // Int32 section ids everywhere else in this file.
        public void GradingRecordStandardSave(string sectionId, int gradeId, int? studentUserId, byte gradeType,
            string score, string comment, bool incomplete, int masterUserId)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.si_grading_record_standard_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.String, cNull.GetNull(sectionId));
                _db.AddInParameter(dbCommand, "@grade_id", DbType.Int32, gradeId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentUserId);
                // gradeType is sent as a single byte, so any value passed must fit the range 0 to
                // 255 that the signature already enforces.
                _db.AddInParameter(dbCommand, "@grade_type", DbType.Byte, gradeType);
                _db.AddInParameter(dbCommand, "@score", DbType.String, score);
                _db.AddInParameter(dbCommand, "@comment", DbType.String, comment);
                _db.AddInParameter(dbCommand, "@incomplete", DbType.Boolean, incomplete);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Saves a review status for a section and grade plan but returns a reader, so the caller
        // must read and close whatever rows the procedure sends back. studentUserId is a string,
        // so one call can carry more than one student.
        public IDataReader GradingRecordStandardReviewSave(int sectionId, int gradePlanId, byte reviewStatus,
            string studentUserId, int masterUserId)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.si_grading_record_standard_review_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(dbCommand, "@grade_plan_id", DbType.Int32, gradePlanId);
                _db.AddInParameter(dbCommand, "@review_status", DbType.Byte, reviewStatus);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.String, studentUserId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves assessment grades and returns the procedure's rows as a reader. gradeId and
        // studentUserId are strings, and reviewStatus is always added even when it is null.
        public IDataReader GradingRecordAssessmentSave(int sectionId, int gradePlanId, string gradeId,
            string studentUserId, int? reviewStatus, int masterUserId)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.si_grading_record_assessment_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(dbCommand, "@grade_plan_id", DbType.Int32, gradePlanId);
                _db.AddInParameter(dbCommand, "@grade_id", DbType.String, gradeId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.String, studentUserId);
                _db.AddInParameter(dbCommand, "@review_status", DbType.Int32, reviewStatus);
                // masterUserId is sent directly here, while the other grading saves pass it
                // through cNull.GetNull.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Applies a grading formula to one grade in a section for the students described in
        // studentXml and returns the result rows. The formula can be named by formulaId, given as
        // formulaXml, or both.
        public IDataReader GradingFormulaApply(int gradeId, int sectionId, string studentXml,
            int? formulaId, string formulaXml, int masterUserId)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.si_grading_formula_apply"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@grade_id", DbType.Int32, gradeId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(dbCommand, "@student_xml", DbType.String, studentXml);
                // @formula_id is only added when formulaId has a value. When it is null the
                // parameter is absent from the call, so the procedure's own default applies, while
                // @formula_xml is always sent.
                if (formulaId != null)
                {
                    _db.AddInParameter(dbCommand, "@formula_id", DbType.Int32, formulaId);
                }
                _db.AddInParameter(dbCommand, "@formula_xml", DbType.String, cNull.GetNull(formulaXml));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);

                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion
        
        #region DataDirect

        // Runs any named procedure with parameters built entirely from inputParameters, in list
        // order, copying each Name, DbType and Value. No @school_id is added, so the caller must
        // include it when needed. An empty list calls the procedure with no parameters, and a null
        // list throws NullReferenceException in the foreach.
        public IDataReader GetDataDirect(string procedureName, List<InputParameter> inputParameters)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand(procedureName))
            {
                foreach (InputParameter param in inputParameters)
                {
                    _db.AddInParameter(dbCommand, param.Name, param.DbType, param.Value);
                }
                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion

        #region Course Syllabus

        // Shared save for syllabus, grading rubric and expectations content. spName chooses the
        // procedure, and every one passed here must accept these parameter names and set
        // @return_id.
        public int AcademicContentSave(IAcademicContent content, string groupXML, string spName)
        {
            // Declared outside the using block so the id can be returned after the command is
            // disposed.
            int returnContentId;
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand(spName))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, content.Id);
                _db.AddInParameter(dbCommand, "@select_groups_xml", DbType.String, groupXML);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, content.ShortDescription);
                _db.AddInParameter(dbCommand, "@description", DbType.String, cNull.GetNull(content.Description));
                _db.AddInParameter(dbCommand, "@save_attachment", DbType.Boolean, content.SaveAttachment);
                _db.AddInParameter(dbCommand, "@delete_attachment", DbType.Boolean, content.DeleteAttachment);
                _db.AddInParameter(dbCommand, "@attachment_extension", DbType.String, cNull.GetNull(content.AttachmentExtension));
                // last_modify_user_id is nullable and is read with .Value, so a content object
                // without it set throws InvalidOperationException before the procedure runs.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, content.last_modify_user_id.Value);
                _db.AddInParameter(dbCommand, "@timestamp", DbType.String, cNull.GetNull(content.Timestamp));
                // Output parameter sized at 4 bytes, the width of an Int32, which receives the id
                // of the saved record.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                // The output value can only be read after ExecuteNonQuery has run. If the
                // procedure leaves it NULL, Convert.ToInt32 throws InvalidCastException on the
                // DBNull value.
                returnContentId = Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
            return returnContentId;
        }

        // Shared delete for the three content types. spName selects the procedure, and sectionId
        // passes through cNull.GetNull while id and lastModifyUserId are sent as given.
        public void AcademicContentDelete(int id, int lastModifyUserId, int sectionId, string spName)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand(spName))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, cNull.GetNull(sectionId));

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion

        #region Syllabus
        // Lists syllabus entries for a section filtered by dateFilter. It uses the same
        // syllabus_view procedure as SyllabusGet, but sends @dateFilter instead of @id, so each
        // call leaves the other parameter to the procedure's default.
        public IDataReader SyllabusForSectionGet(Int32 sectionID, Int32 dateFilter)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.syllabus_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
                _db.AddInParameter(dbCommand, "@dateFilter", DbType.Int32, dateFilter);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Returns the saved record's id that AcademicContentSave reads from @return_id.
        public int SyllabusSave(IAcademicContent content, string groupXML)
        {
            return AcademicContentSave(content, groupXML, "dbo.syllabus_save");
        }

        // Delegates to the shared delete with the syllabus procedure name.
        public void SyllabusDelete(int id, int lastModifyUserId, int sectionId)
        {
            AcademicContentDelete(id, lastModifyUserId, sectionId, "dbo.syllabus_delete");
        }

        // Reads one syllabus entry by id within a section, using the same view procedure as the
        // list call but with @id in place of @dateFilter.
        public IDataReader SyllabusGet(Int32 sectionID, Int32 id)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.syllabus_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, id);
                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion

        #region GradingRubric
        // Lists grading rubric entries for a section by dateFilter. It shares gradingrubric_view
        // with GradingRubricGet, which sends @id instead.
        public IDataReader GradingRubricForSectionGet(Int32 sectionID, Int32 dateFilter)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.gradingrubric_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
                _db.AddInParameter(dbCommand, "@dateFilter", DbType.Int32, dateFilter);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves through the shared helper with the rubric procedure and returns the id it reports.
        public int GradingRubricSave(IAcademicContent content, string groupXML)
        {
            return AcademicContentSave(content, groupXML, "dbo.gradingrubric_save");
        }

        // Deletes through the shared helper with the rubric delete procedure.
        public void GradingRubricDelete(int id, int lastModifyUserId, int sectionId)
        {
            AcademicContentDelete(id, lastModifyUserId, sectionId, "dbo.gradingrubric_delete");
        }

        // Reads one rubric entry by id within a section through the same view procedure as the
        // list call.
        public IDataReader GradingRubricGet(Int32 sectionID, Int32 id)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.gradingrubric_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, id);
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

        #region Expectations
        // Lists expectations for a section by dateFilter. It shares expectations_view with
        // ExpectationsGet, which sends @id instead.
        public IDataReader ExpectationsForSectionGet(Int32 sectionID, Int32 dateFilter)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.expectations_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
                _db.AddInParameter(dbCommand, "@dateFilter", DbType.Int32, dateFilter);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves through the shared helper with the expectations procedure and returns the id it
        // reports.
        public int ExpectationsSave(IAcademicContent content, string groupXML)
        {
            return AcademicContentSave(content, groupXML, "dbo.expectations_save");
        }

        // Deletes through the shared helper with the expectations delete procedure.
        public void ExpectationsDelete(int id, int lastModifyUserId, int sectionId)
        {
            AcademicContentDelete(id, lastModifyUserId, sectionId, "dbo.expectations_delete");
        }

        // Reads one expectations entry by id within a section through the same view procedure as
        // the list call.
        public IDataReader ExpectationsGet(Int32 sectionID, Int32 id)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.expectations_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, id);
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

        #region News Comment

        // Lists the comments on one news item, ordered by dateSortOrder. It calls the same
        // cm_news_comment_view procedure as NewsCommentApprovalSearch, but sends only school, news
        // id and sort order.
        public IDataReader NewsCommentListAll(int loggedInUser, int newsId, int dateSortOrder)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.cm_news_comment_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@news_id", DbType.Int32, newsId);
                _db.AddInParameter(dbCommand, "@date_sort_order", DbType.Int32, dateSortOrder);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves a new comment and writes two results back into the passed object: ApprovalType and
        // Id are overwritten from output parameters after the call.
        public void NewsCommentSave(INewsComment comment)
        {
            using (DbCommand dbCommand =
                            _db.GetStoredProcCommand("dbo.cm_news_comment_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@news_id", DbType.Int32, comment.NewsId);
                _db.AddInParameter(dbCommand, "@post_date", DbType.DateTime, comment.PostDate);
                _db.AddInParameter(dbCommand, "@first_name", DbType.String, comment.FirstName);
                _db.AddInParameter(dbCommand, "@last_name", DbType.String, comment.LastName);
                // Exactly one identity field is sent. With FacbookUserId 0 only @email is added;
                // with any other value, such as 12345, only @fb_user_id is added and the email is
                // left out of the call.
                if (comment.FacbookUserId == 0)
                    _db.AddInParameter(dbCommand, "@email", DbType.String, comment.Email);
                else
                    _db.AddInParameter(dbCommand, "@fb_user_id", DbType.Int32, comment.FacbookUserId);
                _db.AddInParameter(dbCommand, "@ip_addr", DbType.String, comment.IPAddress);
                _db.AddInParameter(dbCommand, "@comment", DbType.String, comment.Comment);
                // Both outputs are declared 4 bytes wide for Int32 and must be set by the
                // procedure, because Convert.ToInt32 throws InvalidCastException on a DBNull
                // result.
                _db.AddOutParameter(dbCommand, "@approval_type", DbType.Int32, 4);
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                // The output values are read only after ExecuteNonQuery has completed.
                comment.ApprovalType = Convert.ToInt32(_db.GetParameterValue(dbCommand, "@approval_type"));
                comment.Id = Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        // Searches comments for approval work by context, approval state and optional date range,
        // through the same view procedure as NewsCommentListAll but with a different parameter
        // set.
        public IDataReader NewsCommentApprovalSearch(int contextLabelId, 
                                                              int contextValue, 
                                                              int approved, 
                                                              DateTime fromDate, 
                                                              DateTime toDate)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.cm_news_comment_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@approved", DbType.Int32, approved);

                // DateTime.MinValue means no bound. For example, a fromDate of MinValue with a
                // real toDate adds only @to_date, so only the upper limit is sent.
                if (fromDate != DateTime.MinValue)
                    _db.AddInParameter(dbCommand, "@from_date", DbType.DateTime, fromDate);
                if (toDate != DateTime.MinValue)
                    _db.AddInParameter(dbCommand, "@to_date", DbType.DateTime, toDate);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue);
                // The category is always sent as the fixed value -99 and cannot be set by the
                // caller.
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, -99);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Applies many approval decisions in one call. approvalXML is sent as DbType.Xml, so it
        // must be well-formed XML for the procedure to read it.
        public void NewsCommentApprovalSave(string approvalXML)
        {
            using (DbCommand dbCommand =
                    _db.GetStoredProcCommand("dbo.cm_news_comment_approval_save_bulk"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@comment_approval", DbType.Xml, approvalXML);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion

        /// <summary>
        /// Gets the inbox settings of a user.
        /// </summary>
        /// <param name="userId">The login of the user.</param>
        public IDataReader InboxSettingsGet(int userId)
        {
            // Sends only the school and the given user id; no caller identity goes to the
            // procedure.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.inbox_settings_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Returns one user's inbox, filtered by archive status, optional dates and an optional
        // search term. Paging depends on whether pageNumber is set.
        public IDataReader MessageInboxGet(Int32 loggedInUserId, Int32 archiveStatus, Int32? pageNumber, DateTime? fromDate, DateTime? toDate, String searchTerm)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.message_inbox_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // this param is the login of the user whose inbox you're getting; it is NOT the person performing the operation, so the name is wrong
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@archived_status", DbType.Int32, archiveStatus);
                // Both dates pass through cNull.GetNull, so a caller can leave either end of the
                // range open.
                _db.AddInParameter(dbCommand, "@from_date", DbType.DateTime, cNull.GetNull(fromDate));
                _db.AddInParameter(dbCommand, "@to_date", DbType.DateTime, cNull.GetNull(toDate));

                // Paging parameters are added only when pageNumber has a value, and the page size
                // is fixed at 20. For example, pageNumber 3 sends @rows_per_page 20 and
                // @page_number 3, while a null pageNumber sends neither.
                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@rows_per_page", DbType.Int32, 20);
                    _db.AddInParameter(dbCommand, "@page_number", DbType.Int32, pageNumber.Value);
                }
                _db.AddInParameter(dbCommand, "@search_term", DbType.String, cNull.GetNull(searchTerm));

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Starts a conversation from loggedInUser with the first message body. Of the two objects
        // passed in, only conversation.ParticipantXml and message.Body are sent.
        public int ConversationSave(int loggedInUser, IConversation conversation, IMessage message)
        {
            using (DbCommand dbCommand =  _db.GetStoredProcCommand("dbo.message_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@from_user_id", DbType.Int32, loggedInUser);
                // The recipients go in as one XML value, so the whole participant list is saved in
                // a single call.
                _db.AddInParameter(dbCommand, "@recip_ids", DbType.Xml, conversation.ParticipantXml);
                _db.AddInParameter(dbCommand, "@body", DbType.String, message.Body);

                // Returns the first column of the first row. If the procedure returns no rows,
                // ExecuteScalar gives null and Convert.ToInt32 yields 0. A DBNull value instead
                // throws InvalidCastException.
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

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
    }
}
