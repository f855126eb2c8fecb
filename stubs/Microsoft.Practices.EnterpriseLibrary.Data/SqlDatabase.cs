/*
 * Stand-in for the Enterprise Library Data Access Block's SqlDatabase: the Database of SQL Server
 * connection strings. Its provider is the one registered under "System.Data.SqlClient" (SqlClient
 * itself unless the configuration's DbProviderFactories puts another provider under that name),
 * and it adds the overloads that take a SqlDbType.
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

        public void AddInParameter(DbCommand command, string name, SqlDbType sqlDbType, object value)
        {
            SetSqlDbType(AddParameter(command, name, ToDbType(sqlDbType), ParameterDirection.Input, null, DataRowVersion.Default, value, 0), sqlDbType);
        }

        public void AddOutParameter(DbCommand command, string name, SqlDbType sqlDbType, int size)
        {
            SetSqlDbType(AddParameter(command, name, ToDbType(sqlDbType), ParameterDirection.Output, null, DataRowVersion.Default, null, size), sqlDbType);
        }

        // The DbType that SqlClient itself gives a SqlDbType, for providers whose parameters know
        // only DbType.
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
