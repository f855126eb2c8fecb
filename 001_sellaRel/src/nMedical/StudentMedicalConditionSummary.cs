/*
 * Builds the list of conditions shown for one student, with decrypted notes and their linked
 * medications. One provider call returns two result sets. The first holds the conditions, and the
 * second holds medications that each point back to a condition by id. Notes are decrypted with the
 * StudentMedicalCondition key and a salt built once from the school, the student and the same
 * label used when encrypting. Each medication is then attached to the condition whose Id matches.
 */
using sellaRel.nTools;
using quateBex;
using System;
using System.Collections.Generic;
using System.Linq;

namespace sellaRel.nMedical
{
    public class StudentMedicalConditionSummary
    {
        [DALColumn("id")]
        public int Id { get; set; }

        [DALColumn("medical_condition_id")]
        public int MedicalConditionId { get; set; }

        [DALColumn("medical_condition")]
        public string MedicalCondition { get; set; }

        [DALColumn("start")]
        public DateTime Start { get; set; }

        [DALColumn("end")]
        public DateTime? End { get; set; }

        /// <summary>
        /// Has no column mapping. It is filled only after loading, from NotesEncrypted.
        /// </summary>
        public string NotesDecrypted { get; set; }
        [DALColumn("notes")]
        public string NotesEncrypted { get; set; }

        [DALColumn("hasdetails")]
        public bool HasDetails { get; set; }

        /// <summary>
        /// Stays null for a condition that has no medication rows, rather than becoming an empty
        /// list.
        /// </summary>
        public List<Medication> Medications { get; set; }

        public static List<StudentMedicalConditionSummary> StudentMedicalConditionList(int schoolId, int studentId, int loggedInUserId)
        {
            using (System.Data.IDataReader reader = ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).StudentMedicalConditionList(loggedInUserId, studentId))
            {
                cList<StudentMedicalConditionSummary> list = cCBO.FillList<StudentMedicalConditionSummary>(reader, false);
                if (list != null)
                {
                    //Decrypt notes
                    byte[] key = StudentMedicalCondition.KEY;
                    // One salt serves every row because all rows belong to the same school and
                    // student. Its label must equal the one in
                    // StudentMedicalCondition.NotesEncrypted.
                    byte[] salt = MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalCondition.Notes");
                    foreach (var item in list)
                    {
                        if (!string.IsNullOrEmpty(item.NotesEncrypted))
                        {
                            item.NotesDecrypted = cEncryption.DecryptRJ256(item.NotesEncrypted, key, salt);
                        }
                        else
                        {
                            item.NotesDecrypted = null;
                        }
                    }


                    //Get any existing medications associated - two result sets. 1. Get Conditions 2. Get medications. Link data together here
                    reader.NextResult();
                    List<Medication> medications = cCBO.FillList<Medication>(reader, false);
                    foreach (Medication med in medications)
                    {

                        // A linear search for each medication. For example, if the medication rows
                        // point to conditions 7 and 9 while the list holds ids 7 and 8, the row
                        // for 9 finds no match and is dropped.
                        StudentMedicalConditionSummary existing = list.FirstOrDefault(b => b.Id == med.StudentMedicalConditionId);
                        if (existing != null)
                        {
                            // The list is created only when the first matching medication arrives.
                            if(existing.Medications == null) existing.Medications = new List<Medication>();
                            existing.Medications.Add(med);
                        }
                    }
                    
                }
                return list;
            }
        }

        /// <summary>
        /// One row from the second result set. StudentMedicalConditionId is the only link back to
        /// its summary.
        /// </summary>
        public class Medication
        {
            [DALColumn("student_medical_condition_id")]
            public int StudentMedicalConditionId { get; set; }
            [DALColumn("medication_id")]
            public int MedicationId { get; set; }
            [DALColumn("description")]
            public string Description { get; set; }
            [DALColumn("location")]
            public string Location { get; set; }
        }
    }
}
