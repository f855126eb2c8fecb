/*
 * Wraps one Enterprise Library Database, the handle that the data providers run their stored
 * procedures through. Commands, parameters and executions go straight to the wrapped Database;
 * in-out parameters and defaulted output reads go through the DatabaseExtension helpers, and
 * AddDecimalOutParameter adds the decimal output parameter with its size, precision and scale,
 * which the plain AddOutParameter can't carry.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex;

namespace clConn.nConn
{
    public class cDatabase
    {
        public cDatabase(Database database)
        {
            Database = database;
        }

        public Database Database { get; private set; }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return Database.GetStoredProcCommand(storedProcedureName);
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            return Database.GetSqlStringCommand(query);
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            Database.AddInParameter(command, name, dbType, value);
        }

        public void AddOutParameter(DbCommand command, string name, DbType dbType, int size)
        {
            Database.AddOutParameter(command, name, dbType, size);
        }

        public void AddInOutParameter(DbCommand command, string name, DbType dbType, object value)
        {
            Database.AddInOutParameter(command, name, dbType, value);
        }

        public void AddDecimalOutParameter(DbCommand command, string name, int size, byte precision, byte scale)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = DbType.Decimal;
            parameter.Size = size;
            parameter.Precision = precision;
            parameter.Scale = scale;
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);
        }

        public IDataReader ExecuteReader(DbCommand command)
        {
            return Database.ExecuteReader(command);
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            return Database.ExecuteNonQuery(command);
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            return Database.ExecuteDataSet(command);
        }

        public object ExecuteScalar(DbCommand command)
        {
            return Database.ExecuteScalar(command);
        }

        public object GetParameterValue(DbCommand command, string name)
        {
            return Database.GetParameterValue(command, name);
        }

        public T GetParameterValueOrDefault<T>(DbCommand command, string name)
        {
            return Database.GetParameterValueOrDefault<T>(command, name);
        }
    }
}
