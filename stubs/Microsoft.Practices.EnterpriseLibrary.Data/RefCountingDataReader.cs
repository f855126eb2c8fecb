/*
 * Stand-in for the Enterprise Library Data Access Block's RefCountingDataReader: the reader that
 * Database.ExecuteReader returns. It owns the connection that the command ran on and closes it
 * when the reader is closed or disposed.
 */
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class RefCountingDataReader : DataReaderWrapper
    {
        private DbConnection _connection;

        public RefCountingDataReader(IDataReader innerReader, DbConnection connection)
            : base(innerReader)
        {
            _connection = connection;
        }

        public override void Close()
        {
            base.Close();
            ReleaseConnection();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
                ReleaseConnection();
        }

        private void ReleaseConnection()
        {
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
        }
    }
}
