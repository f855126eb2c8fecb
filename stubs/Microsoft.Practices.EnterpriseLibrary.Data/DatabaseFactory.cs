/*
 * Stand-in for the Enterprise Library Data Access Block's static DatabaseFactory: it keeps the
 * DatabaseProviderFactory that the program sets once and creates databases through it.
 */
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        private static readonly object _lock = new object();
        /// <summary>
        /// Once set, the factory can be replaced only by passing throwIfSet false. This stub lacks
        /// Enterprise Library's ClearDatabaseProviderFactory, which resets it.
        /// </summary>
        private static DatabaseProviderFactory _factory;

        public static void SetDatabaseProviderFactory(DatabaseProviderFactory factory, bool throwIfSet = true)
        {
            if (factory == null)
                throw new ArgumentNullException("factory");
            lock (_lock)
            {
                if (_factory != null && throwIfSet)
                    throw new InvalidOperationException("The database provider factory is already set.");
                _factory = factory;
            }
        }

        public static Database CreateDatabase()
        {
            return GetFactory().CreateDefault();
        }

        public static Database CreateDatabase(string name)
        {
            return GetFactory().Create(name);
        }

        private static DatabaseProviderFactory GetFactory()
        {
            lock (_lock)
            {
                if (_factory == null)
                    throw new InvalidOperationException("SetDatabaseProviderFactory has not been called.");
                return _factory;
            }
        }
    }
}
