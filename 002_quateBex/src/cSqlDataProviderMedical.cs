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

        public IDataReader StudentMedicalAllergyList(int studentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medical_allergy_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);

                return _db.ExecuteReader(cmd);

            }
        }
        #endregion

        #region To Prepare the allergy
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
        #endregion

        #region To Save the allergy
        public int StudentMedicalAllergySave(int loggedInUser, IStudentMedicalAllergy allergy)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medical_allergy_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, allergy.StudentId);
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, allergy.Id);
                _db.AddInParameter(cmd, "@medical_allergy_id", DbType.Int32, allergy.MedicalAllergyId);
                _db.AddInParameter(cmd, "@start", DbType.Date, allergy.Start);
                _db.AddInParameter(cmd, "@end", DbType.Date, allergy.End);
                _db.AddInParameter(cmd, "@notes", DbType.String, allergy.NotesEncrypted);
                _db.AddInParameter(cmd, "@reaction", DbType.String, allergy.ReactionEncrypted);
                _db.AddInParameter(cmd, "@minor_treatment", DbType.String, allergy.MinorTreatmentEncrypted);
                _db.AddInParameter(cmd, "@major_treatment", DbType.String, allergy.MajorTreatmentEncrypted);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                _db.ExecuteNonQuery(cmd);                

                return _db.GetParameterValueOrDefault<int>(cmd, "@id");

            }
        }
        #endregion

        #region To Delete the allergy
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
        public IDataReader StudentMedicalConditionList(int studentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medical_condition_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);

                return _db.ExecuteReader(cmd);

            }
        }
        #endregion

        #region To Prepare Medical Condition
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
        public IDataReader StudentMedicationList(int studentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.student_medication_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);

                return _db.ExecuteReader(cmd);

            }
        }
        #endregion

        #region To Prepare Student Medicine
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
                medication.DosageFrequencyCode = _db.GetParameterValueOrDefault<int>(cmd, "@dosage_frequency_code");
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
                _db.AddInParameter(cmd, "@dosage_frequency_per_day", DbType.String, medication.DosageFrequencyPerDay);
                _db.AddInParameter(cmd, "@dosage_frequency_code", DbType.Int32, medication.DosageFrequencyCode);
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
                _db.AddInParameter(cmd, "@allergies", DbType.String, cNull.ConvertToCommaSepString(medication.Allergies));
                _db.AddInParameter(cmd, "@conditions", DbType.String, cNull.ConvertToCommaSepString(medication.Conditions));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                
                _db.ExecuteNonQuery(cmd);

                return _db.GetParameterValueOrDefault<int>(cmd, "@id");

            }
        }
        #endregion

        #region To Delete Student Medicine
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
        public IDataReader MedicalVisitList(int studentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.medical_visit_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);

                return _db.ExecuteReader(cmd);

            }
        }
        #endregion

        #region To Get Student Medical Visit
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
        #endregion
    }
}
