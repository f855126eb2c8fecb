/*
 * A fee rule: fee amount, optional financial aid amount, active flag, rule and form type ids, and
 * roles given as a string.
 */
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
        /// <summary>
        /// No setter, so through this interface roles are set via SelectedRoleString; the returned
        /// array itself stays mutable.
        /// </summary>
        int[] SelectedRoles { get; }
    }
}
