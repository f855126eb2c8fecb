/*
 * Declares the data-access contract that the financial business objects use to reach the database:
 * setup lookups, charges, payments, credits, payment plans, financial aid, deposits,
 * distributions, ledger runs and settings. Reads come back as IDataReader, which is forward-only
 * and should be disposed by the caller once read. Writes take either the business object or an XML
 * string the caller builds. Many areas pair a Prep reader that supplies candidate rows with a void
 * Save that takes the caller's XML. Most members take loggedInUserId first as the acting user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum;

namespace quateBex.nDalInterfaces {



    /// <summary>
    /// Interface to marry the financials objects to their database access forms
    /// </summary>
    public interface IDbDataProviderForFinancials {
        #region Financial Setup

        #region Action Type
        //Action Type
        IDataReader BillingActionTypeList();
        /// <summary>
        /// Each setup area in this region has the same shape. There is a List reader and a
        /// DetailList reader, both with no arguments. Save takes the whole object and returns an
        /// Int32. Delete also takes the whole object rather than an id, and also returns an Int32.
        /// Only the acting user is passed alongside.
        /// </summary>
        IDataReader BillingActionTypeDetailList();
        /// <summary>
        /// loggedInUserId identifies who performs the write; the readers above take no user, so
        /// their parameters cannot make them vary by caller.
        /// </summary>
        int BillingActionTypeSave(int loggedInUserId, IBillingActionType actionType);
        int BillingActionTypeDelete(int loggedInUserId, IBillingActionType actionType);
        #endregion

        #region Note Type
        //NoteType
        IDataReader BillingNoteTypeList();
        IDataReader BillingNoteTypeDetailList();
        int BillingNoteTypeSave(int loggedInUserId, IBillingNoteType noteType);
        /// <summary>
        /// The parameter is named actionType, but its type is IBillingNoteType, so it carries a
        /// note type just like the Save above.
        /// </summary>
        int BillingNoteTypeDelete(int loggedInUserId, IBillingNoteType actionType); 
        #endregion

        #region Item Header

        //Item Header
        IDataReader BillingItemHeaderList();
        IDataReader BillingItemHeaderDetailList();
        int BillingItemHeaderSave(int loggedInUserId, IBillingItemHeader header);
        /// <summary>
        /// Here too the parameter keeps the name actionType while carrying an IBillingItemHeader.
        /// </summary>
        int BillingItemHeaderDelete(int loggedInUserId, IBillingItemHeader actionType);

        #endregion

        #region Payment Plans

        //Payment Plan Header
        IDataReader PaymentPlanHeaderList();
        IDataReader PaymentPlanHeaderDetailList();
        int PaymentPlanHeaderSave(int loggedInUserId, IPaymentPlanHeader header);
        /// <summary>
        /// Saves several payment plan headers in one call from a single string rather than one
        /// object at a time. Because it is void, it returns no Int32 per header the way
        /// PaymentPlanHeaderSave does.
        /// </summary>
        void PaymentPlanHeaderListSave(int loggedInUserId, string paymentPlanheaders);
        int PaymentPlanHeaderDelete(int loggedInUserId, IPaymentPlanHeader header);

        #endregion

        #region Financial Aid

        //Financial Aid Type
        IDataReader FinancialAidTypeList();
        IDataReader FinancialAidTypeDetailList();
        int FinancialAidTypeSave(int loggedInUserId, IFinancialAidType financialAidType);
        int FinancialAidTypeDelete(int loggedInUserId, IFinancialAidType financialAidType);

        #endregion

        #endregion

        #region Group Fee & Payment Plan

        /// <summary>
        /// Retrieves a list of students who will generate a charge for a particular payment plan.
        /// </summary>
        /// <param name="paymentPlanHeaderId">The payment plan header id.</param>
        /// <returns>An <see cref="IDataReader" /> with student information.</returns>
        IDataReader PaymentPlanStudentList(int paymentPlanHeaderId, int schoolYearId);

        /// <summary>
        /// Retrieves a list of student to be charged for a grade level.
        /// </summary>
        /// <param name="gradeId">The grade whose student will be charged.</param>
        /// <returns>An <see cref="IDataReader" /> with student demographic information.</returns>
        IDataReader GradeLevelStudentList(int gradeId, int schoolYearId);

        /// <summary>
        /// Retrieves a list of student to be charged for existing charges.
        /// </summary>
        /// <param name="billingItemHeaderId">The specific billing item</param>
        /// <returns>An <see cref="IDataReader" /> with student demographic information.</returns>
        IDataReader ExistingChargeUserList(int billingItemHeaderId, int dateType, DateTime? fromDate, DateTime? toDate);

        #endregion

        #region Responsibilities

        /// <summary>
        /// Retrieves a list of users alongside their associated statement recipients.
        /// </summary>
        /// <param name="loggedInUserId">The user id of the user querying these statement recipients.</param>
        /// <param name="userId">The user id of a specific billing user.</param>
        /// <returns>An <see cref="IDataReader"/> with user demographic data.</returns>
        IDataReader StatementRecipientList(int loggedInUserId, int userId);

        /// <summary>
        /// Saves the statement recipient XML.
        /// </summary>
        /// <param name="loggedInUserId">The user id of the person querying the statment recipients.</param>
        /// <param name="userId">The user id of a person with a statment recipient preference.</param>
        /// <param name="recipientsXml">The XML string indicating all the intended recipients.</param>
        void StatementRecipientListSave(int loggedInUserId, int userId, string recipientsXml);

        /// <summary>
        /// Both payer responsibility readers take the same pair of ids: the acting user, and the
        /// billing user whose responsibilities are read. The second reader returns payment plan
        /// details for that same userId.
        /// </summary>
        IDataReader PayerResponsibilityList(int loggedInUserId, int userId);

        IDataReader PayerResponsibilityPaymentPlanDetails(int loggedInUserId, int userId);

        #endregion

        #region Distribution Postings

        /// <summary>
        /// Gets a lits of <see cref="IBillingDistributionSetting"/>s based upon the <see cref="IBillingDistributionSetting"/> provided
        /// Any default values in the <see cref="IBillingDistributionSetting"/> will be included in the query. 
        /// </summary>
        /// <param name="item"></param>
        /// <returns><see cref="IDataReader"/> containing the list of <see cref="IBillingDistributionSetting"/>.</returns>
        int BillingDistributionSettingGet(int loggedInUserId, IBillingDistributionSetting item);

        /// <summary>
        /// Saves the <see cref="IBillingDistributionSetting"/> in the database.
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="item"></param>
        void BillingDistributionSettingSave(int loggedInUserId, IBillingDistributionSetting item);

        /// <summary>
        /// Gets a prepared list of <see cref="IBillingItem"/>s for a <see cref="ISchoolYear"/>, and calculates the applicable <see cref="IBillingDistributionSetting"/>s if the
        /// billing item's charging method for a another <see cref="IBillingItem"/> or <see cref="IStudentBillingYear"/>.
        /// </summary>
        /// <param name="loggedInUserId">The <see cref="Int32"/> corresponding to the logged in <see cref="IUser"/>.</param>
        /// <param name="schoolYearId">The <see cref="Int32"/> corresponding to the <see cref="ISchoolYear"/>.</param>
        /// <param name="transactionOwnerId">The <see cref="Int32"/> corresponding to the <see cref="IUser"/> who owns the <see cref="ITransaction"/>. </param>
        /// <param name="billingItemId">The <see cref="Int32"/> corresponding to the <see cref="IBillingitem"/>.</param>
        /// <param name="transactionType">The <see cref="TransactionType"/> corresponding to the <see cref="ITransaction"/> this routine to prepare information for.</param>
        /// <param name="transactionId">The <see cref="Int32"/> corresponding to the <see cref="ITransaction"/> whose distribution is to be prepared.</param>
        /// <returns>An <see cref="IDataReader"/> containing the <see cref="IBillingDistributionSetting"/> objects for the <see cref="ISchoolYear"/>.</returns>
        IDataReader TransactionDistributionPrep(int loggedInUserId, int schoolYearId, int billingItemId, int transactionOwnerId, cEnum.TransactionType transactionType, int transactionId);

        /// <summary>
        /// Saves the <see cref="IBillingDistribution"/> table.
        /// </summary>
        /// <param name="loggedInUserId">The <see cref="Int32"/> corresponding to the logged in <see cref="IUser"/>.</param>
        /// <param name="transactionId">The <see cref="Int32"/> corresponding to the <see cref="ITransaction"/> at the other end of the <see cref="IBillingDistribution"/> setting.</param>
        /// <param name="distributionXml">The <see cref="IBillingDistribution"/> XML whose values are to be saved.</param>
        void TransactionDistributionSave(int loggedInUserId, int transactionId, string distributionXml);

        /// <summary>
        /// Gets a list of <see cref="IBillingDistribution"/> objects with the <see cref="ITransaction"/> corresponding to the <see cref="Int32"/> id property set in the thispre-
        /// configured to reflect what was chosen during the initial posting of the <see cref="ITransaction"/>.
        /// </summary>
        /// <param name="loggedInUserId">The <see cref="Int32"/> corresponding to the logged in <see cref="IUser"/>.</param>
        /// <param name="transactionId">The <see cref="Int32"/> corresponding to the <see cref="ITransaction"/> whose distribution is to be retrieved.</param>
        /// <returns>An <see cref="IDataReader"/> containing the prepared <see cref="IBillingDistribution"/> information.</returns>
        IDataReader TransactionDistributionList(int loggedInUserId, int transactionId);

        /// <summary>
        /// Gets a list of <see cref="IBillingDistribution"/> objects along with the historical values associated with a <see cref="ITransaction"/>.
        /// </summary>
        /// <param name="loggedInUserId">The <see cref="Int32"/> corresponding to the logged in <see cref="IUser"/>.</param>
        /// <param name="transactionId">The <see cref="Int32"/> corresponding to the <see cref="ITransaction"/> whose distribution is to be retrieved.</param>
        /// <returns>An <see cref="IDataReader"/> containing the <see cref="IBillingDistribution"/> information.</returns>
        IDataReader TransactionDistributionHistoryList(int loggedInUserId, int transactionId); 

        #endregion

        #region Post GL Run

        //Starts a data aggregation, or gets a list of data aggregations based upon the provided
        //time span and the current user.
        void PostGLRunGet(int loggedInUserId, IPostGLRun item);

        //Returns a list of the GL runs based upon when they were run.
        IDataReader PostGLRunList(int loggedInUserId, DateTime? start, DateTime? end);

        //Marks a GL run as having posted.
        void PostGLRunMarkPosted(int loggedInUserId, int postGLRunId);

        /// <summary>
        /// PostGLRunGet and PostGLRunStatusGet return nothing, so they can pass results back only
        /// through the IPostGLRun they are given. This save, by contrast, returns an Int32.
        /// </summary>
        int PostGLRunSave(int loggedInUserId, IPostGLRun item);
        
        //Gets the status of a post gl run
        void PostGLRunStatusGet(int loggedInUserId, IPostGLRun item);

        //Returns the transactions associated with a post gl run
        IDataReader PostGLRunTransactionList(int loggedInUserId, int postGLRunId);

        #endregion

        #region Settings

        //Financial Settings
        //Retrieves the Financial settings based upon what is provided in the IBillingFamilySetting
        void BillingFamilySettingGet(int loggedInUserId, IBillingFamilySetting item);
        /// <summary>
        /// Each settings Get in this region is void and takes the same object type as its Save.
        /// Anything Get reads can therefore reach the caller only by being written into item. Pass
        /// a live instance to Get, then hand an object of that type to Save.
        /// </summary>
        void BillingFamilySettingSave(int loggedInUserId, IBillingFamilySetting item);

        void BillingUserSettingGet(int loggedInUserId, IBillingUserSetting item);
        void BillingUserSettingSave(int loggedInUserId, IBillingUserSetting item);

        void BillingSettingGet(int loggedInUserId, IBillingSetting item);
        void BillingSettingSave(int loggedInUserId, IBillingSetting item);

        /// <summary>
        /// Unlike the settings Gets above, BillingYearGet both returns a reader and takes an item,
        /// and it selects the year by schoolYearId. The matching Save takes only the object.
        /// </summary>
        IDataReader BillingYearGet(int loggedInUserId, int schoolYearId, IBillingYear item);
        void BillingYearSave(int loggedInUserId, IBillingYear item);

        /// <summary>
        /// Reads billing years for one student, keyed by studentId rather than by school year.
        /// </summary>
        IDataReader StudentBillingYearList(int loggedInUserId, int studentId); 

        #endregion

        #region Items

        //Billing Items
        IDataReader BillingItemList(int loggedInUserId, int schoolYearId);
        /// <summary>
        /// Get members across this interface share this shape: an id plus an object of the matching
        /// type, with rows also returned as a reader. The reader must be closed whether or not the
        /// caller also uses the object.
        /// </summary>
        IDataReader BillingItemGet(int loggedInUserId, int id, IBillingItem item);
        int BillingItemSave(int loggedInUserId, IBillingItem item);
        /// <summary>
        /// Deletes from here on are void, unlike the setup deletes that return an Int32, so the
        /// caller gets no result value back from a delete.
        /// </summary>
        void BillingItemDelete(int loggedInUserId, IBillingItem item);

        /// <summary>
        /// Takes gradeId in addition to the schoolYearId that BillingItemList takes.
        /// </summary>
        IDataReader BillingItemFilteredList(int loggedInUserId, int schoolYearId, int gradeId);

        //Statement Recipient
        IDataReader BillingItemStatementRecipientList(int loggedInUserId, int billingItemId, int userId); 

        #endregion

        #region Actions

        //Actions
        IDataReader BillingActionList(int loggedInUserId, int userId);
        IDataReader BillingActionGet(int loggedInUserId, int id, IBillingAction action);
        /// <summary>
        /// Actions and notes follow the billing item shape: List by the billing userId, Get by id
        /// plus object, Save returning an Int32, and a void Delete that takes the whole object.
        /// </summary>
        int BillingActionSave(int loggedInUserId, IBillingAction action);
        void BillingActionDelete(int loggedInUserId, IBillingAction action);

        //Notes
        IDataReader BillingNoteList(int loggedInUserId, int userId);
        IDataReader BillingNoteGet(int loggedInUserId, int id, IBillingNote note);
        int BillingNoteSave(int loggedInUserId, IBillingNote note);
        void BillingNoteDelete(int loggedInUserId, IBillingNote note);
        /// <summary>
        /// Takes the same userId as BillingNoteList and returns a separate reader of suggested
        /// other people for that user's notes.
        /// </summary>
        IDataReader BillingNoteSuggestedOtherPeopleList(int loggedInUserId, int userId); 

        #endregion

        #region Transactions

        //Transactions
        IDataReader TransactionList(int loggedInUserId, int userId, DateTime? start, DateTime? end);

        //Gets a user transactions summary
        void UserTransactionsSummaryGet(int loggedInUserId, int userId, IUserTransactionsSummary item);

        //Update the post status and post date of specific transaction
        void UpdatePostStatus(int loggedInUserId, int id, byte postStatus, DateTime? postDate);

        /// <summary>
        /// Unlike TransactionList, both date bounds here are non-nullable DateTime, so the caller
        /// must always supply a range. allactivity is a plain flag passed along with the range.
        /// </summary>
        IDataReader PayerTransactionList(int loggedInUserId, int userId, DateTime start, DateTime end, bool allactivity);

        //Gets a payer transactions summary
        void PayerTransactionsSummaryGet(int loggedInUserId, int payerId, DateTime? start, DateTime? end, IPayerTransactionsSummary summary);

        //Get a payer transactions summary responsibility
        IDataReader PayerTransactionsResponsibilitySummaryGet(int loggedInUserId, int payerId, IPayerTransactionsSummary summary); 

        #endregion

        #region Charges

        //Charges
        IDataReader ChargeGet(int loggedInUserId, int id, ICharge charge);
        int ChargeSave(int loggedInUserId, ICharge charge);
        void ChargeDelete(int loggedInUserId, ICharge charge);

        IDataReader OpenChargesList(int loggedInUserId, int userId);
        /// <summary>
        /// Takes the same pair of ids as OpenChargesList, but reads open charges across a payer's
        /// responsibilities rather than the user's own.
        /// </summary>
        IDataReader PayerResponsibleOpenChargesList(int loggedInUserId, int userId);

        IDataReader ChargeAppliedTransactionsList(int loggedInUserId, int chargeId);
        /// <summary>
        /// Keyed by chargeId like the application readers around it. Charge sources are written in
        /// bulk through ChargeSourceBulkSave further down.
        /// </summary>
        IDataReader ChargeSourceList(int loggedInUserId, int chargeId); 
        /// <summary>
        /// Charges, payments and credits each expose the same trio. AppliedTransactionsList reads
        /// what is already applied. The Prep reader is keyed by the transaction id. The void
        /// ApplicationsSave takes that same id plus an applicationXml string built by the caller.
        /// </summary>
        IDataReader ChargeApplicationsPrep(int loggedInUserId, int chargeId);
        void ChargeApplicationsSave(int loggedInUserId, int chargeId, string applicationXml);

        //Date default
        DateTime? GetDefaultChargeDueDate(DateTime? date);

        /// <summary>
        /// Returns a nullable decimal, so callers must handle null. Like GetDefaultChargeDueDate,
        /// it takes no loggedInUserId, only the school year and the user.
        /// </summary>
        decimal? GetTRPChargeAmount(int schoolYearId, int userId);
        /// <summary>
        /// Used to view summary information, including calculated totals and other relevant information for a charge
        /// </summary>
        /// <param name="id">ID of the transaction, not transactionable item</param>
        IDataReader ChargeSummaryGet(int loggedInUserId, int id, IChargeSummary item);

        #endregion

        #region Payments

        //Payments
        IDataReader PaymentGet(int loggedInUserId, int id, IPayment payment);
        int PaymentSave(int loggedInUserId, IPayment payment);
        void PaymentDelete(int loggedInUserId, IPayment payment);

        /// <summary>
        /// Reads suggested payees for the given userId. The payment members around it follow the
        /// same shape as the charge members.
        /// </summary>
        IDataReader PaymentSuggestedPayeeList(int loggedInUserId, int userId);

        IDataReader PaymentAppliedTransactionsList(int loggedInUserId, int paymentId);
        IDataReader PaymentApplicationsPrep(int loggedInUserId, int paymentId);
        void PaymentApplicationsSave(int loggedInUserId, int paymentId, string applicationXml);

        /// <summary>
        /// Used to view summary information, including calculated totals and other relevant information for a payment
        /// </summary>
        /// <param name="id">ID of the payment</param>
        IDataReader PaymentSummaryGet(int loggedInUserId, int id, IPaymentSummary item);

        #endregion

        #region Payment Plans

        //Payment Plans
        IDataReader PaymentPlanList(int loggedInUserId, int schoolYearId);
        IDataReader PaymentPlanGet(int loggedInUserId, int id, IPaymentPlan item);
        int PaymentPlanSave(int loggedInUserId, IPaymentPlan item);
        void PaymentPlanDelete(int loggedInUserId, IPaymentPlan item);
        
        /// <summary>
        /// Used to get students' financial payment plans. StudentPaymentPlan
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="studentId"></param>
        /// <returns></returns>
        IDataReader StudentPaymentPlanList(int loggedInUserId, int studentId);

        /// <summary>
        /// Used to get the student's information to set up their creation of financial payments. StudentPaymentPlan
        /// </summary>
        /// <param name="studentPaymentPlanId"></param>
        /// <returns></returns>
        IDataReader StudentPaymentPlanPrep(int loggedInUserId, int studentId, int paymentPlanId);

        /// <summary>
        /// Enrolls a student in a financial payment plan.  StudentPaymentPlan
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="plan"></param>
        /// <returns></returns>
        int StudentPaymentPlanAdd(int loggedInUserId, IStudentPaymentPlan plan);
        /// <summary>
        /// Keyed by studentPaymentPlanId, which identifies one student's enrollment. This is
        /// different from the paymentPlanId that StudentPaymentPlanPrep takes.
        /// </summary>
        IDataReader StudentPaymentPlanDateList(int loggedInUserId, int studentPaymentPlanId);
        /// <summary>
        /// The parameter is named action but is an IStudentPaymentPlan.
        /// </summary>
        void StudentPaymentPlanDelete(int loggedInUserId, IStudentPaymentPlan action);
        /// <summary>
        /// The Prep takes the charge ids as IEnumerable&lt;int&gt;, while the save below takes one
        /// chargeXml string, so the caller converts the chosen charges to XML between the two
        /// calls.
        /// </summary>
        IDataReader StudentPaymentPlanAddChargesPrep(int loggedInUserId, IEnumerable<int> charges);
        void StudentPaymentPlanAddCharges(int loggedInUserId, string chargeXml);

        //Payment Plan Credit Source
        //This query is used to refresh the list after deleting a credit and after adding a payment to yield the appropriate sum for totals), i know this sucks.
        IDataReader StudentPaymentPlanCreditSourceRefreshList(int loggedInUserId, int studentPaymentPlanId);        
        /// <summary>
        /// Void, so whatever it reads can reach the caller only through item.
        /// </summary>
        void StudentPaymentPlanSummaryGet(int loggedInUserId, int id, IStudentPaymentPlanSummary item);
        /// <summary>
        /// The history reader and the charge reader below are both keyed by the same
        /// studentPaymentPlanId.
        /// </summary>
        IDataReader StudentPaymentPlanHistoryList(int loggedInUserId, int studentPaymentPlanId); 

        IDataReader StudentPaymentPlanChargeList(int loggedInUserId, int studentPaymentPlanId); 

        #endregion

        #region Financial Aid

        //Financial Aid
        IDataReader FinancialAidList(int loggedInUserId, int schoolYearId);
        IDataReader FinancialAidGet(int loggedInUserId, int id, IFinancialAid item);
        int FinancialAidSave(int loggedInUserId, IFinancialAid item);
        void FinancialAidDelete(int loggedInUserId, IFinancialAid item);

        IDataReader StudentFinancialAidCreditPrep(int loggedInUserId, int financialAidRequestId);
        /// <summary>
        /// Both financial aid credit readers take financialAidRequestId. CreditBulkSave and
        /// OpenChargesApplicationPrep accept the same id as an optional argument.
        /// </summary>
        IDataReader StudentFinancialAidCreditList(int loggedInUserId, int financialAidRequestId);
        #endregion

        #region Online Payment Processing

        //Online Payments
        IDataReader OnlinePaymentGet(int loggedInUserId, int id, IOnlinePayment payment);
        int OnlinePaymentAdd(int loggedInUserId, IOnlinePayment payment);
        /// <summary>
        /// OnlinePaymentAdd and OnlinePaymentSave both take a whole IOnlinePayment and return an
        /// Int32. Because they are separate members, the caller chooses explicitly between adding
        /// and saving.
        /// </summary>
        int OnlinePaymentSave(int loggedInUserId, IOnlinePayment payment);

        //Online Payment Form
        IDataReader OnlinePaymentFormList(int loggedInUserId);
        int OnlinePaymentFormSave(int loggedInUserId, IOnlinePaymentForm paymentForm);

        #endregion

        #region Credits

        //Credits
        IDataReader CreditGet(int loggedInUserId, int id, ICredit credit);
        int CreditSave(int loggedInUserId, ICredit credit);
        void CreditDelete(int loggedInUserId, ICredit credit);

        IDataReader CreditAppliedTransactionsList(int loggedInUserId, int creditId);
        IDataReader CreditApplicationsPrep(int loggedInUserId, int creditId);
        void CreditApplicationsSave(int loggedInUserId, int creditId, string applicationXml);

        /// <summary>
        /// Saves many credits from one creditsXml string and returns a reader.
        /// financialAidRequestId and enrollmentDepositId are nullable, so a batch can be tied to a
        /// financial aid request, to an enrollment deposit, or to neither. These match the ids
        /// taken by StudentFinancialAidCreditPrep and EnrollmentDepositCreditPrep.
        /// </summary>
        IDataReader CreditBulkSave(int loggedInUserId, string creditsXml, int? financialAidRequestId, int? enrollmentDepositId);

        /// <summary>
        /// Used to view summary information, including calculated totals and other relevant information for a credit
        /// </summary>
        /// <param name="id">ID of the payment</param>
        IDataReader CreditSummaryGet(int loggedInUserId, int id, ICreditSummary item);

        #endregion

        #region Get Unpaid Charges
        /// <summary>
        /// Saves many charges from one chargesXml string and returns a reader. A single nullable
        /// dueDate is passed per call rather than one per charge.
        /// </summary>
        IDataReader ChargeBulkSave(int loggedInUserId, string chargesXml, DateTime? dueDate = null);

        /// <summary>
        /// Void bulk save of charge sources from XML; no per-row result comes back.
        /// </summary>
        void ChargeSourceBulkSave(int loggedInUserId, string chargeSourcesXml); 
        #endregion

        #region Group Charges

        IDataReader StudentRequiredFeesGet(int loggedInUserId, int schoolYearId);

        IDataReader StudentPastDueChargesGet(int loggedInUserId, int schoolYearId);

        /// <summary>
        /// Takes the student list as one string rather than a collection, so the caller serializes
        /// the chosen students before the call.
        /// </summary>
        IDataReader GroupChargeConfigurationGet(int loggedInUserId, string studentList);

        /// <summary>
        /// importType is a bare int, and the items to match arrive as importItemXml; matches come
        /// back as a reader.
        /// </summary>
        IDataReader GroupChargeImportSearch(int loggedInUserId, int importType, string importItemXml);

        #endregion

        #region Processes

        //Deposit
        IDataReader DepositList(int loggedInUserId);
        /// <summary>
        /// DepositList takes only the acting user. DepositSave takes the whole IDeposit and returns
        /// an Int32. The suggested-payment summary Get below is void, so its results come back only
        /// through summary.
        /// </summary>
        int DepositSave(int loggedInUserId, IDeposit deposit);

        //Deposit Suggested Payment
        IDataReader DepositSuggestedPaymentList(int loggedInUserId);

        //Deposit Suggested Payment Summary
        void DepositSuggestedPaymentSummaryGet(int loggedInUserId, IDepositSuggestedPaymentSummary summary);

        #endregion

        #region Financial Home

        /// <summary>
        /// Gets the high level values for the financial home dashboard's receivables section.
        /// </summary>
        /// <param name="loggedInUserId">The user id of the person viewing the financial home dashboard page.</param>
        /// <param name="schoolYearId">The school year id of the selected school year for the receivables.</param>
        /// <param name="item">An instantiated object to store the receivables information.</param>
        void ReceivablesSummaryGet(int loggedInUserId, int? schoolYearId, IReceivablesSummary item); 


        #endregion

        #region Financial Tables
        /// <summary>
        /// Reads the financial table summary with no filter other than the acting user.
        /// </summary>
        IDataReader FinancialTableSummaryList(int loggedInUserId);
        #endregion

        #region Enrollment Deposits
        
        //School Year Enrollment Deposit Setting
        IDataReader SchoolYearEnrollmentDepositGet(int loggedInUserId, int id, ISchoolYearEnrollmentDeposit item);
        int SchoolYearEnrollmentDepositSave(int loggedInUserId, ISchoolYearEnrollmentDeposit item);
        /// <summary>
        /// Selects by schoolYearId, not by the id that SchoolYearEnrollmentDepositGet takes.
        /// </summary>
        IDataReader SchoolYearEnrollmentDepositSummaryGet(int loggedInUserId, int schoolYearId, ISchoolYearEnrollmentDepositSummary item);

        //Enrollment Deposit
        IDataReader EnrollmentDepositGet(int loggedInUserId, int id, IEnrollmentDeposit item);
        int EnrollmentDepositSave(int loggedInUserId, IEnrollmentDeposit item);
        /// <summary>
        /// The Prep takes studentId and schoolYearId plus an IEnrollmentDeposit. Get, Summary and
        /// Delete instead work from a deposit id or a deposit object.
        /// </summary>
        IDataReader EnrollmentDepositPrep(int loggedInUserId, int studentId, int schoolYearId, IEnrollmentDeposit item);
        IDataReader EnrollmentDepositSummaryGet(int loggedInUserId, int id, IEnrollmentDepositSummary item);
        void EnrollmentDepositDelete(int loggedInUserId, IEnrollmentDeposit item);

        //Enrollment Deposit Credit
        IDataReader EnrollmentDepositCreditPrep(int loggedInUserId, int enrollmentDepositId);
        /// <summary>
        /// Both enrollment deposit credit readers take enrollmentDepositId. CreditBulkSave and
        /// OpenChargesApplicationPrep accept the same id as an optional argument.
        /// </summary>
        IDataReader EnrollmentDepositCreditList(int loggedInUserId, int enrollmentDepositId);

        /// <summary>
        /// All three ids are nullable, so open charges can be prepared for a user, a financial aid
        /// request, an enrollment deposit, or any mix of them. TransactionApplicationBulkSave then
        /// takes the applications as one XML string.
        /// </summary>
        IDataReader OpenChargesApplicationPrep(int loggedInUserId, int? userId, int? financialAidRequestId, int? enrollmentDepositId);

        void TransactionApplicationBulkSave(int loggedInUserId, string applicationsXml);

        #endregion

        #region Financial Notification

        IDataReader FinancialNotificationList(int loggedInUserId);
        IDataReader FinancialNotificationGet(int loggedInUserId, int id, IFinancialNotification item);
        int FinancialNotificationSave(int loggedInUserId, IFinancialNotification item);
        void FinancialNotificationDelete(int loggedInUserId, IFinancialNotification item);
        /// <summary>
        /// Note the parameter order: userId comes before loggedInUserId here, the reverse of the
        /// rest of this interface, so positional callers must not swap them.
        /// </summary>
        IDataReader FinancialNotificationHistoryList(int userId, int loggedInUserId);
        #endregion

        #region Billing Year Setting
        IDataReader BillingYearSettingList(int loggedInUserId, int schoolYearId);
        /// <summary>
        /// Void save of one IBillingYearSetting. The list above is keyed by schoolYearId.
        /// </summary>
        void BillingYearSettingSave(int loggedInUserId, IBillingYearSetting item);
        #endregion

        #region Group Charge Delete
        /// <summary>
        /// Retrieves a list of distinct modifiedBy ids from students charges
        /// WIP for Add/Edit/Delete Group Charges
        /// </summary>
        /// <returns></returns>
        IDataReader ChargeModifiedUsers();
        #endregion

        #region Delete Group Charge
        /// <summary>
        /// Retrieves list of charges based upon search criteria
        /// tbl_billing_st_charge st left join
        /// tbl_billing_item_header bih
        /// </summary>
        /// <param name="billingItemHeaderId"></param>
        /// <param name="modifiedBy"></param>
        /// <returns></returns>
         IDataReader DeleteGroupChargeSearch(int? billingItemHeaderId, int? modifiedBy, int? dateType, DateTime? fromDate, DateTime? toDate);

        /// <summary>
        /// Takes all charge ids in one string and puts loggedInUserId last, the reverse of the
        /// usual order. DeleteGroupChargeSearch above, which finds the charges to pick from, takes
        /// no acting user.
        /// </summary>
        void DeleteGroupCharges(string chargeIds, int loggedInUserId);

        #endregion

        #region Aging Period Settings

        IDataReader AgingPeriodList(int loggedInUserId);
        /// <summary>
        /// Saves aging periods from one agingPeriodsXml string in a single void call, with no
        /// result per period.
        /// </summary>
        void AgingPeriodListSave(int loggedInUserId, string agingPeriodsXml);

        #endregion


        #region Journal Posting Settings

        /// <summary>
        /// Unlike the other settings Gets, this one returns a reader as well as taking item. The
        /// matching Save is void.
        /// </summary>
        IDataReader JournalPostingSettingGet(int loggedInUserId, IJournalPostingSetting item);
        void JournalPostingSettingSave(int loggedInUserId, IJournalPostingSetting item);

        #endregion
    }
}
