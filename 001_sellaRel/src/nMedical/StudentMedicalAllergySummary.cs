/*
 * Lists a student's allergies with their medications from one data reader holding two result sets.
 * The first set fills the allergy rows, whose encrypted notes are then decrypted in place. The
 * second set holds medications, and each one is attached to the allergy whose Id matches. Notes
 * are decrypted with StudentMedicalAllergy's key and a salt built from school, student and the
 * label "StudentMedicalAllergy.Notes", which must match the values used when the notes were
 * encrypted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using quateBex;
using quateBex.nBusObjInterfaces;

using sellaRel.nTools;

namespace sellaRel.nMedical
{
    /// <summary>
    /// Container for a Student Medical Allergy Summary
    /// </summary>
    public class StudentMedicalAllergySummary
    
    {
        #region Public Data Members

        /// <summary>
        /// Id of Student Allergy
        /// </summary>
        [DALColumn("id")]
        public int Id { get; set; }

        /// <summary>
        /// Id of Allergy
        /// </summary>
        [DALColumn("medical_allergy_id")]
        public int MedicalAllergyId { get; set; }

        /// <summary>
        /// Name of Allergy
        /// </summary>
        [DALColumn("medical_allergy")]
        public string MedicalAllergy { get; set; }

        /// <summary>
        /// Start Date Of Allergy
        /// </summary>
        [DALColumn("start")]
        public DateTime Start { get; set; }

        /// <summary>
        /// End Date of Allergy
        /// </summary>
        [DALColumn("end")]
        public DateTime? End { get; set; }

        /// <summary>
        /// Notes about Allergy (decypted)
        /// </summary>
        public string NotesDecrypted { get; set; }
        /// <summary>
        /// Notes about Allergy (encrypted)
        /// </summary>
        [DALColumn("notes")]
        public string NotesEncrypted { get; set; }

        /// <summary>
        /// Whether the allergy has details
        /// </summary>
        [DALColumn("hasdetails")]
        public bool HasDetails { get; set; }

        //list of medications for this allergy 
        public List<Medication> Medications { get; set; }

        #endregion
        /// <summary>
        /// A List of Allergies for a Student
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="studentId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static List<StudentMedicalAllergySummary> StudentMedicalAllergyList(int schoolId, int studentId, int loggedInUserId)
        {
            // The using block disposes the reader only after both result sets have been read.
            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).StudentMedicalAllergyList(loggedInUserId, studentId))
            {
                var list = cCBO.FillList<StudentMedicalAllergySummary>(dr);

                // When FillList returns null, the medication result set is never read and null is
                // returned.
                if (list != null)
                {
                    //decrypt
                    byte[] cKey = StudentMedicalAllergy.KEY;
                    byte[] cSalt;
                    // One salt serves every row, because all rows share the same school and
                    // student.
                    cSalt = MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalAllergy.Notes");

                    foreach (var a in list)
                    {
                        // NotesDecrypted has no DALColumn, so it is filled only here; empty notes
                        // become null without a decrypt call.
                        if (!string.IsNullOrEmpty(a.NotesEncrypted))
                            a.NotesDecrypted = cEncryption.DecryptRJ256(a.NotesEncrypted, cKey, cSalt);
                        else
                            a.NotesDecrypted = null;
                    }

                    // Moves to the medication result set; without this call the reader stays on
                    // the finished first set and no medications are read.
                    dr.NextResult();
                    var medications = cCBO.FillList<Medication>(dr);

                    foreach (var result in medications)
                    {
                        // Linear search for each medication. For example, allergies with Id 4 and
                        // 9 plus medications for 4, 4 and 7 leave allergy 4 with two medications,
                        // allergy 9 with Medications still null, and the medication for 7 dropped.
                        var claz = list.FirstOrDefault(a => a.Id == result.StudentMedicalAllergyId);
                        if (claz != null)
                        {
                            // The list is created on first use, so allergies without medications
                            // keep null rather than an empty list, and callers must check for
                            // null.
                            if (claz.Medications == null) claz.Medications = new List<Medication>();
                            claz.Medications.Add(result);
                        }
                    }
                }
                return list;
                
            }
        }



        /// <summary>
        /// One medication row from the second result set; StudentMedicalAllergyId links it to the
        /// Id of an allergy in the list.
        /// </summary>
        public class Medication
        {
            [DALColumn("student_medical_allergy_id")]
            public int StudentMedicalAllergyId { get; set; }
            [DALColumn("medication_id")]
            public int MedicationId { get; set; }
            [DALColumn("description")]
            public string Description { get; set; }
            [DALColumn("location")]
            public string Location { get; set; }
        }
        


    }
}
