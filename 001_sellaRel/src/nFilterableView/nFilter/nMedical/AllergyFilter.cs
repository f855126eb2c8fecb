/*
 * Multi-select filter over a school's allergies. PopulateValues loads one option per allergy keyed
 * by its id. GetFilterQuery packs the keys of the options marked Selected into a comma-separated
 * @allergy_ids value and builds an or-joined summary labelled by FilterLabel. The returned SQL
 * clause is always empty.
 */
using clEnum;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using sellaRel.nUserManagement;

namespace sellaRel.nFilterableView.nFilter.nMedical
{
    [DataContract]
    public class AllergyFilter : MultiSelectFilter
    {
        public AllergyFilter() : this(0, 0)
        {
        }

        public AllergyFilter(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId)
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }

        /// <summary>
        /// Copies options with their Selected flags, column and label from a general Filter, which
        /// is all GetFilterQuery reads.
        /// </summary>
        public AllergyFilter(Filter baseFilter, int schoolId, int loggedInUserId)
        {
            Values = baseFilter.Values;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            FilterLabel = baseFilter.FilterLabel;
        }

        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            Values = new List<FilterValue>();

            // Options are rebuilt each call; a non-positive school id yields an empty list, and
            // each allergy's Id must have a value.
            if (schoolId > 0)
            {
                var medications = sellaRel.nMedical.MedicalAllergy.MedicalAllergyList(schoolId);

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
            var allergyIds = new StringBuilder();
            var included = 0;
            string whereClause;

            var summaryText = new StringBuilder();
            string descriptionList = "";
            // A Hidden filter counts nothing, so it behaves like an empty selection.
            if (Hidden == null || (Hidden == false))
            {
                foreach (FilterValue value in Values)
                {
                    if (value.Selected)
                    {
                        included++;

                        // The comma and the or go before every selected item after the first; e.g.
                        // keys 3 and 8 named Peanut and Penicillin give 3,8 and, with label
                        // Allergy, Allergy is Peanut or Penicillin.
                        if (included > 1)
                        {
                            allergyIds.Append(",");
                            summaryText.Append(" or ");
                        }

                        allergyIds.Append(value.Key);
                        summaryText.Append(value.Description);
                    }
                }
            }

            var param1 = new SqlParameter("@allergy_ids", SqlDbType.VarChar);

            switch (included)
            {
                // Nothing selected still adds @allergy_ids, with a null value instead of an empty
                // string, and clears the summary.
                case 0:
                    SummaryText = string.Empty;
                    descriptionList = null;
                    break;
                default:
                    descriptionList = allergyIds.ToString();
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
