/*
 * Two admissions classes mapped to database columns. ProspectChecklistStep holds one checklist
 * step of a prospect and its item list, with the checklist id, the checklist name and the prospect
 * user id kept out of JSON. ProspectChecklistUpload stores one uploaded file against a checklist
 * item. Its validation hooks require a file change. CreateObject and UpdateObject save the record
 * through the checklist data provider first, and only then move or delete the physical file in the
 * admissions\prospectchecklist folder, using the stored file name that the save returns.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using sellaRel.nAdmissions;
using sellaRel.nBlExceptions;
using clUtility = sellaRel.nTools.FileUtility;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// Lets DataContract serialization accept ProspectChecklistItem objects inside the step's item
    /// list.
    /// </summary>
    [KnownType(typeof(ProspectChecklistItem))]
    public class ProspectChecklistStep : BaseObj, IProspectChecklistStep
    {
        int _checklistId;
        string _checklistName;
        int _prospectUserId;
        int _checklistStepId;
        string _checklistStepDesc;
        string _newStatusDesc;
        List<ProspectChecklistItem> _prospectChecklistItem;

        #region Attributes and DB Columns

        /// <summary>
        /// This column and the next two are read from the database, but JsonIgnore keeps them out
        /// of Json.NET reading and writing.
        /// </summary>
        [DALColumn("checklist_id")]
        [JsonIgnore]
        public int ChecklistId { get { return _checklistId; } set { _checklistId = value; } }
        [JsonIgnore]
        [DALColumn("checklist_name")]
        public string ChecklistName { get { return _checklistName; } set { _checklistName = value; } }
        [JsonIgnore]
        [DALColumn("prospect_user_id")]
        public int ProspectUserId { get { return _prospectUserId; } set { _prospectUserId = value; } }
        [DALColumn("checklist_step_id")]
        [DataMember]
        public int ChecklistStepId { get { return _checklistStepId; } set { _checklistStepId = value; } }
        [DALColumn("checklist_step_description")]
        [DataMember]
        public string ChecklistStepDesc { get { return _checklistStepDesc; } set { _checklistStepDesc = value; } }
        [DALColumn("new_status_type")]
        [DataMember]
        public string NewStatusDesc { get { return _newStatusDesc; } set { _newStatusDesc = value; } }
        [DALSubInfo(typeof(ProspectChecklistItem))]
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public List<ProspectChecklistItem> ProspectChecklistItem { get { return _prospectChecklistItem; } set { _prospectChecklistItem = value; } }
        #endregion
    }

    [DataContract(Namespace = "")]
    [KnownType(typeof(AttachmentFile))]
    public class ProspectChecklistUpload : BaseObj, IProspectChecklistUpload
    {
        /// <summary>
        /// The move on create or update and the delete on update both use this folder, so they act
        /// on the same location.
        /// </summary>
        const string FILEPATH = "admissions\\prospectchecklist";
        int? _uploadId;
        int _prospectInstanceId;
        int _checklistItemId;
        bool _processed;
        IAttachmentFile _attachmentFile;

        #region Attributes and DB Columns
        [DataMember]
        [DALColumn("si_adm_prospect_checklist_upload_id")]
        public int? UploadId { get { return _uploadId; } set { _uploadId = value; } }
        [DataMember]
        [DALColumn("prospect_instance_id")]
        public int ProspectInstanceId { get { return _prospectInstanceId; } set { _prospectInstanceId = value; } }
        [DALColumn("checklist_item_id")]
        [DataMember]
        public int ChecklistItemId { get { return _checklistItemId; } set { _checklistItemId = value; } }
        [DALColumn("processed_ind")]
        [DataMember]
        public bool Processed { get { return _processed; } set { _processed = value; } }
        /// <summary>
        /// The property is typed as an interface, so Json.NET writes a $type name here and can
        /// rebuild the concrete class when reading it back; the KnownType attribute does the same
        /// job for DataContract serialization.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(AttachmentFile))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IAttachmentFile AttachmentFile { get { return _attachmentFile; } set { _attachmentFile = value; } }

        #endregion
        public ProspectChecklistUpload()
        {
            // Each constructed upload starts with an empty attachment so the validation and save
            // code can read its properties; a later assignment can still set it to null, and both
            // validators check for that.
            AttachmentFile = new AttachmentFile();
        }

        /// <summary>
        /// A new upload is accepted only with a staged temporary file to move into place; a null
        /// attachment or an empty AttachmentTemp throws a validation cBLException.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            if (AttachmentFile == null || string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
            {
                throw new cBLException("Attachment file is required.", ExceptionCode.ValidationFailure);
            }
        }

        /// <summary>
        /// An update needs an existing UploadId and at least one file change: AttachmentRemove
        /// alone means remove only, AttachmentTemp means add or replace, and both empty throws.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if (!UploadId.HasValue || AttachmentFile == null || (string.IsNullOrEmpty(AttachmentFile.AttachmentRemove) && string.IsNullOrEmpty(AttachmentFile.AttachmentTemp)))
            {
                throw new cBLException("Attachment file is required.", ExceptionCode.ValidationFailure);
            }   
        }
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ProspectChecklistUpload.CreateObject", cEnum.ActionType.Update);
            var dp = DbProviderFactory.GetDbProvider(school_id.Value) as IDbDataProviderForProspectChecklist;
            // The save returns the stored row, read into a fresh object; the local named _uploadId
            // is that object, not the field, and its AttachmentFile.Attachment is the target file
            // name.
            var _uploadId = cCBO.FillType<ProspectChecklistUpload>(dp.ProspectUploadSave(this));
            var utility = new clUtility(school_id.Value, loggedInUserId, null);
            // The file is moved only after the save because the destination name comes from the
            // saved record.
            utility.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, _uploadId.AttachmentFile.Attachment, FILEPATH);
            // Copies the saved id and attachment back onto this instance so the caller sees the
            // persisted values.
            UploadId = _uploadId.UploadId;
            AttachmentFile = _uploadId.AttachmentFile;
            return this.UploadId.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ProspectChecklistUpload.UpdateObject", cEnum.ActionType.Update);
            // A removal with no replacement clears the stored name, so the saved record no longer
            // points at a file.
            if (!string.IsNullOrEmpty(AttachmentFile.AttachmentRemove) && string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
            {
                AttachmentFile.Attachment = null;
            }
            if (!string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                // The name is checked before it reaches DeleteFile, so a name such as a/b.pdf is
                // rejected instead of being passed on as a path.
                EnsureFileName(AttachmentFile.AttachmentRemove);
            }
            var dp = DbProviderFactory.GetDbProvider(school_id.Value) as IDbDataProviderForProspectChecklist;
            var _uploadId = cCBO.FillType<ProspectChecklistUpload>(dp.ProspectUploadSave(this));
            // The old file is deleted before the new one is moved in; in the other order, a
            // replacement stored under the same name would be deleted.
            if (!string.IsNullOrEmpty(AttachmentFile.AttachmentTemp) || !string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                var utility = new clUtility(school_id.Value, loggedInUserId, null);
                if (!string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
                    utility.fileFuncs.DeleteFile(FILEPATH, AttachmentFile.AttachmentRemove);
                if (!string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                    utility.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, _uploadId.AttachmentFile.Attachment, FILEPATH);
            }
            UploadId = _uploadId.UploadId;
            AttachmentFile = _uploadId.AttachmentFile;
            // Returns 0 instead of throwing when the saved row carried no id.
            return UploadId.GetValueOrDefault();
        }

        /// <summary>
        /// Rejects any name that contains a character the platform forbids in file names, which
        /// includes the separator '/', and also the names . and .., which pass that test but name
        /// directories.
        /// </summary>
        private static void EnsureFileName(string fileName)
        {
            if (fileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0 || fileName == "." || fileName == "..")
            {
                throw new cBLException("Invalid attachment file name.", ExceptionCode.ValidationFailure);
            }
        }
    }
}
