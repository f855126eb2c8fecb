/*
 * Turns financial enum values into the display labels shown for transactions, payment methods,
 * post status, payment-plan installments, charge, payment and credit application status, and
 * enrollment-deposit student type. All methods are static and stateless. They fall into two
 * groups: some return null for any value not listed, while the charge, payment and credit status
 * builders fall back to a default label. BuildResponsibilityLinks instead wraps responsibility
 * text in profile links by passing two templates to FilterableViewCommon.BuildLinks.
 */
namespace sellaRel.nFinancials
{
    public static class Common
    {
        /// <summary>
        /// Returns null for any TransactionType other than the four listed, so callers must handle
        /// a null label.
        /// </summary>
        public static string BuildTransactionName(clEnum.cEnum.TransactionType type)
        {
            switch (type)
            {
                case clEnum.cEnum.TransactionType.Charge:
                    return "Charge";

                case clEnum.cEnum.TransactionType.Payment:
                    return "Payment";

                case clEnum.cEnum.TransactionType.Credit:
                    return "Credit";

                case clEnum.cEnum.TransactionType.EnrollmentDeposit:
                    return "Enrollment deposit";
            }

            return null;
        }

        /// <summary>
        /// Unlisted pay types give null; "Cashier's Check" and "Received ETF" are the only labels
        /// that differ in wording from the enum member names.
        /// </summary>
        public static string BuildPayType(clEnum.cEnum.PaymentPayType type)
        {
            switch (type)
            {
                case clEnum.cEnum.PaymentPayType.Cash:
                    return "Cash";

                case clEnum.cEnum.PaymentPayType.Check:
                    return "Check";

                case clEnum.cEnum.PaymentPayType.CashiersCheck:
                    return "Cashier's Check";

                case clEnum.cEnum.PaymentPayType.COD:
                    return "COD";

                case clEnum.cEnum.PaymentPayType.ACH:
                    return "ACH";

                case clEnum.cEnum.PaymentPayType.ReceivedEtf:
                    return "Received ETF";

                case clEnum.cEnum.PaymentPayType.CreditCard:
                    return "Credit Card";

                case clEnum.cEnum.PaymentPayType.DebitCard:
                    return "Debit Card";

                case clEnum.cEnum.PaymentPayType.Other:
                    return "Other";
            }

            return null;
        }

        /// <summary>
        /// Returns null for any status other than the three listed.
        /// </summary>
        public static string BuildPostStatus(clEnum.cEnum.TransactionPostStatus status)
        {
            switch (status)
            {
                case clEnum.cEnum.TransactionPostStatus.NotYetPosted:
                    return "Not yet posted";

                case clEnum.cEnum.TransactionPostStatus.Posted:
                    return "Posted";

                case clEnum.cEnum.TransactionPostStatus.DoNotPost:
                    return "Do not post";
            }

            return null;
        }

        /// <summary>
        /// Returns null for any installment status other than the five listed.
        /// </summary>
        public static string BuildPaymentPlanStatus(clEnum.cEnum.PaymentPlanDateStatus status)
        {
            switch (status)
            {
                case clEnum.cEnum.PaymentPlanDateStatus.Future:
                    return "Future";

                case clEnum.cEnum.PaymentPlanDateStatus.Paid:
                    return "Paid";

                case clEnum.cEnum.PaymentPlanDateStatus.PartiallyPaid:
                    return "Partially Paid";

                case clEnum.cEnum.PaymentPlanDateStatus.PastDue:
                    return "Past Due";

                case clEnum.cEnum.PaymentPlanDateStatus.Deferred:
                    return "Deferred";
            }

            return null;
        }

        /// <summary>
        /// The opening template's {0} becomes the target after "#sb-profile/" and the closing
        /// template's {0} becomes the link text. How the responsibility string is split into those
        /// values is left to BuildLinks.
        /// </summary>
        public static string BuildResponsibilityLinks(string responsibility)
        {

            string linkBegin = "<a href=\"#sb-profile/{0}\">";
            string linkEnd = "{0}</a>";
            return nFilterableView.FilterableViewCommon.BuildLinks(responsibility, linkBegin, linkEnd);
        }

        /// <summary>
        /// Never returns null: NotYetApplied and any unlisted value both give "Not paid".
        /// </summary>
        public static string BuildChargeStatus(clEnum.cEnum.ChargeStatus status)
        {
            switch (status)
            {
                case clEnum.cEnum.ChargeStatus.FullyApplied:
                    return "Fully applied";

                case clEnum.cEnum.ChargeStatus.PartiallyApplied:
                    return "Partially applied";

                case clEnum.cEnum.ChargeStatus.NotYetApplied:
                default:
                    return "Not paid";
            }
        }

        /// <summary>
        /// Never returns null; the fallback label is "Not applied", unlike the charge wording.
        /// </summary>
        public static string BuildPaymentStatus(clEnum.cEnum.PaymentStatus status)
        {
            switch (status)
            {
                case clEnum.cEnum.PaymentStatus.FullyApplied:
                    return "Fully applied";

                case clEnum.cEnum.PaymentStatus.PartiallyApplied:
                    return "Partially applied";

                case clEnum.cEnum.PaymentStatus.NotYetApplied:
                default:
                    return "Not applied";
            }
        }

        /// <summary>
        /// Same labels and fallback as BuildPaymentStatus, but for CreditStatus values.
        /// </summary>
        public static string BuildCreditStatus(clEnum.cEnum.CreditStatus status)
        {
            switch (status)
            {
                case clEnum.cEnum.CreditStatus.FullyApplied:
                    return "Fully applied";

                case clEnum.cEnum.CreditStatus.PartiallyApplied:
                    return "Partially applied";

                case clEnum.cEnum.CreditStatus.NotYetApplied:
                default:
                    return "Not applied";
            }
        }

        /// <summary>
        /// Returns null for anything other than Incoming or Returning.
        /// </summary>
        public static string BuildEnrollmentDepositStudentStatus(clEnum.cEnum.EnrollmentDepositStudentStatus status)
        {
            switch (status)
            {
                case clEnum.cEnum.EnrollmentDepositStudentStatus.Incoming:
                    return "Incoming student";

                case clEnum.cEnum.EnrollmentDepositStudentStatus.Returning:
                    return "Returning student";
            }

            return null;
        }
    }
}
