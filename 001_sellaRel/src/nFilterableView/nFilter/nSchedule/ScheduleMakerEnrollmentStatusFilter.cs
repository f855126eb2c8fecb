/*
 * Dropdown filter over every ScheduleMakerEnrollmentStatus value. PopulateValues needs no school
 * or user and lists each enum member. The copy constructor builds the summary from the chosen
 * value with the same description helper, so options and summary read alike.
 */
using sellaRel.nScheduleMaker;
using clEnum;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System;

namespace sellaRel.nFilterableView.nFilter.nSchedule
{
    [DataContract]
    public class ScheduleMakerEnrollmentStatusFilter : DropdownFilter
    {
        public ScheduleMakerEnrollmentStatusFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.Dropdown;
        }

        public ScheduleMakerEnrollmentStatusFilter(Filter baseFilter)
        {
            SelectedOption = baseFilter.SelectedOption;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            FilterLabel = baseFilter.FilterLabel;
            Values = baseFilter.Values;

            // Any non-null choice is cast straight to the enum and passed to the helper; no check
            // against Values is made.
            if (SelectedOption != null)
            {
                SummaryText = FilterLabel + " is " + Common.BuildScheduleMakerEnrollmentStatus((cEnum.ScheduleMakerEnrollmentStatus)SelectedOption.Value);
            }
        }

        public override void PopulateValues()
        {
            Values = new List<FilterValue>();

            foreach (cEnum.ScheduleMakerEnrollmentStatus enrollmentStatusValue in Enum.GetValues(typeof(cEnum.ScheduleMakerEnrollmentStatus)))
            {
                // Key is the enum's integer value, which is what SelectedOption holds.
                Values.Add(new FilterValue
                {
                    Key = (int)enrollmentStatusValue,
                    Description = Common.BuildScheduleMakerEnrollmentStatus(enrollmentStatusValue)
                });
            }
        }
    }
}
