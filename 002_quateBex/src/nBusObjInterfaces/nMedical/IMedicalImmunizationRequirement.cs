/*
 * A medical table entry for an immunization plus a required flag.
 */
namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalImmunizationRequirement : quateBex.nBusObjInterfaces.nMedical.IMedicalTableEntry, quateBex.nBusObjInterfaces.IBaseObj 
    {
        bool Required { get; set; }

    }
}
