/*
 * Defines the recent-payments list, which reads from fv_payment sorted by Date. It offers payment,
 * payer, amount, status and posting columns, and filters by payment date, source and status. A
 * deposit column and a deposit filter are added only when the school's EEConnectSettings report
 * IsConfigured. The column list must be built before the filter list, because BuildColumnList is
 * what reads those settings into _includeDeposit, and every filter finds its column by display
 * name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using sellaRel.nEEConnect;
using quateBex;

namespace sellaRel.nFilterableView.nRecentPayments
{

    public class RecentPaymentDefinition : FilterableView
    {
        /// <summary>
        /// Stays false until getConnectEEStatus runs inside BuildColumnList; BuildFilterList reads
        /// it, so building filters first would always leave the deposit filter out.
        /// </summary>
        private bool _includeDeposit = false;

        /// <summary>
        /// Leaves SchoolId and LoggedInUserId as the base parameterless constructor sets them;
        /// unless SchoolId ends up above zero, no deposit settings are read.
        /// </summary>
        public RecentPaymentDefinition(){

        }

        /// <summary>
        /// Passes a null filter context to the base, since none of this view's filters take one.
        /// </summary>
        public RecentPaymentDefinition(int schoolId, int loggedInUserId)
            : base(schoolId, loggedInUserId, null)
        {

        }

        public override void SetInitialViewProperties()
        {
            this.DatabaseObject = "fv_payment";
            // Names the Date property of the payment-date column, not its database column.
            this.SortColumn = "Date";
        }

        public override void BuildColumnList()
        {
            // Where the sort key differs from the shown value, a SortColumn property is paired
            // with an AdditionalDatabaseColumn; for example, Payer shows user_name but sorts by
            // UserNameSort from user_name_sort.
            this.Columns = new List<ViewColumn>
            {
               new ViewColumn{ DisplayName = "Payment Id", DatabaseColumn = "id", DataType = DbType.String, Required = true, CanDisplay = true, PropertyName = "Id", Width = 100, Description = "Payment number"},
               new ViewColumn{ DisplayName = "Payer Id", DatabaseColumn = "user_id", DataType = DbType.Int32, Required = true, CanDisplay = true, PropertyName = "UserId", Width = 100, Description = "ID of the record who made the payment"},
               new ViewColumn{ DisplayName = "Payer", DatabaseColumn = "user_name", DataType = DbType.String, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 1, PropertyName = "UserNameDisplay", SortColumn = "UserNameSort", Width = 200, DisplayLink = true, Description = "Name of the record who made the payment", AdditionalDatabaseColumn = "user_name_sort"},
               new ViewColumn{ DisplayName = "Payment date", DatabaseColumn = "date", DataType = DbType.DateTime, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 4, PropertyName = "Date", DisplayFormat = ViewColumn.DisplayFormats.ShortDate, Width = 100, Description = "Date on payment"},
               new ViewColumn{ DisplayName = "Amount", DatabaseColumn = "amount", DataType = DbType.Decimal, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 3, PropertyName = "AmountDisplay", SortColumn = "Amount", RightAlign = true, Width = 100, Description = "Amount of the payment", DisplayLink = true},
               new ViewColumn{ DisplayName = "Payment method", DatabaseColumn = "pay_type_code", DataType = DbType.Int32, Required = false, CanDisplay = true, ColumnOrder = 7, PropertyName = "PayType", Width = 100, Description = "How payment was made"},
               new ViewColumn{ DisplayName = "Balance(s) to reduce", DatabaseColumn = "responsibility", DataType = DbType.String, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 2, PropertyName = "BalancesToReduce", SortColumn = "ResponsibilitySort", Width = 200, DisplayLink = true, Description = "Whose balance(s) will be reduced using the payment", AdditionalDatabaseColumn = "responsibility_sort"},
               new ViewColumn{ DisplayName = "Pays for", DatabaseColumn = "applications", DataType = DbType.String, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 5, PropertyName = "Applications", Width = 300, Description = "Types of charges the payment is applied to"},
               new ViewColumn{ DisplayName = "Status", DatabaseColumn = "status_code", DataType = DbType.Int32, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 6, PropertyName = "Status", Width = 100, Description = "Whether the payment is unapplied, partially applied, or fully applied"},
               new ViewColumn{ DisplayName = "Post status", DatabaseColumn = "post_status_code", DataType = DbType.Int32, Required = false, CanDisplay = true, ColumnOrder = 8, PropertyName = "PostStatus", Width = 100, Description = "Whether payment has posted or not"},
               new ViewColumn{ DisplayName = "Post date", DatabaseColumn = "post_date", DataType = DbType.DateTime, Required = false, CanDisplay = true, ColumnOrder = 9, PropertyName = "PostDate", DisplayFormat = ViewColumn.DisplayFormats.ShortDate, Width = 100, Description = "Date payment will post"}
            };
            // Must follow the list assignment above, because the deposit column is appended to
            // that new list.
            this.getConnectEEStatus();

            if (_includeDeposit)
            {
                this.Columns.Add(new ViewColumn { DisplayName = "Deposit", DatabaseColumn = "financial_deposit_number", DataType = DbType.Int32, Required = false, CanDisplay = true, PropertyName = "Deposit", Description = "The deposit number for this payment"});
            }
        }

        public override void BuildFilterList(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            // Each filter binds to its column by DisplayName, so renaming a column's DisplayName
            // makes FirstOrDefault hand that filter a null Column.
            this.Filters = new List<nFilterableView.nFilter.Filter>
            {
                new nFilterableView.nFilter.DateFilter { Category = "Payment date", Column = Columns.FirstOrDefault(c => c.DisplayName == "Payment date")},
                new nFilterableView.nFilter.nFinancial.PaymentTypeFilter { Category = "Source", Column = Columns.FirstOrDefault(c => c.DisplayName == "Payment method"), FilterLabel = "Source"},
                new nFilterableView.nFilter.nFinancial.PaymentStatusFilter { Category = "Status", Column = Columns.FirstOrDefault(c => c.DisplayName == "Status"), FilterLabel = "Status"}
            };

            // The Deposit column exists only under the same flag, so this lookup finds it only
            // because BuildColumnList read the same settings.
            if (_includeDeposit)
            {
                this.Filters.Add(new nFilterableView.nFilter.nFinancial.DepositFilter(schoolId, loggedInUserId)
                { 
                    Category = "Deposit", Column = Columns.FirstOrDefault(c => c.DisplayName == "Deposit"), FilterLabel = "Deposit"
                });
            }
        }

        private void getConnectEEStatus()
        {
            // A school id of zero or less skips the lookup and leaves the deposit column and
            // filter off.
            if (this.SchoolId > 0)
            {
                EEConnectSettings FxSettings = EEConnectSettings.GetSettings(this.SchoolId, this.LoggedInUserId);
                _includeDeposit = FxSettings.IsConfigured;
            }
        }
    }
}
