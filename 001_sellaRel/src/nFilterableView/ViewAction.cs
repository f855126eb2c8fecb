/*
 * Defines the data-contract shapes a filterable view returns: ViewAction describes a per-row
 * action, and ViewResult carries the rows with TotalCount, TotalPages, AllRowsReturned and
 * FilterSummaries.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nFilterableView
{
    [DataContract]
    public class ViewAction
    {
        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Css { get; set; }
        
        /// <summary>
        /// Names the row property whose value the action uses, such as StudentId.
        /// </summary>
        [DataMember]
        public string ContextProperty { get; set; }
        
        [DataMember]
        public string VisibilityColumn { get; set; }
    }

    [DataContract]
    public class ViewResult
    {
        [DataMember]
        public IEnumerable Results { get; set; }

        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public int TotalPages { get; set; }

        [DataMember]
        public bool AllRowsReturned { get; set; }

        [DataMember]
        public List<string> FilterSummaries { get; set; }
    }
}
