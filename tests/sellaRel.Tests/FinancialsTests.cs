using System;
using System.Linq;
using sellaRel.nFinancials;
using Xunit;

namespace sellaRel.Tests
{
    // Job 12: billing and financials (charges, payers, deposits, imports).
    public class FinancialsTests
    {
        [Fact]
        public void BillingActionIsCreatedReadListedAndDeleted()
        {
            var action = new BillingAction { school_id = Host.SchoolId, BillingActionTypeId = 10012, Date = DateTime.Today, Title = "Call parent" };
            action.NotLoadedFromDb();
            int id = action.Create(Host.UserId);

            Assert.Equal("Call parent", BillingAction.BillingActionGet(Host.SchoolId, id, Host.UserId).Title);
            Assert.Contains(BillingAction.BillingActionList(Host.SchoolId, 10012, Host.UserId), a => a.Id == id);

            BillingAction.BillingActionGet(Host.SchoolId, id, Host.UserId).Delete(Host.UserId);
            Assert.Null(BillingAction.BillingActionGet(Host.SchoolId, id, Host.UserId).Title);
        }
    }
}
