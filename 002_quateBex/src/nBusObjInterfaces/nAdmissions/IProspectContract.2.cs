/*
 * Contract for a prospect's contract record, tied to a user id and a school year label. It covers
 * effective, end, send and return dates, amounts due and paid, deposit, tuition, payment plan,
 * contract type and status, and the application form it links to. Money values are double?, so
 * they are binary floating point and may be absent.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nOnlineApplication;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectContract : IBaseObj
	{
		
		int UserId { get; set; }
		int? ContractId { get; set; }
		String SchoolYearLabel { get; set; }
		DateTime? EffectiveDate { get; set; }
		DateTime? EndDate { get; set; }
		DateTime? SendDate { get; set; }
		DateTime? ReturnDate { get; set; }
		double? AmountDue { get; set; }
		double? AmountPaid { get; set; }
		double? DepositAmtDue { get; set; }
		double? DepositAmountReceived { get; set; }
		DateTime? DepositReceivedDate { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
		String Comment { get; set; }
		
		double? Tuition { get; set; }
		
		bool? TuitionIns { get; set; }
		
		/// <summary>
		/// Hold, HoldTypeId and HoldReason are independent members, so the type does not force a
		/// hold type or reason when Hold is true.
		/// </summary>
		bool? Hold { get; set; }
		int? HoldTypeId { get; set; }
		String HoldReason { get; set; }
		String SpecialComment { get; set; }
		int? PaymentPlanId { get; set; }
		int? ApplicationFormId { get; set; }
		int? ApplicationId { get; set; }
		
		bool? ApplyForAidInd { get; set; }
        
		String ContractStatusDesc { get; set; }
		int? ContractStatusId { get; set; }
		bool? ContractManualSubmit { get; set; }
        /// <summary>
        /// NoReturn, NoReturnBy, NoReturnDate and NoReturnComment form one group: a nullable flag
        /// plus the user id, date and comment that go with it.
        /// </summary>
        bool? NoReturn { get; set; }
        int? NoReturnBy { get; set; }
        DateTime? NoReturnDate { get; set; }
        String NoReturnComment { get; set; }
        IContractType ContractType { get; set; }
        IApplicationForm ApplicationForm { get; set; }
	}
}
