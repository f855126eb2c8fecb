/*
 * Moves student health data between the medical business objects and SQL Server stored procedures,
 * with one command per call. Every method builds a stored-procedure command, always adds the
 * current SchoolId and the calling user's id, runs it, and then does one of three things: returns
 * an id, fills the passed-in object from output parameters, or hands back a data reader over the
 * result rows. Save and add methods send @id as an in-out parameter and return what the procedure
 * leaves there, while prep and get methods fill the caller's object in place. Methods that need
 * both rows and output values load the rows into a DataSet first, because output parameters can
 * only be read after the result rows are consumed.
 */
namespace quateBex.nProvider
{
    using System;
    using System.Data;
    using System.Linq;
    using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
    using nBusObjInterfaces.nMedical;
    using nDalInterfaces;
    using clEnum;
    using System.Data.Common;

    #region Data provider class

    public abstract partial class cSqlDataProviderBase : IDbDataProviderForAdvisory, IDbDataProviderForAdmProfileSettings, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmChecklist, IDbDataProviderForEnrollment, IDbDataProviderForEnrollmentContract, IDbDataProviderForIntermediateLM, IDbDataProviderForLti, IDbDataProviderForConnectRE, IDbDataProviderForMedical, IDbDataProviderForProspectChecklist, IDbDataProviderForSchedule, IDbDataProviderForSchoolForm, IDbDataProviderForPaymentServices, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb, IDbDataProviderForVenue, IDbDataProviderForFinancials
    {
        #region Student Medical Conditions Management

