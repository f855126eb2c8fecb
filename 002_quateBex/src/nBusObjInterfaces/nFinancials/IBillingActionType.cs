/*
 * A school's lookup entry for a billing action type: the table entry with nothing added.
 */
namespace quateBex.nBusObjInterfaces.nFinancials
{
    public interface IBillingActionType : IBaseObj, ITableEntry
    {
    }
}
