/*
 * Holds one annual fund campaign's figures as read from the data provider, and turns them into
 * display text. The static AnnualFundItemsViewPC asks the school's provider for one group's data,
 * and cCBO.FillType copies the reader's columns into the setters tagged with DALColumn. The
 * read-only properties tagged with DataMember are computed on every get from those nullable
 * values. Each returns an empty string, or null for RemainingAmount, when a value it depends on is
 * unset, so no zero or placeholder is ever shown in place of missing data.
 */
using System;
using System.Data;
using clEnum;
using quateBex;
using sellaRel.nBlExceptions;
using quateBex.nDalExceptions;
using System.Runtime.Serialization;
using Microsoft.VisualBasic;
using sellaRel.nCommon;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;

namespace sellaRel.nContent
{
    public class AnnualFundItem : BaseObj, IAnnualFund
    {
        #region Instance Variables
        private string _category_name;
        /// <summary>
        /// Amounts, counts and dates are nullable so that the display properties below can tell an
        /// unset value apart from a real zero.
        /// </summary>
        private decimal? _goal_amount;
        private decimal? _current_amount;
        private int? _goal_participation;
        private int? _current_participation;
        private DateTime? _as_of_date;
        private DateTime? _start_date;
        private DateTime? _end_date;
        private decimal? _last_year_amount;
        private int? _last_year_participation;
        private string _preview_url;
        private string _long_description;

        #endregion

        #region Data Members
        [DALColumn("group_desc")]
        public string CategoryName { get { return _category_name; } set { _category_name = value; } }
        [DALColumn("goal_amt")]
        public decimal? GoalAmount { get { return _goal_amount; } set { _goal_amount = value; } }
        [DataMember(Name = "GoalAmountDisplay")]
        public string GoalAmountDisplay
        {
            get
            {
                if (!GoalAmount.HasValue)
                {
                    return "";
                }

                // {0:C} formats with the current thread culture's currency settings, so 1500m
                // shows as "$1,500.00" under en-US. The same value renders differently on a server
                // with another culture.
                return string.Format("{0:C}", GoalAmount.Value);
            }
        }
        [DALColumn("current_amt")]
        public decimal? CurrentAmount { get { return _current_amount; } set { _current_amount = value; } }
        [DataMember(Name = "CurrentAmountDisplay")]
        public string CurrentAmountDisplay
        {
            get
            {
                if (!CurrentAmount.HasValue)
                {
                    return "";
                }
                return string.Format("{0:C}", CurrentAmount.Value);
            }
        }
        [DataMember(Name = "RemainingAmount")]
        public decimal? RemainingAmount
        {
            get
            {
                // Both figures are required. If either one is unset, the result is null rather
                // than a partial figure.
                if (!GoalAmount.HasValue || !CurrentAmount.HasValue)
                {
                    return null;
                }

                // The result is clamped at zero so that overfunding never shows a negative
                // balance. For example, goal 1000 and current 1250 give Max(-250, 0) = 0, while
                // goal 1000 and current 400 give 600.
                return System.Math.Max(GoalAmount.Value - CurrentAmount.Value, 0m);
            }
        }
        [DataMember(Name = "RemainingAmountDisplay")]
        public string RemainingAmountDisplay
        {
            get
            {
                // Because this builds on RemainingAmount, it is empty when either GoalAmount or
                // CurrentAmount is unset. Once the goal is met or passed it shows zero in currency
                // form, such as "$0.00" under en-US.
                if (!RemainingAmount.HasValue)
                {
                    return "";
                }
                return string.Format("{0:C}", RemainingAmount);
            }
        }
        [DALColumn("participation_goal")]
        public int? GoalParticipation { get { return _goal_participation; } set { _goal_participation = value; } }
        [DALColumn("participation_current")]
        public int? CurrentParticipation { get { return _current_participation; } set { _current_participation = value; } }
        [DALColumn("as_of_date")]
        public DateTime? AsOfDate { get { return _as_of_date; } set { _as_of_date = value; } }
        [DALColumn("start_date")]
        public DateTime? StartDate { get { return _start_date; } set { _start_date = value; } }
        [DALColumn("end_date")]
        public DateTime? EndDate { get { return _end_date; } set { _end_date = value; } }
        [DALColumn("last_year_amt")]
        public decimal? LastYearAmount { get { return _last_year_amount; } set { _last_year_amount = value; } }
        [DataMember(Name = "LastYearAmountDisplay")]
        public string LastYearAmountDisplay
        {
            get
            {
                if (!LastYearAmount.HasValue)
                {
                    return "";
                }

                return string.Format("{0:C}", LastYearAmount.Value);
            }
        }
        [DALColumn("last_year_participation")]
        public int? LastYearParticipation { get { return _last_year_participation; } set { _last_year_participation = value; } }
        [DALColumn("preview_url")]
        public string PreviewUrl { get { return _preview_url; } set { _preview_url = value; } }
        [DALColumn("long_description")]
        public string LongDescription { get { return _long_description; } set { _long_description = value; } }
        [DataMember(Name = "AsOfDateDateDisplay")]
        public string AsOfDateDateDisplay
        {
            get
            {
                if (!AsOfDate.HasValue)
                {
                    return "";
                }

                // Short and long date text both come from the current culture's date patterns. The
                // StartDate and EndDate pairs below follow the same empty-when-unset pattern.
                return AsOfDate.Value.ToShortDateString();
            }
        }
        [DataMember(Name = "AsOfDateDateLong")]
        public string AsOfDateDateLong
        {
            get
            {
                if (!AsOfDate.HasValue)
                {
                    return "";
                }

                return AsOfDate.Value.ToLongDateString();
            }
        }
        [DataMember(Name = "StartDateDateDisplay")]
        public string StartDateDateDisplay
        {
            get
            {
                if (!StartDate.HasValue)
                {
                    return "";
                }

                return StartDate.Value.ToShortDateString();
            }
        }
        [DataMember(Name = "StartDateDateLong")]
        public string StartDateDateLong
        {
            get
            {
                if (!StartDate.HasValue)
                {
                    return "";
                }

                return StartDate.Value.ToLongDateString();
            }
        }
        [DataMember(Name = "EndDateDateDisplay")]
        public string EndDateDateDisplay
        {
            get
            {
                if (!EndDate.HasValue)
                {
                    return "";
                }

                return EndDate.Value.ToShortDateString();
            }
        }
        [DataMember(Name = "EndDateDateLong")]
        public string EndDateDateLong
        {
            get
            {
                if (!EndDate.HasValue)
                {
                    return "";
                }

                return EndDate.Value.ToLongDateString();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the provider for schoolId, reads the fund data for groupId, and maps it into a
        /// single AnnualFundItem with cCBO.FillType. What comes back when no row matches is decided
        /// by FillType.
        /// </summary>
        public static AnnualFundItem AnnualFundItemsViewPC(int schoolId, int groupId)
        {
            IDataReader reader = null;
            IDbDataProviderForAnnualFund prov = DbProviderFactory.GetDbProvider(schoolId);

            reader = prov.AnnualFundItemsViewPC(groupId);

            AnnualFundItem obj = cCBO.FillType<AnnualFundItem>(reader);

            return obj;
        }
        #endregion
    }
}
