/*
 * Models one enrollment deposit and handles loading, saving and deleting it through the school's
 * database provider. Two static loaders fill the object from result sets read in a fixed order:
 * one prepares a new deposit, the other loads a saved one. Saving runs as a pipeline: apply create
 * defaults, settle responsibility, validate distributions, save the record, build distributions
 * for a new deposit, and then generate credits. Provider errors whose messages carry known codes
 * become validation exceptions. The schedule and billing items reach the provider through the two
 * XML properties.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum;
using clEnum.cEnum;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class EnrollmentDeposit : TransactionWithResponsibilityTypeBase, IEnrollmentDeposit
    {
        #region Properties

        [DataMember]
        public int SchoolYearId { get; set; }

        [DataMember]
        public int StudentId { get; set; }

        [DataMember]
        public int PayerId { get; set; }

        [DataMember]
        public PaymentPayType PayType { get; set; }

        [DataMember]
        public DisbursementMethod DisbursementMethod { get; set; }

        [DataMember]
        public DateTime? DisbursementDate { get; set; }

        [DataMember]
        public ChargeInclusionMethod ChargeInclusionMethod { get; set; }

        /// <summary>
        /// Stays null in the prep loader when no schedule rows come back, because that loader
        /// assigns the list only when it is non-empty.
        /// </summary>
        [DataMember]
        public List<EnrollmentDepositDate> Dates = null;

        [DataMember]
        public List<EnrollmentDepositBillingItem> BillingItems = null;

        /// <summary>
        /// Setting StudentPaymentPlan passes the value through ScrubText, so the text stored here
        /// can differ from the text assigned.
        /// </summary>
        private string _student_payment_plan;
        [DataMember]
        public string StudentPaymentPlan
        {
            get { return _student_payment_plan; }
            set { _student_payment_plan = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// Serializes the schedule for the provider under a "dates" root, writing only date and
        /// amount. Multiplier is left out. A null list yields an empty string rather than an empty
        /// element.
        /// </summary>
        public string DatesXml
        {
            get
            {
                if (Dates != null)
                {
                    return Dates.ToXml("dates", delegate(XmlWriter writer, EnrollmentDepositDate item)
                    {
                        writer.WriteAttributeString("date", item.Date.ToSortableDateString());
                        // Decimal is formatted with the invariant culture, so the decimal
                        // separator does not depend on the thread's culture.
                        writer.WriteAttributeString("amount", item.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    });
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Serializes only each item's header id under a "billing_items" root, and returns an empty
        /// string when the list is null.
        /// </summary>
        public string BillingItemsXml
        {
            get
            {
                if (BillingItems != null)
                {
                    return BillingItems.ToXml("billing_items", delegate(XmlWriter writer, EnrollmentDepositBillingItem item)
                    {
                        writer.WriteAttributeString("id", item.BillingItemHeaderId.ToString());
                    });                    
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        [DataMember]
        public List<StudentPaymentPlan.StudentPaymentPlanDate> StudentPaymentPlanDates { get; set; }

        #endregion Properties

        #region Methods
        
        /// <summary>
        /// Selects the data required to prepare the enrollment deposit business object for given payment amounts
        /// </summary>
        public static EnrollmentDeposit EnrollmentDepositPrep(int schoolId, int studentId, int schoolYearId, int loggedInUserId)
        {
            // The school id must be set here because the later save and delete paths read
            // school_id.Value and would throw if it were null.
            EnrollmentDeposit enrollmentDeposit = new EnrollmentDeposit() { school_id = schoolId, SchoolYearId = schoolYearId };

            // The new object is passed into the provider call. The reader then yields four result
            // sets in a fixed order: schedule dates, billing items, payment plan dates and
            // distributions. NextResult must be called between them in exactly this order.
            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).EnrollmentDepositPrep(loggedInUserId, studentId, schoolYearId, enrollmentDeposit))
            {
                // Rows are sorted by date ascending before use. An empty set leaves Dates null, so
                // DatesXml returns an empty string.
                List<EnrollmentDepositDate> dates = reader.FillList<EnrollmentDepositDate>(false).OrderBy(r => r.Date).ToList();
                if (dates.Count > 0)
                {
                    enrollmentDeposit.Dates = dates;
                }

                reader.NextResult();
                List<EnrollmentDepositBillingItem> billing_items = reader.FillList<EnrollmentDepositBillingItem>(false);
                if (billing_items.Count > 0)
                {
                    enrollmentDeposit.BillingItems = billing_items;
                }

                reader.NextResult();
                List<StudentPaymentPlan.StudentPaymentPlanDate> payment_plan_dates = reader.FillList<StudentPaymentPlan.StudentPaymentPlanDate>(false).OrderBy(r => r.Date).ToList();
                if (payment_plan_dates.Count > 0)
                {
                    enrollmentDeposit.StudentPaymentPlanDates = payment_plan_dates;
                }

                reader.NextResult();
                // Distributions are sorted by account number. When none are returned,
                // Distributions keeps its existing value, which leaves Save free to generate them
                // for a new deposit.
                List<Distribution> distributions = reader.FillList<Distribution>(false).OrderBy(r => r.AccountNumber).ToList();
                if (distributions.Count > 0)
                {
                    enrollmentDeposit.Distributions = distributions;
                }
            }

            return enrollmentDeposit;
        }

        public static EnrollmentDeposit EnrollmentDepositGet(int schoolId, int id, int loggedInUserId)
        {
            // This method never sets Id itself, so the null check at the end depends on the
            // provider call setting it.
            EnrollmentDeposit enrollmentDeposit = new EnrollmentDeposit() { school_id = schoolId };
            
            //get the ed
            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).EnrollmentDepositGet(loggedInUserId, id, enrollmentDeposit))
            {
                //fetch responsibility for this transaction
                enrollmentDeposit.Responsibility = reader.FillList<TransactionResponsibility>(false);
                // Unlike the prep loader, every set here is assigned even when it is empty, and
                // only the distributions are reordered.
                reader.NextResult();
                //fetch schedule (dates) for this transaction
                enrollmentDeposit.Dates = reader.FillList<EnrollmentDepositDate>(false);
                reader.NextResult();
                enrollmentDeposit.BillingItems = reader.FillList<EnrollmentDepositBillingItem>(false);
                reader.NextResult();
                enrollmentDeposit.Distributions = reader.FillList<Distribution>(false).DefaultOrder();
            }

            // A missing or non-positive Id means no deposit was found, and the caller receives
            // null instead of an empty object.
            return (enrollmentDeposit.Id == null || enrollmentDeposit.Id <= 0) ? null : enrollmentDeposit;
        }
        
        #region CRUD - class overrides

        protected override int CreateObject(int loggedInUserId)
        {
            this.NotLoadedFromDb();

            //let SaveObject do the rest
            this.Id = this.Save(loggedInUserId);
            // This cast assumes Save returned the new row's id. Id is assigned that value first,
            // so the cast is never made on a null.
            return (int)this.Id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            this.NotLoadedFromDb();

            this.Save(loggedInUserId);
            // An update reports 0 no matter what Save returned.
            return 0;
        }

        /// <summary>
        /// Returns the provider's result from the save. For a new deposit, that value is used as
        /// the transaction id when distributions are saved and credits are generated.
        /// </summary>
        private int Save(int loggedInUserId)
        {
            int returnValue;

            try
            {
                // A zero or null Id marks a create. Posting defaults are applied only then, so an
                // update keeps its existing post status and post date.
                if (this.Id.GetValueOrDefault() == 0)
                {
                    //Defaults only applied to Create operations
                    this.PostStatus = TransactionPostStatus.NotPosted;
                    // PostDate copies Date only when Date was actually set. An unset
                    // DateTime.MinValue leaves PostDate as it was.
                    if (this.Date != DateTime.MinValue)
                    {
                        this.PostDate = Date;
                    }
                }

                // Responsibility is settled before validation and saving, so the rows that get
                // saved are the consolidated or recipient-derived ones.
                this.CalculateResponsibility(loggedInUserId);

                ValidateEnrollmentDeposit();

                //save the basics
                returnValue = DbProviderFactory.GetDbProvider((int)this.school_id).EnrollmentDepositSave(loggedInUserId, this);

                // Id is checked again after the save. The provider call receives this object, so
                // whether this block runs depends on whether that call leaves Id unchanged.
                if (this.Id.GetValueOrDefault() == 0)
                {
                    if (this.Distributions == null || this.Distributions.Count == 0)
                    {
                        //Create the account distribution for this transaction
                        this.Distributions = Distribution.CreateEnrollmentDepositDistributions(loggedInUserId, this);

                        //Save the account distribution for this transaction
                        Distribution.TransactionDistributionSave(this.school_id.Value, returnValue, loggedInUserId, this.Distributions);
                    }
                }

                // Credits are generated on every successful save, for both creates and updates,
                // keyed on the provider's return value and the student.
                CreditGenerator.GenerateEnrollmentDepositCredits(returnValue, this.StudentId, this.school_id.Value, loggedInUserId);
            }
            catch (Exception ex)
            {
                // Each known code found anywhere in the message, compared case-insensitively,
                // becomes a validation exception with that code. A violation of the schedule date
                // key becomes a unique-date error. Any other exception is rethrown unchanged with
                // its stack trace kept.
                if (ex.Message.IndexOf("ERR_ENROLLMENTDEPOSIT_INVALID_DISBURSEMENT_SCHEDULE", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_ENROLLMENTDEPOSIT_INVALID_DISBURSEMENT_SCHEDULE", ExceptionCode.Validation);
                }
                else if (ex.Message.IndexOf("ERR_ENROLLMENTDEPOSIT_INVALID_RESPONSIBILITY", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_ENROLLMENTDEPOSIT_INVALID_RESPONSIBILITY", ExceptionCode.Validation);
                }
                else if (ex.Message.IndexOf("ERR_ENROLLMENTDEPOSIT_BILLING_ITEM_MISSING", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_ENROLLMENTDEPOSIT_BILLING_ITEM_MISSING", ExceptionCode.Validation);
                }
                else if (ex.Message.IndexOf("PK_enrollment_deposit_date", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_ENROLLMENTDEPOSIT_UNIQUEDATE", ExceptionCode.Validation);
                }
                else if (ex.Message.IndexOf("ERR_TRANSACTION_DISTRIBUTION_UNBALANCED", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_TRANSACTION_DISTRIBUTION_UNBALANCED", ExceptionCode.Validation);
                }
                else
                {
                    throw;
                }
            }

            return returnValue;
        }

        private void ValidateEnrollmentDeposit()
        {
            // ensure distribution records are correctly created and formatted
            Distribution.ValidateDistributions(this.Distributions, this.Amount);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            this.NotLoadedFromDb();

            DbProviderFactory.GetDbProvider(this.school_id.Value).EnrollmentDepositDelete(loggedInUserId, this);
            return 0;
        }
        #endregion CRUD - class overrides

        #region Responsibility

        /// <summary>
        /// When the entire revenue cycle is selected and no rows were supplied, responsibility is
        /// built from the student's statement recipients. Otherwise the rows already supplied are
        /// consolidated.
        /// </summary>
        public void CalculateResponsibility(int loggedInUserId)
        {
            if (this.ResponsibilityType == TransactionResponsibilityType.EntireRevenueCycle
                && (this.Responsibility == null || this.Responsibility.Count == 0))
            {
                List<StatementRecipient> statement_recipients = StatementRecipient.StatementRecipientList(this.school_id.Value, this.StudentId, loggedInUserId);
                CalculateResponsibilityForStatementRecipients(statement_recipients);
            }
            else
            {
                this.Responsibility = TransactionResponsibility.ConsolidateResponsibility(this.Responsibility);
            }

            // For custom amounts the parts must add up exactly to Amount. For example, an Amount
            // of 500 with rows of 300 and 150 sums to 450 and throws. Null responsibility also
            // throws.
            if (this.ResponsibilityType == TransactionResponsibilityType.CustomAmounts)
            {
                if (this.Responsibility == null || this.Amount != this.Responsibility.Sum(r => r.Amount))
                {
                    throw new cBLException("Total responsibility must equal the total amount", ExceptionCode.Validation);
                }
            }
        }
        #endregion Responsibility

        #endregion Methods

        #region helper classes

        [DataContract]
        public class EnrollmentDepositDate
        {
            [DataMember]
            [DALColumn("date")]
            public DateTime Date { get; set; }

            [DataMember]
            [DALColumn("multiplier")]
            public decimal Multiplier { get; set; }

            [DataMember]
            [DALColumn("amount")]
            public decimal Amount { get; set; }
        }

        [DataContract]
        public class EnrollmentDepositBillingItem
        {
            [DataMember]
            [DALColumn("billing_item_header_id")]
            public Int32 BillingItemHeaderId { get; set; }
        }

        #endregion helper classes
    }
}
