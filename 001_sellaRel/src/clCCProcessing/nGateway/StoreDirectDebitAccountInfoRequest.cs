/*
 * A bank account to keep with the payment processor for later direct debits.
 */
namespace clCCProcessing.nGateway
{
    public class StoreDirectDebitAccountInfoRequest
    {
        public string AccountHolder { get; set; }
        public string RoutingNumber { get; set; }
        public string AccountNumber { get; set; }
    }
}
