#region Namespace/USING directives
using System;
using System.Data;
using System.Data.SqlClient;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using clEnum.nEnum;
#endregion
namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForEnrollmentContract {

        #region Contract

        #region Contract Type

        IDataReader ContractTypeGet(int? id, bool? active);

        int ContractTypeSave(IContractType data);

        void ContractTypeDelete(int id);

        #endregion

        #region PaymentPlan

        IDataReader PaymentPlanGet();

        void PaymentPlanSave(string plansXml, Int32 loggedInUserId);

        IDataReader ContractPaymentPlanGet(int applicationFormId, bool? includeEligible);

        void ContractPaymentPlanSave(int applicationFormId, string plansXml, Int32 loggedInUserId);

        void ContractPaymentPlanDelete(int applicationFormId, int? paymentPlanId);
        #endregion

        #region Fee

        IDataReader ContractFeeGet(int? applicationFormId, int? feeId, int? feeTypeId, bool? includeEligibleGrades);

        int ContractFeeSave(IContractFee fee);

        void ContractFeeDelete(int feeId);

        /// <summary>
        /// Gets a tuition fee schedule for a Prospect that they will view and accept in iCharter.
        /// </summary>
        /// <param name="applicationFormId">The application form Id.</param>
        /// <param name="userId">The contract user Id.</param>
        /// <param name="keyId">The contract's access key if accessing via a link. Pass Null for internal access.</param>
        /// <returns>A DataSet containing fee schedule.</returns>
        DataSet ContractRenderFeeSchedule(int? applicationFormId, int? userId, int? keyId);

        /// <summary>
        /// Saves any quantity and discount changes made to the users fee schedule. 
        /// </summary>
        /// <param name="id">The Id of the table being edited.</param>
        /// <param name="userId">The logged in user's userId.</param>
        /// <param name="fees">The Interface object containing the fee item being edited.</param>
        void ContractRenderFeeScheduleUpdate(int id, int userId, IProspectContractFees fees);

        /// <summary>
        /// Generates the contracts for the selected form.
        /// </summary>
        /// <param name="applicationFormId">The application form Id.</param>
        /// <param name="userId">The user's Id.</param>
        /// <param name="loggedInUserId">The logged in user's Id.</param>
        void GenerateEnrollmentContracts(int applicationFormId, int? userId, int loggedInUserId);

        /// <summary>
        /// Gets the signature information for a form.
        /// </summary>
        /// <param name="applicationFormId">The application form Id.</param>
        /// <param name="keyId">The user's key value if this is being accessed via a link.</param>
        /// <returns>The Confirmation DataReader.</returns>
        IDataReader ContractSignaturesRenderGet(int applicationFormId, int keyId);

        /// <summary>
        /// Creates a copy of the selected form.
        /// </summary>
        /// <param name="applicationFormId">The application form Id.</param>
        /// <param name="applicationFormName">New name for the form.</param>
        /// <param name="contractTypeId">The contract type Id.</param>
        /// <param name="schoolYearLabel">The school year for the form.</param>
        int ContractFormCopy(int applicationFormId, string applicationFormName, int contractTypeId, string schoolYearLabel);

        /// <summary>
        /// Saves a user's contract signature from iCharter.
        /// </summary>
        /// <param name="sig">The Contract or User Signature.</param>
        /// <returns>The result.</returns>
        int ContractSignatureSave(IContractSignature sig);

        /// <summary>
        /// Gets the payment plan information for the user.
        /// </summary>
        /// <param name="applicationFormId">The application form Id.</param>
        /// <param name="keyId">The user's key value if the report is being accessed via a link.</param>
        /// <returns>A DataReader containing the user's contract payment plan information.</returns>
        IDataReader ContractRenderPaymentPlanGet(int applicationFormId, int keyId);

        /// <summary>
        /// Saves changes to the user's payment plan selection.
        /// </summary>
        /// <param name="applicationFormId">The application form Id.</param>
        /// <param name="contractId">The user's selected payment plan Id.</param>
        /// <param name="paymentPlanId">The selected payment plan Id.</param>
        /// <param name="contractTuitionInsId">Is the user's contract Tuition an Installment?</param>
        /// <param name="loggedInUserId">The logged in user's Id.</param>
        void ContractRenderPaymentPlanSave(int applicationFormId, int contractId, int paymentPlanId, bool? contractTuitionInsId, Int32 loggedInUserId);

        #region Deposit

        IDataReader ContractDepositGet(int? applicationFormId, int? depositId, bool? includeEligibleGrades);

        /// <summary>
        /// Gets the Contract Deposits for the selected form.
        /// </summary>
        /// <param name="applicationFormId">The application form Id.</param>
        /// <param name="allGrades">All Grades - true</param>
        /// <returns>A List of Contract Deposits.</returns>
        IDataReader ContractDepositListGet(int applicationFormId, bool allGrades);

        #endregion

        /// <summary>
        /// Saves a user's selected apply for financial aid setting.
        /// </summary>
        /// <param name="schoolId">The site's Id.</param>
        /// <param name="contractId">The Contract Id.</param>
        /// <param name="applyForAidInd">Is the contract to apply for aid.</param>
        /// <param name="loggedInUserId">The user's Id.</param>
        void ContractRenderApplyForAidIndUpdate(int schoolId, int contractId, bool applyForAidInd, Int32 loggedInUserId);

        /// <summary>
        /// Marks a user's contract as accepted.
        /// </summary>
        /// <param name="keyId">userContractId</param>
        /// <param name="loggedInUserId">The person mark the contract 'Accepted'</param>
        void ContractRenderAccept(int keyId, Int32 loggedInUserId);
        #endregion

        #endregion
    }
}
