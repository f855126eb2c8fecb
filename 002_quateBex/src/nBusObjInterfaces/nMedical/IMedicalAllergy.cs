/*
 * A school's lookup entry for a allergy: the medical table entry with nothing added.
 */
namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalAllergy : IMedicalTableEntry
    {
    }
}
