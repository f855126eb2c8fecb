/*
 * Defines a charge report for the filterable view framework. It names the database object and the
 * default sort, declares the columns a user can show, and declares the filters that work on those
 * columns. The three overrides share state only through the inherited Columns and Filters
 * properties. BuildColumnList must run before BuildFilterList, because each filter finds its
 * column in Columns by display name. If Columns is still null at that point, the LINQ
 * FirstOrDefault call throws ArgumentNullException. SetInitialViewProperties sets two strings and
 * does not depend on the other two overrides.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using sellaRel.nFilterableView.nFilter;
using sellaRel.nFilterableView.nFilter.nFinancial;
using sellaRel.nFilterableView.nFilter.nSchoolInfo;


namespace sellaRel.nFilterableView.nRecentCharges
{
    /// <summary>
    /// Declares no fields of its own, so all of the definition lives in base members that the
    /// overrides below assign.
    /// </summary>
    public class RecentChargeDefinition : FilterableView
    {
        /// <summary>
        /// Does nothing beyond the base default constructor, so SchoolId-style context is not
        /// passed to the base here; BuildFilterList still receives school and user IDs as its own
        /// arguments.
        /// </summary>
        public RecentChargeDefinition() { }

        /// <summary>
        /// Forwards schoolId and loggedInUserId to the base constructor. BuildFilterList takes the
        /// same two values again as arguments and does not read them from this object.
        /// </summary>
        public RecentChargeDefinition(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId) { }


        public override void SetInitialViewProperties()
        {
            // Names the database object that the DatabaseColumn and AdditionalDatabaseColumn names
            // below refer to.
            DatabaseObject = "fv_charge";
            // "Date" is both the DisplayName and the PropertyName of the charge date column. That
            // column sets no SortColumn of its own. Columns that do set one use property-style
            // names such as UserNameSort, not database names such as user_name_sort.
            SortColumn = "Date";
        }

        /// <summary>
        /// Builds a new list on every call and discards any earlier Columns instance. List position
        /// is not display position; ColumnOrder sets that. For example, Payer(s) is fifth in the
        /// list but has ColumnOrder 2, while Date is fourth in the list and has ColumnOrder 4. Six
        /// columns start Selected: Student, Date, Payer(s), Amount, Charged for and Status. The
        /// rest are off by default or leave Selected unset.
        /// </summary>
        public override void BuildColumnList() {
            // Columns that separate a display value from a sort value read a second database
            // column and name a sort property. For example, Student reads user_name and
            // user_name_sort and sorts by UserNameSort. Amount shows AmountDisplay but sorts by
            // Amount. Grade level also reads grade_id as AdditionalDatabaseColumn2, the same name
            // its filter uses as FilterOn. Charged for reads billing_item_type_code but sets no
            // SortColumn or Width.
            Columns = new List<ViewColumn>()
            {
                new ViewColumn()
                {
                    // DisplayName is the key BuildFilterList uses to find columns. Renaming a
                    // display name here leaves the matching filter's Column null, and no error is
                    // raised. Charge Id and Student Id are the only Required columns, and they set
                    // neither Selected nor ColumnOrder, unlike every other column. Charge Id is
                    // typed String, while Student Id is Int32.
                    DisplayName = "Charge Id"
                    , DatabaseColumn = "id"
                    , DataType = DbType.String
                    , Required = true
                    , CanDisplay = true
                    , PropertyName = "Id"
                    , Width = 100
                    , Description = "Charge number"
                }
                , new ViewColumn()
                {
                    DisplayName = "Student Id"
                    , DatabaseColumn = "user_id"
                    , DataType = DbType.Int32
                    , Required = true
                    , CanDisplay = true
                    , PropertyName = "UserId"
                    , Width = 100
                    , Description = "ID of the record the charge is for"
                }
                , new ViewColumn()
                {
                    DisplayName = "Student"
                    , DatabaseColumn = "user_name"
                    , AdditionalDatabaseColumn = "user_name_sort"
                    , DataType = DbType.String
                    , Selected = true
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 1
                    , PropertyName = "UserNameDisplay"
                    , SortColumn = "UserNameSort"
                    , Width = 175
                    , DisplayLink = true
                    , Description = "Name of the record the charge is for"
                }
                , new ViewColumn()
                {
                    DisplayName = "Date"
                    , DatabaseColumn = "date"
                    , DataType = DbType.DateTime
                    , Selected = true
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 4
                    , PropertyName = "Date"
                    , DisplayFormat = ViewColumn.DisplayFormats.ShortDate
                    , Width = 100
                    , Description = "Date on charge"
                }
                , new ViewColumn()
                {
                    DisplayName = "Payer(s)"
                    , DatabaseColumn = "responsibility"
                    , AdditionalDatabaseColumn = "responsibility_sort"
                    , DataType = DbType.String
                    , Selected = true
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 2
                    , PropertyName = "Payers"
                    , SortColumn = "ResponsibilitySort"
                    , Width = 300
                    , DisplayLink = true
                    , Description = "Who is responsible for paying for the charge"
                }
                , new ViewColumn()
                {
                    DisplayName = "Amount"
                    , DatabaseColumn = "amount"
                    , DataType = DbType.Decimal
                    , Selected = true
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 3
                    , PropertyName = "AmountDisplay"
                    , RightAlign = true
                    , SortColumn = "Amount"
                    , Width = 100
                    , DisplayLink = true
                    , Description = "Amount of the charge"
                }
                , new ViewColumn()
                {
                    DisplayName = "Charged for"
                    , DatabaseColumn = "fee"
                    , AdditionalDatabaseColumn = "billing_item_type_code"
                    , DataType = DbType.String
                    , Selected = true
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 5
                    , PropertyName = "Fee"
                    , Description = "Type of fee associated with the charge"
                }
                , new ViewColumn()
                {
                    DisplayName = "Status"
                    , DatabaseColumn = "status_code"
                    , DataType = DbType.Int32
                    , Selected = true
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 6
                    , PropertyName = "Status"
                    , Width = 150
                    , Description = "Whether the charge has not been paid, is partially applied, or fully applied"
                }
                , new ViewColumn()
                {
                    DisplayName = "Amount remaining"
                    , DatabaseColumn = "amount_remaining"
                    , DataType = DbType.Decimal
                    , Selected = false
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 7
                    , PropertyName = "AmountRemaining"
                    , RightAlign = true
                    , Width = 100
                    , Description = "Charge amount after payments and credits applied"
                }
                , new ViewColumn()
                {
                    DisplayName = "Due date"
                    , DatabaseColumn = "due_date"
                    , DataType = DbType.DateTime
                    , Selected = false
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 8
                    , PropertyName = "DueDate"
                    , DisplayFormat = ViewColumn.DisplayFormats.ShortDate
                    , Width = 100
                    , Description = "When the charge is due"
                }
                , new ViewColumn()
                {
                    DisplayName = "Post status"
                    , DatabaseColumn = "post_status_code"
                    , DataType = DbType.Int32
                    , Selected = false
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 9
                    , PropertyName = "PostStatus"
                    , Width = 100
                    , Description = "Whether charge has posted or not"
                }
                , new ViewColumn()
                {
                    DisplayName = "Post date"
                    , DatabaseColumn = "post_date"
                    , DataType = DbType.DateTime
                    , Selected = false
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 10
                    , PropertyName = "PostDate"
                    , DisplayFormat = ViewColumn.DisplayFormats.ShortDate
                    , Width = 100
                    , Description = "Date charge will post"
                }
                , new ViewColumn()
                {
                    DisplayName = "Date created"
                    , DatabaseColumn = "insert_date"
                    , DataType = DbType.DateTime
                    , Selected = false
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 11
                    , PropertyName = "InsertDate"
                    , DisplayFormat = ViewColumn.DisplayFormats.ShortDate
                    , Width = 100
                    , Description = "When the charge was created"
                }
                , new ViewColumn()
                {
                    DisplayName = "Student grade level"
                    , DatabaseColumn = "grade_description"
                    , AdditionalDatabaseColumn = "grade_level_sort"
                    , AdditionalDatabaseColumn2 = "grade_id"
                    , DataType = DbType.String
                    , Selected = false
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 12
                    , PropertyName = "GradeDescription"
                    , SortColumn = "GradeLevelSort"
                    , Width = 100
                    , Description = "Grade level of student associated with charge"
                }
                , new ViewColumn()
                {
                    DisplayName = "Last modified user"
                    , DatabaseColumn = "last_modify_user"
                    , AdditionalDatabaseColumn = "last_modify_user_sort"
                    , DataType = DbType.String
                    , Selected = false
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 13
                    , PropertyName = "LastModifiedUser"
                    , SortColumn = "LastModifiedUserSort"
                    , Width = 100
                    , Description = "The last person to edit the charge"
                }
                , new ViewColumn()
                {
                    DisplayName = "Recent payments/credits"
                    , DatabaseColumn = "applications"
                    , DataType = DbType.String
                    , Selected = false
                    , Required = false
                    , CanDisplay = true
                    , ColumnOrder = 14
                    , PropertyName = "PaymentsApplied"
                    , SortColumn = "Applications"
                    , Width = 110
                    , DisplayLink = true
                    , Description = "IDs of the payments associated with the charge"
                }
            };
        }

        /// <summary>
        /// filterContext goes only to GradeLevelFilter. schoolId and loggedInUserId go to FeeFilter
        /// and GradeLevelFilter, the two filters built with constructor arguments. The other six
        /// filters are set up from property values alone.
        /// </summary>
        public override void BuildFilterList(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext) { 
            // Replaces Filters in full, in the order declared: charge date, due date, amount, post
            // date, fees, charge status, post status and grade level. Every filter except grade
            // level uses Category "Charge". Grade level uses "Student", and it is also the only
            // filter that sets SelectedOption and UseViewerId.
            Filters = new List<Filter>() {
                new DateFilter()
                {
                    // FirstOrDefault returns the first column whose DisplayName matches, so the
                    // display names in BuildColumnList are all distinct; a duplicate would mean
                    // the later column is never bound to a filter. FilterLabel may differ from the
                    // column's DisplayName: "Charge date" labels the Date column and "Fees" labels
                    // Charged for.
                    Category = "Charge"
                    , Column = Columns.FirstOrDefault(c => c.DisplayName == "Date")
                    , FilterLabel = "Charge date"
                }
                , new DateFilter()
                {
                    Category = "Charge"
                    , Column = Columns.FirstOrDefault(c => c.DisplayName == "Due date")
                    , FilterLabel = "Due date"
                }
                , new AmountFilter()
                {
                    Category = "Charge"
                    , Column = Columns.FirstOrDefault(c => c.DisplayName == "Amount")
                    , FilterLabel = "Charge amount"
                }
                , new DateFilter()
                {
                    Category = "Charge"
                    , Column = Columns.FirstOrDefault(c => c.DisplayName == "Post date")
                    , FilterLabel = "Post date"
                }
                , new FeeFilter(schoolId, loggedInUserId)
                {
                    Category = "Charge"
                    , Column = Columns.FirstOrDefault(c => c.DisplayName == "Charged for")
                    , FilterLabel = "Fees"
                    , FilterOn = "billing_item_header_id"
                }
                , new ChargeStatusFilter()
                {
                    Category = "Charge"
                    , Column = Columns.FirstOrDefault(c => c.DisplayName == "Status")
                    , FilterLabel = "Charge status"
                }
                , new PostStatusFilter()
                {
                    Category = "Charge"
                    , Column = Columns.FirstOrDefault(c => c.DisplayName == "Post status")
                    , FilterLabel = "Post status"
                }
                , new GradeLevelFilter(schoolId, loggedInUserId, filterContext)
                {
                    Category = "Student"
                    , Column = Columns.FirstOrDefault(c => c.DisplayName == "Student grade level")
                    , FilterLabel = "Grade level"
                    , FilterOn = "grade_id"
                    , SelectedOption = -10
                    , UseViewerId = true
                }
            };
        }
    }
}
