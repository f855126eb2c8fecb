using System;
using System.Runtime.Serialization;
using sellaRel.nUserManagement;
using quateBex;

namespace sellaRel.nSync
{
    public class RoleSync : Role
    {
        [DALColumn("user_id")]
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        [DALColumn("modify_date")]
        public DateTime ModifyDate { get; set; }
    }
}
