/*
 * Holds one medical history entry for a student and stores its Comments and Description encrypted.
 * The plain properties trim their input and turn blanks into null. The encrypted twins call
 * cEncryption with KEY and a salt from school_id, StudentId and a per-field label, so both ids
 * must be set before any encrypted value is read or written. StudentMedicalHistoryPrep builds an
 * object with school_id already set, lets the medical data provider fill it, and returns null when
 * no positive id was loaded. The BaseObj overrides log the action and then save or delete through
 * the same provider.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Web;
using sellaRel.nTools;
using clEnum.Common;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nMedical;

namespace sellaRel.nMedical
{
    /// <summary>
    /// Only DataMember properties are serialized. The plain text goes out as Comments and
    /// Description, and the encrypted twins are not part of the contract.
    /// </summary>
    [DataContract]
    public class StudentMedicalHistory : BaseObj, IStudentMedicalHistory
    {
        #region Properties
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

        string _comments = null;
        [DataMember(Name = "Comments")]
        public string CommentsDecrypted
        {
            get { return _comments; }
            // "  x " becomes "x", and null or whitespace-only input becomes null.
            set { _comments = !value.IsNullOrWhiteSpace() ? value.Trim() : null; }
        }
        /// <summary>
        /// Recomputed on each read with the "StudentMedicalHistory.Comments" label. An empty cipher
        /// result becomes null.
        /// </summary>
        public string CommentsEncrypted
        {
            get
            {
                string result = cEncryption.EncryptRJ256
                    (
                    CommentsDecrypted,
                    KEY,
                    MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalHistory.Comments")
                    );
                return (!String.IsNullOrEmpty(result)) ? result : null;
            }
            set
            {
                // Empty input clears the field without decrypting. Otherwise the decrypted text
                // goes through the trimming setter.
                CommentsDecrypted = (!String.IsNullOrEmpty(value)) ?
                    cEncryption.DecryptRJ256
                    (
                    value,
                    KEY,
                    MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalHistory.Comments")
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
        /// Same scheme as Comments but built with its own label, which the getter and setter must
        /// share.
        /// </summary>
        public string DescriptionEncrypted
        {
            get
            {
                string result = cEncryption.EncryptRJ256
                    (
                    DescriptionDecrypted,
                    KEY,
                    MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalHistory.Description")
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
                    MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalHistory.Description")
                    ) : null;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads one entry by historyId. school_id is set first because any encrypted setter the
        /// provider calls reads it. The result is null unless Id ends up above 0, and a null Id
        /// also compares false.
        /// </summary>
        public static StudentMedicalHistory StudentMedicalHistoryPrep(int schoolId, int historyId, int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction
                (
                    schoolId,
                    loggedInUserId,
                    "StudentMedicalHistory.StudentMedicalHistoryGet",
                    clEnum.cEnum.ActionType.Get
                );

            StudentMedicalHistory result = new StudentMedicalHistory() { school_id = schoolId };
            IDbDataProviderForMedical provider = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForMedical;
            provider.StudentMedicalHistoryPrep(historyId, result);

            return ((result.Id > 0) ? result : null);
        }
        #endregion

        #region BaseObj methods
        /// <summary>
        /// Needs school_id set. Writes the id returned by the provider's save back into Id and
        /// returns it.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction
                (
                    this.school_id.Value,
                    loggedInUserId,
                    "StudentMedicalHistory.CreateObject",
                    clEnum.cEnum.ActionType.Save
                );

            NotLoadedFromDb();

            IDbDataProviderForMedical provider = DbProviderFactory.GetDbProvider(this.school_id.Value) as IDbDataProviderForMedical;
            this.Id = provider.StudentMedicalHistorySave(loggedInUserId, this);

            return this.Id.Value;
        }


        /// <summary>
        /// Uses the same provider save method as CreateObject but keeps the existing Id and returns
        /// 0.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction
                (
                    this.school_id.Value,
                    loggedInUserId,
                    "StudentMedicalHistory.UpdateObject",
                    clEnum.cEnum.ActionType.Save
                );

            NotLoadedFromDb();

            IDbDataProviderForMedical provider = DbProviderFactory.GetDbProvider(this.school_id.Value) as IDbDataProviderForMedical;
            provider.StudentMedicalHistorySave(loggedInUserId, this);

            return 0;
        }

        /// <summary>
        /// Needs school_id set; deletes this entry through the provider and returns 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction
                (
                    this.school_id.Value,
                    loggedInUserId,
                    "StudentMedicalHistory.DeleteObject",
                    clEnum.cEnum.ActionType.Save
                );

            NotLoadedFromDb();

            IDbDataProviderForMedical provider = DbProviderFactory.GetDbProvider(this.school_id.Value) as IDbDataProviderForMedical;
            provider.StudentMedicalHistoryDelete(loggedInUserId, this);

            return 0;
        }
        #endregion

        /// <summary>
        /// Key for both encrypted fields of this class. Reading stored values back depends on it
        /// staying the same.
        /// </summary>
        internal static readonly byte[] KEY = Encoding.ASCII.GetBytes("HISTORY_KEY_PLACEHOLDER_00000000");
    }
}
