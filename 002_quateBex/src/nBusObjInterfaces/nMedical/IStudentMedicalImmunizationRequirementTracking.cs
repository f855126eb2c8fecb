/*
 * Holds one on/off Enabled setting for immunization requirement tracking, with no id or student
 * field.
 */
using System.Linq;

namespace quateBex.nBusObjInterfaces.nMedical
{
    /// <summary>
    /// This is a dudmy interface to get the "serializeXml" method from base obj
    /// </summary>
    public interface IStudentMedicalImmunizationRequirementTracking : quateBex.nBusObjInterfaces.IBaseObj 
    {
        bool Enabled { get; set; }

    }
}
