/*
 * Lets the user pick one advisor from a list loaded for the school, user and school year, and
 * turns the pick into a condition plus an integer parameter named after the filter column; a
 * SelectedOption that is zero, negative or null means no advisor was chosen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace sellaRel.nFilterableView.nFilter.nAdvisory
{
    [DataContract]
    public class AdvisorFilter : DropdownFilter
    {
        /// <summary>
        /// Chains with zero ids and no context, so PopulateValues leaves Values empty for an
        /// instance built this way if it is called with those same zeros.
        /// </summary>
        public AdvisorFilter() : this(0,0, null){ }
        
        public AdvisorFilter(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
            : base(schoolId, loggedInUserId, filterContext)
        {
            FilterType = clEnum.cEnum.FilterableViewFilterTypes.DropDown;
        }

        /// <summary>
        /// The summary is set only when a positive advisor id is chosen and also found among the
        /// base filter's Values; otherwise SummaryText is left unset.
        /// </summary>
        public AdvisorFilter(Filter baseFilter, int schoolId, int loggedInUserId)
        {
            SelectedOption = baseFilter.SelectedOption;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            FilterLabel = baseFilter.FilterLabel;

            if (SelectedOption > 0)
            {
                var advisor = baseFilter.Values.FirstOrDefault(r => r.Key == SelectedOption);

                if (advisor != null) SummaryText = FilterLabel + " is " + advisor.Description;
            }
        }

        /// <summary>
        /// Non-positive school or user ids yield an empty list without any lookup. Otherwise
        /// filterContext must be non-null and hold a SchoolYearLabel key, whose value selects the
        /// year passed to AdvisorList. Each advisor becomes a choice keyed by AdvisorId and
        /// described by Name.
        /// </summary>
        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            Values = new List<FilterValue>();
            if (schoolId <= 0 || loggedInUserId <= 0) return;
            var lstAdvisors = sellaRel.nAdvisory.Advisor.AdvisorList(schoolId, filterContext["SchoolYearLabel"], loggedInUserId);
            
            foreach (var advisor in lstAdvisors)
            {
                var fv = new FilterValue();
                fv.Key = advisor.AdvisorId;
                fv.Description = advisor.Name;
                Values.Add(fv);
            }
        }

        public override string GetFilterQuery(List<System.Data.SqlClient.SqlParameter> parameters, int schoolId, int viewerId)
        {
            System.Data.SqlClient.SqlParameter param;
            string ret = string.Empty;
            var filterColumn = GetFilterColumn();
            // The returned condition is a fixed test on all_advisors and does not refer to the
            // parameter name.
            if (SelectedOption > 0)
            {
                ret = "all_advisors is not null";
            }

            // The parameter is added on every call, carrying the advisor id when one is chosen and
            // null otherwise.
            param = new System.Data.SqlClient.SqlParameter("@" + filterColumn, System.Data.SqlDbType.Int);
            param.Value = (SelectedOption > 0 ? SelectedOption : null);
            parameters.Add(param);

            return ret;
        }
    }

    
}
