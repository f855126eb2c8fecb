/*
 * A billing item header: a lookup entry that also carries the billing item type.
 */
namespace quateBex.nBusObjInterfaces.nFinancials
{
    public interface IBillingItemHeader : IBaseObj, ITableEntry
    {
        clEnum.cEnum.BillingItemType? Type { get; set; }
    }
}
