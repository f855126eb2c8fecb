/*
 * Contract for an inquiry source record. It holds a name, sort order and web flag, a request date,
 * app request and form ids, an entering year and inquiry flags.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IInquirySource : IBaseObj
    {

        int? InquirySourceId { get; set; }
        string Name { get; set; }
        int? SortOrder { get; set; }
        bool? WebInd { get; set; }
        DateTime? RequestDate { get; set; }
        int? AppRequestId { get; set; }
        int? FormId { get; set; }
        bool OnBoardInquiry { get; set; }
        /// <summary>
        /// PodiumInquiry has only a getter, so unlike OnBoardInquiry it cannot be set through this
        /// contract.
        /// </summary>
        bool PodiumInquiry { get; }
        string EnteringYear { get; set; }
      
    }

}
