/*
 * Dropdown filter of terms for a school level and school year. PopulateValues loads the terms and
 * preselects one, and the copy constructor turns the chosen term into a summary.
 */
using sellaRel.nSchoolInfo;
using clEnum;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace sellaRel.nFilterableView.nFilter.nSchoolInfo
{
    [DataContract]
    public class TermFilter : DropdownFilter
    {
        public TermFilter() : this(0, 0, null)
        {
        }

        public TermFilter(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext) : base(schoolId, loggedInUserId, filterContext)
        {
            FilterType = cEnum.FilterableViewFilterTypes.Dropdown;
        }

        public TermFilter(Filter baseFilter, int schoolId, int loggedInUserId)
        {
            SelectedOption = baseFilter.SelectedOption;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            FilterLabel = baseFilter.FilterLabel;

            // Summary is set only for a positive choice that matches an option in
            // baseFilter.Values.
            if (SelectedOption > 0)
            {
                var term = baseFilter.Values.FirstOrDefault(r => r.Key == SelectedOption);
                if (term != null)
                {
                    SummaryText = FilterLabel + " is " + term.Description;
                }
            }
        }

        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            Values = new List<FilterValue>();

            if (schoolId > 0 && loggedInUserId > 0)
            {
                // Starts from a non-positive sentinel so the fallback below can tell that no term
                // was matched.
                SelectedOption = -10;

                int termId = 0;
                // filterContext must not be null and must hold SchoolLevelId and SchoolYearLabel;
                // TermId is optional, and a non-numeric value leaves it 0.
                if (filterContext.ContainsKey("TermId"))
                {
                    int.TryParse(filterContext["TermId"], out termId);
                }

                var terms = Duration.DurationDropdownGet(
                    schoolId,
                    int.Parse(filterContext["SchoolLevelId"]),
                    filterContext["SchoolYearLabel"],
                    1, null, null, null).ToList<Duration.Dropdown>();

                foreach (var term in terms)
                {
                    FilterValue value = new FilterValue();
                    value.Key = term.DdId;
                    value.Description = term.DdDescription;
                    Values.Add(value);

                    // && binds tighter than ||: a positive TermId picks that term, otherwise the
                    // term marked current is picked; with no break the last match wins.
                    if (termId > 0 && value.Key == termId || termId <= 0 && term.CurrentDuration)
                    {
                        SelectedOption = value.Key;
                    }
                }

                // When nothing matched, the first term is chosen; with no terms the selection
                // stays at the sentinel.
                if (SelectedOption.Value <= 0 && terms.Count > 0)
                {
                    SelectedOption = Values.First().Key;
                }
            }
        }
    }
}
