/*
 * Reads admissions checklist data for one school. MissingChecklistGet maps rows from the school's
 * database provider into NeedsChecklist records. ChecklistCandidateGet builds a FormProcess from a
 * prospect's candidate relationships. Both choose the provider by schoolId, so that id decides
 * which database is queried.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using System.Data.SqlTypes;
using sellaRel.nAdmissions.Process;
using quateBex.nDalInterfaces;

namespace sellaRel.nOnlineApplication.Checklist
{
    [DataContract]
    public class NeedsChecklist : BaseObj
    {
        [DataMember]
        [DALColumn("user_id")]
        public Int32 UserId { get; set; }

        [DataMember]
        [DALColumn("prospect_instance_id")]
        public Int32 ProspectInstanceId { get; set; }

        [DataMember]
        [DALColumn("entering_year")]
        public String EnteringYear { get; set; }

        [DataMember]
        [DALColumn("entering_grade")]
        public String EnteringGrade { get; set; }

        [DataMember]
        [DALColumn("applicant_name")]
        public String ApplicantName { get; set; }

        [DataMember]
        [DALColumn("candidate_role_date")]
        public DateTime CandidateRoleDate { get; set; }

        [DataMember]
        [DALColumn("dob")]
        public DateTime DOB { get; set; }

        /// <summary>
        /// Casts the school's provider to the needs-checklist interface, which throws
        /// InvalidCastException if that provider does not implement it. The id is passed through
        /// unchanged, including null.
        /// </summary>
        public static List<NeedsChecklist> MissingChecklistGet(Int32 schoolId, Int32 loggedInUserId, Int32? id)
        {
            List<NeedsChecklist> items = cCBO.FillList<NeedsChecklist>(((IDbDataProviderForAdmNeedsChecklist)DbProviderFactory.GetDbProvider(schoolId)).NeedsChecklistGet(id));

            return items; 
        }

        public static FormProcess ChecklistCandidateGet(Int32 schoolId, Int32 loggedInUserId, Int32 prospectInstanceId)
        {
            // The new process is handed to ParseRelationships, which fills it from the fetched
            // candidates before it is returned.
            FormProcess process = new FormProcess();
            
            List<CandidateRelationships> candidates = CandidateRelationships.CandidateRelationshipsGet(schoolId, loggedInUserId, null, prospectInstanceId);

            CandidateRelationships.ParseRelationships(candidates, process);

            return process;
        }
    }
}
