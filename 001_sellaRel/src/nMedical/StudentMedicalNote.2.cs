/*
 * Holds one medical note for a student and stores its Comments, Description and Title encrypted.
 * Each text field has a plain property that trims input and turns blanks into null, plus an
 * encrypted twin. On every call the twin encrypts or decrypts with KEY and a salt built from
 * school_id, StudentId and a field label, so both ids must hold their final values first.
 * StudentMedicalNotePrep presets school_id, lets the medical data provider fill the object, and
 * returns null unless a positive Id was loaded. The BaseObj overrides log the action and then save
 * or delete through the same provider.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.Web;
using sellaRel.nTools;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nMedical;
using clEnum.Common;

namespace sellaRel.nMedical
{
    /// <summary>
    /// Only DataMember properties are serialized, under the names Comments, Description and Title
    /// plus the plain fields. The encrypted twins are not part of the contract.
    /// </summary>
    [DataContract]
    public class StudentMedicalNote : BaseObj, IStudentMedicalNote
    {
        #region Properties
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

        string _comments = null;
        [DataMember(Name = "Comments")]
        public string CommentsDecrypted
        {
            get { return _comments; }
            // Blank input becomes null and other input is trimmed, so "  ok " is kept as "ok".
            set { _comments = !value.IsNullOrWhiteSpace() ? value.Trim() : null; }
        }
        /// <summary>
        /// Encrypts the current comments on every read with the "StudentMedicalNote.Comments" label
        /// and returns null instead of an empty result.
        /// </summary>
        public string CommentsEncrypted
        {
            get
            {
                string result = cEncryption.EncryptRJ256
                    (
                    CommentsDecrypted,
                    KEY,
                    MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalNote.Comments")
                    );
                return (!String.IsNullOrEmpty(result)) ? result : null;
            }
            set
            {
                // Empty input clears the comments without decrypting. Decrypted text passes
                // through the trimming setter.
                CommentsDecrypted = (!String.IsNullOrEmpty(value)) ?
                    cEncryption.DecryptRJ256
                    (
                    value,
                    KEY,
                    MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalNote.Comments")
                    ) : null;
            }
        }

        string _description = null;
        [DataMember(Name = "Description")]
        public string DescriptionDecrypted
        {
            get { return _description; }
            set { _description = !value.IsNullOrWhiteSpace() ? value.Trim() : null; }
        }
        /// <summary>
        /// Uses its own label, "StudentMedicalNote.Description", in both directions. A value
        /// encrypted here can only be read back through this pair.
        /// </summary>
        public string DescriptionEncrypted
        {
            get
            {
                string result = cEncryption.EncryptRJ256
                    (
                    DescriptionDecrypted,
                    KEY,
                    MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalNote.Description")
                    );
                return (!String.IsNullOrEmpty(result)) ? result : null;
            }
            set
            {
                DescriptionDecrypted = (!String.IsNullOrEmpty(value)) ?
                    cEncryption.DecryptRJ256
                    (
                    value,
                    KEY,
                    MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalNote.Description")
                    ) : null;
            }
        }
        #endregion

        #region TitleDecrypted, TitleEncrypted
        /// <summary>
        /// Backing field for the title, kept apart from the other fields and encrypted under its
        /// own label.
        /// </summary>
        string _title = null;
        [DataMember(Name = "Title")]
        public string TitleDecrypted
        {
            get { return _title; }
            set { _title = !value.IsNullOrWhiteSpace() ? value.Trim() : null; }
        }
        public string TitleEncrypted
        {
            get
            {
                // Same scheme as the other fields. The salt reads school_id and StudentId at call
                // time.
                string result = cEncryption.EncryptRJ256
                    (
                    TitleDecrypted,
                    KEY,
                    MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalNote.Title")
                    );
                return (!String.IsNullOrEmpty(result)) ? result : null;
            }
            set
            {
                // Null or empty input gives a null title. Otherwise the decrypted text is trimmed
                // by TitleDecrypted.
                TitleDecrypted = (!String.IsNullOrEmpty(value)) ?
                    cEncryption.DecryptRJ256
                    (
                    value,
                    KEY,
                    MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalNote.Title")
                    ) : null;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads one note by noteId. school_id is set before the provider fills the object so that
        /// any encrypted setter it calls builds the right salt. A null Id, or one of 0 or below,
        /// yields null.
        /// </summary>
        public static StudentMedicalNote StudentMedicalNotePrep(int schoolId, int noteId, int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction
                (
                    schoolId,
                    loggedInUserId,
                    "StudentMedicalNote.StudentMedicalNoteGet",
                    clEnum.cEnum.ActionType.Get
                );

            StudentMedicalNote result = new StudentMedicalNote() { school_id = schoolId };
            IDbDataProviderForMedical provider = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForMedical;
            provider.StudentMedicalNotePrep(noteId, result);

            return ((result.Id > 0) ? result : null);
        }
        #endregion

        #region BaseObj methods
        /// <summary>
        /// Needs school_id set, since .Value throws on null. Stores the id returned by the
        /// provider's save into Id and returns it.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction
                (
                    this.school_id.Value,
                    loggedInUserId,
                    "StudentMedicalNote.CreateObject",
                    clEnum.cEnum.ActionType.Save
                );

            NotLoadedFromDb();

            IDbDataProviderForMedical provider = DbProviderFactory.GetDbProvider(this.school_id.Value) as IDbDataProviderForMedical;
            this.Id = provider.StudentMedicalNoteSave(loggedInUserId, this);

            return this.Id.Value;
        }


        /// <summary>
        /// Saves through the same provider method as CreateObject, leaves Id unchanged and returns
        /// 0.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction
                (
                    this.school_id.Value,
                    loggedInUserId,
                    "StudentMedicalNote.UpdateObject",
                    clEnum.cEnum.ActionType.Save
                );
            NotLoadedFromDb();

            IDbDataProviderForMedical provider = DbProviderFactory.GetDbProvider(this.school_id.Value) as IDbDataProviderForMedical;
            provider.StudentMedicalNoteSave(loggedInUserId, this);

            return 0;
        }

        /// <summary>
        /// Needs school_id set; deletes this note through the provider and returns 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction
                (
                    this.school_id.Value,
                    loggedInUserId,
                    "StudentMedicalNote.DeleteObject",
                    clEnum.cEnum.ActionType.Save
                );
            NotLoadedFromDb();

            IDbDataProviderForMedical provider = DbProviderFactory.GetDbProvider(this.school_id.Value) as IDbDataProviderForMedical;
            provider.StudentMedicalNoteDelete(loggedInUserId, this);

            return 0;
        }
        #endregion

        /// <summary>
        /// Key for the three encrypted fields of this class. Reading stored values back depends on
        /// it staying the same.
        /// </summary>
        internal static readonly byte[] KEY = Encoding.ASCII.GetBytes("NOTE_KEY_PLACEHOLDER_00000000000");
    }
}
