/*
 * Opens the databases of one location. A location is the name of a <connectionStrings> entry:
 * DB is built from it, DBReadOnly from the entry "<loc>_readonly" when there is one and else is
 * DB itself, and dbName keeps the location's name. An empty location means the default database
 * of the configuration. The static lookups find a school's location in appSettings:
 * "school_db_<schoolId>" for one school, else "school_db" for all others, else the default;
 * "school_name_<schoolId>" holds the name that GetIdForSchoolName looks for. A connection built
 * for a school id takes the school's location, or, with the school map in use, the map entry of
 * that school: its own connection string when it has one, else its location.
 */
using System;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace clConn.nConn
{
    public class cConnection
    {
        public string dbName { get; private set; }
        public cDatabase DB { get; private set; }
        public cDatabase DBReadOnly { get; private set; }

        public string DBConnectionString
        {
            get { return DB.Database.ConnectionString; }
        }

        public cConnection(string loc)
        {
            Open(loc);
        }

        public cConnection(int schoolId)
        {
            if (!SchoolMap.UseSchoolMap())
            {
                Open(GetDbForSchoolId(schoolId));
                return;
            }

            SchoolMap map = SchoolMap.ForSchoolId(schoolId);
            if (map == null || string.IsNullOrEmpty(map.ConnectionString))
            {
                Open(GetDbForSchoolIdByMap(schoolId));
                return;
            }

            dbName = map.Key;
            DB = new cDatabase(new SqlDatabase(map.ConnectionString));
            DBReadOnly = DB;
        }

        private void Open(string loc)
        {
            cDatabaseFactory.SetDatabaseProviderFactory(new DatabaseProviderFactory(), false);
            dbName = loc;
            DB = string.IsNullOrEmpty(loc) ? cDatabaseFactory.CreateDatabase() : cDatabaseFactory.CreateDatabase(loc);
            DBReadOnly = !string.IsNullOrEmpty(loc) && ConfigurationManager.ConnectionStrings[loc + "_readonly"] != null
                ? cDatabaseFactory.CreateDatabase(loc + "_readonly")
                : DB;
        }

        public static string GetDbForSchoolId(int schoolId)
        {
            return ConfigurationManager.AppSettings["school_db_" + schoolId]
                ?? ConfigurationManager.AppSettings["school_db"]
                ?? string.Empty;
        }

        public static string GetDbForSchoolIdByMap(int schoolId)
        {
            SchoolMap map = SchoolMap.ForSchoolId(schoolId);
            return map != null && !string.IsNullOrEmpty(map.Location) ? map.Location : GetDbForSchoolId(schoolId);
        }

        // 0 when no school carries that name.
        public static int GetIdForSchoolName(string schoolName)
        {
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                int schoolId;
                if (key.StartsWith("school_name_", StringComparison.Ordinal)
                    && string.Equals(ConfigurationManager.AppSettings[key], schoolName, StringComparison.OrdinalIgnoreCase)
                    && int.TryParse(key.Substring("school_name_".Length), out schoolId))
                {
                    return schoolId;
                }
            }
            return 0;
        }
    }
}
