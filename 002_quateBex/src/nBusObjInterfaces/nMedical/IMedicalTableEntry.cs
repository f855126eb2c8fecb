/*
 * Shared shape for medical list entries extended by reasons and requirements: nullable id,
 * description, active and in-use flags.
 */
using System;

namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalTableEntry : quateBex.nBusObjInterfaces.IBaseObj
    {
        Nullable<int> Id { get; set; }
        string Description { get; set; }
        bool Active { get; set; }
        bool InUse { get; set; }
    }
}
