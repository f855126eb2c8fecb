/*
 * Represents a credit posted to an account and handles its load, save and delete. CreditGet has
 * the provider fill the credit, then reads responsibility and ledger distributions from two result
 * sets in order. Creating or updating goes through Save. For a new credit, Save sets the post
 * state, works out and checks responsibility, validates distributions, and writes the credit. Only
 * after the write does it build and store distributions and apply the credit automatically.
 * Database errors whose messages name known overapply or unbalanced cases are rethrown as business
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nFilterableView;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class Credit : TransactionWithResponsibilityTypeBase, ICredit
    {
        [DataMember]
        public int UserId { get; set; }

        private string _user_name;
        [DataMember, DALColumn("user_name")]
        public string UserName
        {
            get
            {
                return _user_name;
            }
            set
            {
                _user_name = nTools.StringUtility.ScrubText(value);
            }
        }
        [DataMember]
        public int? SchoolYearId { get; set; }

        [DataMember]
        public int? BillingItemId {get;set; }

        [DataMember, DALColumn("student_payment_plan_date_id")]
        public int? StudentPaymentPlanDateId { get; set; }

        /// <summary>
        /// Public field; when a new credit is saved with it null or empty, applications are
        /// generated automatically instead.
        /// </summary>
        [DataMember]
        public List<TransactionApplication> Applications;

        [DataMember]
        public bool BulkCredit { get; set; }

        #region Additional Properties

        public string ApplicationsXml
        {
            get
            {
                return TransactionApplication.GenerateXml(Applications);
            }
        }
        #endregion Additional Properties
        /// <summary>
        /// school_id is set first because later saves on the returned object read school_id.Value.
        /// </summary>
        public static Credit CreditGet(int schoolId, int id, int loggedInUserId)
        {
            Credit credit = new Credit() { school_id = schoolId };

            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).CreditGet(loggedInUserId, id, credit))
            {
                credit.Responsibility = cCBO.FillList<TransactionResponsibility>(reader, false);
                reader.NextResult();
                // Distributions come from the second result set and are put in DefaultOrder before
                // being stored.
                credit.Distributions = cCBO.FillList<Distribution>(reader).DefaultOrder();
            }

            // The HasValue check is what catches a null Id, since a comparison with null is false;
            // a missing or non-positive key returns null.
            if (credit.Id <= 0 || !credit.Id.HasValue)
                return null;
            else
                return credit;

        }

        public static List<Transaction> CreditAppliedTransactionsList(int schoolId, int creditId, int loggedInUserId)
        {
            return cCBO.FillList<Transaction>(DbProviderFactory.GetDbProvider(schoolId).CreditAppliedTransactionsList(loggedInUserId, creditId));
        }

        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Id = Save(loggedInUserId);
            return Id.Value;
        }

        /// <summary>
        /// Update never rebuilds distributions or applications, because isNew in Save is false, and
        /// it always returns 0.
        /// </summary>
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
                // A credit counts as new when Id is null or 0; this flag is captured before
                // CreditSave overwrites Id.
                var isNew = (Id ?? 0) == 0;
                if ((Id ?? 0) == 0)
                {
                    PostStatus = cEnum.TransactionPostStatus.NotYetPosted;
                    // PostDate copies Date only when Date has been set; DateTime.MinValue leaves
                    // PostDate untouched.
                    if (Date != DateTime.MinValue)
                        PostDate = Date;
                }

                // Must run before validation and save so that Responsibility holds its final rows
                // when CreditSave sends the object.
                CalculateResponsibility(loggedInUserId);

                // Validate the distribution prior to Save
                Distribution.ValidateDistributions(Distributions, Amount);

                Id = DbProviderFactory.GetDbProvider(school_id.Value).CreditSave(loggedInUserId, this);

                // Once the credit is saved, and if this is an added credit, we create and save the distributions for the credit.
                if (isNew)
                {
                    // Needs the newly assigned Id, so it comes after CreditSave; it replaces any
                    // Distributions validated earlier.
                    Distributions = Distribution.CreateCreditDistributions(loggedInUserId, this);

                    Distribution.TransactionDistributionSave(school_id.Value, Id.Value, loggedInUserId, Distributions);

                    if (Applications == null || Applications.Count == 0)
                        TransactionApplication.GenerateAutoApplications(this, loggedInUserId);
                }

                return Id.Value;
            }
            catch (Exception e)
            {
                // Matching is by substring, ignoring case, and the first match wins; any other
                // exception is rethrown unchanged by throw; with its original stack.
                if (e.Message.IndexOf("ERR_CREDIT_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_CREDIT_OVERAPPLIED", nBlExceptions.ExceptionCode.CriticalBusinessLogic);
                else if (e.Message.IndexOf("ERR_TRANSACTION_DISTRIBUTION_UNBALANCED", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_TRANSACTION_DISTRIBUTION_UNBALANCED", nBlExceptions.ExceptionCode.CriticalBusinessLogic);
                else
                    throw;
            }
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            DbProviderFactory.GetDbProvider(school_id.Value).CreditDelete(loggedInUserId, this);
            return 0;
        }

        public void CalculateResponsibility(int loggedInUserId)
        {
            // A Student-type credit with no responsibility rows takes its rows from the statement
            // recipients of UserId; supplied rows are instead merged by ConsolidateResponsibility.
            if (ResponsibilityType == cEnum.TransactionResponsibilityType.Student && (Responsibility == null || Responsibility.Count == 0))
            {
                var list = StatementRecipient.StatementRecipientList(school_id.Value, UserId, loggedInUserId);
                CalculateResponsibilityForStatementRecipients(list);
            }
            else
                Responsibility = TransactionResponsibility.ConsolidateResponsibility<TransactionResponsibility>(Responsibility);
        
            // Manually entered rows must sum exactly to Amount: with Amount 100, rows of 60 and 30
            // total 90 and throw, and a null list also throws.
            if (ResponsibilityType == cEnum.TransactionResponsibilityType.ManuallyEntered && (Responsibility == null || Responsibility.Sum(r => r.Amount) != Amount))
                throw new nBlExceptions.cBLException("Total responsibility must equal the total amount", nBlExceptions.ExceptionCode.CriticalBusinessLogic);

        }
    }
}
