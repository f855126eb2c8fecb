/*
 * Abstract base for financial lookup table rows, holding the columns every such table shares:
 * active flag, description, usage count, sort order and audit fields. The nested Summary row and
 * the static FinancialTableSummaryList method return a name and count for each financial table
 * from the provider, with no instance needed.
 */
using System;
using System.Collections.Generic;
using sellaRel.nBlExceptions;
using sellaRel.nSecurity;
using sellaRel.nTools;
using quateBex;

namespace sellaRel.nFinancials {
    [System.Runtime.Serialization.DataContract()]
    public abstract class TableEntry : BaseObj, quateBex.nBusObjInterfaces.ITableEntry {

        #region properties

        /// <summary>
        /// Backing field for CreatedBy; it only ever holds text that has passed through
        /// StringUtility.ScrubText.
        /// </summary>
        private string _created_by;

        [System.Runtime.Serialization.DataMember()]
        [DALColumn("id")]
        public int? Id { get; set; }

        [System.Runtime.Serialization.DataMember()]
        [DALColumn("active")]
        public bool Active { get; set; }

        [System.Runtime.Serialization.DataMember()]
        [DALColumn("description")]
        public string Description { get; set; }

        [DALColumn("times_used")]
        [System.Runtime.Serialization.DataMember()]
        public int? TimesUsed { get; set; }

        [DALColumn("sort_order")]
        [System.Runtime.Serialization.DataMember()]
        public int? SortOrder { get; set; }

        [System.Runtime.Serialization.DataMember()]
        [DALColumn("last_used_date")]
        public DateTime? LastUsedOn { get; set; }

        /// <summary>
        /// Mapped to the insert_by column; the value is scrubbed on every set.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        [DALColumn("insert_by")]
        public string CreatedBy {
            get {
                return _created_by;
            }
            set {
                _created_by = StringUtility.ScrubText(value);
            }
        }

        [System.Runtime.Serialization.DataMember()]
        [DALColumn("insert_date")]
        public DateTime? CreatedOn { get; set; }

        #endregion

        public class Summary {
            [DALColumn("name")]
            public string Name { get; set; }
            [DALColumn("count")]
            public int? Count { get; set; }
        }

        /// <summary>
        /// Fills Summary rows straight from the provider's result for the given school, matching
        /// them to the name and count columns.
        /// </summary>
        public static List<Summary> FinancialTableSummaryList(int schoolId, int loggedInUserId) {
            return cCBO.FillList<Summary>(DbProviderFactory.GetDbProvider(schoolId).FinancialTableSummaryList(loggedInUserId));
        }
    }
}
