/*
 * A school's lookup entry for a medical note type: the medical table entry with nothing added.
 */
namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalNoteType : IMedicalTableEntry
    {
    }
}
