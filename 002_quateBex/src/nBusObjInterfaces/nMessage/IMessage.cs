/*
 * Declares a message with a nullable id, its conversation id and body text.
 */
namespace quateBex.nBusObjInterfaces.nMessage
{
    public interface IMessage : IBaseObj
    {
        int? MessageId { get; set; }
        int ConversationId { get; set; }
        string Body { get; set; }
    }
}
