using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nLog
{
    [DataContract(Namespace="")]
    public class SchoolLog 
    {
        private cEnum.LogTypeEnum _LogType;
        private string _LogName;
        private bool _Active;

        // the number 0=normal system logging, 1=detail logging
        public enum VerbosityLevels
        {
            Normal = 0,
            Detailed = 1
        };

        private VerbosityLevels _Verbosity;
         
        /// <summary>
        /// The type of the log.
        /// </summary>
        [DataMember]
        [DALColumn("log_type_id")]
        public cEnum.LogTypeEnum LogType
        {
            get { return _LogType; }
            set { _LogType = value; }
        }

        /// <summary>
        /// The short description of the log.
        /// </summary>
        [DALColumn("short_description")]
        [DataMember]
        public string LogName
        {
            get { return _LogName; }
            set { _LogName = value; }
        }

        [DALColumn("active")]
        [DataMember]
        public bool Active
        { get { return _Active; } set { _Active = value; } }

        [DataMember]
        [DALColumn("verbosity")]
        public VerbosityLevels Verbosity
        {
            get { return _Verbosity; }
            set { _Verbosity = value; }
        }

        /// <summary>
        /// Retrieves the log information from the SchoolLogs associated with the school identifier.
        /// </summary>
        public static List<SchoolLog> SchoolLogsGet(int schoolId)
        {
            var dr = ((IDbDataProviderForLogging)DbProviderFactory.GetDbProvider(schoolId)).SchoolLogsGet();
            return cCBO.FillList<SchoolLog>(dr);
        } // end SchoolLogsGet
    }
}
