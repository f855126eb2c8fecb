/*
 * Multi-select filter whose options are the school's grade level names, loaded for a school and
 * user and keyed by each name's Id.
 */
using sellaRel.nSchoolInfo;
using clEnum;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace sellaRel.nFilterableView.nFilter.nSchoolInfo
{
    [DataContract]
    public class GradeLevelNameFilter : MultiSelectFilter
    {
        public GradeLevelNameFilter() : this(0, 0)
        {
        }

        public GradeLevelNameFilter(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId)
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }

        /// <summary>
        /// Copies options, column and label from a general Filter without reloading names.
        /// </summary>
        public GradeLevelNameFilter(Filter baseFilter, int schoolId, int loggedInUserId)
        {
            Values = baseFilter.Values;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            FilterLabel = baseFilter.FilterLabel;
        }

        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            Values = new List<FilterValue>();

            // Nothing is loaded unless both ids are positive; the list is always replaced first,
            // so a call can clear it.
            if (schoolId > 0 && loggedInUserId > 0)
            {
                var gradeLevelNames = GradeLevelName.GradeLevelNameList(schoolId, loggedInUserId);

                foreach (var gradeLevelName in gradeLevelNames)
                {
                    // Inactive names are skipped, so three names with one inactive give two
                    // options.
                    if (gradeLevelName.Active)
                    {
                        FilterValue value = new FilterValue();
                        value.Key = gradeLevelName.Id;
                        value.Description = gradeLevelName.Name;

                        Values.Add(value);
                    }
                }
            }
        }
    }
}
