/*
 * Supplies the filters for medical lists, each in one of three styles. The single-choice filters
 * for medication association and visit duration keep the pick in SelectedOption, use -10 to mean
 * no choice, and send it as one TinyInt parameter. The requirement type and status checklists send
 * one Bit parameter that gets a value only when exactly one box is checked. The immunization and
 * visit outcome, type and reason filters send their checked keys as one comma-separated VarChar
 * parameter. Every GetFilterQuery here returns an empty clause and always adds its parameter, with
 * a null value when nothing applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using clEnum;

namespace sellaRel.nFilterableView.nFilter.nMedical
{
    [DataContract]
    public class MedicationAssociatedWithFilter : DropdownFilter
    {
        #region Constructors
        public MedicationAssociatedWithFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.Dropdown;
        }
        public MedicationAssociatedWithFilter(Filter baseFilter) : base(baseFilter)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
        }
        #endregion

        #region enums 
        /// <summary>
        /// GetFilterQuery casts SelectedOption to this enum, so the keys 1 to 3 built in
        /// PopulateValues must stay equal to these values.
        /// </summary>
        private enum MedicationAssociatedWith
        {
            Allergy = 1,
            Condition = 2,
            Neither = 3
        }
            #endregion

        /// <summary>
        /// Overrides the parameterless overload, so the same three options are offered for every
        /// school and user.
        /// </summary>
        public override void PopulateValues()
        {
            this.Values = new List<FilterValue>();
            FilterValue v = new FilterValue() { Key = 1, Description = "Allergy" }; this.Values.Add(v);
            v = new FilterValue() { Key = 2, Description = "Condition" }; this.Values.Add(v);
            v = new FilterValue() { Key = 3, Description = "Neither" }; this.Values.Add(v);
        }

        public override string GetFilterQuery(List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            SqlParameter parameter = null;
            

            // A null pick is replaced by -10 and kept, so later calls see -10 rather than null.
            // Any other pick is looked up in Values for the summary, so Values must already hold
            // that key; e.g. 2 gives "Medication associated with Condition".
            if (SelectedOption == null) { SelectedOption = -10; this.SummaryText = string.Empty; }
            else if (SelectedOption != -10) { this.SummaryText = "Medication associated with " + this.Values.Find(v => v.Key == SelectedOption).Description; }
            // Keys 1, 2 and 3 are sent unchanged as a TinyInt. -10 or any other number falls to
            // the default case.
            switch ((MedicationAssociatedWith)SelectedOption)
            {
                case MedicationAssociatedWith.Allergy:
                    parameter = new SqlParameter("@medication_associated_with", SqlDbType.TinyInt);
                    parameter.Value = (int)MedicationAssociatedWith.Allergy;
                    break;
                case MedicationAssociatedWith.Condition:
                    parameter = new SqlParameter("@medication_associated_with", SqlDbType.TinyInt);
                    parameter.Value = (int)MedicationAssociatedWith.Condition;
                    break;
                case MedicationAssociatedWith.Neither:
                    parameter = new SqlParameter("@medication_associated_with", SqlDbType.TinyInt);
                    parameter.Value = (int)MedicationAssociatedWith.Neither;
                    break;
                default: parameter = new SqlParameter("@medication_associated_with", SqlDbType.TinyInt);
                    // The parameter is still added, with a null value, so
                    // @medication_associated_with is always in the list.
                    parameter.Value = null;
                    this.SummaryText = string.Empty;
                    break;
            }
            parameters.Add(parameter);

            return string.Empty;
        }
    }

    /// <summary>
    /// Derives straight from Filter but presents as a dropdown; the single pick lives in
    /// SelectedOption.
    /// </summary>
    [DataContract]
    public class VisitDurationFilter : Filter
    {
        #region Constructors
        public VisitDurationFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.Dropdown;
        }
        /// <summary>
        /// Values is not taken from the source; only the pick, column, FilterOn and label are.
        /// </summary>
        public VisitDurationFilter(Filter baseFilter)
        {
            SelectedOption = baseFilter.SelectedOption;
            Column = baseFilter.Column;
            FilterOn = baseFilter.FilterOn;
            FilterLabel = baseFilter.FilterLabel;
        }
        #endregion

        #region Enum
        public enum DurationOptions
        {
            LessThanFifteen = 1,
            FifteenToThirty = 2,
            ThirtyToFourtyFive = 3,
            FourtyFiveToSixty = 4,
            MoreThanOneHour = 5
        }
        #endregion

        public override void PopulateValues()
        {
            this.Values = new List<FilterValue>();
            FilterValue oValue;
            // Options come out in enum value order, 1 to 5, each keyed by its integer.
            foreach (DurationOptions d in Enum.GetValues(typeof(DurationOptions)))
            {
                oValue = new FilterValue();
                oValue.Key = (int)d;
                // Labels are set per member, so a member added to the enum without a case here
                // gets no description.
                switch (d)
                {
                    case DurationOptions.LessThanFifteen:
                        oValue.Description = "Less than 15 minutes";
                        break;
                    case DurationOptions.FifteenToThirty:
                        oValue.Description = "15-30 minutes";
                        break;
                    case DurationOptions.ThirtyToFourtyFive:
                        oValue.Description = "30-45 minutes";
                        break;
                    case DurationOptions.FourtyFiveToSixty:
                        oValue.Description = "45-60 minutes";
                        break;
                    case DurationOptions.MoreThanOneHour:
                        oValue.Description = "More than 1 hour";
                        break;
                }
                Values.Add(oValue);
            }

        }

        public override string GetFilterQuery(List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            // Set SummaryText
            if (SelectedOption == null)
            {
                // Turning null into -10 changes SelectedOption itself, so the filter holds -10
                // after the call.
                SelectedOption = -10;
            } else
            {
                // The summary starts as the label and gets a range phrase appended. E.g. label
                // "Visit length" with pick 2 gives "Visit length is between 15 and 30 minutes"; a
                // number outside 1 to 5 leaves just the label.
                this.SummaryText = FilterLabel;
                switch ((DurationOptions)SelectedOption)
                {
                    case DurationOptions.LessThanFifteen:
                        this.SummaryText += " is less than 15 minutes";
                        break;
                    case DurationOptions.FifteenToThirty:
                        this.SummaryText += " is between 15 and 30 minutes";
                        break;
                    case DurationOptions.ThirtyToFourtyFive:
                        this.SummaryText += " is between 30 and 45 minutes";
                        break;
                    case DurationOptions.FourtyFiveToSixty:
                        this.SummaryText += " is between 45 and 60 minutes";
                        break;
                    case DurationOptions.MoreThanOneHour:
                        this.SummaryText += " is more than 1 hour";
                        break;
                }
            }


            SqlParameter oParameter = new SqlParameter("@visit_duration_option", SqlDbType.TinyInt);
            // This runs after the summary is built, so a stored -10 from an earlier call, which
            // takes the else branch above, still ends with an empty summary and a null parameter.
            if (SelectedOption == -10)
            {
                oParameter.Value = null;
                SummaryText = string.Empty;
            }
            else oParameter.Value = SelectedOption;

            parameters.Add(oParameter);

            return "";
        }
    }

    [DataContract]
    public class RequirementTypeFilter : ChecklistFilter
    {
        #region Constructors
        public RequirementTypeFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.Checklist;
        }
        /// <summary>
        /// Takes over the source's Values list, Selected flags included, so earlier checks carry
        /// into this filter.
        /// </summary>
        public RequirementTypeFilter(Filter baseFilter)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
            this.FilterOn = baseFilter.FilterOn;
            this.FilterLabel = baseFilter.FilterLabel;
        }
        #endregion


        /// <summary>
        /// Keys go straight into a Bit parameter, so Optional maps to 0 and Required to 1.
        /// </summary>
        public override void PopulateValues()
        {
            this.Values = new List<FilterValue>();

            FilterValue oValue = new FilterValue();
            oValue.Key = 0;
            oValue.Description = "Optional";
            Values.Add(oValue);

            oValue = new FilterValue();
            oValue.Key = 1;
            oValue.Description = "Required";
            Values.Add(oValue);
        }

        public override string GetFilterQuery(List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            SqlParameter oParameter;
            int selectedCount = 0;
            string result;
            StringBuilder sbSummary = new StringBuilder();
            int selectedItem = 0;
            int? item;

            // Append Column Name
            foreach (FilterValue value in Values)
            {
                if (value.Selected)
                {
                    selectedCount = selectedCount + 1;
                    if (selectedCount > 1)
                        sbSummary.Append(" or ");

                    // Only the last checked key survives the loop; it is used only when exactly
                    // one box is checked.
                    selectedItem = value.Key;
                    sbSummary.Append(value.Description);
                }
            }

            oParameter = new SqlParameter("@requirement_required", SqlDbType.Bit);
            switch (selectedCount)
            {
                case 0:
                    this.SummaryText = string.Empty;
                    item = null;
                    break;
                case 1:
                    item = selectedItem;
                    this.SummaryText = this.FilterLabel + " is " + sbSummary.ToString();
                    break;
                default:
                    item = null;
                    this.SummaryText = this.FilterLabel + " is " + sbSummary.ToString();
                    break;
            }
            oParameter.Value = item;
            parameters.Add(oParameter);

            result = string.Empty;
            return result;
        }
    }

    [DataContract]
    public class RequirementStatusFilter : ChecklistFilter
    {
        #region Constructors
        public RequirementStatusFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.Checklist;
        }
        public RequirementStatusFilter(Filter baseFilter)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
            this.FilterOn = baseFilter.FilterOn;
            this.FilterLabel = baseFilter.FilterLabel;
        }
        #endregion

        public override void PopulateValues()
        {
            this.Values = new List<FilterValue>();

            FilterValue oValue = new FilterValue();
            oValue.Key = 0;
            oValue.Description = "Missing";
            Values.Add(oValue);

            oValue = new FilterValue();
            oValue.Key = 1;
            oValue.Description = "Completed";
            Values.Add(oValue);
        }

        /// <summary>
        /// Follows the same selection rule as the requirement type filter: Completed alone sends 1,
        /// Missing alone sends 0, and both or neither send null, while the summary still names both
        /// when both are checked.
        /// </summary>
        public override string GetFilterQuery(List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            SqlParameter oParameter;
            int selectedCount = 0;
            string result;
            StringBuilder sbSummary = new StringBuilder();
            int selectedItem = 0;
            int? item;

            // Append Column Name
            foreach (FilterValue value in Values)
            {
                if (value.Selected)
                {
                    selectedCount = selectedCount + 1;
                    if (selectedCount > 1)
                        sbSummary.Append(" or ");

                    selectedItem = value.Key;
                    sbSummary.Append(value.Description);
                }
            }


            // The key is assigned to a Bit parameter, so any entry added to Values must keep its
            // key at 0 or 1.
            oParameter = new SqlParameter("@requirement_completed", SqlDbType.Bit);
            switch (selectedCount)
            {
                case 0:
                    this.SummaryText = string.Empty;
                    item = null;
                    break;
                case 1:
                    item = selectedItem;
                    this.SummaryText = this.FilterLabel + " is " + sbSummary.ToString();
                    break;
                default:
                    item = null;
                    this.SummaryText = this.FilterLabel + " is " + sbSummary.ToString();
                    break;
            }
            oParameter.Value = item;
            parameters.Add(oParameter);

            result = string.Empty;
            return result;
        }
    }

    [DataContract]
    public class ImmunizationFilter : MultiSelectFilter
    {
        #region Constructors
        public ImmunizationFilter() : this(0,0)
        {
        }
        public ImmunizationFilter(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId)
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }
        public ImmunizationFilter(Filter baseFilter, int schoolId, int loggedInUserId)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
            this.FilterOn = baseFilter.FilterOn;
            this.FilterLabel = baseFilter.FilterLabel;
        }
        #endregion

        /// <summary>
        /// Values is cleared first, so a school id of zero or less offers no immunizations. Each
        /// requirement must carry an Id, since Id.Value becomes the key.
        /// </summary>
        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            this.Values = new List<FilterValue>();
          

            if (schoolId > 0)
            {
                FilterValue oValue;

                // Get List
                List<sellaRel.nMedical.MedicalImmunizationRequirement> l = sellaRel.nMedical.MedicalImmunizationRequirement.MedicalImmunizationRequirementList(schoolId);
                
                foreach (sellaRel.nMedical.MedicalImmunizationRequirement mirc in l)
                {
                    oValue = new FilterValue();
                    oValue.Key = mirc.Id.Value;
                    oValue.Description = mirc.Description;
                    Values.Add(oValue);

                }
            }
        }

        public override string GetFilterQuery(List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            SqlParameter oParameter;
            StringBuilder sbParam = new StringBuilder();
            int counter = 0;
            string result;

            StringBuilder sbSummary = new StringBuilder();
            string combinedSelectedValues = "";
            // Append Column Name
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
                    // The raw integer goes into the text with a bare comma separator, so the list
                    // holds no spaces or parameter names.
                    sbParam.Append(value.Key);

                    sbSummary.Append(value.Description);
                }
            }
            // No Size is set, so ADO.NET sizes the VarChar from the string assigned to Value.
            oParameter = new SqlParameter("@immunization_ids", SqlDbType.VarChar);
            // Unlike the base MultiSelectFilter, a single checked key gets no special case and is
            // sent as a one-item list such as "4".
            switch (counter)
            {
                case 0:
                    this.SummaryText = string.Empty;
                    // A null value, not an empty string, marks that nothing is checked.
                    combinedSelectedValues = null;
                    break;

                default:
                    combinedSelectedValues = sbParam.ToString();
                    this.SummaryText = this.FilterLabel + " is " + sbSummary.ToString();
                    break;
            }
            oParameter.Value = combinedSelectedValues;
            parameters.Add(oParameter);

            result = string.Empty;
            return result;
        }

    }
    [DataContract]
    public class VisitOutcomeFilter : MultiSelectFilter
    {
        #region Constructors
        public VisitOutcomeFilter() : this(0,0)
        {
        }
        public VisitOutcomeFilter(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId)
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }
        public VisitOutcomeFilter(Filter baseFilter, int schoolId, int loggedInUserId)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
            this.FilterOn = baseFilter.FilterOn;
            this.FilterLabel = baseFilter.FilterLabel;
        }
        #endregion

        /// <summary>
        /// Options are the school's visit outcomes, keyed by Id.Value, so each outcome must have an
        /// id.
        /// </summary>
        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            this.Values = new List<FilterValue>();


            // For a school id of zero or less, the list cleared above stays empty and no outcomes
            // are offered.
            if (schoolId > 0)
            {
                FilterValue oValue;

                // Get List
                List<sellaRel.nMedical.MedicalVisitOutcome> l = sellaRel.nMedical.MedicalVisitOutcome.MedicalVisitOutcomeList(schoolId);

                foreach (sellaRel.nMedical.MedicalVisitOutcome mirc in l)
                {
                    oValue = new FilterValue();
                    oValue.Key = mirc.Id.Value;
                    oValue.Description = mirc.Description;
                    Values.Add(oValue);

                }
            }
        }

        /// <summary>
        /// Builds the comma-joined list in the same way as the immunization filter, e.g. "2,7", or
        /// null when nothing is checked.
        /// </summary>
        public override string GetFilterQuery(List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            SqlParameter oParameter;
            StringBuilder sbParam = new StringBuilder();
            int counter = 0;
            string result;

            StringBuilder sbSummary = new StringBuilder();
            string combinedSelectedValues = "";
            // Append Column Name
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
                    sbParam.Append(value.Key);

                    sbSummary.Append(value.Description);
                }
            }
            // Each list filter uses its own parameter name, so outcome, type, reason and
            // immunization filters can add to one parameter list without clashing.
            oParameter = new SqlParameter("@visit_outcome_ids", SqlDbType.VarChar);
            switch (counter)
            {
                case 0:
                    this.SummaryText = string.Empty;
                    combinedSelectedValues = null;
                    break;

                default:
                    combinedSelectedValues = sbParam.ToString();
                    this.SummaryText = this.FilterLabel + " is " + sbSummary.ToString();
                    break;
            }
            oParameter.Value = combinedSelectedValues;
            parameters.Add(oParameter);

            result = string.Empty;
            return result;
        }

    }
    [DataContract]
    public class VisitTypeFilter : MultiSelectFilter
    {
        #region Constructors
        /// <summary>
        /// No base call is written, so the base parameterless constructor runs with zero ids, which
        /// the enum-based options do not need.
        /// </summary>
        public VisitTypeFilter()
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }
        public VisitTypeFilter(Filter baseFilter)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
            this.FilterOn = baseFilter.FilterOn;
            this.FilterLabel = baseFilter.FilterLabel;
        }
        #endregion

        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            // Every MedicalVisitType member becomes an option keyed by its integer, so
            // @visit_type_ids carries those enum numbers.
            this.Values = new List<FilterValue>();
            FilterValue oValue;

            // Get List of Visit Types
            foreach (cEnum.MedicalVisitType t in Enum.GetValues(typeof(cEnum.MedicalVisitType)))
            {
                oValue = new FilterValue();
                oValue.Key = (int)t;
                // Text comes from BuildVisitType below, which is internal and static, so other
                // code in the assembly can reuse the same wording.
                oValue.Description = BuildVisitType(t);
                Values.Add(oValue);
            }

        }

        /// <summary>
        /// Maps each visit type to its display text: Checkup is shown as "Screening", and any
        /// member without a case here returns an empty string.
        /// </summary>
        internal static String BuildVisitType(cEnum.MedicalVisitType type)
        {
            string result = "";
            switch (type)
            {
                case cEnum.MedicalVisitType.Illness:
                    result = "Not feeling well";
                    break;
                case cEnum.MedicalVisitType.AllergyCondition:
                    result = "Allergy/Condition issue";
                    break;
                case cEnum.MedicalVisitType.Injury:
                    result = "Injury";
                    break;
                case cEnum.MedicalVisitType.Checkup:
                    result = "Screening";
                    break;
                case cEnum.MedicalVisitType.Medication:
                    result = "Medication";
                    break;
                case cEnum.MedicalVisitType.Other:
                    result = "Other";
                    break;
            }
            return result;
        }

        public override string GetFilterQuery(List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            SqlParameter oParameter;
            StringBuilder sbParam = new StringBuilder();
            int counter = 0;
            string result;

            StringBuilder sbSummary = new StringBuilder();
            string combinedSelectedValues = "";
            // Append Column Name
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
                    sbParam.Append(value.Key);

                    sbSummary.Append(value.Description);
                }
            }
            oParameter = new SqlParameter("@visit_type_ids", SqlDbType.VarChar);
            switch (counter)
            {
                case 0:
                    this.SummaryText = string.Empty;
                    combinedSelectedValues = null;
                    break;

                default:
                    combinedSelectedValues = sbParam.ToString();
                    this.SummaryText = this.FilterLabel + " is " + sbSummary.ToString();
                    break;
            }
            oParameter.Value = combinedSelectedValues;
            parameters.Add(oParameter);

            result = string.Empty;
            return result;
        }

    }
    [DataContract]
    public class VisitReasonFilter : MultiSelectFilter
    {
        #region Constructors
        public VisitReasonFilter() : this(0,0)
        {
        }
        public VisitReasonFilter(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId)
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }
        public VisitReasonFilter(Filter baseFilter, int schoolId, int loggedInUserId)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
            this.FilterOn = baseFilter.FilterOn;
            this.FilterLabel = baseFilter.FilterLabel;
        }
        #endregion

        /// <summary>
        /// Options are the school's visit reasons, loaded only for a positive school id. Each
        /// reason must have an Id, since Id.Value is read.
        /// </summary>
        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            this.Values = new List<FilterValue>();


            if (schoolId > 0)
            {
                FilterValue oValue;

                // Get List
                List<sellaRel.nMedical.MedicalVisitReason> l = sellaRel.nMedical.MedicalVisitReason.MedicalVisitReasonList(schoolId);

                foreach (sellaRel.nMedical.MedicalVisitReason mirc in l)
                {
                    oValue = new FilterValue();
                    oValue.Key = mirc.Id.Value;
                    oValue.Description = mirc.Description;
                    Values.Add(oValue);

                }
            }
        }

        public override string GetFilterQuery(List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            SqlParameter oParameter;
            StringBuilder sbParam = new StringBuilder();
            int counter = 0;
            string result;

            StringBuilder sbSummary = new StringBuilder();
            string combinedSelectedValues = "";
            // Append Column Name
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
                    sbParam.Append(value.Key);

                    sbSummary.Append(value.Description);
                }
            }
            oParameter = new SqlParameter("@visit_reason_ids", SqlDbType.VarChar);
            switch (counter)
            {
                case 0:
                    this.SummaryText = string.Empty;
                    combinedSelectedValues = null;
                    break;

                default:
                    combinedSelectedValues = sbParam.ToString();
                    this.SummaryText = this.FilterLabel + " is " + sbSummary.ToString();
                    break;
            }
            oParameter.Value = combinedSelectedValues;
            parameters.Add(oParameter);

            result = string.Empty;
            return result;
        }

    }
}
