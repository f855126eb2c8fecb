/*
 * Turns a chosen money comparison into a SQL condition on one column, its decimal parameters and a
 * readable summary. PopulateValues offers every AmountOptions member as a choice keyed by its
 * integer value. The user's choice comes back in SelectedOption, along with CurrencyValue1 and
 * CurrencyValue2. GetFilterQuery reads those values, appends one or two parameters to the caller's
 * list and returns the condition text, setting SummaryText as a side effect. When the choice is
 * ShowAll or the amounts it needs are missing, it adds no parameters, returns an empty string and
 * clears the summary.
 */
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace sellaRel.nFilterableView.nFilter
{
    /// <summary>
    /// This is to be used by filters that work one monetary values
    /// </summary>
    [DataContract]
    public class AmountFilter : Filter
    {
        /// <summary>
        /// The integer values are the keys stored in Values and in SelectedOption, and
        /// GetFilterQuery casts SelectedOption straight back to this enum, so renumbering a member
        /// changes what an existing SelectedOption value means.
        /// </summary>
        public enum AmountOptions
        {
            ShowAll = 0,
            Equal = 1,
            Greater = 2,
            GreaterEqual = 3,
            LessThan = 4,
            LessThanEqual = 5,
            Between = 6,
            NotBetween = 7
        }

        /// <summary>
        /// Marks the instance as an amount filter through FilterType.
        /// </summary>
        public AmountFilter()
        {
            FilterType = clEnum.cEnum.FilterableViewFilterTypes.Amount;
        }

        /// <summary>
        /// Copies the selection, both amounts, the column, FilterOn and Category from a general
        /// Filter so the amount logic can run on them; unlike the parameterless constructor it does
        /// not assign FilterType, and Values and FilterLabel are not copied.
        /// </summary>
        public AmountFilter(Filter baseFilter)
        {
            SelectedOption = baseFilter.SelectedOption;
            CurrencyValue1 = baseFilter.CurrencyValue1;
            CurrencyValue2 = baseFilter.CurrencyValue2;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            Category = baseFilter.Category;
        }

        /// <summary>
        /// Rebuilds Values with one entry per AmountOptions member in declaration order, each keyed
        /// by the member's integer value, so ShowAll (0) comes first and NotBetween (7) last.
        /// </summary>
        public override void PopulateValues()
        {
            Values = new System.Collections.Generic.List<FilterValue>();
            FilterValue value;
            foreach (AmountOptions enumValue in System.Enum.GetValues(typeof(AmountOptions)))
            {
                value = new FilterValue();
                value.Key = (int)enumValue;
                switch (enumValue)
                {
                    case AmountOptions.ShowAll:
                        value.Description = "Show All";
                        break;
                    case AmountOptions.Equal:
                        value.Description = "Equal to";
                        break;
                    case AmountOptions.Greater:
                        value.Description = "Greater than";
                        break;
                    case AmountOptions.GreaterEqual:
                        value.Description = "Greater than or equal to";
                        break;
                    case AmountOptions.LessThan:
                        value.Description = "Less than";
                        break;
                    case AmountOptions.LessThanEqual:
                        value.Description = "Less than or equal to";
                        break;
                    case AmountOptions.Between:
                        value.Description = "Between";
                        break;
                    case AmountOptions.NotBetween:
                        value.Description = "Not between";
                        break;
                }

                Values.Add(value);
            }
        }

        public override string GetFilterQuery(System.Collections.Generic.List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            bool addParameters = false;
            bool addParameter1 = true;
            bool addParameter2 = false;
            string filterStatement = string.Empty;
            SqlParameter sqlParameter;
            string filterColumn = GetFilterColumn();

            // The summary starts with the column's display name and each case appends its
            // comparison; it is blanked at the end if no condition was produced.
            SummaryText = Column.DisplayName;

            // A missing selection is treated as ShowAll, and that default is written back into
            // SelectedOption.
            if (!SelectedOption.HasValue)
            {
                SelectedOption = 0;
            }

            // ShowAll and any value outside the enum match no case, so addParameters stays false
            // and the result is empty. The "C" format used below follows the current culture's
            // currency style.
            switch ((AmountOptions)SelectedOption.Value)
            {
                case AmountOptions.Equal:
                    if (CurrencyValue1 != null)
                    {
                        addParameters = true;
                        filterStatement = filterColumn + " = @" + filterColumn + "1";
                        SummaryText += " is equal to " + CurrencyValue1.Value.ToString("C");
                    }

                    break;
                case AmountOptions.Greater:
                    if (CurrencyValue1 != null)
                    {
                        addParameters = true;
                        filterStatement = filterColumn + " > @" + filterColumn + "1";
                        SummaryText += " is greater than " + CurrencyValue1.Value.ToString("C");
                    }

                    break;
                case AmountOptions.GreaterEqual:
                    if (CurrencyValue1 != null)
                    {
                        addParameters = true;
                        filterStatement = filterColumn + " >= @" + filterColumn + "1";
                        SummaryText += " is greater than or equal to " + CurrencyValue1.Value.ToString("C");
                    }

                    break;
                case AmountOptions.LessThan:
                    if (CurrencyValue1 != null)
                    {
                        addParameters = true;
                        filterStatement = filterColumn + " < @" + filterColumn + "1";
                        SummaryText += " is less than " + CurrencyValue1.Value.ToString("C");
                    }

                    break;
                case AmountOptions.LessThanEqual:
                    if (CurrencyValue1 != null)
                    {

                        addParameters = true;
                        filterStatement = filterColumn + " <= @" + filterColumn + "1";
                        SummaryText += " is less than or equal to " + CurrencyValue1.Value.ToString("C");
                    }

                    break;
                // With both amounts the condition includes both limits, because SQL between is
                // inclusive; 100 and 500 give "amount between @amount1 and @amount2".
                case AmountOptions.Between:
                    if (CurrencyValue1 != null && CurrencyValue2 != null)
                    {

                        addParameters = true;
                        addParameter2 = true;
                        filterStatement = filterColumn + " between @" + filterColumn + "1 and @" + filterColumn + "2";
                        SummaryText += " between " + CurrencyValue1.Value.ToString("C") + " and " + CurrencyValue2.Value.ToString("C"); 
                    }
                    else if(CurrencyValue1 != null)
                    {
                        // Only the lower amount was given, so the range is open above and becomes
                        // a greater-than-or-equal test using parameter 1 alone.
                        addParameters = true;
                        filterStatement = filterColumn + " >= @" + filterColumn + "1";
                        SummaryText += " is greater than or equal to " + CurrencyValue1.Value.ToString("C");
                    }
                    else if(CurrencyValue2 != null)
                    {
                        // Only the upper amount was given, so parameter 1 is switched off and the
                        // test uses the parameter whose name ends in 2, matching the condition
                        // text.
                        addParameters = true;
                        addParameter1 = false;
                        addParameter2 = true;
                        filterStatement = filterColumn + " <= @" +filterColumn +"2";
                        SummaryText += " is less than or equal to " +CurrencyValue2.Value.ToString("C");
                    }

                    break;
                // This case mirrors Between with the tests inverted; with both amounts, not
                // between also excludes values equal to either limit.
                case AmountOptions.NotBetween:
                    if (CurrencyValue1 != null && CurrencyValue2 != null)
                    {

                        addParameters = true;
                        addParameter2 = true;
                        filterStatement = filterColumn + " not between @" + filterColumn + "1 and @" + filterColumn + "2";
                        SummaryText += " not between " + CurrencyValue1.Value.ToString("C") + " and " + CurrencyValue2.Value.ToString("C"); 
                    }
                    else if(CurrencyValue1 != null)
                    {
                        // Only the lower amount was given, so rows below it are kept, using
                        // parameter 1.
                        addParameters = true;
                        filterStatement = filterColumn + " < @" + filterColumn + "1";
                        SummaryText += " is less than " + CurrencyValue1.Value.ToString("C");
                    }
                    else if(CurrencyValue2 != null)
                    {
                        // Only the upper amount was given, so rows above it are kept, using
                        // parameter 2 alone.
                        addParameters = true;
                        addParameter1 = false;
                        addParameter2 = true;
                        filterStatement = filterColumn + " > @" +filterColumn +"2";
                        SummaryText += " is greater than " +CurrencyValue2.Value.ToString("C");
                    }

                    break;
            }

            // The flags must agree with the names written into filterStatement: parameter 1 is
            // added unless only the upper amount was used, and parameter 2 only when the upper
            // amount was used.
            if (addParameters)
            {
                if (addParameter1)
                {
                    // Both parameters are typed Decimal and receive the amount values as they are,
                    // without the decimal cast used for the summary.
                    sqlParameter = new SqlParameter("@" + filterColumn + "1", System.Data.SqlDbType.Decimal);
                    sqlParameter.Value = CurrencyValue1;
                    parameters.Add(sqlParameter);
                }

                if (addParameter2)
                {
                    sqlParameter = new SqlParameter("@" + filterColumn + "2", System.Data.SqlDbType.Decimal);
                    sqlParameter.Value = CurrencyValue2;
                    parameters.Add(sqlParameter);

                }
            }
            else
            {
                // No condition was built, so the summary is cleared rather than left showing only
                // the column name.
                SummaryText = string.Empty;
            }

            return filterStatement;

        }

    }
}
