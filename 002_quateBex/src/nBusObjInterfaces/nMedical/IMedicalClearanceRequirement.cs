/*
 * A medical table entry plus a clearance frequency code telling how often it applies.
 */
namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalClearanceRequirement : quateBex.nBusObjInterfaces.nMedical.IMedicalTableEntry, quateBex.nBusObjInterfaces.IBaseObj 
    {
        clEnum.cEnum.MedicalClearanceFrequency FrequencyCode { get; set; }
    }
}
