/*
 * Contract for an enrollment contract given to a user for a school year. It holds effective, end,
 * send, return and due dates, amounts due and paid, deposit, tuition and insurance. It also holds
 * hold and no-return details, payment plan and application links, status, reminder days, and
 * contract type and application form references.
 */
using System;
using quateBex.nBusObjInterfaces.nOnlineApplication;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IProspectContract : IBaseObj
    {

        int UserId { get; set; }
        int? ContractId { get; set; }
        string SchoolYearLabel { get; set; }
        DateTime? EffectiveDate { get; set; }
        DateTime? EndDate { get; set; }
        DateTime? SendDate { get; set; }
        DateTime? ReturnDate { get; set; }
        /// <summary>
        /// Money values here are nullable doubles, while IProspectContractFees.Amount is a decimal,
        /// so converting between them can change rounding.
        /// </summary>
        double? AmountDue { get; set; }
        double? AmountPaid { get; set; }
        double? DepositAmtDue { get; set; }
        double? DepositAmountReceived { get; set; }
        DateTime? DepositReceivedDate { get; set; }
        IAttachmentFile AttachmentFile { get; set; }
        string Comment { get; set; }
        double? Tuition { get; set; }
        bool? TuitionIns { get; set; }
        /// <summary>
        /// Hold, HoldTypeId and HoldReason are all optional; none of them depends on another
        /// through this contract.
        /// </summary>
        bool? Hold { get; set; }
        int? HoldTypeId { get; set; }
        string HoldReason { get; set; }
        string SpecialComment { get; set; }
        int? PaymentPlanId { get; set; }
        int? ApplicationFormId { get; set; }
        int? ApplicationId { get; set; }
        bool? ApplyForAidInd { get; set; }
        string ContractStatusDesc { get; set; }
        int? ContractStatusId { get; set; }
        bool? ContractManualSubmit { get; set; }
        /// <summary>
        /// All four NoReturn fields are nullable, so any of them may be missing.
        /// </summary>
        bool? NoReturn { get; set; }
        int? NoReturnBy { get; set; }
        DateTime? NoReturnDate { get; set; }
        string NoReturnComment { get; set; }
        DateTime? DueDate { get; set; }
        int? ReminderDays { get; set; }
        IContractType ContractType { get; set; }
        IApplicationForm ApplicationForm { get; set; }


    }

}
