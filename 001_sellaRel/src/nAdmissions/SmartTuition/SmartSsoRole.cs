/*
 * Holds one role row in the tuition service's sign-on settings, filled from table 1 of the
 * settings data set. SmartSso uses Active to decide access and writes RoleId, Active and
 * ExportRoleId into its roles XML.
 */
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions.SmartTuition;

namespace sellaRel.nAdmissions.SmartTuition
{
    [System.Runtime.Serialization.DataContract]
    public class SmartSsoRole : BaseObj, ISmartSsoRole
    {
        #region Properties
        [DALColumn("role_id")]
        [System.Runtime.Serialization.DataMember]
        public int RoleId { get; set; }

        [DALColumn("base_role_id")]
        [System.Runtime.Serialization.DataMember]
        public int BaseRoleId { get; set; }

        [DALColumn("short_description")]
        [System.Runtime.Serialization.DataMember]
        public string Description { get; set; }

        [DALColumn("active_ind")]
        [System.Runtime.Serialization.DataMember]
        public bool Active { get; set; }

        /// <summary>
        /// In SmartSso.GenerateRolesXml this value is written as the export_id attribute.
        /// </summary>
        [DALColumn("export_role_id")]
        [System.Runtime.Serialization.DataMember]
        public int ExportRoleId { get; set; }
        #endregion
    }
}
