/*
 * A school's lookup entry for a visit outcome: the medical table entry with nothing added.
 */
namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalVisitOutcome : IMedicalTableEntry
    {
    }
}
