/*
 * Loads the school's checklist status types and saves a whole edited list in one call. ListGet
 * fills the objects from the data reader. ListUpdate turns the list into one XML packet, with one
 * type element per status, and hands it to the data layer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using quateBex.nDalInterfaces;
using System.Globalization;

namespace sellaRel.nAdmissionsChecklist
{
    /// <summary>
    /// Business Object for a single admissions checklist status
    /// </summary>
    [DataContract]
    public class AdmChecklistStatus : BaseObj, IAdmChecklistStatus
    {
        /// <summary>
        /// Id from reference table
        /// </summary>
        [DALColumn("pk")]
        [DataMember]
        public int? StatusTypeId { get; set; }

        /// <summary>
        /// Description of status
        /// </summary>
        [DataMember]
        [DALColumn("short_description")]
        public string Name { get; set; }

        /// <summary>
        /// Sort order
        /// </summary>
        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        /// <summary>
        /// Lock indicator
        /// </summary>
        [DataMember]
        [DALColumn("lock_ind")]
        public int LockInd { get; set; }

        /// <summary>
        /// Is this status deleted
        /// </summary>
        [DALColumn("delete_ind")]
        [DataMember]
        public bool DeleteInd { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public AdmChecklistStatus()
        {
        }

        /// <summary>
        /// Generates a list of admissions checklist status types
        /// </summary>
        public static List<AdmChecklistStatus> ListGet(int schoolId, int loggedInUserId)
        {
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).AdmChecklistStatusListGet();
            cList<AdmChecklistStatus> statusTypes = cCBO.FillList<AdmChecklistStatus>(reader);
            return statusTypes;
        }

        /// <summary>
        /// Updates the list of admissions checklist status types
        /// </summary>
        public static void ListUpdate(int schoolId, int loggedInUserId, List<AdmChecklistStatus> statusTypes)
        {
            // An empty list is not sent, so no data-layer call is made.
            if (statusTypes.Count <= 0)
                return;

            IDbDataProviderForAdmChecklist provider = DbProviderFactory.GetDbProvider(schoolId);
            // Deletions travel in the same packet, as entries whose delete attribute is 1.
            provider.AdmChecklistStatusListUpdate(GenerateStatusTypesXml(statusTypes), loggedInUserId);
        }

        /// <summary>
        /// Generates the xml used to update admissions checklist status types
        /// </summary>
        private static string GenerateStatusTypesXml(List<AdmChecklistStatus> statusTypes)
        {
            StringBuilder xmlsb = new StringBuilder();
            XmlWriterSettings xset = new XmlWriterSettings();

            xset.CheckCharacters = true;
            xset.CloseOutput = true;
            xset.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(xmlsb, xset))
            {
                // WriteStartDocument with OmitXmlDeclaration set gives a packet with no XML
                // declaration, just the types root.
                writer.WriteStartDocument();
                writer.WriteStartElement("types");

                foreach (AdmChecklistStatus st in statusTypes)
                {
                    writer.WriteStartElement("type");

                    // A new status has no id yet, so its element omits id; existing ones send it.
                    // Likewise, sort is omitted when SortOrder is null.
                    if (st.StatusTypeId != null)
                        writer.WriteAttributeString("id", st.StatusTypeId.Value.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("name", st.Name);
                    if (st.SortOrder != null)
                        writer.WriteAttributeString("sort", st.SortOrder.Value.ToString(CultureInfo.InvariantCulture));
                    // The flag is written as 0 or 1. For example, status 4 named Pending with sort
                    // 2, kept, gives <type id="4" name="Pending" sort="2" delete="0" />. LockInd
                    // is never written, so this packet cannot change it.
                    writer.WriteAttributeString("delete", Convert.ToInt32(st.DeleteInd).ToString(CultureInfo.InvariantCulture));

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            return xmlsb.ToString();
        }
    }
}
