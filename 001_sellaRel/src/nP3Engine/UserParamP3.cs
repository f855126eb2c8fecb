/*
 * Holds a user's portal permission flags for help, saved login, chat and statement receipt, filled
 * from one database row whose columns are mapped by the DALColumn attributes.
 */
using System;
using sellaRel.nP3Engine;
using sellaRel.nBlExceptions;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;


namespace sellaRel.nP3Engine
{
    [Serializable]
    public class UserParamP3
    {
        [DALColumn("has_help_access")]
        [DataMember]
        [WebApiNotExposed]
        public bool HasHelpAccess { get; set; }
        [DataMember]
        [WebApiNotExposed]
        [DALColumn("has_saved_login_access")]
        public bool HasSLAccess { get; set; }
        [DataMember]
        [WebApiNotExposed]
        [DALColumn("has_chat_access")]
        public bool HasChatAccess { get; set; }
        [DataMember]
        [WebApiNotExposed]
        [DALColumn("is_statement_recipient")]
        public bool IsStatementRecipient { get; set; }

        public static UserParamP3 GetUserParamP3(int schoolId, int userId, int masterUserId)
        {         
            // The provider is picked by school, and both the user id and the master user id go to
            // the query, so the row returned depends on both.
            return cCBO.FillType<UserParamP3>(DbProviderFactory.GetDbProvider(schoolId).GetUserParamP3(userId, masterUserId));
        }
    }
}
