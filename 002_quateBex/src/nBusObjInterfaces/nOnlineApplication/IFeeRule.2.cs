namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IFeeRule : IBaseObj
    {
        int? FeeRuleId { get; set; }
        decimal? FinancialAidAmount { get; set; }
        decimal FeeAmount { get; set; }
        bool Active { get; set; }
        int FeeRuleTypeId { get; set; }
        int FormTypeId { get; set; }
        string SelectedRoleString { get; set; }
        int[] SelectedRoles { get; }
    }
}
