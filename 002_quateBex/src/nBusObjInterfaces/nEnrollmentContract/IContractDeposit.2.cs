using System;
using quateBex.nBusObjInterfaces.nEnrollmentContract;

namespace quateBex.nBusObjInterfaces.nEnrollmentContract
{
    public interface IContractDeposit : IBaseObj
    {
        int? DepositId { get; set; }

        int ApplicationFormId { get; set; }

        decimal? DepositAmount { get; set; }

        int GradeId { get; set; }

        int GradeLevel { get; set; }

        string ShortDescription { get; set; }

        string DisplayDescription { get; set; }

    }

    public interface IContractFee : IBaseObj
    {
        int? FeeId { get; set; }

        int ApplicationFormId { get; set; }

        int FeeTypeId { get; set; }

        string Name { get; set; }

        decimal? Amount { get; set; }

        int SortOrder { get; set; }

        string GradesXML { get; set; }
    }

    public interface IContractPaymentPlan : IBaseObj
    {
        int? PaymentPlanId { get; set; }

        string Name { get; set; }

        int NbrPayments { get; set; }

        bool Active { get; set; }

        int? TuitionInsInd { get; set; }
    }

    public interface IContractRenderFeeSchedule : IBaseObj
    {
        int ContractId { get; set; }

        int UserId { get; set; }

        int ApplicationFormId { get; set; }

        string SchoolYearLabel { get; set; }

        double? Tuition { get; set; }

        string TuitionFeeName { get; set; }

    }

    public interface IContractSignature : IBaseObj
    {
        int? ContractSignatureId { get; set; }

        int ContractId { get; set; }

        int UserId { get; set; }

        int ApplicationFormId { get; set; }

        string SignedText { get; set; }

        DateTime SignedDate { get; set; }

        string FirstName { get; set; }

        string LastName { get; set; }

        string MiddleName { get; set; }

        string Prefix { get; set; }

        string Suffix { get; set; }

        bool IsAccepted { get; set; }

		int KeyId { get; set; }
    }
    
    public interface IContractType : IBaseObj
    {
        int? ContractTypeId { get; set; }

        int? CategoryId { get; set; }

        string Name { get; set; }

        bool? Active { get; set; }
    }

}
