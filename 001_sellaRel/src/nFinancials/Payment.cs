/*
 * Loads, saves and deletes a payment, and checks it against how its amount is split among
 * responsible people, the transactions it is applied to, and its distributions. PaymentGet reads
 * one payment's responsibilities and distributions from two result sets of a single reader. The
 * overridden CreateObject and UpdateObject both go through Save. Save consolidates and validates
 * the payment, calls the provider, and then, for a new payment only, builds default distributions
 * and automatic applications. Provider errors that carry known codes are rethrown as warnings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFilterableView;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class Payment : TransactionBase, quateBex.nBusObjInterfaces.nFinancials.IPayment
    {
        /// <summary>
        /// The list of transactions that this payment has been applied to.
        /// </summary>
        [DataMember]
        public List<TransactionApplication> Applications;

        [DataMember]
        public int UserId { get; set; }

        /// <summary>
        /// The type of payment
        /// </summary>
        [DataMember]
        public PaymentPayType PayType { get; set; }

        /// <summary>
        /// XML of applications
        /// </summary>
        public string ApplicationsXml
        {
            get
            {
                // Built from Applications on every read. It has no DataMember, so it is not
                // serialized.
                return TransactionApplication.GenerateXml(Applications);
            }
        }

        public static Payment PaymentGet(int schoolId, int id, int loggedInUserId)
        {
            Payment item = new Payment { school_id = schoolId };
            // The provider receives the item along with the id. The reader then returns
            // responsibilities first and distributions second, and they must be read in that
            // order.
            using (IDataReader reader = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).PaymentGet(loggedInUserId, id, item))
            {
                item.Responsibility = cCBO.FillList<TransactionResponsibility>(reader, false);
                reader.NextResult();
                item.Distributions = cCBO.FillList<Distribution>(reader).DefaultOrder();
            }
            // Id stays unset or zero when no payment matched, so callers get null rather than an
            // empty object.
            return item.Id > 0 ? item : null;
        }
        public static List<User> PaymentSuggestedPayeeList(int schoolId, int userId, int loggedInUserId)
        {
            return (List<User>)cCBO.FillList<User>(((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).PaymentSuggestedPayeeList(loggedInUserId, userId));
        }
        public static List<Transaction> PaymentAppliedTransactionsList(int schoolId, int paymentId, int loggedInUserId)
        {
            return cCBO.FillList<Transaction>(((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).PaymentAppliedTransactionsList(loggedInUserId, paymentId));
        }

        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Id = Save(loggedInUserId);
            return (int)Id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Save(loggedInUserId);
            return 0;
        }

        private int Save(int loggedInUserId)
        {
            try
            {
                // A missing or zero id marks a new payment. A new payment always starts unposted
                // and is posted on its Date, unless Date is DateTime.MinValue, which leaves
                // PostDate unchanged.
                if (Id.GetValueOrDefault() == 0)
                {
                    PostStatus = TransactionPostStatus.NotPosted;
                    if (Date != DateTime.MinValue)
                    {
                        PostDate = Date;
                    }
                }
                
                // Consolidating first means ValidatePayment sums the merged responsibility rows
                // rather than the raw input.
                Responsibility = TransactionResponsibility.ConsolidateResponsibility(Responsibility);
                ValidatePayment();
                // This is captured before PaymentSave assigns Id, because after that the payment
                // could no longer be recognised as new.
                bool newPayment = Id.GetValueOrDefault() == 0;
                Id = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(school_id.Value)).PaymentSave(loggedInUserId, this);
                if(newPayment)
                {
                    // Default distributions are built only for a new payment that arrived without
                    // any, and they are saved under the id just assigned. The same rule applies to
                    // automatic applications.
                    if (Distributions == null || Distributions.Count == 0)
                    {
                        Distributions = Distribution.CreatePaymentDistributions(loggedInUserId, this);
                        Distribution.TransactionDistributionSave((int)school_id, (int)Id, loggedInUserId, Distributions);
                    }
                    if (Applications == null || Applications.Count == 0)
                    {
                        TransactionApplication.GenerateAutoApplications(this, loggedInUserId);
                    }
                }
                return (int)Id;
            }
            catch (Exception ex)
            {
                // Provider errors are recognised by a code inside the message, matched without
                // regard to case. Anything else is rethrown unchanged with its stack kept.
                if (ex.Message.IndexOf("ERR_PAYMENT_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_PAYMENT_OVERAPPLIED", ExceptionCode.Warning);
                }
                if (ex.Message.IndexOf("ERR_TRANSACTION_DISTRIBUTION_UNBALANCED", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_TRANSACTION_DISTRIBUTION_UNBALANCED", ExceptionCode.Warning);
                }
                throw;
            }

           
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(school_id.Value)).PaymentDelete(loggedInUserId, this);
            return 0;
        }

        private void ValidatePayment()
        {
            // A null responsibility list always fails, and the amounts must match exactly. For a
            // 100.00 payment, shares of 60.00 and 40.00 pass, while 60.00 and 39.99 fail.
            if (Responsibility == null || Amount != Responsibility.Sum(r => r.Amount))
            {
                throw new cBLException("Total responsibility must equal the total amount", ExceptionCode.Warning);
            }
            // Applications are optional. Their total may fall short of the amount but not exceed
            // it, so 70.00 plus 40.00 against 100.00 is rejected.
            if(Applications != null && Amount < Applications.Sum(r => r.Amount))
            {
                throw new cBLException("Total applications may not exceed the payment amount", ExceptionCode.Warning);
            }
            if(Applications != null && Applications.Any(r => r.Amount < 0))
            {
                throw new cBLException("Applications may not be negative", ExceptionCode.Warning);
            }
            Distribution.ValidateDistributions(Distributions, Amount);
        }
    }
}
