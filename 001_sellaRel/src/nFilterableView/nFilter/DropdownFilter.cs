/*
 * Offers a single yes/no choice and turns it into an equality test on one column with an integer
 * parameter; PopulateValues lists No as 0 and Yes as 1, and GetFilterQuery compares the filter
 * column with SelectedOption.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.Serialization;

using System.Linq;

namespace sellaRel.nFilterableView.nFilter
{
    /// <summary>
    /// This is to be used with filters that display a single dropdown field
    /// and allow persons to select an option from it.
    /// Options that define price ranges should be handled through the specific amount filter subclass
    /// and subclass the AmountFilter
    /// </summary>
    [DataContract]
    public class DropdownFilter : Filter
    {
        public DropdownFilter()
        {
            FilterType = clEnum.cEnum.FilterableViewFilterTypes.DropDown;
        }

        /// <summary>
        /// Chains to the three-argument constructor with no filter context.
        /// </summary>
        public DropdownFilter(int schoolId, int loggedInUserId) : this(schoolId, loggedInUserId, null){ }

        
        /// <summary>
        /// Passes the school, user and context to the base Filter constructor, then sets the
        /// dropdown FilterType.
        /// </summary>
        public DropdownFilter(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext) : base(schoolId, loggedInUserId, filterContext)
        {
            FilterType = clEnum.cEnum.FilterableViewFilterTypes.DropDown;
        }

        /// <summary>
        /// Copies the selection, column, FilterOn and label from a general Filter and builds the
        /// summary immediately: a SelectedOption of 1 reads Yes, while 0, null or any other value
        /// reads No.
        /// </summary>
        public DropdownFilter(Filter baseFilter)
        {
            SelectedOption = baseFilter.SelectedOption;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            FilterLabel = baseFilter.FilterLabel;
            SummaryText = FilterLabel + " is " + (SelectedOption == 1 && SelectedOption != null ? "Yes" : "No");
        }

        public override void PopulateValues()
        {
            Values = new System.Collections.Generic.List<FilterValue>();

            FilterValue fv = new FilterValue();
            fv.Key = 0;
            fv.Description = "No";
            Values.Add(fv);

            fv = new FilterValue();
            fv.Key = 1;
            fv.Description = "Yes";
            Values.Add(fv);
        }

        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            PopulateValues();
        }

        public override string GetFilterQuery(System.Collections.Generic.List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            SqlParameter param;
            string ret = string.Empty;

            string filterColumn = GetFilterColumn();

            ret = filterColumn + " = @" + filterColumn;
            param = new SqlParameter("@" + filterColumn, System.Data.SqlDbType.Int);
            param.Value = SelectedOption;
            parameters.Add(param);

            return ret;
        }
    }
}
