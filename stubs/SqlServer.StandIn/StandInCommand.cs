// Stand-in for the school's SQL Server database and its stored procedures: a command that runs a
// stored procedure (CommandType.StoredProcedure, or Text of the form "EXEC name ...") on the
// in-memory database of its connection. Other SQL text has no engine here and gives an empty result.
using System;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace SqlServer.StandIn
{
    public sealed class StandInCommand : DbCommand
    {
        private readonly StandInParameterCollection _parameters = new StandInParameterCollection();
        private string _commandText = string.Empty;

        public StandInCommand() { CommandType = CommandType.Text; CommandTimeout = 30; UpdatedRowSource = UpdateRowSource.Both; }

        public override string CommandText
        {
            get { return _commandText; }
            set { _commandText = value ?? string.Empty; }
        }

        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return _parameters; } }
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new StandInParameter(); }

        public override int ExecuteNonQuery() { return Run().RecordsAffected; }

        public override object ExecuteScalar() { return Run().Scalar; }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var outcome = Run();
            // Every row is already in memory, so the connection is not needed while reading.
            if ((behavior & CommandBehavior.CloseConnection) != 0) DbConnection.Close();
            return new StandInDataReader(outcome.Tables);
        }

        private StandInDatabase.Outcome Run()
        {
            var connection = DbConnection as StandInConnection;
            if (connection == null || connection.State != ConnectionState.Open)
                throw new InvalidOperationException("The command needs an open SqlServer.StandIn connection.");
            var parameters = _parameters.Cast<DbParameter>().ToList();
            string text = _commandText.Trim();
            if (CommandType == CommandType.Text)
            {
                var words = text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                string first = words.Length > 0 ? words[0].ToLowerInvariant() : string.Empty;
                if ((first == "exec" || first == "execute") && words.Length > 1) text = words[1];
                else if (words.Length != 1) return connection.Store.Empty(parameters);
            }
            return connection.Store.Execute(text, parameters);
        }
    }
}
