/*
 * Turns a chosen date period into an inclusive between condition on one column, with start and end
 * parameters and a readable summary. PopulateValues lists every DateOptions member keyed by its
 * integer value. GetFilterQuery reads SelectedOption, plus IntegerValue1 for a day count or
 * DateValue1 and DateValue2 for a range, and works out a start and end date. It then stretches the
 * end to the last second of its day and appends the two DateTime parameters to the caller's list.
 * School-year bounds come from the current school year for the given school and viewer.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nSchoolInfo;

namespace sellaRel.nFilterableView.nFilter
{
    /// <summary>
    /// This is to be used with all the filters that work with dates.
    /// It supports several options which require a value to be entered
    /// </summary>
    [DataContract]
    public class DateFilter : Filter
    {
        /// <summary>
        /// The integer values are the option keys stored in Values and SelectedOption, and
        /// GetFilterQuery casts SelectedOption back to this enum.
        /// </summary>
        public enum DateOptions
        {
            ShowAll = 0,
            LastDays = 1,
            ThisCalendarYear = 2,
            ThisSchoolYear = 3,
            LastYearDays = 4,
            ThisMonth = 5,
            LastMonth = 6,
            Range = 7
        }

        public DateFilter()
        {
            FilterType = clEnum.cEnum.FilterableViewFilterTypes.Date;
        }

        /// <summary>
        /// Copies the selection, both dates, the day count, the column, FilterOn and Category;
        /// FilterType and Values are not assigned here.
        /// </summary>
        public DateFilter(Filter baseFilter)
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
        /// ShowAll is listed with an empty description, so the first choice displays blank.
        /// </summary>
        public override void PopulateValues()
        {
            Values = new System.Collections.Generic.List<FilterValue>();
            FilterValue value;
            foreach (DateOptions enumValue in System.Enum.GetValues(typeof(DateOptions)))
            {
                value = new FilterValue();
                value.Key = (int)enumValue;
                switch (enumValue)
                {
                    case DateOptions.ShowAll:
                        value.Description = "";
                        break;
                    case DateOptions.LastDays:
                        value.Description = "Last # of days";
                        break;
                    case DateOptions.ThisCalendarYear:
                        value.Description = "This calendar year";
                        break;
                    case DateOptions.ThisSchoolYear:
                        value.Description = "This school year";
                        break;
                    case DateOptions.LastYearDays:
                        value.Description = "Last 365 days";
                        break;
                    case DateOptions.ThisMonth:
                        value.Description = "This month";
                        break;
                    case DateOptions.LastMonth:
                        value.Description = "Last month";
                        break;
                    case DateOptions.Range:
                        value.Description = "Specific range";
                        break;
                }

                Values.Add(value);
            }
        }

        public override string GetFilterQuery(System.Collections.Generic.List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            bool addParameters = true;
            string filterStatement = string.Empty;
            // Both bounds start at DateTime.MinValue; in the Range case with missing dates they
            // keep that value, and no condition or summary is produced.
            DateTime? filterStartDate = new DateTime?(DateTime.MinValue);
            DateTime? filterEndDate = new DateTime?(DateTime.MinValue);
            SqlParameter sqlParameter;
            string filterColumn = GetFilterColumn();

            SummaryText = Column.DisplayName;

            // A missing selection becomes ShowAll and is written back into SelectedOption.
            if (!SelectedOption.HasValue)
            {
                SelectedOption = 0;
            }

            switch ((DateOptions)SelectedOption)
            {
                case DateOptions.LastDays:
                    // For a positive day count n, the start is n-1 days before today so that today
                    // counts as one of the n days; 7 gives today minus 6 through today. A missing
                    // or non-positive count puts the start at 23:59:59 today, and the summary then
                    // shows the count as given, which is empty text when it is null.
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

                    // The year bounds are January 1 to December 31 of today's year, and the end is
                    // later stretched to 23:59:59.
                    filterStartDate = new DateTime(System.DateTime.Today.Year, 1, 1);
                    filterEndDate = new DateTime(System.DateTime.Today.Year, 12, 31);

                    SummaryText += " in this calender year";
                    break;
                case DateOptions.ThisSchoolYear:

                    // Uses begin_school_year and end_school_year of the current school year for
                    // the given school and viewer.
                    SchoolYear schoolYear = SchoolYear.SchoolYearCurrentGet(schoolId, viewerId);
                    filterStartDate = schoolYear.begin_school_year;
                    filterEndDate = schoolYear.end_school_year;

                    SummaryText += " in this school year";
                    break;
                case DateOptions.LastYearDays:

                    // Going back 364 days and including today gives the 365 days named in the
                    // summary.
                    filterStartDate = System.DateTime.Today.AddDays(-364);
                    filterEndDate = System.DateTime.Today;

                    SummaryText += " is within the last 365 days";
                    break;
                case DateOptions.ThisMonth:

                    filterStartDate = new DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, 1);
                    // DaysInMonth supplies the month's last day, so 28-, 29-, 30- and 31-day
                    // months all end correctly.
                    filterEndDate = new DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, System.DateTime.DaysInMonth(System.DateTime.Today.Year, System.DateTime.Today.Month));

                    SummaryText += " in this month";
                    break;
                case DateOptions.LastMonth:

                    // The year and month of the previous month come from FilterableViewCommon, and
                    // DaysInMonth again supplies that month's last day.
                    int year = FilterableViewCommon.GetLastMonthYear(System.DateTime.Today);
                    int month = FilterableViewCommon.GetLastMonth(System.DateTime.Today);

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
                        SummaryText = string.Empty;
                    }

                    // The summary is appended only when both dates were given.
                    if (addParameters)
                        SummaryText += " is between " + filterStartDate.Value.ToShortDateString() + " and " + filterEndDate.Value.ToShortDateString();

                    break;
                case DateOptions.ShowAll:
                    // ShowAll clears the bounds and the summary and sets addParameters to false, so
                    // no between condition is produced and all records are included.
                    filterStartDate = null;
                    filterEndDate = null;
                    addParameters = false;

                    SummaryText = string.Empty;
                    break;
            }

            if (addParameters)
            {
                // The end is moved to 23:59:59 of its day so the whole last day falls inside the
                // between; an end on the 31st of a month becomes the 31st at 23:59:59.
                if (filterEndDate != null)
                {
                    filterEndDate = filterEndDate.Value.AddHours(23).AddMinutes(59).AddSeconds(59);
                }

                // The parameter names are the filter column with 1 and 2 appended, matching the
                // names written into the condition.
                filterStatement = filterColumn + " between @" + filterColumn + "1 and " + "@" + filterColumn + "2";

                sqlParameter = new SqlParameter("@" + filterColumn + "1", System.Data.SqlDbType.DateTime);
                sqlParameter.Value = filterStartDate;
                parameters.Add(sqlParameter);
                sqlParameter = new SqlParameter("@" + filterColumn + "2", System.Data.SqlDbType.DateTime);
                sqlParameter.Value = filterEndDate;
                parameters.Add(sqlParameter);
            }

            // ST-55363: no filter on the visit date of visits
            if ((this.Category == "Visit") && (this.FilterOn == "visit_date"))
            {
                // For the Visit category filtering on visit_date, the condition text is dropped,
                // but the two parameters already added stay in the list.
                filterStatement = "";
            }

            return filterStatement;

        }
    }
}
