/*
 * Holds one school's settings as read from the database and exposes the stored locale name as a
 * CultureInfo. SchoolParamsGet and NameFormatGet each log the action, run a different provider
 * query, and fill a single SchoolParams from the reader. The two loaders share this type but not
 * their query.
 */
using quateBex;
using System.Globalization;
using System.Data;

namespace sellaRel.nSchoolInfo
{
    public class SchoolParams
    {
        #region Properties

        private int _schoolId;
        /// <summary>
        /// SchoolId is read from the column "ID" rather than from a school-specific column name.
        /// </summary>
        [DALColumn("ID")]
        public int SchoolId
        {
            get { return _schoolId; }
            set { _schoolId = value; }
        }

        private string _schoolName;
        [DALColumn("school_name")]
        public string SchoolName
        {
            get { return _schoolName; }
            set { _schoolName = value; }
        }

        private string _timezone;
        [DALColumn("timezone")]
        public string Timezone
        {
            get { return _timezone; }
            set { _timezone = value; }
        }

        private string _defaultNameFormat;
        [DALColumn("default_name_format")]
        public string DefaultNameFormat
        {
            get {return _defaultNameFormat;}
            set { _defaultNameFormat = value; }
        }

        private string _nameFormat;
        [DALColumn("name_format")]
        public string NameFormat
        {
            get { return _nameFormat; }
            set { _nameFormat = value; }
        }

        private string _localeDescStr;
         [DALColumn("locale_description")]
        public string LocaleDescStr
        {
            get { return _localeDescStr; }
            set { _localeDescStr = value; }
        }
         /// <summary>
         /// A new CultureInfo is built on every read rather than cached. A null, empty or
         /// whitespace-only LocaleDescStr falls back to the current thread's culture, so " " yields
         /// CultureInfo.CurrentCulture. A non-blank name that is not a known culture makes the
         /// CultureInfo constructor throw CultureNotFoundException.
         /// </summary>
         public CultureInfo CurrentCultureInfo
         {
             get
             {
                 if (_localeDescStr != null && _localeDescStr.Trim().Length > 0)
                 {
                     return new CultureInfo(_localeDescStr);
                 }
                 else
                 {
                     return CultureInfo.CurrentCulture;
                 }
             }
         }

        [DALColumn("hours_from_server")]
        public int HoursFromServer { get; set; }
        
        #endregion

        #region Methods

        /// <summary>
        /// Gets the schools parameters
        /// </summary>
        /// <param name="schoolId">Schools ID</param>
        /// <param name="loggedInUserId">The ID of the user performing this operation</param>
        public static SchoolParams SchoolParamsGet(int schoolId, int loggedInUserId)
        {
            // The action is logged before the provider is asked for data, so the call is recorded
            // even if the query or the fill throws.
            cLogger.LogBLAction(schoolId, loggedInUserId, "SchoolParamsGet");
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).SchoolParamsMainView();
            var schoolParams = cCBO.FillType<SchoolParams>(rdr);
            return schoolParams;
        }

        /// <summary>
        /// Despite its name, this method returns a whole SchoolParams filled from the NameFormatGet
        /// query, not a format string. Callers read the properties that the query supplies.
        /// </summary>
        public static SchoolParams NameFormatGet(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "NameFormatGet");
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).NameFormatGet();
            var schoolParams = cCBO.FillType<SchoolParams>(rdr);
            return schoolParams;
        }

        #endregion
    }
}
