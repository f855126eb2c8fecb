/*
 * Represents one condition recorded for a student, together with its notes, medications, access
 * roles and attachments. Notes are scrubbed on entry and encrypted per school and student through
 * NotesEncrypted. The three child lists are also exposed as XML strings. Loading has the provider
 * fill the object itself and then read three result sets in a fixed order. Create and update save
 * the row first and then reconcile the attachment files. Delete reads the stored condition before
 * removing it, so that its attachments can afterwards be marked for deletion.
 */
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nMedical;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace sellaRel.nMedical
{
    [DataContract]
    public class StudentMedicalCondition : BaseObj, IStudentMedicalCondition
    {
        /// <summary>
        /// StudentMedicalConditionSummary also uses these bytes to decrypt the same notes. Notes
        /// already stored under one key will not decrypt under another.
        /// </summary>
        internal static readonly byte[] KEY = System.Text.Encoding.ASCII.GetBytes("CONDITION_KEY_PLACEHOLDER_32BYTE");

        private string _notes;

        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public int StudentId { get; set; }

        [DataMember]
        public int MedicalConditionId { get; set; }

        [DataMember]
        public DateTime Start { get; set; }

        [DataMember]
        public DateTime? End { get; set; }

        /// <summary>
        /// Serialized under the name "Notes". Every assignment, including the decrypted text set by
        /// NotesEncrypted, passes through StringUtility.ScrubText.
        /// </summary>
        [DataMember(Name = "Notes")]
        public string NotesDecrypted
        {
            get
            {
                return _notes;
            }
            set
            {
                _notes = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Not a DataMember, so it is never serialized. The salt comes from school_id, StudentId
        /// and the field label. Both ids must therefore be set before this property is read or
        /// written, or the salt will not match the one used to encrypt.
        /// </summary>
        public string NotesEncrypted
        {
            get
            {
                byte[] key = KEY;
                int? nullable = base.school_id;
                int? studentId = this.StudentId;
                byte[] salt = MedicalCommon.GenerateEncryptionSalt(nullable, studentId, "StudentMedicalCondition.Notes");
                string temp = cEncryption.EncryptRJ256(this.NotesDecrypted, key, salt);
                // An empty encryption result is returned as null rather than as an empty string.
                if (string.IsNullOrEmpty(temp))
                {
                    return null;
                }

                return temp;
            }
            set
            {
                // Null or empty input sets the notes to null without calling decryption. The label
                // must match the getter's exactly, or the salts differ.
                this.NotesDecrypted = !string.IsNullOrEmpty(value) ? cEncryption.DecryptRJ256(value, KEY, MedicalCommon.GenerateEncryptionSalt(base.school_id, new int?(this.StudentId), "StudentMedicalCondition.Notes")) : null;
            }
        }

        [DataMember]
        public List<StudentMedication> Medications { get; set; }

        /// <summary>
        /// Builds the XML from Medications with StudentMedication.GenerateXml. The security and
        /// attachment lists below follow the same pattern with their own classes.
        /// </summary>
        public string MedicationListXml
        {
            get
            {
                return StudentMedication.GenerateXml(this.Medications);
            }
        }

        [DataMember]
        public List<MedicalSecurityRole> Security { get; set; }

        public string SecurityListXml
        {
            get
            {
                return MedicalSecurityRole.GenerateXml(this.Security);
            }
        }

        [DataMember]
        public List<MedicalAttachment> Attachments { get; set; }

        public string AttachmentListXml
        {
            get
            {
                return MedicalAttachment.GenerateXml(this.Attachments);
            }
        }

        public static StudentMedicalCondition Get(int schoolId, int conditionId, int loggedInUserId)
        {
            return StudentMedicalCondition.GetCondition(schoolId, conditionId, loggedInUserId);
        }

        /// <summary>
        /// school_id is set before the provider call, because the encrypted setters need it while
        /// the row is filled. The returned reader then holds medications, security roles and
        /// attachments, in that order.
        /// </summary>
        private static StudentMedicalCondition GetCondition(int schoolId, int conditionId, int loggedInUserId)
        {
            StudentMedicalCondition condition = new StudentMedicalCondition()
            {
                school_id = new int?(schoolId)
            };
            using (System.Data.IDataReader reader = ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).StudentMedicalConditionPrep(loggedInUserId, conditionId, condition))
            {
                condition.Medications = cCBO.FillList<StudentMedication>(reader, false);

                // NextResult must come between the lists. Reading them in any other order would
                // map rows to the wrong type.
                reader.NextResult();
                condition.Security = cCBO.FillList<MedicalSecurityRole>(reader, false);

                reader.NextResult();
                condition.Attachments = cCBO.FillList<MedicalAttachment>(reader, false);
            }
            // A missing or non-positive Id means the provider filled no condition. Null is
            // returned even though the child lists were read.
            if (condition.Id.GetValueOrDefault() <= 0 || !condition.Id.HasValue)
            {
                return null;
            }

            return condition;
        }

        /// <summary>
        /// Loads a single attachment by its own id, filled in place by the provider, and returns
        /// null when no positive Id comes back.
        /// </summary>
        public static MedicalAttachment GetAttachment(int schoolId, int attachmentId, int loggedInUserId)
        {

            MedicalAttachment attachment = new MedicalAttachment() { school_id = schoolId };
            ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).StudentMedicalConditionAttachmentPrep(loggedInUserId, attachmentId, attachment);
            if (attachment.Id.GetValueOrDefault() <= 0 || !attachment.Id.HasValue)
            {
                return null;
            }

            return attachment;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            base.NotLoadedFromDb();

            // Save runs before the attachment files are reconciled under the "studentcondition"
            // area. If Save throws, no files are touched.
            this.Id = new int?(Save(loggedInUserId));
            MedicalAttachment.ManageAttachmentFiles(this.Attachments, "studentcondition", school_id.Value, loggedInUserId);
            return this.Id.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            base.NotLoadedFromDb();

            this.Save(loggedInUserId);
            MedicalAttachment.ManageAttachmentFiles(this.Attachments, "studentcondition", school_id.Value, loggedInUserId);
            return 0;
        }

        private int Save(int loggedInUserId)
        {
            try
            {
                return ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(this.school_id.Value))
                    .StudentMedicalConditionSave(loggedInUserId, this);
            }
            catch (Exception ex)
            {
                // The overlap is signalled by an error whose message contains this code. It is
                // rethrown as a friendly error under the same code, and any other error propagates
                // unchanged.
                if (ex.Message.IndexOf("ERR_STUDENTMEDICALCONDITION_DATESOVERLAP", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_STUDENTMEDICALCONDITION_DATESOVERLAP", nBlExceptions.ExceptionCode.FriendlyMessage);

                throw;
            }
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // Loaded before the row is deleted, so the attachments stored with the condition are
            // known when their files are handled afterwards.
            StudentMedicalCondition existing = StudentMedicalCondition.GetCondition(school_id.Value, Id.Value, loggedInUserId);

            base.NotLoadedFromDb();

            ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(this.school_id.Value))
                .StudentMedicalConditionDelete(loggedInUserId, this);

            // Builds new objects that carry only Id and FileName, each with MarkForDelete set, and
            // passes them to ManageAttachmentFiles after the row is deleted.
            if (existing != null && existing.Attachments != null)
            {
                List<MedicalAttachment> attachments = existing.Attachments.Select(a => new MedicalAttachment() { Id = a.Id, FileName = a.FileName, MarkForDelete = true }).ToList();
                MedicalAttachment.ManageAttachmentFiles(attachments, "studentcondition", this.school_id.Value, loggedInUserId);
            }

            return 0;
        }

        
    }
}
