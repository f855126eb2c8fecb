/*
 * Represents one step of a prospect's checklist together with its items, filled from the first
 * result table by ProspectCheckList.PopulateChecklist. The checklist id, checklist name and
 * prospect user id are marked JsonIgnore and have no DataMember. PopulateChecklist reads them from
 * the first step to fill the checklist header and the prospect user id.
 */
namespace sellaRel.nAdmissions
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using quateBex;
    using quateBex.nBusObjInterfaces.nAdmissions;

    using Newtonsoft.Json;

    [DataContract]
    [KnownType(typeof(ProspectChecklistItem))]
    public class ProspectChecklistStep : BaseObj, IProspectChecklistStep
    {
        [JsonIgnore]
        [DALColumn("checklist_id")]
        public int ChecklistId { get; set; }

        [DALColumn("checklist_name")]
        [JsonIgnore]
        public string ChecklistName { get; set; }

        [JsonIgnore]
        [DALColumn("prospect_user_id")]
        public int ProspectUserId { get; set; } // user associated with this step's prospect record

        [DataMember]
        [DALColumn("checklist_step_id")]
        public int ChecklistStepId { get; set; }

        [DataMember]
        [DALColumn("checklist_step_description")]
        public string ChecklistStepDesc { get; set; }

        [DataMember]
        [DALColumn("new_status_type")]
        public string NewStatusDesc { get; set; }

        /// <summary>
        /// PopulateChecklist replaces this list with the items whose step id equals
        /// ChecklistStepId.
        /// </summary>
        [DALSubInfo(typeof(ProspectChecklistItem))]
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public List<ProspectChecklistItem> ProspectChecklistItem { get; set; }
    }
}
