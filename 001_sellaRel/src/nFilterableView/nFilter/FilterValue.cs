/*
 * A selectable option with its stored key, its display text and whether it is chosen, serialized
 * as a data contract.
 */
using sellaRel.nFilterableView;
using quateBex;
using sellaRel.nSchoolInfo;
using System.Runtime.Serialization;

namespace sellaRel.nFilterableView.nFilter
{
    [DataContract]
    public class FilterValue
    {
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int Key { get; set; }

        [DataMember]
        public bool Selected { get; set; }
    }
}
