// Stand-in for the school's SQL Server database and its stored procedures: a transaction that
// keeps a copy of the in-memory database taken when it began and puts it back on rollback.
using System;
using System.Data;
using System.Data.Common;

namespace SqlServer.StandIn
{
    public sealed class StandInTransaction : DbTransaction
    {
        private readonly StandInConnection _connection;
        private readonly IsolationLevel _isolationLevel;
        private object _snapshot;

        internal StandInTransaction(StandInConnection connection, IsolationLevel isolationLevel)
        {
            _connection = connection;
            _isolationLevel = isolationLevel;
            _snapshot = connection.Store.Snapshot();
        }

        protected override DbConnection DbConnection { get { return _connection; } }
        public override IsolationLevel IsolationLevel { get { return _isolationLevel; } }

        public override void Commit()
        {
            if (_snapshot == null) throw new InvalidOperationException("The transaction has already been committed or rolled back.");
            _snapshot = null;
        }

        public override void Rollback()
        {
            if (_snapshot == null) throw new InvalidOperationException("The transaction has already been committed or rolled back.");
            _connection.Store.Restore(_snapshot);
            _snapshot = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _snapshot != null) Rollback();
            base.Dispose(disposing);
        }
    }
}
