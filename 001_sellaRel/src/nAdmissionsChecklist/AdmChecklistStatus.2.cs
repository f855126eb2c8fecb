#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Data;
using System.Xml.Serialization;
using Newtonsoft.Json;

using clEnum;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using sellaRel.nBlExceptions;

#endregion

namespace sellaRel.nAdmissionsChecklist
{
    /// <summary>
    /// The AdmChecklistStatus class represents the BLL object to be used when
    /// dealing with an Admission Checklist Status (aka Status Type).
    /// </summary>
    public class AdmChecklistStatus : BaseObj, IAdmChecklistStatus
    {
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public AdmChecklistStatus()
            : base()
        {

        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The status id for the AdmChecklistStatus.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("pk")]
        public int? StatusTypeId { get; set; }

        /// <summary>
        /// Name of the status for the AdmChecklistStatus.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("short_description")]
        public string Name { get; set; }

        /// <summary>
        /// The sort order for the AdmChecklistStatus.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        /// <summary>
        /// The lock indicator for the AdmChecklistStatus.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("lock_ind")]
        public int LockInd { get; set; }

        /// <summary>
        /// The delete indicator for the AdmChecklistStatus.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("delete_ind")]
        public int DeleteInd { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the list of AdmChecklistStatuses (Status Types).
        /// </summary>
        /// <param name="schoolId">Used to determine which school's data should be accessed.</param>
        /// <param name="loggedInUserId">Used to determine which user is attempting to access this data.</param>
        /// <returns>A List of AdmChecklistStatus objects.</returns>
        public static List<AdmChecklistStatus> ListGet(int schoolId, int loggedInUserId)
        {
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).AdmChecklistStatusListGet();

            cList<AdmChecklistStatus> statusTypes = cCBO.FillList<AdmChecklistStatus>(rdr) as cList<AdmChecklistStatus>;

            return statusTypes;
        }

        /// <summary>
        /// Saves All Statuses for a given school in one operation.
        /// </summary>
        /// <param name="schoolId">Used to determine which school's data should be accessed.</param>
        /// <param name="loggedInUserId">Used to determine which user is attempting to access this data.</param>
        /// <param name="statusTypes">The list of statuses to save.</param>
        public static void ListUpdate(int schoolId, int loggedInUserId, List<AdmChecklistStatus> statusTypes)
        {
            if (statusTypes.Count <= 0)
                return;

            cLogger.LogBLAction(schoolId, loggedInUserId, "AdmChecklistStatus.AdmChecklistStatusListSave", cEnum.ActionType.DB_CHANGE);
            DbProviderFactory.GetDbProvider(schoolId).AdmChecklistStatusListUpdate(GenerateStatusTypesXml(statusTypes), loggedInUserId);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates XML from the list of AdmChecklistStatus objects
        /// </summary>
        /// <param name="statusTypes">The list of statuses to save.</param>
        /// <returns>XML data to save.</returns>
        private static string GenerateStatusTypesXml(List<AdmChecklistStatus> statusTypes)
        {
            //define a string builder
            StringBuilder sb = new StringBuilder();
            //string builder must be wrapped in xml settings and xml writer
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            XmlWriter writer = XmlWriter.Create(sb, settings);

            writer.WriteStartDocument();
            writer.WriteStartElement("types");
            //build children tag
            foreach (AdmChecklistStatus status in statusTypes)
            {
                writer.WriteStartElement("type");
                if (status.StatusTypeId != null)
                {
                    writer.WriteAttributeString(
                        "id",
                        status.StatusTypeId.Value.ToString(CultureInfo.InvariantCulture));
                }
                //required
                writer.WriteAttributeString("name", status.Name);
                if (status.SortOrder != null)
                {
                    writer.WriteAttributeString(
                        "sort",
                        status.SortOrder.Value.ToString(CultureInfo.InvariantCulture));
                }
                //required
                writer.WriteAttributeString("delete",
                    Convert.ToInt32(status.DeleteInd).ToString(CultureInfo.InvariantCulture));
                //close tag
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndDocument();
            writer.Close();
            return sb.ToString();
        }

        #endregion
    }
}
