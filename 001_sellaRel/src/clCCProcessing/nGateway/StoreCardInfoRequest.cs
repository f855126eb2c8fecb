/*
 * A card to keep with the payment processor for later payments.
 */
namespace clCCProcessing.nGateway
{
    public class StoreCardInfoRequest
    {
        public string CardHolder { get; set; }
        public string CardNumber { get; set; }
        public FuzzyDate ExpiryDate { get; set; }
    }
}
