/*
 * Holds one checklist step with its items, read in a single provider call that returns a data set
 * of step rows and item rows. The rows are mapped to objects, and each step is given the items
 * whose step id matches its own. Create stores the id the provider returns. Update and delete pass
 * the step and its candidate-apply options to the same provider and report 0.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nTools;
using Newtonsoft.Json;

namespace sellaRel.nAdmissionsChecklist
{
    [DataContract]
    [KnownType(typeof(AdmChecklistItem))]
    [KnownType(typeof(AdmChecklistCandidateApply))]
    public class AdmChecklistStep : BaseObj, quateBex.nBusObjInterfaces.nAdmissionsChecklist.IAdmChecklistStep
    {

        /// <summary>
        /// The default options object keeps the candidate-apply argument of every save and delete
        /// non-null unless replaced.
        /// </summary>
        public AdmChecklistStep()
        {
            CandidateApplyOptions = new AdmChecklistCandidateApply();
        }

        #region Properties
        [DataMember]
        [quateBex.DALColumn("checklist_step_id")]
        public int? ChecklistStepId { get; set; }
        [quateBex.DALColumn("checklist_id")]
        [DataMember]
        public int ChecklistId { get; set; }
        [quateBex.DALColumn("checklist_step_description")]
        [DataMember]
        public string ChecklistStepDesc { get; set; }
        [quateBex.DALColumn("sort_order")]
        [DataMember]
        public int? SortOrder { get; set; }
        [quateBex.DALColumn("prerequisite_step")]
        [DataMember]
        public int? PreRequisiteStep { get; set; }
        [DataMember]
        [quateBex.DALColumn("status_change")]
        public int? StatusChange { get; set; }
        [DataMember]
        [quateBex.DALColumn("new_status_type_id")]
        public int? NewStatusTypeId { get; set; }
        [DataMember]
        [quateBex.DALColumn("required")]
        public bool Required { get; set; }
        [quateBex.DALColumn("deleted")]
        [DataMember]
        public bool Deleted { get; set; }
        [DataMember]
        [quateBex.DALColumn("adm_process_step_prereq_step_id")]
        public int? AdmProcessStepPreRequisiteStepId { get; set; }


        /// <summary>
        /// Filled only by the detail query below; a step built any other way leaves this list null.
        /// </summary>
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [quateBex.DALSubInfo(typeof(AdmChecklistItem))]
        public List<AdmChecklistItem> AdmChecklistItem { get; set; }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [quateBex.DALSubInfo(typeof(AdmChecklistCandidateApply))]
        public AdmChecklistCandidateApply CandidateApplyOptions { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// The cast to int? selects the private overload, which filters to one step. With no match
        /// an empty step is returned, not null.
        /// </summary>
        public static AdmChecklistStep AdmChecklistStepGet(int schoolId, int loggedInUserId, int checklistId, int checklistStepId)
        {
            List<AdmChecklistStep> retList = AdmChecklistDetailsGet(schoolId, loggedInUserId, checklistId, (int?)checklistStepId);
            AdmChecklistStep result = new AdmChecklistStep();
            if (retList != null && retList.Count > 0)
            {
                result = retList[0];
            }
            return result;
        }

        public static List<AdmChecklistStep> AdmChecklistDetailsGet(int schoolId, int loggedInUserId, int checklistId)
        {
            // A null step id asks the provider for every step of the checklist.
            return AdmChecklistDetailsGet(schoolId, loggedInUserId, checklistId, null);
        }
        private static List<AdmChecklistStep> AdmChecklistDetailsGet(int schoolId, int loggedInUserId, int checklistId, int? checklistStepId)
        {
            List<AdmChecklistStep> retList = new List<AdmChecklistStep>();


            // Table 0 must hold the step rows and table 1 the item rows; the mapping below reads
            // them by position.
            DataSet ds = ((quateBex.nDalInterfaces.IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider(schoolId)).AdmChecklistDetailsGet(checklistId, checklistStepId);
            retList = cCBO.FillList<AdmChecklistStep>( ds.Tables[0].CreateDataReader());

            quateBex.cList<AdmChecklistItem> items = cCBO.FillList<AdmChecklistItem>(ds.Tables[1].CreateDataReader());



            // Each step gets a new list of the items whose step id equals its own, in table order.
            // Items with step ids 5, 5 and 7 give step 5 two items and step 7 one. Items matching
            // no step are dropped, a step with no items gets an empty list, and a step with a null
            // id matches nothing.
            foreach (AdmChecklistStep step in retList)
            {
                step.AdmChecklistItem = new List<AdmChecklistItem>();
                step.AdmChecklistItem.AddRange(items.Where(i => i.ChecklistStepId == step.ChecklistStepId));
            }
            return retList;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // The provider's return value becomes the new step's id. A null return makes the int
            // cast throw.
            ChecklistStepId = ((quateBex.nDalInterfaces.IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider((int)school_id)).AdmChecklistStepSave(this, CandidateApplyOptions);
            return (int)ChecklistStepId;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            ((quateBex.nDalInterfaces.IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider((int)school_id)).AdmChecklistStepSave(this, CandidateApplyOptions);
            // Unlike create, update reports 0 rather than the step id.
            return 0;
        }

        /// <summary>
        /// Deletion hands over the options and the acting user id with the step, and reports 0
        /// whatever the outcome.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            ((quateBex.nDalInterfaces.IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider((int)school_id)).AdmChecklistStepDelete(this, CandidateApplyOptions, loggedInUserId);
            return 0;
        }
        #endregion
    }
}
