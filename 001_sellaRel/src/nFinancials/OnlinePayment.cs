/*
 * Records an online payment made by a payer, its amount and status, how it is split across
 * responsibilities, and which charges it is applied to. It also hands the payment to a card
 * gateway. Loading reads responsibilities and then applications from one reader. Creating
 * translates an over-applied database error into a business exception. SubmitPayment needs a saved
 * payment: it loads the payer's details and the school's online payment form, builds a
 * CCPProcessingInfo, then tries the BB secure payment path before the NMI path. It returns the URL
 * that the chosen gateway step produces.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using sellaRel.nBlExceptions;
using sellaRel.nPayment;
using sellaRel.nPayment.nBBSP;
using sellaRel.nPayment.nNMISP;
using sellaRel.nTools;
using sellaRel.nUserManagement;
using clCCProcessing.nUtils;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class OnlinePayment : BaseObj, IOnlinePayment
    {
        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public int PayerId { get; set; }

        [DataMember]
        public decimal Amount { get; set; }


        [DataMember]
        public OnlinePaymentStatus Status { get; set; }
        /// <summary>
        /// Rendered by TransactionResponsibility.GenerateXml through ResponsibilityXml for the
        /// save-transaction procedure.
        /// </summary>
        [DataMember]
        public List<TransactionResponsibility> Responsibility;
        /// <summary>
        /// Rendered by TransactionApplication.GenerateXml through ApplicationsXml for the
        /// save-transaction procedure.
        /// </summary>
        [DataMember]
        public List<TransactionApplication> Applications;


        /// <summary>
        /// Get the payment responsibility information as a formatted xml for the save-transaction stored procedure
        /// </summary>
        public string ResponsibilityXml
        {
            get
            {
                return TransactionResponsibility.GenerateXml(Responsibility);
            }
        }
        /// <summary>
        /// Get the payment application information as a formatted xml for the save-transaction stored procedure
        /// </summary>
        public string ApplicationsXml
        {
            get
            {
                return TransactionApplication.GenerateXml(Applications);
            }
        }

        public static OnlinePayment OnlinePaymentGet(int schoolId, int id, int loggedInUserId)
        {
            var result = new OnlinePayment {school_id = schoolId};
            // result goes to the provider with the call, and the reader is then read in a fixed
            // order: responsibilities first, then applications after NextResult.
            using (var reader = DbProviderFactory.GetDbProvider(schoolId).OnlinePaymentGet(loggedInUserId, id, result))
            {
                result.Responsibility = cCBO.FillList<TransactionResponsibility>(reader, false);
                reader.NextResult();
                result.Applications = cCBO.FillList<TransactionApplication>(reader, false);
            }
            // A null or zero Id after loading means no payment was found, and null is returned.
            return result.Id > 0 ? result : null;
        }
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            try
            {
                Id = DbProviderFactory.GetDbProvider(school_id.Value).OnlinePaymentAdd(loggedInUserId, this);
            }catch(Exception ex)
            {
                // Only the over-applied key is translated, into a cBLException with
                // ExceptionCode.TAMPERED; any other error is rethrown as is.
                if(ex.Message.IndexOf("ERR_ONLINE_PAYMENT_OVERAPPLIED", StringComparison.OrdinalIgnoreCase)>-1)
                    throw new cBLException("ERR_ONLINE_PAYMENT_OVERAPPLIED", ExceptionCode.TAMPERED);
                throw;
            }
            // Id is assigned from an int just above, so this returns the new id.
            return Id.GetValueOrDefault();
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            DbProviderFactory.GetDbProvider(school_id.Value).OnlinePaymentSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// The payment must already be saved (Id set) and school_id must be set, since both are
        /// cast to int and a null would throw.
        /// </summary>
        public string SubmitPayment(int loggedInUserId, string invokingUri, string clientIp)
        {
            if (Id == null)
            {
                throw new cBLException("Missing Value : Payment Id.");
            }

            // Payer details are read for PayerId under the FinancialAidApp permission and supply
            // the cardholder name and home address.
            var user = UserExtended.UserDetailByUserId((int)school_id, loggedInUserId, this.PayerId, eTypeOfPermission.FinancialAidApp);
            var onlinePaymentForm = OnlinePaymentForm.OnlinePaymentFormForSchool((int)school_id, loggedInUserId);
            // A school with no form row gets a blank form from OnlinePaymentFormForSchool with
            // SettingsId 0, so it stops here.
            if (onlinePaymentForm.SettingsId <= 0)
            {
                throw new cBLException("Must configure online payment gateway settings.");
            }
            var accountInfo = CCPAccountInfoFactory.Create((int)school_id, onlinePaymentForm.SettingsId);
            // The payment Id becomes TransPK and the decimal Amount is converted to double, so
            // 125.50m is sent as 125.5.
            var paymentInfo = new CCPProcessingInfo 
            {
                TransPK = (int)Id,
                AppCategoryEnum = AppCategoryEnum.Invoice,
                PaymentType = "bbspcreditcard", 
                ChargeAmount = Convert.ToDouble(Amount),
                FirstName = user.firstname,
                LastName = user.lastname
            };
            if (user.AddressList.Count > 0)
            {
                // Only the first address whose type is home, compared case-insensitively, fills
                // the address fields; with no home address they stay unset.
                foreach (var addr in user.AddressList)
                {
                    if (string.Equals(addr.address_type, "home", StringComparison.InvariantCultureIgnoreCase))
                    {
                        paymentInfo.Address = addr.addressline1;
                        paymentInfo.City = addr.city;
                        paymentInfo.State = addr.state_short;
                        paymentInfo.PostalCode = addr.zip;
                        break;
                    }
                }
            }

            // BB secure payment is checked first, so it wins when both checks pass; when neither
            // passes, the method returns null.
            if (Utility.UseBBSecurePayment(accountInfo, paymentInfo))
            {
                return SubmitBBSecurePayment((int) school_id, loggedInUserId, invokingUri, clientIp, accountInfo, paymentInfo);
            }
            if (Utility.UseNMISecurePayment(accountInfo, paymentInfo))
            {
                return SubmitNMISP((int) school_id, loggedInUserId, invokingUri, clientIp, accountInfo, paymentInfo);
            }

            return null;
        }

        /// <summary>
        /// Virtual so a subclass can replace the gateway call; a failed CardNotPresent or an empty
        /// ProcessURI both end in the exception below.
        /// </summary>
        internal virtual string SubmitBBSecurePayment(int schoolId, int loggedInUserId, string invokingUri, string clientIp, CCPAccountInfo accountInfo, CCPProcessingInfo paymentInfo)
        {
            string url = null;
            var bbSecurePayment = new BbSecurePayment(accountInfo, paymentInfo, clientIp, invokingUri, loggedInUserId, Utility.GetApiRoot(schoolId, invokingUri));
            if (bbSecurePayment.CardNotPresent())
            {       
                url = bbSecurePayment.ProcessCardReply.ProcessURI;
            }
            if (string.IsNullOrEmpty(url))  
            {
                //Couldn't connect
                var msg = paymentInfo.IsEFT ? "Your transaction cannot be processed at this time, please try again or contact the school for further information." 
                                            : "Your credit card cannot be processed at this time, please try again or contact the school for further information.";
                throw new cBLException(msg, ExceptionCode.TAMPERED);
            }
            return url;
        }

        /// <summary>
        /// Same contract as the BB path: Step1 must succeed before GetPaymentFormUrl is asked for
        /// the URL, and an empty URL throws.
        /// </summary>
        internal virtual string SubmitNMISP(int schoolId, int loggedInUserId, string invokingUri, string clientIp, CCPAccountInfo accountInfo, CCPProcessingInfo paymentInfo)
        {
            string url = null;

            var nmiSecurePayment = new NmiSecurePayment(accountInfo, paymentInfo, clientIp, invokingUri, loggedInUserId, Utility.GetApiRoot(schoolId, invokingUri));
            if (nmiSecurePayment.Step1())
            {
                url = nmiSecurePayment.GetPaymentFormUrl();
            }
            if (string.IsNullOrEmpty(url))  
            {
                //Couldn't connect
                var msg = paymentInfo.IsEFT ? "Your transaction cannot be processed at this time, please try again or contact the school for further information."
                                            : "Your credit card cannot be processed at this time, please try again or contact the school for further information.";
                throw new cBLException(msg, ExceptionCode.TAMPERED);
            }
            return url;
        }
    }
}
