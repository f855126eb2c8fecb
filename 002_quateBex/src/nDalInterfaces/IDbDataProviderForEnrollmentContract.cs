/*
 * Declares enrollment-contract data calls, grouped by region: contract types, payment plans, fees,
 * contract rendering and generation, signatures, deposits and acceptance. Much of the rendering is
 * keyed by applicationFormId together with keyId, so the reads and saves for one rendered contract
 * take the same pair.
 */
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using System.Data;
using IContractType = quateBex.nBusObjInterfaces.nEnrollmentContract.IContractType;
using System;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All of the data provider methods for the schema 'EnrollmentContract'
    /// </summary>
    public interface IDbDataProviderForEnrollmentContract
    {
        #region contract types
        IDataReader ContractTypeGet(int? id, bool? active);

        int ContractTypeSave(IContractType data);

        void ContractTypeDelete(int id);
        #endregion

        #region payment plans
        IDataReader PaymentPlanGet(int? paymentPlanId);

        /// <summary>
        /// Reads by the applicationFormId and keyId pair that ContractRenderPaymentPlanSave also
        /// takes, so the save writes back to the record this call reads.
        /// </summary>
        IDataReader ContractRenderPaymentPlanGet(int applicationFormId, int keyId);

        void ContractRenderPaymentPlanSave(int applicationFormId, int keyId, int paymentPlanId, bool? contractTuitionInsId, int loggedInUserId);

        IDataReader ContractFormPaymentPlanList(int formId);

        IDataReader ContractFormPaymentPlanSelect(int formId);

        void ContractFormPaymentPlanSave(int loggedInUserId, int formId, string plansXml);
        #endregion

        #region fees
        IDataReader ContractFeeGet(int? applicationFormId, int? feeId, int? feeTypeId, bool? includeEligibleGrades);

        int ContractFeeSave(IContractFee fee);

        void ContractFeeDelete(int feeId);
        #endregion

        #region Contracts
        /// <summary>
        /// Every key is nullable and the result is a DataSet; ContractRenderFeeScheduleUpdate
        /// writes fee changes back by id and user.
        /// </summary>
        DataSet ContractRenderFeeSchedule(int? applicationFormId, int? userId, int? keyId);

        void ContractRenderFeeScheduleUpdate(int id, int userId, IProspectContractFees fees);

        void GenerateEnrollmentContracts(int applicationFormId, int? userId, int loggedInUserId);

        /// <summary>
        /// Copies a form under a new name, contract type and school year label, and returns an int.
        /// </summary>
        int ContractFormCopy(int applicationFormId, string applicationFormName, int contractTypeId, string schoolYearLabel, int loggedInUserId);
        #endregion

        IDataReader ContractSignaturesRenderGet(int applicationFormId, int keyId);

        int ContractSignatureSave(IContractSignature sig);

        IDataReader ContractDepositListGet(int applicationFormId, bool allGrades);

        void ContractRenderApplyForAidIndUpdate(int contractId, bool applyForAidInd, int loggedInUserId);

        /// <summary>
        /// Takes only keyId and the acting user, with no applicationFormId.
        /// </summary>
        void ContractRenderAccept(int keyId, int loggedInUserId);

        IDataReader PaymentPlanGet();

        void PaymentPlanSave(string plansXml, Int32 loggedInUserId);

        IDataReader ContractPaymentPlanGet(int applicationFormId, bool? includeEligible);

        void ContractPaymentPlanSave(int applicationFormId, string plansXml, Int32 loggedInUserId);

        void ContractPaymentPlanDelete(int applicationFormId, int? paymentPlanId);

        /// <summary>
        /// Creates a copy of the selected form.
        /// </summary>
        /// <param name="applicationFormId">The application form Id.</param>
        /// <param name="applicationFormName">New name for the form.</param>
        /// <param name="contractTypeId">The contract type Id.</param>
        /// <param name="schoolYearLabel">The school year for the form.</param>
        int ContractFormCopy(int applicationFormId, string applicationFormName, int contractTypeId, string schoolYearLabel);

        IDataReader ContractDepositGet(int? applicationFormId, int? depositId, bool? includeEligibleGrades);

        /// <summary>
        /// Saves a user's selected apply for financial aid setting.
        /// </summary>
        /// <param name="schoolId">The site's Id.</param>
        /// <param name="contractId">The Contract Id.</param>
        /// <param name="applyForAidInd">Is the contract to apply for aid.</param>
        /// <param name="loggedInUserId">The user's Id.</param>
        void ContractRenderApplyForAidIndUpdate(int schoolId, int contractId, bool applyForAidInd, Int32 loggedInUserId);
    }
}
