/*
 * Holds one checklist item and keeps its attachment file in step with the database row. Reads go
 * through one private query against the school's checklist data provider, which the two public
 * getters narrow to one item or open to a whole step. Create saves first to obtain the new id,
 * then moves any uploaded temp file under an id-prefixed name. Update applies the same prefix
 * before saving, then deletes a file marked for removal before moving in a new upload. The
 * candidate-apply options travel with the item on every save and delete call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nAdmissions;
using sellaRel.nTools;
using Newtonsoft.Json;
namespace sellaRel.nAdmissionsChecklist
{
    [DataContract]
    [KnownType(typeof(AttachmentFile))]
    [KnownType(typeof(AdmChecklistCandidateApply))]
    public class AdmChecklistItem : BaseObj, quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistItem
    {

        /// <summary>
        /// Starting with an empty options object means the save and delete calls always pass a
        /// non-null candidate-apply argument unless a caller replaces it with null.
        /// </summary>
        public AdmChecklistItem()
        {
            CandidateApplyOptions = new AdmChecklistCandidateApply();
        }

        #region Properties

        [quateBex.DALColumn("checklist_item_id")]
        [DataMember]
        public int? ChecklistItemId { get; set; }
        [quateBex.DALColumn("checklist_step_id")]
        [DataMember]
        public int ChecklistStepId { get; set; }
        [quateBex.DALColumn("checklist_item_description")]
        [DataMember]
        public string ChecklistItemDesc { get; set; }
        [quateBex.DALColumn("checklist_name")]
        [DataMember]
        public string ChecklistName { get; set; }
        [quateBex.DALColumn("checklist_id")]
        [DataMember]
        public int ChecklistId { get; set; }
        [quateBex.DALColumn("sort_order")]
        [DataMember]
        public int? SortOrder { get; set; }
        [quateBex.DALColumn("date_due")]
        [DataMember]
        public DateTime? DateDue { get; set; }
        [quateBex.DALColumn("reminder_type_id")]
        [DataMember]
        public int ReminderTypeId { get; set; }
        [quateBex.DALColumn("reminder_type")]
        [DataMember]
        public string ReminderType { get; set; }
        [quateBex.DALColumn("reminder_days")]
        [DataMember]
        public int? ReminderDays { get; set; }
        [quateBex.DALColumn("data_collection_type_id")]
        [DataMember]
        public int DataCollectionTypeId { get; set; }
        [quateBex.DALColumn("delivery_method_type_id")]
        [DataMember]
        public int DeliveryMethodTypeId { get; set; }
        [quateBex.DALColumn("required")]
        [DataMember]
        public bool? Required { get; set; }
        [quateBex.DALColumn("user_id_responsible")]
        [DataMember]
        public int? UserIdResponsible { get; set; }
        [quateBex.DALColumn("user_responsible")]
        [DataMember]
        public string UserResponsible { get; set; }
        [quateBex.DALColumn("deleted")]
        [DataMember]
        public bool Deleted { get; set; }
        [quateBex.DALColumn("adm_checklist_type_id")]
        [DataMember]
        public int? AdmChecklistTypeId { get; set; }
        [quateBex.DALColumn("external_description")]
        [DataMember]
        public string ExternalDesc { get; set; }
        [quateBex.DALColumn("publish")]
        [DataMember]
        public bool Publish { get; set; }
        [quateBex.DALColumn("publish_description")]
        [DataMember]
        public string PublishDesc { get; set; }
        [quateBex.DALColumn("publish_link")]
        [DataMember]
        public string PublishLink { get; set; }
        [quateBex.DALColumn("publish_type_to_checklist")]
        [DataMember]
        public bool PublishToChecklist { get; set; }
        [quateBex.DALColumn("allow_upload")]
        [DataMember]
        public bool AllowUpload { get; set; }
        [quateBex.DALColumn("family_notification")]
        [DataMember]
        public bool FamilyNotification { get; set; }
        [quateBex.DALColumn("family_reminder_type_id")]
        [DataMember]
        public int FamilyReminderTypeId { get; set; }
        [quateBex.DALColumn("family_reminder_days")]
        [DataMember]
        public int? FamilyReminderDays { get; set; }
        [quateBex.DALColumn("recommend_ind")]
        [DataMember]
        public bool RecommendInd { get; set; }
        [quateBex.DALColumn("recommend_type_id")]
        [DataMember]
        public int? RecommendTypeId { get; set; }
        [quateBex.DALColumn("recommend_recipient_label")]
        [DataMember]
        public string RecommendRecipientLabel { get; set; }
        [quateBex.DALColumn("recommend_email_subject")]
        [DataMember]
        public string RecommendEmailSubject { get; set; }
        [quateBex.DALColumn("recommend_email_text")]
        [DataMember]
        public string RecommendEmailText { get; set; }
        [quateBex.DALColumn("recommend_page_text")]
        [DataMember]
        public string RecommendPageText { get; set; }
        [quateBex.DALColumn("decision_auto_waive_ind")]
        [DataMember]
        public bool? DecisionAutoWaive { get; set; }

        /// <summary>
        /// Typed as the interface, so JSON ignores it and goes through the private concrete-typed
        /// property below, which Newtonsoft.Json can instantiate when reading.
        /// </summary>
        [quateBex.DALSubInfo(typeof(AttachmentFile))]
        [JsonIgnore]
        [DataMember]
        public quateBex.nBusObjInterfaces.nAdmissions.IAttachmentFile AttachmentFile { get; set; }

        /// <summary>
        /// The getter uses an "as" cast, so an interface value of any other implementation is
        /// written to JSON as null.
        /// </summary>
        [JsonProperty("AttachmentFile")]
        private AttachmentFile AttachmentFileJson
        {
            get { return AttachmentFile as AttachmentFile; }
            set { AttachmentFile = value; }
        }

        /// <summary>
        /// TypeNameHandling.Objects makes the JSON carry the object's type name, letting a derived
        /// options type round-trip.
        /// </summary>
        [DataMember]
        [quateBex.DALSubInfo(typeof(AdmChecklistCandidateApply))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public AdmChecklistCandidateApply CandidateApplyOptions { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Never returns null: with no matching row the caller gets a fresh item whose
        /// ChecklistItemId is still null. With several rows, only the first is kept.
        /// </summary>
        public static AdmChecklistItem AdmChecklistItemGet(int schoolId, int loggedInUserId, int checklistId, int checklistStepId, int checklistItemId)
        {
            List<AdmChecklistItem> retList = AdmChecklistItemsGet(schoolId, loggedInUserId, checklistId, checklistStepId, checklistItemId);
            AdmChecklistItem result = new AdmChecklistItem();

            if (retList != null && retList.Count > 0)
            {
                result = retList[0];
            }

            return result;
        }

        /// <summary>
        /// Passing a null item id makes the provider return every item in the step rather than one.
        /// </summary>
        public static List<AdmChecklistItem> AdmChecklistItemGet(int schoolId, int loggedInUserId, int checklistId, int checklistStepId)
        {
            return AdmChecklistItemsGet(schoolId, loggedInUserId, checklistId, checklistStepId, null);
        }

        /// <summary>
        /// Both public getters funnel through here, so the provider call and row mapping live in
        /// one place. loggedInUserId is accepted but not passed on.
        /// </summary>
        private static List<AdmChecklistItem> AdmChecklistItemsGet(int schoolId, int loggedInUserId, int checklistId, int checklistStepId, int? checklistItemId)
        {

            return cCBO.FillList<AdmChecklistItem>(((quateBex.nDalInterfaces.IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider(schoolId)).AdmChecklistItemGet(checklistId, checklistStepId, checklistItemId));
        }


        protected override int CreateObject(int loggedInUserId)
        {
            // Created here so that the property reads below cannot fail on a missing attachment
            // object.
            if (AttachmentFile == null)
                AttachmentFile = new AttachmentFile();

            // The provider's return value becomes the item's id, and the later file name and
            // return value both depend on it.
            ChecklistItemId = ((quateBex.nDalInterfaces.IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider((int)school_id)).AdmChecklistItemSave(this, CandidateApplyOptions);

            // A file is moved only for a fresh upload, which needs both a target name and a temp
            // file. Saving with just a name moves nothing.
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
            {
                FileUtility f = new FileUtility((int)school_id, loggedInUserId);
                // The target name is the new id, an underscore, and the upload name, for example
                // id 42 and "form.pdf" give "42_form.pdf". .Value requires the save to have
                // returned an id.
                f.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, ChecklistItemId.Value.ToString() + "_" + AttachmentFile.Attachment, @"admissions\checklist");
            }

            return (int)ChecklistItemId;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            // Same guard as in create, so the attachment checks below never meet a null object.
            if (AttachmentFile == null) AttachmentFile = new AttachmentFile();

            // The prefix is added only for a new upload (temp file present) whose name lacks it,
            // and this happens before the save so the stored name matches the moved file. With id
            // 42, "form.pdf" becomes "42_form.pdf", while "42_form.pdf" is left unchanged.
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment))
            {
                if (!AttachmentFile.Attachment.StartsWith(ChecklistItemId.ToString() + "_", StringComparison.Ordinal) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                    AttachmentFile.Attachment = ChecklistItemId.ToString() + "_" + AttachmentFile.Attachment;
            }

            ((quateBex.nDalInterfaces.IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider((int)school_id)).AdmChecklistItemSave(this, CandidateApplyOptions);

            // The file helper is built only when there is a removal or an attachment to handle.
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) || !string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                FileUtility f = new FileUtility((int)school_id, loggedInUserId);

                if (!string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
                {
                    // The removal name gets the same ordinal prefix check, so both "old.pdf" and
                    // "42_old.pdf" delete "42_old.pdf" for item 42.
                    if (!AttachmentFile.AttachmentRemove.StartsWith(ChecklistItemId.ToString() + "_", StringComparison.Ordinal)) AttachmentFile.AttachmentRemove = ChecklistItemId.ToString() + "_" + AttachmentFile.AttachmentRemove;
                    // Deleting before the move means that a removal naming the same file as the
                    // new upload cannot erase the file just moved in.
                    f.fileFuncs.DeleteFile(@"admissions\checklist", AttachmentFile.AttachmentRemove);
                }
                if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    // Attachment already carries the id prefix from the step before the save, so
                    // the temp file lands under the stored name.
                    f.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, AttachmentFile.Attachment, @"admissions\checklist");
                }

            }

            return (int)ChecklistItemId;
        }

        /// <summary>
        /// The provider receives the options and the user id along with the item. The method
        /// reports 0 whatever the outcome.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {

            ((quateBex.nDalInterfaces.IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider((int)school_id)).AdmChecklistItemDelete(this, CandidateApplyOptions, loggedInUserId);
            return 0;
        }
        
        #endregion





    }
}
