/*
 * Tests billing objects against the test host's database. Charges, payments and credits are saved,
 * read and deleted, and payer shares are split from a charge's total and checked against it. Aging
 * period lists and billing years are validated. Ledger lines are built and spread, and pasted
 * import text is turned into rows. TuitionCharge builds the charge most tests share, and
 * PastedRows captures what the import matcher hands on for matching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using sellaRel.nBlExceptions;
using sellaRel.nFinancials;
using Xunit;

namespace sellaRel.Tests
{
    // Billing and financials (charges, payers, deposits, imports).
    public class FinancialsTests
    {
        /// <summary>
        /// Every charge has base 100, discount 10 and tax 5, so its total is 95. Payers get user
        /// ids 10130, 10131 and so on by position. Each share goes into Percentage when the type is
        /// Percentage, otherwise into Amount. For example, (Percentage, 60, 40) gives 10130 at 60%
        /// and 10131 at 40%.
        /// </summary>
        private static Charge TuitionCharge(int userId, cEnum.TransactionResponsibilityType type, params decimal[] shares)
        {
            var charge = new Charge { school_id = Host.SchoolId, UserId = userId, BillingItemId = 10121, SchoolYearId = 10122, BaseAmount = 100m, DiscountAmount = 10m, SalesTax = 5m,
                Date = DateTime.Today, DueDate = DateTime.Today.AddDays(30), ResponsibilityType = type,
                Responsibility = shares.Select((share, i) => type == cEnum.TransactionResponsibilityType.Percentage
                    ? new TransactionResponsibility { UserId = 10130 + i, Percentage = share } : new TransactionResponsibility { UserId = 10130 + i, Amount = share }).ToList() };
            // The charge is returned unsaved and marked new, so callers can either Create it or
            // only calculate shares.
            charge.NotLoadedFromDb();
            return charge;
        }

        [Fact]
        public void ChargeIsCreatedReadAndDeleted()
        {
            // One payer owing 95 matches the total 100 − 10 + 5, so Create passes the shares
            // check.
            int id = TuitionCharge(10120, cEnum.TransactionResponsibilityType.Amount, 95m).Create(Host.UserId);

            var read = Charge.ChargeGet(Host.SchoolId, id, Host.UserId);
            Assert.Equal(10120, read.UserId);
            // Amount is never set on the charge; reading back 95 shows it is derived from base,
            // discount and tax.
            Assert.Equal(95m, read.Amount);

            read.Delete(Host.UserId);
            // A read after the delete returns an object whose UserId is 0, not null and not an
            // exception.
            Assert.Equal(0, Charge.ChargeGet(Host.SchoolId, id, Host.UserId).UserId);
        }

        // A payment and a credit read back by their ids with the amounts, dates and payer they were saved with.
        [Fact]
        public void PaymentAndCreditAreCreatedReadAndDeleted()
        {
            // The same single payer of 80 serves both the payment and the credit, matching each
            // one's amount of 80.
            var payers = new List<TransactionResponsibility> { new TransactionResponsibility { UserId = 10131, Amount = 80m } };
            var payment = new Payment { school_id = Host.SchoolId, UserId = 10126, PayType = cEnum.PaymentPayType.Check, Amount = 80m, Date = DateTime.Today, Responsibility = payers };
            var credit = new Credit { school_id = Host.SchoolId, UserId = 10127, BillingItemId = 10121, SchoolYearId = 10122, Amount = 80m, Date = DateTime.Today,
                ResponsibilityType = cEnum.TransactionResponsibilityType.Amount, Responsibility = payers };
            payment.NotLoadedFromDb();
            credit.NotLoadedFromDb();
            int paymentId = payment.Create(Host.UserId), creditId = credit.Create(Host.UserId);

            var readPayment = Payment.PaymentGet(Host.SchoolId, paymentId, Host.UserId);
            Assert.Equal(10126, readPayment.UserId);
            Assert.Equal(cEnum.PaymentPayType.Check, readPayment.PayType);
            Assert.Equal(80m, readPayment.Amount);
            // The payment's Date comes back as its PostDate.
            Assert.Equal(DateTime.Today, readPayment.PostDate);
            var readCredit = Credit.CreditGet(Host.SchoolId, creditId, Host.UserId);
            Assert.Equal(10127, readCredit.UserId);
            Assert.Equal(10121, readCredit.BillingItemId);
            Assert.Equal(80m, readCredit.Amount);

            readPayment.Delete(Host.UserId);
            readCredit.Delete(Host.UserId);
            Assert.Equal(0, Payment.PaymentGet(Host.SchoolId, paymentId, Host.UserId).UserId);
            Assert.Equal(0, Credit.CreditGet(Host.SchoolId, creditId, Host.UserId).UserId);
        }

        // The payers' shares are split from the charge's total (base less discount plus tax) and must add up to it.
        [Fact]
        public void PercentageSharesBecomeAmountsOfTheTotal()
        {
            // 60% of 95 is 57 and 40% is 38; the two add back up to 95.
            var charge = TuitionCharge(10124, cEnum.TransactionResponsibilityType.Percentage, 60m, 40m);
            // CalculateResponsibility fills each payer's Amount from its Percentage.
            charge.CalculateResponsibility(Host.UserId);

            Assert.Equal(new decimal?[] { 57m, 38m }, charge.Responsibility.Select(r => r.Amount));
        }

        [Theory]
        [InlineData(cEnum.TransactionResponsibilityType.Amount, 50, 40, "Total responsibility must equal the total amount")]
        [InlineData(cEnum.TransactionResponsibilityType.Percentage, 60, 30, "The total of the percentages must be 100%")]
        public void SharesNotMakingUpTheTotalAreRefused(cEnum.TransactionResponsibilityType type, int first, int second, string message)
        {
            // The int shares widen to decimal. In the Amount row, 50 + 40 = 90 falls short of 95.
            // In the Percentage row, 60 + 30 = 90 falls short of 100.
            var charge = TuitionCharge(10125, type, first, second);

            Assert.Equal(message, Assert.Throws<cBLException>(() => charge.Create(Host.UserId)).BaseMessage);
        }

        [Theory]
        [InlineData("ERR_AGINGPERIOD_FIRST_BEGIN_NOT_ZERO", 1, 30, 31, null)]
        [InlineData("ERR_AGINGPERIOD_LAST_END_NOT_NULL", 0, 30, 31, 60)]
        [InlineData("ERR_AGINGPERIOD_NOT_CONTIGUOUS", 0, 30, 32, null)]
        [InlineData("ERR_AGINGPERIOD_BEGIN_AFTER_END", 0, -1, 0, null)]
        public void AgingPeriodsWithAGapOrOverlapAreRefused(string error, int begin1, int end1, int begin2, int? end2)
        {
            // Valid periods start at day 0, each begins the day after the previous one ends, and
            // the last has no end. Each data row breaks one of these rules: it starts at 1, ends
            // the last at 60, leaves day 31 uncovered, or ends at −1 before beginning at 0.
            var periods = new List<AgingPeriod> { new AgingPeriod { Name = "Current", BeginDay = begin1, EndDay = end1 }, new AgingPeriod { Name = "Late", BeginDay = begin2, EndDay = end2 } };

            // The save refuses the list with an error key in BaseMessage rather than a sentence.
            Assert.Equal(error, Assert.Throws<cBLException>(() => AgingPeriod.AgingPeriodListSave(Host.SchoolId, Host.UserId, periods)).BaseMessage);
        }

        // A billing year whose Begin carries a time of day is covered by periods starting on that day.
        [Fact]
        public void BillingYearBeginningAtATimeOfDayIsSaved()
        {
            // Begin is 8:00 on 1 August, while the first period starts at midnight that day, a few
            // hours earlier.
            var year = new BillingYear { school_id = Host.SchoolId, SchoolYearId = 10140, Begin = new DateTime(2024, 8, 1, 8, 0, 0), End = new DateTime(2025, 6, 30),
                StatementPeriods = new List<BillingYear.BillingYearStatementPeriod> {
                    new BillingYear.BillingYearStatementPeriod { BeginPeriod = new DateTime(2024, 8, 1), EndPeriod = new DateTime(2024, 12, 31) },
                    new BillingYear.BillingYearStatementPeriod { BeginPeriod = new DateTime(2025, 1, 1), EndPeriod = new DateTime(2025, 6, 30) } } };
            year.MakeDirty();

            // There is no assertion; the test passes as long as Update throws nothing.
            year.Update(Host.UserId);
        }

        // Annual posting on a day that the starting month lacks, and a new total spread over lines that are all zero.
        [Fact]
        public void AnnualPostingPastTheMonthsLastDayAndZeroLinesAreDistributed()
        {
            // One account with multiplier 1 takes the whole amount, so the credits must add up to
            // the charge's 100.
            var accounts = new List<BillingItem.BillingItemDistribution> { new BillingItem.BillingItemDistribution { AccountNumber = "4000", AccountName = "Tuition", Multiplier = 1m } };
            // Annual posting on day 31 starting in month 9 asks for 31 September, a day that month
            // does not have.
            var annual = new BillingItem.BillingItemPostSetting { PostMethodCode = cEnum.BillingItemPostMethod.Annually, DayOfMonth = 31, StartingMonth = 9, NumberOfMonths = 2 };
            var setting = new BillingDistributionSetting { ARSummaryAccountNumber = "1200", ARSummaryAccountName = "Receivables" };
            var charge = new Charge { school_id = Host.SchoolId, BaseAmount = 100m, PostDate = new DateTime(2024, 8, 1) };

            // Only credit lines are kept; the debit side toward the receivables account is
            // filtered out.
            var credits = Distribution.CreateChargeDistributions(accounts, annual, charge, null, setting).Where(d => d.CreditAmount.HasValue).ToList();
            Assert.Equal(100m, credits.Sum(d => d.CreditAmount));
            // The earliest credit falls on 30 September 2024, so day 31 is moved back to the
            // month's last day.
            Assert.Equal(new DateTime(2024, 9, 30), credits.Min(d => d.PostDate));

            var lines = new List<Distribution> { new Distribution { Amount = 0m }, new Distribution { Amount = 0m }, new Distribution { Amount = 0m } };
            // The lines sum to zero, yet 90 is still spread over them: three lines get 30 each.
            MoneyDistributer.ProportionallyAdjustAmounts(90m, lines);
            Assert.Equal(new decimal?[] { 30m, 30m, 30m }, lines.Select(d => d.Amount));
        }

        /// <summary>
        /// The provider only records the rows that reach MatchRecords; its other members return
        /// null.
        /// </summary>
        private class PastedRows : quateBex.nBusObjInterfaces.nFinancials.Import.IChargeImportDataProvider
        {
            public List<quateBex.nBusObjInterfaces.nFinancials.Import.IChargeImportItem> Rows;
            public int SchoolId { get; set; }
            public int LoggedInUserId { get; set; }
            public IEnumerable<quateBex.nBusObjInterfaces.nFinancials.Import.IChargeImportItem> GetRecordsToImport<T>(string fileName) where T : quateBex.nBusObjInterfaces.nFinancials.Import.IChargeImportItem { return null; }
            public List<string> GetColumnNames(string fileName) { return null; }
            /// <summary>
            /// The list is kept in Rows for the assertion, and no match results are returned.
            /// </summary>
            public List<T> MatchRecords<T>(List<quateBex.nBusObjInterfaces.nFinancials.Import.IChargeImportItem> list, cEnum.ChargeImportType type) where T : quateBex.nBusObjInterfaces.nFinancials.Import.IChargeImportResult { Rows = list; return new List<T>(); }
        }

        // Names pasted as "first, last" reach matching as first and last name.
        [Fact]
        public void PastedNamesSeparatedByCommaAndSpaceAreMatchedByName()
        {
            var provider = new PastedRows { SchoolId = Host.SchoolId, LoggedInUserId = Host.UserId };
            // Two pasted lines split by a newline, each written as "first, last".
            new sellaRel.nFinancials.Import.ChargeImportMatcher(provider).MatchPastedRecords("Jane, Smith\nJohn, Jones");

            // Each captured row is a StudentNameImportItem, and the comma and following space are
            // gone from both names.
            Assert.Equal(new[] { "Jane Smith", "John Jones" }, provider.Rows.Cast<sellaRel.nFinancials.Import.StudentNameImportItem>().Select(r => r.FirstName + " " + r.LastName));
        }
    }
}
