/*
 * Loads a student's medical-note summaries for one school and decrypts the title, comments and
 * description of each before returning the list. The ciphertext is held in the three Encrypted
 * properties, which carry DALColumn attributes for the note's columns. The plaintext goes into the
 * three Decrypted properties, which are the ones exposed in the data contract as Title, Comments
 * and Description. Each field is decrypted with StudentMedicalNote.KEY and a salt built from the
 * school id, the student id and a label naming that field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using quateBex;
using sellaRel.nUserManagement;
using clEnum;
using System.Data;

namespace sellaRel.nMedical
{
    [DataContract]
    public class StudentMedicalNoteSummary
    {
        /// <summary>
        /// Nullable id mapped to the "id" column; it is null until a value is loaded or assigned.
        /// </summary>
        private int? _id;
        [DataMember]
        [DALColumn("id")]
        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _studentId;
        [DataMember]
        [DALColumn("student_id")]
        public int StudentId
        {
            get { return _studentId; }
            set { _studentId = value; }
        }

        private DateTime _date;
        [DALColumn("date")]
        [DataMember]
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        private int _medicalNoteTypeId;
        [DALColumn("medical_note_type_id")]
        [DataMember]
        public int MedicalNoteTypeId
        {
            get { return _medicalNoteTypeId; }
            set { _medicalNoteTypeId = value; }
        }

        private string _medicalNoteTypeDescription;
        [DALColumn("medical_note_type_description")]
        [DataMember]
        public string MedicalNoteTypeDescription
        {
            get { return _medicalNoteTypeDescription; }
            set { _medicalNoteTypeDescription = value; }
        }

        /// <summary>
        /// Holds plaintext only: there is no DALColumn here, and StudentMedicalNoteList sets it
        /// from CommentsEncrypted after loading.
        /// </summary>
        private string _comments;
        [DataMember(Name = "Comments")]
        public string CommentsDecrypted
        {
            get { return _comments; }
            set { _comments = value; }
        }

        private string _title;
        [DataMember(Name = "Title")]
        public string TitleDecrypted
        {
            get { return _title; }
            set { _title = value; }
        }

        private string _ddescription;
        [DataMember(Name = "Description")]
        public string DescriptionDecrypted
        {
            get { return _ddescription; }
            set { _ddescription = value; }
        }

        /// <summary>
        /// Ciphertext mapped to the "title" column; without a DataMember attribute it is left out
        /// of the serialized contract, so callers see only the decrypted form.
        /// </summary>
        private string _titleenc;
        [DALColumn("title")]
        public string TitleEncrypted
        {
            get { return _titleenc; }
            set { _titleenc = value; }
        }

        private string _commentsenc;
        [DALColumn("comments")]
        public string CommentsEncrypted
        {
            get { return _commentsenc; }
            set { _commentsenc = value; }
        }

        private string _descriptionenc;
        [DALColumn("description")]
        public string DescriptionEncrypted
        {
            get { return _descriptionenc; }
            set { _descriptionenc = value; }
        }

        /// <summary>
        /// Logs a Select action, then asks the school's provider for the rows of this student and
        /// maps them with cCBO.FillList. It then decrypts each non-empty encrypted field in place
        /// on each item.
        /// </summary>
        public static List<StudentMedicalNoteSummary> StudentMedicalNoteList(int schoolId, int studentId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StudentMedicalNoteSummary.StudentMedicalNoteList", clEnum.cEnum.ActionType.Select);

            // schoolId only picks the provider; the query itself is keyed by studentId alone.
            List<StudentMedicalNoteSummary> ret = cCBO.FillList<StudentMedicalNoteSummary>(DbProviderFactory.GetDbProvider(schoolId).StudentMedicalNoteList(studentId));
            ret.ForEach(item =>
            {
                // An empty or null ciphertext is skipped, so the matching Decrypted property stays
                // at its default of null.
                if (!string.IsNullOrEmpty(item.TitleEncrypted))
                {
                    // Each of the three fields gets its own salt label, so title, comments and
                    // description are decrypted with different salts even for the same student.
                    item.TitleDecrypted = nTools.cEncryption.DecryptRJ256(item.TitleEncrypted, StudentMedicalNote.KEY, MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalNote.Title"));
                }
                if (!string.IsNullOrEmpty(item.CommentsEncrypted))
                {
                    item.CommentsDecrypted = nTools.cEncryption.DecryptRJ256(item.CommentsEncrypted, StudentMedicalNote.KEY, MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalNote.Comments"));
                }
                if (!string.IsNullOrEmpty(item.DescriptionEncrypted))
                {
                    item.DescriptionDecrypted = nTools.cEncryption.DecryptRJ256(item.DescriptionEncrypted, StudentMedicalNote.KEY, MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalNote.Description"));
                }
            });

            return ret;
        }
    }
}
