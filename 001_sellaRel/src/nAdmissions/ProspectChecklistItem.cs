/*
 * Represents one checklist item for a prospect instance, filled from columns named by DALColumn
 * and serialized through data contracts and JSON. ProspectChecklistItemGet runs a single-item
 * provider result through ProspectCheckList.PopulateChecklist. It returns the item only when that
 * result has exactly one step holding exactly one item with the requested id. UpdateObject makes
 * the requested, completed and waived dates agree with StepInd and lists the columns to clear in
 * FieldsToNull. It then passes the object to the provider's update.
 */
namespace sellaRel.nAdmissions
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using quateBex;
    using quateBex.nBusObjInterfaces.nAdmissions;

    using Newtonsoft.Json;

    [DataContract]
    [KnownType(typeof(ProspectChecklistUpload))]
    [KnownType(typeof(ProspectChecklistRecommendation))]
    public class ProspectChecklistItem : BaseObj, IProspectChecklistItem
    {
        /// <summary>
        /// This turns on the FieldsToNull handling from construction; UpdateObject sets the flag
        /// again before saving.
        /// </summary>
        public ProspectChecklistItem()
        {
            this._useFieldsToNull = true;
        }

        [DALColumn("prospect_instance_id")]
        [DataMember]
        public int ProspectInstanceId { get; set; }

        [DALColumn("checklist_step_id")]
        [DataMember]
        public int CheckListStepId { get; set; }

        [DataMember]
        public int UserId { get; set; }

        /// <summary>
        /// This is nullable, but PopulateChecklist reads .Value on it while matching uploads and
        /// recommendations, so loaded rows need to supply it.
        /// </summary>
        [DALColumn("checklist_item_id")]
        [DataMember]
        public int? ChecklistItemId { get; set; }

        [DALColumn("checklist_item_description")]
        [DataMember]
        public string ChecklistItemDesc { get; set; }

        [DataMember]
        [DALColumn("checklist_name")]
        public string ChecklistName { get; set; }

        [DataMember]
        [DALColumn("checklist_id")]
        public int? ChecklistId { get; set; }

        [DALColumn("date_due")]
        [DataMember]
        [DBColumn("date_due")]
        public DateTime? DateDue { get; set; }

        [DataMember]
        [DALColumn("date_completed")]
        public DateTime? DateCompleted { get; set; }

        [DataMember]
        [DALColumn("date_requested")]
        public DateTime? DateRequested { get; set; }

        [DALColumn("date_waived")]
        [DataMember]
        public DateTime? DateWaived { get; set; }

        [DataMember]
        [DALColumn("required_ind")]
        public int? RequiredInd { get; set; }

        [DALColumn("step_completed")]
        [DataMember]
        public int? StepCompletedInd { get; set; }

        [DataMember]
        [DALColumn("step_ind")]
        public string StepInd { get; set; }

        /// <summary>
        /// With an empty-string default and DefaultValueHandling.Ignore, Json.NET leaves Comment
        /// out when it equals the empty string. The three publish text fields below behave the same
        /// way.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DataMember]
        [DALColumn("comment")]
        public string Comment { get; set; }

        [DataMember]
        [DALColumn("data_collection_pk")]
        public int? DataCollectionPk { get; set; }

        [DataMember]
        [DALColumn("data_collection_pk_status")]
        public int? DataCollectionPkStatus { get; set; }

        [DALColumn("data_collection_type_id")]
        [DataMember]
        public int? DataCollectionTypeId { get; set; } // data_collection_type

        [DataMember]
        [DALColumn("publish")]
        public int PublishInd { get; set; }

        [DALColumn("publish_description")]
        [DataMember]
        [DefaultValue("")]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string PublishDescription { get; set; }

        [DALColumn("publish_link")]
        [DataMember]
        [DefaultValue("")]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string PublishLink { get; set; }

        [DataMember]
        [DefaultValue("")]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DALColumn("publish_file")]
        public string PublishFile { get; set; }

        [DataMember]
        [DALColumn("allow_upload")]
        public bool AllowUpload { get; set; }

        /// <summary>
        /// PopulateChecklist fills this only for items that allow uploads or have data collection
        /// type id 4.
        /// </summary>
        [DALSubInfo(typeof(ProspectChecklistUpload))]
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IProspectChecklistUpload ProspectChecklistUpload { get; set; }

        [DataMember]
        [DALColumn("recommend_ind")]
        public bool RecommendInd { get; set; }

        [DataMember]
        [DALColumn("recommend_recipient_label")]
        public string RecommendRecipientLabel { get; set; }

        [DataMember]
        [DALColumn("recommend_email_subject")]
        public string RecommendEmailSubject { get; set; }

        [DataMember]
        [DALColumn("recommend_email_text")]
        public string RecommendEmailText { get; set; }

        [DataMember]
        [DALColumn("recommend_page_text")]
        public string RecommendPageText { get; set; }

        [DataMember]
        [DALColumn("decision_auto_waive_ind")]
        public bool? DecisionAutoWaive { get; set; }

        /// <summary>
        /// PopulateChecklist sets this only for items with data collection type id 4 and clears it
        /// for all others.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(ProspectChecklistRecommendation))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IProspectChecklistRecommendation Recommendation { get; set; }

        /// <summary>
        /// get item
        /// </summary>
        public static ProspectChecklistItem ProspectChecklistItemGet(int schoolId, int loggedInUserId, int prospectInstanceId, int checklistItemId)
        {
            // This empty instance is replaced by PopulateChecklist's result.
            var checklist = new ProspectCheckList();
            using (var ds = 
                DbProviderFactory.GetDbProvider(schoolId).ProspectChecklistItemGet(prospectInstanceId,checklistItemId))
            {
                checklist = ProspectCheckList.PopulateChecklist(ds);
            }

            ProspectChecklistItem result = null;
            // Any other shape yields null. Two steps, a step with two items, or an item with a
            // different id all return null.
            if (checklist.ProspectChecklistStep != null && checklist.ProspectChecklistStep.Count == 1)
            {
                var step = checklist.ProspectChecklistStep[0];
                if (step.ProspectChecklistItem != null && step.ProspectChecklistItem.Count == 1)
                {
                    var item = step.ProspectChecklistItem[0];
                    // This compares an int? with an int, so an item with a null id never matches.
                    if (item.ChecklistItemId == checklistItemId)
                    {
                        result = item;
                    }
                }
            }

            return result;
        }

        #region Methods

        protected override int UpdateObject(int loggedInUserId)
        {
            // explicitly set these so db will not be confused
            this._useFieldsToNull = true;
            // The modifying user is recorded on every save, whatever the status.
            this.last_modify_user_id = loggedInUserId;
            switch (this.StepInd)
            {
                // The existing completion date is kept, or today's date with no time is used. The
                // waived date is then cleared both in memory and through FieldsToNull, so the
                // stored column is written as null.
                case "Completed":
                    this.DateCompleted = this.DateCompleted ?? DateTime.Now.Date;
                    this.DateWaived = null;
                    this.FieldsToNull.Add("date_waived");
                    break;
                case "Waived":
                    this.DateWaived = this.DateWaived ?? DateTime.Now.Date;
                    this.DateCompleted = null;
                    this.FieldsToNull.Add("date_completed");
                    break;
                // These three statuses share a requested date, which defaults to today. Both the
                // completed and waived dates are cleared.
                case "Requested":
                case "Started":
                case "Scheduled":
                    this.DateRequested = this.DateRequested ?? DateTime.Now.Date;
                    this.DateCompleted = null;
                    this.DateWaived = null;
                    this.FieldsToNull.Add("date_completed");
                    this.FieldsToNull.Add("date_waived");
                    break;
                // Matching is case-sensitive, so a lowercase "completed" or a null StepInd also
                // lands here and clears all three dates.
                default:
                    // not received or invalid status... clear everything
                    this.DateRequested = null;
                    this.DateCompleted = null;
                    this.DateWaived = null;
                    this.FieldsToNull.Add("date_waived");
                    this.FieldsToNull.Add("date_completed");
                    this.FieldsToNull.Add("date_requested");
                    break;
            }

            // school_id must have a value. The provider's return value is passed back to the
            // caller.
            return DbProviderFactory.GetDbProvider(this.school_id.Value).ProspectChecklistItemUpdate(this);
        }

        #endregion Methods
    }
}
