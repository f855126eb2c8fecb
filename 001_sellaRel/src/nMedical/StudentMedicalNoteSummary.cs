/*
 * Lists a student's medical notes and decrypts their title, comments and description before
 * returning them. The provider's rows fill the encrypted properties through their DALColumn names.
 * Each non-empty cipher text is then decrypted with the StudentMedicalNote key and a salt built
 * from the school, the student and a per-field label, and written to the matching decrypted
 * property. Only the plain columns and the decrypted values are serialized.
 */
using sellaRel.nTools;
using quateBex;
using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nMedical
{
    [DataContract]
    public class StudentMedicalNoteSummary
    {
        [DataMember]
        [DALColumn("id")]
        public Nullable<int> Id { get; set; }

        [DataMember]
        [DALColumn("student_id")]
        public int StudentId { get; set; }

        [DataMember]
        [DALColumn("date")]
        public DateTime Date { get; set; }

        [DataMember]
        [DALColumn("medical_note_type_id")]
        public int MedicalNoteTypeId { get; set; }

        [DataMember]
        [DALColumn("medical_note_type_description")]
        public string MedicalNoteTypeDescription { get; set; }

        // These three fields hold the decrypted values of the encrypted columns below...
        [DataMember(Name = "Comments")]
        public string CommentsDecrypted { get; set; }

        [DataMember(Name = "Title")]
        public string TitleDecrypted { get; set; }

        [DataMember(Name = "Description")]
        public string DescriptionDecrypted { get; set; }

        /// <summary>
        /// The encrypted properties are filled from the database but carry no DataMember, so the
        /// cipher text never appears in serialized output.
        /// </summary>
        [DALColumn("title")]
        public string TitleEncrypted { get; set; }

        [DALColumn("comments")]
        public string CommentsEncrypted { get; set; }

        [DALColumn("description")]
        public string DescriptionEncrypted { get; set; }

        public static List<StudentMedicalNoteSummary> StudentMedicalNoteList(int schoolId, int studentId, int loggedInUserId)
        {
            List<StudentMedicalNoteSummary> lst = cCBO.FillList<StudentMedicalNoteSummary>(((IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).StudentMedicalNoteList(loggedInUserId, studentId));
            lst.ForEach(item =>
            {

                // Null or empty cipher text is skipped, which leaves the decrypted property null
                // instead of calling DecryptRJ256 on nothing.
                if (!String.IsNullOrEmpty(item.TitleEncrypted))
                {
                    // Each field uses its own salt label, so a value decrypts only under the label
                    // it was encrypted with. The salt takes the studentId argument, not
                    // item.StudentId.
                    item.TitleDecrypted = cEncryption.DecryptRJ256(item.TitleEncrypted, StudentMedicalNote.KEY,
                        MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalNote.Title"));
                }

                if (!String.IsNullOrEmpty(item.CommentsEncrypted))
                {
                    item.CommentsDecrypted = cEncryption.DecryptRJ256(item.CommentsEncrypted, StudentMedicalNote.KEY,
                        MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalNote.Comments"));
                }

                if (!String.IsNullOrEmpty(item.DescriptionEncrypted))
                {
                    item.DescriptionDecrypted = cEncryption.DecryptRJ256(item.DescriptionEncrypted, StudentMedicalNote.KEY,
                        MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalNote.Description"));
                }
            });

            return lst;
        }

    }
}
