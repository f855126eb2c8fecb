/*
 * A school's lookup entry for a billing note type: the table entry with nothing added.
 */
namespace quateBex.nBusObjInterfaces.nFinancials
{
    public interface IBillingNoteType : IBaseObj, ITableEntry
    {
    }
}
