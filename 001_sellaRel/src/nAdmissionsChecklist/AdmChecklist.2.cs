/*
 * Loads and saves admissions checklist header rows through the database provider picked for each
 * school. All reads go through the private AdmChecklistListGet, which gets a data reader from the
 * provider and maps its rows into AdmChecklist objects with cCBO.FillList; the single-item lookup
 * and the public search are thin wrappers around it. The Create, Update and Delete overrides are
 * the save hooks from BaseObj: each logs a Modify action and then calls the provider. CreateObject
 * stores the key the provider returns in ChecklistId, which UpdateObject later returns as its
 * result.
 */
using Newtonsoft.Json;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using clEnum;
using System.Runtime.Serialization;
using System.Data;
using System.Collections.Generic;

namespace sellaRel.nAdmissionsChecklist
{
    public class AdmChecklist : BaseObj, IAdmChecklist
    {
        #region Properties
        [DALColumn("pk")]
        [DataMember]
        [DALColumn("checklist_id")]
        public int? ChecklistId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string Name { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        [DataMember]
        [DALColumn("inactive")]
        public int InactiveInd { get; set; }

        [DataMember]
        [DALColumn("lock_ind")]
        public int LockInd { get; set; }

        [DataMember]
        [DALColumn("adm_process_id")]
        public int? AdmProcessId { get; set; }

        [DataMember]
        [DALColumn("is_sample")]
        public bool IsSample { get; set; }
        #endregion

        #region static methods
        /// <summary>
        /// Returns the first row found, or a new empty AdmChecklist with a null ChecklistId when
        /// nothing matches, so callers never get null and should test ChecklistId to detect a miss.
        /// </summary>
        public static AdmChecklist AdmChecklistGet(int schoolId, int loggedInUserId, int checklistId)
        {
            List<AdmChecklist> checklist = AdmChecklist.AdmChecklistListGet(schoolId, loggedInUserId, checklistId, null, null);
            AdmChecklist retVal = new AdmChecklist();
            if (checklist != null && checklist.Count > 0)
                retVal = checklist[0];
            return retVal;
        }

        /// <summary>
        /// Search by text and inactive flag; it passes null for the checklist id.
        /// </summary>
        public static List<AdmChecklist> AdmChecklistListGet(int schoolId, int loggedInUserId, string searchText, bool? inactive)
        {
            return AdmChecklist.AdmChecklistListGet(schoolId, loggedInUserId, null, searchText, inactive);
        }

        /// <summary>
        /// The provider is chosen by schoolId; loggedInUserId is not used in this lookup.
        /// </summary>
        private static List<AdmChecklist> AdmChecklistListGet(int schoolId, int loggedInUserId, int? checklistId, string searchText, bool? inactive)
        {
            IDataReader reader;
            reader = ((IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider(schoolId)).AdmChecklistListGet(checklistId, searchText, inactive);
            var objList = cCBO.FillList<AdmChecklist>(reader);
            return objList;
        }
        #endregion

        /// <summary>
        /// Logs the copy as a Modify action and returns the integer the provider's copy call gives
        /// back.
        /// </summary>
        public int AdmChecklistCopy(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, " AdmChecklist.AdmChecklistCopy", cEnum.ActionType.Modify);
            int retVal = ((IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider(schoolId)).AdmChecklistCopy(this, loggedInUserId);
            return retVal;
        }

        #region save related
        /// <summary>
        /// school_id must have a value, because the cast throws otherwise; the key the provider
        /// returns on save becomes this object's ChecklistId.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "AdmChecklist.CreateObject", cEnum.ActionType.Modify);
            this.ChecklistId = ((IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider((int)school_id)).AdmChecklistSave(this);
            return (int)ChecklistId;
        }

        /// <summary>
        /// Uses the same provider save method as CreateObject but ignores its return value, so
        /// ChecklistId must already be set or the cast throws.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "AdmChecklist.UpdateObject", cEnum.ActionType.Modify);
            ((IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider((int)school_id)).AdmChecklistSave(this);
            return (int)ChecklistId;
        }

        /// <summary>
        /// Returns 0 whether or not a row was removed.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "AdmChecklist.DeleteObject", cEnum.ActionType.Modify);
            ((IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider((int)school_id)).AdmChecklistDelete(this, loggedInUserId);
            return 0;
        }
        #endregion
    }
}
