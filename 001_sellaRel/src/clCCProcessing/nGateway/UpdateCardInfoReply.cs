/*
 * The processor's answer to UpdateCardInfoRequest: the token of the updated card, null when nothing was changed.
 */
namespace clCCProcessing.nGateway
{
    public class UpdateCardInfoReply
    {
        public string CardToken { get; set; }
    }
}
