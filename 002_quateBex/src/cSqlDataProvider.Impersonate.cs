/*
 * Searches for users that can be impersonated and logs impersonation events, all scoped by
 * `SchoolId`. The two search methods call the same procedure and differ only in whether a role
 * filter is sent. `LogImpersonate` stores the pair of acting and impersonated user ids.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        public IDataReader ImpersonateGetList(string searchType, string searchValue, int roleId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.app_impersonate_user_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@search_type", DbType.String, searchType);
                _db.AddInParameter(dbCommand, "@search_value", DbType.String, searchValue);
                _db.AddInParameter(dbCommand, "@role_id", DbType.Int32, roleId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader ImpersonateGetListAllRole(string searchType, string searchValue)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.app_impersonate_user_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@search_type", DbType.String, searchType);
                _db.AddInParameter(dbCommand, "@search_value", DbType.String, searchValue);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void LogImpersonate(int userid, int impUserId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.app_impersonate_insert"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userid);
                _db.AddInParameter(dbCommand, "@imp_user_id", DbType.Int32, impUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
    }
}
