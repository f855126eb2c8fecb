/*
 * Builds a medical contact card for one class section from a single multi-result database read.
 * The first result set gives the students. Each later result set (parents, emergency phones,
 * emergency emails, allergies, conditions, medications) is attached to the matching student by
 * StudentId. The sets must be consumed in exactly this order because the reader only moves
 * forward. Allergy, condition and medication notes are decrypted with a per-category key and a
 * salt built from the school, the student and the notes field name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nTools;

namespace sellaRel.nMedical.ContactCard
{
    [DataContract]
    public class MedicalContactCard : IStudentMedicalContactCard
    {
        [DataMember]
        public String Title { get; set; }

        [DataMember]
        public String Duration { get; set; }

        [DataMember]
        public List<MedicalContactCardStudent> Students { get; set; }

        /// <summary>
        /// Returns a card whose Students list comes from the first result set. When that set is
        /// empty, the remaining sets are never read and no student gets any details. The card
        /// object itself is also passed into the provider call.
        /// </summary>
        public static MedicalContactCard Get(Int32 schoolId, Int32 sectionId, Int32 loggedInUserId)
        {
            MedicalContactCard contactCard = new MedicalContactCard();

            using (IDataReader reader = ((IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).StudentMedicalContactCardGet(loggedInUserId, sectionId, contactCard))
            {
                // Students are filled first because every later section matches its rows against
                // this list.
                contactCard.Students = cCBO.FillList<MedicalContactCardStudent>(reader, false);
                if (contactCard.Students.Any())
                {
                    // Moves to the parents result set; each NextResult below must follow the
                    // provider's result-set order or rows land in the wrong section.
                    reader.NextResult();
                    //Parents
                    MedicalContactCardStudent currentStudent = null;
                    cList<MedicalContactCardParent> parentList = cCBO.FillList<MedicalContactCardParent>(reader, false);
                    foreach (MedicalContactCardParent parent in parentList)
                    {
                        // currentStudent caches the last matched student, so the linear
                        // FirstOrDefault search only runs when StudentId changes. Rows grouped by
                        // student, e.g. ids 7,7,7,9, cost two searches instead of four; unsorted
                        // rows still attach correctly, just with more searches.
                        if (currentStudent == null || currentStudent.Id != parent.StudentId)
                        {
                            currentStudent = contactCard.Students.FirstOrDefault(s => s.Id == parent.StudentId);
                        }
                        // Rows whose StudentId is not among the section's students are dropped.
                        if (currentStudent != null)
                        {
                            // Lists are created lazily, so a student with no parent rows keeps
                            // Parents as null rather than an empty list.
                            if (currentStudent.Parents == null)
                                currentStudent.Parents = new List<MedicalContactCardParent>();
                            currentStudent.Parents.Add(parent);
                        }
                    }

                    //Emergency Contact Phones
                    currentStudent = null;
                    reader.NextResult();
                    // Phones and emails share one row type but come from separate result sets and
                    // go into separate lists.
                    cList<MedicalContactCardEmergencyContactPhoneEmail> phoneList = cCBO.FillList<MedicalContactCardEmergencyContactPhoneEmail>(reader, false);
                    foreach (MedicalContactCardEmergencyContactPhoneEmail phone in phoneList)
                    {
                        if (currentStudent == null || currentStudent.Id != phone.StudentId)
                        {
                            currentStudent = contactCard.Students.FirstOrDefault(s => s.Id == phone.StudentId);
                        }
                        if (currentStudent != null)
                        {
                            if (currentStudent.EmergencyContactPhones == null)
                                currentStudent.EmergencyContactPhones = new List<MedicalContactCardEmergencyContactPhoneEmail>();
                            currentStudent.EmergencyContactPhones.Add(phone);
                        }
                    }

                    //Emergency Contact Emails
                    currentStudent = null;
                    reader.NextResult();
                    cList<MedicalContactCardEmergencyContactPhoneEmail> emailList =
                        cCBO.FillList<MedicalContactCardEmergencyContactPhoneEmail>(reader, false);
                    foreach (MedicalContactCardEmergencyContactPhoneEmail email in emailList)
                    {
                        if (currentStudent == null || currentStudent.Id != email.StudentId)
                        {
                            currentStudent = contactCard.Students.FirstOrDefault(s => s.Id == email.StudentId);
                        }
                        if (currentStudent != null)
                        {
                            if (currentStudent.EmergencyContactEmails == null)
                                currentStudent.EmergencyContactEmails = new List<MedicalContactCardEmergencyContactPhoneEmail>();
                            currentStudent.EmergencyContactEmails.Add(email);
                        }
                    }

                    //Allergies
                    currentStudent = null;
                    reader.NextResult();
                    // KEY changes per category while SALT depends on the student and the field
                    // name, so both must belong to the row being decrypted.
                    Byte[] KEY = StudentMedicalAllergy.KEY;
                    Byte[] SALT = null;
                    cList<MedicalContactCardAllergyConditionMedication> allergiesList = cCBO.FillList<MedicalContactCardAllergyConditionMedication>(reader, false);
                    foreach (MedicalContactCardAllergyConditionMedication allergy in allergiesList)
                    {
                        if (currentStudent == null || currentStudent.Id != allergy.StudentId)
                        {
                            currentStudent = contactCard.Students.FirstOrDefault(s => s.Id == allergy.StudentId);
                            // The salt is regenerated only when the student changes. Resetting
                            // currentStudent to null before each section forces a new salt with
                            // this section's field name on the first row, instead of reusing the
                            // previous section's salt for the same student. It is computed even
                            // when the student is not found, but such rows are then skipped.
                            SALT = MedicalCommon.GenerateEncryptionSalt(schoolId, allergy.StudentId, "StudentMedicalAllergy.Notes");
                        }
                        if (currentStudent != null)
                        {
                            // Null or empty encrypted notes are not decrypted, leaving
                            // NotesDecrypted unset.
                            if (!String.IsNullOrEmpty(allergy.NotesEncrypted))
                                allergy.NotesDecrypted = cEncryption.DecryptRJ256(allergy.NotesEncrypted, KEY, SALT);
                            if (currentStudent.Allergies == null)
                                currentStudent.Allergies = new List<MedicalContactCardAllergyConditionMedication>();
                            currentStudent.Allergies.Add(allergy);
                        }
                    }

                    //Conditions
                    currentStudent = null;
                    reader.NextResult();
                    // SALT still holds the last allergy salt here but is always replaced on the
                    // first condition row because currentStudent was reset.
                    KEY = StudentMedicalCondition.KEY;
                    cList<MedicalContactCardAllergyConditionMedication> conditionsList = cCBO.FillList<MedicalContactCardAllergyConditionMedication>(reader, false);
                    foreach (MedicalContactCardAllergyConditionMedication condition in conditionsList)
                    {
                        if (currentStudent == null || currentStudent.Id != condition.StudentId)
                        {
                            currentStudent = contactCard.Students.FirstOrDefault(s => s.Id == condition.StudentId);
                            SALT = MedicalCommon.GenerateEncryptionSalt(schoolId, condition.StudentId, "StudentMedicalCondition.Notes");
                        }
                        if (currentStudent != null)
                        {
                            if (!String.IsNullOrEmpty(condition.NotesEncrypted))
                                condition.NotesDecrypted = cEncryption.DecryptRJ256(condition.NotesEncrypted, KEY, SALT);
                            if (currentStudent.Conditions == null)
                                currentStudent.Conditions = new List<MedicalContactCardAllergyConditionMedication>();
                            currentStudent.Conditions.Add(condition);
                        }
                    }

                    //Medications
                    currentStudent = null;
                    reader.NextResult();
                    // Medications use their own key and the StudentMedication.Notes salt label.
                    KEY = StudentMedication.KEY;
                    cList<MedicalContactCardAllergyConditionMedication> medicationsList = cCBO.FillList<MedicalContactCardAllergyConditionMedication>(reader, false);
                    foreach (MedicalContactCardAllergyConditionMedication medication in medicationsList)
                    {
                        if (currentStudent == null || currentStudent.Id != medication.StudentId)
                        {
                            currentStudent = contactCard.Students.FirstOrDefault(s => s.Id == medication.StudentId);
                            SALT = MedicalCommon.GenerateEncryptionSalt(schoolId, medication.StudentId, "StudentMedication.Notes");
                        }
                        if (currentStudent != null)
                        {
                            if (!String.IsNullOrEmpty(medication.NotesEncrypted))
                                medication.NotesDecrypted = cEncryption.DecryptRJ256(medication.NotesEncrypted, KEY, SALT);
                            if (currentStudent.Medications == null)
                                currentStudent.Medications = new List<MedicalContactCardAllergyConditionMedication>();
                            currentStudent.Medications.Add(medication);
                        }
                    }
                }
            }

            // If no students were found, the card is returned with an empty Students list.
            return contactCard;
        }
    }
}
