// Stand-in for the school's SQL Server database and its stored procedures: a connection to the
// in-memory database kept for its connection string (shared by every connection in the process).
using System;
using System.Data;
using System.Data.Common;

namespace SqlServer.StandIn
{
    /// <summary>
    /// Open just marks the connection open and contacts no server, unlike SqlConnection.Open, which
    /// can fail on a bad server or login.
    /// </summary>
    public sealed class StandInConnection : DbConnection
    {
        private string _connectionString = string.Empty;
        private ConnectionState _state = ConnectionState.Closed;

        public StandInConnection() { }
        public StandInConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value ?? string.Empty; }
        }

        public override string Database { get { return Part("Initial Catalog", "Database"); } }
        public override string DataSource { get { return Part("Data Source", "Server"); } }
        /// <summary>
        /// Fixed text, where SqlConnection gives the server's version.
        /// </summary>
        public override string ServerVersion { get { return "SqlServer.StandIn"; } }
        public override ConnectionState State { get { return _state; } }

        internal StandInDatabase Store { get { return StandInDatabase.For(_connectionString); } }

        public override void Open()
        {
            if (_state == ConnectionState.Open) throw new InvalidOperationException("The connection is already open.");
            _state = ConnectionState.Open;
        }

        public override void Close() { _state = ConnectionState.Closed; }

        public override void ChangeDatabase(string databaseName)
        {
            // SqlConnection switches databases; this stub always throws.
            throw new NotSupportedException("The stand-in keeps one database per connection string.");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (_state != ConnectionState.Open) throw new InvalidOperationException("BeginTransaction requires an open connection.");
            return new StandInTransaction(this, isolationLevel);
        }

        protected override DbCommand CreateDbCommand() { return new StandInCommand { Connection = this }; }

        private string Part(params string[] keys)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = _connectionString };
            foreach (var key in keys)
            {
                object value;
                if (builder.TryGetValue(key, out value)) return Convert.ToString(value);
            }
            return string.Empty;
        }
    }
}
