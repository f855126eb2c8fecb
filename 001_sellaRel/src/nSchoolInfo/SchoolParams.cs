/*
 * Holds a school's settings (name, time zone, name formats, locale and hour offset), read through
 * the school-info data provider. Two lookups fill this same type from different queries: the main
 * settings view and a name-format query. CurrentCultureInfo is worked out from the locale text on
 * every read rather than stored.
 */
using nTools = sellaRel.nTools;

using System;
using quateBex;
using sellaRel.nBlExceptions;
using System.Web;
using System.Data;
using clEnum;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using timeZ = System.TimeZoneInfo;
using quateBex.nDalInterfaces;
using System.Globalization;

namespace sellaRel.nSchoolInfo
{
    #region CLASS: SchoolParams

    [DataContract()]
    public class SchoolParams
    {
        #region Member Variables
        [DALColumn("ID")]
        [DataMember]
        public int SchoolId { get; set; }

        [DataMember]
        [DALColumn("school_name")]
        public string SchoolName { get; set; }

        [DataMember]
        [DALColumn("timezone")]
        public string Timezone { get; set; }

        [DALColumn("default_name_format")]
        [DataMember]
        public string DefaultNameFormat { get; set; }

        [DALColumn("name_format")]
        [DataMember]
        public string NameFormat { get; set; }

        [DALColumn("locale_description")]
        [DataMember]
        public string LocaleDescStr { get; set; }

        /// <summary>
        /// A null, empty or all-space locale falls back to the thread's current culture. Any other
        /// text goes to the CultureInfo constructor, which throws CultureNotFoundException for a
        /// name it does not know, so a bad locale string fails on every read of this property.
        /// </summary>
        [DataMember]
        public System.Globalization.CultureInfo CurrentCultureInfo
        {
            get
            {
                if (LocaleDescStr != null && LocaleDescStr.Trim().Length > 0)
                {
                    return new System.Globalization.CultureInfo(LocaleDescStr);
                }
                return System.Globalization.CultureInfo.CurrentCulture;
            }
        }

        [DALColumn("hours_from_server")]
        [DataMember]
        public int HoursFromServer { get; set; }
        #endregion

        #region Static
        public static SchoolParams SchoolParamsGet(int schoolId, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).SchoolParamsMainView();
            SchoolParams sp = cCBO.FillType<SchoolParams>(reader);

            return sp;
        }

        /// <summary>
        /// This uses the name-format query instead of the main view, but the result is the same
        /// type that SchoolParamsGet returns.
        /// </summary>
        public static SchoolParams NameFormatGet(int schoolId, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).NameFormatGet();
            SchoolParams sp = cCBO.FillType<SchoolParams>(reader);

            return sp;
        }

        #endregion
    }
    #endregion
}
