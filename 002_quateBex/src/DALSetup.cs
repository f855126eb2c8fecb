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
