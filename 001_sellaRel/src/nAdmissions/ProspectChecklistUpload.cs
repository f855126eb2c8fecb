/*
 * Saves an upload record that ties a file to a prospect instance and a checklist item, and moves
 * the file from its temporary location into the "admissions\prospectchecklist" folder. The
 * validation overrides reject a new record that has no temporary file. They reject an update that
 * has no id, or that has neither a file to add nor one to remove. Create and update both save
 * through the database provider first. They then use the Attachment name from the returned row as
 * the target name for the moved file, and copy the returned UploadId and AttachmentFile back onto
 * this instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using sellaRel.nBlExceptions;
using sellaRel.nTools;

namespace sellaRel.nAdmissions
{
    [System.Runtime.Serialization.KnownType(typeof(AttachmentFile))]
    [System.Runtime.Serialization.DataContract(Namespace = "")]
    public class ProspectChecklistUpload : BaseObj, IProspectChecklistUpload
    {        
        /// <summary>
        /// Create and update both move files into this folder and update deletes from it, so all
        /// three must use the same path or removals will miss files placed by create.
        /// </summary>
        private const string FILEPATH = "admissions\\prospectchecklist";
        public ProspectChecklistUpload()
        {
            // A new instance always starts with an empty attachment, but the property can still be
            // set to null later, and both validation overrides check for that.
            AttachmentFile = new AttachmentFile();
        }

        #region IProspectChecklistUpload Members
        /// <summary>
        /// Null means the row has not been saved yet, and update validation rejects a null id.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [DALColumn("si_adm_prospect_checklist_upload_id")]
        public int? UploadId { get; set; }
        
        [DALColumn("prospect_instance_id")]
        [System.Runtime.Serialization.DataMember]
        public int ProspectInstanceId { get; set; }

        [DALColumn("checklist_item_id")]
        [System.Runtime.Serialization.DataMember]
        public int ChecklistItemId { get; set; }

        [DALColumn("processed_ind")]
        [System.Runtime.Serialization.DataMember]
        public bool Processed { get; set; }
        
        [System.Runtime.Serialization.DataMember]
        [DALColumn("checklist_recommend_id")]
        public int? RecommendationId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALSubInfo(typeof(AttachmentFile))]
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects)]
        public IAttachmentFile AttachmentFile { get; set; }
        #endregion

        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {                      
            // The null test comes first so the short-circuit keeps AttachmentTemp from being read
            // on a null attachment.
            if (AttachmentFile == null || String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
            {
                throw new cBLException("Attachment file is required.", nBlExceptions.ExceptionCode.FILEUTILITY_FILE_REQUIRED);
            }
        }

        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            // An update carrying only AttachmentRemove passes as a removal, an update carrying
            // only AttachmentTemp passes as a replacement, and one with neither throws.
            if (!this.UploadId.HasValue || AttachmentFile == null || (String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove) && String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp)))
            {
                throw new cBLException("Attachment file is required.", nBlExceptions.ExceptionCode.FILEUTILITY_FILE_REQUIRED);
            }
        }

        protected override int CreateObject(Int32 loggedInUserId)
        {
            // The row is saved before any file is moved, and the stored file name is read from the
            // returned row rather than from this instance.
            ProspectChecklistUpload result = cCBO.FillType<ProspectChecklistUpload>(DbProviderFactory.GetDbProvider(school_id.Value).ProspectUploadSave(this));
            FileUtility dataUtil = new FileUtility(school_id.Value, loggedInUserId);
            // Path.GetFileName keeps only the last segment of the temporary path, so "tmp\\a.pdf"
            // becomes "a.pdf".
            dataUtil.fileFuncs.MoveToFtpImages(Path.GetFileName(this.AttachmentFile.AttachmentTemp), result.AttachmentFile.Attachment, ProspectChecklistUpload.FILEPATH);
            UploadId = result.UploadId;
            AttachmentFile = result.AttachmentFile;
            return (int)this.UploadId;
        }

        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            // A remove with no replacement clears Attachment before saving, so the row no longer
            // names a file.
            if (!String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove) && String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
            {
                this.AttachmentFile.Attachment = null;
            }

            ProspectChecklistUpload result = cCBO.FillType<ProspectChecklistUpload>(DbProviderFactory.GetDbProvider(school_id.Value).ProspectUploadSave(this));
            if (!String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp) || !String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
            {
                FileUtility dataUtil = new FileUtility(school_id.Value, loggedInUserId);
                // The old file is deleted before the new one is moved in.
                if (!String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
                {
                    dataUtil.fileFuncs.DeleteFile(ProspectChecklistUpload.FILEPATH, Path.GetFileName(this.AttachmentFile.AttachmentRemove));
                }

                if (!String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    dataUtil.fileFuncs.MoveToFtpImages(Path.GetFileName(this.AttachmentFile.AttachmentTemp), result.AttachmentFile.Attachment, ProspectChecklistUpload.FILEPATH);
                }
            }
            UploadId = result.UploadId;
            AttachmentFile = result.AttachmentFile;
            // The method returns 0 when the returned row carries no id.
            return (int)UploadId.GetValueOrDefault(0);
        }
    }
}
