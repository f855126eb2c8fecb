/*
 * Holds one admission decision type as a plain data object: an id, a name and a sort order, each
 * exposed as a property marked DataMember for serialization and tagged with a DALColumn column
 * name.
 */
using System;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions
{
    class AdmDecisionType : BaseObj, IAdmDecisionType
    {
        private Int32 _admDecisionTypeId;
        private String _admDecisionTypeName;
        private Int32 _sortOrder;

        [DataMember]
        [DALColumn("adm_decision_type_id")]
        public Int32 AdmDecisionTypeId
        {
            get { return this._admDecisionTypeId; }
            set { this._admDecisionTypeId = value; }
        }

        /// <summary>
        /// The name property is tagged with the short_description column, not a name column.
        /// </summary>
        [DALColumn("short_description")]
        [DataMember]
        public String AdmDecisionTypeName
        {
            get { return this._admDecisionTypeName; }
            set { this._admDecisionTypeName = value; }
        }

        [DataMember]
        [DALColumn("sort_order")]
        public Int32 SortOrder
        {
            get { return this._sortOrder; }
            set { this._sortOrder = value; }
        }
       
    }
}
