/*
 * Stand-in for the Enterprise Library Data Access Block's Database: a thin layer over
 * System.Data.Common. It holds a connection string and the ADO.NET provider factory that the
 * configuration names, builds commands and parameters with that factory, and runs each command on
 * a connection of its own. Parameter names are kept exactly as the caller passes them.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    /// <summary>
    /// In this stub Database is a concrete class with a public constructor; in the Enterprise
    /// Library it is abstract, and a derived class such as SqlDatabase is created instead.
    /// </summary>
    public class Database
    {
        private readonly DbProviderFactory _factory;

        public Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentException("A connection string is required.", "connectionString");
            if (dbProviderFactory == null)
                throw new ArgumentNullException("dbProviderFactory");
            ConnectionString = connectionString;
            _factory = dbProviderFactory;
        }

        public string ConnectionString { get; private set; }

        public DbProviderFactory DbProviderFactory
        {
            get { return _factory; }
        }

        public DbConnection CreateConnection()
        {
            DbConnection connection = _factory.CreateConnection();
            connection.ConnectionString = ConnectionString;
            return connection;
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return CreateCommand(CommandType.StoredProcedure, storedProcedureName);
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            return CreateCommand(CommandType.Text, query);
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            AddParameter(command, name, dbType, ParameterDirection.Input, null, DataRowVersion.Default, value);
        }

        public void AddOutParameter(DbCommand command, string name, DbType dbType, int size)
        {
            AddParameter(command, name, dbType, ParameterDirection.Output, null, DataRowVersion.Default, DBNull.Value, size);
        }

        public void AddParameter(DbCommand command, string name, DbType dbType, ParameterDirection direction,
            string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            AddParameter(command, name, dbType, direction, sourceColumn, sourceVersion, value, 0);
        }

        public object GetParameterValue(DbCommand command, string name)
        {
            return FindParameter(command, name).Value;
        }

        public IDataReader ExecuteReader(DbCommand command)
        {
            DbConnection connection = OpenConnection(command);
            try
            {
                return new RefCountingDataReader(command.ExecuteReader(), connection);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            using (OpenConnection(command))
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(DbCommand command)
        {
            using (OpenConnection(command))
            {
                return command.ExecuteScalar();
            }
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            DataSet dataSet = new DataSet();
            dataSet.Locale = System.Globalization.CultureInfo.InvariantCulture;
            using (OpenConnection(command))
            {
                DbDataAdapter adapter = _factory.CreateDataAdapter();
                if (adapter != null)
                {
                    using (adapter)
                    {
                        adapter.SelectCommand = command;
                        adapter.Fill(dataSet);
                    }
                }
                else
                {
                    // A provider without a data adapter: the tables are read one result set after
                    // another, named as an adapter names them (Table, Table1, ...).
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        while (!reader.IsClosed)
                        {
                            DataTable table = new DataTable(dataSet.Tables.Count == 0 ? "Table" : "Table" + dataSet.Tables.Count);
                            table.Load(reader);
                            dataSet.Tables.Add(table);
                        }
                    }
                }
            }
            return dataSet;
        }

        protected DbParameter AddParameter(DbCommand command, string name, DbType dbType, ParameterDirection direction,
            string sourceColumn, DataRowVersion sourceVersion, object value, int size)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Direction = direction;
            parameter.SourceColumn = sourceColumn ?? string.Empty;
            parameter.SourceVersion = sourceVersion;
            parameter.Value = value ?? DBNull.Value;
            if (size != 0)
                parameter.Size = size;
            command.Parameters.Add(parameter);
            return parameter;
        }

        // The name as the caller passed it; failing that, the same name with or without its '@',
        // since callers write both forms for one parameter.
        protected static DbParameter FindParameter(DbCommand command, string name)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            int index = command.Parameters.IndexOf(name);
            if (index < 0 && !string.IsNullOrEmpty(name))
                index = command.Parameters.IndexOf(name[0] == '@' ? name.Substring(1) : "@" + name);
            if (index < 0)
                throw new ArgumentException("The command has no parameter named " + name + ".", "name");
            return command.Parameters[index];
        }

        private DbCommand CreateCommand(CommandType commandType, string commandText)
        {
            DbCommand command = _factory.CreateCommand();
            command.CommandType = commandType;
            command.CommandText = commandText;
            return command;
        }

        private DbConnection OpenConnection(DbCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            DbConnection connection = CreateConnection();
            try
            {
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            command.Connection = connection;
            return connection;
        }
    }
}
