/*
 * Reads and writes admissions prospect records through stored procedures called on _db: candidate
 * info, family photos, sending schools, enrollment contracts, financial aid requests, aid decision
 * types and contract types. Each method builds one stored procedure command, sends the provider's
 * SchoolId as @school_id first, adds values taken from its arguments, and makes exactly one
 * Execute call inside a using block that disposes the command. Results come back in four shapes:
 * an open IDataReader that the caller must dispose, a fully read DataSet or in-memory reader, an
 * id from ExecuteScalar or an output parameter, or nothing at all. The methods share no state
 * except _db and SchoolId, so they need no call order. ProspectFinancialAidPrep does fill fields
 * of an aid object that ProspectFinancialAidSave sends, when the same object is passed to both.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using System.Web;
namespace quateBex
{
    public partial class cSqlDataProvider : nDalInterfaces.IDbDataProvider, nDalInterfaces.IDbDataProviderForAthletics,
    nDalInterfaces.IDbDataProviderForAuthorization,
        nDalInterfaces.IDbDataProviderForCalendar, nDalInterfaces.IDbDataProviderForAddress, nDalInterfaces.IDbDataProviderForEducation, nDalInterfaces.IDbDataProviderForEmergencyContact,
        nDalInterfaces.IDbDataProviderForMedia, nDalInterfaces.IDbDataProviderForOccupation, nDalInterfaces.IDbDataProviderForPhone,
        nDalInterfaces.IDbDataProviderForRelationship, nDalInterfaces.IDbDataProviderForRole, nDalInterfaces.IDbDataProviderForSchoolInfo,
        nDalInterfaces.IDbDataProviderForSecurity, nDalInterfaces.IDbDataProviderForUser, nDalInterfaces.IDbDataProviderForVendor,
        nDalInterfaces.IDbDataProviderForCM, nDalInterfaces.IDbDataProviderForCMPhoto, nDalInterfaces.IDbDataProviderForAudio,
        nDalInterfaces.IDbDataProviderForVideo, nDalInterfaces.IDbDataProviderForPoll, nDalInterfaces.IDbDataProviderForTrivia,
        nDalInterfaces.IDbDataProviderForListManager, nDalInterfaces.IDbDataProviderForPushpage, nDalInterfaces.IDbDataProviderForStyle,
        nDalInterfaces.IDbDataProviderForUserFiles, nDalInterfaces.IDbDataProviderForGroups, nDalInterfaces.IDbDataProviderForNotification,
        nDalInterfaces.IDbDataProviderForSearch, nDalInterfaces.IDbDataProviderForAssignment,
        nDalInterfaces.IDbDataProviderForPortal, nDalInterfaces.IDbDataProviderForPerformanceHistory, nDalInterfaces.IDbDataProviderForMessagePodium, nDalInterfaces.IDbDataProviderForMessage,
        nDalInterfaces.IDbDataProviderForText, nDalInterfaces.IDbDataProviderForNews, nDalInterfaces.IDbDataProviderForEvents,
        nDalInterfaces.IDbDataProviderForMobile, nDalInterfaces.IDbDataProviderForSchedule,
        nDalInterfaces.IDbDataProviderForAnnouncement, nDalInterfaces.IDbDataProviderForFormsCommerce, nDalInterfaces.IDbDataProviderForDirectory,
        nDalInterfaces.IDbDataProviderForAttendance, nDalInterfaces.IDbDataProviderForLink, nDalInterfaces.IDbDataProviderForDownload, nDalInterfaces.IDbDataProviderForImpersonate,
        nDalInterfaces.IDbDataProviderForWhConsole,
        //For P3Engine -- START
        nDalInterfaces.IDbDataProviderForP3Engine,
        nDalInterfaces.IDbDataProviderForGradeBook,
        nDalInterfaces.IDbDataProviderForReport,
        nDalInterfaces.IDbDataProviderForDV,
        nDalInterfaces.IDbDataProviderForAssignmentType,
        nDalInterfaces.IDbDataProviderForGrading,
        nDalInterfaces.IDbDataProviderForDataDirect,
        nDalInterfaces.IDbDataProviderForSyllabus,
        nDalInterfaces.IDbDataProviderForGradingRubric,
        //For P3Engine -- END
        nDalInterfaces.IDbDataProviderForExpectations, nDalInterfaces.IDbDataProviderForNewsComment, nDalInterfaces.IDbDataProviderForTopic, nDalInterfaces.IDbDataProviderForBroadcast,
        nDalInterfaces.IDbDataProviderForOfficialNote, nDalInterfaces.IDbDataProviderForWidget, nDalInterfaces.IDbDataProviderForPageEngine, nDalInterfaces.IDbDataProviderForDiscussion,
        nDalInterfaces.IDbDataProviderForAdmissions, nDalInterfaces.IDbDataProviderForRssReader, nDalInterfaces.IDbDataProviderForGuidedTour, nDalInterfaces.IDbDataProviderForOnlineSignup,nDalInterfaces.IDbDataProviderForOnlineApplication,
        nDalInterfaces.IDbDataProviderForList, nDalInterfaces.IDbDataProviderForFaq, nDalInterfaces.IDbDataProviderForOffer, nDalInterfaces.IDbDataProviderForContent,
        nDalInterfaces.IDbDataProviderForFormContentType, 
        nDalInterfaces.IDbDataProviderForAffinity,
        nDalInterfaces.IDbDataProviderForAnnualFund,
        nDalInterfaces.IDbDataProviderForBusinessIndex,
        nDalInterfaces.IDbDataProviderForSchool,
        nDalInterfaces.IDbDataProviderForResourceBoard, nDalInterfaces.IDbDataProviderForEmergencyBulletin, nDalInterfaces.IDbDataProviderForPlayingField,
        nDalInterfaces.IDbDataProviderForMonitorTeam, nDalInterfaces.IDbDataProviderForEnrollment, nDalInterfaces.IDbDataProviderForIntermediateLM,
        nDalInterfaces.IDbDataProviderForLearningProfile, nDalInterfaces.IDbDataProviderForAssessnent, nDalInterfaces.IDbDataProviderForEnrollmentContract, 
        nDalInterfaces.IDbDataProviderForAward, nDalInterfaces.IDbDataProviderForAdmissionsTest, nDalInterfaces.IDbDataProviderForScheduleMaker, 
        nDalInterfaces.IDbDataProviderForDuplicateUsers, nDalInterfaces.IDbDataProviderForLogging, nDalInterfaces.IDbDataProviderForBulletinBoard, 
        nDalInterfaces.IDbDataProviderForAppTester, nDalInterfaces.IDbDataProviderForAdmChecklist, nDalInterfaces.IDbDataProviderPreferenceSetting,
        nDalInterfaces.IDbDataProviderForInquiry, nDalInterfaces.IDbDataProviderForPeopleFinder, nDalInterfaces.IDbDataProviderForAssignmentCenter, 
        nDalInterfaces.IDbDataProviderForGroupPageAccess, nDalInterfaces.IDbDataProviderForScoreboardSettings, nDalInterfaces.IDbDataProviderForTestScores,
        nDalInterfaces.IDbDataProviderForInterests, nDalInterfaces.IDbDataProviderForProspectChecklist, nDalInterfaces.IDbDataProviderForAdmProcessFile,
        nDalInterfaces.IDbDataProviderForEEConnect, nDalInterfaces.IDbDataProviderForAdmNeedsChecklist,
        nDalInterfaces.IDbDataProviderForVenue, nDalInterfaces.IDbDataProviderForSchoolForm, nDalInterfaces.IDbDataProviderForMedical, nDalInterfaces.IDbDataProviderForTransferSchool
    {
        #region "Family Details"

        #region "Candidate Prospect"

        /// <summary>
        /// Saves the candidate information.
        /// </summary>
        /// <param name="info">The prospect information</param>
        /// <param name="educationalConsultantXml">The educational consultant XML.</param>
        /// <param name="customFieldXml">The custom field XML.</param>
        public int ProspectInfoSave(quateBex.nBusObjInterfaces.nAdmissions.IProspect info,
            string educationalConsultantXml, string customFieldXml)
        {
            // Several nested objects under info are dereferenced below: EnteringGrade,
            // ProspectCheckList.AdmOfficerUser, AdmissionProgram, ReferralType, InquirySource,
            // InactiveStatusType, EduSupportAttachment and AgeVerificationAttachment. If any of
            // them is null, a NullReferenceException is thrown while the parameters are built,
            // before the procedure runs.
            using (DbCommand dbCmd = _db.GetStoredProcCommand("dbo.si_adm_candidate_info_save"))
            {

                // The school comes from the provider's SchoolId and not from info, so the provider
                // instance used decides which school the candidate row is saved under.
                _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);

                // ProspectInstanceId and EnteringGrade.grade_id are passed as they are, without
                // cNull.GetNull, while most other values here are wrapped. The same
                // ProspectInstanceId is also what the method returns.
                _db.AddInParameter(dbCmd, "@prospect_instance_id", DbType.Int32, info.ProspectInstanceId);
                _db.AddInParameter(dbCmd, "@entering_year", DbType.String, cNull.GetNull(info.EnteringYear));
                _db.AddInParameter(dbCmd, "@entering_grade_id", DbType.Int32, info.EnteringGrade.grade_id);
                // The officer id is read two levels deep, so both ProspectCheckList and its
                // AdmOfficerUser must exist even when no officer is meant to be set.
                _db.AddInParameter(dbCmd, "@prospectchecklist_admofficeruser_userid", DbType.Int32,
                    cNull.GetNull(info.ProspectCheckList.AdmOfficerUser.user_id));
                // Every yes/no indicator in this list goes through cNull.GetNull_Obsolete<bool>,
                // while most text, id and XML values go through cNull.GetNull. Keep that split
                // when adding a new flag.
                _db.AddInParameter(dbCmd, "@keep_private", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.KeepPrivate));
                _db.AddInParameter(dbCmd, "@international", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.International));
                _db.AddInParameter(dbCmd, "@i20_form", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.I20Form));
                _db.AddInParameter(dbCmd, "@admissionprogram_admissionprogramid", DbType.Int32,
                    cNull.GetNull(info.AdmissionProgram.AdmissionProgramId));
                // The modifying user is read from info itself, unlike the photo save, which takes
                // the logged-in user as a separate argument.
                _db.AddInParameter(dbCmd, "@last_modify_user_id", DbType.Int32, info.last_modify_user_id);
                _db.AddInParameter(dbCmd, "@referral_type_id", DbType.Int32,
                    cNull.GetNull(info.ReferralType.ReferralTypeId));
                _db.AddInParameter(dbCmd, "@referral_text", DbType.String, cNull.GetNull(info.ReferralText));
                _db.AddInParameter(dbCmd, "@inquirysource_inquirysourceid", DbType.Int32,
                    cNull.GetNull(info.InquirySource.InquirySourceId));
                _db.AddInParameter(dbCmd, "@financial_aid", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.FinancialAid));
                _db.AddInParameter(dbCmd, "@inactive_status_type_id", DbType.Int32,
                    cNull.GetNull(info.InactiveStatusType.InactiveStatusTypeId));
                // The educational consultant data arrives as a ready XML string and is sent typed
                // as DbType.Xml, so the caller must supply well-formed XML or nothing.
                _db.AddInParameter(dbCmd, "@ec_xml", DbType.Xml, cNull.GetNull(educationalConsultantXml));
                _db.AddInParameter(dbCmd, "@home_language", DbType.String, cNull.GetNull(info.HomeLanguage));
                // From here to @tutoring_comment, each indicator is followed by its own comment.
                // The @app_..._comment parameters further down come from different properties of
                // info and are not copies of these.
                _db.AddInParameter(dbCmd, "@reapply_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.ReApplyInd));
                _db.AddInParameter(dbCmd, "@reapply_comment", DbType.String, cNull.GetNull(info.ReApplyComment));
                _db.AddInParameter(dbCmd, "@skipped_grade_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.SkippedGradeInd));
                _db.AddInParameter(dbCmd, "@skipped_grade_comment", DbType.String,
                    cNull.GetNull(info.SkippedGradeComment));
                _db.AddInParameter(dbCmd, "@withdrawal_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.WithdrawalInd));
                _db.AddInParameter(dbCmd, "@withdrawal_comment", DbType.String,
                    cNull.GetNull(info.WithdrawalComment));
                _db.AddInParameter(dbCmd, "@special_concerns_ind", DbType.Boolean,
                    cNull.GetNull_Obsolete<bool>(info.SpecialConcernsInd));
                _db.AddInParameter(dbCmd, "@special_concerns_comment", DbType.String,
                    cNull.GetNull(info.SpecialConcernsComment));
                _db.AddInParameter(dbCmd, "@edu_support_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.EduSupportsInd));
                _db.AddInParameter(dbCmd, "@edu_support_comment", DbType.String,
                    cNull.GetNull(info.EduSupportComment));
                // The attachment objects are dereferenced to reach their Attachment text, so
                // EduSupportAttachment and AgeVerificationAttachment must be set even when no file
                // is attached.
                _db.AddInParameter(dbCmd, "@edu_support_attachment", DbType.String,
                    cNull.GetNull(info.EduSupportAttachment.Attachment));
                _db.AddInParameter(dbCmd, "@tutoring_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(info.TutoringInd));
                _db.AddInParameter(dbCmd, "@tutoring_comment", DbType.String,
                    cNull.GetNull(info.TutoringComment));
                _db.AddInParameter(dbCmd, "@comment", DbType.String, cNull.GetNull(info.Comment));
                // The FieldsToNull collection is first turned into one string by
                // cNull.ConvertToCommaSepString and then wrapped by GetNull. The procedure
                // therefore receives the whole list as a single text parameter, not one parameter
                // per field.
                _db.AddInParameter(dbCmd, "@fields_to_null", DbType.String,
                    cNull.GetNull(cNull.ConvertToCommaSepString(info.FieldsToNull)));
                // Custom field values travel as a second XML document, separate from the
                // consultant XML above.
                _db.AddInParameter(dbCmd, "@cf_xml", DbType.Xml, cNull.GetNull(customFieldXml));
                _db.AddInParameter(dbCmd, "@app_reapply_comment", DbType.String,
                    cNull.GetNull(info.AppReApplyComment));
                _db.AddInParameter(dbCmd, "@app_skipped_grade_comment", DbType.String,
                    cNull.GetNull(info.AppSkippedComment));
                _db.AddInParameter(dbCmd, "@app_withdrawal_comment", DbType.String,
                    cNull.GetNull(info.AppWithdrawalComment));
                _db.AddInParameter(dbCmd, "@app_special_concerns_comment", DbType.String,
                    cNull.GetNull(info.AppSpecConcernsComment));
                _db.AddInParameter(dbCmd, "@app_edu_support_comment", DbType.String,
                    cNull.GetNull(info.AppEduSupportComment));
                // MakeInactiveInd is sent raw as an Int32, unlike the other _ind parameters, which
                // are Boolean values passed through GetNull_Obsolete<bool>.
                _db.AddInParameter(dbCmd, "@make_inactive_ind", DbType.Int32, info.MakeInactiveInd);
                _db.AddInParameter(dbCmd, "@age_verification_attachment", DbType.String,
                    cNull.GetNull(info.AgeVerificationAttachment.Attachment));
                // No result set or output parameter is read after the save, so nothing the
                // procedure produces reaches the caller.
                _db.ExecuteNonQuery(dbCmd);
                // The return value is the id that was passed in, not one read back. Nullable
                // .Value throws InvalidOperationException when ProspectInstanceId is null, and by
                // that point the save has already run.
                return info.ProspectInstanceId.Value;
            }
        }

        #region "Photo"

        /// <summary>
        /// Saves the prospect's family photos.
        /// </summary>
        /// <param name="info">The prospect information.</param>
        /// <param name="fileXml">The file XML.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        public DataSet ProspectFamilyPhotoSave(nBusObjInterfaces.nAdmissions.IProspect info, string fileXml,
            int loggedInUserId)
        {
            // The photo list is passed as one XML document, together with the prospect instance it
            // belongs to.
            using (DbCommand dbCmd = _db.GetStoredProcCommand("dbo.si_adm_candidate_family_photo_save"))
            {
                _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCmd, "@prospect_instance_id", DbType.Int32, info.ProspectInstanceId);
                _db.AddInParameter(dbCmd, "@file_xml", DbType.Xml, cNull.GetNull(fileXml));
                // The modifying user here is the separate loggedInUserId argument; info
                // contributes only ProspectInstanceId.
                _db.AddInParameter(dbCmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // ExecuteDataSet reads every result set into memory before returning, so the
                // caller holds no open connection, unlike the reader-returning methods.
                return _db.ExecuteDataSet(dbCmd);
            }
        }

        #endregion "Photo"

        #endregion

        #region "Sending School"
        /// <summary>
        /// Returns the list of sending school.
        /// </summary>
        /// <param name="prospectSendingSchoolId">The prospect sending school.</param>
        public IDataReader ProspectSendingSchoolGet(int? prospectSendingSchoolId, int userId)
        {
            // The nullable sending school id is passed as it is, with no GetNull wrapping, while
            // userId is always required.
            using (DbCommand dbCmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_sendingschool_get"))
            {
                _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCmd, "@prospect_sending_school_id", DbType.Int32, prospectSendingSchoolId);
                // Leaving the using block disposes only the command. The reader returned here
                // stays open, and the caller must dispose it.
                return _db.ExecuteReader(dbCmd);
            }
        }

        /// <summary>
        /// Saves the prospect sending school.
        /// </summary>
        /// <param name="sendingSchool">The sending school.</param>
        public int ProspectSendingSchoolSave(nBusObjInterfaces.nAdmissions.IProspectSendingSchool sendingSchool)
        {
            // SendingGrade, TransferSchool, SendingSchoolType and AttachmentFile are each
            // dereferenced below, so all four must be non-null on sendingSchool.
            using (DbCommand dbCmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_sendingschool_save"))
            {
                _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCmd, "@prospect_sending_school_id", DbType.Int32, sendingSchool.ProspectSendingSchoolId );
                _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, sendingSchool.UserId);
                _db.AddInParameter(dbCmd, "@school_year_label", DbType.String, sendingSchool.SchoolYearLabel);
                _db.AddInParameter(dbCmd, "@sending_grade_id", DbType.Int32, cNull.GetNull(sendingSchool.SendingGrade.SendingGradeId));
                // TransferSchoolId is passed raw, while SendingGradeId just above is wrapped by
                // cNull.GetNull.
                _db.AddInParameter(dbCmd, "@transfer_school_id", DbType.Int32, sendingSchool.TransferSchool.TransferSchoolId);
                _db.AddInParameter(dbCmd, "@enrolled_to", DbType.DateTime, cNull.GetNull(sendingSchool.EnrolledTo));
                _db.AddInParameter(dbCmd, "@enrolled_from", DbType.DateTime, cNull.GetNull(sendingSchool.EnrolledFrom));
                // Graduated and TranscriptReceived are passed raw as Boolean values, not through
                // GetNull_Obsolete<bool> as in the candidate save.
                _db.AddInParameter(dbCmd, "@graduated", DbType.Boolean, sendingSchool.Graduated );
                _db.AddInParameter(dbCmd, "@transcript_received", DbType.Boolean, sendingSchool.TranscriptReceived );
                _db.AddInParameter(dbCmd, "@leave_reason", DbType.String, cNull.GetNull(sendingSchool.LeaveReason));
                _db.AddInParameter(dbCmd, "@comment", DbType.String, cNull.GetNull(sendingSchool.Comment));
                _db.AddInParameter(dbCmd, "@last_modify_user_id", DbType.Int32, sendingSchool.last_modify_user_id);

                _db.AddInParameter(dbCmd, "@si_adm_school_type_id", DbType.Int32, sendingSchool.SendingSchoolType.SchoolTypeId);
                _db.AddInParameter(dbCmd, "@school_name_other", DbType.String, cNull.GetNull(sendingSchool.SchoolNameOther));
                _db.AddInParameter(dbCmd, "@city", DbType.String, cNull.GetNull(sendingSchool.City));
                _db.AddInParameter(dbCmd, "@state", DbType.String, cNull.GetNull(sendingSchool.State));
                _db.AddInParameter(dbCmd, "@province", DbType.String, cNull.GetNull(sendingSchool.Province));
                _db.AddInParameter(dbCmd, "@country", DbType.String, cNull.GetNull(sendingSchool.Country));
                _db.AddInParameter(dbCmd, "@current_principal", DbType.String, cNull.GetNull(sendingSchool.CurrentPrincipal));
                _db.AddInParameter(dbCmd, "@guidance_counselor", DbType.String, cNull.GetNull(sendingSchool.GuidanceCounselor));
                _db.AddInParameter(dbCmd, "@transcript_received_date", DbType.DateTime, cNull.GetNull(sendingSchool.TranscriptReceivedDate));
                _db.AddInParameter(dbCmd, "@attachment", DbType.String, cNull.GetNull(sendingSchool.AttachmentFile.Attachment));
                // GPA is handed to GetNull_Obsolete as a float but declared as DbType.Decimal for
                // the procedure.
                _db.AddInParameter(dbCmd, "@gpa", DbType.Decimal, cNull.GetNull_Obsolete<float>(sendingSchool.GPA));

                // The checklist item id, status and status date are sent in the same call as the
                // sending school row, together with the prospect instance id.
                _db.AddInParameter(dbCmd, "@checklist_item_id", DbType.Int32, cNull.GetNull(sendingSchool.ChecklistItemId));
                _db.AddInParameter(dbCmd, "@checklist_item_status", DbType.Int32, cNull.GetNull(sendingSchool.ChecklistItemStatus));
                _db.AddInParameter(dbCmd, "@checklist_status_date", DbType.DateTime, cNull.GetNull(sendingSchool.ChecklistStatusDate));
                _db.AddInParameter(dbCmd, "@prospect_instance_id", DbType.Int32, cNull.GetNull(sendingSchool.ProspectInstanceId));

                // The on-board mode is fixed to AdmissionOnBoard.IncludeAll and cannot be chosen
                // by the caller. The delete below and the financial aid save send the same value.
                _db.AddInParameter(dbCmd, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                // The cast unboxes the first column of the first row. That value must be an Int32:
                // no row or a DBNull value would make the cast throw, even though the save has
                // already run.
                int result = (int)_db.ExecuteScalar(dbCmd);
                return result;
            }
        }

        /// <summary>
        /// Prospects the sending school delete.
        /// </summary>
        /// <param name="prospectSendingSchoolId">The prospect sending school id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        public void ProspectSendingSchoolDelete(int prospectSendingSchoolId, int userId, int loggedInUserId)
        {
            // userId goes to @user_id alongside the row id, and loggedInUserId is recorded as the
            // modifying user.
            using (DbCommand dbCmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_sendingschool_delete"))
            {
                _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCmd, "@prospect_sending_school_id", DbType.Int32, prospectSendingSchoolId);
                _db.AddInParameter(dbCmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCmd, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                // Nothing is returned, so the caller cannot tell from this method whether any row
                // was removed.
                _db.ExecuteNonQuery(dbCmd);
            }
        }
        #endregion
        #region "Enrollment Contract"
        /// <summary>
        /// Returns the prospect contract's.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="contractId">The contact id.</param>
        public IDataReader ProspectContractGet(int userId, int? contractId)
        {
            // Unlike the sending school reader, this one wraps its nullable id with cNull.GetNull
            // before passing it.
            using (DbCommand dbCmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_contract_get"))
            {
                _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);                
                _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCmd, "@contract_id", DbType.Int32, cNull.GetNull(contractId));
                // The returned reader is open after the command is disposed, and the caller must
                // dispose it.
                return _db.ExecuteReader(dbCmd);
            }
        }

        /// <summary>
        /// Saves the prospect contract.
        /// </summary>
        /// <param name="contract">The contract.</param>
        /// <param name="feesXml">The fees XML.</param>
        public int ProspectContractSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectContract contract, string feesXml)
        {
            // ContractType and AttachmentFile are dereferenced below, so both must be set on
            // contract.
            using (DbCommand dbCmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_contract_save"))
            {
                _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, contract.UserId);
                // ContractId is the only value in this file passed through cNull.ConvertNullToZero
                // rather than GetNull.
                _db.AddInParameter(dbCmd, "@contract_id", DbType.Int32, cNull.ConvertNullToZero(contract.ContractId));
                _db.AddInParameter(dbCmd, "@contract_type_id", DbType.Int32, contract.ContractType.ContractTypeId);
                _db.AddInParameter(dbCmd, "@school_year_label", DbType.String, cNull.GetNull(contract.SchoolYearLabel));
                // The effective and end dates are sent as DbType.String, while the send and return
                // dates just below are sent as DateTime.
                _db.AddInParameter(dbCmd, "@effdate", DbType.String, cNull.GetNull(contract.EffectiveDate));
                _db.AddInParameter(dbCmd, "@enddate", DbType.String, cNull.GetNull(contract.EndDate));
                _db.AddInParameter(dbCmd, "@send_date", DbType.DateTime, cNull.GetNull(contract.SendDate));
                _db.AddInParameter(dbCmd, "@return_date", DbType.DateTime, cNull.GetNull(contract.ReturnDate));
                // Money amounts on the contract are sent as DbType.Double, unlike the decimal
                // output used by the aid prep procedure.
                _db.AddInParameter(dbCmd, "@amount_due", DbType.Double, cNull.GetNull(contract.AmountDue));
                _db.AddInParameter(dbCmd, "@amount_paid", DbType.Double, cNull.GetNull(contract.AmountPaid));
                _db.AddInParameter(dbCmd, "@attachment", DbType.String, cNull.GetNull(contract.AttachmentFile.Attachment));
                _db.AddInParameter(dbCmd, "@comment", DbType.String, cNull.GetNull(contract.Comment));
                _db.AddInParameter(dbCmd, "@last_modify_user_id", DbType.Int32, contract.last_modify_user_id);
                // Both the modifying user and the master user are recorded for a contract save,
                // matching the contract delete, which also takes both.
                _db.AddInParameter(dbCmd, "@master_user_id", DbType.Int32, contract.master_user_id);
                _db.AddInParameter(dbCmd, "@deposit_amt_due", DbType.Double, cNull.GetNull(contract.DepositAmtDue));
                _db.AddInParameter(dbCmd, "@deposit_amt_rec", DbType.Double, cNull.GetNull(contract.DepositAmountReceived));
                _db.AddInParameter(dbCmd, "@deposit_rec_date", DbType.DateTime, cNull.GetNull(contract.DepositReceivedDate));
                _db.AddInParameter(dbCmd, "@tuition", DbType.Double, cNull.GetNull(contract.Tuition));
                // When TuitionIns has no value, @tuition_insurance_ind is left off the command
                // entirely rather than sent as null, so the procedure's declared default, if any,
                // applies. HoldTypeId, ApplyForAidInd, NoReturn, NoReturnBy and NoReturnDate
                // follow the same pattern below.
                if (contract.TuitionIns.HasValue)
                {
                    _db.AddInParameter(dbCmd, "@tuition_insurance_ind", DbType.Boolean, contract.TuitionIns);
                }

                _db.AddInParameter(dbCmd, "@oa_application_form_id", DbType.Int32, cNull.GetNull(contract.ApplicationFormId));
                _db.AddInParameter(dbCmd, "@payment_plan_id", DbType.Int32, cNull.GetNull(contract.PaymentPlanId));
                if (contract.HoldTypeId.HasValue)
                {
                    _db.AddInParameter(dbCmd, "@contract_hold_type_id", DbType.Int32, contract.HoldTypeId);
                }
                // HoldReason is always sent through GetNull, even when HoldTypeId was left off
                // above.
                _db.AddInParameter(dbCmd, "@hold_reason", DbType.String, cNull.GetNull(contract.HoldReason));
                _db.AddInParameter(dbCmd, "@special_comment", DbType.String, cNull.GetNull(contract.SpecialComment));
                // The fees for the contract travel as one XML document supplied by the caller.
                _db.AddInParameter(dbCmd, "@fees_xml", DbType.Xml, cNull.GetNull(feesXml));

                if (contract.ApplyForAidInd.HasValue)
                {
                    _db.AddInParameter(dbCmd, "@apply_for_financial_aid_ind", DbType.Boolean, contract.ApplyForAidInd);
                }
                if (contract.NoReturn.HasValue)
                {
                    _db.AddInParameter(dbCmd, "@no_return_ind", DbType.Boolean, contract.NoReturn);
                }
                if (contract.NoReturnBy.HasValue)
                {
                    _db.AddInParameter(dbCmd, "@no_return_conf_by", DbType.Int32, contract.NoReturnBy);
                }
                if (contract.NoReturnDate.HasValue)
                {
                    _db.AddInParameter(dbCmd, "@no_return_conf_date", DbType.DateTime, contract.NoReturnDate);
                }
                // The no-return comment is always sent, even when none of the optional no-return
                // fields above were added.
                _db.AddInParameter(dbCmd, "@no_return_comment", DbType.String, cNull.GetNull(contract.NoReturnComment));
                // @p3_ind is always sent as true; no caller value controls it.
                _db.AddInParameter(dbCmd, "@p3_ind", DbType.Boolean, true);
                // As in the sending school save, the first column of the first row must be an
                // Int32, or the unboxing cast throws after the save has run.
                int result = (int)_db.ExecuteScalar(dbCmd);
                return result;
            }
        }

        /// <summary>
        /// Prospects the contract delete.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="contractId">The contract id</param>
        /// <param name="loggedInUserId">The logged in user id</param>
        /// <param name="masterUserId">The master user id</param>
        public void ProspectContractDelete(int userId, int contractId, int loggedInUserId, int masterUserId)
        {
            using (DbCommand dbCmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_contract_delete"))
            {
                // The delete carries the school, the owning user, the contract id and both user
                // ids that the contract save also records.
                _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCmd, "@contract_id", DbType.Int32, contractId);
                _db.AddInParameter(dbCmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCmd, "@master_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(dbCmd);
            }
        }
        #endregion
        #region "Financial Aid"

        // Reads aid requests for one user across every school year. The nullable request id is
        // wrapped with GetNull here, while the overload below passes its ids raw and adds a year
        // filter.
        public IDataReader ProspectFinancialAidGet(int userId, int? Pk)
        {
            using (DbCommand dbCmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_financialaid_get"))
            {
                _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);               
                _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCmd, "@financial_aid_request_id", DbType.Int32, cNull.GetNull(Pk));
                return _db.ExecuteReader(dbCmd);
            }
        }
        // AttachmentFile is dereferenced below, so finaid must carry an attachment object even
        // when no file is attached.
        public int ProspectFinancialAidSave(nBusObjInterfaces.nAdmissions.IProspectFinancialAid finaid)
        {
            using (DbCommand dbCmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_financialaid_save"))
            {
                _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCmd, "@user_id", DbType.Int32, finaid.userId);
                // FinaidId fills the request id and FinancialAidId fills the aid id. They are two
                // different keys and are easy to swap by mistake.
                _db.AddInParameter(dbCmd, "@financial_aid_request_id", DbType.Int32, cNull.GetNull(finaid.FinaidId));
                _db.AddInParameter(dbCmd, "@financial_aid_id", DbType.Int32, cNull.GetNull(finaid.FinancialAidId));
                _db.AddInParameter(dbCmd, "@financial_aid_decision_id", DbType.Int32, cNull.GetNull(finaid.DecisionId));
                _db.AddInParameter(dbCmd, "@date_requested", DbType.DateTime, cNull.GetNull(finaid.DateRequested));
                _db.AddInParameter(dbCmd, "@date_granted", DbType.DateTime, cNull.GetNull(finaid.DateGranted));
                _db.AddInParameter(dbCmd, "@amount_qualified", DbType.Double, cNull.GetNull(finaid.AmountQualified));
                _db.AddInParameter(dbCmd, "@amount_granted", DbType.Double, cNull.GetNull(finaid.AmountGranted));
                _db.AddInParameter(dbCmd, "@expected_contribution", DbType.Double, cNull.GetNull(finaid.ExpectedContribution));
                _db.AddInParameter(dbCmd, "@family_income", DbType.Double, cNull.GetNull(finaid.FamilyIncome));
                _db.AddInParameter(dbCmd, "@attachment", DbType.String, cNull.GetNull(finaid.AttachmentFile.Attachment));
                _db.AddInParameter(dbCmd, "@comment", DbType.String, cNull.GetNull(finaid.Comment));
                _db.AddInParameter(dbCmd, "@last_modify_user_id", DbType.Int32, finaid.last_modify_user_id);
                _db.AddInParameter(dbCmd, "@school_year_label", DbType.String, cNull.GetNull(finaid.SchoolYearLabel));
                // @attach_edit is always sent as true; no caller value controls it.
                _db.AddInParameter(dbCmd, "@attach_edit", DbType.Boolean, true);

                _db.AddInParameter(dbCmd, "@publish_date", DbType.DateTime, cNull.GetNull(finaid.PublishDate));
                _db.AddInParameter(dbCmd, "@expire_date", DbType.DateTime, cNull.GetNull(finaid.ExpireDate));

                // The candidate's own decision type and date are separate from the DecisionId sent
                // above as @financial_aid_decision_id.
                _db.AddInParameter(dbCmd, "@si_adm_finaid_decision_type_id", DbType.Int32, cNull.GetNull(finaid.CandidateDecisionTypeId));
                _db.AddInParameter(dbCmd, "@candidate_decision_dt", DbType.DateTime, cNull.GetNull(finaid.CandidateDecisionDt));
                _db.AddInParameter(dbCmd, "@paperwork", DbType.Boolean, cNull.GetNull_Obsolete<bool>(finaid.paperwork));
                _db.AddInParameter(dbCmd, "@paperwork_date", DbType.DateTime, cNull.GetNull(finaid.PaperworkDate));

                _db.AddInParameter(dbCmd, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);

                // The new id comes back through an output parameter rather than a result row, so
                // it can only be read after ExecuteNonQuery has finished.
                _db.AddOutParameter(dbCmd, "@new_id", DbType.Int32, 1);

                _db.ExecuteNonQuery(dbCmd);
                // GetParameterValue returns an object, which Convert.ToInt32 turns into the id
                // handed back to the caller.
                return Convert.ToInt32(_db.GetParameterValue(dbCmd, "@new_id"));
            }
        }
        // Deletes one aid request by its request id. masterUserId is recorded as the modifying
        // user, and no user id is sent, unlike the contract delete.
        public void ProspectFinancialAidDelete(int FinaidId, int masterUserId)
        {
            using (DbCommand dbCmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_financialaid_delete"))
            {
                _db.AddInParameter(dbCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCmd, "@financial_aid_request_id", DbType.Int32, FinaidId);
                _db.AddInParameter(dbCmd, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(dbCmd);
            }
        }
        #endregion


        #endregion

        /// <summary>
        /// All three filters are nullable and are passed as they are, with no GetNull wrapping,
        /// unlike the contract reader. The returned reader is open and must be disposed by the
        /// caller.
        /// </summary>
        public IDataReader ProspectFinancialAidGet(int? userId, int? pk, string schoolYearLabel)
		{
			// This calls the same procedure as the two-argument overload above, with one extra
			// @school_year_label filter.
			using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_prospect_financialaid_get" ) )
			{
				_db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
				// A null userId is passed straight through here, while the other overload requires
				// a user.
				_db.AddInParameter( dbCommand, "@user_id", DbType.Int32, userId );
				_db.AddInParameter( dbCommand, "@financial_aid_request_id", DbType.Int32, pk );
				_db.AddInParameter( dbCommand, "@school_year_label", DbType.String, schoolYearLabel );
				
				return _db.ExecuteReader( dbCommand );
			}
		}

        /// <summary>
        /// Asks the procedure for the starting values of an aid request for one aid type, applicant
        /// and school year. The procedure returns rows and also sets six output parameters. Those
        /// outputs are copied onto finaid, so the caller gets a reader and an updated object from
        /// one call.
        /// </summary>
        public IDataReader ProspectFinancialAidPrep(int userId, int financialAidTypeId, string schoolYearLabel, IProspectFinancialAid finaid)
        {
            // The applicant, the aid type and the school year are the only inputs. Everything else
            // the procedure decides comes back through the outputs declared below.
            using (DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_prospect_financialaid_prep" ))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter( dbCommand, "@user_id", DbType.Int32, userId );
                _db.AddInParameter( dbCommand, "@financial_aid_id", DbType.Int32, financialAidTypeId );
                _db.AddInParameter( dbCommand, "@school_year_label", DbType.String, schoolYearLabel );
                // The amount uses the AddDecimalOutParameter helper rather than AddOutParameter.
                // The Int32 outputs use size 4, and the payment plan text is read back at up to 50
                // characters.
                _db.AddDecimalOutParameter(dbCommand, "@amount_granted", 5, 9, 2);
                _db.AddOutParameter( dbCommand, "@disbursement_decision_id", DbType.Int32, 4 );
                _db.AddOutParameter( dbCommand, "@disbursement_method_code", DbType.Int32, 4 );
                _db.AddOutParameter( dbCommand, "@disbursement_date", DbType.Date, 4 );
                _db.AddOutParameter( dbCommand, "@charge_inclusion_method_code", DbType.Int32, 4 );
                _db.AddOutParameter( dbCommand, "@student_payment_plan", DbType.String, 50 );
                

                // ExecuteDataSet reads every result set to the end and closes its reader, and that
                // is what makes the output parameters readable below. With ExecuteReader they
                // would stay unset until the caller closed the reader, so the copies onto finaid
                // must stay after this line.
                DataSet ds = _db.ExecuteDataSet( dbCommand );

                // AmountGranted and DecisionId are the same properties that
                // ProspectFinancialAidSave sends as @amount_granted and
                // @financial_aid_decision_id. Passing the prepared object to that save therefore
                // carries these values into it.
                finaid.AmountGranted = _db.GetParameterValueOrDefault<decimal?>(dbCommand, "@amount_granted");
                finaid.DecisionId = _db.GetParameterValueOrDefault<int?>(dbCommand, "@disbursement_decision_id");
                // The two method codes are read back as their cEnum types, while the amount,
                // decision id and date come back as nullable values.
                finaid.DisbursementMethod = _db.GetParameterValueOrDefault<cEnum.DisbursementMethod>(dbCommand, "@disbursement_method_code");
                finaid.DisbursementDate = _db.GetParameterValueOrDefault<DateTime?>(dbCommand, "@disbursement_date");
                finaid.ChargeInclusionMethod = _db.GetParameterValueOrDefault<cEnum.ChargeInclusionMethod>(dbCommand, "@charge_inclusion_method_code");
                // DisbursementMethod, DisbursementDate, ChargeInclusionMethod and
                // StudentPaymentPlan are filled here but are not among the parameters
                // ProspectFinancialAidSave sends.
                finaid.StudentPaymentPlan = _db.GetParameterValueOrDefault<string>(dbCommand, "@student_payment_plan");

                // CreateDataReader gives an in-memory reader over the DataSet that is already
                // filled. Unlike the other get methods, it holds no database connection once
                // returned.
                return ds.CreateDataReader();
            }
        }

        /// <summary>
        /// Returns aid decision types for the current school. The nullable id is passed as it is,
        /// and the caller must dispose the open reader.
        /// </summary>
        public IDataReader FinAidDecisionTypeGet(int? id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_decision_get" ))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // A null id is passed through unchanged.
                _db.AddInParameter( dbCommand, "@decision_id", DbType.Int32, id );
                
                // The command is disposed on return, but the reader stays open until the caller
                // disposes it.
                return _db.ExecuteReader( dbCommand );
            }
        }

        // Saves one aid decision type for the current school and returns the id that the procedure
        // leaves in the in-out @decision_id parameter.
        public int FinAidDecisionTypeSave(IFinAidDecisionType decision, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_decision_save" ))
            {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                // decision.Id is both sent to the procedure and overwritten with the procedure's
                // value on the same in-out parameter.
                _db.AddInOutParameter( dbCommand, "@decision_id", DbType.Int32, decision.Id );
                _db.AddInParameter( dbCommand, "@short_description", DbType.String, decision.Description );
                _db.AddInParameter( dbCommand, "@sort_order", DbType.Int32, decision.SortOrder );
                // DecisionTypeId is cast to int before sending, so the procedure receives the
                // numeric value.
                _db.AddInParameter( dbCommand, "@decision_type_id", DbType.Int32, (int)decision.DecisionTypeId );
                // The modifying user comes from a separate argument, unlike ContractTypeSave,
                // which reads it from the object being saved.
                _db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId );

                _db.ExecuteNonQuery( dbCommand );
                // decision itself is not updated, so the caller has to take the id from the return
                // value, as with contract types.
                return _db.GetParameterValueOrDefault<int>( dbCommand, "@decision_id" );
            }
        }

		// Saves one contract type with the same in-out id pattern as FinAidDecisionTypeSave, and
		// returns the id the procedure writes back.
		public int ContractTypeSave(IContractType contractType)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.si_adm_contract_type_save" ))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				// contractType.ContractTypeId supplies the starting value of the in-out parameter,
				// and the procedure's value replaces it after execution.
				_db.AddInOutParameter(dbCommand, "@contract_type_id", DbType.Int32, contractType.ContractTypeId);
				// The type name is sent as @short_description, the same parameter name the
				// decision save uses for its Description.
				_db.AddInParameter(dbCommand, "@short_description", DbType.String, contractType.ContractTypeName);
				_db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, contractType.SortOrder);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, contractType.last_modify_user_id);
				// The value written back to an in-out parameter is readable only after execution,
				// which is why the read follows ExecuteNonQuery.
				_db.ExecuteNonQuery(dbCommand);

				// The id is read through GetParameterValueOrDefault<int>, as in the decision save;
				// contractType itself keeps the id it had before the call.
				return _db.GetParameterValueOrDefault<int>(dbCommand, "@contract_type_id");
			}
		}
    }
}
