/*
 * Serializable grid row that holds a list of columns, an in-use flag and two optional ids; the
 * constructor starts each row unused, with an empty, non-null column list.
 */
using System.Collections.Generic;

using quateBex;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace sellaRel.nPageEngine
{
    [DataContract(Namespace = "")]
    [KnownType(typeof(Row))]
    public class Row
    {
        
        [DataMember]
        public List<Column> Columns { get; set; }

        [DataMember]
        public bool InUse { get; set; }

        [DataMember]
        public int? SiteStyleId { get; set; }

        [DataMember]
        public int? SpyMenuItemId { get; set; }

        public Row()
        {
            InUse = false;
            Columns = new List<Column>();
        }

        
    }
}
