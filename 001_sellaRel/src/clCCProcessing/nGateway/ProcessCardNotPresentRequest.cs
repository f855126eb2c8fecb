/*
 * A card payment made without the card at hand, to a merchant account.
 */
using System;

namespace clCCProcessing.nGateway
{
    public class ProcessCardNotPresentRequest
    {
        public Guid MerchantAccountID { get; set; }
        public decimal Amount { get; set; }
        public string Comment { get; set; }
        public string CardHolder { get; set; }
        public string CardNumber { get; set; }
        public FuzzyDate ExpirationDate { get; set; }
        public string CardCSC { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostCode { get; set; }
    }
}
