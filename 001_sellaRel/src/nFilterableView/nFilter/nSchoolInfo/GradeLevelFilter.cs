/*
 * Multi-select filter over grade levels. PopulateValues loads the grade levels for a school and
 * user, optionally narrowed by a school level taken from the filter context, and offers each as an
 * option keyed by its grade id.
 */
using sellaRel.nSchoolInfo;
using clEnum;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace sellaRel.nFilterableView.nFilter.nSchoolInfo
{
    [DataContract]
    public class GradeLevelFilter : MultiSelectFilter
    {
        public GradeLevelFilter() : this(0, 0, null)
        {
        }

        public GradeLevelFilter(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext) : base(schoolId, loggedInUserId, filterContext)
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }

        public GradeLevelFilter(Filter baseFilter, int schoolId, int loggedInUserId)
        {
            Values = baseFilter.Values;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            FilterLabel = baseFilter.FilterLabel;
        }

        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            Values = new List<FilterValue>();

            // Both ids must be positive, otherwise the option list stays empty; the parameterless
            // constructor passes zeros.
            if (schoolId > 0 && loggedInUserId > 0)
            {
                int? schoolLevelId = null;

                if (filterContext != null && filterContext.ContainsKey("SchoolLevelId"))
                {
                    // SchoolLevelId is optional, but when present it must parse as an integer or
                    // int.Parse throws.
                    schoolLevelId = int.Parse(filterContext["SchoolLevelId"]);
                }

                var gradeLevels = GradeLevel.GradeLevelsGet(
                    schoolId,
                    loggedInUserId,
                    schoolLevelId,
                    null,
                    null);

                foreach (var gradeLevel in gradeLevels)
                {
                    FilterValue value = new FilterValue();
                    // Each grade level must carry a grade_id, since .Value on an empty nullable
                    // throws.
                    value.Key = gradeLevel.grade_id.Value;
                    value.Description = gradeLevel.grade_name;

                    Values.Add(value);
                }
            }
        }
    }
}
