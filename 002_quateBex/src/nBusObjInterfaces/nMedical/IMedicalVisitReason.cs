/*
 * A medical table entry for a visit reason, tied to one visit type.
 */
using clEnum;

namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalVisitReason : quateBex.nBusObjInterfaces.nMedical.IMedicalTableEntry, quateBex.nBusObjInterfaces.IBaseObj 
    {
        cEnum.MedicalVisitType MedicalVisitTypeId { get; set; }

    }


}
