/*
 * Supports applying a credit to open items. CreditApplicationsPrep loads the rows the credit can
 * be applied against, each with its fee, payee, responsible payer, amount due and any amount
 * already applied. CreditApplicationsSave sends the chosen applications to the provider as XML
 * built by TransactionApplication.GenerateXml. It rethrows recognised overapply errors from the
 * database as business exceptions and passes every other error on unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class CreditApplication
    {
        [DataMember, DALColumn("id")]
        public int Id { get; set; }

        [DataMember, DALColumn("date")]
        public DateTime Date { get; set; }

        [DataMember, DALColumn("amount")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Read separately from Amount; its exact meaning comes from the "amount_due" column the
        /// provider returns.
        /// </summary>
        [DataMember, DALColumn("amount_due")]
        public decimal AmountDue { get; set; }

        private string _fee;
        [DataMember, DALColumn("fee")]
        public string Fee
        {
            get
            {
                return _fee;
            }
            set
            {
                // Fee, PayeeName and Responsibility are all passed through ScrubText on
                // assignment, including while rows are loaded.
                _fee = nTools.StringUtility.ScrubText(value);
            }
        }

        [DataMember, DALColumn("payee_id")]
        public int PayeeId { get; set; }

        private string _payee_name;
        [DataMember, DALColumn("payee_name")]
        public string PayeeName
        {
            get
            {
                return _payee_name;
            }
            set
            {
                _payee_name = nTools.StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Nullable, so a row may have no responsible payer.
        /// </summary>
        [DataMember, DALColumn("responsible_payer_id")]
        public int? ResponsiblePayerId { get; set; }

        private string _responsibility;
        [DataMember, DALColumn("responsibility")]
        public string Responsibility
        {
            get
            {
                return _responsibility;
            }
            set
            {
                _responsibility = nTools.StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Nullable, so a row may have no applied amount.
        /// </summary>
        [DataMember, DALColumn("amount_applied")]
        public decimal? AmountApplied { get; set; }

        /// <summary>
        /// Takes only the credit id and caller; the rows returned depend entirely on the provider.
        /// </summary>
        public static List<CreditApplication> CreditApplicationsPrep(int schoolId, int creditId, int loggedInUserId)
        {
            return cCBO.FillList<CreditApplication>(DbProviderFactory.GetDbProvider(schoolId).CreditApplicationsPrep(loggedInUserId, creditId));
        }

        public static void CreditApplicationsSave(List<TransactionApplication> list, int schoolId, int creditId, int loggedInUserId)
        {
            try
            {
                // The list is serialized in one call, so all applications for the credit are sent
                // together.
                DbProviderFactory.GetDbProvider(schoolId)
                .CreditApplicationsSave(loggedInUserId, creditId, TransactionApplication.GenerateXml(list));
            }
            catch (Exception e)
            {
                // Each known error code is found by a case-insensitive substring match on the
                // message and rethrown as a CriticalBusinessLogic exception carrying that code;
                // checks run in order and the first match wins.
                if (e.Message.IndexOf("ERR_CREDIT_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_CREDIT_OVERAPPLIED", nBlExceptions.ExceptionCode.CriticalBusinessLogic);
                else if (e.Message.IndexOf("ERR_CHARGE_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_CHARGE_OVERAPPLIED", nBlExceptions.ExceptionCode.CriticalBusinessLogic);
                else if (e.Message.IndexOf("ERR_RESPONSIBILITY_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_RESPONSIBILITY_OVERAPPLIED", nBlExceptions.ExceptionCode.CriticalBusinessLogic);
                else if (e.Message.IndexOf("ERR_CREDIT_STUDENTPAYMENTPLANDATE_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_CREDIT_STUDENTPAYMENTPLANDATE_OVERAPPLIED", nBlExceptions.ExceptionCode.CriticalBusinessLogic);
                else
                    throw;
            }

        }
    }
}
