/*
 * Reads, saves and deletes admissions prospect data: references, interviews, visits, interests,
 * tests with their subtests, and a combined candidate info lookup. Each method asks the shared _db
 * object for a stored procedure command, adds the provider's SchoolId and the caller's values as
 * typed parameters, runs it, and disposes the command when its using block ends. Reads hand back a
 * live IDataReader or a filled DataSet. Saves return a record id, taken either from an @new_id
 * output parameter or from the procedure's scalar result, and deletes return nothing. No state is
 * kept between calls, so they can run in any order, but every call depends on _db and SchoolId.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nDalInterfaces;

namespace quateBex
{
	public partial class cSqlDataProvider: IDbDataProvider, IDbDataProviderForAthletics,
																				IDbDataProviderForAuthorization, IDbDataProviderForCalendar,
																				IDbDataProviderForAddress, IDbDataProviderForEducation,
																				IDbDataProviderForEmergencyContact, IDbDataProviderForMedia,
																				IDbDataProviderForOccupation, IDbDataProviderForPhone,
																				IDbDataProviderForRelationship, IDbDataProviderForRole,
																				IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity,
																				IDbDataProviderForUser, IDbDataProviderForVendor,
																				IDbDataProviderForCM, IDbDataProviderForCMPhoto,
																				IDbDataProviderForAudio, IDbDataProviderForVideo,
																				IDbDataProviderForPoll, IDbDataProviderForTrivia,
																				IDbDataProviderForListManager, IDbDataProviderForPushpage,
																				IDbDataProviderForStyle, IDbDataProviderForUserFiles,
																				IDbDataProviderForGroups, IDbDataProviderForNotification,
																				IDbDataProviderForSearch, IDbDataProviderForAssignment,
																				IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory,
																				IDbDataProviderForMessagePodium, IDbDataProviderForMessage,
																				IDbDataProviderForText, IDbDataProviderForNews,
																				IDbDataProviderForEvents, IDbDataProviderForMobile,
																				IDbDataProviderForSchedule, IDbDataProviderForAnnouncement,
																				IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory,
																				IDbDataProviderForAttendance, IDbDataProviderForLink,
																				IDbDataProviderForDownload, IDbDataProviderForImpersonate,
																				IDbDataProviderForWhConsole, IDbDataProviderForP3Engine,
																				IDbDataProviderForGradeBook, IDbDataProviderForReport,
																				IDbDataProviderForDV, IDbDataProviderForAssignmentType,
																				IDbDataProviderForGrading, IDbDataProviderForDataDirect,
																				IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric,
																				IDbDataProviderForExpectations, IDbDataProviderForNewsComment,
																				IDbDataProviderForTopic, IDbDataProviderForBroadcast,
																				IDbDataProviderForOfficialNote, IDbDataProviderForWidget,
																				IDbDataProviderForPageEngine, IDbDataProviderForDiscussion,
																				IDbDataProviderForAdmissions, IDbDataProviderForRssReader,
																				IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup,
																				IDbDataProviderForOnlineApplication, IDbDataProviderForList,
																				IDbDataProviderForFaq, IDbDataProviderForOffer,
																				IDbDataProviderForContent, IDbDataProviderForFormContentType,
																				IDbDataProviderForAffinity, IDbDataProviderForAnnualFund,
																				IDbDataProviderForBusinessIndex, IDbDataProviderForSchool,
																				IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin,
																				IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam,
																				IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile,
																				IDbDataProviderForAssessnent, IDbDataProviderForEnrollmentContract,
																				IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, 
																				IDbDataProviderForDuplicateUsers,
                                                                                IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, 
																				IDbDataProviderForAppTester,  IDbDataProviderForAdmChecklist, 
																				IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder,
                                                                                IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess,
                                                                                IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores,
                                                                                IDbDataProviderForInterests,IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting,
                                                                                IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist,
                                                                                IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical,
                                                                                IDbDataProviderForTransferSchool
																				{
        #region Admissions Prospect Instance Database Functions

        // Sends one prospect reference to the save procedure and returns the id the procedure
        // reports. ReferenceType and AttachmentFile are dereferenced directly, so if either is
        // null a NullReferenceException is thrown before anything reaches the database.
        public int ProspectReferenceSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectReference reference)
        {
            // The command is disposed when the block ends, which is only after the output
            // parameter has been read on the return line.
            using (DbCommand cmdSaveReference = _db.GetStoredProcCommand("dbo.si_adm_prospect_reference_save"))
            {
                // Every command in this region sends the provider's SchoolId first, so rows are
                // always scoped to the current school whatever ids the caller passes.
                _db.AddInParameter(cmdSaveReference, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmdSaveReference, "@prospect_instance_id", DbType.Int32, reference.ProspectInstanceId);
                // The id goes through cNull.ConvertNullToZero rather than cNull.GetNull like the
                // optional fields below; it is the value the procedure uses to pick the row to
                // update.
                _db.AddInParameter(cmdSaveReference, "@reference_id", DbType.Int32, cNull.ConvertNullToZero(reference.ReferenceId));
                _db.AddInParameter(cmdSaveReference, "@reference_type_id", DbType.Int32, reference.ReferenceType.ReferenceTypeId);
                _db.AddInParameter(cmdSaveReference, "@reference_type_detail", DbType.String, cNull.GetNull(reference.ReferenceTypeDetail));
                _db.AddInParameter(cmdSaveReference, "@reference_date", DbType.DateTime, cNull.GetNull(reference.ReferenceDate));
                _db.AddInParameter(cmdSaveReference, "@reference_name", DbType.String, cNull.GetNull(reference.ReferenceName));
                _db.AddInParameter(cmdSaveReference, "@relationship_years", DbType.String, cNull.GetNull(reference.RelationshipYears));
                _db.AddInParameter(cmdSaveReference, "@relationship_months", DbType.String, cNull.GetNull(reference.RelationshipMonths));
                // The generic argument byte matches DbType.Byte. The same GetNull_Obsolete pattern
                // is used for every nullable rating, flag and score in this region, with the type
                // argument matching the DbType.
                _db.AddInParameter(cmdSaveReference, "@rating", DbType.Byte, cNull.GetNull_Obsolete<byte>(reference.Rating));
                _db.AddInParameter(cmdSaveReference, "@email_address", DbType.String, cNull.GetNull(reference.EmailAddress));
                _db.AddInParameter(cmdSaveReference, "@phone_number", DbType.String, cNull.GetNull(reference.PhoneNumber));
                _db.AddInParameter(cmdSaveReference, "@addressline1", DbType.String, cNull.GetNull(reference.AddressLine1));
                _db.AddInParameter(cmdSaveReference, "@addressline2", DbType.String, cNull.GetNull(reference.AddressLine2));
                _db.AddInParameter(cmdSaveReference, "@city", DbType.String, cNull.GetNull(reference.City));
                _db.AddInParameter(cmdSaveReference, "@state", DbType.String, cNull.GetNull(reference.State));
                _db.AddInParameter(cmdSaveReference, "@zip", DbType.String, cNull.GetNull(reference.Zip));
                _db.AddInParameter(cmdSaveReference, "@country", DbType.String, cNull.GetNull(reference.Country));
                // Only the Attachment string of the attachment file is sent; no other member of
                // AttachmentFile reaches the procedure.
                _db.AddInParameter(cmdSaveReference, "@attachment", DbType.String, cNull.GetNull(reference.AttachmentFile.Attachment));
                _db.AddInParameter(cmdSaveReference, "@comment", DbType.String, cNull.GetNull(reference.Comment));
                _db.AddInParameter(cmdSaveReference, "@last_modify_user_id", DbType.Int32, reference.last_modify_user_id);
                // This flag is fixed to 1 on every call and is not taken from the reference
                // object.
                _db.AddInParameter(cmdSaveReference, "@attach_edit", DbType.Boolean, 1);
                // Most save and delete calls here pass the same IncludeAll constant, so callers
                // cannot choose a different on-board setting through these methods. The interest
                // saves do not send it.
                _db.AddInParameter(cmdSaveReference, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                // Unlike the interview, visit and test saves, the checklist id and status here are
                // passed as-is, not through cNull.GetNull.
                _db.AddInParameter(cmdSaveReference, "@checklist_item_id", DbType.Int32, reference.ChecklistItemId);
                _db.AddInParameter(cmdSaveReference, "@checklist_item_status", DbType.Int32, reference.ChecklistItemStatus);
                // A size of 4 is the byte width of an Int32. The procedure must assign @new_id for
                // the return line to work.
                _db.AddOutParameter(cmdSaveReference, "@new_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmdSaveReference);

                // The value is read after ExecuteNonQuery has finished. If the procedure leaves
                // @new_id unset, the value is DBNull and Convert.ToInt32 throws
                // InvalidCastException.
                return Convert.ToInt32(_db.GetParameterValue(cmdSaveReference, "@new_id"));
            }
        }

        // Returns interview rows for one prospect instance. A null interviewId passes through
        // cNull.GetNull instead of naming a single interview.
        public IDataReader ProspectInterviewGet(int prospectInstanceId, int? interviewId)
        {
            using (DbCommand cmdSaveInterview = _db.GetStoredProcCommand("dbo.si_adm_prospect_interview_get_settings"))
            {
                _db.AddInParameter(cmdSaveInterview, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmdSaveInterview, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmdSaveInterview, "@interview_id", DbType.Int32, cNull.GetNull(interviewId));
                // The command is disposed on return, but the reader goes to the caller, who owns
                // it and should dispose it to release the underlying connection.
                return _db.ExecuteReader(cmdSaveInterview);
            }
        }

        // The interview is located by both prospect instance and interview id within the school,
        // and the logged-in user is recorded as the last modifier.
        public void ProspectInterviewDelete(int prospectInstanceId, int interviewId, int loggedInUserId)
        {
            using (DbCommand cmdDeleteInterview = _db.GetStoredProcCommand("dbo.si_adm_prospect_interview_delete"))
            {
                _db.AddInParameter(cmdDeleteInterview, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmdDeleteInterview, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmdDeleteInterview, "@interview_id", DbType.Int32, interviewId);
                _db.AddInParameter(cmdDeleteInterview, "@last_modify_user_id", DbType.Int32, (object)loggedInUserId);
                _db.AddInParameter(cmdDeleteInterview, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                _db.ExecuteNonQuery(cmdDeleteInterview);
            }
        }

        // Saves one interview and returns the id from the procedure's first result column.
        // InterviewType and AttachmentFile must be non-null, because their members are read
        // directly.
        public int ProspectInterviewSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectInterview interview)
        {
            using (DbCommand cmdSaveInterview = _db.GetStoredProcCommand("dbo.si_adm_prospect_interview_save"))
            {
                _db.AddInParameter(cmdSaveInterview, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmdSaveInterview, "@prospect_instance_id", DbType.Int32, interview.ProspectInstanceId);
                // The id goes through ConvertNullToZero in the same way as ReferenceId in the
                // reference save.
                _db.AddInParameter(cmdSaveInterview, "@interview_id", DbType.Int32, cNull.ConvertNullToZero(interview.InterviewId));
                _db.AddInParameter(cmdSaveInterview, "@interview_type_id", DbType.Int32, interview.InterviewType.InterviewTypeId);
                _db.AddInParameter(cmdSaveInterview, "@interview_date", DbType.DateTime, cNull.GetNull(interview.InterviewDate));
                // InterviewBy and InterviewByOther are sent side by side, so an interviewer can be
                // given as a user id, as free text, or as neither.
                _db.AddInParameter(cmdSaveInterview, "@interview_by", DbType.Int32, cNull.GetNull(interview.InterviewBy));
                _db.AddInParameter(cmdSaveInterview, "@rating", DbType.Byte, cNull.GetNull_Obsolete<byte>(interview.Rating));
                _db.AddInParameter(cmdSaveInterview, "@length_hours", DbType.String, cNull.GetNull(interview.LengthHours));
                _db.AddInParameter(cmdSaveInterview, "@length_minutes", DbType.String, cNull.GetNull(interview.LengthMinutes));
                _db.AddInParameter(cmdSaveInterview, "@attachment", DbType.String, cNull.GetNull(interview.AttachmentFile.Attachment));
                _db.AddInParameter(cmdSaveInterview, "@comment", DbType.String, cNull.GetNull(interview.Comment));
                _db.AddInParameter(cmdSaveInterview, "@last_modify_user_id", DbType.Int32, interview.last_modify_user_id);
                _db.AddInParameter(cmdSaveInterview, "@rescheduled", DbType.Boolean, cNull.GetNull_Obsolete<bool>(interview.Rescheduled));
                _db.AddInParameter(cmdSaveInterview, "@no_show", DbType.Boolean, cNull.GetNull_Obsolete<bool>(interview.NoShow));
                _db.AddInParameter(cmdSaveInterview, "@interview_by_other", DbType.String, cNull.GetNull(interview.InterviewByOther));
                // The three checklist fields go through cNull.GetNull, so an interview can be
                // saved without any checklist item set.
                _db.AddInParameter(cmdSaveInterview, "@checklist_item_id", DbType.Int32, cNull.GetNull(interview.ChecklistItemId));
                _db.AddInParameter(cmdSaveInterview, "@checklist_item_status", DbType.Int32, cNull.GetNull(interview.ChecklistItemStatus));
                _db.AddInParameter(cmdSaveInterview, "@checklist_status_date", DbType.DateTime, cNull.GetNull(interview.ChecklistStatusDate));
                _db.AddInParameter(cmdSaveInterview, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);

                // The unboxing cast needs the scalar to be a boxed Int32. A null result or any
                // other numeric type, such as decimal, throws instead of converting.
                return (int)_db.ExecuteScalar(cmdSaveInterview);
            }
        }

        // Returns visit rows for one prospect instance. The visit id parameter uses a different
        // name from the interview procedure, and a null visitId passes through cNull.GetNull.
        public IDataReader ProspectVisitGet(int prospectInstanceId, int? visitId)
        {
            using (DbCommand cmdProspectVisitGet = _db.GetStoredProcCommand("dbo.si_adm_prospect_visit_get"))
            {
                _db.AddInParameter(cmdProspectVisitGet, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmdProspectVisitGet, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmdProspectVisitGet, "@si_adm_prospect_visit_id", DbType.Int32, cNull.GetNull(visitId));
                // As with the interview reader, the caller owns this reader and should dispose it
                // after reading.
                return _db.ExecuteReader(cmdProspectVisitGet);
            }
        }

        // Saves one visit and returns the id from the scalar result. VisitType and AttachmentFile
        // must be non-null, because their members are read directly.
        public int ProspectVisitSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectVisit visit)
        {
            using (DbCommand cmdSavVisit = _db.GetStoredProcCommand("dbo.si_adm_prospect_visit_save"))
            {
                // VisitId is passed as-is, not through ConvertNullToZero as the interview and
                // reference ids are.
                _db.AddInParameter(cmdSavVisit, "@si_adm_prospect_visit_id", DbType.Int32, visit.VisitId);
                _db.AddInParameter(cmdSavVisit, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmdSavVisit, "@prospect_instance_id", DbType.Int32, visit.ProspectInstanceId);
                _db.AddInParameter(cmdSavVisit, "@si_adm_prospect_visit_type_id", DbType.Int32, visit.VisitType.VisitTypeId);
                _db.AddInParameter(cmdSavVisit, "@visit_date", DbType.DateTime, cNull.GetNull(visit.VisitDate));
                // The guide is sent both as a user id and as free text, mirroring the interviewer
                // fields of the interview save.
                _db.AddInParameter(cmdSavVisit, "@guide_id", DbType.Int32, cNull.GetNull(visit.GuideBy));
                _db.AddInParameter(cmdSavVisit, "@guide_other", DbType.String, cNull.GetNull(visit.GuideByOther));
                _db.AddInParameter(cmdSavVisit, "@rescheduled", DbType.Boolean, cNull.GetNull_Obsolete<bool>(visit.Rescheduled));
                _db.AddInParameter(cmdSavVisit, "@no_show", DbType.Boolean, cNull.GetNull_Obsolete<bool>(visit.NoShow));
                _db.AddInParameter(cmdSavVisit, "@attachment", DbType.String, cNull.GetNull(visit.AttachmentFile.Attachment));
                _db.AddInParameter(cmdSavVisit, "@comment", DbType.String, cNull.GetNull(visit.Comment));
                _db.AddInParameter(cmdSavVisit, "@last_modify_user_id", DbType.Int32, visit.last_modify_user_id);
                _db.AddInParameter(cmdSavVisit, "@checklist_item_id", DbType.Int32, cNull.GetNull(visit.ChecklistItemId));
                _db.AddInParameter(cmdSavVisit, "@checklist_item_status", DbType.Int32, cNull.GetNull(visit.ChecklistItemStatus));
                // The parameter name here is @checklist_item_status_date, while the interview and
                // test saves use @checklist_status_date. Each name must match its own procedure.
                _db.AddInParameter(cmdSavVisit, "@checklist_item_status_date", DbType.DateTime, cNull.GetNull(visit.ChecklistItemStatusDate));
                _db.AddInParameter(cmdSavVisit, "@onboard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);

                // The same unboxing rule as the interview save applies: the procedure's scalar
                // must be a boxed Int32.
                return (int)_db.ExecuteScalar(cmdSavVisit);
            }
        }

        // A visit is deleted by its own id within the school, with no prospect instance id, unlike
        // the interview delete.
        public void ProspectVisitDelete(int visitId, int loggedInUserId)
        {
            using (DbCommand cmdDeleteVisit = _db.GetStoredProcCommand("dbo.si_adm_prospect_visit_delete"))
            {
                _db.AddInParameter(cmdDeleteVisit, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmdDeleteVisit, "@si_adm_prospect_visit_id", DbType.Int32, visitId);
                _db.AddInParameter(cmdDeleteVisit, "@last_modify_user_id", DbType.Int32, (object)loggedInUserId);
                _db.AddInParameter(cmdDeleteVisit, "@onboard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                _db.ExecuteNonQuery(cmdDeleteVisit);
            }
        }

		// Reads interests for a user id rather than a prospect instance, so the rows follow the
		// person and not a single application.
		public IDataReader ProspectInterestGet(int userId)
		{
			using (DbCommand cmdGetInterest = _db.GetStoredProcCommand("dbo.si_adm_prospect_interest_get"))
			{
				_db.AddInParameter(cmdGetInterest, "@school_id", DbType.Int32, this.SchoolId);
				_db.AddInParameter(cmdGetInterest, "@user_id", DbType.Int32, userId);
				return _db.ExecuteReader(cmdGetInterest);
			}
		}

		// Replaces the user's interests from one XML list. This overload sends no @master_user_id;
		// the four-argument overload below calls the same procedure and adds it.
		public void ProspectInterestSave(int userId, string interestXML, int lastModifyUserId)
		{
			using (DbCommand cmdSaveInterest = _db.GetStoredProcCommand("dbo.si_adm_prospect_interest_save"))
			{
				_db.AddInParameter(cmdSaveInterest, "@school_id", DbType.Int32, this.SchoolId);
				_db.AddInParameter(cmdSaveInterest, "@user_id", DbType.Int32, userId);
				// The XML string is passed without cNull.GetNull, so whatever the caller supplies
				// is sent unchanged as an Xml parameter.
				_db.AddInParameter(cmdSaveInterest, "@xml_list", DbType.Xml, interestXML);
                _db.AddInParameter(cmdSaveInterest, "@last_modify_user_id", DbType.Int32, (object)lastModifyUserId);
                _db.ExecuteNonQuery(cmdSaveInterest);
            }
        }
        // Reads test scores for a user. testScoreId is passed directly rather than through
        // cNull.GetNull as the interview and visit ids are.
        public IDataReader ProspectTestGet(int? testScoreId, int userId)
        {
            using (DbCommand cmdGetTest = _db.GetStoredProcCommand("dbo.si_adm_prospect_tests_get"))
            {
                _db.AddInParameter(cmdGetTest, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmdGetTest, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmdGetTest, "@test_score_id", DbType.Int32, testScoreId);
                return _db.ExecuteReader(cmdGetTest);
            }
        }

        // Saves a test record together with its subtest scores, which arrive as XML, in one
        // procedure call, and returns the id from @new_id. test.Test and AttachmentFile must be
        // non-null.
        public int ProspectTestSave(quateBex.nBusObjInterfaces.nAdmissions.IProspectTest test, string subTestXML)
        {
            using (DbCommand cmdSaveProspectTest = _db.GetStoredProcCommand("dbo.si_adm_prospect_test_save"))
            {
                _db.AddInParameter(cmdSaveProspectTest, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmdSaveProspectTest, "@user_id", DbType.Int32, test.UserId);
                // The score id goes through ConvertNullToZero, following the same pattern as the
                // other save methods' own ids.
                _db.AddInParameter(cmdSaveProspectTest, "@test_score_id", DbType.Int32, cNull.ConvertNullToZero(test.TestScoreId));
                // The test id is read from the nested Test object and then passed through GetNull.
                _db.AddInParameter(cmdSaveProspectTest, "@test_id", DbType.Int32, cNull.GetNull(test.Test.TestId));
                _db.AddInParameter(cmdSaveProspectTest, "@test_date", DbType.DateTime, cNull.GetNull(test.TestDate));
                _db.AddInParameter(cmdSaveProspectTest, "@attachment", DbType.String, cNull.GetNull(test.AttachmentFile.Attachment));
                _db.AddInParameter(cmdSaveProspectTest, "@comment", DbType.String, cNull.GetNull(test.Comment));
                _db.AddInParameter(cmdSaveProspectTest, "@last_modify_user_id", DbType.Int32, test.last_modify_user_id);
                // Fixed to true on every call, in the same way as the 1 sent by the reference
                // save.
                _db.AddInParameter(cmdSaveProspectTest, "@attach_edit", DbType.Boolean, true);
                // Unlike the interest XML, the subtest XML goes through cNull.GetNull before it is
                // sent.
                _db.AddInParameter(cmdSaveProspectTest, "@subtest_xml", DbType.Xml, cNull.GetNull(subTestXML));
                // The generic argument is double while the declared parameter type is Decimal.
                _db.AddInParameter(cmdSaveProspectTest, "@overall_score", DbType.Decimal, cNull.GetNull_Obsolete<double>(test.OverallScore));
                _db.AddInParameter(cmdSaveProspectTest, "@registered_date", DbType.DateTime, cNull.GetNull(test.RegisteredDate));
                _db.AddInParameter(cmdSaveProspectTest, "@registered_location", DbType.String, cNull.GetNull(test.RegisteredLocation));
                _db.AddInParameter(cmdSaveProspectTest, "@rescheduled", DbType.Boolean, cNull.GetNull_Obsolete<bool>(test.Rescheduled));
                _db.AddInParameter(cmdSaveProspectTest, "@no_show", DbType.Boolean, cNull.GetNull_Obsolete<bool>(test.NoShow));
                // The proctor, like the interviewer and guide elsewhere, can be given as a user
                // id, as free text, or as both.
                _db.AddInParameter(cmdSaveProspectTest, "@proctor_id", DbType.Int32, cNull.GetNull(test.ProctorBy));
                _db.AddInParameter(cmdSaveProspectTest, "@proctor_other", DbType.String, cNull.GetNull(test.ProctorByOther));
                _db.AddInParameter(cmdSaveProspectTest, "@checklist_item_id", DbType.Int32, cNull.GetNull(test.ChecklistItemId));
                _db.AddInParameter(cmdSaveProspectTest, "@checklist_item_status", DbType.Int32, cNull.GetNull(test.ChecklistItemStatus));
                _db.AddInParameter(cmdSaveProspectTest, "@checklist_status_date", DbType.DateTime, cNull.GetNull(test.ChecklistStatusDate));
                // The prospect instance id goes through GetNull, while the user id above is passed
                // directly, so the test record is keyed by user first.
                _db.AddInParameter(cmdSaveProspectTest, "@prospect_instance_id", DbType.Int32, cNull.GetNull(test.ProspectInstanceId));
                _db.AddInParameter(cmdSaveProspectTest, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                // The output parameter has the same Int32 size as the reference save, and the
                // value is read after execution in the same way.
                _db.AddOutParameter(cmdSaveProspectTest, "@new_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmdSaveProspectTest);

                // A DBNull value here throws, as in the reference save.
                return Convert.ToInt32(_db.GetParameterValue(cmdSaveProspectTest, "@new_id"));
            }
        }

        // A test score is deleted by user and score id together within the school. The logged-in
        // user is recorded, and the on-board constant is sent.
        public void ProspectTestDelete(int testScoreId, int userId, int loggedInUserId)
        {
            using (DbCommand cmdDeleteTest = _db.GetStoredProcCommand("dbo.si_adm_prospect_test_delete"))
            {
                _db.AddInParameter(cmdDeleteTest, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmdDeleteTest, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmdDeleteTest, "@test_score_id", DbType.Int32, testScoreId);
                _db.AddInParameter(cmdDeleteTest, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmdDeleteTest, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                _db.ExecuteNonQuery(cmdDeleteTest);
            }
        }

        // Returns the subtests defined for one test id within the school, with no user or prospect
        // filter.
        public IDataReader ProspectSubTestGet(int testId)
        {
            using (DbCommand cmdGetTest = _db.GetStoredProcCommand("dbo.si_adm_subtests_get"))
            {
                _db.AddInParameter(cmdGetTest, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmdGetTest, "@test_id", DbType.Int32, testId);
                return _db.ExecuteReader(cmdGetTest);
            }
        }

        // Returns candidate info for a prospect instance and user as a DataSet. All result sets
        // are buffered before returning, so no connection stays open for the caller.
        public DataSet ProspectInfoGet(int prospectInstanceId, int userId)
		{
			using (DbCommand cmdInfoGet = _db.GetStoredProcCommand("dbo.si_adm_candidate_info_get"))
			{
				_db.AddInParameter(cmdInfoGet, "@school_id", DbType.Int32, this.SchoolId);
				_db.AddInParameter(cmdInfoGet, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
				_db.AddInParameter(cmdInfoGet, "@user_id", DbType.Int32, userId);
				// ExecuteDataSet fills one table per result set, so callers index the tables in
				// the order the procedure returns them.
				return _db.ExecuteDataSet(cmdInfoGet);
			}
		}
        #endregion


    // Replaces or updates the user's interests from one XML document in a single call, so the
    // caller sends the whole list at once rather than one item per call. The XML string is passed
    // raw, without `cNull.GetNull`, and both the modifying user and a master user id are recorded.
    public void ProspectInterestSave(int userId, string interestXML, int lastModifyUserId, int masterUserId)
    {
        // Calls the same procedure as the three-argument overload. The only difference is the
        // extra @master_user_id parameter added below.
        using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_interest_save"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
            // `DbType.Xml` lets the database parse the string as XML. Malformed text therefore
            // fails inside the procedure call, not here.
            _db.AddInParameter(cmd, "@xml_list", DbType.Xml, interestXML);
            // The id is boxed implicitly here rather than through the (object) cast used in the
            // three-argument overload. Both send the same value.
            _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
            _db.AddInParameter(cmd, "@master_user_id", DbType.Int32, masterUserId);
            _db.ExecuteNonQuery(cmd);
        }
    }
    }
}
