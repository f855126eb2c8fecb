/*
 * Contract for an admission program with a nullable id and a name.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IAdmissionProgram : IBaseObj
    {
        int? AdmissionProgramId { get; set; }
        string Name { get; set; }
      
    }

}
