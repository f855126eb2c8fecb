/*
 * The processor's answer to StoreDirectDebitAccountInfoRequest: the token of the kept account, null when none was kept.
 */
namespace clCCProcessing.nGateway
{
    public class StoreDirectDebitAccountInfoReply
    {
        public string AccountToken { get; set; }
    }
}
