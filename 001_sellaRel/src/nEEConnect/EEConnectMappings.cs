/*
 * Holds one mapping row linking a WH field id to an EE field id, with both descriptions, a mapping
 * type, a user type and a sort order.
 */
using System;

using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nEEConnect
{
    [DataContract]
    public class EEConnectMappings : BaseObj
    {
        [DataMember]
        [DALColumn("mapping_type_id")]
        public Int32 MappingTypeId { get; set; }
        [DataMember]
        [DALColumn("wh_field_id")]
        public Int32 WHFieldId { get; set; }
        [DataMember]
        [DALColumn("ee_field_id")]
        public Int32 EEFieldId { get; set; }
        [DataMember]
        [DALColumn("ee_description")]
        public String EEDescription { get; set; }
        [DataMember]
        [DALColumn("wh_description")]
        public String WHDescription { get; set; }
        /// <summary>
        /// SortOrder is a string, so any ordering on it is textual: "10" sorts before "9".
        /// </summary>
        [DataMember]
        [DALColumn("sort_order")]
        public String SortOrder { get; set; }
        [DataMember]
        [DALColumn("user_type_id")]
        public Int32 UserTypeId { get; set; }
    }
}
