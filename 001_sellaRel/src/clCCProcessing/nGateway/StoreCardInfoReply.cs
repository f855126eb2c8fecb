/*
 * The processor's answer to StoreCardInfoRequest: the token of the kept card, null when none was kept.
 */
namespace clCCProcessing.nGateway
{
    public class StoreCardInfoReply
    {
        public string CardToken { get; set; }
    }
}
