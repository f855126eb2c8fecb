using System;
using System.Collections.Generic;
using quateBex;
using System.Data;
using clEnum;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nContent;
using sellaRel.nBlExceptions;
using sellaRel.nCommon;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class AnnualFundCategory : GroupItem, IAnnualFundCategory
    {
        #region implemented interface    
        /// <summary>
        /// Group ID
        /// </summary>
        [DALColumn("group_id")]
        [DataMember(Name = "GroupId")]
        public override int group_id
        {
            get { return base.group_id; }
            set { base.group_id = value; }
        }

        /// <summary>
        /// Group Name.
        /// The goal description of the annual fundraising goal, e.g., General Fund."
        /// </summary>
        [DataMember(Name = "GroupName")]
        [DALColumn("group_desc")]
        public override string group_name
        {
            get { return base.group_name; }
            set { base.group_name = value; }
        }

        /// <summary>
        /// The long description of the group.  This is the text that will show up the end user’s profile screen.
        /// </summary>
        [DALColumn("long_description")]
        [DataMember]
        public string LongDescription { get; set; }

        /// <summary>
        /// The annual fund goal amount, does NOT include the currency symbol, e.g., 100.5.
        /// </summary>
        [DALColumn("goal_amt")]
        [DataMember]
        public double? GoalAmt { get; set; }

        /// <summary>
        /// The current amount raised so far this year, does NOT include the currency symbol, e.g., 100.5
        /// </summary>
        [DALColumn("current_amt")]
        [DataMember]
        public double? CurrentAmt { get; set; }

        /// <summary>
        /// Participation goal for the annual fundraising.  
        /// </summary>
        [DALColumn("participation_goal")]
        [DataMember]
        public int? ParticipationGoal { get; set; }

        /// <summary>
        /// Current participation amount for the annual fundraising.
        /// </summary>
        [DALColumn("participation_current")]
        [DataMember]
        public int? ParticipationCurrent { get; set; }

        /// <summary>
        /// The as of date for the current funds count update.  
        /// </summary>
        [DALColumn("as_of_date")]
        [DataMember]
        public DateTime? AsOfDate { get; set; }

        /// <summary>
        /// The start date of the annual fundraising year (rolling calendar) this current year.
        /// </summary>
        [DALColumn("start_date")]
        [DataMember]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// The end date of the annual fundraising year (rolling calendar) this current year.
        /// </summary>
        [DALColumn("end_date")]
        [DataMember]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// The annual fund amount from last year.
        /// </summary>
        [DALColumn("last_year_amt")]
        [DataMember]
        public double? LastYearAmt { get; set; }

        /// <summary>
        /// The participation count from last year.
        /// </summary>
        [DALColumn("last_year_participation")]
        [DataMember]
        public int? LastYearParticipation { get; set; }

        /// <summary>
        /// The preview URL of the category, an optional asp file, no need to include the extension.
        /// </summary>
        [DALColumn("preview_url")]
        [DataMember]
        public string PreviewUrl { get; set; }

        /// <summary>
        /// Integer indicator that tells whether a category is used in affinity page designs or events pages designs.
        /// </summary>
        [DALColumn("used_in")]
        [DataMember]
        public int UsedIn { get; set; }

        /// <summary>
        /// Public Group Indicator, true means ALL parents can view the page to this group.
        /// </summary>
        [DALColumn("public_group_ind")]
        [DataMember]
        public bool PublicGroupInd { get; set; }

        /// <summary>
        /// Maximum row count.
        /// The total number of rows / rows per page.
        /// Upper and lower limit are determined in the stored procedure.
        /// Only applicable when the getList and search returns quite a large set, for example, getting 2000 records is much more expensive than getting 50 records.
        /// This does not apply to getObj.
        /// </summary>
        [DataMember]
        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        /// <summary>
        /// Total row count.
        /// Basically the same as count(*) if looking for groups.
        /// </summary>
        [DataMember]
        [DALColumn("total_rows")]
        public int TotalRows { get; set; }



        #endregion

        #region public static
        public static List<AnnualFundCategory> AnnualFundCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AnnualFundCategory.AnnualFundCategoryList", cEnum.ActionType.Read);

            IDataReader lDataReader = ((IDbDataProviderForAnnualFund)DbProviderFactory.GetDbProvider(schoolId)).AnnualFundCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            cList<AnnualFundCategory> lACList = cCBO.FillList<AnnualFundCategory>(lDataReader);

            return lACList;
        }
        #endregion public
    }
}
