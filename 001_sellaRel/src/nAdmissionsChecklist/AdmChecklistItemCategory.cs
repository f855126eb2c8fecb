/*
 * Lists admissions checklist item categories for a school by reading the provider's rows into
 * objects through their DALColumn mappings.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using sellaRel.nBlExceptions;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;

namespace sellaRel.nAdmissionsChecklist
{
    /// <summary>
    /// Checklist item categories section headers (Eg. Transcripts, Testing, Financial documents)
    /// </summary>
    [DataContract]
    public class AdmChecklistItemCategory : BaseObj, IAdmChecklistItemCategory
    {
        [DataMember]
        [DALColumn("checklist_item_category_id")]
        public int? ChecklistItemCategoryId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string Name { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        [DataMember]
        [DALColumn("lock_ind")]
        public int LockInd { get; set; }

        [DataMember]
        public string Cid { get; set; }

        [DataMember]
        public bool DeleteInd { get; set; }


        /// <summary>
        /// Gets the category rows from the admissions checklist provider and fills one object for
        /// each row. loggedInUserId is not passed on.
        /// </summary>
        public static List<AdmChecklistItemCategory> ListGet(int schoolId, int loggedInUserId)
        {
            IDataReader drdr = DbProviderFactory.GetDbProvider<quateBex.nDalInterfaces.IDbDataProviderForAdmChecklist>(schoolId).AdmChecklistItemCategoryListGet();
            return cCBO.FillList<AdmChecklistItemCategory>(drdr);
        }
    }
}
