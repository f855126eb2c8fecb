/*
 * Loads, copies, creates, updates and deletes checklists through the school's data provider. Both
 * public lookups run through one private overload that passes the checklist id, search text and
 * inactive filter to the provider. The save overrides use the school_id set on the object, and
 * create and update share the same save call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissionsChecklist
{
    /// <summary>
    /// Business Object for checklists
    /// </summary>
    [DataContract]
    public class AdmChecklist: BaseObj, IAdmChecklist
    {
        /// <summary>
        /// Primary key
        /// </summary>
        [DataMember]
        [DALColumn("checklist_id")]
        [DALColumn("pk")]
        public int? ChecklistId { get; set; }

        /// <summary>
        /// Name of the checklist
        /// </summary>
        [DALColumn("short_description")]
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Sort order
        /// </summary>
        [DALColumn("sort_order")]
        [DataMember]
        public int? SortOrder { get; set; }

        /// <summary>
        /// Inactive indicator
        /// </summary>
        [DataMember]
        [DALColumn("inactive")]
        public int InactiveInd { get; set; }

        /// <summary>
        /// Lock indicator
        /// </summary>
        [DataMember]
        [DALColumn("lock_ind")]
        public int LockInd { get; set; }

        /// <summary>
        /// Admissions process id
        /// </summary>
        [DALColumn("adm_process_id")]
        [DataMember]
        public int? AdmProcessId { get; set; }

        /// <summary>
        /// Sample flag as read from is_sample; unlike the category index screen, this class returns
        /// sample checklists along with the rest.
        /// </summary>
        [DALColumn("is_sample")]
        [DataMember]
        public bool IsSample { get; set; }

        /// <summary>
        /// Retrieves the Checklist with the specified checklist id
        /// </summary>
        public static AdmChecklist AdmChecklistGet(int schoolId, int loggedInUserId, int checklistId)
        {
            // Looks up by id through the list query and takes the first row.
            List<AdmChecklist> l = AdmChecklistListGet(schoolId, loggedInUserId, checklistId, null, null);
            AdmChecklist ck = new AdmChecklist();
            // When nothing matches, an empty new object comes back instead of null, with
            // ChecklistId null.
            if (l != null && l.Count > 0)
            {
                ck = l[0];
            }
            return ck;
        }

        /// <summary>
        /// Retrieves a list of Checklist
        /// </summary>
        public static List<AdmChecklist> AdmChecklistListGet(int schoolId, int loggedInUserId, string searchText, bool? inactive)
        {
            // No id is passed, so the list is narrowed only by searchText and inactive.
            return AdmChecklistListGet(schoolId, loggedInUserId, null, searchText, inactive);
        }

        private static List<AdmChecklist> AdmChecklistListGet(int schoolId, int loggedInUserId, int? checklistId, string searchText, bool? inactive)
        {
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).AdmChecklistListGet(checklistId, searchText, inactive);
            cList<AdmChecklist> cks = cCBO.FillList<AdmChecklist>(reader);
            return cks;
        }

        /// <summary>
        /// Copy the selected Checklist
        /// </summary>
        /// <returns>Id of the new checklist</returns>
        public int AdmChecklistCopy(int schoolId, int loggedInUserId)
        {
            // Uses the schoolId argument rather than the object's school_id, and returns the id
            // the provider gives the copy.
            int newChecklistId = DbProviderFactory.GetDbProvider(schoolId).AdmChecklistCopy(this, loggedInUserId);
            return newChecklistId;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // The id returned by the save is stored on the object, so later updates and the return
            // value use it.
            this.ChecklistId = DbProviderFactory.GetDbProvider(this.school_id.Value).AdmChecklistSave(this);
            return ChecklistId.Value;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            int thisSchoolId = this.school_id.Value;
            IDbDataProviderForAdmChecklist provider = DbProviderFactory.GetDbProvider(thisSchoolId);
            // The same save call as CreateObject, but its return value is ignored; the existing
            // ChecklistId is returned.
            provider.AdmChecklistSave(this);
            return ChecklistId.Value;
        }
        protected override int DeleteObject(int loggedInUserId)
        {
            int thisSchoolId = this.school_id.Value;
            IDbDataProviderForAdmChecklist provider = DbProviderFactory.GetDbProvider(thisSchoolId);
            provider.AdmChecklistDelete(this, loggedInUserId);
            // Always returns 0.
            return 0;
        }
    }
}
