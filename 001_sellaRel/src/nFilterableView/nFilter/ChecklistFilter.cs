/*
 * Turns the ticked entries of a checklist into an in-list or equality test on one column, with one
 * integer parameter per ticked key, plus a summary joining their descriptions with or. Values must
 * already hold the choices with their Selected flags set; the copy constructor takes them from the
 * base filter.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Text;

namespace sellaRel.nFilterableView.nFilter
{
    /// <summary>
    /// This is to be used with filters that display multiple checkbox options
    /// to filter by.
    /// </summary>
    [DataContract]
    public class ChecklistFilter : Filter
    {
        public ChecklistFilter()
        {
            FilterType = clEnum.cEnum.FilterableViewFilterTypes.Checklist;
        }

        /// <summary>
        /// Values is assigned the base filter's list object, keeping its Selected flags;
        /// FilterLabel is not copied.
        /// </summary>
        public ChecklistFilter(Filter baseFilter)
        {
            Values = baseFilter.Values;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
        }

        public override string GetFilterQuery(List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            SqlParameter param;
            StringBuilder sb = new StringBuilder();
            StringBuilder paramDetails = new StringBuilder();
            int paramCounter = 0;
            string ret;
            string filterColumn = GetFilterColumn();

            sb.Append(filterColumn);
            sb.Append(" in (");

            // Parameters are numbered from 1 in the order the ticked entries appear; with keys 4
            // and 9 ticked on a column named grade, the text becomes "grade in (@grade1,@grade2"
            // and the parameters are @grade1=4 and @grade2=9.
            foreach (FilterValue filterValue in Values)
            {
                if (filterValue.Selected)
                {
                    paramCounter++;
                    // Separators go before every entry after the first: a comma in the SQL list
                    // and or in the summary.
                    if (paramCounter > 1)
                    {
                        sb.Append(",");
                        paramDetails.Append(" or ");
                    }
                    sb.Append("@");
                    sb.Append(filterColumn);
                    sb.Append(paramCounter.ToString());
                    param = new SqlParameter("@" + filterColumn + paramCounter.ToString(), System.Data.SqlDbType.Int);
                    param.Value = filterValue.Key;
                    parameters.Add(param);

                    paramDetails.Append(filterValue.Description);
                }
            }    
        
            switch (paramCounter)
            {
                // Nothing was ticked, so there is no condition and no summary, and no parameters
                // were added.
                case 0:
                    ret =  string.Empty;
                    SummaryText = string.Empty;
                    break;
                case 1:
                    // A single pick uses plain equality on the column's parameter 1, which the
                    // loop already added, and the unfinished in-list text is not used.
                    ret = filterColumn + " = @" + filterColumn + "1";
                    SummaryText = FilterLabel + " is equal to " + paramDetails.ToString();   
                    break;
                default:
                    // With two or more picks, the in-list is closed and returned.
                    sb.Append(")");
                    ret = sb.ToString();
                    SummaryText = FilterLabel + " is equal to " + paramDetails.ToString();

                    break;
            }

            return ret;
        }   
    }
}
