/*
 * Sends a school's card and bank payments, and the cards and accounts kept for recurring
 * payments, to the payment processor. Each request is checked here first; one that cannot
 * succeed (a bad card number, a passed expiry, no amount or merchant account) fails without
 * reaching the processor.
 */
using System;
using clCCProcessing.nGateway;
using PaymentProcessor;

namespace clCCProcessing.nUtils
{
    public class cBBPS
    {
        /// <summary>
        /// Put into the text of every request that Submit sends.
        /// </summary>
        private readonly int _schoolId;

        public cBBPS(int schoolId, int masterUserId)
        {
            _schoolId = schoolId;
        }

        public StoreCardInfoReply StoreCardInfo(StoreCardInfoRequest request)
        {
            var reply = new StoreCardInfoReply();
            // No token is returned unless the card number passes the Luhn check, the expiry month
            // has not passed, and the processor approves.
            if (cCCUtils.IsCardNumber(request.CardNumber) && IsOpen(request.ExpiryDate))
                reply.CardToken = Kept(Submit("store card"));
            return reply;
        }

        public UpdateCardInfoReply UpdateCardInfo(UpdateCardInfoRequest request)
        {
            var reply = new UpdateCardInfoReply();
            // Also needs a non-empty CardToken. Any failed check, or a declined request, leaves
            // CardToken null.
            if (!string.IsNullOrEmpty(request.CardToken) && cCCUtils.IsCardNumber(request.CardNumber) && IsOpen(request.ExpiryDate))
                reply.CardToken = Kept(Submit("update card"));
            return reply;
        }

        public StoreDirectDebitAccountInfoReply StoreDirectDebitAccountInfo(StoreDirectDebitAccountInfoRequest request)
        {
            var reply = new StoreDirectDebitAccountInfoReply();
            // Only checks that both numbers are present; unlike cCCUtils.CheckPaymentInfo, it does
            // not require them to be all digits.
            if (!string.IsNullOrEmpty(request.RoutingNumber) && !string.IsNullOrEmpty(request.AccountNumber))
                reply.AccountToken = Kept(Submit("store bank account"));
            return reply;
        }

        public ProcessCardNotPresentReply ProcessSinglePayment(ProcessCardNotPresentRequest request)
        {
            // The checks run in order (merchant account, amount, card number, expiry) and only the
            // first problem is kept. For example, a zero amount with a bad card reports only the
            // amount.
            string problem = PaymentProblem(request.MerchantAccountID, request.Amount);
            if (problem == null && !cCCUtils.IsCardNumber(request.CardNumber))
                problem = "The card number is not valid.";
            if (problem == null && !IsOpen(request.ExpirationDate))
                problem = "The card has expired.";

            Decision decision = problem == null ? Submit("card payment") : null;
            var reply = new ProcessCardNotPresentReply();
            reply.ResultCode = ResultCode(decision);
            // decision is null only when problem is set, so decision.Message is never read from a
            // null decision.
            reply.ResultText = problem ?? decision.Message;
            reply.TransactionID = TransactionId(decision);
            return reply;
        }

        public ProcessDirectDebitReply ProcessEFTasDirectDebit(ProcessDirectDebitRequest request)
        {
            string problem = PaymentProblem(request.MerchantAccountID, request.Amount);
            if (problem == null && (string.IsNullOrEmpty(request.RoutingNumber) || string.IsNullOrEmpty(request.AccountNumber)))
                problem = "The bank routing and account numbers are required.";

            Decision decision = problem == null ? Submit("direct debit") : null;
            var reply = new ProcessDirectDebitReply();
            reply.ResultCode = ResultCode(decision);
            reply.ResultText = problem ?? decision.Message;
            reply.TransactionID = TransactionId(decision);
            return reply;
        }

        /// <summary>
        /// The request is a text naming the kind and the school, for example "card payment for
        /// school 42".
        /// </summary>
        private Decision Submit(string requestKind)
        {
            return ProcessorService.Submit(requestKind + " for school " + _schoolId);
        }

        private static string PaymentProblem(Guid merchantAccountId, decimal amount)
        {
            if (merchantAccountId == Guid.Empty)
                return "The school has no merchant account for this gateway.";
            // Catches both zero and negative amounts.
            if (amount <= 0)
                return "The amount must be more than zero.";
            return null;
        }

        private static bool IsOpen(FuzzyDate expiry)
        {
            // A null expiry fails. Otherwise Month 7, Year 2029 becomes "7/2029", which
            // IsOpenExpiry parses as well as a two-digit year.
            return expiry != null && cCCUtils.IsOpenExpiry(expiry.Month + "/" + expiry.Year);
        }

        private static string Kept(Decision decision)
        {
            return decision.Approved ? decision.Reference : null;
        }

        private static ProcessingResultCode ResultCode(Decision decision)
        {
            // Only Success or Failure comes out of here; Pending is never produced by this class.
            return decision != null && decision.Approved ? ProcessingResultCode.Success : ProcessingResultCode.Failure;
        }

        private static Guid TransactionId(Decision decision)
        {
            Guid id;
            // A missing decision, or a Reference that is not a GUID, gives Guid.Empty, so an
            // approved payment can still carry an empty TransactionID.
            return decision != null && Guid.TryParse(decision.Reference, out id) ? id : Guid.Empty;
        }
    }
}
