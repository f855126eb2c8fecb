using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;

namespace quateBex
{
  internal static class DatabaseExtension
  {
    public static void AddInOutParameter(this Database db, DbCommand command, string name, DbType dbType, object value)
    {
      db.AddParameter(command, name, dbType, ParameterDirection.InputOutput, null, DataRowVersion.Default, value);
    }

    public static T GetParameterValueOrDefault<T>(this Database db, DbCommand command, string name)
    {
      object value = db.GetParameterValue(command, name);
      if (value != null && value != DBNull.Value)
        return (T)value;
      return default(T);
    }
  }

  public static class SqlDataReaderExtension
  {
    public static SqlDataReader AsSqlDataReader(this RefCountingDataReader reader)
    {
      return (SqlDataReader)reader.InnerReader;
    }

    public static SqlDataReader AsSqlDataReader(this IDataReader reader)
    {
      return (SqlDataReader)((RefCountingDataReader)reader).InnerReader;
    }

        /// <summary>
        /// Return a DataReaderWrapper item typecast as a SQL DataReader if
        /// the provider for the data being used is the MicrosoftSQL Server Provider.
        /// This conversion makes available the ability to perform non-blocking asynchronous operations (for
        /// example, ExecuteXmlReaderAsync) on a column of the XML data type that is returned as a result 
        /// of executing a FOR XML query or a query against an XML data type column.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static SqlDataReader AsSqlDataReader ( this DataReaderWrapper reader )
        {
            // The cast throws InvalidCastException if the wrapped reader comes from another
            // provider; the method returns the wrapper's own inner reader, so reading from it also
            // moves the wrapper forward.
            return ( SqlDataReader ) reader.InnerReader;
        }
  }

  public class SqlDbProviderFactory : IDbProviderFactory
  {

    public IDbDataProvider GetInstanceForSchool(int schoolId)
    {
      return cSqlDataProvider.Instance(schoolId);
    }

    public IDbDataProvider GetInstanceForDBLocation(string dbLoc)
    {
      return cSqlDataProvider.Instance(dbLoc);
    }
    public IDbDataProvider GetInstanceForSchool(string schoolname)
    {
      return cSqlDataProvider.Instance(schoolname, false);
    }
    public IDbDataProvider GetInstanceForNoSchool()
    {
      return cSqlDataProvider.Instance();
    }

  }

}
