/*
 * A school's lookup entry for a medical history category: the medical table entry with nothing added.
 */
namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalHistoryCategory : IMedicalTableEntry
    {
    }
}
