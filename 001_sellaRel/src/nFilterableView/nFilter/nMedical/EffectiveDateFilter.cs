/*
 * Date filter for medical records that turns a DateOptions choice into a start and end date, then
 * adds them as a pair of Date parameters whose names depend on Category. The summary starts from
 * the column's display name and gets a phrase per option. The returned clause is always empty;
 * filtering happens through the parameters, and an incomplete custom range adds no parameters at
 * all.
 */
using sellaRel.nSchoolInfo;
using clEnum;
using System;

namespace sellaRel.nFilterableView.nFilter.nMedical
{
    [System.Runtime.Serialization.DataContract]
    public class EffectiveDateFilter : DateFilter
    {
        public EffectiveDateFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.Date;
        }

        /// <summary>
        /// Copies the choice, the two custom dates and the day count so GetFilterQuery can compute
        /// the range from a general Filter.
        /// </summary>
        public EffectiveDateFilter(Filter baseFilter)
        {
            SelectedOption = baseFilter.SelectedOption;
            DateValue1 = baseFilter.DateValue1;
            DateValue2 = baseFilter.DateValue2;
            IntegerValue1 = baseFilter.IntegerValue1;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            Category = baseFilter.Category;
            FilterLabel = baseFilter.FilterLabel;
        }

        public override string GetFilterQuery(System.Collections.Generic.List<System.Data.SqlClient.SqlParameter> parameters, int schoolId, int viewerId)
        {
            bool validRange = true;
            // Both start as DateTime.MinValue; an option value not handled below leaves them
            // there, and they are sent as is.
            DateTime? startDate = new DateTime();
            DateTime? endDate = new DateTime();

            if (Column != null)
            {
                SummaryText = Column.DisplayName;
            }

            // A null choice is written back to the property as 0 before the switch.
            if (!SelectedOption.HasValue)
            {
                SelectedOption = 0;
            }

            switch ((DateOptions)SelectedOption.Value)
            {
                case DateOptions.LastDays:
                    // For N days the start is N - 1 days back, so N = 7 spans today and the six
                    // days before; without a positive N the start is today at 23:59:59, giving a
                    // range of today only.
                    if (IntegerValue1 != null && IntegerValue1 > 0)
                    {
                        startDate = DateTime.Today.AddDays(-1 * (IntegerValue1.Value - 1));
                    }
                    else
                    {
                        startDate = DateTime.Today.AddHours(23.0).AddMinutes(59.0).AddSeconds(59.0);
                    }
                    endDate = DateTime.Today;
                    SummaryText += " is within the last " + IntegerValue1.ToString() + " days";
                    break;
                case DateOptions.ThisCalendarYear:
                    startDate = new DateTime(DateTime.Today.Year, 1, 1);
                    endDate = new DateTime(DateTime.Today.Year, 12, 31);
                    SummaryText += " in this calender year";
                    break;
                case DateOptions.ThisSchoolYear:
                    var currentSchoolYear = SchoolYear.SchoolYearCurrentGet(schoolId, viewerId);
                    startDate = currentSchoolYear.begin_school_year;
                    endDate = currentSchoolYear.end_school_year;
                    SummaryText += " in this school year";
                    break;
                case DateOptions.LastYearDays:
                    // 364 days back plus today makes the 365 days named in the summary.
                    startDate = DateTime.Today.AddDays(-364);
                    endDate = DateTime.Today;
                    SummaryText += " is within the last 365 days";
                    break;
                case DateOptions.ThisMonth:
                    startDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    // DaysInMonth gives the true last day, e.g. 28 or 29 for February.
                    endDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month));
                    SummaryText += " in this month";
                    break;
                case DateOptions.LastMonth:
                    // Year and month both come from helpers applied to today, and the range covers
                    // that month's first through last day.
                    var year = FilterableViewCommon.GetLastMonthYear(DateTime.Today);
                    var month = FilterableViewCommon.GetLastMonth(DateTime.Today);
                    startDate = new DateTime(year, month, 1);
                    endDate = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                    SummaryText += " in last month";
                    break;
                case DateOptions.Range:
                    // Both custom dates are required and must not be DateTime.MinValue; otherwise
                    // validRange is false and no date parameters are added.
                    if (DateValue1 == null || DateValue1 == DateTime.MinValue || DateValue2 == null || DateValue2 == DateTime.MinValue)
                    {
                        validRange = false;
                    }
                    else
                    {
                        startDate = DateValue1.Value;
                        endDate = DateValue2.Value;
                    }
                    SummaryText += " is between " + startDate.Value.ToShortDateString() + " and " + endDate.Value.ToShortDateString();
                    break;
                case DateOptions.ShowAll:
                    // Show all still adds both parameters, but with null values and an empty
                    // summary.
                    startDate = null;
                    endDate = null;
                    SummaryText = string.Empty;
                    break;
            }
            if (validRange == true)
            {
                if (endDate != null)
                {
                    // Pushes the end to 23:59:59 on its own day so the whole end day falls inside
                    // the range; skipped when the end is null.
                    endDate = endDate.Value.AddHours(23.0).AddMinutes(59.0).AddSeconds(59.0);
                }

                System.Data.SqlClient.SqlParameter startDateParameter;
                System.Data.SqlClient.SqlParameter endDateParameter;

                switch (Category)
                {
                    case "Allergy":
                        startDateParameter = new System.Data.SqlClient.SqlParameter("@allergy_start", System.Data.SqlDbType.Date);
                        endDateParameter = new System.Data.SqlClient.SqlParameter("@allergy_end", System.Data.SqlDbType.Date);
                        break;
                    case "Condition":
                        startDateParameter = new System.Data.SqlClient.SqlParameter("@condition_start", System.Data.SqlDbType.Date);
                        endDateParameter = new System.Data.SqlClient.SqlParameter("@condition_end", System.Data.SqlDbType.Date);
                        break;
                    case "Medical summary":
                        startDateParameter = new System.Data.SqlClient.SqlParameter("@card_expiry_start", System.Data.SqlDbType.Date);
                        endDateParameter = new System.Data.SqlClient.SqlParameter("@card_expiry_end", System.Data.SqlDbType.Date);
                        // Medical summary uses the card expiry parameters and swaps the column
                        // name in the summary for FilterLabel; Column must not be null on this
                        // path.
                        SummaryText = SummaryText.Replace(Column.DisplayName, this.FilterLabel);
                        break;
                    default:
                        startDateParameter = new System.Data.SqlClient.SqlParameter("@medication_start", System.Data.SqlDbType.Date);
                        endDateParameter = new System.Data.SqlClient.SqlParameter("@medication_end", System.Data.SqlDbType.Date);
                        break;
                }

                startDateParameter.Value = startDate;
                parameters.Add(startDateParameter);

                endDateParameter.Value = endDate;
                parameters.Add(endDateParameter);
            }

            return string.Empty;
        }
    }
}
