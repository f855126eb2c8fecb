/*
 * Multi-select filter over a school's medical conditions. PopulateValues fills one option per
 * condition, and GetFilterQuery reads the Selected flags on those options. From them it builds a
 * comma-separated id list for the @condition_ids parameter and an or-joined summary. The SQL
 * clause is always empty, so the matching rests on the parameter.
 */
using clEnum;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Text;
using sellaRel.nUserManagement;

namespace sellaRel.nFilterableView.nFilter.nMedical
{
    [DataContract]
    public class ConditionFilter : MultiSelectFilter
    {
        public ConditionFilter() : this(0, 0)
        {
        }

        public ConditionFilter(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId)
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }

        /// <summary>
        /// Copies options, column and label from a general Filter; the Selected flags carried in
        /// Values are what GetFilterQuery later reads.
        /// </summary>
        public ConditionFilter(Filter baseFilter, int schoolId, int loggedInUserId)
        {
            Values = baseFilter.Values;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            FilterLabel = baseFilter.FilterLabel;
        }

        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            Values = new List<FilterValue>();

            if (schoolId > 0)
            {
                var medications = sellaRel.nMedical.MedicalCondition.MedicalConditionList(schoolId);

                foreach (var medication in medications)
                {
                    FilterValue thisFilterValue = new FilterValue();
                    thisFilterValue.Key = medication.Id.Value;
                    thisFilterValue.Description = medication.Description;
                    Values.Add(thisFilterValue);
                }
            }
        }

        public override string GetFilterQuery(List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            var conditionIds = new StringBuilder();
            var included = 0;
            string whereClause;

            var summaryText = new StringBuilder();
            string descriptionList = "";
            // A Hidden filter contributes nothing: with Hidden true no value is counted, so the
            // parameter goes out null and the summary is empty.
            if (Hidden == null || (Hidden == false))
            {
                foreach (FilterValue value in Values)
                {
                    if (value.Selected)
                    {
                        included++;

                        // Separators go before every selected value after the first, e.g. keys 4
                        // and 9 with descriptions Asthma and Eczema give 4,9 and, with label
                        // Condition, Condition is Asthma or Eczema.
                        if (included > 1)
                        {
                            conditionIds.Append(",");
                            summaryText.Append(" or ");
                        }

                        conditionIds.Append(value.Key);
                        summaryText.Append(value.Description);
                    }
                }
            }

            var param1 = new SqlParameter("@condition_ids", SqlDbType.VarChar);

            switch (included)
            {
                // With nothing selected the parameter is still added, but with a null value rather
                // than an empty id list.
                case 0:
                    SummaryText = string.Empty;
                    descriptionList = null;
                    break;
                default:
                    descriptionList = conditionIds.ToString();
                    SummaryText = FilterLabel + " is " + summaryText;
                    break;
            }

            param1.Value = descriptionList;
            parameters.Add(param1);

            whereClause = string.Empty;
            return whereClause;
        }
    }
}
