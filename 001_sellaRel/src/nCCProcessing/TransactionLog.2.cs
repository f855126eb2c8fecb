/*
 * Holds one credit-card charge record: payer name, dates, transaction id and result, amount,
 * comment, client IP and optional linked ids. It saves the record through the school's commerce
 * data provider. The class is a property bag; its only logic is the CreateObject override, which
 * logs the insert, stamps the modifying user and hands the object to CreditCardTransactionLogSave.
 */
using System;
using sellaRel;
using clEnum;

namespace sellaRel.nCCProcessing
{
    public class TransactionLog : BaseObj, quateBex.nBusObjInterfaces.nCCProcessing.ITransactionLog
    { 
        #region Properties

        private int _transactionPk;
        public int TransactionPk
        {
            get { return _transactionPk; }
            set { _transactionPk = value; }
        }

        private string _transactionFirstName;
        public string TransactionFirstName
        {
            get { return _transactionFirstName; }
            set { _transactionFirstName = value; }
        }

        private string _transactionLastName;
        public string TransactionLastName
        {
            get { return _transactionLastName; }
            set { _transactionLastName = value; }
        }

        private DateTime _transactionDate;
        public DateTime TransactionDate
        {
            get { return _transactionDate; }
            set { _transactionDate = value; }
        }

        private string _transactionId;
        public string TransactionId
        {
            get { return _transactionId; }
            set { _transactionId = value; }
        }

        private string _transactionResult;
        public string TransactionResult
        {
            get { return _transactionResult; }
            set { _transactionResult = value; }
        }

        /// <summary>
        /// The amount is held as a double, not a decimal.
        /// </summary>
        private double _chargeAmount;
        public double ChargeAmount
        {
            get { return _chargeAmount; }
            set { _chargeAmount = value; }
        }

        private string _chargeComment;
        public string ChargeComment
        {
            get { return _chargeComment; }
            set { _chargeComment = value; }
        }

        private DateTime _paymentHandledDate;
        public DateTime PaymentHandledDate
        {
            get { return _paymentHandledDate; }
            set { _paymentHandledDate = value; }
        }

        private string _clientIPAddress;
        public string ClientIPAddress
        {
            get { return _clientIPAddress; }
            set { _clientIPAddress = value; }
        }

        /// <summary>
        /// InstanceId, PsLogId and PsRecurringPaymentId are nullable, so a record can be saved
        /// without linking it to those entities.
        /// </summary>
        private int? _instanceId;
        public int? InstanceId
        {
            get { return _instanceId; }
            set { _instanceId = value; }
        }

        private int? _psLogId;
        public int? PsLogId
        {
            get { return _psLogId; }
            set { _psLogId = value; }
        }

        private int? _psRecurringPaymentId;
        public int? PsRecurringPaymentId
        {
            get { return _psRecurringPaymentId; }
            set { _psRecurringPaymentId = value; }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Insert hook from BaseObj. It reads school_id.Value both for the log entry and to choose
        /// the data provider.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId, "CCProcessing.TransactionLog.CreateObject", cEnum.ActionType.Insert);
            // Stamped before the save so the stored row records who created it.
            this.last_modify_user_id = loggedInUserId;
            quateBex.nDalInterfaces.IDbDataProviderForFormsCommerce dataProvider = (quateBex.nDalInterfaces.IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(school_id.Value);
            dataProvider.CreditCardTransactionLogSave(this);
            // Returns 1 once the save call returns. No result from CreditCardTransactionLogSave is
            // read.
            return 1;
        }

        #endregion
    }
}
