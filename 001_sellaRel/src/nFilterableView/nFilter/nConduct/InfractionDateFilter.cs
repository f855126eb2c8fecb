/*
 * Computes the same date periods as DateFilter but hands the result to the caller only as two
 * fixed-name parameters, returning no condition text. SelectedOption, IntegerValue1, DateValue1
 * and DateValue2 are read the same way, the end is stretched to 23:59:59, and SummaryText is built
 * alongside. It differs from DateFilter in working out the previous month inline and in tolerating
 * a null Column when it starts the summary.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nSchoolInfo;


namespace sellaRel.nFilterableView.nFilter.nConduct
{
    [DataContract]
    public class InfractionDateFilter : DateFilter
    {
        public InfractionDateFilter()
        {
            FilterType = clEnum.cEnum.FilterableViewFilterTypes.Date;
        }
        /// <summary>
        /// Copies the selection, dates, day count, column, FilterOn and Category from a general
        /// Filter; FilterType is not assigned here.
        /// </summary>
        public InfractionDateFilter(Filter baseFilter)
        {
            SelectedOption = baseFilter.SelectedOption;
            DateValue1 = baseFilter.DateValue1;
            DateValue2 = baseFilter.DateValue2;
            IntegerValue1 = baseFilter.IntegerValue1;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            Category = baseFilter.Category;
        }

        /// <summary>
        /// Only fills the @start_date and @end_date parameters and returns no filter statement.
        /// </summary>

        public override string GetFilterQuery(System.Collections.Generic.List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            bool addParameters = true;
            DateTime? filterStartDate = new DateTime?(DateTime.MinValue);
            DateTime? filterEndDate = new DateTime?(DateTime.MinValue);

            // A null Column leaves SummaryText as it was instead of throwing, and the cases below
            // append to it.
            if (Column != null)
            {
                SummaryText = Column.DisplayName;
            }
            // A missing selection becomes ShowAll and is stored back in SelectedOption.
            if (!SelectedOption.HasValue)
            {
                SelectedOption = 0;
            }

            switch ((DateOptions)SelectedOption)
            {
                case DateOptions.LastDays:
                    // A day count of n starts n-1 days back so that today is included; 30 gives
                    // today minus 29 through today. A missing or non-positive count sets the start
                    // to 23:59:59 today.
                    if (IntegerValue1 != null && IntegerValue1 > 0)
                    {
                        filterStartDate = System.DateTime.Today.AddDays(((Int32)IntegerValue1 - 1) * -1);
                    }
                    else
                    {
                        filterStartDate = System.DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
                    }

                    filterEndDate = System.DateTime.Today;

                    SummaryText += " is within the last " + IntegerValue1.ToString() + " days";

                    break;
                case DateOptions.ThisCalendarYear:

                    filterStartDate = new DateTime(System.DateTime.Today.Year, 1, 1);
                    filterEndDate = new DateTime(System.DateTime.Today.Year, 12, 31);

                    SummaryText += " in this calender year";
                    break;
                case DateOptions.ThisSchoolYear:

                    SchoolYear schoolYear = SchoolYear.SchoolYearCurrentGet(schoolId, viewerId);
                    filterStartDate = schoolYear.begin_school_year;
                    filterEndDate = schoolYear.end_school_year;

                    SummaryText += " in this school year";
                    break;
                case DateOptions.LastYearDays:

                    // Going back 364 days plus today makes the 365 days named in the summary.
                    filterStartDate = System.DateTime.Today.AddDays(-364);
                    filterEndDate = System.DateTime.Today;

                    SummaryText += " is within the last 365 days";
                    break;
                case DateOptions.ThisMonth:

                    filterStartDate = new DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, 1);
                    filterEndDate = new DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, System.DateTime.DaysInMonth(System.DateTime.Today.Year, System.DateTime.Today.Month));

                    SummaryText += " in this month";
                    break;
                case DateOptions.LastMonth:
                    var year = System.DateTime.Today.Year;
                    var month = System.DateTime.Today.Month;

                    // January rolls back to December of the previous year, and any other month
                    // steps back one; a current month of 3 gives month 2 of the same year, with
                    // DaysInMonth choosing 28 or 29 as its last day.
                    if (month == 1)
                    {
                        month = 12;
                        year = year - 1;
                    }
                    else
                    {
                        month = month - 1;
                    }

                    filterStartDate = new DateTime(year, month, 1);
                    filterEndDate = new DateTime(year, month, System.DateTime.DaysInMonth(year, month));

                    SummaryText += " in last month";
                    break;
                case DateOptions.Range:

                    //Need to make sure it has a verify = true, here. Because if you get
                    //an erorr during the date parse, it will give you the default date, 
                    //which is Jan 01 0001, and then it will filter on that.
                    //The problem is, you can't check DateValue1 and DateValue2
                    //alone, because the database filterables (which is also a user of
                    //filterables) uses only the filterables from the Java clSharedClasses
                    //which don't have these values. So, need to do this null check.
                    //Man, that was a headache to track down.
                    if ((DateValue1 != null && DateValue1 != DateTime.MinValue) && (DateValue2 != null && DateValue2 != DateTime.MinValue))
                    {
                        filterStartDate = DateValue1;
                        filterEndDate = DateValue2;
                    }
                    else //no dates are checked with verify, so just include all records.
                    {
                        addParameters = false;
                    }

                    // The summary is appended even when the dates were missing, in which case it
                    // prints the initial DateTime.MinValue bounds.
                    SummaryText += " is between " + filterStartDate.Value.ToShortDateString() + " and " + filterEndDate.Value.ToShortDateString();

                    break;
                case DateOptions.ShowAll:
                    // ShowAll leaves addParameters true, so both parameters are still added, each
                    // with a null value.
                    filterStartDate = null;
                    filterEndDate = null;

                    SummaryText = string.Empty;
                    break;
            }

            if (addParameters)
            {
                if (filterEndDate != null)
                    filterEndDate = filterEndDate.Value.AddHours(23).AddMinutes(59).AddSeconds(59);

                // The names are fixed rather than derived from the filter column, so the query
                // that consumes them must refer to @start_date and @end_date.
                SqlParameter sqlParameter = new SqlParameter("@start_date", System.Data.SqlDbType.Date);
                SqlParameter sqlParameter2 = new SqlParameter("@end_date", System.Data.SqlDbType.Date);

                sqlParameter.Value = filterStartDate;
                parameters.Add(sqlParameter);
                sqlParameter2.Value = filterEndDate;
                parameters.Add(sqlParameter2);
            }

            // This filter never contributes condition text; the dates reach the query only through
            // the two parameters.
            return string.Empty;
        }

    }
}
