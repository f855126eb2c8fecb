using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Diagnostics.CodeAnalysis;

using clCCProcessing.nUtils;
using clCCProcessing.nPayment;
using quateBex;

using sellaRel.nBlExceptions;
using sellaRel.nLogger;
using sellaRel.nTools;
using quateBex.nDalExceptions;
using quateBex.nDalFactory;
using quateBex.nDalInterfaces;
using clEnum = clEnum.cEnum;

namespace sellaRel.nCCProcessing
{
    public class Payment : BaseObj
    {        
        /// <summary>
        /// Function will return credit card processing account information for a given school for a given category
        /// The Category is the relationship between the organization and the school. This relationship is the
        /// most specific and will be attempted to retrieve first, it can be used to find specific account information.
        /// The group level is the second least specific for retrieving cc processing account information.
        /// Institution is the least specific it is at the highest group level
        /// </summary>
        /// <param name="schoolId" type="integer">
        ///     <para>
        ///         School to check, or a shared corporate group. All schools belong to one or no other corporate group.
        ///     </para>
        /// </param>
        /// <param name="categoryId" type="integer">
        ///     <para>
        ///         The category of account information you want to retrieve, Institution, Group, Or Organization.
        ///     </para>
        /// </param>
        /// <param name="pk" type="integer">
        ///     <para>
        ///         Primary key either Institution_id, Corp_Parent or Org_ID.
        ///     </para>
        /// </param>
        public static CCPAccountInfo CCPAccountInfoGet(int schoolId, int categoryId, int pk)
        {
            CCPAccountInfo acctInfo = new CCPAccountInfo();
            acctInfo.SchoolId = schoolId;
            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).GatewayAccountGet(categoryId, pk))
            {
                while (dr.Read())
                {
                    if (!DBNull.Value.Equals(dr["active_ind"]))
                    {
                        if (Convert.ToBoolean(dr["active_ind"]) == true)
                        {
                            acctInfo.CCPEnabled = true;

                            if (!DBNull.Value.Equals(dr["gateway_id"]))
                                acctInfo.Gateway = (clEnum.CCGatewayEnum)Convert.ToInt32(dr["gateway_id"]);

                            // added GatewayName for backwards compat with the Login and Update functions.
                            if (!DBNull.Value.Equals(dr["gateway"]))
                                acctInfo.GatewayName = dr["gateway"].ToString().Trim();
                            if (!DBNull.Value.Equals(dr["gateway_id"]))
                                acctInfo.GatewayId = Convert.ToInt32(dr["gateway_id"]);
                            if (!DBNull.Value.Equals(dr["instance_id"]))
                                acctInfo.GatewayInstanceId = Convert.ToInt32(dr["instance_id"]);
                            if (!DBNull.Value.Equals(dr["recurrence_activated"]))
                                acctInfo.RecurrenceActivated = Convert.ToBoolean(dr["recurrence_activated"]);
                            if (!DBNull.Value.Equals(dr["account_num"]))
                            {
                                acctInfo.CCPAcctNumber = cEncryption.DecryptTripleDES(dr["account_num"].ToString().Trim());
                            }
                            else
                            {
                                acctInfo.CCPAcctNumber = "";
                            }

                            if (!DBNull.Value.Equals(dr["account_pwd"]))
                            {
                                if (acctInfo.Gateway == clEnum.CCGatewayEnum.PayPal)
                                {
                                    SortedList<string, string> ppSl = GetPayPalPwdSig(dr["account_pwd"].ToString().Trim());

                                    acctInfo.CCPAcctPassword = cEncryption.DecryptTripleDES(ppSl["pwd"]);
                                    acctInfo.CCPAcctSignature = cEncryption.DecryptTripleDES(ppSl["sig"]);
                                }
                                else
                                {
                                    acctInfo.CCPAcctPassword = cEncryption.DecryptTripleDES(dr["account_pwd"].ToString().Trim());
                                }
                            }
                            else
                            {
                                acctInfo.CCPAcctPassword = "";
                            }

                            if (!DBNull.Value.Equals(dr["recurring_group_id"])) acctInfo.RecurringGroupId = dr["recurring_group_id"].ToString().Trim();
                            if (!DBNull.Value.Equals(dr["merchant_account_identifier"]))
                            {
                                acctInfo.CcpMerchantId = new System.Guid(dr["merchant_account_identifier"].ToString().Trim());
                            }
                        }
                    }
                }
            }

