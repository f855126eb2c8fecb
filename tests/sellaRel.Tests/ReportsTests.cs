/*
 * Tests filterable views. One test saves, lists, reads and deletes a FilterableViewList of list
 * type 10018; the rest drive a RecentChargeDefinition. For the definition, AddFilterQueries
 * appends a condition for each selected filter to a SQL builder, adds its parameters and records
 * filter summaries on a ViewResult. ProcessResults sorts, searches and pages a list of rows, and
 * the ViewResult passed in carries AllRowsReturned in and, when that flag is false, the recomputed
 * totals out.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using sellaRel.nFilterableView;
using sellaRel.nFilterableView.nFilter;
using sellaRel.nFilterableView.nRecentCharges;
using sellaRel.nFinancials;
using Xunit;

namespace sellaRel.Tests
{
    // A saved filterable view, created, listed, read back and removed through the business objects.
    public class ReportsTests
    {
        [Fact]
        public void FilterableViewIsSavedListedReadAndDeleted()
        {
            var view = new FilterableViewList { school_id = Host.SchoolId, Name = "Overdue balances", Active = true, ListType = (cEnum.FilterableViewListType)10018 };
            view.NotLoadedFromDb();
            int id = view.Create(Host.UserId);

            // Single requires that the list for type 10018 holds only this view. Delete is then
            // called on the listed copy, not on the created object.
            var listed = FilterableViewList.FilterableViewListList(Host.SchoolId, Host.UserId, 10018).Single();
            Assert.Equal(id, listed.Id);
            Assert.Equal("Overdue balances", FilterableViewList.FilterableViewListGet(Host.SchoolId, id, Host.UserId).Name);

            listed.Delete(Host.UserId);
            Assert.Empty(FilterableViewList.FilterableViewListList(Host.SchoolId, Host.UserId, 10018));
        }

        [Fact]
        public void OnlySelectedFiltersNarrowTheView()
        {
            var view = new RecentChargeDefinition(Host.SchoolId, Host.UserId);
            var date = view.Filters.Single(f => f.FilterLabel == "Charge date");
            date.Selected = true;
            date.SelectedOption = (int)DateFilter.DateOptions.LastMonth;
            // The amount filter gets an option but stays unselected, so it must add no condition,
            // parameter or summary.
            view.Filters.Single(f => f.FilterLabel == "Charge amount").SelectedOption = (int)AmountFilter.AmountOptions.Equal; // not selected: no effect
            var query = new StringBuilder("select [id] from dbo.fv_charge with (nolock) where school_id = @school_id");
            var parameters = new List<SqlParameter>();
            var result = new ViewResult();

            view.AddFilterQueries(query, parameters, result, Host.SchoolId, Host.UserId);

            // LastMonth adds one between condition with two parameters. In any month M these are
            // midnight on the 1st of M-1 and one second before midnight on the 1st of M, which is
            // the last second of M-1.
            Assert.EndsWith("where school_id = @school_id and date between @date1 and @date2", query.ToString());
            var firstOfLastMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
            Assert.Equal(new object[] { firstOfLastMonth, firstOfLastMonth.AddMonths(1).AddSeconds(-1) }, parameters.Select(p => p.Value));
            Assert.Equal(new[] { "Date in last month" }, result.FilterSummaries);
        }

        [Fact]
        public void ResultsAreSortedThenPaged()
        {
            // The input is reversed, so it is already newest first. Sorted descending by date,
            // page 3 of size 10 covers positions 21 to 25, the five oldest days, ids 5 down to 1.
            var view = new RecentChargeDefinition(Host.SchoolId, Host.UserId) { SortDesc = true, PageSize = 10, CurrentPage = 3 };
            var rows = Enumerable.Range(1, 25).Select(d => new RecentCharge { Id = d, Date = new DateTime(2024, 1, d) }).Reverse().ToList();

            var page = view.ProcessResults(rows, new ViewResult { AllRowsReturned = true });

            Assert.Equal(new[] { 5, 4, 3, 2, 1 }, page.Select(r => r.Id));
        }

        [Fact]
        public void ServerSearchKeepsMatchingRowsAndRecountsPages()
        {
            // The search text TUITION matches the even rows' Fee regardless of case, so 3 of the 6
            // rows match. With AllRowsReturned false, ProcessResults sets TotalCount to 3 and
            // TotalPages to 2 (3 rows at page size 2), and the first page holds ids 2 and 4.
            var view = new RecentChargeDefinition(Host.SchoolId, Host.UserId) { PageSize = 2, SearchText = "TUITION" };
            var rows = Enumerable.Range(1, 6).Select(i => new RecentCharge { Id = i, Date = new DateTime(2024, 2, i), Fee = i % 2 == 0 ? "Tuition <b>fall</b>" : "Bus" }).ToList();
            var result = new ViewResult { AllRowsReturned = false };

            var page = view.ProcessResults(rows, result);

            Assert.Equal(new[] { 2, 4 }, page.Select(r => r.Id));
            Assert.Equal(3, result.TotalCount);
            Assert.Equal(2, result.TotalPages);
        }

        [Fact]
        public void PageBeyondTheLastShowsTheLastPage()
        {
            // Page 4 of size 10 would start at row 31 of 25. The expected rows 21 to 25 are page
            // 3, so a page past the end shows the last page.
            var view = new RecentChargeDefinition(Host.SchoolId, Host.UserId) { PageSize = 10, CurrentPage = 4 };
            var rows = Enumerable.Range(1, 25).Select(d => new RecentCharge { Id = d, Date = new DateTime(2024, 1, d) }).ToList();

            var page = view.ProcessResults(rows, new ViewResult { AllRowsReturned = true });

            Assert.Equal(new[] { 21, 22, 23, 24, 25 }, page.Select(r => r.Id));
        }

        [Fact]
        public void ChosenFilterOptionsGiveTheirConditions()
        {
            var view = new RecentChargeDefinition(Host.SchoolId, Host.UserId);
            var date = view.Filters.Single(f => f.FilterLabel == "Charge date");
            date.Selected = true;
            // ShowAll adds nothing even though the date filter is selected.
            date.SelectedOption = (int)DateFilter.DateOptions.ShowAll;
            var amount = view.Filters.Single(f => f.FilterLabel == "Charge amount");
            amount.Selected = true;
            // NotBetween with only CurrencyValue1 set yields the single condition amount <
            // @amount1 and one parameter, 100.
            amount.SelectedOption = (int)AmountFilter.AmountOptions.NotBetween;
            amount.CurrencyValue1 = 100m;
            var query = new StringBuilder("select [id] from dbo.fv_charge with (nolock) where school_id = @school_id");
            var parameters = new List<SqlParameter>();

            view.AddFilterQueries(query, parameters, new ViewResult(), Host.SchoolId, Host.UserId);

            Assert.EndsWith("where school_id = @school_id and amount < @amount1", query.ToString());
            Assert.Equal(new object[] { 100m }, parameters.Select(p => p.Value));

            // Used on its own, option 2 on allergies gives a condition matching empty or null
            // values. Only the returned string is checked here, not the parameter list.
            var noAllergies = new MultiSelectOptionsFilter { FilterOn = "allergies", SelectedOption = 2 };
            Assert.Equal("(allergies = '' or allergies is null)", noAllergies.GetFilterQuery(new List<SqlParameter>(), Host.SchoolId, Host.UserId));
        }
    }
}
