/*
 * Dropdown filter whose chosen option becomes an int parameter named after the Category: allergy,
 * condition, or medication for anything else. The summary is built once, in the copy constructor,
 * and GetFilterQuery never changes it.
 */
using clEnum;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Linq;

namespace sellaRel.nFilterableView.nFilter.nMedical
{
    [DataContract]
    public class CanBeSeenByFilter : DropdownFilter
    {
        public CanBeSeenByFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.Dropdown;
        }

        public CanBeSeenByFilter(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId)
        {
            FilterType = cEnum.FilterableViewFilterTypes.Dropdown;
        }

        public CanBeSeenByFilter(Filter baseFilter)
        {
            // If something is selected use the description to build summary text
            SelectedOption = baseFilter.SelectedOption;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            Values = baseFilter.Values;
            FilterLabel = baseFilter.FilterLabel;
            Category = baseFilter.Category;

            // Summary is set only when an option matches the selection and Category differs from
            // FilterLabel; e.g. Allergy, Can be seen by and Nurses give Allergy can be seen by is
            // Nurses. baseFilter.Values must not be null.
            var canBeSeenBy = baseFilter.Values.FirstOrDefault(v => v.Key == baseFilter.SelectedOption);
            if (canBeSeenBy != null && Category != FilterLabel)
            {
                SummaryText = Category + " " + FilterLabel.ToLower() + " is " + canBeSeenBy.Description;
            }
        }

        public override string GetFilterQuery(System.Collections.Generic.List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            SqlParameter parameter;
            string whereClause = string.Empty;

            // Category is matched exactly and case-sensitively; any other Category, including
            // null, falls to the medication parameter.
            switch (Category)
            {
                case "Allergy":
                    parameter = new SqlParameter("@allergy_can_be_seen_by_id", SqlDbType.Int);
                    break;
                case "Condition":
                    parameter = new SqlParameter("@condition_can_be_seen_by_id", SqlDbType.Int);
                    break;
                default:
                    parameter = new SqlParameter("@medication_can_be_seen_by_id", SqlDbType.Int);
                    break;
            }

            // No choice or a non-positive one sends a null value; the parameter is added either
            // way and the returned clause is always empty.
            if (SelectedOption == null || (SelectedOption <= 0 && SelectedOption != null))
            {
                parameter.Value = null;
            }
            else
            {
                parameter.Value = SelectedOption;
            }
            parameters.Add(parameter);
            return whereClause;
        }
    }
}
