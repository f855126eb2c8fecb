// Stand-in for the school's SQL Server database and its stored procedures: the data reader over a
// command's result sets. A column that the result set does not hold reads as DBNull (its ordinal
// is -1) rather than throwing, since the stand-in keeps only the columns that were written.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace SqlServer.StandIn
{
    /// <summary>
    /// Reads from a DataTableReader over in-memory tables and holds no server connection; unlike
    /// SqlDataReader.GetOrdinal, which throws IndexOutOfRangeException for an unknown name, it
    /// gives -1.
    /// </summary>
    public sealed class StandInDataReader : DbDataReader
    {
        private readonly DataTableReader _inner;

        internal StandInDataReader(DataTable[] tables) { _inner = new DataTableReader(tables); }

        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return _inner.Depth; } }
        public override int FieldCount { get { return _inner.FieldCount; } }
        public override bool HasRows { get { return _inner.HasRows; } }
        public override bool IsClosed { get { return _inner.IsClosed; } }
        public override int RecordsAffected { get { return _inner.RecordsAffected; } }

        public override int GetOrdinal(string name)
        {
            for (int i = 0; i < _inner.FieldCount; i++)
                if (string.Equals(_inner.GetName(i), name, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        public override object GetValue(int ordinal) { return ordinal < 0 ? DBNull.Value : _inner.GetValue(ordinal); }
        public override bool IsDBNull(int ordinal) { return ordinal < 0 || _inner.IsDBNull(ordinal); }
        public override void Close() { _inner.Close(); }
        public override DataTable GetSchemaTable() { return _inner.GetSchemaTable(); }
        public override bool NextResult() { return _inner.NextResult(); }
        public override bool Read() { return _inner.Read(); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override int GetValues(object[] values) { return _inner.GetValues(values); }
        public override string GetName(int ordinal) { return _inner.GetName(ordinal); }
        /// <summary>
        /// Gives the CLR type's name, such as Int32, where SqlDataReader gives the SQL Server type
        /// name, such as int.
        /// </summary>
        public override string GetDataTypeName(int ordinal) { return _inner.GetDataTypeName(ordinal); }
        public override Type GetFieldType(int ordinal) { return _inner.GetFieldType(ordinal); }
        public override bool GetBoolean(int ordinal) { return _inner.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return _inner.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long offset, byte[] buffer, int at, int length) { return _inner.GetBytes(ordinal, offset, buffer, at, length); }
        public override char GetChar(int ordinal) { return _inner.GetChar(ordinal); }
        public override long GetChars(int ordinal, long offset, char[] buffer, int at, int length) { return _inner.GetChars(ordinal, offset, buffer, at, length); }
        public override DateTime GetDateTime(int ordinal) { return _inner.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return _inner.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return _inner.GetDouble(ordinal); }
        public override float GetFloat(int ordinal) { return _inner.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return _inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return _inner.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return _inner.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return _inner.GetInt64(ordinal); }
        public override string GetString(int ordinal) { return _inner.GetString(ordinal); }
    }
}
