/*
 * Describes one conversation participant as an association id, a key, a display name and which
 * members to include. Conversation writes these into the participant XML and rejects any
 * participant with an id or key below 1 or an empty name.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nMessage;

namespace sellaRel.nMessage
{
    [System.Runtime.Serialization.DataContract]
    /// <summary>
    /// Has one association to the participated.
    /// </summary>
    public class MessageParticipant : BaseObj, IMessageParticipant
    {
        protected Int32 _associationid;
        protected Int32 _pk;
        protected MemberIncludeTypes _memberstoinclude;
        protected String _name;


        /// <summary>
        /// Only AssociationId carries a DALColumn; Pk and Name are filled directly by the
        /// Conversation reader.
        /// </summary>
        [DataMember()]
        [DALColumn("association_id")]
        public Int32 AssociationId { get { return _associationid; } set { MakeDirty(); _associationid = value;} }

        [DataMember()]
        public Int32 Pk { get { return _pk; } set { MakeDirty(); _pk = value; } }

        [DataMember()]
        public String Name { get { return _name; } set { MakeDirty(); _name = value; } }

        /// <summary>
        /// None is written as an empty members_to_include attribute, and other values as their
        /// number.
        /// </summary>
        [DataMember()]
        public MemberIncludeTypes MembersToInclude { get { return _memberstoinclude; } set { MakeDirty(); _memberstoinclude = value; } }

    }

}
