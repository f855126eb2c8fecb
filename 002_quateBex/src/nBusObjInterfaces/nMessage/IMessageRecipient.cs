/*
 * Describes a recipient by a string id and name, plus group, association and user ids.
 */
namespace quateBex.nBusObjInterfaces.nMessage
{
    public interface IMessageRecipient
    {
        string id { get; set; }
        string name { get; set; }
        int groupId { get; set; }
        int associationId { get; set; }
        int userId { get; set; }
    }
}
