/*
 * Defines one row of a layout region: its columns, style and menu item ids, and whether any block
 * in it is in use.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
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

        /// <summary>
        /// Starts with an empty column list and not in use.
        /// </summary>
        public Row()
        {
            InUse = false;
            Columns = new List<Column>();
        }
    }
}
