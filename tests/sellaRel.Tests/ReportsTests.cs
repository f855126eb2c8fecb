using System.Linq;
using sellaRel.nFilterableView;
using Xunit;

namespace sellaRel.Tests
{
    // Job 18: a saved filterable view, created, listed, read back and removed through the business objects.
    public class ReportsTests
    {
        [Fact]
        public void FilterableViewIsSavedListedReadAndDeleted()
        {
            var view = new FilterableViewList { school_id = Host.SchoolId, Name = "Overdue balances", Active = true, ListType = (cEnum.FilterableViewListType)10018 };
            view.NotLoadedFromDb();
            int id = view.Create(Host.UserId);

            var listed = FilterableViewList.FilterableViewListList(Host.SchoolId, Host.UserId, 10018).Single();
            Assert.Equal(id, listed.Id);
            Assert.Equal("Overdue balances", FilterableViewList.FilterableViewListGet(Host.SchoolId, id, Host.UserId).Name);

            listed.Delete(Host.UserId);
            Assert.Empty(FilterableViewList.FilterableViewListList(Host.SchoolId, Host.UserId, 10018));
        }
    }
}
