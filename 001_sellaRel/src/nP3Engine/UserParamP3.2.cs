/*
 * UserParamP3 holds per-user access flags read from the database; GetUserParamP3 asks the
 * per-school provider for one user, also passing a master user id, and uses cCBO.FillType to fill
 * a single object from the result.
 */
using System;
using System.Web;
using quateBex;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;

namespace sellaRel.nP3Engine
{
    public class UserParamP3
    {


        [DataMember]
        [WebApiNotExposed]
        [DALColumn("has_help_access")]
        public Boolean HasHelpAccess { get; set; }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("has_saved_login_access")]
        public Boolean HasSLAccess { get; set; }

        public static UserParamP3 GetUserParamP3(int schoolId, int userId, int masterUserId)
        {
            var dp = (IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillType<UserParamP3>(dp.GetUserParamP3(userId, masterUserId));
        }
    }
}
