/*
 * Tests card processing and the store against the test host's database. Account and Card build a
 * card payment, ProcessCreditCard runs it, and the test reads the outcome from the account passed
 * by ref. A result that starts with "Declined" shows the request reached the processor. A false
 * return with no such result shows the program's own checks stopped it. The store tests save, view
 * and delete reservation periods, catalog items and logo categories, and sort products in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using clCCProcessing.nUtils;
using sellaRel.nBlExceptions;
using sellaRel.nCCProcessing;
using sellaRel.nFormsCommerce.nStore;
using Xunit;

namespace sellaRel.Tests
{
    // Payments and commerce (card processing, giving, store); the payment processor is a stand-in that declines.
    public class PaymentsTests
    {
        /// <summary>
        /// Each call makes a new merchant Guid, so no two accounts share one.
        /// </summary>
        private static CCPAccountInfo Account(cEnum.CCGatewayEnum gateway)
        {
            return new CCPAccountInfo { SchoolId = Host.SchoolId, CCPEnabled = true, Gateway = gateway, CCPAcctNumber = "merchant-10013", CcpMerchantId = Guid.NewGuid() };
        }

        /// <summary>
        /// Every billing field is filled and the charge is 25 under TransPK 10013, so a test only
        /// changes the number, expiry or type it needs.
        /// </summary>
        private static CCPProcessingInfo Card(string number, string expiry)
        {
            return new CCPProcessingInfo { PaymentType = "visa", FirstName = "Ann", LastName = "Payer", Address = "1 Main St", City = "Town",
                State = "SC", PostalCode = "29401", CardNumber = number, CardExpiration = expiry, ChargeAmount = 25, TransPK = 10013 };
        }

        /// <summary>
        /// Two-digit next year for the expiry: in 2024, 24 + 1 gives "25".
        /// </summary>
        private static string NextYear => (DateTime.Today.Year % 100 + 1).ToString("00");

        [Theory]
        [InlineData(cEnum.CCGatewayEnum.AUTHNET)]
        [InlineData(cEnum.CCGatewayEnum.BBMS)]
        public void CardChargeIsDeclinedAndLeftUnpaid(cEnum.CCGatewayEnum gateway)
        {
            var account = Account(gateway);
            var card = Card("4111111111111111", "12/" + NextYear);

            // The false return and the account's fields both report the decline.
            Assert.False(Payment.ProcessCreditCard(1, ref account, ref card, Host.SchoolId));
            Assert.False(account.CCPTransComplete);
            Assert.StartsWith("Declined", account.CCPTransResult);

            // Logging the failure throws a cBLException whose Message says the card cannot be
            // processed.
            var failure = Assert.Throws<cBLException>(() => Payment.FailureLogSave(1, Host.SchoolId, Host.UserId, account, card, "127.0.0.1", null, null, null, null, null, null, card.TransPK));
            Assert.Contains("credit card cannot be processed", failure.Message);
        }

        [Fact]
        public void StoreReservationPeriodIsSavedViewedAndDeleted()
        {
            var period = new StoreReservationPeriod { ReservationId = 10513, ShortDescription = "Fall locker", ReservationBeginDate = DateTime.Today,
                ReservationEndDate = DateTime.Today.AddMonths(3), Fee = 40m, SchoolYearLabel = "2031 - 2032" };
            // The period is saved under reservation id 10513 with the label "2031 - 2032", and the
            // view below looks it up by that label.
            StoreReservationPeriod.StoreReservationPeriodSave(Host.SchoolId, period, Host.UserId);

            Assert.Equal(40m, StoreReservationPeriod.StoreReservationPeriodGet(Host.SchoolId, 10513).Single().Fee);
            Assert.Contains(StoreReservationPeriod.StoreReservationPeriodsView(Host.SchoolId, "2031 - 2032"), p => p.ShortDescription == "Fall locker");

            StoreReservationPeriod.StoreReservationPeriodDelete(Host.SchoolId, 10513, Host.UserId);
            Assert.Empty(StoreReservationPeriod.StoreReservationPeriodGet(Host.SchoolId, 10513));
        }

        [Fact]
        public void StoreCatalogItemIsSavedViewedListedAndDeleted()
        {
            var item = new StoreProduct { ItemName = "School hoodie", CategoryId = 10514, Price = 35m, Author = "Spirit shop", DateProductAdded = DateTime.Today };
            int id = StoreProduct.StoreCatalogItemSave(Host.SchoolId, null, null, item, Host.UserId);

            var read = StoreProduct.StoreCatalogItemView(Host.SchoolId, id).Single();
            Assert.Equal("School hoodie", read.ItemName);
            Assert.Equal(35m, read.Price);
            Assert.Equal("Spirit shop", read.Author);
            // The catalog view for category 10514 must hold only the new product.
            Assert.Equal(id, StoreProduct.StoreCatalogView(Host.SchoolId, 10514, true, null, false).Single().ProductId);

            StoreProduct.StoreCatalogItemDelete(Host.SchoolId, id);
            Assert.Empty(StoreProduct.StoreCatalogItemView(Host.SchoolId, id));
        }

        // Products of one Sort are ordered by the chosen field: money as numbers, a missing text as empty.
        [Fact]
        public void StoreProductsSortByCostAsNumbersAndByAnAuthorLeftEmpty()
        {
            // Product 2 has no Author, which is the missing text the second sort has to handle.
            var products = new List<StoreProduct> { new StoreProduct { ProductId = 1, Cost = 10m, Author = "Lee" }, new StoreProduct { ProductId = 2, Cost = 9.5m } };

            // Compared as numbers, 9.5 comes before 10; compared as text, "10" would come first.
            products.Sort(new StoreProduct.SortProduct("Cost", StoreProduct.SortProduct.SortType.asc));
            Assert.Equal(new[] { 2, 1 }, products.Select(p => p.ProductId));
            // The missing author sorts as empty, so "Lee" comes first in descending order.
            products.Sort(new StoreProduct.SortProduct("Author", StoreProduct.SortProduct.SortType.desc));
            Assert.Equal(new[] { 1, 2 }, products.Select(p => p.ProductId));
        }

        [Fact]
        public void StoreLogoCategoryWithoutLogosIsNotListedAsALogo()
        {
            // The category is saved with an empty logo list.
            StoreLogo.StoreLogoCategoryItemSave(Host.SchoolId, 10515, 1, "Crests", Host.UserId, true, "<logos/>");
            Assert.Contains(StoreLogo.StoreLogoCategoriesGet(Host.SchoolId, 0), c => c.LogoCategoryId == 10515);

            // The category appears among categories but not among logos, since it has none.
            Assert.DoesNotContain(StoreLogo.StoreLogosGet(Host.SchoolId, Host.UserId), l => l.LogoCategoryId == 10515);
            // Cleanup only runs when the assertions above pass.
            StoreLogo.StoreLogoCategoryItemDelete(Host.SchoolId, 10515, Host.UserId);
        }

        // The program's checks before the processor: a card that can't be charged is refused with no request sent.
        [Theory]
        [InlineData(cEnum.CCGatewayEnum.AUTHNET, "4111111111111112", "12/{0}")]
        [InlineData(cEnum.CCGatewayEnum.AUTHNET, "4111111111111111", "01/20")]
        [InlineData(cEnum.CCGatewayEnum.AUTHNET, "4111111111111111", "13/{0}")]
        [InlineData(cEnum.CCGatewayEnum.BBMS, "4111111111111112", "12/{0}")]
        [InlineData(cEnum.CCGatewayEnum.BBMS, "4111111111111111", "01/20")]
        public void InvalidCardIsRefusedBeforeTheProcessor(cEnum.CCGatewayEnum gateway, string number, string expiry)
        {
            var account = Account(gateway);
            // The first number differs from the accepted one only in its last digit, 01/20 is a
            // past expiry, and month 13 does not exist.
            var card = Card(number, string.Format(expiry, NextYear));

            Assert.False(Payment.ProcessCreditCard(1, ref account, ref card, Host.SchoolId));
            Assert.False(account.CCPTransComplete);
            // No "Declined" in the result shows that the processor was never asked.
            Assert.DoesNotContain("Declined", account.CCPTransResult);
        }

        [Fact]
        public void PaymentNotByCardIsNotSent()
        {
            var account = Account(cEnum.CCGatewayEnum.AUTHNET);
            var check = Card("4111111111111111", "12/" + NextYear);
            // Only the payment type changes from a valid card to "check".
            check.PaymentType = "check";

            Assert.False(Payment.ProcessCreditCard(1, ref account, ref check, Host.SchoolId));
            // CCPTransResult stays null, so nothing was sent or written back.
            Assert.Null(account.CCPTransResult);
        }

        [Theory]
        [InlineData("FirstName", "First Name is Required")]
        [InlineData("City", "City is Required")]
        [InlineData("PostalCode", "Zip is Required")]
        public void PaymentMissingABillingFieldIsRefused(string field, string message)
        {
            var card = Card("4111111111111111", "12/" + NextYear);
            // Reflection blanks the named property to an empty string, so each row leaves out one
            // billing field.
            typeof(CCPProcessingInfo).GetProperty(field).SetValue(card, "");

            // ValidatePayment throws a per-field message; PostalCode's message calls it "Zip".
            Assert.Equal(message, Assert.Throws<cBLException>(() => Payment.ValidatePayment(card)).BaseMessage);
        }
    }
}
