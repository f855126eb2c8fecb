/*
 * Reads a school's mobile log entries. Each MobileLog holds a description, log type, parameter
 * XML, school name and live URL, and DALColumn maps each of these to its column. The setters store
 * their values directly and never call MakeDirty.
 */
using System.Collections.Generic;
using quateBex;

namespace sellaRel.nMobile
{
    /// <summary>
    /// Mobile Logging
    /// </summary>
    public class MobileLog:BaseObj
    {
        private string _description;
        private clEnum.cEnum.LogTypeEnum _logtype;
        private string _parametersxml;
        private string _schoolname;
        private string _liveurl;

        #region "Properties"

        [DALColumn("log_desc")]
        public string Description { get { return this._description; } set { this._description = value; } }

        [DALColumn("log_type_id")]
        public clEnum.cEnum.LogTypeEnum LogType { get { return this._logtype; } set { this._logtype = value; } }

        [DALColumn("parameter_xml")]
        public string ParameterXml { get { return this._parametersxml; } set { this._parametersxml = value; } }

        [DALColumn("school_name")]
        public string SchoolName { get { return this._schoolname; } set { this._schoolname = value; } }

        [DALColumn("live_url")]
        public string LiveUrl { get { return this._liveurl; } set { this._liveurl = value; } }

        #endregion

        /// <summary>
        /// Get Mobile Logs
        /// </summary>
        /// <param name="schoolId">school database Id</param>
        /// <returns>a List of MobileLog objects</returns>
        public static List<MobileLog> MobileLogsGet(int schoolId)
        {
            // The school's provider is cast directly to IDbDataProviderForMobile, so a provider
            // that lacks that interface throws InvalidCastException here instead of yielding null.
            List<MobileLog> logCollect = cCBO.FillList<MobileLog>(((quateBex.nDalInterfaces.IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(schoolId)).MobileLogsGet());
            return logCollect;
        }


    }
}
