/*
 * Configures a nurse's student worklist that reads its rows from a table-valued database function.
 * SetInitialViewProperties names the function, its parameters and the default sort, and
 * BuildColumnList defines the columns. BuildFilterList then creates filters that find their
 * columns by display name, so the column list must be built first. The medication and
 * security-role lists are loaded once per instance and feed the option values of several filters.
 * Whether the provincial health card column and its expiry filter show is decided from the
 * school's country, and the column stores that decision for later reuse.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using sellaRel.nFilterableView.nFilter.nSchoolInfo;
using sellaRel.nFilterableView.nFilter;
using sellaRel.nFilterableView.nFilter.nUserManagement;
using sellaRel.nFilterableView.nFilter.nMedical;
using sellaRel.nMedical;
using sellaRel.nSchoolInfo;


namespace sellaRel.nFilterableView.nMedical
{
    /// <summary>
    /// Extends FilterableView and fills in its view properties, its columns and its filters.
    /// </summary>
    public class MedicalWorklistDefinition : FilterableView
    {
        /// <summary>
        /// Loaded in BuildFilterList only while still null and only when both ids are positive. It
        /// supplies the options of the Medication filter.
        /// </summary>
        private List<MedicalMedication> Medications { get; set; }
        /// <summary>
        /// Loaded under the same conditions as Medications. One list is shared by the three "Can be
        /// seen by" filters for allergies, conditions and medications.
        /// </summary>
        private List<MedicalSecurityRole> SecurityRoles { get; set; }

        /// <summary>
        /// Passes no school or user to the base constructor, so the country check in
        /// CanadianFieldsCanDisplay can only use ids set elsewhere.
        /// </summary>
        public MedicalWorklistDefinition() : base() { }

        /// <summary>
        /// Records the saved list id but passes no school or user to the base constructor.
        /// </summary>
        public MedicalWorklistDefinition(int listId) : base()
        {
            this.SavedListId = listId;
        }

        /// <summary>
        /// With positive school and user ids, CanadianFieldsCanDisplay can look up the school's
        /// address when the columns are first built.
        /// </summary>
        public MedicalWorklistDefinition(int listId, int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId)
        {
            this.SavedListId = listId;
        }

        /// <summary>
        /// Sets the data source and the default sort before any columns or filters exist.
        /// </summary>
        public override void SetInitialViewProperties()
        {
            // A function name rather than a table. The UseTableValueFunction flag below marks it
            // so that parameters are passed.
            this.DatabaseObject = "fn_medical_worklist";
            // Matches the SortColumn of the Student column, so the list opens sorted by the
            // user_name_sort value rather than by the displayed name.
            this.SortColumn = "UserNameSort";
            this.UseTableValueFunction = true;
            // Names the function's inputs in groups: school and viewer, then ids, date ranges and
            // visibility ids for allergies, conditions and medications. Visit, immunization
            // requirement, medication association and card expiry criteria follow.
            this.TableValueFunctionQueryParams = new List<string>() { "@school_id", "@viewer_id", "@allergy_ids", "@allergy_start", "@allergy_end", "@allergy_can_be_seen_by_id", "@condition_ids", "@condition_start", "@condition_end", "@condition_can_be_seen_by_id", "@medication_ids", "@medication_start", "@medication_end", "@medication_location_id", "@medication_can_be_seen_by_id", "@visit_reason_ids", "@visit_type_ids", "@visit_outcome_ids", "@visit_date1", "@visit_date2", "@visit_duration_option", "@immunization_ids", "@requirement_completed", "@requirement_required", "@medication_associated_with", "@card_expiry_start", "@card_expiry_end" };
        }

        /// <summary>
        /// Rebuilds the whole column list on every call, replacing any previous one.
        /// </summary>
        public override void BuildColumnList()
        {
            // Visible columns carry ColumnOrder 1 to 17. Student id is required and has no order.
            // Gender and boarding are required but cannot be displayed; they exist so their
            // filters can match the gender_ind and boarding_or_day_ind values held in
            // AdditionalDatabaseColumn. The last column calls CanadianFieldsCanDisplay while this
            // list is still being built, so this.Columns still holds the earlier list. On the
            // first build that is null and the address lookup decides; on a rebuild the earlier
            // column's flag is reused.
            this.Columns = new List<ViewColumn>()
            {
                new ViewColumn() { DisplayName = "Student id", DatabaseColumn = "user_id", DataType = DbType.Int32, Required = true, CanDisplay = true, PropertyName = "UserId", Width = 100, Description = "ID of the student" },
                new ViewColumn() { DisplayName = "Student", DatabaseColumn = "user_name", DataType = DbType.String, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 1, PropertyName = "UserNameDisplay", SortColumn = "UserNameSort", Width = 175, DisplayLink = true, Description = "Name of the student", AdditionalDatabaseColumn = "user_name_sort" },
                new ViewColumn() { DisplayName = "Gender", DatabaseColumn = "gender", DataType = DbType.String, Selected = false, Required = true, CanDisplay = false, PropertyName = "Gender", AdditionalDatabaseColumn = "gender_ind" },
                new ViewColumn() { DisplayName = "Boarding or day", DatabaseColumn = "boarding_or_day", DataType = DbType.String, Selected = false, Required = true, CanDisplay = false, PropertyName = "BoardingOrDay", AdditionalDatabaseColumn = "boarding_or_day_ind" },
                new ViewColumn() { DisplayName = "Grade level", DatabaseColumn = "short_description", DataType = DbType.String, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 2, PropertyName = "GradeDescription", Width = 90, Description = "Student's current grade", SortColumn = "GradeLevelSort", AdditionalDatabaseColumn = "grade_level_sort", AdditionalDatabaseColumn2 = "grade_id" },
                new ViewColumn() { DisplayName = "Parent(s)", DatabaseColumn = "parents", DataType = DbType.String, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 3, PropertyName = "ParentDisplay", SortColumn = "ParentsSort", Width = 300, Description = "Parents of student", AdditionalDatabaseColumn = "parents_sort" },
                new ViewColumn() { DisplayName = "Allergies", DatabaseColumn = "medical_allergy_list", DataType = DbType.String, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 4, PropertyName = "Allergies", Width = 80, Description = "List of student's allergies" },
                new ViewColumn() { DisplayName = "Conditions", DatabaseColumn = "medical_condition_list", DataType = DbType.String, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 5, PropertyName = "Conditions", Width = 80, Description = "List of student's conditions" },
                new ViewColumn() { DisplayName = "Medications", DatabaseColumn = "medication_list", DataType = DbType.String, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 6, PropertyName = "Medications", Width = 350, Description = "List of student's medications" },
                new ViewColumn() { DisplayName = "Immunizations", DatabaseColumn = "medical_immunization_requirement_list", DataType = DbType.String, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 7, PropertyName = "Immunizations", Width = 175, Description = "List of student's immunizations" },
                new ViewColumn() { DisplayName = "Clearances", DatabaseColumn = "medical_clearance_requirement_list", DataType = DbType.String, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 8, PropertyName = "Clearances", Width = 250, Description = "List of student's clearances" },
                new ViewColumn() { DisplayName = "Visits", DatabaseColumn = "medical_visits_list", DataType = DbType.String, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 9, PropertyName = "Visits", Width = 350, Description = "List of student's visits" },
                new ViewColumn() { DisplayName = "Medical form received", DatabaseColumn = "medical_form_received", DataType = DbType.String, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 10, PropertyName = "MedicalFormReceived", Width = 150, Description = "Whether medical form has been received" },
                new ViewColumn() { DisplayName = "Wants school insurance", DatabaseColumn = "school_insurance", DataType = DbType.String, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 11, PropertyName = "WantsSchoolInsurance", Width = 160, Description = "Whether student wants school insurance" },
                new ViewColumn() { DisplayName = "Insurance card on file", DatabaseColumn = "insurance_on_file", DataType = DbType.String, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 12, PropertyName = "InsuranceOnFile", Width = 150, Description = "Whether student's insurance card is on file" },
                new ViewColumn() { DisplayName = "Permission to treat", DatabaseColumn = "permission_to_treat", DataType = DbType.String, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 13, PropertyName = "PermissionToTreat", Width = 150, Description = "Whether school has permission to treat student" },
                new ViewColumn() { DisplayName = "Physician", DatabaseColumn = "physician", DataType = DbType.String, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 14, PropertyName = "Physician", Width = 175, Description = "Physician contact information" },
                new ViewColumn() { DisplayName = "Primary health care provider", DatabaseColumn = "primary_provider", DataType = DbType.String, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 15, PropertyName = "PrimaryProvider", Width = 225, Description = "Primary health care provider contact information" },
                new ViewColumn() { DisplayName = "Secondary health care provider", DatabaseColumn = "secondary_provider", DataType = DbType.String, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 16, PropertyName = "SecondaryProvider", Width = 225, Description = "Secondary health care provider contact information" },
                new ViewColumn() { DisplayName = "Provincial health insurance plan", DatabaseColumn = "canadian_health_card", DataType = DbType.String, Selected = false, Required = false, CanDisplay = this.CanadianFieldsCanDisplay(), ColumnOrder = 17, PropertyName = "CanadianHealthCard", Width = 225, Description = "Provincial Health Insurance Plan" }
            };
        }

        /// <summary>
        /// Decides visibility in this order: an existing provincial health card column's
        /// CanDisplay, then the school's country when both ids are positive, otherwise false.
        /// </summary>
        private bool CanadianFieldsCanDisplay()
        {
            bool outValue = false;
            ViewColumn canadianCol = null;
            if (this.Columns != null)
            {
                // Finds the column by database name, so once columns exist no database lookup
                // runs. BuildFilterList relies on this when it sets the expiry filter's Hidden
                // flag.
                canadianCol = this.Columns.Find(c => c.DatabaseColumn == "canadian_health_card");
            }
            if (canadianCol != null)
            {
                // Reuses the stored flag even if the school's address has changed since the
                // columns were built.
                outValue = canadianCol.CanDisplay;
            }
            else if (this.SchoolId > 0 && this.LoggedInUserId > 0)
            {
                var address = SchoolAddress.SchoolAddressGet(SchoolId, LoggedInUserId, 0);
                // Plain string equality, so only the exact text "Canada" counts. For example,
                // "canada" or "CANADA" yields false.
                outValue = (address.Country == "Canada");

            }
            return outValue;
        }


        /// <summary>
        /// Uses the schoolId and loggedInUserId arguments rather than the instance properties for
        /// loading lists and constructing filters. It reads this.Columns, so BuildColumnList must
        /// have run first. Each filter finds its column by exact DisplayName; renaming a column's
        /// DisplayName leaves that filter's Column null without any error.
        /// </summary>
        public override void BuildFilterList(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            // With a non-positive id nothing is loaded. The lists stay null and the Populate
            // helpers then return empty option lists.
            if (schoolId > 0 && loggedInUserId > 0)
            {
                // Loads only when still null, so calling BuildFilterList again reuses the lists
                // from the first call.
                if (this.Medications == null)
                    this.Medications = sellaRel.nMedical.MedicalMedication.MedicalMedicationList(schoolId);
                if (this.SecurityRoles == null)
                    this.SecurityRoles = sellaRel.nMedical.MedicalSecurityRole.MedicalSecurityRoleList(schoolId);
            }

            // Replaces all filters, grouped by Category. UserDefinedId values run from 1 to 32
            // without 5 and 9, and none repeats. Each MultiSelectOptionsFilter's ToggleFilterId
            // points at the UserDefinedId of its group's main filter: 4 for allergy, 8 for
            // condition and 12 for medication. The final card expiry filter is hidden whenever the
            // card column cannot be displayed. Because the columns already exist at this point,
            // that check reads the column's flag.
            this.Filters = new List<Filter>()
            {
                //student
                new GradeLevelFilter(schoolId, loggedInUserId, filterContext) { Category = "Student", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Grade level"), UseViewerId = true, FilterLabel = "Grade level", SelectedOption = -10, FilterOn = "grade_id", UserDefinedId = 1 },
                new GenderFilter() { Category = "Student", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Gender"), FilterLabel = "Gender", SelectedOption = -10, FilterOn = "gender_ind", UserDefinedId = 2 },
                new BoardingOrDayFilter() { Category = "Student", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Boarding or day"), FilterLabel = "Boarding or day", SelectedOption = -10, FilterOn = "boarding_or_day_ind", UserDefinedId = 3 },
                //student allergy
                new MultiSelectOptionsFilter() { Category = "Allergy", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Allergies"), FilterLabel = "Allergy option", SelectedOption = -10, UserDefinedId = 28, ToggleFilterId = 4},
                new AllergyFilter(schoolId, loggedInUserId) { Category = "Allergy", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Allergies"), Selected = true, UseViewerId = true, FilterLabel = "Allergy", FilterAlwaysSelected = true, UserDefinedId = 4 },
                new EffectiveDateFilter() { Category = "Allergy", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Allergies"), Selected = true, FilterLabel = "Effective dates", FilterAlwaysSelected = true, UserDefinedId = 6, SelectedOption = 5 },
                new CanBeSeenByFilter(schoolId, loggedInUserId) { Category = "Allergy", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Allergies"), Selected = true, SelectedOption = -10, FilterLabel = "Can be seen by", FilterAlwaysSelected = true, Values = this.PopulateSecurityRoles(this.SecurityRoles), UserDefinedId = 7 },
                //student condition
                new MultiSelectOptionsFilter() { Category = "Condition", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Conditions"), FilterLabel = "Condition option", SelectedOption = -10, UserDefinedId = 29, ToggleFilterId = 8 },
                new ConditionFilter(schoolId, loggedInUserId) { Category = "Condition", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Conditions"), Selected = true, UseViewerId = true, FilterLabel = "Condition", FilterAlwaysSelected = true, UserDefinedId = 8 },
                new EffectiveDateFilter() { Category = "Condition", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Conditions"), Selected = true, FilterLabel = "Effective dates", FilterAlwaysSelected = true, UserDefinedId = 10 },
                new CanBeSeenByFilter(schoolId, loggedInUserId) { Category = "Condition", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Conditions"), Selected = true, SelectedOption = -10, FilterLabel = "Can be seen by", FilterAlwaysSelected = true, Values = this.PopulateSecurityRoles(this.SecurityRoles), UserDefinedId = 11 },
                //student medication
                new MultiSelectOptionsFilter() { Category = "Medication", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Medications"), FilterLabel = "Medication option", SelectedOption = -10, UserDefinedId = 30, ToggleFilterId = 12 },
                new MedicationFilter(schoolId, loggedInUserId) { Category = "Medication", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Medications"), Selected = true, UseViewerId = true, FilterLabel = "Medication", FilterAlwaysSelected = true, Values = this.PopulateMedications(Medications), UserDefinedId = 12 },
                new MedicationAssociatedWithFilter() { Category = "Medication", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Medications"), FilterLabel = "Associated with", Selected = true, FilterAlwaysSelected = true, SelectedOption = -10, UserDefinedId = 31 },
                new EffectiveDateFilter() { Category = "Medication", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Medications"), Selected = true, FilterLabel = "Effective dates", FilterAlwaysSelected = true, UserDefinedId = 13 },
                new MedicationLocationFilter(schoolId, loggedInUserId) { Category = "Medication", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Medications"), Selected = true, SelectedOption = -10, FilterLabel = "Location", FilterAlwaysSelected = true, UserDefinedId = 14, UseViewerId = true },
                new CanBeSeenByFilter(schoolId, loggedInUserId) { Category = "Medication", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Medications"), Selected = true, SelectedOption = -10, FilterLabel = "Can be seen by", FilterAlwaysSelected = true, Values = this.PopulateSecurityRoles(this.SecurityRoles), UserDefinedId = 15 },
                //student visit
                new VisitReasonFilter(schoolId, loggedInUserId) { Category = "Visit", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Visits"), Selected = true, UseViewerId = true, FilterLabel = "Reason for visit", FilterAlwaysSelected = true, UserDefinedId = 16 },
                new VisitTypeFilter() { Category = "Visit", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Visits"), Selected = true, SelectedOption = -10, FilterLabel = "Visit type", FilterAlwaysSelected = true, UserDefinedId = 17 },
                new VisitOutcomeFilter(schoolId, loggedInUserId) { Category = "Visit", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Visits"), Selected = true, UseViewerId = true, FilterLabel = "Outcome", FilterAlwaysSelected = true, UserDefinedId = 18 },
                new DateFilter() { Category = "Visit", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Visits"), Selected = true, FilterLabel = "Visit date", FilterAlwaysSelected = true, FilterOn = "visit_date", UserDefinedId = 26 },
                new VisitDurationFilter() { Category = "Visit", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Visits"), Selected = true, FilterLabel = "Visit duration", FilterAlwaysSelected = true, UserDefinedId = 27 },
                //student immunization / requirement
                 new ImmunizationFilter(schoolId, loggedInUserId) { Category = "Immunization", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Immunizations"), Selected = true, UseViewerId = true, FilterLabel = "Immunization", FilterAlwaysSelected = true, UserDefinedId = 19 },
                new RequirementStatusFilter() { Category = "Immunization", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Immunizations"), Selected = true, FilterLabel = "Status", FilterAlwaysSelected = true, UserDefinedId = 20 },
                new RequirementTypeFilter() { Category = "Immunization", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Immunizations"), Selected = true, FilterLabel = "Type", FilterAlwaysSelected = true, UserDefinedId = 21 },
                //student misc
                new DropdownFilter() { Category = "Medical summary", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Medical form received"), FilterLabel = "Medical form received", SelectedOption = -10, UserDefinedId = 22 },
                new DropdownFilter() { Category = "Medical summary", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Wants school insurance"), FilterLabel = "Wants school insurance", SelectedOption = -10, UserDefinedId = 23 },
                new DropdownFilter() { Category = "Medical summary", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Insurance card on file"), FilterLabel = "Insurance card on file", SelectedOption = -10, UserDefinedId = 24 },
                new DropdownFilter() { Category = "Medical summary", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Permission to treat"), FilterLabel = "Permission to treat", SelectedOption = -10, UserDefinedId = 25 },
                new EffectiveDateFilter() { Category = "Medical summary", Column = this.Columns.FirstOrDefault(c => c.DisplayName == "Provincial health insurance plan"), Selected = true, FilterLabel = "Card expiry date", FilterAlwaysSelected = true, Hidden = !this.CanadianFieldsCanDisplay(), UserDefinedId = 32 }

            };

        }

        /// <summary>
        /// Converts medications into filter options, keyed by medication id and labelled by
        /// description. A null list yields an empty list. The input order is kept and duplicates
        /// are copied as they are.
        /// </summary>
        private List<FilterValue> PopulateMedications(List<MedicalMedication> medications)
        {
            var newList = new List<FilterValue>();
            if (medications != null)
            {
                FilterValue val;
                foreach (var v in medications)
                {
                    val = new FilterValue();
                    // Reads the value of the nullable Id, so every loaded medication is expected
                    // to carry one.
                    val.Key = v.Id.Value;
                    val.Description = v.Description;
                    newList.Add(val);
                }
            }
            return newList;
        }

        /// <summary>
        /// Converts security roles into filter options, keyed by role id and labelled by role name.
        /// Each call builds a new list, so the three "Can be seen by" filters get separate lists
        /// with the same content.
        /// </summary>
        private List<FilterValue> PopulateSecurityRoles(List<MedicalSecurityRole> roles)
        {
            var newList = new List<FilterValue>();
            // A null list, as happens when BuildFilterList had no positive ids, produces a filter
            // with no options.
            if (roles != null)
            {
                FilterValue val;
                foreach (var v in roles)
                {
                    val = new FilterValue();
                    val.Key = v.RoleId;
                    val.Description = v.RoleName;
                    newList.Add(val);
                }
            }
            return newList;
        }

    }
}
