/*
 * Describes one field mapping between the WH side and the EE side: a mapping type id, the field id
 * on each side and a description of each. Every property pairs a DataMember with a snake_case
 * DALColumn name, and the class builds on BaseObj.
 */
using System.Web;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nEEConnect
{
    public class EEConnectMappings : BaseObj
    {
        private int _iMappingTypeId;
        private int _iWhFieldId;
        private int _iEeFieldId;
        private string _sEEDescription;
        private string _sWHDescription;

        [DataMember]
        [DALColumn("mapping_type_id")]
        public int MappingTypeId { get { return _iMappingTypeId; } set { _iMappingTypeId = value; } }

        /// <summary>
        /// The property is spelled WHFieldId while its column is wh_field_id. The column name comes
        /// only from the attribute, so renaming the property leaves the mapping untouched.
        /// </summary>
        [DataMember]
        [DALColumn("wh_field_id")]
        public int WHFieldId { get { return _iWhFieldId; } set { _iWhFieldId = value; } }

        [DataMember]
        [DALColumn("ee_field_id")]
        public int EEFieldId { get { return _iEeFieldId; } set { _iEeFieldId = value; } }

        [DataMember]
        [DALColumn("ee_description")]
        public string EEDescription { get { return _sEEDescription; } set { _sEEDescription = value; } }

        [DataMember]
        [DALColumn("wh_description")]
        public string WHDescription { get { return _sWHDescription; } set { _sWHDescription = value; } }
    }
}
