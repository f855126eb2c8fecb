/*
 * Holds one business directory category as a serializable data object and fetches a paged,
 * searchable list of them for a school. GroupItem keeps the id and name, and the overrides here
 * only supply their column and serialized names. The static list method hands the provider's
 * reader to cCBO.FillList.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class BusinessIndexCategory : nCommon.GroupItem, quateBex.nBusObjInterfaces.nContent.IBusinessIndexCategory
    {
        #region Properties

        /// <summary>
        /// The id comes from the id column and the name from description, not group_id and
        /// group_desc as for annual fund categories; both still serialize as GroupId and GroupName.
        /// </summary>
        [DataMember(Name = "GroupId")]
        [DALColumn("id")]
        public override int group_id
        {
            get
            {
                return base.group_id;
            }
            set
            {
                base.group_id = value;
            }
        }

        [DataMember(Name = "GroupName")]
        [DALColumn("description")]
        public override string group_name
        {
            get
            {
                return base.group_name;
            }
            set
            {
                base.group_name = value;
            }
        }

        /// <summary>
        /// Five separate label columns, user_defined_label_1 to user_defined_label_5, each kept as
        /// its own string property.
        /// </summary>
        [DataMember]
        [DALColumn("user_defined_label_1")]
        public string UserDefinedLabel1 { get; set; }

        [DataMember]
        [DALColumn("user_defined_label_2")]
        public string UserDefinedLabel2 { get; set; }

        [DataMember]
        [DALColumn("user_defined_label_3")]
        public string UserDefinedLabel3 { get; set; }

        [DataMember]
        [DALColumn("user_defined_label_4")]
        public string UserDefinedLabel4 { get; set; }

        [DataMember]
        [DALColumn("user_defined_label_5")]
        public string UserDefinedLabel5 { get; set; }

        [DataMember]
        [DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        [DataMember]
        [DALColumn("used_in")]
        public int UsedIn { get; set; }

        [DataMember]
        [DALColumn("public_group_ind")]
        public bool PublicGroupInd { get; set; }

        /// <summary>
        /// IsPublic is a short read from is_public and sits beside the bool PublicGroupInd; they
        /// come from different columns and nothing in this class keeps them in step.
        /// </summary>
        [DataMember]
        [DALColumn("is_public")]
        public short IsPublic { get; set; }

        [DataMember]
        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        [DataMember]
        [DALColumn("total_rows")]
        public int TotalRows { get; set; }

        #endregion //Properties

        /// <summary>
        /// Search text and paging values go straight to the business index provider. The cast
        /// throws InvalidCastException if the school's provider does not implement
        /// IDbDataProviderForBusinessIndex.
        /// </summary>
        public static List<BusinessIndexCategory> BusinessIndexCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            quateBex.nDalInterfaces.IDbDataProviderForBusinessIndex dataProvider =
                (quateBex.nDalInterfaces.IDbDataProviderForBusinessIndex)DbProviderFactory.GetDbProvider(schoolId);

            IDataReader dr = dataProvider.BusinessIndexCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);

            List<BusinessIndexCategory> returnList = cCBO.FillList<BusinessIndexCategory>(dr);

            return returnList;
        }
    }
}
