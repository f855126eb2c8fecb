/*
 * Holds one annual fund campaign's progress for a group, read from the school's data provider, and
 * turns its raw amounts and dates into strings ready to show through the data contract. The static
 * loader gets the provider for the school, asks it for the group's row, and fills the properties
 * whose DALColumn names match the reader's columns. Every display property is computed on read
 * from its backing value. Each one returns an empty string while that value is null, and none of
 * them needs to be set or kept in sync.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using System.ComponentModel.DataAnnotations;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;

namespace sellaRel.nContent
{
    [DataContract()]
    public class AnnualFundItem : BaseObj, IAnnualFund
    {
        [DataMember(Name = "CategoryName"), DALColumn("group_desc")]
        public string CategoryName { get; set; }

        [DataMember(IsRequired = true), DALColumn("goal_amt")]
        public Decimal? GoalAmount { get; set; }

        /// <summary>
        /// Currency format follows the current thread culture, so 12500 becomes "$12,500.00" under
        /// en-US. A null goal yields an empty string rather than a formatted zero.
        /// </summary>
        [DataMember(Name = "GoalAmountDisplay")]
        public string GoalAmountDisplay
        {
            get
            {
                if ( ! GoalAmount.HasValue)
                {
                    return "";
                }
                else
                {
                    return string.Format("{0:C}", GoalAmount.Value);
                }
            }
        }

        [DataMember(IsRequired = true), DALColumn("current_amt")]
        public Decimal? CurrentAmount { get; set; }

        [DataMember(Name = "CurrentAmountDisplay")]
        public string CurrentAmountDisplay
        {
            get
            {
                if ( ! CurrentAmount.HasValue)
                {
                    return "";
                }
                else
                {
                    return string.Format("{0:C}", CurrentAmount.Value);
                }
            }
        }

        /// <summary>
        /// Computed from goal and current amount and never stored. It is null when either input is
        /// null and is floored at zero: goal 5000 and current 6200 give -1200, returned as 0, while
        /// goal 5000 and current 3200 give 1800.
        /// </summary>
        [DataMember(IsRequired = true, Name = "RemainingAmount")]
        public Decimal? RemainingAmount
        {
            get
            {
                if (GoalAmount == null || CurrentAmount == null)
                {
                    return null;
                }
                else
                {
                    decimal diff = GoalAmount.Value - CurrentAmount.Value;
                    return Math.Max(diff, 0);
                }           
            }
        }

        [DataMember(Name = "RemainingAmountDisplay")]
        public string RemainingAmountDisplay {
            get 
            {
                // Follows RemainingAmount, so it is empty whenever the goal or current amount is
                // missing, and it shows a zero currency amount once the goal is met.
                if ( ! RemainingAmount.HasValue)
                {
                    return "";
                }
                else
                {
                    return string.Format("{0:C}", RemainingAmount);
                }
            }
        }

        [DataMember, DALColumn("participation_goal")]
        public int? GoalParticipation { get; set; }

        /// <summary>
        /// CurrentParticipation, the three dates, LastYearAmount and PreviewUrl carry no
        /// DataMember, so the data contract leaves them out. The dates and last-year amount reach
        /// clients only as the formatted strings, and participation and preview URL not at all.
        /// </summary>
        [DALColumn("participation_current")]
        public int? CurrentParticipation { get; set; }

        [DALColumn("as_of_date")]
        public DateTime? AsOfDate { get; set; }

        [DALColumn("start_date")]
        public DateTime? StartDate { get; set; }

        [DALColumn("end_date")]
        public DateTime? EndDate { get; set; }
        
        [DALColumn("last_year_amt")]
        public Decimal? LastYearAmount { get; set; }

        [DataMember(Name = "LastYearAmountDisplay")]
        public string LastYearAmountDisplay
        {
            get
            {
                if ( ! LastYearAmount.HasValue)
                {
                    return "";
                }
                else
                {
                    return string.Format("{0:C}", LastYearAmount.Value);
                }
            }
        }

        [DataMember, DALColumn("last_year_participation")]
        public int? LastYearParticipation { get; set; }

        [DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        [DataMember(Name = "LongDescription"), DALColumn("long_description")]
        public string LongDescription { get; set; }
        
        /// <summary>
        /// Short and long date forms use the current culture's patterns and drop the time of day.
        /// The same null-to-empty rule is repeated for the start and end dates below.
        /// </summary>
        [DataMember(Name = "AsOfDateDateDisplay")]
        public string AsOfDateDateDisplay
        {
            get
            {
                if (AsOfDate == null)
                {
                    return "";
                }
                else
                {
                    return AsOfDate.Value.ToShortDateString();
                }
            }
        }

        [DataMember(Name = "AsOfDateDateLong")]
        public string AsOfDateDateLong
        {
            get
            {
                if (AsOfDate == null)
                {
                    return "";
                }
                else
                {
                    return AsOfDate.Value.ToLongDateString();
                }
            }
        }

        [DataMember(Name = "StartDateDateDisplay")]
        public string StartDateDateDisplay
        {
            get
            {
                if (StartDate == null)
                {
                    return "";
                }
                else
                {
                    return StartDate.Value.ToShortDateString();
                }
            }
        }

        [DataMember(Name = "StartDateDateLong")]
        public string StartDateDateLong
        {
            get
            {
                if (StartDate == null)
                {
                    return "";
                }
                else
                {
                    return StartDate.Value.ToLongDateString();
                }
            }
        }

        [DataMember(Name = "EndDateDateDisplay")]
        public string EndDateDateDisplay
        {
            get
            {
                if (EndDate == null)
                {
                    return "";
                }
                else
                {
                    return EndDate.Value.ToShortDateString();
                }
            }
        }

        [DataMember(Name = "EndDateDateLong")]
        public string EndDateDateLong
        {
            get
            {
                if (EndDate == null)
                {
                    return "";
                }
                else
                {
                    return EndDate.Value.ToLongDateString();
                }
            }
        }
        #region Methods


        /// <summary>
        /// Loads the fund item for one group. The school id picks the data provider, the provider
        /// runs its group query and returns a reader, and FillType maps that reader's columns onto
        /// a new item by their DALColumn names.
        /// </summary>
        public static AnnualFundItem AnnualFundItemsViewPC(int schoolId, int groupId)
        {
            AnnualFundItem obj;

            IDbDataProviderForAnnualFund provider = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForAnnualFund;
            var reader = provider.AnnualFundItemsViewPC(groupId);

            obj = cCBO.FillType<AnnualFundItem>(reader);
            
            return obj;
        }
        #endregion
    }
}
