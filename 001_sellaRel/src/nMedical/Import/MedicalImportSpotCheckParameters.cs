/*
 * Carries the import id together with a start index and page size, which pick the window of staged
 * records to return for a spot check.
 */
using System.Runtime.Serialization;

namespace sellaRel.nMedical.Import
{
    [DataContract]
    public class MedicalImportSpotCheckParameters : BaseObj
    {
        [DataMember]
        public int ImportId { get; set; }

        [DataMember]
        public int StartIndex { get; set; }

        [DataMember]
        public int PageSize { get; set; }
    }
}
