/*
 * Messaging contracts: conversations carrying participant XML, messages tied to a conversation id,
 * participants with a member-inclusion choice, and a plain recipient shape.
 */
namespace quateBex.nBusObjInterfaces.nMessage {
    /// <summary>
    /// Apart from NotApplicable the values are distinct powers of two, so an OR such as Members |
    /// Owners = 5 never equals a single value; without a Flags attribute, ToString of 5 gives "5".
    /// </summary>
    public enum MemberIncludeTypes {
        NotApplicable = 0,
        Members = 1,
        ParentsOfMembers = 2,
        Owners = 4
    }
    public interface IConversation : IBaseObj {
        int? ConversationId {get;set;}
        string ParticipantXml {get;set;}
    }
    public interface IMessage : IBaseObj {
        int? MessageId { get; set; }
        int ConversationId { get; set; }
        string Body { get; set; }
    }
    public interface IMessageParticipant : IBaseObj {
        int Pk { get; set; }
        int AssociationId { get; set; }
        MemberIncludeTypes MembersToInclude { get; set; }
        string Name { get; set; }
    }
    /// <summary>
    /// Does not extend IBaseObj, and its id is a string while the other ids are ints.
    /// </summary>
    public interface IMessageRecipient {
        string id { get; set; }
        string name { get; set; }
        int groupId { get; set; }
        int associationId { get; set; }
        int userId { get; set; }
    }
}
