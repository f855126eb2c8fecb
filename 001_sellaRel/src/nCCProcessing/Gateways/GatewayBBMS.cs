/*
 * Sends one payment request for a school through the cBBPS client. GatewayBBMS is built with the
 * account and processing info, then ProcessPayment picks one of four calls from the IsRecurrence
 * and IsEFT flags. Recurring requests only store bank or card details and keep the returned token.
 * One-time requests charge the account, map the gateway's result code onto AcctInfo and write a
 * PaymentServiceLog row. Payment.ProcessCreditCard ignores the returned string and reads
 * AcctInfo.CCPTransComplete to decide success, so every path must set that flag.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Security.Principal;
using System.Web;
using System.Resources;
using System.Diagnostics.CodeAnalysis;

using sellaRel.nBlExceptions;
using quateBex.nDalInterfaces;

using clEnum = clEnum.cEnum;

using clCCProcessing.nUtils;
using clCCProcessing.nGateway;
using sellaRel.nTools;

namespace sellaRel.nCCProcessing.Gateways
{
    /// <summary>
    /// Processes payments using the BBMS gateway
    /// </summary>
    class GatewayBBMS : GatewayBase
    {
        #region Properties

        /// <summary>
        /// String builder to hold post string sent via HTTP
        /// </summary>
        private StringBuilder PostStr
        {
            // Returns _postStr, which starts out null; nothing shown here assigns it.
            get { return _postStr; }
        }
        private StringBuilder _postStr = null;
        
        /// <summary>
        /// Return data string from various API Post request
        /// </summary>
        public string ReturnInfo
        {
            // ReturnInfo, TransStatus, FailureReason, TransID and TransSuccess only expose their
            // backing fields; ProcessPayment reports through AcctInfo instead and never writes to
            // them.
            get { return _retInfo; }
        }
        private string _retInfo = string.Empty;

        /// <summary>
        /// Status of the transaction
        /// </summary>
        public string TransStatus
        {
            get { return _transStatus; }
        }
        private string _transStatus = string.Empty;

        /// <summary>
        /// Why a transaction failed
        /// </summary>
        public string FailureReason
        {
            get { return _transFailureReason; }
        }
        private string _transFailureReason = string.Empty;

        /// <summary>
        /// Transaction ID from the gateway
        /// </summary>
        public string TransID
        {
            get { return _transID; }
        }
        private string _transID = string.Empty;

        /// <summary>
        /// Did transaction complete with success or not
        /// </summary>
        public bool TransSuccess
        {
            get { return _transSuccess; }
        }
        private bool _transSuccess = false;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Class Constructor Override
        /// </summary>
        public GatewayBBMS(ref CCPAccountInfo _AcctInfo, CCPProcessingInfo _ProccInfo)
            : base(ref _AcctInfo, _ProccInfo)
        {
            // The same two objects also go to the GatewayBase constructor; these fields keep this
            // class's own references to them.
            AN_Acct_info = _AcctInfo;
            AN_Procc_info = _ProccInfo;
        }

        #endregion

        #region Private Fields
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        CCPAccountInfo AN_Acct_info;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        CCPProcessingInfo AN_Procc_info;

        #endregion
        /// <summary>
        /// Outcomes go into AcctInfo.CCPTransComplete, CCPTransResult, CCPTransID and PsLogId. The
        /// return value depends on the path: "Successful" for a stored token, the gateway's
        /// ResultText for a one-time charge, or a generic problem message when a recurring request
        /// gets no token.
        /// </summary>
        public string ProcessPayment(ref CCPAccountInfo AcctInfo, CCPProcessingInfo ProccInfo) {

            if (ProccInfo.IsRecurrence) {
                if (ProccInfo.IsEFT) {
                    // Each branch builds its own cBBPS for AcctInfo.SchoolId, so no client is
                    // shared between calls.
                    clCCProcessing.nUtils.cBBPS bbps = new clCCProcessing.nUtils.cBBPS(AcctInfo.SchoolId, 0);
                    clCCProcessing.nGateway.StoreDirectDebitAccountInfoRequest sddairReq = new clCCProcessing.nGateway.StoreDirectDebitAccountInfoRequest();
                    sddairReq.AccountHolder = ProccInfo.FirstName + " " + ProccInfo.LastName;
                    sddairReq.AccountNumber = ProccInfo.BankAccountNum;
                    sddairReq.RoutingNumber = ProccInfo.BankRoutingNum;

                    clCCProcessing.nGateway.StoreDirectDebitAccountInfoReply sddairRes = bbps.StoreDirectDebitAccountInfo(sddairReq);
                    // A null or empty AccountToken skips this block and falls through to the
                    // generic failure at the end of the method. A token that is not in GUID format
                    // makes the Guid constructor throw FormatException.
                    if (!String.IsNullOrEmpty(sddairRes.AccountToken)) {
                        // The token is kept on ProccInfo rather than AcctInfo. No CCPTransID is
                        // set on this path because nothing is charged.
                        ProccInfo.AccountToken = new System.Guid(sddairRes.AccountToken);
                        AcctInfo.CCPTransComplete = true;
                        AcctInfo.CCPTransResult = "Successful";
                        return AcctInfo.CCPTransResult;
                    }
                } else {
                    clCCProcessing.nUtils.cBBPS bbps = new clCCProcessing.nUtils.cBBPS(AcctInfo.SchoolId, 0);
                    clCCProcessing.nGateway.StoreCardInfoRequest sciReq = new clCCProcessing.nGateway.StoreCardInfoRequest();
                    sciReq.CardHolder = ProccInfo.FirstName + " " + ProccInfo.LastName;
                    sciReq.CardNumber = ProccInfo.CardNumber;
                    sciReq.ExpiryDate = new clCCProcessing.nGateway.FuzzyDate();
                    // Expects "MM/YY". For example, "07/25" splits into ["07","25"], giving Year
                    // 2025 and Month 7. Without a '/', strArr has one element and strArr[1]
                    // throws. A four-digit year such as "07/2025" becomes "202025", which is too
                    // large for Int16 and throws.
                    string[] strArr = ProccInfo.CardExpiration.Split(new char[] { '/' });
                    sciReq.ExpiryDate.Year = System.Convert.ToInt16("20" + strArr[1]);
                    sciReq.ExpiryDate.Month = System.Convert.ToInt16(strArr[0]);
                    sciReq.CardHolder = ProccInfo.FirstName + " " + ProccInfo.LastName;

                    clCCProcessing.nGateway.StoreCardInfoReply sciRes = bbps.StoreCardInfo(sciReq);
                    // Follows the same rules as the direct-debit token: an empty token reaches the
                    // generic failure, and a non-GUID token throws.
                    if (!String.IsNullOrEmpty(sciRes.CardToken)) {
                        ProccInfo.CardToken = new System.Guid(sciRes.CardToken);
                        AcctInfo.CCPTransComplete = true;
                        AcctInfo.CCPTransResult = "Successful";
                        return AcctInfo.CCPTransResult;
                    }
                }
            } else {
                if (ProccInfo.IsEFT) {
                    clCCProcessing.nUtils.cBBPS bbps = new clCCProcessing.nUtils.cBBPS(AcctInfo.SchoolId, 0);
                    // The amount is converted inside the initializer, so a ChargeAmount that
                    // Convert.ToDecimal rejects throws before any gateway call or log write.
                    clCCProcessing.nGateway.ProcessDirectDebitRequest pddReq = new clCCProcessing.nGateway.ProcessDirectDebitRequest() {
                        StreetAddress = ProccInfo.Address,
                        State = ProccInfo.State,
                        PostCode = ProccInfo.PostalCode,
                        City = ProccInfo.City,
                        MerchantAccountID = AcctInfo.CcpMerchantId,
                        RoutingNumber = ProccInfo.BankRoutingNum,
                        AccountNumber = ProccInfo.BankAccountNum,
                        FirstName = ProccInfo.FirstName,
                        LastName = ProccInfo.LastName,
                        Amount = System.Convert.ToDecimal(ProccInfo.ChargeAmount),
                        Comment = ProccInfo.ChargeComment,
                        AccountHolder = ProccInfo.FirstName + " " + ProccInfo.LastName
                    };

                    clCCProcessing.nGateway.ProcessDirectDebitReply pddRes = bbps.ProcessEFTasDirectDebit(pddReq);

                    // Success and Pending both count as complete, so a pending direct debit is
                    // reported as "Successful". Failure and every other code leave the transaction
                    // incomplete, with the gateway's text as the result. The TransactionID is
                    // copied in every case.
                    switch (pddRes.ResultCode) {
                        case ProcessingResultCode.Success:
                            AcctInfo.CCPTransID = pddRes.TransactionID.ToString();
                            AcctInfo.CCPTransComplete = true;
                            AcctInfo.CCPTransResult = "Successful";
                            break;
                        case ProcessingResultCode.Pending:
                            AcctInfo.CCPTransID = pddRes.TransactionID.ToString();
                            AcctInfo.CCPTransComplete = true;
                            AcctInfo.CCPTransResult = "Successful";
                            break;
                        case ProcessingResultCode.Failure:
                            AcctInfo.CCPTransComplete = false;
                            AcctInfo.CCPTransResult = pddRes.ResultText;
                            AcctInfo.CCPTransID = pddRes.TransactionID.ToString();
                            break;
                        default:
                            AcctInfo.CCPTransComplete = false;
                            AcctInfo.CCPTransResult = pddRes.ResultText;
                            AcctInfo.CCPTransID = pddRes.TransactionID.ToString();
                            break;
                    }

                    // The log row is written after the switch, so both successful and failed
                    // charges are logged. PaymentAmount is converted a second time from the same
                    // ChargeAmount.
                    PaymentServiceLog psLog = new PaymentServiceLog() {
                        school_id =  AcctInfo.SchoolId,
                        PaymentAmount = System.Convert.ToDecimal(ProccInfo.ChargeAmount),
                        FcCcpeSettingId = AcctInfo.FcCcpeSettingsID,
                        ResultTransactionId = pddRes.TransactionID,
                        ResultCode = pddRes.ResultCode.ToString(),
                        ResultText = pddRes.ResultText
                    };

                    // Follows the same order used by the other log objects in Payment:
                    // NotLoadedFromDb first, then Create.
                    psLog.NotLoadedFromDb();
                    // PaymentServiceLog.CreateObject stores this argument as last_modify_user_id,
                    // so the row records user 0. The id of the new row ends up in
                    // AcctInfo.PsLogId.
                    int pslogid = psLog.Create(0);
                    AcctInfo.PsLogId = pslogid;
                    // Returns the raw ResultText even when CCPTransResult was set to "Successful"
                    // above.
                    return pddRes.ResultText;
                } else {
                    clCCProcessing.nUtils.cBBPS bbps = new clCCProcessing.nUtils.cBBPS(AcctInfo.SchoolId, 0);
                    // ExpirationDate starts as an empty FuzzyDate here and is filled in below,
                    // after the initializer has created it.
                    clCCProcessing.nGateway.ProcessCardNotPresentRequest pcnp = new clCCProcessing.nGateway.ProcessCardNotPresentRequest() {
                        CardNumber = ProccInfo.CardNumber,
                        StreetAddress = ProccInfo.Address,
                        State = ProccInfo.State,
                        PostCode = ProccInfo.PostalCode,
                        ExpirationDate = new clCCProcessing.nGateway.FuzzyDate(),
                        City = ProccInfo.City,
                        CardCSC = ProccInfo.CardCCV,
                        CardHolder = ProccInfo.FirstName + " " + ProccInfo.LastName,
                        MerchantAccountID = AcctInfo.CcpMerchantId
                    };
                    // Parses the expiry the same way as the recurring card branch, with the same
                    // "MM/YY" requirement and the same exceptions.
                    string[] strArr = ProccInfo.CardExpiration.Split(new char[] { '/' });
                    pcnp.ExpirationDate.Year = System.Convert.ToInt16("20" + strArr[1]);
                    pcnp.ExpirationDate.Month = System.Convert.ToInt16(strArr[0]);
                    pcnp.Amount = System.Convert.ToDecimal(ProccInfo.ChargeAmount);
                    pcnp.Comment = ProccInfo.ChargeComment;
                    clCCProcessing.nGateway.ProcessCardNotPresentReply pcnpReply = bbps.ProcessSinglePayment(pcnp);

                    // Unlike the direct-debit switch, there is no Pending case, so a pending card
                    // result goes to default and leaves the transaction incomplete.
                    switch (pcnpReply.ResultCode) {
                        case ProcessingResultCode.Success:
                            AcctInfo.CCPTransID = pcnpReply.TransactionID.ToString();
                            AcctInfo.CCPTransComplete = true;
                            AcctInfo.CCPTransResult = "Successful";
                            break;
                        case ProcessingResultCode.Failure:
                            AcctInfo.CCPTransComplete = false;
                            AcctInfo.CCPTransResult = pcnpReply.ResultText;
                            AcctInfo.CCPTransID = pcnpReply.TransactionID.ToString();
                            break;
                        default:
                            AcctInfo.CCPTransComplete = false;
                            AcctInfo.CCPTransResult = pcnpReply.ResultText;
                            AcctInfo.CCPTransID = pcnpReply.TransactionID.ToString();
                            break;
                    }

                    // Every card charge that returns a reply is logged, whatever its result code.
                    PaymentServiceLog psLog = new PaymentServiceLog() {
                        school_id = AcctInfo.SchoolId,
                        PaymentAmount = System.Convert.ToDecimal(ProccInfo.ChargeAmount),
                        FcCcpeSettingId = AcctInfo.FcCcpeSettingsID,
                        ResultTransactionId = pcnpReply.TransactionID,
                        ResultCode = pcnpReply.ResultCode.ToString(),
                        ResultText = pcnpReply.ResultText
                    };

                    psLog.NotLoadedFromDb();
                    int pslogid = psLog.Create(0);
                    AcctInfo.PsLogId = pslogid;
                    // As in the direct-debit branch, the gateway text is returned, and
                    // ProcessCreditCard ignores it.
                    return pcnpReply.ResultText;
                }
            }

            // Reached only from the recurring branches, when the storage reply has an empty token.
            // No PaymentServiceLog row is written for these failures.
            AcctInfo.CCPTransComplete = false;
            string ret = "We had a problem with processing your payment.";
            AcctInfo.CCPTransResult = ret;
            return ret;
        }
    }
}
