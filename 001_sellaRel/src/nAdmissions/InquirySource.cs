/*
 * Describes one source of an admissions inquiry, mapping each stored field to a result column with
 * DALColumn and exposing them for DataContract serialization; PodiumInquiry alone is derived
 * rather than mapped.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using Newtonsoft.Json;
using quateBex.nDalInterfaces;
using clEnum;
using nBusObjInterfaces = quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class InquirySource: BaseObj, nBusObjInterfaces.IInquirySource
    {
        #region Properties
        [DALColumn("inquiry_source_id")]
        [DataMember]
        public int? InquirySourceId { get; set; }

        [DALColumn("short_description")]
        [DataMember]
        public string Name { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int? SortOrder { get; set; }

        [DALColumn("web_ind")]
        [DataMember]
        public bool? WebInd { get; set; }

        [DALColumn("request_date")]
        [DataMember]
        public DateTime? RequestDate { get; set; }

        [DALColumn("application_request_id")]
        [DataMember]
        public int? AppRequestId { get; set; }

        [DALColumn("oa_form_id")]
        [DataMember]
        public int? FormId { get; set; }

        [DALColumn("onBoard_inquiry")]
        [DataMember]
        public bool OnBoardInquiry { get; set; }

        /// <summary>
        /// Computed on each read and never stored: true only when AppRequestId has a value and
        /// OnBoardInquiry is false. For example AppRequestId 12 with OnBoardInquiry false gives
        /// true, while a null AppRequestId gives false whatever OnBoardInquiry holds.
        /// </summary>
        [DataMember]
        public bool PodiumInquiry
        {
            get
            {
                return this.AppRequestId.HasValue && !OnBoardInquiry;
            }
        }

        [DALColumn("entering_year")]
        [DataMember]
        public string EnteringYear { get; set; }
        #endregion
    }
}
