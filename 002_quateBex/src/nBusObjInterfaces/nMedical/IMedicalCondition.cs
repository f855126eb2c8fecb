/*
 * A school's lookup entry for a medical condition: the medical table entry with nothing added.
 */
namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalCondition : IMedicalTableEntry
    {
    }
}
