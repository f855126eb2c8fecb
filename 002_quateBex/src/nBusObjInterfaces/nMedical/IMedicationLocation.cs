/*
 * A school's lookup entry for a medication location: the medical table entry with nothing added.
 */
namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicationLocation : IMedicalTableEntry
    {
    }
}
