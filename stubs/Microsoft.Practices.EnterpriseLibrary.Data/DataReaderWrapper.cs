/*
 * Stand-in for the Enterprise Library Data Access Block's DataReaderWrapper: an IDataReader that
 * hands every call on to the provider's reader, which callers reach through InnerReader.
 */
using System;
using System.Data;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class DataReaderWrapper : MarshalByRefObject, IDataReader
    {
        protected DataReaderWrapper(IDataReader innerReader)
        {
            if (innerReader == null)
                throw new ArgumentNullException("innerReader");
            InnerReader = innerReader;
        }

        public IDataReader InnerReader { get; private set; }

        public virtual int Depth { get { return InnerReader.Depth; } }
        public virtual bool IsClosed { get { return InnerReader.IsClosed; } }
        public virtual int RecordsAffected { get { return InnerReader.RecordsAffected; } }
        public virtual int FieldCount { get { return InnerReader.FieldCount; } }
        public virtual object this[int i] { get { return InnerReader[i]; } }
        public virtual object this[string name] { get { return InnerReader[name]; } }

        public virtual void Close() { InnerReader.Close(); }
        public virtual DataTable GetSchemaTable() { return InnerReader.GetSchemaTable(); }
        public virtual bool NextResult() { return InnerReader.NextResult(); }
        public virtual bool Read() { return InnerReader.Read(); }
        public virtual bool GetBoolean(int i) { return InnerReader.GetBoolean(i); }
        public virtual byte GetByte(int i) { return InnerReader.GetByte(i); }
        public virtual long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { return InnerReader.GetBytes(i, fieldOffset, buffer, bufferoffset, length); }
        public virtual char GetChar(int i) { return InnerReader.GetChar(i); }
        public virtual long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { return InnerReader.GetChars(i, fieldoffset, buffer, bufferoffset, length); }
        public virtual IDataReader GetData(int i) { return InnerReader.GetData(i); }
        public virtual string GetDataTypeName(int i) { return InnerReader.GetDataTypeName(i); }
        public virtual DateTime GetDateTime(int i) { return InnerReader.GetDateTime(i); }
        public virtual decimal GetDecimal(int i) { return InnerReader.GetDecimal(i); }
        public virtual double GetDouble(int i) { return InnerReader.GetDouble(i); }
        public virtual Type GetFieldType(int i) { return InnerReader.GetFieldType(i); }
        public virtual float GetFloat(int i) { return InnerReader.GetFloat(i); }
        public virtual Guid GetGuid(int i) { return InnerReader.GetGuid(i); }
        public virtual short GetInt16(int i) { return InnerReader.GetInt16(i); }
        public virtual int GetInt32(int i) { return InnerReader.GetInt32(i); }
        public virtual long GetInt64(int i) { return InnerReader.GetInt64(i); }
        public virtual string GetName(int i) { return InnerReader.GetName(i); }
        public virtual int GetOrdinal(string name) { return InnerReader.GetOrdinal(name); }
        public virtual string GetString(int i) { return InnerReader.GetString(i); }
        public virtual object GetValue(int i) { return InnerReader.GetValue(i); }
        public virtual int GetValues(object[] values) { return InnerReader.GetValues(values); }
        public virtual bool IsDBNull(int i) { return InnerReader.IsDBNull(i); }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                InnerReader.Dispose();
        }
    }
}
