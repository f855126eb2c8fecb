/*
 * Maps the host name a site is reached under to its school. The map is in use when the appSetting
 * "school_map_ind" is "1" and no fixed "schoolid" is set. Each entry is an appSetting
 * "school_map_<host>" whose value is "<schoolId>" or "<schoolId>;<location>", and may have a
 * <connectionStrings> entry of the same name with the school's own connection string. The key of
 * the current map is the host of the current web request, empty outside a request; a host with no
 * entry gives a map with school id 0 and no connection string.
 */
using System;
using System.Configuration;
using System.Web;

namespace clConn.nConn
{
    public class SchoolMap
    {
        private const string Prefix = "school_map_";

        public string Key { get; private set; }
        public int SchoolId { get; private set; }
        public string Location { get; private set; }
        public string ConnectionString { get; private set; }

        public static bool UseSchoolMap()
        {
            return ConfigurationManager.AppSettings["school_map_ind"] == "1" && ConfigurationManager.AppSettings["schoolid"] == null;
        }

        public static string GetSchoolMapKey()
        {
            HttpContext context = HttpContext.Current;
            return context == null ? string.Empty : context.Request.Url.Host.ToLowerInvariant();
        }

        public static SchoolMap CurrentSchoolMap()
        {
            return Get(GetSchoolMapKey()) ?? new SchoolMap { Key = GetSchoolMapKey() };
        }

        public static int SchoolIdGet(string absoluteUrl)
        {
            SchoolMap map = Get(new Uri(absoluteUrl).Host.ToLowerInvariant());
            return map == null ? 0 : map.SchoolId;
        }

        // The current map when it is the school's, else the first entry that maps to it, or null.
        public static SchoolMap ForSchoolId(int schoolId)
        {
            SchoolMap current = Get(GetSchoolMapKey());
            if (current != null && current.SchoolId == schoolId)
            {
                return current;
            }

            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                SchoolMap map = key.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase) ? Get(key.Substring(Prefix.Length)) : null;
                if (map != null && map.SchoolId == schoolId)
                {
                    return map;
                }
            }
            return null;
        }

        private static SchoolMap Get(string key)
        {
            string value = string.IsNullOrEmpty(key) ? null : ConfigurationManager.AppSettings[Prefix + key];
            if (value == null)
            {
                return null;
            }

            string[] parts = value.Split(';');
            ConnectionStringSettings connection = ConfigurationManager.ConnectionStrings[Prefix + key];
            return new SchoolMap
            {
                Key = key,
                SchoolId = int.Parse(parts[0].Trim()),
                Location = parts.Length > 1 ? parts[1].Trim() : null,
                ConnectionString = connection == null ? null : connection.ConnectionString
            };
        }
    }
}
