/*
 * Filters on whether a text column holds any selections, producing a condition with no parameters.
 * The DropdownFilter copy constructor sets the selection and a yes/no summary. GetFilterQuery then
 * replaces that summary with the description of the chosen option found in Values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nFilterableView.nFilter
{
    /// <summary>
    /// Just a dropdown filter that supports multiple selections
    /// for the selectable values
    /// </summary>
    [DataContract]
    public class MultiSelectOptionsFilter : DropdownFilter
    {
        /// <summary>
        /// Values 1 to 3 match the keys built in PopulateValues, which is how SelectedOption maps
        /// onto these cases.
        /// </summary>
        private enum MultiSelectOptions
        {
            HasAtLeastOne = 1,
            DoesNotHaveAny = 2,
            HasTheseSpecificOnes = 3
        }

        public MultiSelectOptionsFilter()
        {
            FilterType = clEnum.cEnum.FilterableViewFilterTypes.DropDown;
        }

        /// <summary>
        /// After the base constructor copies the selection, column, FilterOn and label, Values is
        /// assigned the base filter's list object itself, which is where GetFilterQuery later looks
        /// up the chosen option's description.
        /// </summary>
        public MultiSelectOptionsFilter(Filter baseFilter) : base(baseFilter)
        {
            Values = baseFilter.Values;
            Column = baseFilter.Column;
            FilterLabel = baseFilter.FilterLabel;
        }

        public override void PopulateValues()
        {
          
            Values = new List<FilterValue>();

            FilterValue fv = new FilterValue{Key = 1, Description = "Has at least one"};
            Values.Add(fv);

            fv = new FilterValue {Key = 2, Description = "Does not have any"};
            Values.Add(fv);

            fv = new FilterValue {Key = 3, Description = "Has these sepecific ones"};
            Values.Add(fv);
        }

        public override string GetFilterQuery(List<System.Data.SqlClient.SqlParameter> parameters, int schoolId, int viewerId)
        {
            var ret = string.Empty;
            var filterColumn = GetFilterColumn();

            if (SelectedOption != null)
            {
                // SelectedOption must match a key in Values: Find returns null for a missing key,
                // and reading Description from null throws.
                SummaryText = FilterLabel + " is " + Values.Find(v => v.Key == SelectedOption).Description;
                
                switch ((MultiSelectOptions)SelectedOption.Value)
                {
                    case MultiSelectOptions.HasAtLeastOne:
                        // A column counts as having a selection when it is neither empty text nor
                        // null.
                        ret = filterColumn + " <> '' and " + filterColumn + " is not null";
                        break;
                    case MultiSelectOptions.DoesNotHaveAny:
                        // The reverse test: empty text or null counts as having none.
                        ret = "(" + filterColumn + " = '' or " + filterColumn + " is null)";
                        break;
                    case MultiSelectOptions.HasTheseSpecificOnes:
                    // The specific-ones choice and any unknown key produce no condition, and the
                    // summary is cleared so nothing is reported.
                    default:
                        //This really does nothing at all..
                        ret = string.Empty;
                        SummaryText = string.Empty;
                        break;
                }
            }
            else
            {
                // With no choice made, the filter contributes neither a condition nor a summary.
                ret = string.Empty;
                SummaryText = string.Empty;
            }

            return ret;
        }
    }
}
