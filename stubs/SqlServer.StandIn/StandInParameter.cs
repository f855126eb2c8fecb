// Stand-in for the school's SQL Server database and its stored procedures: a command parameter.
using System.Data;
using System.Data.Common;

namespace SqlServer.StandIn
{
    public sealed class StandInParameter : DbParameter
    {
        private string _name = string.Empty;
        private string _sourceColumn = string.Empty;

        public StandInParameter() { Direction = ParameterDirection.Input; SourceVersion = DataRowVersion.Current; DbType = DbType.String; }

        public StandInParameter(string name, object value) : this() { ParameterName = name; Value = value; }

        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override int Size { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }

        public override string ParameterName
        {
            get { return _name; }
            set { _name = value ?? string.Empty; }
        }

        public override string SourceColumn
        {
            get { return _sourceColumn; }
            set { _sourceColumn = value ?? string.Empty; }
        }

        /// <summary>
        /// Here ResetDbType always goes back to String whatever Value holds, while SqlParameter
        /// instead infers the type again from its Value.
        /// </summary>
        public override void ResetDbType() { DbType = DbType.String; }

        // The name the stored rows use for this parameter: without '@', in lower case.
        internal static string Column(string parameterName)
        {
            return (parameterName ?? string.Empty).Trim().TrimStart('@').ToLowerInvariant();
        }
    }
}
