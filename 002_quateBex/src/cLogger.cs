/*
 * Supplies the version string reported with logs. The static constructor reads the
 * api_version_string app setting once, before first use, and falls back to fixed text when the
 * setting is absent or empty.
 */
using System.Configuration;

namespace quateBex {
    public static class cLogger {
        public static string ApiVersion {
            get { return _version; }
        }

        public const int NO_MOD_USER_ID = 0;
        public const int NO_SCHOOL_ID = 0;

        static cLogger() {
            InitVersionInfoForLogging();
        }

        internal static void InitVersionInfoForLogging() {

            if( ConfigurationManager.AppSettings["api_version_string"] != null ){
                _version = ConfigurationManager.AppSettings["api_version_string"];
            }

            if( string.IsNullOrEmpty( ApiVersion ) ) {
                _version = "Unspecified version";
            }
        }

        private static string _version;
    }
}
