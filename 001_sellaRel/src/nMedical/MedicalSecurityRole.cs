/*
 * Medical security role with two permission flags, loaded per school and turned into XML for
 * saving.
 */
using quateBex.nBusObjInterfaces.nMedical;

using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nMedical
{
    [DataContract]
    public class MedicalSecurityRole : IMedicalSecurityRole
    {
        [DataMember]
        [DALColumn("role_id")]
        public int RoleId { get; set; }

        [DataMember(Name="Name")]
        [DALColumn("name")]
        public string RoleName { get; set; }

        [DataMember]
        [DALColumn("family_grants_permission")]
        public bool FamilyGrantsPermission { get; set; }

        [DataMember]
        [DALColumn("nurse_grants_permission")]
        public bool NurseGrantsPermission { get; set; }

        public static List<MedicalSecurityRole> MedicalSecurityRoleList(int schoolId)
        {
            return cCBO.FillList<MedicalSecurityRole>(
                DbProviderFactory.GetDbProvider(schoolId)
                .MedicalSecurityRoleList());
        }

        /// <summary>
        /// A null sequence returns an empty string, and each role writes only its id and the two
        /// flags as "1" or "0", with the role name left out.
        /// </summary>
        public static string GenerateXml(IEnumerable<MedicalSecurityRole> security)
        {
            string xml = "";
            if (security != null)
            {
                xml = security.ToXml("security", (writer, item) =>
                {
                    writer.WriteAttributeString("role_id", item.RoleId.ToString());
                    writer.WriteAttributeString("family_grants_permission", item.FamilyGrantsPermission ? "1" : "0");
                    writer.WriteAttributeString("nurse_grants_permission", item.NurseGrantsPermission ? "1" : "0");
                });
            }

            return xml;
        }
    }
}
