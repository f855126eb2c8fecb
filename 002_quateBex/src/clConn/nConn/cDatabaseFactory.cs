/*
 * Builds cDatabase handles through the Enterprise Library DatabaseFactory: CreateDatabase() wraps
 * the default database of the configuration, CreateDatabase(name) the database of one
 * connection-string entry. SetDatabaseProviderFactory must have run once before either.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace clConn.nConn
{
    public static class cDatabaseFactory
    {
        public static void SetDatabaseProviderFactory(DatabaseProviderFactory factory, bool throwIfSet)
        {
            DatabaseFactory.SetDatabaseProviderFactory(factory, throwIfSet);
        }

        public static cDatabase CreateDatabase()
        {
            return new cDatabase(DatabaseFactory.CreateDatabase());
        }

        public static cDatabase CreateDatabase(string name)
        {
            return new cDatabase(DatabaseFactory.CreateDatabase(name));
        }
    }
}
