/*
 * Stand-in for the Enterprise Library Data Access Block's DatabaseProviderFactory: builds a
 * Database from a connectionStrings entry of the configuration file. The entry's providerName
 * ("System.Data.SqlClient" when it names none) chooses the ADO.NET provider through
 * DbProviderFactories. The data layer speaks only to SQL Server, through SqlClient or a stand-in
 * provider for it, so each database is a SqlDatabase.
 */
using System;
using System.Configuration;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class DatabaseProviderFactory
    {
        public Database Create(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A database name is required.", "name");
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name];
            if (settings == null)
                throw new InvalidOperationException("The configuration has no connection string named " + name + ".");
            string providerName = string.IsNullOrEmpty(settings.ProviderName) ? SqlDatabase.ProviderName : settings.ProviderName;
            return new SqlDatabase(settings.ConnectionString, DbProviderFactories.GetFactory(providerName));
        }

        public Database CreateDefault()
        {
            DatabaseSettings settings = ConfigurationManager.GetSection(DatabaseSettings.SectionName) as DatabaseSettings;
            if (settings == null || string.IsNullOrEmpty(settings.DefaultDatabase))
                throw new InvalidOperationException("The configuration names no default database (the defaultDatabase of the "
                    + DatabaseSettings.SectionName + " section).");
            return Create(settings.DefaultDatabase);
        }
    }
}
