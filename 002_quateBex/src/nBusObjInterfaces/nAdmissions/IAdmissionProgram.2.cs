/*
 * An admission program with a nullable id and a name.
 */
using quateBex.nBusObjInterfaces;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface IAdmissionProgram : IBaseObj
  {
    int? AdmissionProgramId { get; set; }
    string Name { get; set; }
  }
}
