/*
 * Dropdown filter over a school's medication locations. PopulateValues loads one option per
 * location, keyed by its id, and GetFilterQuery turns the chosen option into an int parameter plus
 * a summary sentence. The SQL clause it returns stays empty, so the query depends on the parameter
 * alone.
 */
using clEnum;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;
using sellaRel.nUserManagement;

namespace sellaRel.nFilterableView.nFilter.nMedical
{
    [DataContract]
    public class MedicationLocationFilter : DropdownFilter
    {
        public MedicationLocationFilter() : this(0, 0)
        {
        }

        public MedicationLocationFilter(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId)
        {
            FilterType = cEnum.FilterableViewFilterTypes.Dropdown;
        }

        /// <summary>
        /// Rebuilds this filter from a general Filter, copying its column, label, options, category
        /// and current choice so GetFilterQuery can work without reloading options.
        /// </summary>
        public MedicationLocationFilter(Filter baseFilter, int schoolId, int loggedInUserId)
        {
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            FilterLabel = baseFilter.FilterLabel;
            Values = baseFilter.Values;
            SelectedOption = baseFilter.SelectedOption;
            Category = baseFilter.Category;
        }

        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            // Options are replaced, not merged; a school id of zero or less leaves the list empty.
            Values = new List<FilterValue>();

            if (schoolId > 0)
            {
                var medications = sellaRel.nMedical.MedicationLocation.MedicationLocationList(schoolId);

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
            string whereClause = String.Empty;

            SqlParameter parameter = new SqlParameter("@medication_location_id", SqlDbType.Int);
            // Any missing or non-positive choice counts as no selection: the parameter is still
            // added, with a null value, and the summary is cleared.
            if (SelectedOption == null || (SelectedOption <= 0 && SelectedOption != null))
            {
                parameter.Value = null;
                SummaryText = string.Empty;
            }
            else
            {
                parameter.Value = SelectedOption;
                // The selected key must exist in Values, since Find returns null otherwise; e.g.
                // category Medication, label Location and description Sick bay give Medication
                // location is Sick bay.
                SummaryText = "" + Category + " " + FilterLabel.ToLower() + " is " + Values.Find(v => v.Key == SelectedOption.Value).Description;
            }
            parameters.Add(parameter);

            return whereClause;
        }
    }
}
