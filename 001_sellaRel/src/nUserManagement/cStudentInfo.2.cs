/*
 * Exposes cStudentInfoBase unchanged under the data contract name StudentInfo, with an empty
 * namespace.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nUserManagement;
using System.Runtime.Serialization;
namespace sellaRel.nUserManagement
{
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "", Name = "StudentInfo")]
    public class cStudentInfo : cStudentInfoBase
	{}
    
}
