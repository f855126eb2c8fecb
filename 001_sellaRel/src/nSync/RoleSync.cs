/*
 * Adds the user id and a modify date, mapped from the user_id and modify_date columns, so each
 * role row can be tied to one user.
 */
using System;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using quateBex;
using clEnum.cEnum;
using BLL = quateBex;
using DAL = quateBex;
using System.Runtime.Serialization;
using sellaRel.nUserManagement;


namespace sellaRel.nSync
{
    [DataContract]
    public class RoleSync : Role
    {
        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        [DataMember]
        [DALColumn("modify_date")]
        public DateTime ModifyDate { get; set; }
    }
}
