/*
 * Loads a prospect's checklist from the school's data provider and assembles it into a tree: a
 * checklist header, its steps, and each step's items with uploads and recommendations attached.
 * The get methods fetch a DataSet and pass it to PopulateChecklist. PopulateChecklist maps four
 * result tables and links items to uploads and recommendations by checklist item id, and items to
 * steps by step id. The header fields and the prospect user id are taken from the first step row.
 * The remaining static methods pass their arguments straight to the provider, either to list items
 * for a data collection key or to change the prospect's checklist and officer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using sellaRel.nUserManagement;
using quateBex.nBusObjInterfaces.nUserManagement;
using clEnum;
using Newtonsoft.Json;
namespace sellaRel.nAdmissions
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Runtime.Serialization;

    using sellaRel.nUserManagement;

    using quateBex;
    using quateBex.nBusObjInterfaces.nAdmissions;
    using quateBex.nBusObjInterfaces.nUserManagement;
    using quateBex.nDalInterfaces;

    using Newtonsoft.Json;

    [DataContract]
    [KnownType(typeof(ProspectChecklistStep))]
    [KnownType(typeof(CheckList))]
    [KnownType(typeof(User))]
    public class ProspectCheckList : BaseObj, IProspectCheckList
    {
        [DataMember]
        [DALSubInfo(typeof(CheckList))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public ICheckList CheckList { get; set; }

        [DALColumn("prospect_user_id")]
        [DataMember]
        public int ProspectUserId { get; set; }

        [DataMember]
        [DALSubInfo(typeof(User))]
        [IncludeProperty("firstname,lastname")]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IUser AdmOfficerUser { get; set; }

        [DataMember]
        [DALSubInfo(typeof(ProspectChecklistStep))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public List<ProspectChecklistStep> ProspectChecklistStep { get; set; }

        /// <summary>
        /// The DataSet is disposed once PopulateChecklist returns. The empty instance created first
        /// is always replaced, so a null DataSet or one with fewer than four tables makes this
        /// return null.
        /// </summary>
        public static ProspectCheckList ProspectCheckListGet(
            int schoolId, 
            int loggedInUserId, 
            int prospectInstanceId, 
            bool publishInd = false)
        {
            var result = new ProspectCheckList();
            using (var ds = 
                DbProviderFactory.GetDbProvider(schoolId).ProspectChecklistGet(prospectInstanceId,publishInd))
            {
                result = PopulateChecklist(ds);
            }

            return result;
        }

        /// <summary>
        /// Maps the provider's rows for the instance, data collection type and optional key
        /// directly into a flat item list. There is no step grouping and no upload or
        /// recommendation linking.
        /// </summary>
        public static List<ProspectChecklistItem> ProspectDataCollectionPkItems(int schoolId, int loggedInUserId, int prospectInstanceId, int dataCollectionTypeId, int? dataCollectionPk)
        {
            return cCBO.FillList<ProspectChecklistItem>(DbProviderFactory.GetDbProvider(schoolId).ProspectDataCollectionPkItems(prospectInstanceId, dataCollectionTypeId, dataCollectionPk));
        }
        public static void ProspectChecklistChange(
            int schoolId, 
            int loggedInUserId, 
            int prospectInstanceId, 
            int checklistId, 
            int? officerId)
        {
            // Unlike the get methods, this passes the logged-in user id on to the provider;
            // officerId may be null.
            DbProviderFactory.GetDbProvider(schoolId).ProspectChecklistChange(prospectInstanceId,checklistId,loggedInUserId,officerId);
        }

        #region helper methods

        public static ProspectCheckList PopulateChecklist(
            DataSet ds,
            int? publishInd = 0)
        {
            ProspectCheckList result = null;

            // method assumes datareader has 4 result sets, in the order they were produced:
            // result set 0: steps
            // result set 1: items
            // result set 2: uploads
            // result set 3: recommendations
            if (ds == null || ds.Tables.Count < 4)
            {
                return result;
            }

            // The steps come from table 0, and the items and uploads are kept in local lists until
            // they are linked below.
            result = new ProspectCheckList { ProspectChecklistStep = cCBO.FillList<ProspectChecklistStep>(ds.Tables[0].CreateDataReader()) };
            var items = cCBO.FillList<ProspectChecklistItem>(ds.Tables[1].CreateDataReader());
            var uploads = cCBO.FillList<ProspectChecklistUpload>(ds.Tables[2].CreateDataReader());
            var recommendations = cCBO.FillList<ProspectChecklistRecommendation>(ds.Tables[3].CreateDataReader());

            // A CheckList is always attached, even when there are no step rows; in that case its
            // id and name stay at their defaults.
            result.CheckList = new CheckList();
            if (result.ProspectChecklistStep != null && result.ProspectChecklistStep.Count > 0)
            {
                result.CheckList.CheckListId = result.ProspectChecklistStep[0].ChecklistId;
                result.CheckList.Name = result.ProspectChecklistStep[0].ChecklistName;
                result.ProspectUserId = result.ProspectChecklistStep[0].ProspectUserId;
            }
            foreach (var item in items)
            {
                // An upload is looked up only when the item allows uploads or its data collection
                // type id is 4; otherwise any upload is cleared. For example, an item with
                // AllowUpload false and type 4 still gets its upload. A null type id becomes -1,
                // so it never matches 4.
                if (
                    !(
                        item.AllowUpload
                        || (item.DataCollectionTypeId ?? -1) == 4))
                {
                    item.ProspectChecklistUpload = null;
                }
                else
                {
                    // Find returns the first upload with the same item id. The lambda reads
                    // ChecklistItemId.Value for each upload it checks, so an item with a null id
                    // throws once any upload row exists.
                    var upload = uploads.Find(u => u.ChecklistItemId == item.ChecklistItemId.Value);
                    // When no upload matches, whatever the item already holds is left as it is.
                    if (upload != null)
                    {
                        item.ProspectChecklistUpload = upload;
                    }
                }

                // Recommendations are attached only to type 4 items; every other item has
                // Recommendation cleared.
                if ((item.DataCollectionTypeId ?? -1) == 4)
                {
                    var recmd = recommendations.Find(r => r.ChecklistItemId == item.ChecklistItemId.Value);
                    if (recmd != null)
                    {
                        item.Recommendation = recmd;
                    }
                }
                else
                {
                    item.Recommendation = null;
                }
            }

            // generate list of steps detailed by items for each step
            foreach (var step in result.ProspectChecklistStep)
            {
                // Each step's item list is rebuilt from scratch with the items whose step id
                // matches. Items whose step id matches no step are left out of the tree.
                step.ProspectChecklistItem = new List<ProspectChecklistItem>();
                step.ProspectChecklistItem.AddRange(
                    items.Where(i => i.CheckListStepId == step.ChecklistStepId));
            }

            return result;
        }
        #endregion

        // Members that only ProspectCheckList.2.cs had (that copy stays out of the build).
        public static ProspectCheckList ProspectCheckListGet(int schoolId,int loggedInUserId,int prospectInstanceId,int? publishInd)
        {
            // This builds the same tree inline, but it casts the provider to
            // IDbDataProviderForAdmissions and reads only the first three tables. It attaches any
            // matching upload without checking AllowUpload, and it leaves Recommendation
            // untouched.
            ProspectCheckList c = new ProspectCheckList();

            var ds = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectChecklistGet(prospectInstanceId, publishInd);
            c.ProspectChecklistStep = cCBO.FillList<ProspectChecklistStep>(ds.Tables[0].CreateDataReader());
            var items = cCBO.FillList<ProspectChecklistItem>(ds.Tables[1].CreateDataReader());
            var uploads = cCBO.FillList<ProspectChecklistUpload>(ds.Tables[2].CreateDataReader());
          
            c.CheckList = new CheckList();
            if (c.ProspectChecklistStep != null && c.ProspectChecklistStep.Count > 0)
            {
                c.CheckList.CheckListId = c.ProspectChecklistStep[0].ChecklistId;
                c.CheckList.Name = c.ProspectChecklistStep[0].ChecklistName;
                c.ProspectUserId = c.ProspectChecklistStep[0].ProspectUserId;
            }

            // The item loop runs only when there is at least one upload row, so items keep their
            // uploads as mapped when none exist.
            if (uploads != null && uploads.Count > 0)
            {
                foreach (var item in items)
                {
                    var up = uploads.Find(u => u.ChecklistItemId == item.ChecklistItemId.Value);
                    if (up != null)
                        item.ProspectChecklistUpload = up;
                }
            }

            foreach (var step in c.ProspectChecklistStep)
            {
                 step.ProspectChecklistItem = new List<ProspectChecklistItem>();
                 step.ProspectChecklistItem.AddRange(items.Where(i => i.CheckListStepId == step.ChecklistStepId));
            }

            return c;
        }
    }
}
