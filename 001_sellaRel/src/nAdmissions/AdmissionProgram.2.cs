/*
 * Data object for an admission program: a nullable id and a name, filled from the
 * admission_program_id and short_description columns.
 */
using quateBex;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions
{
    class AdmissionProgram : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.IAdmissionProgram
    {
        [DataMember]
        [DALColumn("admission_program_id")]
        public int? AdmissionProgramId { get; set; }
        [DataMember]
        [DALColumn("short_description")]
        public string Name { get; set; }
    }
}
