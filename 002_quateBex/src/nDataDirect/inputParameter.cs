/*
 * A plain settable record for one query parameter, holding its name, its ADO.NET DbType and its
 * value, with no validation of any of them.
 */
namespace quateBex.nDataDirect
{
    public class InputParameter
    {
        /// <summary>
        /// Parameter name should include the leading '@' character to avoid mistakenly
        /// being interpreted as a column name when handled by a SQL Server IIF() function.
        /// </summary>
        public string   Name    { get; set; }

        public System.Data.DbType DbType { get; set; }

        public object   Value   { get; set; }
    }
}
