/*
 * Multi-select medication filter whose GetFilterQuery gathers the keys of selected options into a
 * comma-separated list for @medication_ids. It joins their descriptions with or into a summary
 * that begins with a fixed Medication is. The SQL clause returned is always empty.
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
    public class MedicationFilter : MultiSelectFilter
    {
        public MedicationFilter() : this(0, 0)
        {
        }

        public MedicationFilter(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId)
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }

        /// <summary>
        /// Copies options with their Selected flags, column and category from a general Filter; the
        /// summary prefix is fixed, so no label is read.
        /// </summary>
        public MedicationFilter(Filter baseFilter, int schoolId, int loggedInUserId)
        {
            Values = baseFilter.Values;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            Category = baseFilter.Category;
        }

        public override string GetFilterQuery(List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            var medicationIds = new StringBuilder();
            var included = 0;
            string whereClause;

            var parameter = new SqlParameter("@medication_ids", SqlDbType.VarChar);

            var summaryText = new StringBuilder();
            string descriptionList = "";
            // When Hidden is true the loop is skipped, so the parameter is sent null and the
            // summary cleared.
            if (Hidden == null || (Hidden == false))
            {
                foreach (var value in Values)
                {
                    if (value.Selected)
                    {
                        included++;

                        // E.g. keys 2 and 5 named Inhaler and Antihistamine give 2,5 and
                        // Medication is Inhaler or Antihistamine.
                        if (included > 1)
                        {
                            medicationIds.Append(",");
                            summaryText.Append(" or ");
                        }

                        medicationIds.Append(value.Key);
                        summaryText.Append(value.Description);
                    }
                }
            }

            // Set before the count is known and cleared below when nothing was selected.
            SummaryText = "Medication is " + summaryText;

            switch (included)
            {
                case 0:
                    SummaryText = string.Empty;
                    descriptionList = null;
                    break;
                default:
                    descriptionList = medicationIds.ToString();
                    break;
            }

            parameter.Value = descriptionList;
            parameters.Add(parameter);

            whereClause = string.Empty;
            return whereClause;
        }
    }
}
