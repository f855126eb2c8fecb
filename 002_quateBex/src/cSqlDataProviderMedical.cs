/*
 * Saves and deletes a student's allergy, medical condition and medication records through stored
 * procedures, as one part of the SQL data provider. Each method builds a stored procedure command
 * from the shared _db object, adds the provider's SchoolId to it, runs it with ExecuteNonQuery and
 * disposes it when its using block ends. The save methods send the record's Id as an in/out
 * parameter and return the value left in @id after execution. The delete methods send only the
 * school and record ids and return 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.Common;
using System.Data.SqlClient;


using quateBex;
using quateBex.nDalInterfaces;

using quateBex.nBusObjInterfaces.nMedical;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProviderForMedical
    {
        #region To get Allergy list
        #endregion
        #region To Prepare the allergy
        #endregion

        #region To Save the allergy
        public int StudentMedicalAllergySave(int loggedInUser, IStudentMedicalAllergy allergy)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medical_allergy_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, allergy.StudentId);
                // @id is in/out, so allergy.Id is the value sent, and the value read after
                // execution may differ from it.
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, allergy.Id);
                _db.AddInParameter(cmd, "@medical_allergy_id", DbType.Int32, allergy.MedicalAllergyId);
                _db.AddInParameter(cmd, "@start", DbType.Date, allergy.Start);
                _db.AddInParameter(cmd, "@end", DbType.Date, allergy.End);
                // Notes, reaction and both treatments are taken from the properties named
                // Encrypted, and those are the values the procedure receives.
                _db.AddInParameter(cmd, "@notes", DbType.String, allergy.NotesEncrypted);
                _db.AddInParameter(cmd, "@reaction", DbType.String, allergy.ReactionEncrypted);
                _db.AddInParameter(cmd, "@minor_treatment", DbType.String, allergy.MinorTreatmentEncrypted);
                _db.AddInParameter(cmd, "@major_treatment", DbType.String, allergy.MajorTreatmentEncrypted);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                // This call must run before @id is read, because an output parameter's value is
                // filled in only after the command executes.
                _db.ExecuteNonQuery(cmd);                

                return _db.GetParameterValueOrDefault<int>(cmd, "@id");

            }
        }
        #endregion

        #region To Delete the allergy
        /// <summary>
        /// Only the school id and the allergy's Id are sent, so the allergy's other fields play no
        /// part. The return value is a constant 0 and tells nothing about how many rows were
        /// affected; a database error shows up as an exception from ExecuteNonQuery.
        /// </summary>
        public int StudentMedicalAllergyDelete(int loggedInUser, IStudentMedicalAllergy allergy)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medical_allergy_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, allergy.Id);
                

                _db.ExecuteNonQuery(cmd);

                return 0;

            }
        }
        #endregion
        #region To Get Medical Condition List
        #endregion
        #region To Prepare Medical Condition
        #endregion

        #region To Save Medical Condition
        public int StudentMedicalConditionSave(int loggedInUser,IStudentMedicalCondition condition)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medical_condition_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, condition.StudentId);
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, condition.Id);
                _db.AddInParameter(cmd, "@medical_condition_id", DbType.Int32, condition.MedicalConditionId);
                _db.AddInParameter(cmd, "@start", DbType.Date, condition.Start);
                _db.AddInParameter(cmd, "@end", DbType.Date, condition.End);
                _db.AddInParameter(cmd, "@notes", DbType.String, condition.NotesEncrypted);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                _db.ExecuteNonQuery(cmd);

                return _db.GetParameterValueOrDefault<int>(cmd, "@id");

            }
        }
        #endregion

        #region To Delete Medical Conditions
        /// <summary>
        /// Same as the allergy delete: only SchoolId and condition.Id are passed, and 0 is returned
        /// whatever the procedure did.
        /// </summary>
        public int StudentMedicalConditionDelete(int loggedInUser, IStudentMedicalCondition condition)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medical_condition_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, condition.Id);
                _db.ExecuteNonQuery(cmd);

                return 0;

            }
        }
        #endregion
        #region To Get Student Medicine List
        #endregion
        #region To Prepare Student Medicine
        #endregion

        #region To Save Student Medicine
        public int StudentMedicationSave(int loggedInUser, IStudentMedication medication)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medication_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, medication.Id);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, medication.StudentId);
                _db.AddInParameter(cmd, "@medication_id", DbType.Int32, medication.MedicationId);
                _db.AddInParameter(cmd, "@medication_location_id", DbType.Int32, medication.MedicationLocationId);
                _db.AddInParameter(cmd, "@dosage", DbType.String, medication.Dosage);
                // The per-day frequency is sent as a string, while the frequency code just below
                // it goes as an Int32.
                _db.AddInParameter(cmd, "@dosage_frequency_per_day", DbType.String, medication.DosageFrequencyPerDay);
                _db.AddInParameter(cmd, "@dosage_frequency_code", DbType.Int32, medication.DosageFrequencyCode);
                // The schedule is given as seven booleans, one for each weekday from Monday to
                // Sunday.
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
                // The Allergies and Conditions collections are each flattened by
                // cNull.ConvertToCommaSepString into one string parameter, so the procedure gets
                // both lists in a single call.
                _db.AddInParameter(cmd, "@allergies", DbType.String, cNull.ConvertToCommaSepString(medication.Allergies));
                _db.AddInParameter(cmd, "@conditions", DbType.String, cNull.ConvertToCommaSepString(medication.Conditions));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                
                _db.ExecuteNonQuery(cmd);

                // The returned id is the value of @id after execution, as in the other save
                // methods.
                return _db.GetParameterValueOrDefault<int>(cmd, "@id");

            }
        }
        #endregion

        #region To Delete Student Medicine
        /// <summary>
        /// Only SchoolId and medication.Id are sent, and the method returns 0 no matter what the
        /// procedure did.
        /// </summary>
        public int StudentMedicationDelete(int loggedInUser, IStudentMedication medication)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medication_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, medication.Id);
                _db.ExecuteNonQuery(cmd);

                return 0;

            }
        }
        #endregion
        #region To Get Student Medical Visit List
        #endregion
        #region To Get Student Medical Visit
        #endregion
    }
}
