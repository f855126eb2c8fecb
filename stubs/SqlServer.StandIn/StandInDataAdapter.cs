// Stand-in for the school's SQL Server database and its stored procedures: the data adapter that
// fills a DataSet (one table per result set) from a stand-in command.
using System.Data.Common;

namespace SqlServer.StandIn
{
    public sealed class StandInDataAdapter : DbDataAdapter
    {
        public StandInDataAdapter() { }
        public StandInDataAdapter(DbCommand selectCommand) { SelectCommand = selectCommand; }
    }
}
