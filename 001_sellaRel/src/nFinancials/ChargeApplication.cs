/*
 * Lists the transactions that can be applied against one charge and saves a chosen set of
 * applications for it. The prep call returns one row per transaction with its amounts and its
 * payer and responsible payer. The save call turns the applications into XML through
 * TransactionApplication.GenerateXml and sends them in a single provider call. Database
 * over-application messages are turned into business exceptions that carry the same code.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum.cEnum;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nFinancials;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class ChargeApplication
    {
        #region Views/Procs
        //dbo.proc_financials_charge_applications_prep
        #endregion

        // --> ANALOG TO USER TABLE
        [DataMember]
        [DALColumn("id")]
        public int Id { get; set; }
        [DataMember]
        [DALColumn("type_code")]
        public cEnum.TransactionType Type { get; set; }
        [DataMember]
        [DALColumn("date")]
        public DateTime Date { get; set; }
        [DataMember]
        [DALColumn("amount")]
        public decimal Amount { get; set; }
        [DataMember]
        [DALColumn("amount_available")]
        public decimal AmountAvailable { get; set; }
        [DataMember]
        [DALColumn("payer_id")]
        public int? PayerId { get; set; }
        private string _payer_name;
        [DataMember]
        [DALColumn("payer_name")]
        public string PayerName
        {
            get { return _payer_name; }
            set { this._payer_name = nTools.StringUtility.ScrubText(value); }
        }
        [DataMember]
        [DALColumn("amount_applied")]
        public decimal? AmountApplied { get; set; }
        [DataMember]
        [DALColumn("responsible_payer_id")]
        public int? ResponsiblePayerId { get; set; }
        private string _responsible_payer_name;
        [DataMember]
        [DALColumn("responsible_payer_name")]
        public string ResponsiblePayerName
        {
            get { return _responsible_payer_name; }
            set { this._responsible_payer_name = nTools.StringUtility.ScrubText(value); }
        }
        // ANALOG TO USER TABLE <--

        public static List<ChargeApplication> ChargeApplicationsPrep(int schoolId, int ChargeId, int loggedInUserId)
        {
            // No filtering or ordering happens here; rows come back in the order the provider
            // returns them.
            var cnnDB = DbProviderFactory.GetDbProvider(schoolId);
            return cnnDB.ChargeApplicationsPrep(loggedInUserId, ChargeId).FillList<ChargeApplication>();
        }

        /// <summary>
        /// Each known code is matched as a case-insensitive substring of the exception message and
        /// rethrown as a cBLException under the same code. The first match wins, so any new code
        /// must not contain an earlier one as a substring. ERR_CREDIT_OVERAPPLIED does not occur
        /// inside ERR_CREDIT_STUDENTPAYMENTPLANDATE_OVERAPPLIED, so both codes stay reachable. Any
        /// other failure is rethrown unchanged.
        /// </summary>
        public static void ChargeApplicationsSave(List<TransactionApplication> list, int schoolId, int ChargeId, int loggedInUserId)
        {
            try
            {
                var cnnDB = DbProviderFactory.GetDbProvider(schoolId);
                cnnDB.ChargeApplicationsSave(loggedInUserId, ChargeId, TransactionApplication.GenerateXml(list));
            }
            catch (Exception ex)
            {
                if (ex.Message.IndexOf("ERR_CHARGE_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_CHARGE_OVERAPPLIED", nBlExceptions.ExceptionCode.BusinessLogic);
                else if (ex.Message.IndexOf("ERR_PAYMENT_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_PAYMENT_OVERAPPLIED", nBlExceptions.ExceptionCode.BusinessLogic);
                else if (ex.Message.IndexOf("ERR_CREDIT_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_CREDIT_OVERAPPLIED", nBlExceptions.ExceptionCode.BusinessLogic);
                else if (ex.Message.IndexOf("ERR_RESPONSIBILITY_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_RESPONSIBILITY_OVERAPPLIED", nBlExceptions.ExceptionCode.BusinessLogic);
                else if (ex.Message.IndexOf("ERR_CREDIT_STUDENTPAYMENTPLANDATE_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_CREDIT_STUDENTPAYMENTPLANDATE_OVERAPPLIED", nBlExceptions.ExceptionCode.BusinessLogic);
                else
                    throw;
            }
        }
    }
}
