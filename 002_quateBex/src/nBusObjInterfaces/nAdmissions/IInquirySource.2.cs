/*
 * An inquiry source with a name, sort order, web flag, request date, form and app request ids, and
 * entering year. PodiumInquiry is read-only, beside the settable OnBoardInquiry.
 */
using quateBex.nBusObjInterfaces;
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
    bool PodiumInquiry { get; }
    string EnteringYear { get; set; }
  }
}
