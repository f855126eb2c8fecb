/*
 * Stand-in for the Enterprise Library Data Access Block's SqlDatabase: the Database of SQL Server,
 * with the overloads that take a SqlDbType. Built from a connection string alone, it uses the
 * provider registered under "System.Data.SqlClient"; DatabaseProviderFactory hands it the provider
 * that the configuration names (SqlClient, or a stand-in for the server). On a provider whose
 * parameters are not SqlParameters the SqlDbType goes in as the DbType that SqlClient maps it to.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public const string ProviderName = "System.Data.SqlClient";

        public SqlDatabase(string connectionString)
            : base(connectionString, DbProviderFactories.GetFactory(ProviderName))
        {
        }

        public SqlDatabase(string connectionString, DbProviderFactory dbProviderFactory)
            : base(connectionString, dbProviderFactory)
        {
        }

        public void AddInParameter(DbCommand command, string name, SqlDbType sqlDbType, object value)
        {
            SetSqlDbType(AddParameter(command, name, ToDbType(sqlDbType), ParameterDirection.Input, null, DataRowVersion.Default, value, 0), sqlDbType);
        }

        public void AddOutParameter(DbCommand command, string name, SqlDbType sqlDbType, int size)
        {
            SetSqlDbType(AddParameter(command, name, ToDbType(sqlDbType), ParameterDirection.Output, null, DataRowVersion.Default, null, size), sqlDbType);
        }

        private static DbType ToDbType(SqlDbType sqlDbType)
        {
            return new SqlParameter { SqlDbType = sqlDbType }.DbType;
        }

        private static void SetSqlDbType(DbParameter parameter, SqlDbType sqlDbType)
        {
            SqlParameter sqlParameter = parameter as SqlParameter;
            if (sqlParameter != null)
                sqlParameter.SqlDbType = sqlDbType;
        }
    }
}
