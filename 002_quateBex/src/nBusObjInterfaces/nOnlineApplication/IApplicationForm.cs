/*
 * An online application form, adding contract type, school year, financial aid and inquiry flags,
 * grades XML, an optional percentage with its type, and an optional notification email id to
 * IOnlineForm.
 */
namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    using nOnlineForm;

    /// <summary>
    /// IBaseObj already comes through IOnlineForm; naming it again adds no members.
    /// </summary>
    public interface IApplicationForm : IOnlineForm , IBaseObj
    {
        int? ContractTypeId { get; set; }
        string SchoolYear { get; set; }
        bool FinancialAidVisible { get; set; }
        bool InquiryAdmissionsInd { get; set; }
        string GradesXML { get; set; }
        decimal? Percentage { get; set; }
        int? PercentageTypeId { get; set; }
        int? SendNotifEmailId { get; set; }
    }

}
