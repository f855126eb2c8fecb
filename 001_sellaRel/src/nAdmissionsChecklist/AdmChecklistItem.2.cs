/*
 * Reads and saves admissions checklist items, which each carry an optional attachment file and a
 * set of candidate-apply options. Reads ask the school's provider for the items of one checklist
 * step, optionally narrowed to one item id, and map the rows with cCBO.FillList. On save the
 * attachment names are first cut down to bare file names and the row is saved together with
 * CandidateApplyOptions. After that, any uploaded temp file is moved into the admissions\checklist
 * folder under a name that starts with the item id and an underscore. The database save has to
 * come before the file move, because on create the id used in that prefix comes from the save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using sellaRel.nAdmissions;
using quateBex.nBusObjInterfaces.nAdmissions;
using sellaRel.nTools;
using clEnum;
namespace sellaRel.nAdmissionsChecklist
{
    /// <summary>
    /// These KnownType entries let the data contract serializer handle the concrete types behind
    /// the AttachmentFile interface property and the options property.
    /// </summary>
    [KnownType(typeof(AttachmentFile))]
    [KnownType(typeof(AdmChecklistCandidateApply))]
    public class AdmChecklistItem : BaseObj, IAdmChecklistItem
    {
        #region properties
        [DALColumn("checklist_item_id")]
        [DataMember]
        public int? ChecklistItemId { get; set; }

        [DALColumn("checklist_step_id")]
        [DataMember]
        public int ChecklistStepId { get; set; }

        [DataMember]
        [DALColumn("checklist_item_description")]
        public string ChecklistItemDesc { get; set; }

        [DataMember]
        [DALColumn("checklist_name")]
        public string ChecklistName { get; set; }

        [DALColumn("checklist_id")]
        [DataMember]
        public int ChecklistId { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int? SortOrder { get; set; }

        [DALColumn("date_due")]
        [DataMember]
        public DateTime? DateDue { get; set; }

        [DataMember]
        [DALColumn("reminder_type_id")]
        public int ReminderTypeId { get; set; }

        [DataMember]
        [DALColumn("reminder_type")]
        public string ReminderType { get; set; }

        [DataMember]
        [DALColumn("reminder_days")]
        public int? ReminderDays { get; set; }

        [DALColumn("data_collection_type_id")]
        [DataMember]
        public int DataCollectionTypeId { get; set; }

        [DataMember]
        [DALColumn("delivery_method_type_id")]
        public int DeliveryMethodTypeId { get; set; }

        [DataMember]
        [DALColumn("required")]
        public bool? Required { get; set; }

        [DataMember]
        [DALColumn("user_id_responsible")]
        public int? UserIdResponsible { get; set; }

        [DataMember]
        [DALColumn("user_responsible")]
        public string UserResponsible { get; set; }

        [DataMember]
        [DALColumn("deleted")]
        public bool Deleted { get; set; }

        [DataMember]
        [DALColumn("adm_checklist_type_id")]
        public int? AdmChecklistTypeId { get; set; }

        [DALColumn("external_description")]
        [DataMember]
        public string ExternalDesc { get; set; }

        [DALColumn("publish")]
        [DataMember]
        public bool Publish { get; set; }

        [DALColumn("publish_description")]
        [DataMember]
        public string PublishDesc { get; set; }

        [DataMember]
        [DALColumn("publish_link")]
        public string PublishLink { get; set; }

        [DataMember]
        [DALColumn("allow_upload")]
        public bool AllowUpload { get; set; }

        [DataMember]
        [DALColumn("family_notification")]
        public bool FamilyNotification { get; set; }

        [DataMember]
        [DALColumn("family_reminder_type_id")]
        public int FamilyReminderTypeId { get; set; }

        [DataMember]
        [DALColumn("family_reminder_days")]
        public int? FamilyReminderDays { get; set; }

        /// <summary>
        /// TypeNameHandling.Objects makes Json.NET write and read type information, so the
        /// IAttachmentFile interface can be deserialized into a concrete object.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(AttachmentFile))]
        [DataMember]
        public IAttachmentFile AttachmentFile { get; set; }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(AdmChecklistCandidateApply))]
        public AdmChecklistCandidateApply CandidateApplyOptions { get; set; }
        #endregion

        #region constructors

        /// <summary>
        /// CandidateApplyOptions starts out non-null because save and delete pass it straight to
        /// the provider.
        /// </summary>
        public AdmChecklistItem()
		{
            CandidateApplyOptions = new AdmChecklistCandidateApply();
		}

        #endregion

        #region static methods
        /// <summary>
        /// Returns the first match, or a new empty item with a null ChecklistItemId when nothing is
        /// found.
        /// </summary>
        public static AdmChecklistItem AdmChecklistItemGet(int schoolId, int loggedInUserId, int checklistId, int checklistStepId, int checklistItemId)
        {
            List<AdmChecklistItem> checklistItemList = AdmChecklistItem.AdmChecklistItemsGet(schoolId, loggedInUserId, checklistId, checklistStepId, checklistItemId);
            AdmChecklistItem retVal = new AdmChecklistItem();
            if (checklistItemList != null && checklistItemList.Count > 0)
            {
                retVal = checklistItemList[0];
            }
            return retVal;
        }

        /// <summary>
        /// Returns every item of the given step, passing null for the item id.
        /// </summary>
        public static List<AdmChecklistItem> AdmChecklistItemGet(int schoolId, int loggedInUserId, int checklistId, int checklistStepId)
        {
            return AdmChecklistItem.AdmChecklistItemsGet(schoolId, loggedInUserId, checklistId, checklistStepId, null);
        }

        private static List<AdmChecklistItem> AdmChecklistItemsGet(int schoolId, int loggedInUserId, int checklistId, int checklistStepId, int? checklistItemId)
        {
            return cCBO.FillList<AdmChecklistItem>(((IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider(schoolId)).AdmChecklistItemGet(checklistId, checklistStepId, checklistItemId));
        }
        #endregion

        #region save related

        /// <summary>
        /// A missing attachment is replaced by an empty AttachmentFile so the name handling below
        /// does not dereference null.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id,loggedInUserId, "AdmChecklistItem.CreateObject",cEnum.ActionType.Modify);
            if (AttachmentFile == null)
            {
                AttachmentFile = new AttachmentFile();
            }
            AttachmentFile.Attachment = AttachmentFileName(AttachmentFile.Attachment);
            // The save returns the new key, and the file move below needs that key for its prefix.
            this.ChecklistItemId = ((IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider((int)school_id)).AdmChecklistItemSave(this,this.CandidateApplyOptions);
            // A file is moved only when there is both a final name and an uploaded temp file.
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
            {
                FileUtility fu = new FileUtility(school_id.Value, loggedInUserId, null);
                // With id 42 and attachment "form.pdf", the temp file is stored as "42_form.pdf"
                // in admissions\checklist.
                fu.fileFuncs.MoveToFtpImages(AttachmentFileName(AttachmentFile.AttachmentTemp), ChecklistItemId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + AttachmentFile.Attachment, @"admissions\checklist");
            }
            return (int)ChecklistItemId;
        }

        /// <summary>
        /// The item already has an id, so the prefix can be added to the name before the row is
        /// saved.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "AdmChecklistItem.UpdateObject", cEnum.ActionType.Modify);
            if (AttachmentFile == null)
            {
                AttachmentFile = new AttachmentFile();
            }
            AttachmentFile.Attachment = AttachmentFileName(AttachmentFile.Attachment);
            // The name of the file to remove is also cut down to a bare file name.
            AttachmentFile.AttachmentRemove = AttachmentFileName(AttachmentFile.AttachmentRemove);
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment))
            {
                // The prefix is added only for a fresh upload (a temp file is present) and only
                // when the name lacks it, so re-saving "42_form.pdf" does not turn it into
                // "42_42_form.pdf".
                if (!AttachmentFile.Attachment.StartsWith(this.ChecklistItemId.ToString() + "_", StringComparison.Ordinal) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    AttachmentFile.Attachment = this.ChecklistItemId.ToString() + "_" + AttachmentFile.Attachment;
                }
            }
            ((IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider((int)school_id)).AdmChecklistItemSave(this, this.CandidateApplyOptions);
            // File work happens only when there is something to place or to remove.
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) || !string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                FileUtility fu = new FileUtility(school_id.Value, loggedInUserId, null);
                if(!string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
                {
                    // The removal name gets the same id prefix so it matches the stored file, for
                    // example "old.pdf" with id 42 becomes "42_old.pdf".
                    if (!AttachmentFile.AttachmentRemove.StartsWith(this.ChecklistItemId.ToString() + "_", StringComparison.Ordinal))
                    {
                        AttachmentFile.AttachmentRemove = this.ChecklistItemId.ToString() + "_" + AttachmentFile.AttachmentRemove;
                    }
                    // The delete runs before the move, so a new file that has the same final name
                    // as the removed one is placed after the delete and is not lost.
                    fu.fileFuncs.DeleteFile(@"admissions\checklist", AttachmentFile.AttachmentRemove);
                }
                if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    fu.fileFuncs.MoveToFtpImages(AttachmentFileName(AttachmentFile.AttachmentTemp), AttachmentFile.Attachment, @"admissions\checklist");
                }
            }
            return (int)ChecklistItemId;
        }

        /// <summary>
        /// Only the provider is called here, with the options; no attachment file is deleted, and
        /// the result is always 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "AdmChecklistItem.DeleteObject", cEnum.ActionType.Modify);
            ((IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider((int)school_id)).AdmChecklistItemDelete(this,this.CandidateApplyOptions, loggedInUserId);
            return 0;
        }

        /// <summary>
        /// Returns null or empty input unchanged; otherwise it strips any directory part from the
        /// name.
        /// </summary>
        private static string AttachmentFileName(string name)
        {
            return string.IsNullOrEmpty(name) ? name : System.IO.Path.GetFileName(name);
        }
        #endregion
    }
}
