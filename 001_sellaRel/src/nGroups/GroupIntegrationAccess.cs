/*
 * Reads, saves and resets the vendor integrations set for a group, and lists the custom
 * integrations available for an association. Each method makes one call to the school's data
 * provider. Records are filled by column mapping on the DALColumn names.
 */
using System.Collections.Generic;
using quateBex;
using System.Runtime.Serialization;
using clEnum;

namespace sellaRel.nGroups
{
    [DataContract()]
    public class GroupIntegrationAccess : BaseObj
    {
        [DataMember()]
        [DALColumn("vendor_id")]
        public int VendorId { get; set; }

        [DataMember()]
        [DALColumn("vendor_name")]
        public string VendorName { get; set; }

        [DataMember()]
        [DALColumn("selected")]
        public bool Selected { get; set; }

        [DALColumn("pk")]
        [DataMember()]
        public int PK { get; set; }

        [DataMember()]
        [DALColumn("custom_integration")]
        public bool CustomIntegration { get; set; }

        public static List<GroupIntegrationAccess> GroupIntegrationAccessGet(int schoolId, cEnum.AssociationEnum associationId, int pk, string schoolYearLabel)
        {
            return cCBO.FillList<GroupIntegrationAccess>(DbProviderFactory.GetDbProvider(schoolId).GroupIntegrationAccessGet(associationId, pk, schoolYearLabel));
        }

        /// <summary>
        /// The XML is passed through as given; nothing here builds or checks it.
        /// </summary>
        public static void GroupIntegrationAccessSave(int schoolId, cEnum.AssociationEnum associationId, int pk, string schoolYearLabel, string xml, int lastModifyUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).GroupIntegrationAccessSave(associationId, pk, schoolYearLabel, xml, lastModifyUserId);
        }

        /// <summary>
        /// Reset takes no XML, only the group key, the year label and the modifying user.
        /// </summary>
        public static void GroupIntegrationAccessReset(int schoolId, cEnum.AssociationEnum associationId, int pk, string schoolYearLabel, int lastModifyUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).GroupIntegrationAccessReset(associationId, pk, schoolYearLabel, lastModifyUserId);
        }
        
        /// <summary>
        /// Keeps only entries flagged custom_integration and drops the rest. FindAll returns a new
        /// list, which is empty when no entry is flagged.
        /// </summary>
        public static List<GroupIntegrationAccess> GroupIntegrationAccessSectionGet(int schoolId, int associationId, string schoolYearLabel)
        {
            List<GroupIntegrationAccess> x = cCBO.FillList<GroupIntegrationAccess>(DbProviderFactory.GetDbProvider(schoolId).GroupIntegrationAccessSectionGet(associationId, schoolYearLabel));
            return x.FindAll(item => item.CustomIntegration == true);
        }
    }
}
