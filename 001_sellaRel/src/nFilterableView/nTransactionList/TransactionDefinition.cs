/*
 * Describes a transaction list to the shared filterable-view framework. It names the database view
 * and default sort, declares the columns a user may show, and attaches filters to some of those
 * columns. The three overrides only assign base properties. The filters find their columns through
 * the Columns list, so BuildColumnList has to run before BuildFilterList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Eltelix.AppFx.BBPay.ServiceProxy;
using sellaRel.nFilterableView.nFilter;
using sellaRel.nFilterableView.nFilter.nFinancial;
using quateBex;

namespace sellaRel.nFilterableView.nTransactionList {
    public class TransactionDefinition : FilterableView {
        public TransactionDefinition() {
        }

        /// <summary>
        /// Only this overload forwards school and user identity to the base. BuildFilterList takes
        /// its own schoolId and loggedInUserId arguments and hands them to FeeFilter.
        /// </summary>
        public TransactionDefinition(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId) {
        }

        public override void SetInitialViewProperties() {
            // Rows come from v_user_transaction, and the list starts sorted on "Date", which
            // matches the PropertyName of the Date column below.
            DatabaseObject = "v_user_transaction";
            SortColumn = "Date";
        }

        public override void BuildColumnList () {
			// Selected is true for the first group and false from Due date onward, and Transaction
			// Id is Required with no ColumnOrder. Where SortColumn or AdditionalDatabaseColumn is
			// set, display and sorting use different data. Amount shows AmountDisplay but sorts on
			// Amount and also loads type_code, and Responsibility shows For while sorting on
			// ForSort, which is read from for_sort. ColumnOrder runs 1 to 12, so Type (2) comes
			// before Details (3) and Responsibility (4) even though the list declares them in
			// another order.
			Columns = new List<ViewColumn>
			{
				new ViewColumn {DisplayName = "Transaction Id", DatabaseColumn = "id", DataType = System.Data.DbType.Int32, Required = true, CanDisplay = true, PropertyName = "Id", Width = 100, Description = ""},
				new ViewColumn {DisplayName = "Date", DatabaseColumn = "date", DataType = System.Data.DbType.DateTime, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 1, PropertyName = "Date", DisplayFormat = ViewColumn.DisplayFormats.ShortDate, Width = 100, Description = "Date of the transaction"},
				new ViewColumn {DisplayName = "Amount", DatabaseColumn = "amount", DataType = System.Data.DbType.Decimal, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 5, PropertyName = "AmountDisplay", RightAlign = true, SortColumn = "Amount", DisplayLink = true, Width = 100, Description = "The amount of the transaction", AdditionalDatabaseColumn = "type_code" },
				new ViewColumn {DisplayName = "Type", DatabaseColumn = "type_code", DataType = System.Data.DbType.Int32, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 2, PropertyName = "Name", Width = 100, Description = "Type of transaction"},
                new ViewColumn {DisplayName = "Responsibility", DatabaseColumn = "for", DataType = System.Data.DbType.String, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 4, PropertyName = "For", SortColumn = "ForSort", Width = 250, Description = "", AdditionalDatabaseColumn = "for_sort"},
                new ViewColumn {DisplayName = "Details", DatabaseColumn = "fee", DataType = System.Data.DbType.String, Selected = true, Required = false, CanDisplay = true, AdditionalDatabaseColumn = "billing_item_type_code", ColumnOrder = 3, PropertyName = "Fee", Width = 200, Description = "What the charge was for"},
				new ViewColumn {DisplayName = "Remaining", DatabaseColumn = "amount_remaining", DataType = System.Data.DbType.Decimal, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 6, PropertyName = "AmountRemaining", RightAlign = true, Width = 100, Description = "How much of the transaction is still considered open"},
                new ViewColumn {DisplayName = "Status", DatabaseColumn = "status_code", DataType = System.Data.DbType.Int32, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 7, PropertyName = "Status", Width = 100, Description = "Whether the transaction is not applied/paid, partially applied, or fully applied"},
                new ViewColumn {DisplayName = "Post status", DatabaseColumn = "post_status_code", DataType = System.Data.DbType.Int32, Selected = true, Required = false, CanDisplay = true, ColumnOrder = 8, PropertyName = "PostStatus", Width = 100, Description = "Whether transaction has posted or not"},				
                
                new ViewColumn {DisplayName = "Due date", DatabaseColumn = "due_date", DataType = System.Data.DbType.String, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 9, PropertyName = "DueDate", Width = 100, Description = "Date transaction will post"},				
                new ViewColumn {DisplayName = "Payment method", DatabaseColumn = "pay_type_code", DataType = System.Data.DbType.Int32, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 10, PropertyName = "PayType", SortColumn = "PaymentPayType", Width = 100, Description = "How payment was made"},				
                new ViewColumn {DisplayName = "Last modified user", DatabaseColumn = "last_modify_user", DataType = System.Data.DbType.String, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 11, PropertyName = "LastModifiedUser", SortColumn = "LastModifiedUserSort", Width = 100, Description = "The last person to edit the transaction", AdditionalDatabaseColumn = "last_modify_user_sort"},				
                new ViewColumn {DisplayName = "Date created", DatabaseColumn = "insert_date", DataType = System.Data.DbType.DateTime, Selected = false, Required = false, CanDisplay = true, ColumnOrder = 12, PropertyName = "InsertDate", DisplayFormat = ViewColumn.DisplayFormats.ShortDate, Width = 100, Description = "When the transaction was created"},				
            };
		}

        public override void BuildFilterList (int schoolId, int loggedInUserId, Dictionary<string, string> filterContext) {
            // Each filter finds its column by exact DisplayName through FirstOrDefault. If a
            // DisplayName above is renamed without changing it here, that filter's Column is left
            // null. FeeFilter is attached to the Details column, but through FilterOn it matches
            // billing_item_header_id rather than the fee column. The Responsibility text filter is
            // labelled Payer.
            Filters = new List<Filter> {          
                new TransactionTypeFilter {Category = "Transaction type", Column = Columns.FirstOrDefault(c => c.DisplayName == "Type")},
                new DateFilter {Category = "Within this period", Column = Columns.FirstOrDefault(c => c.DisplayName == "Date")},
                new ChargeStatusFilter {Category = "Status", Column = Columns.FirstOrDefault(c => c.DisplayName == "Status"), FilterLabel = "Status"},
                new FeeFilter(schoolId, loggedInUserId) {Category = "With these fees", Column = Columns.FirstOrDefault(c => c.DisplayName == "Details"), FilterLabel = "Fees", FilterOn = "billing_item_header_id"},
                new TextFilter{Category = "Responsibility", Column = Columns.FirstOrDefault(c => c.DisplayName == "Responsibility"), FilterLabel = "Payer"}
            };
        }
    }
}
