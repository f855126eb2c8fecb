/*
 * Free-text filter that ORs one LIKE test per entry in SelectedValues against the filter column.
 * Each test gets its own numbered parameter, and the method returns the clause for the caller to
 * use.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using quateBex;
using BLL = sellaRel.nFilterableView;

namespace sellaRel.nFilterableView.nFilter
{
    [DataContract]
    public class TextFilter : Filter
    {
        public TextFilter()
        {
            FilterType = clEnum.cEnum.FilterableViewFilterTypes.TextBox;
        }

        public TextFilter(Filter baseFilter)
        {
            TextValue1 = baseFilter.TextValue1;
            Column = baseFilter.Column;
            SelectedValues = baseFilter.SelectedValues;
            FilterOn = baseFilter.FilterOn;
        }

        public override string GetFilterQuery(System.Collections.Generic.List<System.Data.SqlClient.SqlParameter> parameters, int schoolId, int viewerId)
        {
            SqlParameter parameter;

            var whereClause = new StringBuilder("(");
            StringBuilder summaryString = new StringBuilder();
            int count = -1;
            string finalWhereClause = string.Empty;
            string column = GetFilterColumn();
            // Doubling ] keeps a column name from closing the brackets, and stripping non-word
            // characters gives a valid parameter name; e.g. First Name yields [First Name] like
            // @FirstName0.
            string quotedColumn = (column ?? string.Empty).Replace("]", "]]");
            string parameterColumn = Regex.Replace(column ?? string.Empty, @"[^\w]", string.Empty);

            // With SelectedValues null the clause is empty and SummaryText is left unchanged.
            if (SelectedValues != null)
            {
                foreach (var filter in SelectedValues)
                {
                    count++;
                    // count starts at -1 so the first entry gets suffix 0; two entries give
                    // @FirstName0 or @FirstName1.
                    if (count > 0)
                    {
                        whereClause.Append(" or ");
                        summaryString.Append(" or ");
                    }
                    whereClause.Append("[");
                    whereClause.Append(quotedColumn);
                    whereClause.Append("] like @");
                    whereClause.Append(parameterColumn);
                    whereClause.Append(count.ToString());

                    parameter = new SqlParameter("@" + parameterColumn + count.ToString(), SqlDbType.VarChar, 200);
                    // Wrapping in % makes each a contains-match, e.g. flu becomes %flu%.
                    parameter.Value = "%" + filter + "%";

                    parameters.Add(parameter);

                    summaryString.Append(filter);
                }
                whereClause.Append(")");

                finalWhereClause = count >= 0 ? whereClause.ToString() : string.Empty;

                // Column must not be null here; entries are joined with or, e.g. Name contains flu
                // or cold.
                SummaryText = Column.DisplayName + " contains " + summaryString.ToString();
            }

            return finalWhereClause;
        }
    }
}
