/*
 * Request for a file match: the temp file name, which the matcher deletes after reading, and the
 * import type that picks the row layout.
 */
using quateBex.nDalInterfaces;
using sellaRel.nTools;
using sellaRel;
using quateBex;
using System.Runtime.Serialization;

namespace sellaRel.nFinancials.Import
{
    [DataContract]
    public class ChargeImportMatchParameters : BaseObj
    {
        [DataMember]
        public string ImportFile { get; set; }
        [DataMember]
        public clEnum.cEnum.ChargeImportType ImportType { get; set; }
        [DataMember]
        public bool CreateTableEntries { get; set; }
    }
}