            return acctInfo;
        }

        public static SortedList<string, string> GetPayPalPwdSig(string ppXml)
        {
            SortedList<string, string> sortList = new SortedList<string, string>();
            // Here we should parse the ppXml.  These need to be saved as 2 separate things in the ccProc algorithm
            // so we should tell ccProc what part of the password col is the paypal password, and what part is paypal signature
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.LoadXml(ppXml);
            sortList.Add("pwd", xDoc.SelectSingleNode("data/pwd").InnerText);
            sortList.Add("sig", xDoc.SelectSingleNode("data/sig").InnerText);
            xDoc = null;
            return sortList;
        }

        /// <summary>
        /// If you're going to concatenate invoice numbers with school number (fundraising)
        /// you must do it only at the last possible moment. call this function right before
        /// you give the transaction to the payment gateway only, otherwise your are at risk
        /// for stamping the invoice in multiple places
        ///
        /// ccProc.ChargeComment will show the exact invoice that was entered
        /// </summary>
        /// <param name="pCCPProcInfo"></param>
        private static void BuildInvoiceNum(ref CCPProcessingInfo pCCPProcInfo)
        {
            // build invoice num
            if (pCCPProcInfo.TransPK > 0)
            {
                pCCPProcInfo.InvoiceNum = pCCPProcInfo.TransPK.ToString();
                if (pCCPProcInfo.CustSKU != null && pCCPProcInfo.CustSKU.Length > 0)
                {
                    pCCPProcInfo.InvoiceNum += "-" + pCCPProcInfo.CustSKU;
                }
                pCCPProcInfo.ChargeComment += "(" + pCCPProcInfo.TransPK + ")";
            }
        }

        /// <summary>
        /// ProcessCreditCard(...)
        /// </summary>
        /// <returns></returns>
        public static bool ProcessCreditCard(int categoryId, ref CCPAccountInfo ccpAcctInfo, ref CCPProcessingInfo ccpProcInfo, int? schoolId)
        {
            bool success = true;

            try
            {
                if (ccpAcctInfo.CCPEnabled &&
                    ccpProcInfo.PaymentType != "check" &&
                    ccpProcInfo.PaymentType != "saccount" &&
                    ccpProcInfo.PaymentType != "pickup")
                {
                    // clean-up all string members that work with credit card data
                    cCCUtils.CleanCCPProcessingInfoItems(ref ccpProcInfo);

                    // modify email, sku to be associated with the transaction
                    BuildInvoiceNum(ref ccpProcInfo);

                    switch (ccpAcctInfo.Gateway)
                    {
                        case clEnum.CCGatewayEnum.Iats:
                            cPaymentIats ccProcIats = new cPaymentIats(ref ccpAcctInfo, ccpProcInfo);
                            ccProcIats.ProcessPayment(ref ccpAcctInfo);
                            success = (bool)ccpAcctInfo.CCPTransComplete;
                            ccProcIats = null;
                            break;
                        case clEnum.CCGatewayEnum.AuthorizeNet:
                            cPaymentAuthNet ccProcAuthNet = new cPaymentAuthNet(ref ccpAcctInfo, ccpProcInfo);
                            ccProcAuthNet.ProcessPayment(ref ccpAcctInfo);
                            success = (bool)ccpAcctInfo.CCPTransComplete;
                            ccProcAuthNet = null;
                            break;
                        case clEnum.CCGatewayEnum.NetMerchants:
                            cPaymentNetMerchants ccProcNetMerchants = new cPaymentNetMerchants(ref ccpAcctInfo, ccpProcInfo);
                            ccProcNetMerchants.ProcessPayment(ref ccpAcctInfo);
                            success = (bool)ccpAcctInfo.CCPTransComplete;
                            ccProcNetMerchants = null;
                            break;
                        case clEnum.CCGatewayEnum.Sage:
                            cPaymentSage ccProcSage = new cPaymentSage(ref ccpAcctInfo, ccpProcInfo);
                            ccProcSage.ProcessPayment(ref ccpAcctInfo, ccpProcInfo);
                            success = (bool)ccpAcctInfo.CCPTransComplete;
                            ccProcSage = null;
                            break;
                        case clEnum.CCGatewayEnum.PayPal:
                            cPaymentPayPal ccProcPaypal = new cPaymentPayPal(ref ccpAcctInfo, ccpProcInfo);
                            if (schoolId != null)
                            {
                                sellaRel.nSchoolInfo.SchoolParams sps = sellaRel.nSchoolInfo.SchoolParams.SchoolParamsGet((int)schoolId);
                                string pp_country_code = sps.LocaleDescStr.Split(new char[] {'-'})[1];
                                sps = null;
                                
                                if (pp_country_code != null && pp_country_code.Length > 0)
                                {
                                    ccProcPaypal.CountryCode = pp_country_code;
                                }
                            }

                            ccProcPaypal.ProcessPayment(ref ccpAcctInfo, ccpProcInfo);
                            success = (bool)ccpAcctInfo.CCPTransComplete;
                            ccProcPaypal = null;
                            break;
                        case clEnum.CCGatewayEnum.BBMS:
                            Gateways.GatewayBBMS ccProcBBMS= new Gateways.GatewayBBMS(ref ccpAcctInfo, ccpProcInfo);
                            ccProcBBMS.ProcessPayment(ref ccpAcctInfo, ccpProcInfo);
                            success = (bool)ccpAcctInfo.CCPTransComplete;
                            ccProcBBMS = null;
                            break;
                        default:
                            success = false;
                            break;
                    }
                }
            }
            catch (Exception)
            {
                success = false;
                throw;
            }

            return success;
        }

        /// <summary>
        /// This function will log the transaction result
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="ccpAcctInfo"></param>
        /// <param name="ccpProcInfo"></param>
        /// <param name="clientIPAddress"></param>
        public static void TransactionLogSave(int categoryId, int schoolId, int loggedInUserId, CCPAccountInfo ccpAcctInfo, CCPProcessingInfo ccpProcInfo, string clientIPAddress)
        {
            TransactionLog tLog = new TransactionLog();

            tLog.InstanceId = ccpAcctInfo.GatewayInstanceId;
            tLog.TransactionPk = ccpProcInfo.TransPK;
            tLog.TransactionFirstName = ccpProcInfo.FirstName;
            tLog.TransactionLastName = ccpProcInfo.LastName;
            tLog.TransactionDate = sellaRel.nSchoolInfo.SchoolServerDate.SchoolServerDateGet(schoolId, loggedInUserId);
            tLog.TransactionId = ccpAcctInfo.CCPTransID;
            tLog.TransactionResult = ccpAcctInfo.CCPTransResult;
            tLog.ChargeAmount = ccpProcInfo.ChargeAmount;
            tLog.ChargeComment = ccpProcInfo.ChargeComment;
            tLog.PaymentHandledDate = sellaRel.nSchoolInfo.SchoolServerDate.SchoolServerDateGet(schoolId, loggedInUserId);
            tLog.ClientIPAddress = clientIPAddress;
            tLog.school_id = schoolId;
            tLog.last_modify_user_id = loggedInUserId;
            tLog.NotLoadedFromDb();
            tLog.Create(loggedInUserId);
        }

        /// <summary>
        /// This function will log a failed transaction together with the gateway responses, then raise an error.
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="ccpAcctInfo"></param>
        /// <param name="ccpProcInfo"></param>
        /// <param name="clientIPAddress"></param>
        public static void FailureLogSave(int categoryId, int schoolId, int loggedInUserId, CCPAccountInfo ccpAcctInfo, CCPProcessingInfo ccpProcInfo, string clientIPAddress, string xmlInfo1, string xmlInfo2, string xmlInfo3, string xmlInfo4, string xmlInfo5, string xmlInfo6, int? TransPk)
        {
            FailureLog fLog = new FailureLog();

            fLog.InstanceId = ccpAcctInfo.GatewayInstanceId;
            fLog.ReasonMessage = ccpAcctInfo.CCPTransResult;
            fLog.ClientIPAddress = clientIPAddress;
            fLog.school_id = schoolId;
            fLog.last_modify_user_id = loggedInUserId;
            fLog.XmlInfo1 = xmlInfo1;
            fLog.XmlInfo2 = xmlInfo2;
            fLog.XmlInfo3 = xmlInfo3;
            fLog.XmlInfo4 = xmlInfo4;
            fLog.XmlInfo5 = xmlInfo5;
            fLog.XmlInfo6 = xmlInfo6;
            fLog.NotLoadedFromDb();
            fLog.Create(loggedInUserId);

            if (ccpProcInfo.IsEFT)
            {
                throw new cBLException("Your transaction cannot be processed at this time, please try again or contact the school for further information.", ExceptionCode.Payment_GatewayError);
            }
            throw new cBLException("Your credit card cannot be processed at this time, please try again or contact the school for further information.", ExceptionCode.Payment_GatewayError);
        }

        /// <summary>
        /// Utility DRY method to validate the input strings for payment
        /// </summary>
        /// <param name="paymentInfo"></param>
        public static void ValidatePayment(CCPProcessingInfo paymentInfo)
        {
            // Sanity-check the parameters
            if (string.IsNullOrEmpty(paymentInfo.FirstName))
            {
                throw new cBLException("First Name is Required", ExceptionCode.Payment_ValidationError);
            }
            if (string.IsNullOrEmpty(paymentInfo.LastName))
            {
                throw new cBLException("Last Name is Required", ExceptionCode.Payment_ValidationError);
            }
            if (string.IsNullOrEmpty(paymentInfo.Address))
            {
                throw new cBLException("Address is Required", ExceptionCode.Payment_ValidationError);
            }
            if (string.IsNullOrEmpty(paymentInfo.City))
            {
                throw new cBLException("City is Required", ExceptionCode.Payment_ValidationError);
            }
            if (string.IsNullOrEmpty(paymentInfo.State))
            {
                throw new cBLException("State is Required", ExceptionCode.Payment_ValidationError);
            }
            if (string.IsNullOrEmpty(paymentInfo.PostalCode))
            {
                throw new cBLException("Zip is Required", ExceptionCode.Payment_ValidationError);
            }
        }
    }

    /// <summary>
    /// BLL payment event logging
    /// </summary>
    public class PaymentServiceLog : BaseObj, quateBex.nBusObjInterfaces.nCCProcessing.IPaymentServiceLog
    {
        #region IPaymentServiceLog Members

        [DALColumn("ps_recurring_payment_id")]
        [DataMember]
        public int? RecurringPaymentId { get; set; }

        [DALColumn("trans_log_id")]
        [DataMember]
        public int? TransLogId { get; set; }

        [DataMember]
        [DALColumn("ps_log_type_id")]
        public int LogTypeId { get; set; }

        [DALColumn("payment_amount")]
        [DataMember]
        public decimal PaymentAmount { get; set; }

        [DALColumn("next_payment_date")]
        [DataMember]
        public DateTime? NextPaymentDate { get; set; }

        [DataMember]
        [DALColumn("cc_identifier")]
        public Guid? CCIdentifier { get; set; }

        [DALColumn("fc_ccpe_settings_id")]
        [DataMember]
        public int FcCcpeSettingId { get; set; }

        [DALColumn("result_transaction_id")]
        [DataMember]
        public Guid ResultTransactionId { get; set; }

        [DataMember]
        [DALColumn("result_code")]
        public string ResultCode { get; set; }

        [DALColumn("result_text")]
        [DataMember]
        public string ResultText { get; set; }

        [DataMember]
        [DALColumn("Row")]
        public int PaymentNumber { get; set; }

        [DALColumn("tot_pmts")]
        [DataMember]
        public int TotalPayments { get; set; }

        #endregion

        // Implements CreateObject to set last_modify_user_id before calling BaseObj.Create
        protected override int CreateObject(Int32 loggedInUserId)
        {
            quateBex.cLogger.LogBLAction((int)school_id, loggedInUserId, "CCProcessing.PaymentServiceLog.CreateObject", clEnum.ActionType.Insert);
            last_modify_user_id = loggedInUserId;
            return DbProviderFactory.GetDbProvider((int)school_id).SavePaymentServiceLog(this);
        }
    }

    /// <summary>
    /// This class is used to pull the user name and password of a school administrator in order to access
    /// web services
    /// </summary>
    public class PaymentServices
    {
        [DALColumn("username")]
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        [DALColumn("password")]
        public string Password { get; set; }

        /// <summary>
        /// Respective school id for which the user name must be found out
        /// </summary>
        [DataMember]
        public string school_id { get; set; }
        [DataMember]
        public int last_modify_user_id { get; set; }
    }

    public class Fund : BaseObj
    {
        [DALColumn("fund_title")]
        [DataMember]
        public string FundTitle { get; set; }

        [DataMember]
        [DALColumn("fund_amount")]
        public decimal FundAmount { get; set; }
    }
}
