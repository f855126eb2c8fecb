/*
 * Extends an online form with an application fee, payment and gateway data, contract and
 * school-year settings, deposit rules and a notification email id.
 */
namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    using nOnlineForm;

    public interface IApplicationForm : IOnlineForm
    {
        /// <summary>
        /// Fee and Percentage are nullable decimals, so either can be left unset.
        /// </summary>
        decimal? Fee { get; set; }
        string WaiverCode { get; set; }
        string PaymentXML { get; set; }
        IGatewayAccount GatewayAccount { get; set; }

        int? ContractTypeId { get; set; }
        string SchoolYear { get; set; }
        bool FinancialAidVisible { get; set; }
        bool InquiryAdmissionsInd { get; set; }
        string GradesXML { get; set; }

        int? DepositMethodType { get; set; }
        decimal? Percentage { get; set; }
        int? PercentageTypeId { get; set; }

        int? SendNotifEmailId { get; set; }
    }
}
