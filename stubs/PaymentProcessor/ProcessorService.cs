/*
 * Stand-in for the outside payment processor that card and bank payments, stored cards and
 * merchant accounts are sent to. That processor is a billing service that cannot be had here, so
 * this stand-in never takes money or stores anything: every request is declined.
 */
namespace PaymentProcessor
{
    public static class ProcessorService
    {
        public const string DeclineText = "Declined: the payment processor accepted no payment.";

        /// <summary>Answers a request of the named kind (a charge, a stored card, a merchant account).</summary>
        public static Decision Submit(string requestKind)
        {
            return new Decision(false, "DECLINED", DeclineText + " (" + requestKind + ")", null);
        }
    }
}
