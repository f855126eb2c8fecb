/*
 * Adds nothing to cStudentInfoBase; it only fixes the wire contract name and an empty namespace.
 */
using System.Runtime.Serialization;

using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserManagement
{
    [DataContract(Name = "StudentInfo", Namespace = "")]
    public class cStudentInfo : cStudentInfoBase
    {
    }
}
