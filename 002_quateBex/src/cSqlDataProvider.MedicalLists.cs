/*
 * Passes school-scoped requests to database stored procedures through the Enterprise Library
 * Database object _db. It covers interests, a schedule view preference, prospect checklist
 * uploads, EE connect sync, school forms, medical lists and records, and group page settings.
 * Every method follows one path: build a stored procedure command, add @school_id from the
 * instance's SchoolId, add its own parameters, then run it. Writes use ExecuteNonQuery, reads
 * return an IDataReader or, once, a DataSet, and the two medical saves read an id back from an
 * in-out parameter. Apart from _db and SchoolId, no state is shared between these methods.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;


using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nBusObjInterfaces.nInquiry;
using quateBex.nBusObjInterfaces.nInterests;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nOnlineForm;
using quateBex.nBusObjInterfaces.nGroups;

namespace quateBex
{
    public partial class cSqlDataProvider : quateBex.nDalInterfaces.IDbDataProvider,
        quateBex.nDalInterfaces.IDbDataProviderForAthletics,
        quateBex.nDalInterfaces.IDbDataProviderForAuthorization,
        quateBex.nDalInterfaces.IDbDataProviderForCalendar,
        quateBex.nDalInterfaces.IDbDataProviderForAddress,
        quateBex.nDalInterfaces.IDbDataProviderForEducation,
        quateBex.nDalInterfaces.IDbDataProviderForEmergencyContact,
        quateBex.nDalInterfaces.IDbDataProviderForMedia,
        quateBex.nDalInterfaces.IDbDataProviderForOccupation,
        quateBex.nDalInterfaces.IDbDataProviderForPhone,
        quateBex.nDalInterfaces.IDbDataProviderForRelationship,
        quateBex.nDalInterfaces.IDbDataProviderForRole,
        quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo,
        quateBex.nDalInterfaces.IDbDataProviderForSecurity,
        quateBex.nDalInterfaces.IDbDataProviderForUser,
        quateBex.nDalInterfaces.IDbDataProviderForVendor,
        quateBex.nDalInterfaces.IDbDataProviderForCM,
        quateBex.nDalInterfaces.IDbDataProviderForCMPhoto,
        quateBex.nDalInterfaces.IDbDataProviderForAudio,
        quateBex.nDalInterfaces.IDbDataProviderForVideo,
        quateBex.nDalInterfaces.IDbDataProviderForPoll,
        quateBex.nDalInterfaces.IDbDataProviderForTrivia,
        quateBex.nDalInterfaces.IDbDataProviderForListManager,
        quateBex.nDalInterfaces.IDbDataProviderForPushpage,
        quateBex.nDalInterfaces.IDbDataProviderForStyle,
        quateBex.nDalInterfaces.IDbDataProviderForUserFiles,
        quateBex.nDalInterfaces.IDbDataProviderForGroups,
        quateBex.nDalInterfaces.IDbDataProviderForNotification,
        quateBex.nDalInterfaces.IDbDataProviderForSearch,
        quateBex.nDalInterfaces.IDbDataProviderForAssignment,
        quateBex.nDalInterfaces.IDbDataProviderForPortal,
        quateBex.nDalInterfaces.IDbDataProviderForPerformanceHistory,
        quateBex.nDalInterfaces.IDbDataProviderForMessagePodium,
        quateBex.nDalInterfaces.IDbDataProviderForMessage,
        quateBex.nDalInterfaces.IDbDataProviderForText,
        quateBex.nDalInterfaces.IDbDataProviderForNews,
        quateBex.nDalInterfaces.IDbDataProviderForEvents,
        quateBex.nDalInterfaces.IDbDataProviderForMobile,
        quateBex.nDalInterfaces.IDbDataProviderForSchedule,
        quateBex.nDalInterfaces.IDbDataProviderForAnnouncement,
        quateBex.nDalInterfaces.IDbDataProviderForFormsCommerce,
        quateBex.nDalInterfaces.IDbDataProviderForDirectory,
        quateBex.nDalInterfaces.IDbDataProviderForAttendance,
        quateBex.nDalInterfaces.IDbDataProviderForLink,
        quateBex.nDalInterfaces.IDbDataProviderForDownload,
        quateBex.nDalInterfaces.IDbDataProviderForImpersonate,
        quateBex.nDalInterfaces.IDbDataProviderForWhConsole,
        quateBex.nDalInterfaces.IDbDataProviderForP3Engine,
        quateBex.nDalInterfaces.IDbDataProviderForGradeBook,
        quateBex.nDalInterfaces.IDbDataProviderForReport,
        quateBex.nDalInterfaces.IDbDataProviderForDV,
        quateBex.nDalInterfaces.IDbDataProviderForAssignmentType,
        quateBex.nDalInterfaces.IDbDataProviderForGrading,
        quateBex.nDalInterfaces.IDbDataProviderForDataDirect,
        quateBex.nDalInterfaces.IDbDataProviderForSyllabus,
        quateBex.nDalInterfaces.IDbDataProviderForGradingRubric,
        quateBex.nDalInterfaces.IDbDataProviderForExpectations,
        quateBex.nDalInterfaces.IDbDataProviderForNewsComment,
        quateBex.nDalInterfaces.IDbDataProviderForTopic,
        quateBex.nDalInterfaces.IDbDataProviderForBroadcast,
        quateBex.nDalInterfaces.IDbDataProviderForOfficialNote,
        quateBex.nDalInterfaces.IDbDataProviderForWidget,
        quateBex.nDalInterfaces.IDbDataProviderForPageEngine,
        quateBex.nDalInterfaces.IDbDataProviderForDiscussion,
        quateBex.nDalInterfaces.IDbDataProviderForAdmissions,
        quateBex.nDalInterfaces.IDbDataProviderForRssReader,
        quateBex.nDalInterfaces.IDbDataProviderForGuidedTour,
        quateBex.nDalInterfaces.IDbDataProviderForOnlineSignup,
        quateBex.nDalInterfaces.IDbDataProviderForOnlineApplication,
        quateBex.nDalInterfaces.IDbDataProviderForList,
        quateBex.nDalInterfaces.IDbDataProviderForFaq,
        quateBex.nDalInterfaces.IDbDataProviderForOffer,
        quateBex.nDalInterfaces.IDbDataProviderForContent,
        quateBex.nDalInterfaces.IDbDataProviderForFormContentType,
        quateBex.nDalInterfaces.IDbDataProviderForAffinity,
        quateBex.nDalInterfaces.IDbDataProviderForAnnualFund,
        quateBex.nDalInterfaces.IDbDataProviderForBusinessIndex,
        quateBex.nDalInterfaces.IDbDataProviderForSchool,
        quateBex.nDalInterfaces.IDbDataProviderForResourceBoard,
        quateBex.nDalInterfaces.IDbDataProviderForEmergencyBulletin,
        quateBex.nDalInterfaces.IDbDataProviderForPlayingField,
        quateBex.nDalInterfaces.IDbDataProviderForMonitorTeam,
        quateBex.nDalInterfaces.IDbDataProviderForEnrollment,
        quateBex.nDalInterfaces.IDbDataProviderForIntermediateLM,
        quateBex.nDalInterfaces.IDbDataProviderForLearningProfile,
        quateBex.nDalInterfaces.IDbDataProviderForAssessnent,
        quateBex.nDalInterfaces.IDbDataProviderForEnrollmentContract,
        quateBex.nDalInterfaces.IDbDataProviderForAward,
        quateBex.nDalInterfaces.IDbDataProviderForAdmissionsTest,
        quateBex.nDalInterfaces.IDbDataProviderForScheduleMaker,
        quateBex.nDalInterfaces.IDbDataProviderForDuplicateUsers,
        quateBex.nDalInterfaces.IDbDataProviderForLogging,
        quateBex.nDalInterfaces.IDbDataProviderForBulletinBoard,
        quateBex.nDalInterfaces.IDbDataProviderForAppTester,
        quateBex.nDalInterfaces.IDbDataProviderForAdmChecklist,
        quateBex.nDalInterfaces.IDbDataProviderForInquiry,
        quateBex.nDalInterfaces.IDbDataProviderForPeopleFinder,
        quateBex.nDalInterfaces.IDbDataProviderForAssignmentCenter,
        quateBex.nDalInterfaces.IDbDataProviderForGroupPageAccess,
        quateBex.nDalInterfaces.IDbDataProviderForScoreboardSettings,
        quateBex.nDalInterfaces.IDbDataProviderForTestScores,
        quateBex.nDalInterfaces.IDbDataProviderForInterests,
        quateBex.nDalInterfaces.IDbDataProviderForProspectChecklist,
        quateBex.nDalInterfaces.IDbDataProviderPreferenceSetting,
        quateBex.nDalInterfaces.IDbDataProviderForAdmProcessFile,
        quateBex.nDalInterfaces.IDbDataProviderForEEConnect,
        quateBex.nDalInterfaces.IDbDataProviderForAdmNeedsChecklist,
        quateBex.nDalInterfaces.IDbDataProviderForVenue,
        quateBex.nDalInterfaces.IDbDataProviderForSchoolForm,
        quateBex.nDalInterfaces.IDbDataProviderForMedical,
        quateBex.nDalInterfaces.IDbDataProviderForTransferSchool
    {
        #region IDbDataProviderForInterests Members

        // Deletes one interest within the current school by its InterestId. The interest argument
        // must not be null, because both InterestId and last_modify_user_id are read from it
        // before the call, and the latter is sent as the modifying user.
        public void InterestDelete(IInterest interest)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_inq_interest_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@interest_id", DbType.Int32, interest.InterestId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, interest.last_modify_user_id);
                _db.ExecuteNonQuery(dbCommand);
            }

        }

        // Sends the whole ordering as one XML string in a single call. Unlike the EE connect
        // methods, this XML is bound as DbType.String rather than DbType.Xml, so it reaches the
        // procedure as text. Nothing is parsed or validated here.
        public void InterestSortSave(string sortXML, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.adm_interest_sort"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@sort_xml", DbType.String, sortXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region IDbDataProviderPreferenceSetting Members

        // Stores one user's schedule view choice as a plain integer. Whatever the value means is
        // decided outside this method, which passes it through unchanged with the school and user
        // ids.
        public void ScheduleViewPreferenceSave(int userId, int viewPrefernce)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_schedule_view_preference_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@schedule_view_preference", DbType.Int32, viewPrefernce);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region IDbDataProviderForProspectChecklist Members

        // Returns an open reader over the school's submitted files. The command is disposed when
        // the using block ends, but the reader is handed back, so the caller owns it and must
        // close it when done. The same holds for every method here that returns an IDataReader.
        public IDataReader ProspectChecklistFilesGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_submitted_file_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                
                return (_db.ExecuteReader(dbCommand));
            }
        }

        // Reads the files for one prospect instance. It calls its own procedure, distinct from the
        // one in ProspectChecklistFilesGet, rather than filtering that school-wide list.
        public IDataReader ProspectChecklistFilesDetailGet(int prospectInstanceId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_upload_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@prospect_instance_id", DbType.Int32, prospectInstanceId);

                return (_db.ExecuteReader(dbCommand));
            }
        }

        // One call both sends the file list to the processing procedure and returns whatever rows
        // it produces. Those rows are readable only while the caller keeps the returned reader
        // open.
        public IDataReader ProspectChecklistFilesProcess(int prospectInstanceId, int loggedInUserId, string filesXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_upload_process"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                // The file list is bound as DbType.String, like the interest sort XML, not as an
                // XML parameter.
                _db.AddInParameter(dbCommand, "@files_xml", DbType.String, filesXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return (_db.ExecuteReader(dbCommand));
            }
        }

        #endregion

        #region IDbDataProviderForEEConnect

        // Reads the school's stored EE connect mappings; EEConnectMappingsSave writes the same
        // kind of data back as an XML document.
        public IDataReader EEConnectMappingsGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.connect_EE_mappings_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return (_db.ExecuteReader(dbCommand));
            }
        }

        public void EEConnectMappingsSave(string mappingXML)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.connect_EE_mappings_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The mapping document is bound as DbType.Xml, as are all the EE connect XML
                // parameters here, and it is passed as given with no checking before the call.
                _db.AddInParameter(dbCommand, "@mapping_xml", DbType.Xml, mappingXML);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // This overload sends only the user XML. The five-argument overload calls the same
        // dbo.connect_EE_user_save with address, address-delete, contact and relationship
        // documents as well, and allows a longer timeout.
        public void EEConnectUserSync(string userXML)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.connect_EE_user_save"))
            {
                // CommandTimeout is in seconds. This call and EEConnectRosterSync allow 300, while
                // EEConnectCourseSync and the other commands here keep the default.
                dbCommand.CommandTimeout = 300;
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_xml", DbType.Xml, userXML);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Courses, sections and departments go to the procedure in one call. Note the naming
        // shift: the classXML argument is bound to @section_xml, so a caller supplying section
        // data passes it as classXML.
        public void EEConnectCourseSync(string courseXML, string classXML, string departmentXML)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.connect_EE_sections_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@course_xml", DbType.Xml, courseXML);
                _db.AddInParameter(dbCommand, "@section_xml", DbType.Xml, classXML);
                _db.AddInParameter(dbCommand, "@department_xml", DbType.Xml, departmentXML);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Sends the whole roster as one XML document with the same 300-second allowance as the
        // four-argument-free user sync overload.
        public void EEConnectRosterSync(string rosterXML)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.connect_EE_roster_save"))
            {
                dbCommand.CommandTimeout = 300;
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@roster_xml", DbType.Xml, rosterXML);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Removes one link, keyed by repository id only. Unlike EELinkUsers, no modifying user id
        // is sent with it.
        public void EEUnlinkUser(int repositoryId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.connect_EE_repository_unlink"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@repository_id", DbType.Int32, repositoryId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Creates users in bulk from one XML document, bound under the name @object_data, with the
        // modifying user id sent alongside.
        public void EECreateUsers(string objectXML, int lastModifyUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.connect_EE_bulk_user_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@object_data", DbType.Xml, objectXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Links an EE id to a user id in a single call. EEUnlinkUser takes a repository id instead
        // of this pair of ids.
        public void EELinkUsers(int eeId, int userId, int lastModifyUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.connect_EE_repository_link"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@ee_id", DbType.Int32, eeId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region IDbDataProviderForSchoolForm Members
		
        // SchoolFormPersonaGet and SchoolFormGet both call dbo.oa_school_form_get. This one sends
        // @persona_id and never @oa_application_form_id, so the procedure sees only the persona
        // key.
        public IDataReader SchoolFormPersonaGet(int loggedInUserId, int personaId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_school_form_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@persona_id", DbType.Int32, personaId);

                return (_db.ExecuteReader(dbCommand));
            }
        }
		
        // Counterpart of SchoolFormPersonaGet on the same procedure. It sends
        // @oa_application_form_id and leaves @persona_id out, so which key selects the form
        // depends on which parameter is present.
        public IDataReader SchoolFormGet(int loggedInUserId, int onlineFormId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_school_form_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, onlineFormId);

                return (_db.ExecuteReader(dbCommand));
            }
        }

        // Returns a DataSet instead of a reader. ExecuteDataSet loads every result set of the
        // procedure into memory, so the caller holds no open reader or connection afterwards.
        public DataSet OnlineFormNotificationsGet(int loggedInUserId, int onlineFormId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_notif_messages_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, onlineFormId);
                return (_db.ExecuteDataSet(dbCommand));
            }
        }

        #endregion

        #region IDbDataProviderForMedical Members

        // This and the seven list methods after it take no arguments, send only the school id, and
        // return a reader over one list. They differ only in the procedure they call.
        public IDataReader MedicalAllergyList()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_allergy_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader MedicalConditionList()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_condition_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader MedicalHistoryCategoryList()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_history_category_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader MedicalNoteTypeList()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_note_type_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader MedicalVisitOutcomeList()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_visit_outcome_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader MedicalVisitReasonList()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_visit_reason_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader MedicalVisitScreeningList()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medical_visit_screening_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader MedicalMedicationList()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.medication_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves one note and returns the id held in @id after the call. For example, a note whose
        // Id is 0 goes in as @id 0, and whatever id the procedure writes there is returned. A note
        // with Id 37 returns 37 unless the procedure changes it.
        public int StudentMedicalNoteSave(int loggedInUser, IStudentMedicalNote note)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.student_medical_note_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_id", DbType.Int32, note.StudentId);
                // Added as in-out so the same parameter carries the note's current id in and the
                // procedure's id back out. It is read only after ExecuteNonQuery, when the output
                // value is available.
                _db.AddInOutParameter(dbCommand, "@id", DbType.Int32, note.Id);
                _db.AddInParameter(dbCommand, "@date", DbType.Date, note.Date);
                // Title, description and comments are taken from the note's ...Encrypted
                // properties and passed as strings. This method does not transform them.
                _db.AddInParameter(dbCommand, "@title", DbType.String, note.TitleEncrypted);
                _db.AddInParameter(dbCommand, "@description", DbType.String, note.DescriptionEncrypted);
                _db.AddInParameter(dbCommand, "@comments", DbType.String, note.CommentsEncrypted);
                _db.AddInParameter(dbCommand, "@medical_note_type_id", DbType.Int32, note.MedicalNoteTypeId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);

                _db.ExecuteNonQuery(dbCommand);

                return _db.GetParameterValueOrDefault<int>(dbCommand, "@id");
            }
        }

        // Deletes by note.Id within the school; no other field of the note is sent. The result is
        // always 0 whatever rows were affected, so the return value carries no outcome from the
        // procedure.
        public int StudentMedicalNoteDelete(int loggedInUser, IStudentMedicalNote note)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.student_medical_note_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, note.Id);

                _db.ExecuteNonQuery(dbCommand);

                return 0;
            }
        }
        #endregion
        #region IDbDataProviderForMedical Members

        // Works like StudentMedicalNoteSave: history.Id goes in through the in-out @id, and the
        // value the procedure leaves there is returned. History records have no title, and their
        // grouping comes from MedicalHistoryCategoryId instead of a note type.
        public int StudentMedicalHistorySave(int loggedInUser, IStudentMedicalHistory history)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.student_medical_history_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_id", DbType.Int32, history.StudentId);
                _db.AddInOutParameter(dbCommand, "@id", DbType.Int32, history.Id);
                _db.AddInParameter(dbCommand, "@date", DbType.Date, history.Date);
                _db.AddInParameter(dbCommand, "@description", DbType.String, history.DescriptionEncrypted);
                _db.AddInParameter(dbCommand, "@comments", DbType.String, history.CommentsEncrypted);
                _db.AddInParameter(dbCommand, "@medical_history_category_id", DbType.Int32, history.MedicalHistoryCategoryId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);

                _db.ExecuteNonQuery(dbCommand);

                return _db.GetParameterValueOrDefault<int>(dbCommand, "@id");
            }
        }

        // Mirrors StudentMedicalNoteDelete. Only school id and history.Id are sent, and the method
        // returns 0 in every case.
        public int StudentMedicalHistoryDelete(int loggedInUser, IStudentMedicalHistory history)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.student_medical_history_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, history.Id);

                _db.ExecuteNonQuery(dbCommand);

                return 0;
            }
        }
        #endregion

        // Takes the same five arguments as GroupPageOptionsGet and sends them to its own
        // procedure, so the two reads can be made for one group page context.
        public IDataReader GroupPageSettingsGet(string schoolYearLabel, int levelNum,
            int associationId, int? associationPK, int lastModifiedUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, associationId);
                // The association key is optional; when absent the parameter is dropped rather
                // than sent as NULL.
                if (associationPK.HasValue)
                {
                    _db.AddInParameter(cmd, "@association_pk", DbType.Int32, associationPK.Value);
                }
                // A user id is sent even though this is a read. It goes in as
                // @last_modify_user_id, the same parameter name the save procedures use.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifiedUserId);

                // With associationPK null, the command carries five parameters: school id, label,
                // level, association id and user id. With associationPK 12, it carries six, adding
                // @association_pk 12.
                return _db.ExecuteReader(cmd);
            }
        }

        // Sends all six access flags, the start date and the user type on every call, so the
        // procedure receives the complete settings for that aga_id and user type each time, not a
        // partial change.
        public void GroupPageSettingsSave(IGroupPageAccess access)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@aga_id", DbType.Int32, access.AppAssociationGroupId);
                // The actual user type id is sent here. GroupPageSettingsAddUserTypes calls this
                // same procedure with NULL in this slot and adds @user_type_list, and those are
                // the only differences between the two calls.
                _db.AddInParameter(cmd, "@user_type_id", DbType.Int32, access.UserTypeId);
                _db.AddInParameter(cmd, "@list_only", DbType.Boolean, access.ListOnly);
                _db.AddInParameter(cmd, "@bulletin_board", DbType.Boolean, access.BulletinBoardAccess);
                _db.AddInParameter(cmd, "@topics_ind", DbType.Boolean, access.TopicAccess);
                _db.AddInParameter(cmd, "@roster_ind", DbType.Boolean, access.RosterAccess);
                _db.AddInParameter(cmd, "@assignment_ind", DbType.Boolean, access.AssignmentAccess);
                _db.AddInParameter(cmd, "@schedule_ind", DbType.Boolean, access.ScheduleAccess);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, access.StartDate);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, (int)access.last_modify_user_id);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Works in two modes chosen by associationId. For example, associationId 5 with label "X"
        // and levelNum 2 sends aga_id NULL, association_id 5, the label and level 2, and ignores
        // AppAssociationGroupId and UserTypeId. With associationId null it sends
        // AppAssociationGroupId and, if present, UserTypeId, and ignores the label and level.
        public void GroupPageSettingsDelete(int AppAssociationGroupId, int? UserTypeId,
            int? associationId, string schoolYearLabel, int? levelNum)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                if (associationId.HasValue)
                {
                    //if deleting just the association, empty out AGA intentionally so 
                    //context sproc (_get) does not find it and delete the main record
                    _db.AddInParameter(cmd, "@aga_id", DbType.Int32, DBNull.Value);
                    _db.AddInParameter(cmd, "@association_id", DbType.Int32, associationId.Value);
                    _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                    // levelNum must have a value whenever associationId does; calling .Value on an
                    // empty levelNum throws InvalidOperationException before the procedure runs.
                    _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum.Value);
                }
                else
                {
                    // This branch never sends the association, label or level parameters, so only
                    // the group id and optional user type reach the procedure.
                    _db.AddInParameter(cmd, "@aga_id", DbType.Int32, AppAssociationGroupId);
                    // Without a UserTypeId the parameter is omitted, which leaves the scope of the
                    // delete to the procedure's handling of a missing user type.
                    if(UserTypeId.HasValue)
                    {
                        _db.AddInParameter(cmd, "@user_type_id", DbType.Int32, UserTypeId.Value);
                    }
                }

                // Exactly one parameter set is sent: @aga_id NULL plus association id, label and
                // level, or @aga_id with a value plus an optional @user_type_id. For example,
                // AppAssociationGroupId 8 with UserTypeId null sends only @school_id and @aga_id
                // 8. With UserTypeId 3, it also sends @user_type_id 3.
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Reads the user types that apply to one group; the id is sent as @aga_id, matching the
        // other group page procedures.
        public IDataReader GroupPageAvailableUserTypesGet(int AppAssociationGroupId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_types_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@aga_id", DbType.Int32, AppAssociationGroupId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Save method used for additional user types.
        /// Passing null to user_type_id for additional user types to not collide with 
        /// the main type.
        /// 
        /// Leveraging the same proc as the main save, because the data fields we need
        /// are the same.
        /// </summary>
        public void GroupPageSettingsAddUserTypes(IGroupPageAccess access, string userTypeXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@aga_id", DbType.Int32, access.AppAssociationGroupId);
                // DBNull is sent explicitly rather than leaving the parameter out, so the
                // procedure always receives a NULL user type on this path.
                _db.AddInParameter(cmd, "@user_type_id", DbType.Int32, DBNull.Value);
                // The six flags and start date are sent exactly as in GroupPageSettingsSave, so
                // the same IGroupPageAccess values accompany the user type list.
                _db.AddInParameter(cmd, "@list_only", DbType.Boolean, access.ListOnly);
                _db.AddInParameter(cmd, "@bulletin_board", DbType.Boolean, access.BulletinBoardAccess);
                _db.AddInParameter(cmd, "@topics_ind", DbType.Boolean, access.TopicAccess);
                _db.AddInParameter(cmd, "@roster_ind", DbType.Boolean, access.RosterAccess);
                _db.AddInParameter(cmd, "@assignment_ind", DbType.Boolean, access.AssignmentAccess);
                _db.AddInParameter(cmd, "@schedule_ind", DbType.Boolean, access.ScheduleAccess);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, access.StartDate);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, (int)access.last_modify_user_id);
                // @user_type_list is the one parameter the main save never sends, and it is what
                // tells the shared procedure which additional types to write; the XML string is
                // passed through unchecked.
                _db.AddInParameter(cmd, "@user_type_list", DbType.Xml, userTypeXml);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Options will basically just contain additional flags for the Group Page
        ///  Currently focusing on feed AND integration options
        ///  Sproc is called specifically to make sure settings row exists
        /// </summary>
        public IDataReader GroupPageOptionsGet(string schoolYearLabel, int levelNum,
            int associationId, int? associationPK, int lastModifiedUserId)
        {
            // Parameters mirror GroupPageSettingsGet one for one, including the optional
            // association key that is dropped when absent.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_options_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, associationId);
                if (associationPK.HasValue)
                    _db.AddInParameter(cmd, "@association_pk", DbType.Int32, associationPK.Value);

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifiedUserId);

                // Returns an open reader, like GroupPageSettingsGet; the caller must close it.
                return _db.ExecuteReader(cmd);
            }
        }

        // Writes both option documents in one procedure call; the feed and integration XML are
        // passed as given, with no parsing here.
        public void GroupPageOptionsSave(int APpAssociationGroupId, string feedXml, string integrationXml, int lastModifiedUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_options_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@aga_id", DbType.Int32, APpAssociationGroupId);
                // integrationXml is bound to @intg_xml and feedXml to @feed_xml. They are added in
                // the reverse of the order in which the arguments are declared, so check the
                // names, not the positions, when changing them.
                _db.AddInParameter(cmd, "@intg_xml", DbType.Xml, integrationXml);
                _db.AddInParameter(cmd, "@feed_xml", DbType.Xml, feedXml);
                // Unlike GroupPageSettingsDelete, this save always sends @aga_id with a value and
                // has no association-based mode.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifiedUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Sends users, addresses, address deletions, contacts and relationships as five XML
        // documents in one procedure call, so the whole sync goes to the database in a single
        // round trip.
        public void EEConnectUserSync(string userXML, string addressXML, string addressDeleteXML, 
            string contactXML, string relationshipXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_EE_user_save"))
            {
                // The timeout is raised to 600 seconds from the ADO.NET default of 30, because one
                // call carries the entire user sync and can run far longer than the other
                // procedures here.
                cmd.CommandTimeout = 600;

                // The five XML documents here, plus the school id, are the only parameters; no
                // modifying user id is sent with the sync.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_xml", DbType.Xml, userXML);
                _db.AddInParameter(cmd, "@address_xml", DbType.Xml, addressXML);
                // addressDeleteXML is bound to @address_delete, the only XML parameter in this
                // call whose name lacks the _xml suffix.
                _db.AddInParameter(cmd, "@address_delete", DbType.Xml, addressDeleteXML);
                _db.AddInParameter(cmd, "@contact_xml", DbType.Xml, contactXML);
                _db.AddInParameter(cmd, "@relationship_xml", DbType.Xml, relationshipXML);

                // All five documents go in one ExecuteNonQuery call, so they reach the procedure
                // together or the call fails as a whole on the client side.
                _db.ExecuteNonQuery(cmd);
            }
        }
    }
}
