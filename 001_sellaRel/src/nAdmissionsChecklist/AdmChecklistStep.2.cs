/*
 * Represents one step of an admissions checklist, with its child checklist items and
 * candidate-apply options, and loads, saves and deletes steps through the school's database
 * provider. Loading runs one provider query that returns two tables: cCBO.FillList maps the first
 * to steps, and the item rows in the second are attached by hand to the step with the matching
 * checklist_step_id. AdmChecklistStepGet and the public AdmChecklistDetailsGet both funnel into
 * the private overload. The Create, Update and Delete overrides log the action and pass the step
 * together with its CandidateApplyOptions to the provider.
 */
using System;
using System.Data;
using System.Collections.Generic;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace sellaRel.nAdmissionsChecklist
{
    /// <summary>
    /// KnownType lists the child types so a DataContractSerializer can handle AdmChecklistItem and
    /// AdmChecklistCandidateApply members of a step.
    /// </summary>
    [KnownType(typeof(AdmChecklistItem))]
    [KnownType(typeof(AdmChecklistCandidateApply))]
    public class AdmChecklistStep : BaseObj, IAdmChecklistStep
    {
        private Int32? _checklistStepId;
        private Int32 _checklistId;
        private String _checklistStepDesc;
        private Int32? _sortOrder;
        private Int32? _preRequisiteStep;
        private Int32? _statusChange;
        private Int32? _newStatusTypeId;
        private Boolean _required;
        private Boolean _deleted;
        private Int32? _admProcessStepPreRequisiteStepId;
        private List<AdmChecklistItem> _admChecklistItem;
        private AdmChecklistCandidateApply _candidateApplyOptions;

        public AdmChecklistStep()
        {
          // Every new step starts with an empty candidate-apply object, so the save and delete
          // calls below receive a non-null options argument unless the property is later set to
          // null.
          CandidateApplyOptions = new AdmChecklistCandidateApply();  
        }

        [DataMember]
        [DALColumn("checklist_step_id")]
        public Int32? ChecklistStepId
        {
            get { return this._checklistStepId; }
            set { this._checklistStepId = value; }
        }

        [DALColumn("checklist_id")]
        [DataMember]
        public Int32 ChecklistId
        {
            get { return this._checklistId; }
            set { this._checklistId = value; }
        }

        [DataMember]
        [DALColumn("checklist_step_description")]
        public String ChecklistStepDesc
        {
            get { return this._checklistStepDesc; }
            set { this._checklistStepDesc = value; }
        }

        [DALColumn("sort_order")]
        [DataMember]
        public Int32? SortOrder
        {
            get { return this._sortOrder; }
            set { this._sortOrder = value; }
        }

        [DataMember]
        [DALColumn("prerequisite_step")]
        public Int32? PreRequisiteStep
        {
            get { return this._preRequisiteStep; }
            set { this._preRequisiteStep = value; }
        }

        [DataMember]
        [DALColumn("status_change")]
        public Int32? StatusChange
        {
            get { return this._statusChange; }
            set { this._statusChange = value; }
        }

        [DataMember]
        [DALColumn("new_status_type_id")]
        public Int32? NewStatusTypeId
        {
            get { return this._newStatusTypeId; }
            set { this._newStatusTypeId = value; }
        }

        [DataMember]
        [DALColumn("required")]
        public Boolean Required
        {
            get { return this._required; }
            set { this._required = value; }
        }

        [DataMember]
        [DALColumn("deleted")]
        public Boolean Deleted
        {
            get { return this._deleted; }
            set { this._deleted = value; }
        }

        [DataMember]
        [DALColumn("adm_process_step_prereq_step_id")]
        public Int32? AdmProcessStepPreRequisiteStepId
        {
            get { return this._admProcessStepPreRequisiteStepId; }
            set { this._admProcessStepPreRequisiteStepId = value; }
        }

        /// <summary>
        /// TypeNameHandling.Objects makes Json.NET write and read a $type entry for the objects in
        /// this property. After loading, the list stays null for a step that has no item rows.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]        
        [DataMember]
        [DALSubInfo(typeof(AdmChecklistItem))]
        public List<AdmChecklistItem> AdmChecklistItem
        {
            get { return this._admChecklistItem; }
            set { this._admChecklistItem = value; }
        }

        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DataMember]
        [DALSubInfo(typeof(AdmChecklistCandidateApply))]
        public AdmChecklistCandidateApply CandidateApplyOptions
        {
            get { return this._candidateApplyOptions; }
            set { this._candidateApplyOptions = value; }
        }


        public static AdmChecklistStep AdmChecklistStepGet(int schoolId, int loggedInUserId, int checklistId, int checklistStepId)
        {
            // Delegates to the private loader with the requested step id and keeps only the first
            // step returned. If the list is null or empty, a fresh step is returned instead, so
            // callers never get null, but that step has a null ChecklistStepId.
            List<AdmChecklistStep> admChecklistStep = AdmChecklistDetailsGet(schoolId, loggedInUserId, checklistId, checklistStepId);
            AdmChecklistStep result = new sellaRel.nAdmissionsChecklist.AdmChecklistStep();

            if (admChecklistStep != null && admChecklistStep.Count > 0)
            {
                result = admChecklistStep[0];
            }
            return result;
        }

        public static List<AdmChecklistStep> AdmChecklistDetailsGet(int schoolId, int loggedInUserId, int checklistId)
        {
            // Passes null as the step id; the single-step lookup above is the only caller that
            // supplies one.
            return AdmChecklistDetailsGet(schoolId, loggedInUserId, checklistId, null);
        }

        private static List<AdmChecklistStep> AdmChecklistDetailsGet(int schoolId,int loggedInUserId, int checklistId, int? checklistStepId)
        {
            List<AdmChecklistStep> findChecklistStepObjs;            
            // The provider returns a DataSet in which Tables[0] must hold the step rows and
            // Tables[1] the item rows; a missing table makes the indexer throw.
            DataSet objs = DbProviderFactory.GetDbProvider(schoolId).AdmChecklistDetailsGet(checklistId, checklistStepId);            
            // FillList turns the first table into the step list through a DataReader; the item
            // lists are not set here.
            findChecklistStepObjs = cCBO.FillList<AdmChecklistStep>(objs.Tables[0].CreateDataReader());
            
            AdmChecklistItem tempChecklistItem;
            // Each item row is matched against every step by checklist_step_id. For example, with
            // steps 5, 7 and 9 and item rows for steps 5, 5 and 7, step 5 gets two items, step 7
            // gets one, and step 9 keeps a null list; a row whose step id matches no step is
            // dropped.
            foreach (DataRow dr in objs.Tables[1].Rows)
            {
                // A new item and attachment are created for each row before the match, so each
                // row's data lands in its own object.
                tempChecklistItem = new AdmChecklistItem();
                tempChecklistItem.AttachmentFile = new nAdmissions.AttachmentFile();
                foreach (AdmChecklistStep o in findChecklistStepObjs)
                {
                    // A step whose ChecklistStepId is null never equals the row's id under
                    // nullable comparison, so it gets no items.
                    if (o.ChecklistStepId == (int)dr["checklist_step_id"])
                    {
                        if (o.AdmChecklistItem == null)
                        {
                            o.AdmChecklistItem = new List<AdmChecklistItem>();
                        }
                        // ChecklistId comes from the method argument, not from the row.
                        tempChecklistItem.ChecklistId = checklistId;
                        tempChecklistItem.ChecklistItemId =  Convert.ToInt32(dr["checklist_item_id"]);
                        tempChecklistItem.ChecklistStepId = Convert.ToInt32(dr["checklist_step_id"]);
                        tempChecklistItem.ChecklistItemDesc = dr["checklist_item_description"].ToString();
                        // Nullable columns are copied only when they are not DBNull, so the item
                        // keeps its default otherwise; text columns use ToString, which turns
                        // DBNull into an empty string.
                        if(!DBNull.Value.Equals(dr["sort_order"])) tempChecklistItem.SortOrder = Convert.ToInt32(dr["sort_order"]);
                        if (!DBNull.Value.Equals(dr["date_due"])) tempChecklistItem.DateDue = Convert.ToDateTime(dr["date_due"]);
                        if (!DBNull.Value.Equals(dr["reminder_type_id"])) tempChecklistItem.ReminderTypeId = Convert.ToInt32(dr["reminder_type_id"]);
                        tempChecklistItem.ReminderType = dr["reminder_type"].ToString();
                        if (!DBNull.Value.Equals(dr["reminder_days"])) tempChecklistItem.ReminderDays = Convert.ToInt32(dr["reminder_days"]);
                        if (!DBNull.Value.Equals(dr["data_collection_type_id"])) tempChecklistItem.DataCollectionTypeId = Convert.ToInt32(dr["data_collection_type_id"]);
                        if (!DBNull.Value.Equals(dr["delivery_method_type_id"])) tempChecklistItem.DeliveryMethodTypeId = Convert.ToInt32(dr["delivery_method_type_id"]);
                        if (!DBNull.Value.Equals(dr["required"])) tempChecklistItem.Required = Convert.ToBoolean(dr["required"]);
                        if (!DBNull.Value.Equals(dr["user_id_responsible"])) tempChecklistItem.UserIdResponsible = Convert.ToInt32(dr["user_id_responsible"]);
                        tempChecklistItem.UserResponsible = dr["user_responsible"].ToString();
                        if (!DBNull.Value.Equals(dr["adm_checklist_type_id"])) tempChecklistItem.AdmChecklistTypeId = Convert.ToInt32(dr["adm_checklist_type_id"]);
                        tempChecklistItem.ExternalDesc = dr["external_description"].ToString();
                        if (!DBNull.Value.Equals(dr["publish"])) tempChecklistItem.Publish = Convert.ToBoolean(dr["publish"]);
                        tempChecklistItem.PublishDesc = dr["publish_description"].ToString();
                        tempChecklistItem.PublishLink = dr["publish_link"].ToString();                        
                        // The attachment text goes on the AttachmentFile created for this row.
                        tempChecklistItem.AttachmentFile.Attachment = dr["attachment"].ToString();
                        if (!DBNull.Value.Equals(dr["allow_upload"])) tempChecklistItem.AllowUpload = Convert.ToBoolean(dr["allow_upload"]);
                        if (!DBNull.Value.Equals(dr["family_notification"])) tempChecklistItem.FamilyNotification = Convert.ToBoolean(dr["family_notification"]);
                        if (!DBNull.Value.Equals(dr["family_reminder_type_id"])) tempChecklistItem.FamilyReminderTypeId = Convert.ToInt32(dr["family_reminder_type_id"]);
                        if (!DBNull.Value.Equals(dr["family_reminder_days"])) tempChecklistItem.FamilyReminderDays = Convert.ToInt32(dr["family_reminder_days"]);
                        o.AdmChecklistItem.Add(tempChecklistItem);
                    }
                }
            }
            return findChecklistStepObjs;
        }


        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AdmChecklistStep.CreateObject", clEnum.cEnum.ActionType.EDIT);
            // The id the provider returns from the save is stored on the step and also returned as
            // the create result.
            this.ChecklistStepId =
                                DbProviderFactory.GetDbProvider(school_id.Value)
                                                 .AdmChecklistStepSave(this, this.CandidateApplyOptions);
            return this.ChecklistStepId.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AdmChecklistStep.UpdateObject", clEnum.cEnum.ActionType.EDIT);
            // Uses the same save call as CreateObject but discards its return value and always
            // returns 0.
            DbProviderFactory.GetDbProvider(school_id.Value).AdmChecklistStepSave(this,this.CandidateApplyOptions);
            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AdmChecklistItem.DeleteObject", clEnum.cEnum.ActionType.EDIT);
            // Deletion passes the candidate-apply options and the acting user id to the provider
            // along with the step.
            DbProviderFactory.GetDbProvider(school_id.Value).AdmChecklistStepDelete(this, this.CandidateApplyOptions, loggedInUserId);
            return 0;
        }

    }
}
