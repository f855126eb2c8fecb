/*
 * Declares a conversation with a nullable id and its participants held as XML.
 */
namespace quateBex.nBusObjInterfaces.nMessage
{
    public interface IConversation : IBaseObj
    {
        int? ConversationId { get; set; }
        string ParticipantXml { get; set; }
    }
}
