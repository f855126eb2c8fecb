/*
 * Reads a school's gateway settings into a CCPAccountInfo, sends a payment through the gateway
 * class chosen by those settings, and writes the outcome to the payment-service, transaction and
 * failure logs. CCPAccountInfo is the shared state: CCPAccountInfoGet fills the credentials and
 * gateway choice, the gateway object in ProcessCreditCard writes CCPTransComplete, CCPTransID and
 * result text back into it, and the log methods copy those values into their records.
 * PaymentServiceLogSave stores the new log id in PsLogId, so it has to run before
 * TransactionLogSave or FailureLogSave for their records to carry that id. FailureLogSave always
 * ends by throwing a cBLException for the caller to show, and ValidatePayment throws on the first
 * missing billing field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using sellaRel.nBlExceptions;
using sellaRel.nSchoolInfo;
using sellaRel.nTools;
using clCCProcessing.nPayment;
using clCCProcessing.nUtils;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nCCProcessing
{
    /// <summary>
    /// Holds only static methods and keeps no state of its own; everything passes between calls in
    /// CCPAccountInfo and CCPProcessingInfo.
    /// </summary>
    public class Payment
    {
        /// <summary>
        /// Returns a CCPAccountInfo carrying only SchoolId when no active row comes back, because
        /// CCPEnabled is set to true only inside the active-row branch; callers can test it before
        /// calling ProcessCreditCard. Every active row overwrites the fields read before it, so
        /// with several active rows the last one read wins.
        /// </summary>
        public static CCPAccountInfo CCPAccountInfoGet(int schoolId, int categoryId, int pk)
        {
            var ccpAcctInfo = new CCPAccountInfo();
            ccpAcctInfo.SchoolId = schoolId;

            // The reader comes from the provider for this school and is disposed when the block
            // ends, including when a conversion, decryption or Guid parse below throws.
            using (var dr = DbProviderFactory.GetDbProvider(schoolId).GatewayAccountGet(categoryId, pk))
            {
                while (dr.Read())
                {
                    // Rows whose active_ind is null or false are skipped entirely, so none of
                    // their columns reach the result.
                    if (!DBNull.Value.Equals(dr["active_ind"]) && Convert.ToBoolean(dr["active_ind"]))
                    {
                        ccpAcctInfo.CCPEnabled = true;

                        //set acct-info
                        if (!DBNull.Value.Equals(dr["id"]))
                            ccpAcctInfo.FcCcpeSettingsID = Convert.ToInt32(dr["id"]);

                        // Gateway must be set from this row before account_pwd is read below,
                        // since the PAYPAL branch tests it; gateway_id is read twice, once as the
                        // enum and once as the plain int GatewayId.
                        if (!DBNull.Value.Equals(dr["gateway_id"]))
                            ccpAcctInfo.Gateway =
                                (clEnum.cEnum.CCGatewayEnum) Convert.ToInt32(dr["gateway_id"]);

                        if (!DBNull.Value.Equals(dr["gateway"]))
                            ccpAcctInfo.GatewayName = dr["gateway"].ToString().Trim();

                        if (!DBNull.Value.Equals(dr["gateway_id"]))
                            ccpAcctInfo.GatewayId = Convert.ToInt32(dr["gateway_id"]);

                        if (!DBNull.Value.Equals(dr["instance_id"]))
                            ccpAcctInfo.GatewayInstanceId = Convert.ToInt32(dr["instance_id"]);

                        if (!DBNull.Value.Equals(dr["recurrence_activated"]))
                            ccpAcctInfo.RecurrenceActivated = Convert.ToBoolean(dr["recurrence_activated"]);

                        // A null account_num yields an empty string rather than null, and the same
                        // holds for account_pwd; other null columns leave the property at whatever
                        // the new object held.
                        if (!DBNull.Value.Equals(dr["account_num"]))
                            ccpAcctInfo.CCPAcctNumber =
                                cEncryption.DecryptTripleDES(dr["account_num"].ToString().Trim());
                        else
                            ccpAcctInfo.CCPAcctNumber = "";


                        if (!DBNull.Value.Equals(dr["account_pwd"]))
                        {
                            //account_pwd is an xml blob... parse it for the correct PayPal user/signature
                            if (ccpAcctInfo.Gateway == clEnum.cEnum.CCGatewayEnum.PAYPAL)
                            {
                                // For PAYPAL the column text is parsed as XML directly, and only
                                // the two inner values, pwd and sig, are each passed through
                                // DecryptTripleDES on their own.
                                SortedList<string, string> pPwdSig =
                                    GetPayPalPwdSig(dr["account_pwd"].ToString().Trim());
                                ccpAcctInfo.CCPAcctPassword =
                                    cEncryption.DecryptTripleDES(pPwdSig["pwd"]);
                                ccpAcctInfo.CCPAcctSignature =
                                    cEncryption.DecryptTripleDES(pPwdSig["sig"]);
                            }
                            else
                            {
                                // Every other gateway stores one value that is decrypted whole,
                                // and CCPAcctSignature is not assigned on this path.
                                ccpAcctInfo.CCPAcctPassword =
                                    cEncryption.DecryptTripleDES(dr["account_pwd"].ToString().Trim());
                            }
                        }
                        else
                            ccpAcctInfo.CCPAcctPassword = "";

                        if (!DBNull.Value.Equals(dr["recurring_group_id"]))
                            ccpAcctInfo.RecurringGroupId = dr["recurring_group_id"].ToString().Trim();

                        if (!DBNull.Value.Equals(dr["api_key"]))
                            ccpAcctInfo.CCPApiKey = dr["api_key"].ToString().Trim();

                        // new Guid throws FormatException if the trimmed text is not in a GUID
                        // format, which ends the whole read instead of returning partial settings.
                        if (!DBNull.Value.Equals(dr["merchant_account_identifier"]))
                            ccpAcctInfo.CcpMerchantId = new Guid(dr["merchant_account_identifier"].ToString().Trim());
                    } //gATEWAY IS ACTIVE
                } //WHILE LOOP
            }
            return ccpAcctInfo;
        }

        /// <summary>
        /// Returns the still-encrypted pwd and sig values from the PAYPAL account_pwd XML under the
        /// keys "pwd" and "sig". The text must be well-formed XML with a data root holding both
        /// child elements; LoadXml throws on malformed text.
        /// </summary>
        public static SortedList<string, string> GetPayPalPwdSig(string ppXml)
        {
            var pPwdSig = new SortedList<string, string>();
            var xd = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the text are not fetched
            // during LoadXml.
            xd.XmlResolver = null;
            xd.LoadXml(ppXml);

            pPwdSig.Add("pwd", xd.SelectSingleNode("data/pwd").InnerText);
            pPwdSig.Add("sig", xd.SelectSingleNode("data/sig").InnerText);

            xd = null;

            return pPwdSig;
        }

        /// <summary>
        /// Only acts when TransPK is positive: TransPK 1234 with CustSKU "AB" gives InvoiceNum
        /// "1234-AB", and ChargeComment "Tuition" becomes "Tuition(1234)"; a null or empty CustSKU
        /// gives just "1234". Calling it twice appends the TransPK to the comment a second time.
        /// </summary>
        private static void BuildInvoiceNum(ref CCPProcessingInfo pCCPProcInfo)
        {
            if (pCCPProcInfo.TransPK > 0)
            {
                //build invoice-num and description from TransPk and CustSKU (if exists.)    
                pCCPProcInfo.InvoiceNum = pCCPProcInfo.TransPK.ToString();
                if (pCCPProcInfo.CustSKU != null && pCCPProcInfo.CustSKU.Length > 0)
                    pCCPProcInfo.InvoiceNum = pCCPProcInfo.InvoiceNum + "-" + pCCPProcInfo.CustSKU;

                pCCPProcInfo.ChargeComment = pCCPProcInfo.ChargeComment + "(" + pCCPProcInfo.TransPK + ")";
            }
        }

        ///------------------------------------------------------------------------
        /// <summary>
        /// Main handling for procession the credit card; 
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="ccpAcctInfo"></param>
        /// <param name="ccpProcInfo"></param>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        ///------------------------------------------------------------------------
        public static bool ProcessCreditCard(int categoryId, ref CCPAccountInfo ccpAcctInfo, ref CCPProcessingInfo ccpProcInfo, int? schoolId)
        {
            // Stays false, and nothing is sent, when processing is disabled, when the payment type
            // is check, saccount or pickup, or when the gateway matches no case below; otherwise
            // the result is the CCPTransComplete value the gateway object leaves in ccpAcctInfo.
            var success = false;

            try
            {
                //start processing if cc-processing-enabled for this SchoolId
                if (ccpAcctInfo.CCPEnabled && ccpProcInfo.PaymentType != "check" && ccpProcInfo.PaymentType != "saccount" && ccpProcInfo.PaymentType != "pickup")
                {
                    // BBMS payments are passed on without the CleanCCPProcessingInfoItems pass
                    // that every other gateway gets.
                    if (ccpAcctInfo.Gateway != cEnum.CCGatewayEnum.BBMS)
                    {
                        //strip leading and trailing spaces from form-posting properties...
                        cCCUtils.CleanCCPProcessingInfoItems(ref ccpProcInfo);
                    }

                    //build invoice-num..
                    BuildInvoiceNum(ref ccpProcInfo);

                    //make CCP-Call
                    switch (ccpAcctInfo.Gateway)
                    {
                        // IATS, AUTHNET and NETMERCHANTS receive ccpProcInfo only through their
                        // constructors, while SAGE, PAYPAL and BBMS also get it again in
                        // ProcessPayment; each writes its outcome into ccpAcctInfo, which is
                        // passed by ref so the caller sees it.
                        case cEnum.CCGatewayEnum.IATS:
                        {
                            var paymentIat = new cPaymentIats(ref ccpAcctInfo, ccpProcInfo);
                            paymentIat.ProcessPayment(ref ccpAcctInfo);
                            success = ccpAcctInfo.CCPTransComplete;
                            paymentIat = null;
                        }
                            break;

                        case cEnum.CCGatewayEnum.AUTHNET:
                        {
                            var paymentAuthNet = new cPaymentAuthNet(ref ccpAcctInfo, ccpProcInfo);
                            paymentAuthNet.ProcessPayment(ref ccpAcctInfo);   
                            success = ccpAcctInfo.CCPTransComplete;
                            paymentAuthNet = null;
                        }
                            break;

                        case cEnum.CCGatewayEnum.NETMERCHANTS:
                        {
                            var paymentNetMerchants = new cPaymentNetMerchants(ref ccpAcctInfo, ccpProcInfo);
                            paymentNetMerchants.ProcessPayment(ref ccpAcctInfo);
                            success = ccpAcctInfo.CCPTransComplete;
                            paymentNetMerchants = null;
                        }
                            break;

                        case cEnum.CCGatewayEnum.SAGE:
                        {
                            var paymentSage = new cPaymentSage(ref ccpAcctInfo, ccpProcInfo);
                            paymentSage.ProcessPayment(ref ccpAcctInfo, ccpProcInfo);
                            success = ccpAcctInfo.CCPTransComplete;
                            paymentSage = null;
                        }
                            break;

                        case cEnum.CCGatewayEnum.PAYPAL:
                        {
                            var paymentPayPal = new cPaymentPayPal(ref ccpAcctInfo, ccpProcInfo);
                            //if schoolId is passed in then use the school's country code
                            if (schoolId != null)
                            {
                                // LocaleDescStr must contain a '-': the part after it is taken as
                                // the country code, so a value such as "en-US" sends "US". An
                                // empty second part, or a null schoolId, leaves CountryCode
                                // untouched.
                                var locale = SchoolParams.SchoolParamsGet(schoolId.Value, 0);
                                var schlCountryStateArr = locale.LocaleDescStr.Split('-');
                                var schlCountryCode = schlCountryStateArr[1];
                                if (schlCountryCode != null && schlCountryCode.Length > 0)
                                    paymentPayPal.CountryCode = schlCountryCode;
                            }

                            paymentPayPal.ProcessPayment(ref ccpAcctInfo, ccpProcInfo);
                            success = ccpAcctInfo.CCPTransComplete;
                            paymentPayPal = null;
                        }
                            break;

                        case cEnum.CCGatewayEnum.BBMS:
                        {
                            var paymentBbms = new Gateways.GatewayBBMS(ref ccpAcctInfo, ccpProcInfo);
                            paymentBbms.ProcessPayment(ref ccpAcctInfo, ccpProcInfo);
                            success = ccpAcctInfo.CCPTransComplete;
                            paymentBbms = null;
                        }
                            break;
                    } //END CCP CALL
                } //END OF CCPENABLE
            }
            catch (Exception)
            {
                // The bare throw rethrows the original exception with its stack trace, so callers
                // see the gateway's own error rather than a false return.
                success = false;
                throw;
            }

            return success;
        }

        ///------------------------------------------------------------------------
        /// <summary>
        /// when a credit-card transaction successfully completes, a record should be
        /// inserted into the transaction log; this routine uses the TransactionLog
        /// object to Create() a record.
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="ccpAcctInfo"></param>
        /// <param name="ccpProcInfo"></param>
        /// <param name="clientIPAddress"></param>
        ///------------------------------------------------------------------------
        public static void TransactionLogSave(int categoryId, int schoolId, int loggedInUserId, CCPAccountInfo ccpAcctInfo, CCPProcessingInfo ccpProcInfo, string clientIPAddress)
        {
            // Called after a successful charge; PsLogId comes from ccpAcctInfo, so
            // PaymentServiceLogSave must have run first for this record to link to the
            // payment-service log. TransactionDate and PaymentHandledDate come from two separate
            // SchoolServerDateGet calls.
            var objT = new TransactionLog
            {
                InstanceId = ccpAcctInfo.GatewayInstanceId,                                         //instance_id,

                TransactionPk = ccpProcInfo.TransPK,
                TransactionFirstName = ccpProcInfo.FirstName,                                       //first_name,
                TransactionLastName = ccpProcInfo.LastName,                                         //last_name,

                TransactionDate = SchoolServerDate.SchoolServerDateGet(schoolId, loggedInUserId),   //trans_dt, 

                TransactionId = ccpAcctInfo.CCPTransID,                                             //result_transaction_id
                TransactionResult = ccpAcctInfo.CCPTransResult,                                     //result_text

                ChargeAmount = ccpProcInfo.ChargeAmount,                    //trans_amount,     
                ChargeComment = ccpProcInfo.ChargeComment,                  //trans_comment,    

                PaymentHandledDate = SchoolServerDate.SchoolServerDateGet(schoolId, loggedInUserId),   //handled_dt,
                ClientIPAddress = clientIPAddress,                          //client_ip_address,       
                school_id = schoolId,

                last_modify_user_id = loggedInUserId,
                PsLogId = ccpAcctInfo.PsLogId,
                PsRecurringPaymentId = ccpAcctInfo.PsRecurringPaymentId
            };

            // The object is passed through NotLoadedFromDb before Create, the same pair every log
            // save in this file uses; unlike PaymentServiceLogSave, the key Create produces is not
            // kept here.
            objT.NotLoadedFromDb();
            objT.Create(loggedInUserId);   //set key to insert-id    
        }

        ///------------------------------------------------------------------------
        /// <summary>
        /// when a credit-card transaction fails, a record should be inserted into the
        /// failure log; this routine uses the FailureLog object and calls the 
        /// Create() routine. 
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="ccpAcctInfo"></param>
        /// <param name="ccpProcInfo"></param>
        /// <param name="clientIPAddress"></param>
        /// <param name="xmlInfo1"></param>
        ///------------------------------------------------------------------------
        public static void FailureLogSave(int categoryId, int schoolId, int loggedInUserId, CCPAccountInfo ccpAcctInfo, CCPProcessingInfo ccpProcInfo, string clientIPAddress, string xmlInfo1, string xmlInfo2, string xmlInfo3, string xmlInfo4, string xmlInfo5, string xmlInfo6, int? TransPk)
        {
            // The six XmlInfo strings are stored as given with no parsing, and ReasonMessage takes
            // the gateway's CCPTransResult.
            var objF = new FailureLog
            {
                InstanceId = ccpAcctInfo.GatewayInstanceId,                 //instance_id,          
                ReasonMessage = ccpAcctInfo.CCPTransResult,                 //reason_disp,       
                ClientIPAddress = clientIPAddress,                          //client_ip_address,        
                school_id = schoolId,
                last_modify_user_id = loggedInUserId,
                XmlInfo1 = xmlInfo1,
                XmlInfo2 = xmlInfo2,
                XmlInfo3 = xmlInfo3,
                XmlInfo4 = xmlInfo4,
                XmlInfo5 = xmlInfo5,
                XmlInfo6 = xmlInfo6,
                PsLogId = ccpAcctInfo.PsLogId
            };

            // The failure row is created before the exception below, because this method never
            // returns normally.
            objF.NotLoadedFromDb();
            objF.Create(loggedInUserId);   //set key to insert-id       

            //if is_eft is true, raise the transaction message; else the credit card message
            if (ccpProcInfo.IsEFT)
                throw new cBLException("Your transaction cannot be processed at this time, please try again or contact the school for further information.", ExceptionCode.NoSearchResult);
            else
                throw new cBLException("Your credit card cannot be processed at this time, please try again or contact the school for further information.", ExceptionCode.NoSearchResult);
        }

        public static void PaymentServiceLogSave(int schoolId, int loggedInUserId, ref CCPAccountInfo ccpAcctInfo, CCPProcessingInfo ccpProcInfo)
        {

            Guid transactionId;

            // A CCPTransID that is null or not in a GUID format is stored as Guid.Empty instead of
            // failing the save.
            if (!Guid.TryParse(ccpAcctInfo.CCPTransID, out transactionId))
            {
                transactionId = Guid.Empty;
            }

            // school_id comes from ccpAcctInfo.SchoolId, not the schoolId parameter, and
            // PaymentServiceLog.CreateObject uses it to pick the database provider;
            // CCPAccountInfoGet sets that value, so the two match when the account info came from
            // there.
            var objP = new PaymentServiceLog
            {
                school_id = ccpAcctInfo.SchoolId,
                PaymentAmount = Convert.ToDecimal(ccpProcInfo.ChargeAmount),   
                FcCcpeSettingId = ccpAcctInfo.FcCcpeSettingsID,                                 //fc_ccpe_settings_id,
                AppID = (int) ccpProcInfo.AppCategoryEnum,                                      //app_id,
                TransPK = ccpProcInfo.TransPK,                                                  //trans_pk,

                GatewayIndexId = ccpAcctInfo.GatewayInstanceId,                                 //instance_id,             

                LogTypeId = 1, //see cs_ccp_payment_service_log_type table

                ResultTransactionId = transactionId,                                            //result_transaction_id                        
                ResultCode = ccpAcctInfo.CCPTransResultCode,
                ResultText = ccpAcctInfo.CCPTransResultText
            };

            objP.NotLoadedFromDb();
            // Create's return value is the new log id; writing it back through the ref parameter
            // lets a later TransactionLogSave or FailureLogSave copy it as PsLogId.
            var logId = objP.Create(loggedInUserId);   //set key to insert-id    
            ccpAcctInfo.PsLogId = logId;
        }

        /// <summary>
        /// Checks the fields in a fixed order and throws on the first one that is null or empty, so
        /// only one message reaches the user at a time; whitespace-only values pass. The Zip
        /// message covers PostalCode.
        /// </summary>
        public static void ValidatePayment(CCPProcessingInfo paymentInfo)
        {
            if (string.IsNullOrEmpty(paymentInfo.FirstName))
            {
                throw new cBLException("First Name is Required", ExceptionCode.Required);
            }
            if (string.IsNullOrEmpty(paymentInfo.LastName))
            {
                throw new cBLException("Last Name is Required", ExceptionCode.Required);
            }
            if (string.IsNullOrEmpty(paymentInfo.Address))
            {
                throw new cBLException("Address is Required", ExceptionCode.Required);
            }
            if (string.IsNullOrEmpty(paymentInfo.City))
            {
                throw new cBLException("City is Required", ExceptionCode.Required);
            }
            if (string.IsNullOrEmpty(paymentInfo.State))
            {
                throw new cBLException("State is Required", ExceptionCode.Required);
            }
            if (string.IsNullOrEmpty(paymentInfo.PostalCode))
            {
                throw new cBLException("Zip is Required", ExceptionCode.Required);
            }
        }
    } //Payment
}
