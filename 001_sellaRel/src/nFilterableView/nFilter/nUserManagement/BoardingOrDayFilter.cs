/*
 * Dropdown filter with two fixed options, day then boarding, whose option text and summary both
 * come from Common.BuildBoardingOrDay.
 */
using sellaRel.nUserManagement;
using clEnum;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace sellaRel.nFilterableView.nFilter.nUserManagement
{
    [DataContract]
    public class BoardingOrDayFilter : DropdownFilter
    {
        public BoardingOrDayFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.Dropdown;
        }

        public BoardingOrDayFilter(Filter baseFilter)
        {
            SelectedOption = baseFilter.SelectedOption;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            FilterLabel = baseFilter.FilterLabel;
            Values = baseFilter.Values;

            // A non-null choice is cast to the enum and described; e.g. label Status with the
            // Boarding key gives Status is followed by the helper's text for Boarding.
            if (SelectedOption != null)
            {
                SummaryText = FilterLabel + " is " + Common.BuildBoardingOrDay((cEnum.BoardingOrDay)SelectedOption.Value);
            }
        }

        public override void PopulateValues()
        {
            // Keys are the enum's integer values, matching what SelectedOption holds;
            // PopulateValues takes no school or user.
            Values = new List<FilterValue>() {
                new FilterValue
                {
                    Key = (int)cEnum.BoardingOrDay.Day,
                    Description = Common.BuildBoardingOrDay(cEnum.BoardingOrDay.Day)
                },
                new FilterValue
                {
                    Key = (int)cEnum.BoardingOrDay.Boarding,
                    Description = Common.BuildBoardingOrDay(cEnum.BoardingOrDay.Boarding)
                }
            };
        }
    }
}
