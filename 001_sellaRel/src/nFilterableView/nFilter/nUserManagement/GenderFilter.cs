/*
 * Dropdown gender filter with a fixed pair of options, male then female, whose descriptions and
 * summary both come from Common.BuildGender.
 */
using sellaRel.nUserManagement;
using clEnum;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace sellaRel.nFilterableView.nFilter.nUserManagement
{
    [DataContract]
    public class GenderFilter : DropdownFilter
    {
        public GenderFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.Dropdown;
        }

        public GenderFilter(Filter baseFilter)
        {
            // Rebuilds from a general Filter and, for any non-null choice, casts it to the enum to
            // write FilterLabel is description.
            SelectedOption = baseFilter.SelectedOption;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            FilterLabel = baseFilter.FilterLabel;
            Values = baseFilter.Values;

            if (SelectedOption != null)
            {
                SummaryText = FilterLabel + " is " + Common.BuildGender((cEnum.Gender)SelectedOption.Value);
            }
        }

        public override void PopulateValues()
        {
            // The list is rebuilt each call with keys set to the enum's integer values, the same
            // form SelectedOption holds.
            Values = new List<FilterValue>() {
                new FilterValue
                {
                    Key = (int)cEnum.Gender.GenderMale,
                    Description = Common.BuildGender(cEnum.Gender.GenderMale)
                },
                new FilterValue
                {
                    Key = (int)cEnum.Gender.GenderFemale,
                    Description = Common.BuildGender(cEnum.Gender.GenderFemale)
                }
            };
        }
    }
}
