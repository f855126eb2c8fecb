/*
 * Holds one student medical note whose title, description and comments are kept as plain text in
 * memory and given to the database in encrypted form. Each Encrypted property encrypts or decrypts
 * on the fly with one shared key and a salt built from school_id, StudentId and a per-field label.
 * For that reason, school and student must hold their final values before encrypted values are
 * assigned or read. StudentMedicalNotePrep loads a note through the school's provider, and the
 * create, update and delete overrides send the object back to it.
 */
using System;
using System.Web;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMedical;
using sellaRel.nTools;

namespace sellaRel.nMedical
{
    /// <summary>
    /// Container for student medical notes
    /// </summary>
    [DataContract]
    public class StudentMedicalNote : BaseObj, IStudentMedicalNote
    {
        #region Encryption

        /// <summary>
        /// The same key bytes serve every note field, school and student, with only the salt
        /// varying; changing them leaves previously stored ciphertext unreadable by this class.
        /// </summary>
        internal static readonly byte[] KEY = System.Text.Encoding.ASCII.GetBytes("ENCRYPTION_KEY_PLACEHOLDER_32BYT");

        #endregion

        #region DataMembers

        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public int StudentId { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public int MedicalNoteTypeId { get; set; }

        [DataMember]
        public string MedicalNoteTypeDescription { get; set; }

        /// <summary>
        /// Serialized under the name Comments as plain text; the Encrypted companion has no
        /// DataMember, so ciphertext never goes out through the data contract.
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
        private string _comments;
        /// <summary>
        /// Encrypts on every read, so the result reflects the plain text, school_id and StudentId
        /// as they are at that moment.
        /// </summary>
        public string CommentsEncrypted
        {
            get
            {
                // The salt comes from school_id, StudentId and the literal label; that label must
                // stay exactly as written, because changing it changes the salt and stored rows no
                // longer decrypt.
                string value = cEncryption.EncryptRJ256(CommentsDecrypted, KEY, MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalNote.Comments"));

                // An empty result is turned into null, so the provider receives null rather than
                // an empty string.
                if (string.IsNullOrEmpty(value))
                    return null;
                else
                    return value;
            }
            set
            {
                // Null or empty ciphertext becomes a null plain value without any decrypt call.
                // Otherwise the decrypted text goes through the scrubbing setter, and school_id
                // and StudentId must already be set because they form the salt.
                CommentsDecrypted = (!string.IsNullOrEmpty(value)) ? cEncryption.DecryptRJ256(value, KEY, MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalNote.Comments")) : null;
            }
        }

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
        private string _description;
        /// <summary>
        /// Description follows the comments scheme with its own label, so the same plain text gives
        /// different ciphertext here than in comments or title.
        /// </summary>
        public string DescriptionEncrypted
        {
            get
            {
                string value = cEncryption.EncryptRJ256(DescriptionDecrypted, KEY, MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalNote.Description"));

                if (string.IsNullOrEmpty(value))
                    return null;
                else
                    return value;
            }
            set
            {
                DescriptionDecrypted = (!string.IsNullOrEmpty(value)) ? cEncryption.DecryptRJ256(value, KEY, MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalNote.Description")) : null;
            }
        }

        [DataMember(Name = "Title")]
        public string TitleDecrypted
        {
            get
            {
                return _title;
            }
            set
            {
                _title = StringUtility.ScrubText(value);
            }
        }
        private string _title;
        /// <summary>
        /// Title uses the same scheme again under its own label.
        /// </summary>
        public string TitleEncrypted
        {
            get
            {
                string value = cEncryption.EncryptRJ256(TitleDecrypted, KEY, MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalNote.Title"));

                if (string.IsNullOrEmpty(value))
                    return null;
                else
                    return value;
            }
            set
            {
                TitleDecrypted = (!string.IsNullOrEmpty(value)) ? cEncryption.DecryptRJ256(value, KEY, MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalNote.Title")) : null;
            }
        }

        #endregion

        #region public static StudentMedicalNote StudentMedicalNotePrep(int schoolId, int noteId, int loggedInUserId)

        /// <summary>
        /// Prep a new StudentMedicalNote BusObj for reading or inserting
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="noteId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static StudentMedicalNote StudentMedicalNotePrep(int schoolId, int noteId, int loggedInUserId)
        {
            // school_id is set before the provider call, since the salt and every later save read
            // it.
            StudentMedicalNote busObj = new StudentMedicalNote { school_id = schoolId };
            DbProviderFactory.GetDbProvider(schoolId).StudentMedicalNotePrep(loggedInUserId, noteId, busObj);

            // Id is int?, so a null Id makes this comparison false; only a note left with a
            // positive Id is returned, and every other case yields null.
            if (busObj.Id > 0)
            {
                return busObj;
            }

            return null;
        }

        #endregion

        #region protected override int CreateObject(int loggedInUserId)

        /// <summary>
        /// Insert a Student Medical Note  
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            // The id returned by the save routine is stored on the note and also returned; update
            // calls the same routine but ignores its result.
            Id = DbProviderFactory.GetDbProvider(school_id.Value).StudentMedicalNoteSave(loggedInUserId, this);

            return Id.Value;
        }

        #endregion

        #region protected override int UpdateObject(int loggedInUserId)

        /// <summary>
        /// Update a Student Medical Note
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            DbProviderFactory.GetDbProvider(school_id.Value).StudentMedicalNoteSave(loggedInUserId, this);

            // Returns 0 on every call; the note keeps the Id it already had.
            return 0;
        }

        #endregion

        #region protected override int DeleteObject(int loggedInUserId)

        /// <summary>
        /// Delete a Student Medical Note
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            // The whole note object is passed to the delete call, not just its Id.
            DbProviderFactory.GetDbProvider(school_id.Value).StudentMedicalNoteDelete(loggedInUserId, this);

            return 0;
        }

        #endregion
    }
}
