#region Using Directives

using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data;
using System.Xml.Serialization;
using Newtonsoft.Json;

using clEnum;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using sellaRel.nBlExceptions;

#endregion

namespace sellaRel.nAdmissionsChecklist
{
    /// <summary>
    /// The AdmChecklistItemCategory class represents the BLL object to be used when
    /// dealing with an Admission Checklist Item Category.
    /// </summary>
    public class AdmChecklistItemCategory : BaseObj, IAdmChecklistItemCategory
    {
        /// <summary>
        /// The category ID for the AdmChecklistItemCategory.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("checklist_item_category_id")]
        public int? ChecklistItemCategoryId { get; set; }

        /// <summary>
        /// The category name for the AdmChecklistItemCategory.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("short_description")]
        public string Name { get; set; }

        /// <summary>
        /// The sort order for the AdmChecklistItemCategory.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        /// <summary>
        /// The lock indicator for the AdmChecklistItemCategory.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("lock_ind")]
        public int LockInd { get; set; }

        /// <summary>
        /// The client id for the Admission Checklist Item category
        /// </summary>
        [DataMemberAttribute]
        public string Cid { get; set; }

        /// <summary>
        /// Indicates if the AdmChecklistItemCategory is "deleted".
        /// </summary>
        public bool DeleteInd { get; set; }

        /// <summary>
        /// Gets the list of AdmChecklistItemCategories.
        /// </summary>
        /// <param name="schoolId">Used to determine which school's data should be accessed.</param>
        /// <param name="loggedInUserId">Used to determine which user is attempting to access this data.</param>
        /// <returns>A List of AdmChecklistItemCategory objects.</returns>
        public static List<AdmChecklistItemCategory> ListGet(int schoolId, int loggedInUserId)
        {
            IDataReader iDataReader = DbProviderFactory.GetDbProvider(schoolId)
                                      .AdmChecklistItemCategoryListGet();

            return cCBO.FillList<AdmChecklistItemCategory>(iDataReader);
        }

    }
}
