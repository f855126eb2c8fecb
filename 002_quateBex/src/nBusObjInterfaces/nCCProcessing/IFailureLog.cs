/*
 * Holds a logged payment failure: six free XML text slots, a reason message and client IP,
 * optional links to an instance, transaction and Ps log, and card holder, last four, expiry and
 * IIN strings taken from a transaction response.
 */

namespace quateBex.nBusObjInterfaces.nCCProcessing
{
    public interface IFailureLog : IBaseObj
    {
        string XmlInfo1 { get; set; }
        string XmlInfo2 { get; set; }
        string XmlInfo3 { get; set; }
        string XmlInfo4 { get; set; }
        string XmlInfo5 { get; set; }
        string XmlInfo6 { get; set; }
        string ReasonMessage { get; set; }
        string ClientIPAddress { get; set; }
        int? InstanceId { get; set; }
        int? TransPK { get; set; }
        string TransRespCreditCardIIN { get; set; }
        string TransRespCreditCardHolder { get; set; }
        string TransRespCreditCardLast4 { get; set; }
        string TransRespCreditCardExpiry { get; set; }
        int? PsLogId { get; set; }
    }
}
