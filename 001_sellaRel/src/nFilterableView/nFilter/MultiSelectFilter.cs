/*
 * Turns the checked entries of a filter's Values list into an SQL IN or equality clause over the
 * filter's column. It adds one integer SqlParameter per checked entry to the caller's list and
 * sets SummaryText to a readable sentence. The numbered constructors set the filter type to
 * MultiSelect, while the copy constructor only takes Values, Column and FilterOn from another
 * filter. Subclasses fill Values in PopulateValues and inherit this query builder unless they
 * override it.
 */
using quateBex;
using clEnum;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Web.UI.WebControls;
using System.Xml.XPath;

namespace sellaRel.nFilterableView.nFilter
{
    [DataContract]
    public class MultiSelectFilter : Filter
    {
        #region Constructors
        public MultiSelectFilter():this(0,0)
        {
        }
        public MultiSelectFilter(int schoolId, int loggedInUserId) : this(schoolId, loggedInUserId, null) { }
        public MultiSelectFilter(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext) : base(schoolId, loggedInUserId, filterContext)
        {
            this.FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }
        public MultiSelectFilter(Filter baseFilter)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
            this.FilterOn = baseFilter.FilterOn;
        }
        #endregion

        public override string GetFilterQuery(List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            SqlParameter oParameter;
            StringBuilder sbParam = new StringBuilder();
            int counter = 0;
            string result;

            StringBuilder sbSummary = new StringBuilder();
            string prefix = this.GetFilterColumn(); 

            // Append Column Name
            sbParam.Append(prefix);
            sbParam.Append(" in (");

            foreach (FilterValue value in Values)
            {
                if (value.Selected)
                {
                    counter = counter + 1;
                    if (counter > 1)
                    {
                        sbParam.Append(",");
                        sbSummary.Append(" or ");
                    }
                    sbParam.Append("@");
                    sbParam.Append(prefix);
                    sbParam.Append(counter.ToString());
                    oParameter = new SqlParameter("@" + prefix + counter.ToString(), SqlDbType.Int);
                    oParameter.Value = value.Key;
                    parameters.Add(oParameter);

                    sbSummary.Append(value.Description);
                }
            }
            // With nothing checked, no parameter is added and both the clause and the summary are
            // empty. With one checked entry, an equality test replaces the IN list and uses the
            // @...1 parameter already added, e.g. "status_id = @status_id1" and "Label is Open".
            switch (counter)
            {
                case 0: 
                    result = string.Empty;
                    this.SummaryText = string.Empty;
                    break;
                case 1:
                    result = prefix + " = @" + prefix + "1";
                    this.SummaryText = this.FilterLabel + " is " + sbSummary.ToString();
                    break;
                default:
                    // The closing parenthesis is appended only here, because the other two cases
                    // never use sbParam.
                    sbParam.Append(")");
                    result = sbParam.ToString();
                    this.SummaryText = this.FilterLabel + " is " + sbSummary.ToString();
                    break;
            }
            return result;
        }
    }
}
