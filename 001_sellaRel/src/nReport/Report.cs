/*
 * Describes the reports available to a user and loads them for a school through cCBO.FillList over
 * that school's database provider.
 */
#region Using

using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using quateBex;

#endregion

namespace sellaRel.nReport
{
    [DataContract]
    public class Report : BaseObj
    {        
        [DataMember]
        [DALColumn("report_id")]
        public int id { get; set; }

        [DataMember]
        [DALColumn("report_name")]
        public string name { get; set; }

        /// <summary>
        /// Declares the same report_id and report_name columns as id and name, so each pair is
        /// mapped from one column under two property names.
        /// </summary>
        [DataMember]
        [DALColumn("report_id")]
        public int ReportId { get; set; }

        [DataMember]
        [DALColumn("report_name")]
        public string ReportName { get; set; }

        [DataMember]
        [DALColumn("report_type")]
        public int ReportType { get; set; }

        [DataMember]
        [DALColumn("custom")]
        public int Custom { get; set; }

        /// <summary>
        /// reportType may be null; it is passed to the provider unchanged together with userId.
        /// </summary>
        public static List<Report> ReportUserGet(int schoolId, int userId, int? reportType)
        {
            return cCBO.FillList<Report>(DbProviderFactory.GetDbProvider(schoolId).ReportUserGet(userId, reportType));
        }

        #region Constructors
        public Report() 
        {
        }
        #endregion
    }
}
