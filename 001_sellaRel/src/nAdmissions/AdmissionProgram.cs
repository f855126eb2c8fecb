/*
 * Data contract for an admission program that pairs a nullable id with a name taken from the
 * short_description column.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class AdmissionProgram : BaseObj, IAdmissionProgram
    {
        [DataMember]
        [DALColumn("admission_program_id")]
        public int? AdmissionProgramId { get; set; }
        [DataMember]
        [DALColumn("short_description")]
        public string Name { get; set; }
    }
}
