/*
 * Names the uploaded temporary file for each import type; a null or empty name means that type is
 * skipped during both validation and staging. CreateTableEntries is passed through to staging, so
 * unknown code-table descriptions can be added later rather than failing.
 */
using System.Runtime.Serialization;

namespace sellaRel.nMedical.Import
{
    [DataContract]
    public class MedicalImportStageParameters : BaseObj
    {
        [DataMember]
        public string SummaryFile { get; set; }

        [DataMember]
        public string MedicationFile { get; set; }

        [DataMember]
        public string AllergyFile { get; set; }

        [DataMember]
        public string ConditionFile { get; set; }

        [DataMember]
        public bool CreateTableEntries { get; set; }
    }
}
