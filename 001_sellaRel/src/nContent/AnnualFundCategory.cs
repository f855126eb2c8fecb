/*
 * Holds one annual fund category as a serializable data object and loads a paged, searchable list
 * of them for a school. Each property carries a DataMember tag for serialization and a DALColumn
 * tag naming its column, so the same type serves both the data reader and the serialized output.
 * The static list method picks the school's data provider, asks it for the category rows and turns
 * the reader into typed objects through cCBO.FillList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "") ]
    public class AnnualFundCategory : nCommon.GroupItem, quateBex.nBusObjInterfaces.nContent.IAnnualFundCategory
    {
        #region Properties

        /// <summary>
        /// Overridden only to attach the group_id column name and the serialized name GroupId; the
        /// value itself is still kept in GroupItem.
        /// </summary>
        [DataMember(Name = "GroupId")]
        [DALColumn("group_id")]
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

        /// <summary>
        /// Reads the name from the group_desc column, serializes it as GroupName and stores it in
        /// the base class.
        /// </summary>
        [DataMember(Name = "GroupName")]
        [DALColumn("group_desc")]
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

        [DataMember]
        [DALColumn("long_description")]
        public string LongDescription { get; set; }

        /// <summary>
        /// Amounts, participation counts and dates are nullable, so a category can leave any of
        /// them without a value instead of forcing zero or a default date.
        /// </summary>
        [DataMember]
        [DALColumn("goal_amt")]
        public double? GoalAmt { get; set; }

        [DataMember]
        [DALColumn("current_amt")]
        public double? CurrentAmt { get; set; }

        [DataMember]
        [DALColumn("participation_goal")]
        public int? ParticipationGoal { get; set; }

        [DataMember]
        [DALColumn("participation_current")]
        public int? ParticipationCurrent { get; set; }
        
        [DataMember]
        [DALColumn("as_of_date")]
        public DateTime? AsOfDate { get; set; }

        [DataMember]
        [DALColumn("start_date")]
        public DateTime? StartDate { get; set; }

        [DataMember]
        [DALColumn("end_date")]
        public DateTime? EndDate { get; set; }

        [DataMember]
        [DALColumn("last_year_amt")]
        public double? LastYearAmt { get; set; }

        [DataMember]
        [DALColumn("last_year_participation")]
        public int? LastYearParticipation { get; set; }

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
        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        [DataMember]
        [DALColumn("total_rows")]
        public int TotalRows { get; set; }

        #endregion //Properties

        /// <summary>
        /// rowsPerPage and pageNumber pass through unchanged, so a null leaves the paging choice to
        /// the provider. The provider is cast to the annual fund interface, so a school whose
        /// provider does not implement it fails here with InvalidCastException.
        /// </summary>
        public static List<AnnualFundCategory> AnnualFundCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            quateBex.nDalInterfaces.IDbDataProviderForAnnualFund dataProvider =
                (quateBex.nDalInterfaces.IDbDataProviderForAnnualFund)DbProviderFactory.GetDbProvider(schoolId);

            IDataReader dr = dataProvider.AnnualFundCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);

            List<AnnualFundCategory> returnList = cCBO.FillList<AnnualFundCategory>(dr);

            return returnList;
        }
    }
}
