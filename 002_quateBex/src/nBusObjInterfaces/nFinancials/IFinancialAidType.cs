/*
 * A school's lookup entry for a financial aid type: the table entry with nothing added.
 */
namespace quateBex.nBusObjInterfaces.nFinancials
{
    public interface IFinancialAidType : IBaseObj, ITableEntry
    {
    }
}
