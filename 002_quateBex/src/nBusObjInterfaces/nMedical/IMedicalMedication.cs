/*
 * A school's lookup entry for a medication: the medical table entry with nothing added.
 */
namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalMedication : IMedicalTableEntry
    {
    }
}
