/*
 * Maps prospective-student admissions records to and from stored procedures through the shared
 * `_db` database object, one method per procedure. Each method builds a stored-procedure command,
 * adds the current `SchoolId`, then adds values taken from the arguments or from the passed
 * object. It runs the command in one of four ways: `ExecuteReader` for lookups, `ExecuteDataSet`
 * for buffered multi-table results, `ExecuteScalar` or an output parameter for saves that yield a
 * new id, and `ExecuteNonQuery` otherwise. Lists such as interests, subtests, consultants, custom
 * fields and photo files reach the database as XML strings built by the caller. The methods share
 * no state beyond `_db` and `SchoolId`, so they can be called in any order.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using System.Xml;

namespace quateBex
{
  using System.Diagnostics.CodeAnalysis;

  public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase, IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote,
    IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion,
    IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList,
    IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, 
    IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessment, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester,
    IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder,
    IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests,
    IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm,
    IDbDataProviderForMedical, IDbDataProviderForTransferSchool, IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes, IDbDataProviderForRegister,
    IDbDataProviderForDorm, IDbDataProviderForFinancials, IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields, IDbDataProviderForLti
    , IDbDataProviderForConduct, IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory, IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs,
    IDbDataProviderForAdmProfileSettings, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb
  {
    // Saves one interview row and returns the id that the procedure selects back. `InterviewType`
    // and `AttachmentFile` are dereferenced without checks, so both must be non-null even when
    // there is no attachment, or a `NullReferenceException` is thrown before the database is
    // reached.
    public int ProspectInterviewSave(IProspectInterview interview)
    {
        // The `using` block disposes only the command; the connection is opened and closed inside
        // the `_db` execute call.
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_interview_save"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, interview.ProspectInstanceId);
            // The interview id goes through `cNull.ConvertNullToZero` rather than `cNull.GetNull`,
            // unlike the optional fields below. Whether the row is inserted or updated is left to
            // the procedure to decide from this value.
            _db.AddInParameter(cmd, "@interview_id", DbType.Int32, cNull.ConvertNullToZero(interview.InterviewId));
            _db.AddInParameter(cmd, "@interview_type_id", DbType.Int32, interview.InterviewType.InterviewTypeId);
            _db.AddInParameter(cmd, "@interview_date", DbType.DateTime, cNull.GetNull(interview.InterviewDate));
            _db.AddInParameter(cmd, "@interview_by", DbType.Int32, cNull.GetNull(interview.InterviewBy));
            // Rating, rescheduled and no-show use the generic `GetNull_Obsolete<T>` helper with an
            // explicit type argument, so the helper's type must match the declared `DbType`
            // (`Byte` here, `Boolean` for the flags).
            _db.AddInParameter(cmd, "@rating", DbType.Byte, cNull.GetNull_Obsolete<byte>(interview.Rating));
            // Hours and minutes are sent as strings even though they hold durations, so any
            // numeric validation is left to the caller or the procedure.
            _db.AddInParameter(cmd, "@length_hours", DbType.String, cNull.GetNull(interview.LengthHours));
            _db.AddInParameter(cmd, "@length_minutes", DbType.String, cNull.GetNull(interview.LengthMinutes));
            _db.AddInParameter(cmd, "@attachment", DbType.String, cNull.GetNull(interview.AttachmentFile.Attachment));
            _db.AddInParameter(cmd, "@comment", DbType.String, cNull.GetNull(interview.Comment));
            // The modifying user id is sent as is, with no null wrapping, so it is always supplied
            // to the procedure.
            _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, interview.last_modify_user_id);
            _db.AddInParameter(cmd, "@rescheduled", DbType.Boolean, cNull.GetNull_Obsolete<bool>(interview.Rescheduled));
            _db.AddInParameter(cmd, "@no_show", DbType.Boolean, cNull.GetNull_Obsolete<bool>(interview.NoShow));
            _db.AddInParameter(cmd, "@interview_by_other", DbType.String, cNull.GetNull(interview.InterviewByOther));
            // The three checklist values let a single save also update the matching checklist
            // item; they are optional and go through `cNull.GetNull` like the other nullable
            // fields.
            _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, cNull.GetNull(interview.ChecklistItemId));
            _db.AddInParameter(cmd, "@checklist_item_status", DbType.Int32, cNull.GetNull(interview.ChecklistItemStatus));
            _db.AddInParameter(cmd, "@checklist_status_date", DbType.DateTime, cNull.GetNull(interview.ChecklistStatusDate));
            // Every save and delete in this file sends the constant 1 for the onboard indicator;
            // callers cannot choose another value.
            _db.AddInParameter(cmd, "@onBoard_ind", DbType.Int32, 1);
            // The unboxing cast requires the procedure's first column of the first row to be an
            // `int`. A null result or `DBNull` throws, and so does a decimal such as the type
            // `SCOPE_IDENTITY` returns.
            int prospectInterviewId = (int)_db.ExecuteScalar(cmd);
            return prospectInterviewId;
        }
    }


    // Returns an open reader over the prospect's visits. The caller owns the reader and must
    // dispose it, since the connection stays in use until the reader is closed. A null `visitId`
    // is wrapped by `cNull.GetNull`, leaving the filtering choice to the procedure.
    public IDataReader ProspectVisitGet(int prospectInstanceId, int? visitId)
    {
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_visit_get"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
            _db.AddInParameter(cmd, "@si_adm_prospect_visit_id", DbType.Int32, cNull.GetNull(visitId));
            return _db.ExecuteReader(cmd);
        }
    }

    // Saves one visit and returns the id the procedure selects back. `VisitType` and
    // `AttachmentFile` must be non-null because their members are read directly.
    public int ProspectVisitSave(IProspectVisit visit)
    {
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_visit_save"))
        {
            // The visit id is passed unwrapped, unlike the interview and test saves, which route
            // their ids through `ConvertNullToZero`. Parameters of a stored-procedure command are
            // matched by name, so adding this one before the school id has no effect on the call.
            _db.AddInParameter(cmd, "@si_adm_prospect_visit_id", DbType.Int32, visit.VisitId);
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, visit.ProspectInstanceId);
            _db.AddInParameter(cmd, "@si_adm_prospect_visit_type_id", DbType.Int32, visit.VisitType.VisitTypeId);
            _db.AddInParameter(cmd, "@visit_date", DbType.DateTime, cNull.GetNull(visit.VisitDate));
            _db.AddInParameter(cmd, "@guide_id", DbType.Int32, cNull.GetNull(visit.GuideBy));
            _db.AddInParameter(cmd, "@guide_other", DbType.String, cNull.GetNull(visit.GuideByOther));
            _db.AddInParameter(cmd, "@rescheduled", DbType.Boolean, cNull.GetNull_Obsolete<bool>(visit.Rescheduled));
            _db.AddInParameter(cmd, "@no_show", DbType.Boolean, cNull.GetNull_Obsolete<bool>(visit.NoShow));
            _db.AddInParameter(cmd, "@attachment", DbType.String, cNull.GetNull(visit.AttachmentFile.Attachment));
            _db.AddInParameter(cmd, "@comment", DbType.String, cNull.GetNull(visit.Comment));
            _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, visit.last_modify_user_id);
            _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, cNull.GetNull(visit.ChecklistItemId));
            _db.AddInParameter(cmd, "@checklist_item_status", DbType.Int32, cNull.GetNull(visit.ChecklistItemStatus));
            // The status date parameter is named `@checklist_item_status_date` here but
            // `@checklist_status_date` in the interview and test saves. Each name must match its
            // own procedure exactly.
            _db.AddInParameter(cmd, "@checklist_item_status_date", DbType.DateTime, cNull.GetNull(visit.ChecklistItemStatusDate));
            _db.AddInParameter(cmd, "@onboard_ind", DbType.Int32, 1);
            // Same unboxing rule as the interview save: the procedure must return an `int` scalar,
            // or this cast throws.
            int visitId = (int)_db.ExecuteScalar(cmd);
            return visitId;
        }
    }

    // Deletes a visit by id within the current school and records who made the change. No rows
    // count or result is returned, so a missing id cannot be told apart from a successful delete
    // here.
    public void ProspectVisitDelete(int visitId, int loggedInUserId)
    {
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_visit_delete"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@si_adm_prospect_visit_id", DbType.Int32, visitId);
            _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
            _db.AddInParameter(cmd, "@onboard_ind", DbType.Int32, 1);
            _db.ExecuteNonQuery(cmd);
        }
    }


    // Reads interests by user id rather than by prospect instance id, unlike the visit and
    // interview methods. The returned reader must be disposed by the caller.
    public IDataReader ProspectInterestGet(int userId)
    {
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_interest_get"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
            return _db.ExecuteReader(cmd);
        }
    }

    // Replaces or updates the user's interests from one XML document in a single call, so the
    // caller sends the whole list at once rather than one item per call. The XML string is passed
    // raw, without `cNull.GetNull`, and both the modifying user and a master user id are recorded.
    public void ProspectInterestSave(int userId, string interestXML, int lastModifyUserId, int masterUserId)
    {
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_interest_save"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
            // `DbType.Xml` lets the database parse the string as XML. Malformed text therefore
            // fails inside the procedure call, not here.
            _db.AddInParameter(cmd, "@xml_list", DbType.Xml, interestXML);
            _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
            _db.AddInParameter(cmd, "@master_user_id", DbType.Int32, masterUserId);
            _db.ExecuteNonQuery(cmd);
        }
    }


    // Reads test scores for a user. The nullable `testScoreId` is passed straight through, not via
    // `cNull.GetNull` as `ProspectVisitGet` does with its optional id, so what a null id means
    // depends on how the data library and the procedure treat it.
    public IDataReader ProspectTestGet(int? testScoreId, int userId)
    {
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_tests_get"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
            _db.AddInParameter(cmd, "@test_score_id", DbType.Int32, testScoreId);
            return _db.ExecuteReader(cmd);
        }
    }

    // Saves a test score together with its subtest scores in one procedure call, so both are
    // written by one command. The new or existing score id comes back through an output parameter
    // rather than a scalar result.
    public int ProspectTestSave(IProspectTest test, string subTestXML)
    {
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_test_save"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@user_id", DbType.Int32, test.UserId);
            _db.AddInParameter(cmd, "@test_score_id", DbType.Int32, cNull.ConvertNullToZero(test.TestScoreId));
            // `test.Test` and `test.AttachmentFile` are dereferenced directly, so both objects
            // must exist even if their ids or attachment are empty.
            _db.AddInParameter(cmd, "@test_id", DbType.Int32, cNull.GetNull(test.Test.TestId));
            _db.AddInParameter(cmd, "@test_date", DbType.DateTime, cNull.GetNull(test.TestDate));
            _db.AddInParameter(cmd, "@attachment", DbType.String, cNull.GetNull(test.AttachmentFile.Attachment));
            _db.AddInParameter(cmd, "@comment", DbType.String, cNull.GetNull(test.Comment));
            _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, test.last_modify_user_id);
            // The attachment-edit flag is always true, so the procedure is told on every save that
            // the attachment value may have changed.
            _db.AddInParameter(cmd, "@attach_edit", DbType.Boolean, true);
            _db.AddInParameter(cmd, "@subtest_xml", DbType.Xml, cNull.GetNull(subTestXML));
            // The overall score is read as a `double` but declared as `DbType.Decimal`; the
            // provider converts it, so very small fractional differences may not survive the round
            // trip.
            _db.AddInParameter(cmd, "@overall_score", DbType.Decimal, cNull.GetNull_Obsolete<double>(test.OverallScore));
            _db.AddInParameter(cmd, "@registered_date", DbType.DateTime, cNull.GetNull(test.RegisteredDate));
            _db.AddInParameter(cmd, "@registered_location", DbType.String, cNull.GetNull(test.RegisteredLocation));
            _db.AddInParameter(cmd, "@rescheduled", DbType.Boolean, cNull.GetNull_Obsolete<bool>(test.Rescheduled));
            _db.AddInParameter(cmd, "@no_show", DbType.Boolean, cNull.GetNull_Obsolete<bool>(test.NoShow));
            _db.AddInParameter(cmd, "@proctor_id", DbType.Int32, cNull.GetNull(test.ProctorBy));
            _db.AddInParameter(cmd, "@proctor_other", DbType.String, cNull.GetNull(test.ProctorByOther));
            _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, cNull.GetNull(test.ChecklistItemId));
            _db.AddInParameter(cmd, "@checklist_item_status", DbType.Int32, cNull.GetNull(test.ChecklistItemStatus));
            _db.AddInParameter(cmd, "@checklist_status_date", DbType.DateTime, cNull.GetNull(test.ChecklistStatusDate));
            _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, cNull.GetNull(test.ProspectInstanceId));

            _db.AddInParameter(cmd, "@onBoard_ind", DbType.Int32, 1);
            // Size 4 matches the byte width of `DbType.Int32`; the output value is readable only
            // after the command has run.
            _db.AddOutParameter(cmd, "@new_id", DbType.Int32, 4);
            _db.ExecuteNonQuery(cmd);

            // `Convert.ToInt32` turns a null value into 0 but throws on `DBNull`, so the procedure
            // must always assign `@new_id`.
            return Convert.ToInt32(_db.GetParameterValue(cmd, "@new_id"));
        }
    }

    // Deletes a test score, scoped by both school and user so that a score id from another user
    // does not match. The logged-in user is recorded as the modifier.
    public void ProspectTestDelete(int testScoreId, int userId, int loggedInUserId)
    {
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_test_delete"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
            _db.AddInParameter(cmd, "@test_score_id", DbType.Int32, testScoreId);
            _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
            _db.AddInParameter(cmd, "@onBoard_ind", DbType.Int32, 1);
            _db.ExecuteNonQuery(cmd);
        }
    }

    // Takes a test id (the same id as `test.Test.TestId` in the save), not a test score id, so it
    // lists the subtests defined for that test. Its rows can be used to build the subtest XML that
    // `ProspectTestSave` sends. The caller must dispose the reader.
    public IDataReader ProspectSubTestGet(int testId)
    {
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_subtests_get"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@test_id", DbType.Int32, testId);
            return _db.ExecuteReader(cmd);
        }
    }


    // Uses `ExecuteDataSet` so the procedure's result sets are all buffered into tables and the
    // connection is released before returning. Callers index the tables by position, so the result
    // order set by the procedure must stay stable.
    public DataSet ProspectInfoGet(int prospectInstanceId, int userId)
    {
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_candidate_info_get"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
            _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
            return _db.ExecuteDataSet(cmd);
        }
    }

    // Saves the candidate record, educational consultants and custom fields in one call. The
    // return value is the caller's own `ProspectInstanceId`, not a value from the database, so the
    // id must already exist. `.Value` throws `InvalidOperationException` after the procedure has
    // run if the id is null.
    public int ProspectInfoSave(IProspect info, string educationalConsultantXml, string customFieldXml)
    {
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_candidate_info_save"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, info.ProspectInstanceId);
            _db.AddInParameter(cmd, "@entering_year", DbType.String, cNull.GetNull(info.EnteringYear));
            // Every nested object read here (`EnteringGrade`, `ProspectCheckList.AdmOfficerUser`,
            // `AdmissionProgram`, `ReferralType`, `InquirySource`, `InactiveStatusType` and the
            // attachment objects) must be non-null; only the final values are null-wrapped.
            _db.AddInParameter(cmd, "@entering_grade_id", DbType.Int32, info.EnteringGrade.grade_id);
            _db.AddInParameter(cmd, "@prospectchecklist_admofficeruser_userid", DbType.Int32, cNull.GetNull(info.ProspectCheckList.AdmOfficerUser.user_id));
            _db.AddInParameter(cmd, "@keep_private", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.KeepPrivate));
            _db.AddInParameter(cmd, "@international", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.International));
            _db.AddInParameter(cmd, "@i20_form", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.I20Form));
            _db.AddInParameter(cmd, "@admissionprogram_admissionprogramid", DbType.Int32, cNull.GetNull(info.AdmissionProgram.AdmissionProgramId));
            _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, info.last_modify_user_id);
            _db.AddInParameter(cmd, "@referral_type_id", DbType.Int32, cNull.GetNull(info.ReferralType.ReferralTypeId));
            _db.AddInParameter(cmd, "@referral_text", DbType.String, cNull.GetNull(info.ReferralText));
            _db.AddInParameter(cmd, "@inquirysource_inquirysourceid", DbType.Int32, cNull.GetNull(info.InquirySource.InquirySourceId));
            _db.AddInParameter(cmd, "@financial_aid", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.FinancialAid));
            _db.AddInParameter(cmd, "@inactive_status_type_id", DbType.Int32, cNull.GetNull(info.InactiveStatusType.InactiveStatusTypeId));
            // The consultant and custom-field lists travel as XML strings, so an empty list can be
            // sent as null through `cNull.GetNull` rather than as an empty document.
            _db.AddInParameter(cmd, "@ec_xml", DbType.Xml, cNull.GetNull(educationalConsultantXml));
            _db.AddInParameter(cmd, "@home_language", DbType.String, cNull.GetNull(info.HomeLanguage));
            _db.AddInParameter(cmd, "@reapply_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.ReApplyInd));
            _db.AddInParameter(cmd, "@reapply_comment", DbType.String, cNull.GetNull(info.ReApplyComment));
            _db.AddInParameter(cmd, "@skipped_grade_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.SkippedGradeInd));
            _db.AddInParameter(cmd, "@skipped_grade_comment", DbType.String, cNull.GetNull(info.SkippedGradeComment));
            _db.AddInParameter(cmd, "@withdrawal_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.WithdrawalInd));
            _db.AddInParameter(cmd, "@withdrawal_comment", DbType.String, cNull.GetNull(info.WithdrawalComment));
            _db.AddInParameter(cmd, "@special_concerns_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.SpecialConcernsInd));
            _db.AddInParameter(cmd, "@special_concerns_comment", DbType.String, cNull.GetNull(info.SpecialConcernsComment));
            _db.AddInParameter(cmd, "@edu_support_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.EduSupportsInd));
            _db.AddInParameter(cmd, "@edu_support_comment", DbType.String, cNull.GetNull(info.EduSupportComment));
            _db.AddInParameter(cmd, "@edu_support_attachment", DbType.String, cNull.GetNull(info.EduSupportAttachment.Attachment));
            _db.AddInParameter(cmd, "@tutoring_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.TutoringInd));
            _db.AddInParameter(cmd, "@tutoring_comment", DbType.String, cNull.GetNull(info.TutoringComment));
            _db.AddInParameter(cmd, "@comment", DbType.String, cNull.GetNull(info.Comment));
            // `FieldsToNull` is flattened into one comma-separated string, which lets the
            // procedure clear named fields explicitly. This matters because a null in an ordinary
            // parameter may not be enough to mean "set this column to null".
            _db.AddInParameter(cmd, "@fields_to_null", DbType.String, cNull.GetNull(cNull.ConvertToCommaSepString(info.FieldsToNull)));
            _db.AddInParameter(cmd, "@cf_xml", DbType.Xml, cNull.GetNull(customFieldXml));
            _db.AddInParameter(cmd, "@app_reapply_comment", DbType.String, cNull.GetNull(info.AppReApplyComment));
            _db.AddInParameter(cmd, "@app_skipped_grade_comment", DbType.String, cNull.GetNull(info.AppSkippedComment));
            _db.AddInParameter(cmd, "@app_withdrawal_comment", DbType.String, cNull.GetNull(info.AppWithdrawalComment));
            _db.AddInParameter(cmd, "@app_special_concerns_comment", DbType.String, cNull.GetNull(info.AppSpecConcernsComment));
            _db.AddInParameter(cmd, "@app_edu_support_comment", DbType.String, cNull.GetNull(info.AppEduSupportComment));
            // The make-inactive indicator is sent as an `Int32` and without null wrapping, so it
            // always has a value, unlike the Boolean indicators above.
            _db.AddInParameter(cmd, "@make_inactive_ind", DbType.Int32, info.MakeInactiveInd);
            _db.AddInParameter(cmd, "@age_verification_attachment", DbType.String, cNull.GetNull(info.AgeVerificationAttachment.Attachment));
            _db.ExecuteNonQuery(cmd);

            // No output parameter or scalar is read; the procedure's result is ignored apart from
            // any exception it raises.
            return info.ProspectInstanceId.Value;
        }
    }

    // Saves family photo files for a prospect from an XML list and returns whatever result sets
    // the procedure produces, buffered in a `DataSet`. The modifier comes from `loggedInUserId`,
    // not from `info`, so only `ProspectInstanceId` is read from the prospect object.
    public DataSet ProspectFamilyPhotoSave(IProspect info, string fileXml, int loggedInUserId)
    {
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_candidate_family_photo_save"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, info.ProspectInstanceId);
            _db.AddInParameter(cmd, "@file_xml", DbType.Xml, cNull.GetNull(fileXml));
            _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

            return _db.ExecuteDataSet(cmd);
        }
    }


    // Reads previous-school rows for a user. As in `ProspectTestGet`, the optional id is passed
    // without `cNull.GetNull`, and the caller must dispose the returned reader.
    public IDataReader ProspectSendingSchoolGet(int? prospectSendingSchoolId, int userId)
    {
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_sendingschool_get"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
            _db.AddInParameter(cmd, "@prospect_sending_school_id", DbType.Int32, prospectSendingSchoolId);
            return _db.ExecuteReader(cmd);
        }
    }
  }
}
