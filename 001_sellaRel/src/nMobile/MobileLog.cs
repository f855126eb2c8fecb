/*
 * Represents one mobile log entry and loads a school's mobile logs through its database provider.
 * Each property maps to the column named in its DALColumn attribute, including the log type, which
 * is exposed as LogTypeEnum.
 */
using System.Collections.Generic;

using System.Runtime.Serialization;
using System.ServiceModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using clEnum;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.ServiceModel.Channels;
using System.Web.Hosting;
using DDay.iCal;







using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMobile;

using clEnum.cEnum;


namespace sellaRel.nMobile
{
    [DataContract]
    public class MobileLog : BaseObj
    {

        [DataMember]
        [DALColumn("log_desc")]
        public string Description { get; set; }

        [DataMember]
        [DALColumn("log_type_id")]
        public LogTypeEnum LogType { get; set; }

        [DataMember]
        [DALColumn("parameter_xml")]
        public string ParameterXml { get; set; }

        [DataMember]
        [DALColumn("school_name")]
        public string SchoolName { get; set; }

        [DataMember]
        [DALColumn("live_url")]
        public string LiveUrl { get; set; }


        /// <summary>
        /// Returns every log that the provider's MobileLogsGet yields for the school chosen by
        /// schoolId; nothing is filtered or reordered here.
        /// </summary>
        public static List<MobileLog> MobileLogsGet(int schoolId)
        {
            return FillList<MobileLog>(DbProviderFactory.GetDbProvider(schoolId).MobileLogsGet());
        }

    }
}
