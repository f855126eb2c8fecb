// Stand-in for the school's SQL Server database and its stored procedures: the ADO.NET provider
// factory that DbProviderFactories hands out for the invariant name "SqlServer.StandIn".
using System.Data.Common;

namespace SqlServer.StandIn
{
    public sealed class StandInProviderFactory : DbProviderFactory
    {
        // DbProviderFactories reads this field to get the factory.
        public static readonly StandInProviderFactory Instance = new StandInProviderFactory();

        private StandInProviderFactory() { }

        public override DbConnection CreateConnection() { return new StandInConnection(); }
        public override DbCommand CreateCommand() { return new StandInCommand(); }
        public override DbParameter CreateParameter() { return new StandInParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new StandInDataAdapter(); }
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new DbConnectionStringBuilder(); }
    }
}
