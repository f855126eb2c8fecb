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
    }
}