        public int StudentMedicalConditionSave(int loggedInUserId, IStudentMedicalCondition condition)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medical_condition_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, condition.StudentId);
                // In-out, so the same parameter carries the existing id in and the saved row's id
                // back out.
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, condition.Id);
                _db.AddInParameter(cmd, "@medical_condition_id", DbType.Int32, condition.MedicalConditionId);
                _db.AddInParameter(cmd, "@start", DbType.Date, condition.Start);
                _db.AddInParameter(cmd, "@end", DbType.Date, condition.End);
                // Notes are sent as the NotesEncrypted value; no encryption or decryption happens
                // in this method.
                _db.AddInParameter(cmd, "@notes", DbType.String, condition.NotesEncrypted);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // The child lists travel as serialized XML strings, so the whole condition is
                // stored by one procedure call rather than one call per child row.
                _db.AddInParameter(cmd, "@medications_xml", DbType.Xml, condition.MedicationListXml);
                _db.AddInParameter(cmd, "@security_xml", DbType.String, condition.SecurityListXml);
                _db.AddInParameter(cmd, "@attachments_xml", DbType.Xml, condition.AttachmentListXml);

                _db.ExecuteNonQuery(cmd);
                // Read only after ExecuteNonQuery has completed, since output values are filled in
                // when the command finishes.
                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }

        /// <summary>
        /// Deletes the condition by SchoolId and condition.Id only; no other field of the object is
        /// sent. The return value is always 0 whatever the procedure did, so callers cannot tell
        /// from it whether a row was removed.
        /// </summary>
        public int StudentMedicalConditionDelete(int loggedInUserId, IStudentMedicalCondition condition)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medical_condition_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, condition.Id);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
                return 0;
            }
        }

        /// <summary>
        /// Fills an existing attachment object with the stored file names and owning student for
        /// the attachment row given by id. Nothing is returned; the result is the changed
        /// attachment.
        /// </summary>
        public void StudentMedicalConditionAttachmentPrep(int loggedInUserId, int id, IMedicalAttachment attachment)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medical_condition_attachment_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // The size 128 sets how many characters each file-name output can carry back.
                _db.AddOutParameter(cmd, "@original_filename", DbType.String, 128);
                _db.AddOutParameter(cmd, "@filename", DbType.String, 128);
                _db.AddOutParameter(cmd, "@student_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                attachment.OriginalFileName = _db.GetParameterValueOrDefault<string>(cmd, "@original_filename");
                attachment.FileName = _db.GetParameterValueOrDefault<string>(cmd, "@filename");
                attachment.StudentId = _db.GetParameterValueOrDefault<int>(cmd, "@student_id");
                // Id is taken from the argument, not from the procedure, so it is set even when
                // the outputs came back empty.
                attachment.Id = id;
            }
        }

        #endregion

        #region Student Medications Management

        /// <summary>
        /// Returns an open reader over the student's medications as seen by the logged-in user; the
        /// caller owns the reader and must dispose it.
        /// </summary>
        public IDataReader StudentMedicationList(int loggedInUserId, int studentId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medication_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Loads one student medication by id into the passed-in object and also returns any result
        /// rows the procedure produces. ExecuteDataSet is used instead of ExecuteReader because SQL
        /// Server output parameters can only be read once every result row has been read. The rows
        /// are buffered first, then the outputs are copied, then a reader over the buffered DataSet
        /// is returned.
        /// </summary>
        public IDataReader StudentMedicationPrep(int loggedInUserId, int id, IStudentMedication medication)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medication_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(cmd, "@student_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@medication_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@medication_location_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@dosage", DbType.String, 30);
                _db.AddOutParameter(cmd, "@dosage_frequency_per_day", DbType.Int32, 4);
                // Sent as a one-byte value and read back as the StudentMedicationDosageFrequencies
                // enum.
                _db.AddOutParameter(cmd, "@dosage_frequency_code", DbType.Byte, 1);
                _db.AddOutParameter(cmd, "@dosage_monday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_tuesday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_wednesday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_thursday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_friday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_saturday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_sunday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@start", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@end", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@notes", DbType.String, 3840);
                // Size -1 means no length limit, so the comma-separated id lists are never cut
                // short.
                _db.AddOutParameter(cmd, "@allergies", DbType.String, -1);
                _db.AddOutParameter(cmd, "@conditions", DbType.String, -1);
                var resultSet = _db.ExecuteDataSet(cmd);
                medication.StudentId = _db.GetParameterValueOrDefault<int>(cmd, "@student_id");
                medication.MedicationId = _db.GetParameterValueOrDefault<int>(cmd, "@medication_id");
                medication.MedicationLocationId = _db.GetParameterValueOrDefault<int>(cmd, "@medication_location_id");
                medication.Dosage = _db.GetParameterValueOrDefault<string>(cmd, "@dosage");
                // Read as nullable, so a schedule with no per-day count stays null rather than
                // becoming 0.
                medication.DosageFrequencyPerDay = _db.GetParameterValueOrDefault<int?>(cmd, "@dosage_frequency_per_day");
                medication.DosageFrequencyCode = _db.GetParameterValueOrDefault<cEnum.StudentMedicationDosageFrequencies>(cmd, "@dosage_frequency_code");
                medication.DosageMonday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_monday");
                medication.DosageTuesday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_tuesday");
                medication.DosageWednesday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_wednesday");
                medication.DosageThursday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_thursday");
                medication.DosageFriday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_friday");
                medication.DosageSaturday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_saturday");
                medication.DosageSunday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_sunday");
                medication.Start = _db.GetParameterValueOrDefault<DateTime>(cmd, "@start");
                // End is nullable while Start is not, so a medication with no stop date keeps End
                // as null.
                medication.End = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@end");
                medication.NotesEncrypted = _db.GetParameterValueOrDefault<string>(cmd, "@notes");
                // Allergy ids come back as one comma-separated string. For example, "4, 17,9"
                // splits into "4", " 17" and "9", and each piece is trimmed and parsed, giving the
                // list 4, 17, 9.
                var allergyListString = _db.GetParameterValueOrDefault<string>(cmd, "@allergies");
                // On a null or empty string the Allergies property is left as it was on the
                // object, not reset. Any piece that is not a whole number, including an empty
                // piece such as the middle of "4,,9", makes Int32.Parse throw FormatException, and
                // the method exits before Id is set.
                if (!String.IsNullOrEmpty(allergyListString))
                {
                    medication.Allergies = allergyListString.Split(',').Select(x => Int32.Parse(x.Trim())).ToList();
                }
                // Conditions use the same parsing and the same empty-string rule as allergies.
                var conditionListString = _db.GetParameterValueOrDefault<string>(cmd, "@conditions");
                if (!String.IsNullOrEmpty(conditionListString))
                {
                    medication.Conditions = conditionListString.Split(',').Select(x => Int32.Parse(x.Trim())).ToList();
                }
                // Id is assigned from the argument last, after all output values have been copied.
                medication.Id = id;
                return resultSet.CreateDataReader();
            }
        }

        /// <summary>
        /// Looks up the student's current record for one medication and fills the object's Id,
        /// location, dosage and weekly schedule. Unlike StudentMedicationPrep, it leaves StudentId,
        /// MedicationId, dates, notes, allergies and conditions untouched, and it returns no rows.
        /// </summary>
        public void StudentMedicationCurrentPrep(int loggedInUserId, int studentId, int medicationId, IStudentMedication medication)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medication_current_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);
                _db.AddInParameter(cmd, "@medication_id", DbType.Int32, medicationId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(cmd, "@student_medication_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@medication_location_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@dosage", DbType.String, 30);
                _db.AddOutParameter(cmd, "@dosage_frequency_per_day", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@dosage_frequency_code", DbType.Byte, 1);
                _db.AddOutParameter(cmd, "@dosage_monday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_tuesday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_wednesday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_thursday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_friday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_saturday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_sunday", DbType.Boolean, 1);
                _db.ExecuteNonQuery(cmd);
                // The student medication row id becomes medication.Id, so a following
                // StudentMedicationSave on this object sends that id as @id.
                medication.Id = _db.GetParameterValueOrDefault<int>(cmd, "@student_medication_id");
                medication.MedicationLocationId = _db.GetParameterValueOrDefault<int>(cmd, "@medication_location_id");
                medication.Dosage = _db.GetParameterValueOrDefault<string>(cmd, "@dosage");
                medication.DosageFrequencyPerDay = _db.GetParameterValueOrDefault<int?>(cmd, "@dosage_frequency_per_day");
                medication.DosageFrequencyCode = _db.GetParameterValueOrDefault<cEnum.StudentMedicationDosageFrequencies>(cmd, "@dosage_frequency_code");
                medication.DosageMonday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_monday");
                medication.DosageTuesday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_tuesday");
                medication.DosageWednesday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_wednesday");
                medication.DosageThursday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_thursday");
                medication.DosageFriday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_friday");
                medication.DosageSaturday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_saturday");
                medication.DosageSunday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_sunday");
            }
        }

        public int StudentMedicationSave(int loggedInUserId, IStudentMedication medication)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medication_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, medication.Id);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, medication.StudentId);
                _db.AddInParameter(cmd, "@medication_id", DbType.Int32, medication.MedicationId);
                _db.AddInParameter(cmd, "@medication_location_id", DbType.Int32, medication.MedicationLocationId);
                _db.AddInParameter(cmd, "@dosage", DbType.String, medication.Dosage);
                _db.AddInParameter(cmd, "@dosage_frequency_per_day", DbType.String, medication.DosageFrequencyPerDay);
                _db.AddInParameter(cmd, "@dosage_frequency_code", DbType.Int32, medication.DosageFrequencyCode);
                // Seven flags record which weekdays the dose applies to; they match the seven
                // outputs the prep methods read back.
                _db.AddInParameter(cmd, "@dosage_monday", DbType.Boolean, medication.DosageMonday);
                _db.AddInParameter(cmd, "@dosage_tuesday", DbType.Boolean, medication.DosageTuesday);
                _db.AddInParameter(cmd, "@dosage_wednesday", DbType.Boolean, medication.DosageWednesday);
                _db.AddInParameter(cmd, "@dosage_thursday", DbType.Boolean, medication.DosageThursday);
                _db.AddInParameter(cmd, "@dosage_friday", DbType.Boolean, medication.DosageFriday);
                _db.AddInParameter(cmd, "@dosage_saturday", DbType.Boolean, medication.DosageSaturday);
                _db.AddInParameter(cmd, "@dosage_sunday", DbType.Boolean, medication.DosageSunday);
                _db.AddInParameter(cmd, "@start", DbType.Date, medication.Start);
                _db.AddInParameter(cmd, "@end", DbType.Date, medication.End);
                _db.AddInParameter(cmd, "@notes", DbType.String, medication.NotesEncrypted);
                // Allergy and condition id lists are flattened with ConvertToCommaSepString. This
                // is the counterpart of the comma splitting in StudentMedicationPrep, so ids saved
                // here come back through that parsing.
                _db.AddInParameter(cmd, "@allergies", DbType.String, medication.Allergies.ConvertToCommaSepString());
                _db.AddInParameter(cmd, "@conditions", DbType.String, medication.Conditions.ConvertToCommaSepString());
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // The security list is passed as an XML string, so access entries are saved in the
                // same call as the medication.
                _db.AddInParameter(cmd, "@security_xml", DbType.String, medication.SecurityListXml);
                _db.ExecuteNonQuery(cmd);
                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }

        /// <summary>
        /// Deletes a medication row by SchoolId and medication.Id only and always returns 0.
        /// </summary>
        public int StudentMedicationDelete(int loggedInUserId, IStudentMedication medication)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medication_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, medication.Id);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
                return 0;
            }
        }

        #endregion

        #region Medical Visit Management

        /// <summary>
        /// Returns an open reader over one student's visits; the caller is responsible for
        /// disposing it.
        /// </summary>
        public IDataReader MedicalVisitList(int loggedInUserId, int studentId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.medical_visit_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Works like MedicalVisitList but is not limited to one student, so only the school and
        /// user are sent.
        /// </summary>
        public IDataReader MedicalVisitListToday(int loggedInUserId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.medical_visit_list_today"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Returns the frequent-visit rows and, through schoolYearLabel, a school year label the
        /// procedure reports alongside them. The DataSet buffers the rows, so the output label can
        /// be read before the reader is handed back.
        /// </summary>
        public IDataReader MedicalVisitListFrequent(int loggedInUserId, out string schoolYearLabel)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.medical_visit_list_frequent"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // Up to 15 characters come back for the label.
                _db.AddOutParameter(cmd, "@school_year_label", DbType.String, 15);
                var ds = _db.ExecuteDataSet(cmd);
                schoolYearLabel = _db.GetParameterValueOrDefault<string>(cmd, "@school_year_label");
                return ds.CreateDataReader();
            }
        }

        /// <summary>
        /// Loads one visit into the passed-in object and returns any further rows the procedure
        /// produces. Lookup fields such as type, screening, injury and medication come back as
        /// description strings. This method never sets the id properties that MedicalVisitAdd
        /// sends, so a visit loaded here does not carry those ids.
        /// </summary>
        public IDataReader MedicalVisitGet(int loggedInUserId, int id, IMedicalVisit visit)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.medical_visit_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(cmd, "@student_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@student_name", DbType.String, 100);
                _db.AddOutParameter(cmd, "@date", DbType.Date, 4);
                // The cast reaches the SQL Server-specific SqlDatabase so the two time outputs can
                // use SqlDbType.Time; it throws InvalidCastException if the wrapped database is
                // any other kind.
                var sqlDb = (SqlDatabase)_db.Database;
                sqlDb.AddOutParameter(cmd, "@time_in", SqlDbType.Time, 3);
                sqlDb.AddOutParameter(cmd, "@time_out", SqlDbType.Time, 3);
                _db.AddOutParameter(cmd, "@medical_visit_type", DbType.String, 50);
                _db.AddOutParameter(cmd, "@visit_reasons", DbType.String, -1);
                _db.AddOutParameter(cmd, "@medical_visit_outcome_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@medical_visit_screening", DbType.String, 50);
                _db.AddOutParameter(cmd, "@medical_visit_injury", DbType.String, 50);
                _db.AddOutParameter(cmd, "@medical_visit_injury_severity", DbType.String, 50);
                _db.AddOutParameter(cmd, "@medical_allergy_condition", DbType.String, 50);
                _db.AddOutParameter(cmd, "@assessment", DbType.String, 3840);
                _db.AddOutParameter(cmd, "@intervention", DbType.String, 3840);
                _db.AddOutParameter(cmd, "@notes", DbType.String, 3840);
                _db.AddOutParameter(cmd, "@medication", DbType.String, 50);
                _db.AddOutParameter(cmd, "@added_by", DbType.String, 100);
                var ds = _db.ExecuteDataSet(cmd);
                visit.StudentId = _db.GetParameterValueOrDefault<int>(cmd, "@student_id");
                visit.StudentName = _db.GetParameterValueOrDefault<string>(cmd, "@student_name");
                visit.Date = _db.GetParameterValueOrDefault<DateTime>(cmd, "@date");
                // TimeIn is read as a plain TimeSpan while TimeOut is nullable, so a missing
                // departure time stays null.
                visit.TimeIn = _db.GetParameterValueOrDefault<TimeSpan>(cmd, "@time_in");
                visit.TimeOut = _db.GetParameterValueOrDefault<TimeSpan?>(cmd, "@time_out");
                visit.MedicalVisitType = _db.GetParameterValueOrDefault<string>(cmd, "@medical_visit_type");
                // Reasons arrive as one description string, unlike the VisitReasons id list that
                // MedicalVisitAdd sends.
                visit.VisitReasonDescriptions = _db.GetParameterValueOrDefault<string>(cmd, "@visit_reasons");
                visit.MedicalVisitOutcomeId = _db.GetParameterValueOrDefault<int?>(cmd, "@medical_visit_outcome_id");
                visit.MedicalVisitScreening = _db.GetParameterValueOrDefault<string>(cmd, "@medical_visit_screening");
                visit.MedicalVisitInjury = _db.GetParameterValueOrDefault<string>(cmd, "@medical_visit_injury");
                visit.MedicalVisitInjurySeverity = _db.GetParameterValueOrDefault<string>(cmd, "@medical_visit_injury_severity");
                visit.MedicalAllergyCondition = _db.GetParameterValueOrDefault<string>(cmd, "@medical_allergy_condition");
                visit.AssessmentEncrypted = _db.GetParameterValueOrDefault<string>(cmd, "@assessment");
                visit.InterventionEncrypted = _db.GetParameterValueOrDefault<string>(cmd, "@intervention");
                visit.NotesEncrypted = _db.GetParameterValueOrDefault<string>(cmd, "@notes");
                visit.Medication = _db.GetParameterValueOrDefault<string>(cmd, "@medication");
                visit.AddedBy = _db.GetParameterValueOrDefault<string>(cmd, "@added_by");
                // Id is set from the argument after the outputs are copied.
                visit.Id = id;
                return ds.CreateDataReader();
            }
        }

        public int MedicalVisitAdd(int loggedInUserId, IMedicalVisit visit)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.medical_visit_add"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, visit.Id);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, visit.StudentId);
                _db.AddInParameter(cmd, "@date", DbType.Date, visit.Date);
                // Times go through SqlDatabase with SqlDbType.Time for the same reason as in
                // MedicalVisitGet.
                var sqlDb = (SqlDatabase)_db.Database;
                sqlDb.AddInParameter(cmd, "@time_in", SqlDbType.Time, visit.TimeIn);
                sqlDb.AddInParameter(cmd, "@time_out", SqlDbType.Time, visit.TimeOut);
                // Reason ids are sent as one comma-separated string built by
                // ConvertToCommaSepString.
                _db.AddInParameter(cmd, "@visit_reasons", DbType.String, visit.VisitReasons.ConvertToCommaSepString());
                _db.AddInParameter(cmd, "@medical_visit_outcome_id", DbType.Int32, visit.MedicalVisitOutcomeId);
                _db.AddInParameter(cmd, "@medical_visit_screening_id", DbType.Int32, visit.MedicalVisitScreeningId);
                _db.AddInParameter(cmd, "@medical_visit_injury_id", DbType.Int32, visit.MedicalVisitInjuryId);
                _db.AddInParameter(cmd, "@medical_visit_injury_severity_id", DbType.Int32, visit.MedicalVisitInjurySeverityId);
                _db.AddInParameter(cmd, "@medical_allergy_id", DbType.Int32, visit.MedicalAllergyId);
                _db.AddInParameter(cmd, "@medical_condition_id", DbType.Int32, visit.MedicalConditionId);
                _db.AddInParameter(cmd, "@assessment", DbType.String, visit.AssessmentEncrypted);
                _db.AddInParameter(cmd, "@intervention", DbType.String, visit.InterventionEncrypted);
                _db.AddInParameter(cmd, "@notes", DbType.String, visit.NotesEncrypted);
                _db.AddInParameter(cmd, "@medication_id", DbType.Int32, visit.MedicationId);
                // The Invalid flag is stored with the row; no method in this code deletes a visit.
                _db.AddInParameter(cmd, "@invalid", DbType.Boolean, visit.Invalid);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }

        public int MedicalVisitNoteAdd(int loggedInUserId, IMedicalVisitNote medicalVisitNote)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.medical_visit_note_add"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, medicalVisitNote.Id);
                _db.AddInParameter(cmd, "@medical_visit_id", DbType.Int32, medicalVisitNote.MedicalVisitId);
                var sqlDb = (SqlDatabase)_db.Database;
                // TimeOut uses SqlDbType.Time through SqlDatabase, like the visit methods, and the
                // same cast rule applies.
                sqlDb.AddInParameter(cmd, "@time_out", SqlDbType.Time, medicalVisitNote.TimeOut);
                _db.AddInParameter(cmd, "@medical_visit_outcome_id", DbType.Int32, medicalVisitNote.MedicalVisitOutcomeId);
                _db.AddInParameter(cmd, "@notes", DbType.String, medicalVisitNote.NotesEncrypted);
                _db.AddInParameter(cmd, "@invalid", DbType.Boolean, medicalVisitNote.Invalid);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }

        #endregion

        public IDataReader StudentMedicalNoteList(int studentId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.student_medical_note_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_id", DbType.Int32, studentId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public void StudentMedicalNotePrep(int noteId, IStudentMedicalNote note)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.student_medical_note_prep"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, noteId);
                _db.AddOutParameter(dbCommand, "@student_id", DbType.Int32, 4);
                _db.AddOutParameter(dbCommand, "@medical_note_type_id", DbType.Int32, 4);
                _db.AddOutParameter(dbCommand, "@date", DbType.Date, 4);
                _db.AddOutParameter(dbCommand, "@title", DbType.String, 256);
                _db.AddOutParameter(dbCommand, "@comments", DbType.String, 3840);
                _db.AddOutParameter(dbCommand, "@description", DbType.String, 3840);
                _db.AddOutParameter(dbCommand, "@last_modify_user_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                note.StudentId = _db.GetParameterValueOrDefault<int>(dbCommand, "@student_id");
                note.MedicalNoteTypeId = _db.GetParameterValueOrDefault<int>(dbCommand, "@medical_note_type_id");
                note.Date = _db.GetParameterValueOrDefault<DateTime>(dbCommand, "@date");
                note.TitleEncrypted = _db.GetParameterValueOrDefault<string>(dbCommand, "@title");
                note.CommentsEncrypted = _db.GetParameterValueOrDefault<string>(dbCommand, "@comments");
                note.DescriptionEncrypted = _db.GetParameterValueOrDefault<string>(dbCommand, "@description");
                note.last_modify_user_id = _db.GetParameterValueOrDefault<int?>(dbCommand, "@last_modify_user_id");
                note.Id = noteId;
            }
        }

        public IDataReader StudentMedicalHistoryList(int studentId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.student_medical_history_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_id", DbType.Int32, studentId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public void StudentMedicalHistoryPrep(int historyId, IStudentMedicalHistory history)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.student_medical_history_prep"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, historyId);
                _db.AddOutParameter(dbCommand, "@student_id", DbType.Int32, 4);
                _db.AddOutParameter(dbCommand, "@medical_history_category_id", DbType.Int32, 4);
                _db.AddOutParameter(dbCommand, "@date", DbType.Date, 4);
                _db.AddOutParameter(dbCommand, "@comments", DbType.String, 3840);
                _db.AddOutParameter(dbCommand, "@description", DbType.String, 3840);
                _db.AddOutParameter(dbCommand, "@last_modify_user_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                history.StudentId = _db.GetParameterValueOrDefault<int>(dbCommand, "@student_id");
                history.MedicalHistoryCategoryId = _db.GetParameterValueOrDefault<int>(dbCommand, "@medical_history_category_id");
                history.Date = _db.GetParameterValueOrDefault<DateTime>(dbCommand, "@date");
                history.CommentsEncrypted = _db.GetParameterValueOrDefault<string>(dbCommand, "@comments");
                history.DescriptionEncrypted = _db.GetParameterValueOrDefault<string>(dbCommand, "@description");
                history.last_modify_user_id = _db.GetParameterValueOrDefault<int?>(dbCommand, "@last_modify_user_id");
                history.Id = historyId;
            }
        }

        public IDataReader StudentMedicalAllergyList(int studentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medical_allergy_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);

                return _db.ExecuteReader(cmd);

            }
        }

        public void StudentMedicalAllergyPrep(int id, IStudentMedicalAllergy allergy)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medical_allergy_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddOutParameter(cmd, "@student_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@medical_allergy_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@start", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@end", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@notes", DbType.String, 3840);
                _db.AddOutParameter(cmd, "@reaction", DbType.String, 3840);
                _db.AddOutParameter(cmd, "@minor_treatment", DbType.String, 3840);
                _db.AddOutParameter(cmd, "@major_treatment", DbType.String, 3840);
                _db.AddOutParameter(cmd, "@last_modify_user_id", DbType.Int32, 4);
                _db.ExecuteReader(cmd).Close();
                
                allergy.StudentId = _db.GetParameterValueOrDefault<int>(cmd, "@student_id");
                allergy.MedicalAllergyId = _db.GetParameterValueOrDefault<int>(cmd, "@medical_allergy_id");
                allergy.Start = _db.GetParameterValueOrDefault<DateTime>(cmd, "@start");
                allergy.End = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@end");
                allergy.NotesEncrypted = _db.GetParameterValueOrDefault<string>(cmd, "@notes");
                allergy.ReactionEncrypted = _db.GetParameterValueOrDefault<string>(cmd, "@reaction");
                allergy.MinorTreatmentEncrypted = _db.GetParameterValueOrDefault<string>(cmd, "@minor_treatment");
                allergy.MajorTreatmentEncrypted = _db.GetParameterValueOrDefault<string>(cmd, "@major_treatment");
                allergy.last_modify_user_id = _db.GetParameterValueOrDefault<int?>(cmd, "@last_modify_user_id");
                allergy.Id = id;

            }

        }

        public IDataReader StudentMedicalConditionList(int studentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medical_condition_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);

                return _db.ExecuteReader(cmd);

            }
        }

        public void StudentMedicalConditionPrep(int id, IStudentMedicalCondition condition)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medical_condition_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddOutParameter(cmd, "@student_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@medical_condition_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@start", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@end", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@notes", DbType.String, 3840);
                _db.AddOutParameter(cmd, "@last_modify_user_id", DbType.Int32, 4);
                _db.ExecuteReader(cmd).Close();

                condition.StudentId = _db.GetParameterValueOrDefault<int>(cmd, "@student_id");
                condition.MedicalConditionId = _db.GetParameterValueOrDefault<int>(cmd, "@medical_condition_id");
                condition.Start = _db.GetParameterValueOrDefault<DateTime>(cmd, "@start");
                condition.End = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@end");
                condition.NotesEncrypted = _db.GetParameterValueOrDefault<string>(cmd, "@notes");
                condition.last_modify_user_id = _db.GetParameterValueOrDefault<int?>(cmd, "@last_modify_user_id");
                condition.Id = id;

            }

        }

        public IDataReader StudentMedicationList(int studentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medication_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);

                return _db.ExecuteReader(cmd);

            }
        }

        public void StudentMedicationPrep(int id, IStudentMedication medication)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medication_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddOutParameter(cmd, "@student_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@medication_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@medication_location_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@dosage", DbType.String, 30);
                _db.AddOutParameter(cmd, "@dosage_frequency_per_day", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@dosage_frequency_code", DbType.Int32, 1);
                _db.AddOutParameter(cmd, "@dosage_monday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_tuesday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_wednesday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_thursday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_friday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_saturday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@dosage_sunday", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@start", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@end", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@notes", DbType.String, 3840);
                _db.AddOutParameter(cmd, "@allergies", DbType.String, -1);
                _db.AddOutParameter(cmd, "@conditions", DbType.String, -1);
                _db.AddOutParameter(cmd, "@last_modify_user_id", DbType.Int32, 4);
                _db.ExecuteReader(cmd).Close();

                medication.StudentId = _db.GetParameterValueOrDefault<int>(cmd, "@student_id");
                medication.MedicationId = _db.GetParameterValueOrDefault<int>(cmd, "@medication_id");
                medication.MedicationLocationId = _db.GetParameterValueOrDefault<int>(cmd, "@medication_location_id");
                medication.Dosage = _db.GetParameterValueOrDefault<string>(cmd, "@dosage");
                medication.DosageFrequencyPerDay = _db.GetParameterValueOrDefault<int?>(cmd, "@dosage_frequency_per_day");
                medication.DosageFrequencyCode = _db.GetParameterValueOrDefault<cEnum.StudentMedicationDosageFrequencies>(cmd, "@dosage_frequency_code");
                medication.DosageMonday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_monday");
                medication.DosageTuesday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_tuesday");
                medication.DosageWednesday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_wednesday");
                medication.DosageThursday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_thursday");
                medication.DosageFriday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_friday");
                medication.DosageSaturday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_saturday");
                medication.DosageSunday = _db.GetParameterValueOrDefault<bool>(cmd, "@dosage_sunday");
                medication.Start = _db.GetParameterValueOrDefault<DateTime>(cmd, "@start");
                medication.End = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@end");
                medication.NotesEncrypted = _db.GetParameterValueOrDefault<string>(cmd, "@notes");
                string allergies = _db.GetParameterValueOrDefault<string>(cmd, "@allergies");
                if(!string.IsNullOrEmpty(allergies))
                    medication.Allergies = allergies.Split(',').Select(a => { return int.Parse(a.Trim()); }).ToList();
                string conditions = _db.GetParameterValueOrDefault<string>(cmd, "@conditions");
                if (!string.IsNullOrEmpty(conditions))
                    medication.Conditions = conditions.Split(',').Select(c => { return int.Parse(c.Trim()); }).ToList();
                medication.last_modify_user_id = _db.GetParameterValueOrDefault<int>(cmd, "@last_modify_user_id");
                medication.Id = id;

            }

        }

        public IDataReader MedicalVisitList(int studentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.medical_visit_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);

                return _db.ExecuteReader(cmd);

            }
        }

        public IDataReader MedicalVisitGet(int id, IMedicalVisit visit)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.medical_visit_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddOutParameter(cmd, "@student_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@student_name", DbType.String, 100);
                _db.AddOutParameter(cmd, "@date", DbType.Date, 4);           
                ((SqlDatabase)_db.Database).AddOutParameter(cmd, "@time_in", SqlDbType.Time, 3);
                ((SqlDatabase)_db.Database).AddOutParameter(cmd, "@time_out", SqlDbType.Time, 3);
                _db.AddOutParameter(cmd, "@medical_visit_type", DbType.String, 50);
                _db.AddOutParameter(cmd, "@medical_visit_reason", DbType.String, 50);
                _db.AddOutParameter(cmd, "@medical_visit_outcome", DbType.String, 50);
                _db.AddOutParameter(cmd, "@medical_visit_screening", DbType.String, 50);
                _db.AddOutParameter(cmd, "@assessment", DbType.String, 3840);
                _db.AddOutParameter(cmd, "@intervention", DbType.String, 3840);
                _db.AddOutParameter(cmd, "@notes", DbType.String, 3840);
                _db.AddOutParameter(cmd, "@medication", DbType.String, 50);
                _db.AddOutParameter(cmd, "@added_by", DbType.String, 100);

                DataSet list = _db.ExecuteDataSet(cmd);

                visit.StudentId = _db.GetParameterValueOrDefault<int>(cmd, "@student_id");
                visit.StudentName = _db.GetParameterValueOrDefault<string>(cmd, "@student_name");
                visit.Date = _db.GetParameterValueOrDefault<DateTime>(cmd, "@date");
                visit.TimeIn = _db.GetParameterValueOrDefault<TimeSpan>(cmd, "@time_in");
                visit.TimeOut = _db.GetParameterValueOrDefault<TimeSpan>(cmd, "@time_out");
                visit.MedicalVisitType = _db.GetParameterValueOrDefault<string>(cmd, "@medical_visit_type");
                visit.MedicalVisitReason = _db.GetParameterValueOrDefault<string>(cmd, "@medical_visit_reason");
                visit.MedicalVisitOutcome = _db.GetParameterValueOrDefault<string>(cmd, "@medical_visit_outcome");
                visit.MedicalVisitScreening = _db.GetParameterValueOrDefault<string>(cmd, "@medical_visit_screening");
                visit.AssessmentEncrypted = _db.GetParameterValueOrDefault<string>(cmd, "@assessment");
                visit.InterventionEncrypted = _db.GetParameterValueOrDefault<string>(cmd, "@intervention");
                visit.NotesEncrypted = _db.GetParameterValueOrDefault<string>(cmd, "@notes");
                visit.Medication = _db.GetParameterValueOrDefault<string>(cmd, "@medication");
                visit.AddedBy = _db.GetParameterValueOrDefault<string>(cmd, "@added_by");
                visit.Id = id;

                return list.CreateDataReader();


            }

        }
    }

    #endregion
}
