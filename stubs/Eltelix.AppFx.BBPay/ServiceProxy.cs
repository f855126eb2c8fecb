/*
 * Stand-in for the client of the secure payments web service (Eltelix.AppFx.BBPay.ServiceProxy):
 * card-not-present charges, stored cards and transaction responses. That service is a billing
 * service that cannot be had here, so the stand-in sends nothing, takes no money and keeps no
 * card: every request is declined, and a transaction response says that nothing was paid.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace Eltelix.AppFx.BBPay.ServiceProxy
{
    public class EltelixSecurePayments : Component
    {
        public const string DeclinedMessage = "Declined: no payment service is available.";

        public string Url { get; set; }
        public ICredentials Credentials { get; set; }

        public CardNotPresentReply CardNotPresent(CardNotPresentRequest CardNotPresentRequest)
        {
            return Decline(new CardNotPresentReply(), CardNotPresentRequest);
        }

        public StoreCardInfoReply StoreCardInfo(StoreCardInfoRequest StoreCardInfoRequest)
        {
            return Decline(new StoreCardInfoReply(), StoreCardInfoRequest);
        }

        public UpdateCardInfoReply UpdateCardInfo(UpdateCardInfoRequest UpdateCardInfoRequest)
        {
            return Decline(new UpdateCardInfoReply(), UpdateCardInfoRequest);
        }

        // Unpaid: no amount, no card, no reference.
        public TransactionResponseReply TransactionResponse(TransactionResponseRequest TransactionResponseRequest)
        {
            return Decline(new TransactionResponseReply(), TransactionResponseRequest);
        }

        private static T Decline<T>(T reply, ServiceRequest request) where T : Reply
        {
            if (request == null)
                throw new ArgumentNullException("request");
            reply.Success = false;
            reply.Message = DeclinedMessage;
            return reply;
        }
    }

    public class ClientAppInfoHeader
    {
        public string ClientAppName { get; set; }
        public string ClientCulture { get; set; }
        public string ClientUICulture { get; set; }
        public string TimeZone { get; set; }
        public string REDatabaseToUse { get; set; }
    }

    public class ServiceRequest
    {
        public ClientAppInfoHeader ClientAppInfo { get; set; }
    }

    public class Reply
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public Guid Token { get; set; }
        public string ProcessURI { get; set; }
    }

    public class Address
    {
        public string Line { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
    }

    public class FormConfiguration
    {
    }

    // The fields that card requests share.
    public class CardRequest : ServiceRequest
    {
        public Guid Token { get; set; }
        public string DonorIP { get; set; }
        public string Description { get; set; }
        public Guid MerchantAccountId { get; set; }
        public string CallbackURI { get; set; }
        public Address BillingAddress { get; set; }
        public Guid Template { get; set; }
    }

    public class CardNotPresentRequest : CardRequest
    {
        public decimal Amount { get; set; }
        public string ISO4217 { get; set; }
        public string Note { get; set; }
    }

    public class CardNotPresentReply : Reply
    {
    }

    public class StoreCardInfoRequest : CardRequest
    {
        public Guid CardToken { get; set; }
    }

    public class StoreCardInfoReply : Reply
    {
    }

    public class UpdateCardInfoRequest : CardRequest
    {
        public Guid CardToken { get; set; }
    }

    public class UpdateCardInfoReply : Reply
    {
    }

    public class TransactionResponseRequest : ServiceRequest
    {
    }

    public class TransactionResponseReply : Reply
    {
        public decimal Amount { get; set; }
        public string ReferenceNumber { get; set; }
        public string CreditCardHolder { get; set; }
        public string CreditCardLast4 { get; set; }
        public string CreditCardExpiry { get; set; }
        public int CreditCardIIN { get; set; }
        public Guid CreditCardToken { get; set; }
        public string BillingAddress { get; set; }
        public string BillingCity { get; set; }
        public string BillingState { get; set; }
        public string BillingPostCode { get; set; }
        public string BillingCountry { get; set; }
        public string BillingPhone { get; set; }
        public string BillingEmail { get; set; }
    }
}
