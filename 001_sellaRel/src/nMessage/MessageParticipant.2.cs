/*
 * Holds one message participant. Only AssociationId is mapped to a column, while Pk, Name and
 * MembersToInclude are serialized but have no DALColumn. Every setter calls MakeDirty before it
 * stores its value.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nMessage;

using System.Runtime.Serialization;
namespace sellaRel.nMessage
{
    public class MessageParticipant : BaseObj, IMessageParticipant
    {

        /*--references--*/
        protected int _associationid;
        protected int _pk;
        protected MemberIncludeTypes _memberstoinclude;
        protected string _name;


        [DataMember]
        [DALColumn("association_id")]
        public int AssociationId { get { return _associationid; } set { MakeDirty(); _associationid = value;} }

        [DataMember]
        public int Pk { get { return _pk; } set { MakeDirty(); _pk = value; } }

        [DataMember]
        public string Name { get { return _name; } set { MakeDirty(); _name = value; } }

        [DataMember]
        public MemberIncludeTypes MembersToInclude { get { return _memberstoinclude; } set { MakeDirty();_memberstoinclude = value; } }

  
    }
}
