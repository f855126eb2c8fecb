using System.Collections.Generic;
using quateBex;
using System.Data;
using clEnum;
using System.Runtime.Serialization;
using sellaRel.nCommon;
using sellaRel.nBlExceptions;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class AffinityCategory : GroupItem, IAffinityCategory
    {
        #region implemented interface    

        /// <summary>
        /// Group ID
        /// </summary>
        [quateBex.DALColumn("id")]
        [DataMember(Name = "GroupId")]
        public override int group_id
        {
            get { return base.group_id; }
            set { base.group_id = value; }
        }

        /// <summary>
        /// Group Name.
        /// Affinity category description.
        /// </summary>
        [DataMember(Name = "GroupName")]
        [quateBex.DALColumn("description")]
        public override string group_name
        {
            get { return base.group_name; }
            set { base.group_name = value; }
        }

        /// <summary>
        /// Affinity page indicator, a flag that tells whether or not a category should be used for Affinity pages.
        /// </summary>
        [quateBex.DALColumn("affinity_page_ind")]
        [DataMember]
        public bool AffinityPageInd { get; set; }

        /// <summary>
        /// Preview URL of the affinity category, an optional asp file, no need to include the extension.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        /// <summary>
        /// Integer indicator that tells whether a category is used in affinity page designs or events pages designs.
        /// </summary>
        [quateBex.DALColumn("used_in")]
        [DataMember]
        public int UsedIn { get; set; }

        /// <summary>
        /// Public Group Indicator, true means ALL parents can view the page.
        /// </summary>
        [quateBex.DALColumn("public_group_ind")]
        [DataMember]
        public bool PublicGroupInd { get; set; }

        /// <summary>
        /// Maximum row count.
        /// The total number of rows / rows per page.
        /// Upper and lower limit are determined in the stored procedure.
        /// Only applicable when the getList and search returns quite a large set, for example, getting 2000 records is much more expensive than getting 50 records.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        /// <summary>
        /// Total row count.
        /// Basically the same as count(*) if looking for affinity categories.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("total_rows")]
        public int TotalRows { get; set; }

        /// <summary>
        /// Deprecated.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("total_members")]
        public int TotalMembers { get; set; }

        /// <summary>
        /// Deprecated.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("is_public")]
        public int IsPublic { get; set; }

        /// <summary>
        /// Deprecated.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("security_roles")]
        public string SecurityRolesXml { get; set; }

        #endregion

        #region public static
        public static List<AffinityCategory> AffinityCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AffinityCategory.AffinityCategoryList", cEnum.ActionType.Read);

            IDataReader lDataReader = ((IDbDataProviderForAffinity)DbProviderFactory.GetDbProvider(schoolId)).AffinityCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            cList<AffinityCategory> lACList = cCBO.FillList<AffinityCategory>(lDataReader);

            return lACList;
        }

        public static AffinityCategory AffinityCategoryDetail(int schoolId, int loggedInUserId, int categoryId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AffinityCategoryDetail", cEnum.ActionType.Read);
            if (categoryId <= 0)
            {
                throw new cBLException("categoryId must be greater than zero.", ExceptionCode.INVALID_PARAMETERS, null);
            }

            IDataReader lDataReader = ((IDbDataProviderForAffinity)DbProviderFactory.GetDbProvider(schoolId)).AffinityCategoryDetail(loggedInUserId, categoryId);
            AffinityCategory lAc = cCBO.FillType<AffinityCategory>(lDataReader);

            return lAc;
        }

        #endregion public
        #region override
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AffinityCategory.CreateObject", cEnum.ActionType.Create);
            //Set Primary Key to zero for creating new record
            group_id = 0;
            //CreateObject will set new primary key to groupId and be returned.
            group_id = ((IDbDataProviderForAffinity)DbProviderFactory.GetDbProvider(school_id.Value)).AffinityCategorySave(loggedInUserId, group_id, this);

            return group_id;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AffinityCategory.UpdateObject", cEnum.ActionType.Update);            
            group_id = ((IDbDataProviderForAffinity)DbProviderFactory.GetDbProvider(school_id.Value)).AffinityCategorySave(loggedInUserId, group_id, this);
            return group_id;
        }
        protected override int DeleteObject(int loggedInUserId)
        {
            if (this.group_id <= 0)
            {
                throw new cBLException("Affinity Category ID must be greater than zero and not null.", ExceptionCode.INVALID_PARAMETERS);
            }
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AffinityCategory.DeleteObject", cEnum.ActionType.Delete);
            ((IDbDataProviderForAffinity)DbProviderFactory.GetDbProvider(school_id.Value)).AffinityCategoryDelete(loggedInUserId, group_id);

            return 0;
        }
        #endregion
    }
}
