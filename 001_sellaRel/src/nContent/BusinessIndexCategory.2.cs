using System.Collections.Generic;
using quateBex;
using System.Data;
using clEnum;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nContent;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class BusinessIndexCategory : sellaRel.nCommon.GroupItem, IBusinessIndexCategory
    {
        #region implemented interface    
        /// <summary>
        /// Group ID
        /// </summary>
        [DataMember(Name = "GroupId")]
        [DALColumn("id")]
        public override int group_id
        {
            get { return base.group_id; }
            set { base.group_id = value; }
        }

        /// <summary>
        /// Group Name.
        /// Business index category description.
        /// </summary>
        [DataMember(Name = "GroupName")]
        [DALColumn("description")]
        public override string group_name
        {
            get { return base.group_name; }
            set { base.group_name = value; }
        }

        /// <summary>
        /// The user defined label of the first label category.  Only applicable for the business index design.
        /// </summary>
        [quateBex.DALColumn("user_defined_label_1")]
        [DataMember]
        public string UserDefinedLabel1 { get; set; }

        /// <summary>
        /// The user defined label of the second label category.  Only applicable for the business index design.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("user_defined_label_2")]
        public string UserDefinedLabel2 { get; set; }

        /// <summary>
        /// The user defined label of the third label category.  Only applicable for the business index design.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("user_defined_label_3")]
        public string UserDefinedLabel3 { get; set; }

        /// <summary>
        /// The user defined label of the fourth label category.  Only applicable for the business index design.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("user_defined_label_4")]
        public string UserDefinedLabel4 { get; set; }

        /// <summary>
        /// The user defined label of the fifth label category.  Only applicable for the business index design.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("user_defined_label_5")]
        public string UserDefinedLabel5 { get; set; }

        /// <summary>
        /// The preview URL of the category, an optional asp file, no need to include the extension.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        /// <summary>
        /// Integer indicator that tells whether a category is used in affinity page designs or events pages designs.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("used_in")]
        public int UsedIn { get; set; }

        /// <summary>
        /// Public Group Indicator, true means ALL parents can view the page to this group.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("public_group_ind")]
        public bool PublicGroupInd { get; set; }

        /// <summary>
        /// Deprecated.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("is_public")]
        public short IsPublic { get; set; }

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
        /// Basically the same as count(*) if looking for business index categories.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("total_rows")]
        public int TotalRows { get; set; }


        #endregion

        #region public static
        public static List<BusinessIndexCategory> BusinessIndexCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "BusinessIndexCategory.BusinessIndexCategoryList", cEnum.ActionType.Read);

            IDataReader lDataReader = ((IDbDataProviderForBusinessIndex)DbProviderFactory.GetDbProvider(schoolId)).BusinessIndexCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            cList<BusinessIndexCategory> lACList = cCBO.FillList<BusinessIndexCategory>(lDataReader);

            return lACList;
        }
        #endregion public

   }
}
