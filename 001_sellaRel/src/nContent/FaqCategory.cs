/*
 * Loads, saves and deletes FAQ categories for one school's database, mapping result columns onto a
 * GroupItem subclass through DALColumn attributes and exposing them through DataContract
 * serialization. The two static reads log a read action, ask DbProviderFactory for that school's
 * provider, and turn the returned IDataReader into objects with cCBO. The three protected
 * overrides replace GroupItem's create, update and delete hooks; they use the instance's school_id
 * and group_id, so both must be set before they run.
 */
#region "Imports"

using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using clEnum;

#endregion

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class FaqCategory : nCommon.GroupItem, IFaqCategory
    {
        /// <summary>
        /// These overrides only pass through to the base property; they exist so the inherited id
        /// is bound to the "id" column and serialized under the name GroupId.
        /// </summary>
        [DataMember(Name = "GroupId")]
        [DALColumn("id")]
        public override int group_id
        {
            get { return base.group_id; }
            set { base.group_id = value; }
        }

        /// <summary>
        /// Same pass-through as group_id, binding the inherited name to the "description" column
        /// and the contract name GroupName.
        /// </summary>
        [DataMember(Name = "GroupName")]
        [DALColumn("description")]
        public override string group_name
        {
            get { return base.group_name; }
            set { base.group_name = value; }
        }

        [DataMember]
        [DALColumn("shared_ind")]
        public bool SharedInd { get; set; }

        [DataMember]
        [DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        [DataMember]
        [DALColumn("used_in")]
        public int UsedIn { get; set; }

        [DataMember]
        [DALColumn("public_group_ind")]
        public bool PublicGroupInd { get; set; }

        [DataMember]
        [DALColumn("is_public")]
        public int IsPublic { get; set; }

        [DataMember]
        [DALColumn("security_roles")]
        public string SecurityRolesXml { get; set; }

        /// <summary>
        /// MaxPageNum and TotalRows are read from each row that FaqCategoryList returns, so every
        /// item in a page carries the paging totals for the query.
        /// </summary>
        [DataMember]
        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        [DataMember]
        [DALColumn("total_rows")]
        public int TotalRows { get; set; }

        /// <summary>
        /// rowsPerPage and pageNumber are nullable and go to the provider unchanged; the reader is
        /// filled into a list with one FaqCategory per row.
        /// </summary>
        public static List<FaqCategory> FaqCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "FaqCategory.FaqCategoryList", cEnum.ActionType.Read);
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).FaqCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            var x = cCBO.FillList<FaqCategory>(dr);
            return x;
        }

        public static FaqCategory FaqCategoryDetail(int schoolId, int loggedInUserId, int categoryId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "FaqCategoryDetail", cEnum.ActionType.Read);
            // The read is logged before this check, so a rejected id still leaves a read entry.
            if (categoryId <= 0)
            {
                throw new cBLException("categoryId must be greater than zero.", nBlExceptions.ExceptionCode.ParameterOutOfRange); // just throw the exception, don't log again, it's done in the function that creates the exception
            }
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).FaqCategoryDetail(loggedInUserId, categoryId);
            return cCBO.FillType<FaqCategory>(dr);
        }

        /// <summary>
        /// school_id.Value throws InvalidOperationException when school_id is null.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "FaqCategory.CreateObject", cEnum.ActionType.Write);
            // group_id is set to 0 first, so FaqCategorySave, the same call UpdateObject uses,
            // receives 0 rather than any id already on the object; the id it returns is stored
            // back and returned.
            group_id = 0;
            group_id = DbProviderFactory.GetDbProvider(school_id.Value).FaqCategorySave(loggedInUserId, group_id, this);
            return group_id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "FaqCategory.UpdateObject", cEnum.ActionType.Write);
            group_id = DbProviderFactory.GetDbProvider(school_id.Value).FaqCategorySave(loggedInUserId, group_id, this);
            return group_id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // The check comes before LogBLAction, so no write is logged for an id of zero or less.
            if (group_id <= 0)
            {
                throw new cBLException("FAQ Category ID must be greater than zero and not null.", ExceptionCode.ParameterOutOfRange);
                // just throw the exception, don't log again, it's done in the function that creates the exception
            }
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "FaqCategory.DeleteObject", cEnum.ActionType.Write);
            DbProviderFactory.GetDbProvider(school_id.Value).FaqCategoryDelete(loggedInUserId, group_id);
            // The delete returns 0 rather than the removed id.
            return 0;
        }
    }
}
