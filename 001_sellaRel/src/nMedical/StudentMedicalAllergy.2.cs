/*
 * Loads, holds and saves a student's allergy records, keeping the free-text fields encrypted in
 * storage and plain in memory. StudentMedicalAllergySummary.StudentMedicalAllergyList reads one
 * data reader that holds two result sets. It decrypts the notes on the allergy rows, then attaches
 * the medication rows to their allergy by id. StudentMedicalAllergy is the editable record. Each
 * text field has a plain property that trims its input and an encrypted twin that calls
 * cEncryption with the shared KEY and a salt built from school, student and a field label. Get
 * fills a new object through the medical data provider, and the BaseObj overrides save or delete
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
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
        #region Summary BO
        /// <summary>
        ///     StudentMedicalAllergy summary class to support generic medical queries that aren't just for "All Notes"
        /// </summary>
        public class StudentMedicalAllergySummary
        {
            #region Properties
            [DALColumn("id")]
            public int Id { get; set; }

            [DALColumn("medical_allergy")]
            public string MedicalAllergy { get; set; }

            [DALColumn("start")]
            public DateTime Start { get; set; }

            [DALColumn("end")]
            public DateTime? End { get; set; }

            /// <summary>
            /// Has no DALColumn, so FillList leaves it unset. StudentMedicalAllergyList fills it
            /// from NotesEncrypted after the rows are loaded.
            /// </summary>
            public string NotesDecrypted { get; set; }

            [DALColumn("notes")]
            public string NotesEncrypted { get; set; }

            [DALColumn("hasdetails")]
            public bool HasDetails { get; set; }

            /// <summary>
            /// Filled from the second result set. It stays null, not an empty list, for an allergy
            /// that has no medication rows.
            /// </summary>
            public List<Medication> Medications { get; set; }

            /// <summary>
            /// One row of the second result set, tied to its allergy when StudentMedicalAllergyId
            /// equals the summary's Id.
            /// </summary>
            public class Medication
            {
                [DALColumn("student_medical_allergy_id")]
                public int StudentMedicalAllergyId { get; set; }

                [DALColumn("description")]
                public string Description { get; set; }

                [DALColumn("location")]
                public string Location { get; set; }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Returns every allergy summary for one student, with decrypted notes and grouped
            /// medications, or null when FillList returns null. The action is logged before the
            /// database is touched, so a read that fails is still logged.
            /// </summary>
            public static List<StudentMedicalAllergySummary> StudentMedicalAllergyList(int schoolId, int studentId, int loggedInUserId)
            {
                quateBex.cLogger.LogBLAction
                    (
                        schoolId,
                        loggedInUserId,
                        "StudentMedicalAllergy.StudentMedicalAllergyList",
                        clEnum.cEnum.ActionType.Get
                    );

                // The reader is disposed when the using block ends, so both result sets must be
                // read inside it, allergies first and medications second.
                using (IDataReader rdr = (((IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).StudentMedicalAllergyList(studentId)))
                {
                    cList<StudentMedicalAllergySummary> result = cCBO.FillList<StudentMedicalAllergySummary>(rdr, false);
                    if (result != null)
                    {
                        // The salt is built once from this method's schoolId and studentId, which
                        // works because every row belongs to that student. The label must equal
                        // the one StudentMedicalAllergy uses for NotesEncrypted, so that stored
                        // notes get the same key and salt inputs here as when they were written.
                        byte[] key = StudentMedicalAllergy.KEY;
                        byte[] salt = MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalAllergy.Notes");

                        foreach (StudentMedicalAllergySummary r in result)
                        {
                            // Null or empty ciphertext skips the decrypt call and leaves
                            // NotesDecrypted null.
                            if (!String.IsNullOrEmpty(r.NotesEncrypted))
                            {
                                r.NotesDecrypted = cEncryption.DecryptRJ256
                                    (
                                    r.NotesEncrypted,
                                    key,
                                    salt
                                    );
                            }
                            else
                            {
                                r.NotesDecrypted = null;
                            }
                        }

                        // Moves to the second result set, the medication rows. This is reached
                        // only when the first set produced a list, so on null the medications are
                        // never read.
                        rdr.NextResult();

                        List<Medication> medications = cCBO.FillList<Medication>(rdr, false);

                        // Each medication is matched by a linear search over the summaries, so the
                        // cost grows with allergies times medications. If summary ids repeat, the
                        // first match wins. A medication whose id matches no summary is dropped.
                        // Example: medications for ids 7, 7 and 9 against summaries 7 and 8 give
                        // allergy 7 two medications and leave allergy 8 with null, and the one for
                        // 9 is discarded.
                        foreach (Medication m in medications)
                        {
                            StudentMedicalAllergySummary sma = result.FirstOrDefault(b => b.Id == m.StudentMedicalAllergyId);
                            if (sma != null)
                            {
                                // The list is created only on the first match for that allergy.
                                if (sma.Medications == null)
                                {
                                    sma.Medications = new List<Medication>();
                                }

                                sma.Medications.Add(m);
                            }
                        }
                    }

                    return result;
                }
            }
            #endregion
        }

        #endregion

        #region Object BO
        /// <summary>
        /// Editable allergy record. Only DataMember properties are serialized by the data-contract
        /// serializer, so the plain text goes out under the names Notes, Reaction, MinorTreatment
        /// and MajorTreatment, and the encrypted twins are not part of the contract.
        /// </summary>
        [DataContract]
        /// <summary>
        ///     StudentMedicalAllergy object
        /// </summary>
        public class StudentMedicalAllergy : BaseObj, IStudentMedicalAllergy
        {
            #region Properties
            [DataMember]
            public int? Id { get; set; }

            [DataMember]
            public int StudentId { get; set; }

            [DataMember]
            public int MedicalAllergyId { get; set; }

            [DataMember]
            public DateTime Start { get; set; }

            [DataMember]
            public DateTime? End { get; set; }

            /// <summary>
            /// Backing field for the plain notes. The encrypted twin reads and writes it only
            /// through NotesDecrypted.
            /// </summary>
            string _notes = null;
            [DataMember(Name = "Notes")]
            public string NotesDecrypted
            {
                get { return _notes; }
                // Blank input is stored as null and any other input is trimmed. For example, "
                // peanut  " becomes "peanut" and "   " becomes null. The same rule applies whether
                // the value comes from a caller or from the decrypting setter below.
                set { _notes = !value.IsNullOrWhiteSpace() ? value.Trim() : null; }
            }
            /// <summary>
            /// Computed on every read: it encrypts the current plain notes with KEY and a salt
            /// built from school_id, StudentId and the label "StudentMedicalAllergy.Notes". Both
            /// ids are read at call time, so they must already hold their final values whenever
            /// this property is read or written. Otherwise the salt differs from the one used when
            /// the value was stored.
            /// </summary>
            public string NotesEncrypted
            {
                get
                {
                    string result = cEncryption.EncryptRJ256
                        (
                        NotesDecrypted,
                        KEY,
                        MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalAllergy.Notes")
                        );
                    // An empty cipher result is returned as null, so an absent value goes to
                    // storage as null and not as an empty string.
                    return (!String.IsNullOrEmpty(result)) ? result : null;
                }
                set
                {
                    // Null or empty input clears the notes without calling the decryptor.
                    // Otherwise the decrypted text passes through the NotesDecrypted setter, so it
                    // is trimmed and blank text becomes null.
                    NotesDecrypted = (!String.IsNullOrEmpty(value)) ?
                        cEncryption.DecryptRJ256
                        (
                        value,
                        KEY,
                        MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalAllergy.Notes")
                        ) : null;
                }
            }

            /// <summary>
            /// Reaction, MinorTreatment and MajorTreatment follow the same pattern as the notes.
            /// Each uses its own salt label, so each field's ciphertext is tied to that label.
            /// </summary>
            string _reaction = null;
            [DataMember(Name = "Reaction")]
            public string ReactionDecrypted
            {
                get { return _reaction; }
                set { _reaction = !value.IsNullOrWhiteSpace() ? value.Trim() : null; }
            }
            public string ReactionEncrypted
            {
                get
                {
                    // Uses the label "StudentMedicalAllergy.Reaction", which must also be used by
                    // the setter below for the value to round-trip.
                    string result = cEncryption.EncryptRJ256
                        (
                        ReactionDecrypted,
                        KEY,
                        MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalAllergy.Reaction")
                        );
                    return (!String.IsNullOrEmpty(result)) ? result : null;
                }
                set
                {
                    ReactionDecrypted = (!String.IsNullOrEmpty(value)) ?
                        cEncryption.DecryptRJ256
                        (
                        value,
                        KEY,
                        MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalAllergy.Reaction")
                        ) : null;
                }
            }

            string _minorTreatment = null;
            [DataMember(Name = "MinorTreatment")]
            public string MinorTreatmentDecrypted
            {
                get { return _minorTreatment; }
                set { _minorTreatment = !value.IsNullOrWhiteSpace() ? value.Trim() : null; }
            }
            public string MinorTreatmentEncrypted
            {
                get
                {
                    // Same scheme as the notes, with the MinorTreatment label; an empty result
                    // again becomes null.
                    string result = cEncryption.EncryptRJ256
                        (
                        MinorTreatmentDecrypted,
                        KEY,
                         MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalAllergy.MinorTreatment")
                        );
                    return (!String.IsNullOrEmpty(result)) ? result : null;
                }
                set
                {
                    // Same null and trimming rules as the notes, applied through
                    // MinorTreatmentDecrypted.
                    MinorTreatmentDecrypted = (!String.IsNullOrEmpty(value)) ?
                        cEncryption.DecryptRJ256
                        (
                        value,
                        KEY,
                        MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalAllergy.MinorTreatment")
                        ) : null;
                }
            }

            string _majorTreatment = null;
            [DataMember(Name = "MajorTreatment")]
            public string MajorTreatmentDecrypted
            {
                get { return _majorTreatment; }
                set { _majorTreatment = !value.IsNullOrWhiteSpace() ? value.Trim() : null; }
            }
            public string MajorTreatmentEncrypted
            {
                get
                {
                    // Same scheme with the MajorTreatment label, which the setter below must
                    // match.
                    string result = cEncryption.EncryptRJ256
                        (
                        MajorTreatmentDecrypted,
                        KEY,
                         MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalAllergy.MajorTreatment")
                        );
                    return (!String.IsNullOrEmpty(result)) ? result : null;
                }
                set
                {
                    MajorTreatmentDecrypted = (!String.IsNullOrEmpty(value)) ?
                        cEncryption.DecryptRJ256
                        (
                        value,
                        KEY,
                        MedicalCommon.GenerateEncryptionSalt(this.school_id, this.StudentId, "StudentMedicalAllergy.MajorTreatment")
                        ) : null;
                }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Returns the record with the given id, or null. school_id is set before the provider
            /// fills the object, because any encrypted setter the provider calls reads school_id to
            /// build its salt.
            /// </summary>
            public static StudentMedicalAllergy Get(int schoolId, int noteId, int loggedInUserId)
            {
                quateBex.cLogger.LogBLAction
                    (
                        schoolId, 
                        loggedInUserId, 
                        "StudentMedicalAllergy.StudentMedicalAllergyGet", 
                        clEnum.cEnum.ActionType.Get
                    );

                StudentMedicalAllergy result = new StudentMedicalAllergy() { school_id = schoolId };
                IDbDataProviderForMedical provider = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForMedical;
                // The provider fills result in place and returns nothing.
                provider.StudentMedicalAllergyPrep(noteId, result);

                // Id is nullable. If the provider leaves it null, the lifted comparison null > 0
                // is false and null is returned, just as for an id of 0 or below.
                return ((result.Id > 0) ? result : null);
            }
            #endregion

            #region BaseObj methods
            /// <summary>
            /// Inserts the record. school_id must be set, since .Value throws on null. The id
            /// returned by the provider's save is written into Id and then returned.
            /// </summary>
            protected override int CreateObject(int loggedInUserId)
            {
                quateBex.cLogger.LogBLAction
                    (
                        this.school_id.Value, 
                        loggedInUserId, 
                        "StudentMedicalAllergy.CreateObject", 
                        clEnum.cEnum.ActionType.Save
                    );

                NotLoadedFromDb();

                IDbDataProviderForMedical provider = DbProviderFactory.GetDbProvider(this.school_id.Value) as IDbDataProviderForMedical;
                // Writing the id back means this object carries its new id once creation finishes.
                this.Id = provider.StudentMedicalAllergySave(loggedInUserId, this);

                return this.Id.Value;
            }


            /// <summary>
            /// Calls the same save method as CreateObject but ignores its return value. Id stays
            /// unchanged and the method always returns 0.
            /// </summary>
            protected override int UpdateObject(int loggedInUserId)
            {
                quateBex.cLogger.LogBLAction
                    (
                        this.school_id.Value, 
                        loggedInUserId, 
                        "StudentMedicalAllergy.UpdateObject", 
                        clEnum.cEnum.ActionType.Save
                    );
                NotLoadedFromDb();

                IDbDataProviderForMedical provider = DbProviderFactory.GetDbProvider(this.school_id.Value) as IDbDataProviderForMedical;
                provider.StudentMedicalAllergySave(loggedInUserId, this);
                
                return 0;
            }

            /// <summary>
            /// Needs school_id set, passes this object to the provider's delete and always returns
            /// 0.
            /// </summary>
            protected override int DeleteObject(int loggedInUserId)
            {
                quateBex.cLogger.LogBLAction
                    (
                        this.school_id.Value, 
                        loggedInUserId, 
                        "StudentMedicalAllergy.DeleteObject", 
                        clEnum.cEnum.ActionType.Save
                    );
                NotLoadedFromDb();

                IDbDataProviderForMedical provider = DbProviderFactory.GetDbProvider(this.school_id.Value) as IDbDataProviderForMedical;
                provider.StudentMedicalAllergyDelete(loggedInUserId, this);

                return 0;
            }
            #endregion

            /// <summary>
            /// Key bytes shared by every encrypt and decrypt call in this file, including the
            /// summary list, so reading back each stored value depends on this array staying the
            /// same.
            /// </summary>
            internal static readonly byte[] KEY = Encoding.ASCII.GetBytes("ALLERGY_KEY_PLACEHOLDER_00000000");
        }
        #endregion
}
