/*
 * Reads and writes a school's medical lookup tables and student medical records, calling one
 * stored procedure per operation through the shared _db object, always with this provider's
 * SchoolId. The lookup types share one pattern: a List method returns a live reader, Save sends
 * the fields with an in-out @id and returns the value left there, and Delete sends the id and the
 * acting user. Student notes, histories, allergies and conditions also have Prep methods, which
 * fill an object the caller supplies from output parameters. Text fields named ...Encrypted pass
 * through as stored, with no conversion here.
 */
using System;
using System.Data;
using System.Data.Common;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nDalInterfaces;

namespace quateBex.nProvider
{
    public abstract partial class cSqlDataProviderBase : IDbDataProviderForMedical
    {
        #region Medical

        #region MedicalVisitOutcome

        /// <summary>
        /// Returns the outcomes for the current school as a live reader. The caller owns it and
        /// must dispose it, because disposing the command at the end of the using block does not
        /// close the reader. Which rows come back, and in what order, is decided entirely by the
        /// procedure.
        /// </summary>
        public IDataReader MedicalVisitOutcomeList()
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_visit_outcome_get"))
            {
                // SchoolId is the only filter sent. The same parameter starts every command in
                // this file, which keeps each call inside one school.
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);

                return _db.ExecuteReader(_cmd);
            }
        }

        public int MedicalVisitOutcomeSave(int loggedInUserId, IMedicalVisitOutcome medicalVisitOutcome)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_visit_outcome_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(_cmd, "@active", DbType.Boolean, medicalVisitOutcome.Active);
                // @id is in-out: the object's current Id goes in, and whatever the procedure
                // leaves in it comes back. For example, if the procedure sets it to 42, the method
                // returns 42 while medicalVisitOutcome.Id still holds the value it was called
                // with.
                _db.AddInOutParameter(_cmd, "@id", DbType.Int32, medicalVisitOutcome.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(_cmd, "@description", DbType.String, medicalVisitOutcome.Description);

                // ExecuteNonQuery must finish before @id is read, because output values are only
                // filled once the command has run.
                _db.ExecuteNonQuery(_cmd);

                return _db.GetParameterValueOrDefault<int>(_cmd, "@id");
            }
        }

        /// <summary>
        /// Removes one outcome by Id and records the acting user. The return value is always 0
        /// whatever the procedure did, so callers cannot use it to learn whether a row was
        /// affected.
        /// </summary>
        public int MedicalVisitOutcomeDelete(int loggedInUserId, IMedicalVisitOutcome medicalVisitOutcome)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_visit_outcome_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, medicalVisitOutcome.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(_cmd);

                return 0;
            }
        }

        #endregion MedicalVisitOutcome

        #region MedicalVisitReason

        /// <summary>
        /// Follows the same list pattern as outcomes: a live reader that the caller must dispose.
        /// </summary>
        public IDataReader MedicalVisitReasonList()
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_visit_reason_get"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);

                return _db.ExecuteReader(_cmd);
            }
        }

        public int MedicalVisitReasonSave(int loggedInUserId, IMedicalVisitReason medicalVisitReason)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_visit_reason_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(_cmd, "@active", DbType.Boolean, medicalVisitReason.Active);
                _db.AddInOutParameter(_cmd, "@id", DbType.Int32, medicalVisitReason.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(_cmd, "@description", DbType.String, medicalVisitReason.Description);
                _db.AddInParameter(_cmd, "@medical_visit_type_id", DbType.Int32, medicalVisitReason.MedicalVisitTypeId);

                _db.ExecuteNonQuery(_cmd);

                return _db.GetParameterValueOrDefault<int>(_cmd, "@id");
            }
        }

        /// <summary>
        /// Always returns 0, whatever the procedure does.
        /// </summary>
        public int MedicalVisitReasonDelete(int loggedInUserId, IMedicalVisitReason medicalVisitReason)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_visit_reason_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, medicalVisitReason.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(_cmd);

                return 0;
            }
        }

        #endregion MedicalVisitReason

        #region MedicalVisitScreening

        /// <summary>
        /// Screenings have a list call here but no save or delete. The list is scoped by SchoolId
        /// like the others.
        /// </summary>
        public IDataReader MedicalVisitScreeningList()
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_visit_screening_get"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);

                return _db.ExecuteReader(_cmd);
            }
        }

        #endregion MedicalVisitScreening

        #region MedicalVisitInjury

        /// <summary>
        /// Lists injuries. The returned reader stays open until the caller disposes it.
        /// </summary>
        public IDataReader MedicalVisitInjuryList()
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_visit_injury_get"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);

                return _db.ExecuteReader(_cmd);
            }
        }

        public int MedicalVisitInjurySave(int loggedInUserId, IMedicalVisitInjury medicalVisitInjury)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_visit_injury_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(_cmd, "@active", DbType.Boolean, medicalVisitInjury.Active);
                _db.AddInOutParameter(_cmd, "@id", DbType.Int32, medicalVisitInjury.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(_cmd, "@description", DbType.String, medicalVisitInjury.Description);

                _db.ExecuteNonQuery(_cmd);

                return _db.GetParameterValueOrDefault<int>(_cmd, "@id");
            }
        }

        /// <summary>
        /// Deletes by Id for the current school and returns 0 unconditionally.
        /// </summary>
        public int MedicalVisitInjuryDelete(int loggedInUserId, IMedicalVisitInjury medicalVisitInjury)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_visit_injury_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, medicalVisitInjury.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(_cmd);

                return 0;
            }
        }

        #endregion MedicalVisitInjury

        #region MedicalMedication

        public IDataReader MedicalMedicationList()
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medication_get"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);

                return _db.ExecuteReader(_cmd);
            }
        }

        public int MedicalMedicationSave(int loggedInUserId, IMedicalMedication medication)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medication_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(_cmd, "@active", DbType.Boolean, medication.Active);
                _db.AddInOutParameter(_cmd, "@id", DbType.Int32, medication.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(_cmd, "@description", DbType.String, medication.Description);

                _db.ExecuteNonQuery(_cmd);

                return _db.GetParameterValueOrDefault<int>(_cmd, "@id");
            }
        }

        /// <summary>
        /// Sends only the Id and the user besides the school; Active and Description play no part
        /// in a delete. Returns 0.
        /// </summary>
        public int MedicalMedicationDelete(int loggedInUserId, IMedicalMedication medication)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medication_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, medication.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(_cmd);

                return 0;
            }
        }

        #endregion MedicalMedication

        #region MedicalClearanceRequirement

        /// <summary>
        /// Lists clearance requirements, filtered only by school.
        /// </summary>
        public IDataReader MedicalClearanceRequirementList()
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_clearance_requirement_get"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Works like the other lookup saves, with one extra value, FrequencyCode.
        /// </summary>
        public int MedicalClearanceRequirementSave(int loggedInUserId, IMedicalClearanceRequirement clearanceRequirement)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_clearance_requirement_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(_cmd, "@active", DbType.Boolean, clearanceRequirement.Active);
                _db.AddInOutParameter(_cmd, "@id", DbType.Int32, clearanceRequirement.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(_cmd, "@description", DbType.String, clearanceRequirement.Description);
                // FrequencyCode is sent as DbType.Byte, so the procedure receives a single
                // unsigned byte in the range 0 to 255.
                _db.AddInParameter(_cmd, "@frequency_code", DbType.Byte, clearanceRequirement.FrequencyCode);

                _db.ExecuteNonQuery(_cmd);

                return _db.GetParameterValueOrDefault<int>(_cmd, "@id");
            }
        }

        /// <summary>
        /// Deletes by Id and returns 0 regardless of outcome.
        /// </summary>
        public int MedicalClearanceRequirementDelete(int loggedInUserId, IMedicalClearanceRequirement clearanceRequirement)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_clearance_requirement_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, clearanceRequirement.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(_cmd);

                return 0;
            }
        }

        #endregion MedicalClearanceRequirement

        #region MedicalSecurityRole

        /// <summary>
        /// Security roles can only be listed here. The reader is handed to the caller open.
        /// </summary>
        public IDataReader MedicalSecurityRoleList()
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medical_security_roles_list"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);

                return _db.ExecuteReader(_cmd);
            }
        }

        #endregion MedicalSecurityRole

        #region MedicationLocation

        /// <summary>
        /// From here on, SchoolId is written without this. It is the same member, so the scoping is
        /// unchanged.
        /// </summary>
        public IDataReader MedicationLocationList()
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medication_location_get"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(_cmd);
            }
        }

        public int MedicationLocationSave(int loggedInUserId, IMedicationLocation location)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medication_location_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@active", DbType.Boolean, location.Active);
                _db.AddInOutParameter(_cmd, "@id", DbType.Int32, location.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(_cmd, "@description", DbType.String, location.Description);

                _db.ExecuteNonQuery(_cmd);

                return _db.GetParameterValueOrDefault<int>(_cmd, "@id");
            }
        }

        /// <summary>
        /// Deletes one location by Id, records the user and returns 0.
        /// </summary>
        public int MedicationLocationDelete(int loggedInUserId, IMedicationLocation location)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.medication_location_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, location.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(_cmd);

                return 0;
            }
        }

        #endregion MedicationLocation

        #region StudentMedicalNote

        public IDataReader StudentMedicalNoteList(int loggedInUserId, int studentId)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_note_list"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@student_id", DbType.Int32, studentId);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Loads one note into the caller's object instead of returning a reader. The id and user
        /// go in, and the fields come back as output parameters that are written onto the note
        /// after the procedure runs. The object must already exist, and only the listed properties
        /// are set. Id is taken from the noteId argument, not from the database.
        /// </summary>
        public void StudentMedicalNotePrep(int loggedInUserId, int noteId, IStudentMedicalNote note)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_note_prep"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, noteId);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(_cmd, "@student_id", DbType.Int32, 4);
                _db.AddOutParameter(_cmd, "@medical_note_type_id", DbType.Int32, 4);
                _db.AddOutParameter(_cmd, "@date", DbType.Date, 4);
                // For the string outputs, the size is the character capacity: 256 for the title
                // and 3840 for comments and description. Widening those columns in the procedure
                // needs a matching change here.
                _db.AddOutParameter(_cmd, "@title", DbType.String, 256);
                _db.AddOutParameter(_cmd, "@comments", DbType.String, 3840);
                _db.AddOutParameter(_cmd, "@description", DbType.String, 3840);

                _db.ExecuteNonQuery(_cmd);

                // Output values are read only after ExecuteNonQuery has returned, since they are
                // not filled before that. The ...Encrypted properties receive the stored strings
                // unchanged.
                note.StudentId = _db.GetParameterValueOrDefault<int>(_cmd, "@student_id");
                note.MedicalNoteTypeId = _db.GetParameterValueOrDefault<int>(_cmd, "@medical_note_type_id");
                note.Date = _db.GetParameterValueOrDefault<DateTime>(_cmd, "@date");
                note.TitleEncrypted = _db.GetParameterValueOrDefault<string>(_cmd, "@title");
                note.CommentsEncrypted = _db.GetParameterValueOrDefault<string>(_cmd, "@comments");
                note.DescriptionEncrypted = _db.GetParameterValueOrDefault<string>(_cmd, "@description");
                // Id is set last from the argument, so it matches the request even though no @id
                // output is read back.
                note.Id = noteId;
            }
        }

        public int StudentMedicalNoteSave(int loggedInUserId, IStudentMedicalNote note)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_note_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@student_id", DbType.Int32, note.StudentId);
                _db.AddInOutParameter(_cmd, "@id", DbType.Int32, note.Id);
                _db.AddInParameter(_cmd, "@date", DbType.Date, note.Date);
                _db.AddInParameter(_cmd, "@title", DbType.String, note.TitleEncrypted);
                _db.AddInParameter(_cmd, "@description", DbType.String, note.DescriptionEncrypted);
                _db.AddInParameter(_cmd, "@comments", DbType.String, note.CommentsEncrypted);
                _db.AddInParameter(_cmd, "@medical_note_type_id", DbType.Int32, note.MedicalNoteTypeId);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(_cmd);

                return _db.GetParameterValueOrDefault<int>(_cmd, "@id");
            }
        }

        /// <summary>
        /// Deletes one note by Id. Only the school, the note id and the user are sent, not the
        /// student. Returns 0.
        /// </summary>
        public int StudentMedicalNoteDelete(int loggedInUserId, IStudentMedicalNote note)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_note_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, note.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(_cmd);

                return 0;
            }
        }

        #endregion StudentMedicalNote

        #region StudentMedicalHistory

        public IDataReader StudentMedicalHistoryList(int loggedInUserId, int studentId)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_history_list"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@student_id", DbType.Int32, studentId);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Follows the note prep pattern, with a category id instead of a note type and no title.
        /// history.Id is set from historyId; the other properties come from the output parameters.
        /// </summary>
        public void StudentMedicalHistoryPrep(int loggedInUserId, int historyId, IStudentMedicalHistory history)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_history_prep"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, historyId);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(_cmd, "@student_id", DbType.Int32, 4);
                _db.AddOutParameter(_cmd, "@medical_history_category_id", DbType.Int32, 4);
                _db.AddOutParameter(_cmd, "@date", DbType.Date, 4);
                // The comments and description outputs each hold up to 3840 characters, the same
                // as the note fields.
                _db.AddOutParameter(_cmd, "@comments", DbType.String, 3840);
                _db.AddOutParameter(_cmd, "@description", DbType.String, 3840);

                _db.ExecuteNonQuery(_cmd);

                history.StudentId = _db.GetParameterValueOrDefault<int>(_cmd, "@student_id");
                history.MedicalHistoryCategoryId = _db.GetParameterValueOrDefault<int>(_cmd, "@medical_history_category_id");
                history.Date = _db.GetParameterValueOrDefault<DateTime>(_cmd, "@date");
                history.CommentsEncrypted = _db.GetParameterValueOrDefault<string>(_cmd, "@comments");
                history.DescriptionEncrypted = _db.GetParameterValueOrDefault<string>(_cmd, "@description");
                history.Id = historyId;
            }
        }

        public int StudentMedicalHistorySave(int loggedInUserId, IStudentMedicalHistory history)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_history_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@student_id", DbType.Int32, history.StudentId);
                _db.AddInOutParameter(_cmd, "@id", DbType.Int32, history.Id);
                _db.AddInParameter(_cmd, "@date", DbType.Date, history.Date);
                _db.AddInParameter(_cmd, "@description", DbType.String, history.DescriptionEncrypted);
                _db.AddInParameter(_cmd, "@comments", DbType.String, history.CommentsEncrypted);
                _db.AddInParameter(_cmd, "@medical_history_category_id", DbType.Int32, history.MedicalHistoryCategoryId);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(_cmd);

                return _db.GetParameterValueOrDefault<int>(_cmd, "@id");
            }
        }

        /// <summary>
        /// Deletes by Id for the current school and returns 0.
        /// </summary>
        public int StudentMedicalHistoryDelete(int loggedInUserId, IStudentMedicalHistory history)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_history_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, history.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(_cmd);

                return 0;
            }
        }

        #endregion StudentMedicalHistory

        #region StudentMedicalAllergy

        public IDataReader StudentMedicalAllergyList(int loggedInUserId, int studentId)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_allergy_list"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@student_id", DbType.Int32, studentId);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Loads one allergy into allergy and also returns any result sets the procedure produces.
        /// ExecuteDataSet is used instead of ExecuteReader because output parameters are not filled
        /// while a reader is still open. Reading every result set into memory first means the
        /// outputs can be read straight away. The returned reader walks the in-memory tables and
        /// holds no connection.
        /// </summary>
        public IDataReader StudentMedicalAllergyPrep(int loggedInUserId, int id, IStudentMedicalAllergy allergy)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_allergy_prep"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, id);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(_cmd, "@student_id", DbType.Int32, 4);
                _db.AddOutParameter(_cmd, "@medical_allergy_id", DbType.Int32, 4);
                _db.AddOutParameter(_cmd, "@start", DbType.Date, 4);
                // End is read back as DateTime? while Start is read as a plain DateTime, so only
                // End is typed to hold no value.
                _db.AddOutParameter(_cmd, "@end", DbType.Date, 4);
                _db.AddOutParameter(_cmd, "@notes", DbType.String, 3840);
                _db.AddOutParameter(_cmd, "@reaction", DbType.String, 3840);
                _db.AddOutParameter(_cmd, "@minor_treatment", DbType.String, 3840);
                _db.AddOutParameter(_cmd, "@major_treatment", DbType.String, 3840);

                // Every result set is buffered in ds by the time this returns, so the output
                // parameters below are already available.
                var ds = _db.ExecuteDataSet(_cmd);

                allergy.StudentId = _db.GetParameterValueOrDefault<int>(_cmd, "@student_id");
                allergy.MedicalAllergyId = _db.GetParameterValueOrDefault<int>(_cmd, "@medical_allergy_id");
                allergy.Start = _db.GetParameterValueOrDefault<DateTime>(_cmd, "@start");
                allergy.End = _db.GetParameterValueOrDefault<DateTime?>(_cmd, "@end");
                allergy.NotesEncrypted = _db.GetParameterValueOrDefault<string>(_cmd, "@notes");
                allergy.ReactionEncrypted = _db.GetParameterValueOrDefault<string>(_cmd, "@reaction");
                allergy.MinorTreatmentEncrypted = _db.GetParameterValueOrDefault<string>(_cmd, "@minor_treatment");
                allergy.MajorTreatmentEncrypted = _db.GetParameterValueOrDefault<string>(_cmd, "@major_treatment");
                allergy.Id = id;

                // CreateDataReader reads the DataSet's tables in order. The caller can dispose it
                // without affecting any database connection.
                return ds.CreateDataReader();
            }
        }

        public int StudentMedicalAllergySave(int loggedInUserId, IStudentMedicalAllergy allergy)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_allergy_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@student_id", DbType.Int32, allergy.StudentId);
                _db.AddInOutParameter(_cmd, "@id", DbType.Int32, allergy.Id);
                _db.AddInParameter(_cmd, "@medical_allergy_id", DbType.Int32, allergy.MedicalAllergyId);
                _db.AddInParameter(_cmd, "@start", DbType.Date, allergy.Start);
                _db.AddInParameter(_cmd, "@end", DbType.Date, allergy.End);
                _db.AddInParameter(_cmd, "@notes", DbType.String, allergy.NotesEncrypted);
                _db.AddInParameter(_cmd, "@reaction", DbType.String, allergy.ReactionEncrypted);
                _db.AddInParameter(_cmd, "@minor_treatment", DbType.String, allergy.MinorTreatmentEncrypted);
                _db.AddInParameter(_cmd, "@major_treatment", DbType.String, allergy.MajorTreatmentEncrypted);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(_cmd, "@medications_xml", DbType.Xml, allergy.MedicationListXml);
                _db.AddInParameter(_cmd, "@security_xml", DbType.String, allergy.SecurityListXml);
                _db.AddInParameter(_cmd, "@attachments_xml", DbType.Xml, allergy.AttachmentListXml);

                _db.ExecuteNonQuery(_cmd);

                return _db.GetParameterValueOrDefault<int>(_cmd, "@id");
            }
        }

        /// <summary>
        /// Deletes one allergy by Id, records the user and returns 0.
        /// </summary>
        public int StudentMedicalAllergyDelete(int loggedInUserId, IStudentMedicalAllergy allergy)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_allergy_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, allergy.Id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(_cmd);

                return 0;
            }
        }

        #region StudentMedicalAllergyAttachment

        public void StudentMedicalAllergyAttachmentPrep(int loggedInUserId, int id, IMedicalAttachment attachment)
        {
            using (var _cmd = _db.GetStoredProcCommand("dbo.student_medical_allergy_attachment_prep"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, id);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);
                // Both file names come back with a capacity of 128 characters.
                _db.AddOutParameter(_cmd, "@original_filename", DbType.String, 128);
                _db.AddOutParameter(_cmd, "@filename", DbType.String, 128);
                _db.AddOutParameter(_cmd, "@student_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(_cmd);

                attachment.OriginalFileName = _db.GetParameterValueOrDefault<string>(_cmd, "@original_filename");
                attachment.FileName = _db.GetParameterValueOrDefault<string>(_cmd, "@filename");
                attachment.StudentId = _db.GetParameterValueOrDefault<int>(_cmd, "@student_id");
                attachment.Id = id;
            }
        }

        #endregion StudentMedicalAllergyAttachment

        #endregion StudentMedicalAllergy

        #region StudentMedicalCondition

        /// <summary>
        /// Lists conditions for one student. The caller disposes the returned live reader.
        /// </summary>
        public IDataReader StudentMedicalConditionList(int loggedInUserId, int studentId)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_condition_list"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@student_id", DbType.Int32, studentId);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Uses the same approach as the allergy prep. ExecuteDataSet buffers any result sets so
        /// the output parameters can be read at once, the condition object is filled from them, and
        /// an in-memory reader over the buffered tables is returned. A condition has only notes as
        /// free text, and End is read as DateTime?.
        /// </summary>
        public IDataReader StudentMedicalConditionPrep(int loggedInUserId, int id, IStudentMedicalCondition condition)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.student_medical_condition_prep"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, id);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(_cmd, "@student_id", DbType.Int32, 4);
                _db.AddOutParameter(_cmd, "@medical_condition_id", DbType.Int32, 4);
                _db.AddOutParameter(_cmd, "@start", DbType.Date, 4);
                _db.AddOutParameter(_cmd, "@end", DbType.Date, 4);
                _db.AddOutParameter(_cmd, "@notes", DbType.String, 3840);

                var ds = _db.ExecuteDataSet(_cmd);

                condition.StudentId = _db.GetParameterValueOrDefault<int>(_cmd, "@student_id");
                condition.MedicalConditionId = _db.GetParameterValueOrDefault<int>(_cmd, "@medical_condition_id");
                condition.Start = _db.GetParameterValueOrDefault<DateTime>(_cmd, "@start");
                condition.End = _db.GetParameterValueOrDefault<DateTime?>(_cmd, "@end");
                condition.NotesEncrypted = _db.GetParameterValueOrDefault<string>(_cmd, "@notes");
                condition.Id = id;

                return ds.CreateDataReader();
            }
        }

        #endregion
        #endregion
    }
}
