/*
 * Wraps a set of stored procedures behind the provider's data interfaces. The procedures cover
 * saved list searches, profile forms, assessments and their results, application logging and
 * enrollment contract types. Every method follows one pattern: get a stored-procedure command from
 * the shared _db object, add @school_id from this instance's SchoolId so each call is scoped to
 * one school, add the call's own parameters, then run the command as a reader, data set, scalar or
 * non-query. Optional inputs are mostly sent only when they hold a value, which leaves the
 * procedure's own defaults in force otherwise. Apart from _db and SchoolId, the methods share no
 * state held in this class.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Runtime.Remoting;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nAcademics;
using quateBex.nBusObjInterfaces.nAttendance;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nBusObjInterfaces.nCommon;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using quateBex.nBusObjInterfaces.nGradeBook;
using quateBex.nBusObjInterfaces.nIntermediateLM;
using quateBex.nBusObjInterfaces.nLearningProfile;
using quateBex.nBusObjInterfaces.nLog;
using quateBex.nBusObjInterfaces.nMobile;
using quateBex.nBusObjInterfaces.nPageEngine;
using quateBex.nBusObjInterfaces.nPeopleFinder;
using quateBex.nBusObjInterfaces.nPortal;
using quateBex.nBusObjInterfaces.nSchedule;
using quateBex.nBusObjInterfaces.nSearch;
using quateBex.nBusObjInterfaces.nSecurity;
using quateBex.nDalInterfaces;
using quateBex.nLog;
using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider,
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
        #region IntermediateLM

        // Returns an open reader from ilm_directory_get, and the caller owns it and must close it,
        // because leaving the using block disposes only the command. Both filters are optional:
        // ListManagerDirectoryGet(null, null) sends only @school_id, while (2, 40) adds
        // @directory_id 2 and @saved_search_id 40.
        public IDataReader ListManagerDirectoryGet(int? directoryId, int? Id)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ilm_directory_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);

                if (directoryId.HasValue)
                {
                    _db.AddInParameter(command, "@directory_id", DbType.Int32, directoryId);
                }

                if (Id.HasValue)
                {
                    // Id goes out under the name @saved_search_id, the same key that the save,
                    // delete, status and export methods below use for a saved search.
                    _db.AddInParameter(command, "@saved_search_id", DbType.Int32, Id);
                }

                return _db.ExecuteReader(command);
            }
        }

        // Unlike the directory lookup, directoryId is required and always sent, so every call here
        // filters lists by one directory within the school. The reader is returned open for the
        // caller to close.
        public IDataReader ListManagerListsGet(int directoryId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ilm_lists_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@directory_id", DbType.Int32, directoryId);
                return _db.ExecuteReader(command);
            }
        }

        // Reads the criteria library for one saved search. The id is always sent, while
        // @directory_id is added only when directoryId has a value, so a call without a directory
        // leaves that parameter to the procedure's default.
        public IDataReader CriteriaListGet(int id, int? directoryId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ilm_criteria_library_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);

                if (directoryId.HasValue)
                {
                    _db.AddInParameter(command, "@directory_id", DbType.Int32, cNull.GetNull(directoryId));
                }

                _db.AddInParameter(command, "@saved_search_id", DbType.Int32, cNull.GetNull(id));
                return _db.ExecuteReader(command);
            }
        }

        // Saves criteria through the same ilm_list_save procedure as ListManagerSave, but with a
        // fixed directory and without a name or column list. It returns the first column of the
        // first row as an int.
        public int CriteriaFieldDataSave(string criteriaXML, int lastModifyUserId, int? searchId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ilm_list_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                // The directory is fixed at 1 here and in CriteriaResultsGet, so criteria saved or
                // run through these two methods always go out with @directory_id 1.
                _db.AddInParameter(command, "@directory_id", DbType.Int32, 1);
                _db.AddInParameter(command, "@saved_search_id", DbType.Int32, cNull.GetNull(searchId));
                _db.AddInParameter(command, "@criteria", DbType.Xml, cNull.GetNull(criteriaXML));
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                // The unboxing cast needs the scalar to be a boxed int. If no row comes back, the
                // null throws NullReferenceException. A DBNull, or a decimal or bigint column,
                // throws InvalidCastException. ListManagerSave reads the same procedure's scalar
                // through cNull.CheckNullInteger instead.
                var iReturn = (int)_db.ExecuteScalar(command);
                return iReturn;
            }
        }

        // Runs a list search and returns its rows as an open reader. The caller may give a saved
        // search id, a criteria document, both or neither, and each is sent only when present.
        public IDataReader CriteriaResultsGet(int? Id, string criteriaXML)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ilm_exec_list"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@directory_id", DbType.Int32, 1);
                if (Id != null)
                {
                    _db.AddInParameter(command, "@saved_search_id", DbType.Int32, Id);
                }
                // IsNullOrEmpty treats null and the empty string alike, so passing "" sends no
                // @criteria parameter at all rather than an empty XML value.
                if (!string.IsNullOrEmpty(criteriaXML))
                {
                    _db.AddInParameter(command, "@criteria", DbType.Xml, criteriaXML);
                }
                return _db.ExecuteReader(command);
            }
        }

        // Inserts or updates one saved list from an IDirectory and returns the id the procedure
        // selects, run through cNull.CheckNullInteger rather than cast directly as in
        // CriteriaFieldDataSave.
        public int ListManagerSave(IDirectory directory)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ilm_list_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@directory_id", DbType.Int32, directory.DirectoryId);
                // directory.Id and directory.Name are sent as they stand, without cNull.GetNull,
                // unlike the criteria XML and the column list below.
                _db.AddInParameter(command, "@saved_search_id", DbType.Int32, directory.Id);
                _db.AddInParameter(command, "@search_name", DbType.String, directory.Name);
                _db.AddInParameter(command, "@criteria", DbType.Xml, cNull.GetNull(directory.CriteriaXml));
                _db.AddInParameter(command, "@columns", DbType.String, cNull.GetNull(directory.Columns));
                // last_modify_user_id.Value throws InvalidOperationException when the property is
                // null, before anything reaches the database, so callers must set the modifying
                // user first.
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, directory.last_modify_user_id.Value);
                int id = cNull.CheckNullInteger(_db.ExecuteScalar(command));
                return id;
            }
        }

        // Deletes one saved search by id within the current school. It returns nothing, so the
        // caller is not told whether a matching row existed.
        public void ListManagerDelete(int savedSearchId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ilm_list_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@saved_search_id", DbType.Int32, savedSearchId);
                _db.ExecuteNonQuery(command);
            }
        }

        // Inline edit that sets the active flag and the name of one saved search in a single call.
        // The name passes through cNull.GetNull, while activeInd and lastModifyUserId are sent as
        // given.
        public void ListManagerUpdateStatus(int savedSearchId, bool activeInd, int lastModifyUserId, string searchName)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ilm_inline_edit_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@saved_search_id", DbType.Int32, savedSearchId);
                _db.AddInParameter(command, "@active_ind", DbType.Boolean, activeInd);
                _db.AddInParameter(command, "@search_name", DbType.String, cNull.GetNull(searchName));
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(command);
            }
        }

        // Stores a criteria document for one search and one user through ilm_export_criteria_save.
        // CriteriaFieldDataExportPop calls ilm_export_criteria_pop with the same school, search
        // and user keys.
        public void CriteriaFieldDataExportSave(int searchId, int userId, string criteriaXML)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ilm_export_criteria_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@saved_search_id", DbType.Int32, searchId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                // Unlike the list save methods above, criteriaXML is sent here without
                // cNull.GetNull, typed DbType.Xml.
                _db.AddInParameter(command, "@criteria", DbType.Xml, criteriaXML);
                _db.ExecuteNonQuery(command);
            }

        }

        // Returns the first column of the first row from ilm_export_criteria_pop as a string.
        public string CriteriaFieldDataExportPop(int searchId, int userId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ilm_export_criteria_pop"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@saved_search_id", DbType.Int32, searchId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                // This is a reference cast. If no row comes back, the null becomes a null string
                // without error. A DBNull value, or any non-string column, throws
                // InvalidCastException.
                var iReturn = (string)_db.ExecuteScalar(command);
                return iReturn;
            }
        }
        #endregion

        #region Learning Profile

        // Lists forms of one type with the given status as an open reader. statusInd is sent as
        // DbType.Int32 here, while FormInstanceSave sends its status as DbType.Byte.
        public IDataReader FormList(int formTypeId, int statusInd)
        {
            using (var command = _db.GetStoredProcCommand("dbo.pd_form_view"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@form_type_id", DbType.Int32, formTypeId);
                _db.AddInParameter(command, "@status_ind", DbType.Int32, statusInd);
                return _db.ExecuteReader(command);
            }
        }

        // Returns the general detail of one user's form instance. All three keys are required and
        // sent as given, and the open reader is left for the caller to close.
        public IDataReader FormUserDetail(int userId, int formId, int formInstanceId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.pd_form_user_general_detail"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(command, "@form_id", DbType.Int32, formId);
                _db.AddInParameter(command, "@form_instance_id", DbType.Int32, formInstanceId);
                return _db.ExecuteReader(command);
            }
        }
        
        // Unlike the reader methods, this fills and returns a whole DataSet. Every result set the
        // procedure returns is loaded into its own table before the call ends, so no open reader
        // or connection is handed to the caller.
        public DataSet FormFieldView(int formId, int formInstanceId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.pd_form_field_setting_view"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@form_id", DbType.Int32, formId);
                _db.AddInParameter(command, "@form_instance_id", DbType.Int32, formInstanceId);
                return _db.ExecuteDataSet(command);
            }
        }

        // Saves one form instance from an IFormInstance through pd_form_user_save, run as a
        // non-query.
        public int FormInstanceSave(int loggedInUser, IFormInstance instance)
        {
            using (var command = _db.GetStoredProcCommand("dbo.pd_form_user_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, instance.UserId);
                _db.AddInParameter(command, "@form_id", DbType.Int32, instance.FormId);
                // FormInstanceId, AuthorId and ActiveEndDate are optional and left out when null,
                // so the procedure's defaults fill them. UserId, FormId, ActiveBeginDate,
                // StatusInd and the field XML are always sent.
                if (instance.FormInstanceId.HasValue)
                {
                    _db.AddInParameter(command, "@form_instance_id", DbType.Int32, instance.FormInstanceId);
                }
                if (instance.AuthorId.HasValue)
                {
                    _db.AddInParameter(command, "@author_id", DbType.Int32, instance.AuthorId);
                }
                _db.AddInParameter(command, "@active_begin_date", DbType.DateTime, instance.ActiveBeginDate);
                if (instance.ActiveEndDate.HasValue)
                {
                    _db.AddInParameter(command, "@active_end_date", DbType.DateTime, instance.ActiveEndDate);
                }
                _db.AddInParameter(command, "@status_ind", DbType.Byte, instance.StatusInd);
                // The field values travel as DbType.String, not DbType.Xml as in the list methods,
                // so the database receives them as plain text.
                _db.AddInParameter(command, "@xml", DbType.String, instance.FieldValueXml);
                _db.ExecuteNonQuery(command);
            }
            return 0;
        }
        #endregion

        #region Assessments

        // Saves one assessment's settings and returns the id written to the @return_id output
        // parameter, rather than a selected scalar.
        public int AssessmentSave(IAssessment assessment)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ac_assessment_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@assessment_id", DbType.Int32, assessment.AssessmentId);
                _db.AddInParameter(command, "@assignment_id", DbType.Int32, assessment.AssignmentId);
                _db.AddInParameter(command, "@assessment_description", DbType.String, assessment.AssessmentDescription);
                _db.AddInParameter(command, "@assessment_xml", DbType.String, assessment.AssessmentXML);
                _db.AddInParameter(command, "@show_time", DbType.Boolean, assessment.ShowTime);
                _db.AddInParameter(command, "@show_score", DbType.Boolean, assessment.ShowScore);
                _db.AddInParameter(command, "@show_try_again", DbType.Boolean, assessment.ShowTryAgain);
                // Two flags are renamed on the way: ShowAnswers becomes @reveal_answer and
                // ShowOnComplete becomes @show_report.
                _db.AddInParameter(command, "@reveal_answer", DbType.Boolean, assessment.ShowAnswers);
                _db.AddInParameter(command, "@show_report", DbType.Boolean, assessment.ShowOnComplete);
                _db.AddInParameter(command, "@restrict_results", DbType.Boolean, assessment.RestrictResults);
                _db.AddInParameter(command, "@score_only", DbType.Boolean, assessment.ScoreOnly);
                // last_modify_user_id.Value throws InvalidOperationException when unset, so the
                // command never runs without a modifying user.
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, assessment.last_modify_user_id.Value);
                // The output parameter is declared with size 4, the byte width of an Int32, and
                // its value can be read only after ExecuteNonQuery has returned.
                _db.AddOutParameter(command, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(command);

                // Convert.ToInt32 gives 0 for a null object but throws InvalidCastException if the
                // procedure leaves @return_id as DBNull.
                return Convert.ToInt32(_db.GetParameterValue(command, "@return_id"));
            }
        }
        // Single-key lookup of one assessment. The three-argument overload further down calls the
        // same procedure with optional user and assignment index filters.
        public IDataReader AssessmentGet(int assessmentId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ac_assessment_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@assessment_id", DbType.Int32, assessmentId);
                return _db.ExecuteReader(command);
            }
        }

        // Saves one attempt and sends the grade as @gradebook_grade. The overload further down
        // sends @total_points instead, plus paused and teacher-review flags. Both return the
        // scalar through cNull.CheckNullInteger.
        public int AssessmentResultSave(int assessmentId, int userId, int assignmentIndexId, string resultsXML, int assessmentResultId,
            int lastModifiedId, bool finalSubmission, bool postToGradebook, float gradebookGrade, bool exempt, bool incomplete, bool missing, bool late, int daysLate, DateTime resultTime,
            bool allowRetake)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ac_assessment_results_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@assessment_id", DbType.Int32, assessmentId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(command, "@assignment_index_id", DbType.Int32, assignmentIndexId);
                _db.AddInParameter(command, "@results_xml", DbType.String, cNull.GetNull(resultsXML));
                _db.AddInParameter(command, "@assessment_results_id", DbType.Int32, cNull.GetNull(assessmentResultId));
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, lastModifiedId);
                _db.AddInParameter(command, "@final_submission", DbType.Boolean, finalSubmission);
                _db.AddInParameter(command, "@post_to_gradebook", DbType.Boolean, postToGradebook);
                // The float grade passes through cNull.GetNull and goes out typed DbType.Decimal.
                _db.AddInParameter(command, "@gradebook_grade", DbType.Decimal, cNull.GetNull(gradebookGrade));
                _db.AddInParameter(command, "@exempt", DbType.Boolean, exempt);
                _db.AddInParameter(command, "@incomplete", DbType.Boolean, incomplete);
                _db.AddInParameter(command, "@missing", DbType.Boolean, missing);
                _db.AddInParameter(command, "late", DbType.Boolean, late);
                _db.AddInParameter(command, "@days_late", DbType.Int32, daysLate);
                _db.AddInParameter(command, "@results_time", DbType.Time, resultTime);
                _db.AddInParameter(command, "@force_retake", DbType.Boolean, allowRetake);
                return cNull.CheckNullInteger(_db.ExecuteScalar(command));
            }
        }

        // Reads results for an assessment. Every key except viewerID passes through cNull.GetNull,
        // while viewerID is sent as given. Note that assessmentResultId goes out as
        // @last_assessment_results_id.
        public IDataReader AssessmentResultGet(int assessmentId, int userId, int assignmentIndexId, int assessmentResultId, int viewerID)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ac_assessment_results_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@assignment_index_id", DbType.Int32, cNull.GetNull(assignmentIndexId));
                _db.AddInParameter(command, "@assessment_id", DbType.Int32, cNull.GetNull(assessmentId));
                _db.AddInParameter(command, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(command, "@last_assessment_results_id", DbType.Int32, cNull.GetNull(assessmentResultId));
                _db.AddInParameter(command, "@viewer_id", DbType.Int32, viewerID);
                return _db.ExecuteReader(command);
            }
        }

        // Asks ac_assessment_allow_take whether a user may take an assessment for one assignment
        // index, and converts the scalar it selects to a bool.
        public bool AssessmentCanTake(int assessmentId, int userId, int assignmentIndexId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ac_assessment_allow_take"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@assessment_id", DbType.Int32, assessmentId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(command, "@assignment_index_id", DbType.Int32, assignmentIndexId);
                // Convert.ToBoolean maps a boxed 1 to true and 0 to false, and returns false when
                // no row comes back as null. A DBNull result throws InvalidCastException.
                return Convert.ToBoolean(_db.ExecuteScalar(command));
            }
        }

        // Runs the bulk results save for one assignment index, recording the modifying user. It
        // returns no count or status to the caller.
        public void AssessmentResultBulkCommit(int assignmentIndexId, int lastModifyUserId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ac_assessment_results_bulk_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@assignment_index_id", DbType.Int32, assignmentIndexId);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(command);
            }
        }

        // Returns the result breakdown for one assignment index as an open reader for the caller
        // to close.
        public IDataReader AssessmentBreakdownGet(int assignmentIndexId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ac_assessment_breakdown_results_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@assignment_index_id", DbType.Int32, assignmentIndexId);
                return _db.ExecuteReader(command);
            }
        }
        #endregion

        #region Application Logging

        // Writes one application log entry from an ApplicationLogMessage through
        // pd_log_user_action2, run as a non-query.
        public void AppLogSet(ApplicationLogMessage appLogMessage)
        {
            using (var command = _db.GetStoredProcCommand("dbo.pd_log_user_action2"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, appLogMessage.user_id);
                _db.AddInParameter(command, "@master_user_id", DbType.Int32, appLogMessage.master_user_id);
                _db.AddInParameter(command, "@task_id", DbType.Int32, appLogMessage.task_id);
                // The task name, sub-task name and IP address pass through cNull.CheckNull, while
                // the web server, app pool and app name pass through cNull.GetNull.
                _db.AddInParameter(command, "@task_name", DbType.String, cNull.CheckNull(appLogMessage.task_name));
                _db.AddInParameter(command, "@sub_task_id", DbType.Int32, appLogMessage.sub_task_id);
                _db.AddInParameter(command, "@sub_task_name", DbType.String, cNull.CheckNull(appLogMessage.sub_task_name));
                // @task_args is sent as DBNull.Value on every call, and nothing from the message
                // fills it.
                _db.AddInParameter(command, "@task_args", DbType.String, DBNull.Value);
                _db.AddInParameter(command, "@ip_address", DbType.String, cNull.CheckNull(appLogMessage.ip));
                _db.AddInParameter(command, "@webserver", DbType.String, cNull.GetNull(appLogMessage.web_server));
                _db.AddInParameter(command, "@app_pool", DbType.String, cNull.GetNull(appLogMessage.app_pool));
                _db.AddInParameter(command, "@app_name", DbType.String, cNull.GetNull(appLogMessage.app_name));
                // site_id is added only when it is positive, so site_id 7 is sent, while 0 or a
                // negative value leaves the procedure's default in place.
                if (appLogMessage.site_id > 0)
                {
                    _db.AddInParameter(command, "@site_id", DbType.Int32, appLogMessage.site_id);
                }

                _db.ExecuteNonQuery(command);
            }
        }

        #endregion
        #region IEnrollmentContract

        // Runs em_contract_generate for one application form as a non-query. Without userId the
        // @user_id parameter is left out entirely. With userId, its value is sent as @user_id.
        public void GenerateEnrollmentContracts(int applicationFormId, int? userId, int loggedInUserId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.em_contract_generate"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@oa_application_form_id", DbType.Int32, applicationFormId);
                if (userId.HasValue)
                {
                    _db.AddInParameter(command, "@user_id", DbType.Int32, userId.Value);
                }
                _db.AddInParameter(command, "@logged_in_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(command);
            }

        }

        // Reads contract types, optionally narrowed to one id and to an active state. Each filter
        // is added only when it has a value, so ContractTypeGet(null, null) sends @school_id
        // alone.
        public IDataReader ContractTypeGet(int? contractTypeId, bool? active)
        {
            using (var command = _db.GetStoredProcCommand("dbo.em_contract_type_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                if (contractTypeId.HasValue)
                {
                    _db.AddInParameter(command, "@contract_type_id", DbType.Int32, contractTypeId);
                }
                if (active.HasValue)
                {
                    _db.AddInParameter(command, "@active_ind", DbType.Int32, active);
                }
                return _db.ExecuteReader(command);
            }
        }

        // Inserts or updates a contract type and returns the id selected by em_contract_type_save.
        // The id and active flag are sent only when set, while the category id and the name are
        // always sent.
        public int ContractTypeSave(IContractType contract)
        {
            using (var command = _db.GetStoredProcCommand("dbo.em_contract_type_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                if (contract.ContractTypeId.HasValue)
                {
                    _db.AddInParameter(command, "@contract_type_id", DbType.Int32, contract.ContractTypeId);
                }
                if (contract.Active.HasValue)
                {
                    _db.AddInParameter(command, "@active_ind", DbType.Boolean, contract.Active);
                }
                _db.AddInParameter(command, "@category_id", DbType.Int32, contract.CategoryId);
                _db.AddInParameter(command, "@name", DbType.String, cNull.GetNull(contract.Name));
                // The unboxing cast throws NullReferenceException when no row comes back, and
                // InvalidCastException for DBNull or a non-int column such as decimal.
                var id = (int)_db.ExecuteScalar(command);
                return id;
            }
        }

        // Deletes one contract type by id within the current school, with no result returned.
        public void ContractTypeDelete(int id)
        {
            using (var command = _db.GetStoredProcCommand("dbo.em_contract_type_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@contract_type_id", DbType.Int32, id);
                _db.ExecuteNonQuery(command);
            }
        }
        #endregion

        // Returns an open reader for one assessment, optionally narrowed to a user and an
        // assignment index. The caller must close the reader.
        public IDataReader AssessmentGet(int assessmentId, int? userId, int? assignmentIndexId)
        {
            // Calls the same procedure as the single-argument AssessmentGet above, with the same
            // two required parameters.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ac_assessment_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@assessment_id", DbType.Int32, assessmentId);
                // Each nullable filter is added only when it has a value. AssessmentGet(5, null,
                // 9) sends @assessment_id 5 and @assignment_index_id 9 but no @user_id, so the
                // procedure applies its own default for the missing one.
                if (userId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId.Value);
                }

                if (assignmentIndexId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignmentIndexId.Value);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves one user's attempt and returns the int that cNull.CheckNullInteger makes of the
        // scalar the procedure selects. The flags go straight through apart from renames:
        // allowRetake becomes @force_retake and saveForLater becomes @paused_ind.
        public int AssessmentResultSave(int assessmentId, int userId, int assignmentIndexId,
            string resultsXML, int assessmentResultId, int lastModifiedId, bool finalSubmission, bool postToGradebook,
            float? totalPoints, bool exempt, bool incomplete, bool missing, bool late, int daysLate,
            DateTime resultTime, bool allowRetake, bool saveForLater, bool teacherReview)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ac_assessment_results_save"))
            {
                // Apart from the float? total points and the two extra flags, this overload sends
                // the same parameters as the earlier AssessmentResultSave, under the same names.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@assessment_id", DbType.Int32, assessmentId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignmentIndexId);
                // The results XML and the result id pass through cNull.GetNull, while
                // assessmentId, userId and assignmentIndexId are sent exactly as given.
                _db.AddInParameter(dbCommand, "@results_xml", DbType.String, cNull.GetNull(resultsXML));
                _db.AddInParameter(dbCommand, "@assessment_results_id", DbType.Int32, cNull.GetNull(assessmentResultId));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifiedId);
                _db.AddInParameter(dbCommand, "@final_submission", DbType.Boolean, finalSubmission);
                _db.AddInParameter(dbCommand, "@post_to_gradebook", DbType.Boolean, postToGradebook);
                // totalPoints is widened from float? to double? to match the Double parameter. For
                // example, 7.5f becomes exactly 7.5, but 0.1f carries its float rounding into the
                // double, roughly 0.100000001.
                _db.AddInParameter(dbCommand, "@total_points", DbType.Double, cNull.GetNull((double?)totalPoints));
                _db.AddInParameter(dbCommand, "@exempt", DbType.Boolean, exempt);
                _db.AddInParameter(dbCommand, "@incomplete", DbType.Boolean, incomplete);
                _db.AddInParameter(dbCommand, "@missing", DbType.Boolean, missing);
                _db.AddInParameter(dbCommand, "late", DbType.Boolean, late);
                _db.AddInParameter(dbCommand, "@days_late", DbType.Int32, daysLate);
                _db.AddInParameter(dbCommand, "@results_time", DbType.Time, resultTime);
                _db.AddInParameter(dbCommand, "@force_retake", DbType.Boolean, allowRetake);
                // finalSubmission and saveForLater both reach the procedure unchanged. This method
                // does not check one against the other.
                _db.AddInParameter(dbCommand, "@paused_ind", DbType.Boolean, saveForLater);
                _db.AddInParameter(dbCommand, "@teacher_review", DbType.Boolean, teacherReview);

                // ExecuteScalar keeps only the first column of the first row; any further columns,
                // rows or result sets the procedure returns are discarded.
                return cNull.CheckNullInteger(_db.ExecuteScalar(dbCommand));
            }
        }

        // Sends the pause data for one assignment index as a single XML document typed DbType.Xml.
        // Nothing here checks that the string is well formed, so a malformed document is rejected
        // only when the database parses it.
        public void PauseAssessments(string resultXML, int assignmentIndexId, int lastModifyUserId)
        {
            // Pauses results for one assignment index in one call, unlike the per-attempt
            // @paused_ind flag in AssessmentResultSave.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ac_assessment_results_pause"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@assignment_index_id", DbType.Int32, assignmentIndexId);
                _db.AddInParameter(dbCommand, "@result_xml", DbType.Xml, resultXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);

                // Run as a non-query, so no row or value the procedure returns reaches the caller.
                _db.ExecuteNonQuery(dbCommand);
            }
        }
    }
}
