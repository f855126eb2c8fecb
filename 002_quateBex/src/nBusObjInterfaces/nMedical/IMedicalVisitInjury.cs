/*
 * A school's lookup entry for a visit injury: the medical table entry with nothing added.
 */
namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalVisitInjury : IMedicalTableEntry
    {
    }
}
