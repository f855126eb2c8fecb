/*
 * New details of a card kept with the payment processor under CardToken.
 */
namespace clCCProcessing.nGateway
{
    public class UpdateCardInfoRequest
    {
        public string CardToken { get; set; }
        public string CardHolder { get; set; }
        public string CardNumber { get; set; }
        public FuzzyDate ExpiryDate { get; set; }
    }
}
