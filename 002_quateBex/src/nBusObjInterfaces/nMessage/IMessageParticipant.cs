namespace quateBex.nBusObjInterfaces.nMessage
{
    public interface IMessageParticipant : IBaseObj
    {
        int Pk { get; set; }
        int AssociationId { get; set; }
        MemberIncludeTypes MembersToInclude { get; set; }
        string Name { get; set; }
    }

    /// <summary>
    ///     Determines who receives the message.  This can be multiple values (including null).
    /// </summary>
    public enum MemberIncludeTypes
    {
        NotApplicable = 0,
        None = NotApplicable,
        Members = 1,     // Members of a group (students, teachers, etc.)
        ParentsOfMembers = 2, // Parents of members of a group
        Owners = 4
    }
}
