/*
 * Represents one medical history entry for a student. Both its comments and its description are
 * scrubbed on entry and stored encrypted. Each encrypted property builds its salt from the school,
 * the student and its own field label. The two fields therefore never share a salt, and both
 * depend on school_id and StudentId being set first. StudentMedicalHistoryPrep has the provider
 * fill a new object and returns null when no entry comes back. Create, update and delete pass the
 * object to the school's provider, and only create keeps the returned key as Id.
 */
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nMedical;
using System;
using System.Runtime.Serialization;

namespace sellaRel.nMedical
{
    [DataContract]
    public class StudentMedicalHistory : BaseObj, IStudentMedicalHistory
    {
        /// <summary>
        /// Encrypts both comments and description. It is a separate key from the one used for
        /// condition notes.
        /// </summary>
        internal static readonly byte[] KEY = System.Text.Encoding.ASCII.GetBytes("HISTORY_KEY_PLACEHOLDER_32_BYTES");

        private string _comments;
        private string _description;

        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public int StudentId { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public int MedicalHistoryCategoryId { get; set; }

        [DataMember]
        public string MedicalNoteCategoryDescription { get; set; }

        /// <summary>
        /// Serialized as "Comments". Every assignment, including decrypted text, is scrubbed by
        /// StringUtility.ScrubText.
        /// </summary>
        [DataMember(Name = "Comments")]
        public string CommentsDecrypted
        {
            get
            {
                return _comments;
            }
            set
            {
                _comments = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Not serialized. The text is encrypted afresh on every read, and an empty result is
        /// returned as null.
        /// </summary>
        public string CommentsEncrypted
        {
            get
            {
                byte[] key = KEY;
                int? nullable = base.school_id;
                int? studentId = this.StudentId;
                byte[] salt = MedicalCommon.GenerateEncryptionSalt(nullable, studentId, "StudentMedicalHistory.Comments");
                string temp = cEncryption.EncryptRJ256(this.CommentsDecrypted, key, salt);
                if (string.IsNullOrEmpty(temp))
                {
                    return null;
                }

                return temp;
            }
            set
            {
                // A null or empty stored value sets the comments to null. Otherwise the value is
                // decrypted with the same label and ids that the getter uses.
                this.CommentsDecrypted = !string.IsNullOrEmpty(value) ? cEncryption.DecryptRJ256(value, KEY, MedicalCommon.GenerateEncryptionSalt(base.school_id, new int?(this.StudentId), "StudentMedicalHistory.Comments")) : null;
            }
        }

        /// <summary>
        /// Serialized as "Description" and scrubbed on every assignment, just like the comments.
        /// </summary>
        [DataMember(Name = "Description")]
        public string DescriptionDecrypted
        {
            get
            {
                return _description;
            }
            set
            {
                _description = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Uses the same scheme as CommentsEncrypted but with the
        /// "StudentMedicalHistory.Description" label, so the two fields encrypt under different
        /// salts.
        /// </summary>
        public string DescriptionEncrypted
        {
            get
            {
                byte[] key = KEY;
                int? nullable = base.school_id;
                int? studentId = this.StudentId;
                byte[] salt = MedicalCommon.GenerateEncryptionSalt(nullable, studentId, "StudentMedicalHistory.Description");
                string temp = cEncryption.EncryptRJ256(this.DescriptionDecrypted, key, salt);
                if (string.IsNullOrEmpty(temp))
                {
                    return null;
                }

                return temp;
            }
            set
            {
                this.DescriptionDecrypted = !string.IsNullOrEmpty(value) ? cEncryption.DecryptRJ256(value, KEY, MedicalCommon.GenerateEncryptionSalt(base.school_id, new int?(this.StudentId), "StudentMedicalHistory.Description")) : null;
            }
        }

        /// <summary>
        /// school_id is set before the provider fills the object, because the encrypted setters use
        /// it to build the salt.
        /// </summary>
        public static StudentMedicalHistory StudentMedicalHistoryPrep(int schoolId, int historyId, int loggedInUserId)
        {
            StudentMedicalHistory studentMedicalHistory = new StudentMedicalHistory() { school_id = schoolId };
            ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).StudentMedicalHistoryPrep(loggedInUserId, historyId, studentMedicalHistory);
            // A missing or non-positive Id means nothing was filled, so null is returned.
            if (studentMedicalHistory.Id.GetValueOrDefault() <= 0 || !studentMedicalHistory.Id.HasValue)
            {
                return null;
            }

            return studentMedicalHistory;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            base.NotLoadedFromDb();
            // Unlike the lookup classes, no database error is translated here. Every failure
            // reaches the caller unchanged.
            this.Id = new int?(((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(this.school_id.Value)).StudentMedicalHistorySave(loggedInUserId, this));
            return this.Id.Value;
        }

        /// <summary>
        /// Makes the same save call as create, but the returned value is ignored and 0 is returned.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            base.NotLoadedFromDb();

            ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(this.school_id.Value)).StudentMedicalHistorySave(loggedInUserId, this);
            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            base.NotLoadedFromDb();

            ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(this.school_id.Value))
                .StudentMedicalHistoryDelete(loggedInUserId, this);
            return 0;
        }
    }

}
