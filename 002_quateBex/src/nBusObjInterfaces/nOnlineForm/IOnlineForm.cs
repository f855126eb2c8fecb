/*
 * Members shared by IApplicationForm and ISchoolForm: form type, optional effective, end and due
 * dates, optional fee and waiver code, payment section settings with a gateway account, name,
 * active flag, e-signature numbers and a reminder flag.
 */
namespace quateBex.nBusObjInterfaces.nOnlineForm
{
    using System;
    using nOnlineApplication;

    public interface IOnlineForm : IBaseObj
    {
        int? ApplicationFormId { get; set; }
        int FormType { get; set; }
        DateTime? EffectiveDate { get; set; }
        DateTime? EndDate { get; set; }
        DateTime? DueDate { get; set; }
        decimal? Fee { get; set; }
        string WaiverCode { get; set; }
        bool PaymentSectionVisible { get; set; }
        int? DepositMethodType { get; set; }
        string PaymentXML { get; set; }
        /// <summary>
        /// Held as an object reference rather than an id, so the form carries the whole gateway
        /// account.
        /// </summary>
        IGatewayAccount GatewayAccount { get; set; }
        string Name { get; set; }
        bool? ActiveInd { get; set; }
        int? ESigNbr { get; set; }
        int? ESigFrom { get; set; }
        bool? ReminderWhenActive { get; set; }
    }
}
