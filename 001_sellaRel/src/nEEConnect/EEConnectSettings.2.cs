/*
 * Loads, saves and serializes one school's integration settings for the EEConnect vendor, and
 * passes user, course and roster sync batches to the data layer. GetSettings reads the vendor
 * parameter rows and mapping rows into a new instance. SaveSettings goes the other way: the
 * Build*XML helpers turn the properties, Roles and Mappings into small XML documents, and those go
 * to the vendor settings save and the mapping save. The static methods SyncSave, LinkUsers and
 * UnlinkUser, and the instance method CreateUsers, each forward to the IDbDataProviderForEEConnect
 * provider for the school. Instance methods read school_id and last_modify_user_id from BaseObj,
 * so both need values before SaveSettings or CreateUsers runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using sellaRel.nUserManagement;
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;
using System.Xml;
using System.Web.UI.WebControls;

namespace sellaRel.nEEConnect
{
    /// <summary>
    /// Holds the connection values (API URL, database id and key, vendor id and key) and the sync
    /// flags that GetSettings reads and SaveSettings writes as vendor parameters.
    /// </summary>
    public class EEConnectSettings : BaseObj
    {
        #region Private Fields

        private int _vendorId;
        private int _integrationType;
        private List<Role> _Roles;
        private string _apiUrl;
        private int _dataBaseId;
        private string _dataBaseKey;
        private string _apiVendorId;
        private string _apiVendorKey;
        private string _responseString;
        private bool _syncUsers;
        private bool _userSyncInd;
        private List<EEConnectMappings> _Mappings;
        private List<int> _createUserList;
        private bool _syncCourses;
        private bool _syncAttendance;
        private bool _syncGrading;

        #endregion Private Fields



        /// <summary>
        /// Parameter ids of the vendor parameter rows. GetSettings switches on them when reading,
        /// and BuildParameterXML writes them as numbers through ToString("D"), so EEApiURL is
        /// written as param_id="116".
        /// </summary>
        public enum EEConnectParameters
        {
            EEDatabaseKey = 118,
            EEApiURL = 116,
            EEDatabaseID = 117,
            EESyncUsers = 108,
            EEUserSyncInd = 109,
            EESyncAcademics = 110,
            EEAcademicSyncInd = 111,
            EESyncAttendance = 112,
            EEAttendanceSyncInd = 113,
            EESyncMPGrades = 114,
            EEGradesSyncInd = 115,
            EEApiVendorID = 119,
            EEApiVendorKey = 120
        }

        #region Properties
        [DALColumn("vendor_id")]
        [DataMember]
        public int VendorId
        {

            get { return _vendorId; }
            set { _vendorId = value; }
        }

        [DALColumn("integration_type_id")]
        [DataMember]
        public int IntegrationType
        {

            get { return _integrationType; }
            set { _integrationType = value; }
        }

        /// <summary>
        /// SaveSettings needs this to be non-null, because BuildRoleXML enumerates it without a
        /// check. GetSettings does not set it.
        /// </summary>
        [DataMember]
        public List<Role> Roles
        {

            get { return _Roles; }
            set { _Roles = value; }
        }

        [DALColumn("api_url")]
        [DataMember]
        public string ApiUrl
        {

            get { return _apiUrl; }
            set { _apiUrl = value; }
        }

        [DataMember]
        [DALColumn("database_key")]
        public string DatabaseKey
        {

            get { return _dataBaseKey; }
            set { _dataBaseKey = value; }
        }

        [DALColumn("database_id")]
        [DataMember]
        public int DataBaseId
        {

            get { return _dataBaseId; }
            set { _dataBaseId = value; }
        }

        [DataMember]
        [DALColumn("api_vendorid")]
        public string ApiVendorId
        {

            get { return _apiVendorId; }
            set { _apiVendorId = value; }
        }

        [DataMember]
        [DALColumn("api_vendorkey")]
        public string ApiVendorKey
        {

            get { return _apiVendorKey; }
            set { _apiVendorKey = value; }
        }

        [DataMember]
        public string ResponseString
        {
            get { return _responseString; }
            set { _responseString = value; }
        }

        [DataMember]
        public bool SyncUsers
        {
            get { return _syncUsers; }
            set { _syncUsers = value; }
        }

        [DataMember]
        public bool UserSyncInd
        {
            get { return _userSyncInd; }
            set { _userSyncInd = value; }
        }

        /// <summary>
        /// SaveSettings writes mappings only when this is non-null, so leaving it null keeps the
        /// stored mappings as they are.
        /// </summary>
        [DataMember]
        public List<EEConnectMappings> Mappings
        {
            get { return _Mappings; }
            set { _Mappings = value; }
        }

        /// <summary>
        /// Ids of users to create. BuildUserXml enumerates this list, so it must be set before
        /// CreateUsers is called. It has no DataMember attribute, unlike its neighbours.
        /// </summary>
        public List<int> CreateUserList
        {
            get { return _createUserList; }
            set { _createUserList = value; }
        }

        [DataMember]
        public bool SyncCourses
        {
            get { return _syncCourses; }
            set { _syncCourses = value; }
        }

        [DataMember]
        public bool SyncAttendance
        {
            get { return _syncAttendance; }
            set { _syncAttendance = value; }
        }

        [DataMember]
        public bool SyncGrading
        {
            get { return _syncGrading; }
            set { _syncGrading = value; }
        }


        #endregion Properties

        #region Methods

        /// <summary>
        ///  Saves settings for EEConnect
        /// </summary>
        public void SaveSettings()
        {
            // Fixed values are passed for resources and authentications. The roles XML and the
            // ten-entry params XML come from the helpers below, and SyncUsers also travels as its
            // own argument.
            sellaRel.nAuthorization.Vendor.IntgVendorSettingsSave(
                this.school_id.Value,
                this.last_modify_user_id.Value,
                (cEnum.IntgVendor)this.VendorId,
                (cEnum.IntgIntegrationType)this.IntegrationType,
                SyncUsers,
                BuildParameterXML(),
                "<resources/>",
                BuildRoleXML(),
                "<authentications><authentication authentication_id=\"7\" selected=\"1\"/></authentications>", //Users Authentication value
                new List<nVendor.VendorObjectSettings>());

            // Mapping rows are saved through a separate provider call, and only when Mappings was
            // set.
            if (Mappings != null)
            {
                IDbDataProviderForEEConnect dbProvider = (IDbDataProviderForEEConnect)DbProviderFactory.GetDbProvider(this.school_id.Value);
                dbProvider.EEConnectMappingsSave(BuildMappingXML());
            }
        }

        /// <summary>
        ///     Return all settings for EEConnect
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns>List of settings wrapped in EEConnectSettings object</returns>
        public static EEConnectSettings GetSettings(int schoolId, int UserId)
        {
            // Get settings
            IDataReader reader = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).VendorParametersGet((int)cEnum.IntgVendor.EEConnect,
                cEnum.IntgIntegrationType.Import, cEnum.IntgParam.notdefined);

            // One VendorParameter is filled per row returned for the EEConnect import parameters.
            cList<sellaRel.nSchoolInfo.VendorParameter> vendorParams = cCBO.FillList<sellaRel.nSchoolInfo.VendorParameter>(reader);

            EEConnectSettings settings = new EEConnectSettings();
            foreach (sellaRel.nSchoolInfo.VendorParameter param in vendorParams)
            {
                // The raw param_id is cast to the enum. Ids with no case here leave the settings
                // unchanged, and properties with no row keep their defaults (null strings, 0,
                // false).
                switch ((EEConnectParameters)param.param_id)
                {
                    case EEConnectParameters.EEApiURL:
                        settings.ApiUrl = param.internal_value;
                        break;
                    case EEConnectParameters.EEDatabaseKey:
                        settings.DatabaseKey = param.internal_value;
                        break;
                    case EEConnectParameters.EEDatabaseID:
                        // A missing or non-numeric value leaves DataBaseId at 0 instead of
                        // throwing. For example "abc" fails TryParse, while "12" sets it to 12.
                        if (!String.IsNullOrEmpty(param.internal_value))
                        {
                            int dbId = 0;
                            if (int.TryParse(param.internal_value, out dbId))
                            {
                                settings.DataBaseId = dbId;
                            }
                        }
                        break;
                    case EEConnectParameters.EEApiVendorID:
                        settings.ApiVendorId = param.internal_value;
                        break;
                    case EEConnectParameters.EEApiVendorKey:
                        settings.ApiVendorKey = param.internal_value;
                        break;
                    case EEConnectParameters.EESyncUsers:
                        // Only the exact string "1" turns a flag on, which matches the "1"/"0"
                        // that BuildParameterXML writes. Any other value, such as "true", leaves
                        // the flag false.
                        if (!String.IsNullOrEmpty(param.internal_value) && param.internal_value == "1")
                        {
                            settings.SyncUsers = true;
                        }
                        break;
                    case EEConnectParameters.EEUserSyncInd:
                        if (!String.IsNullOrEmpty(param.internal_value) && param.internal_value == "1")

                        {
                            settings.UserSyncInd = true;
                        }
                        break;
                    case EEConnectParameters.EESyncAcademics:
                        if (!String.IsNullOrEmpty(param.internal_value) && param.internal_value == "1")
                        {
                            settings.SyncCourses = true;
                        }
                        break;
                    case EEConnectParameters.EESyncAttendance:
                        if (!String.IsNullOrEmpty(param.internal_value) && param.internal_value == "1")
                        {
                            settings.SyncAttendance = true;
                        }
                        break;
                    case EEConnectParameters.EESyncMPGrades:
                        if (!String.IsNullOrEmpty(param.internal_value) && param.internal_value == "1")
                        {
                            settings.SyncGrading = true;
                        }
                        break;
                }
            }
            // Mappings are always assigned here from a second provider call, so after GetSettings
            // the Mappings list is whatever FillList builds from that reader.
            settings.Mappings = cCBO.FillList<EEConnectMappings>(
                ((IDbDataProviderForEEConnect)DbProviderFactory.GetDbProvider(schoolId)).EEConnectMappingsGet());
            return settings;
        }


        public static void SyncSave(int schoolId, string userXML, string courseXML, string rosterXML, string classXML, string departmentXML)
        {
            // Each batch is sent only when its XML is present, so a caller can sync users alone by
            // passing null or empty strings for the others.
            if (!String.IsNullOrEmpty(userXML))
            {
                IDbDataProviderForEEConnect dbProvider = (IDbDataProviderForEEConnect)DbProviderFactory.GetDbProvider(schoolId);
                dbProvider.EEConnectUserSync(userXML);
            }
            // Course sync runs when either course or class XML is present. departmentXML is passed
            // along in that call but never triggers a sync by itself.
            if (!String.IsNullOrEmpty(courseXML) || !String.IsNullOrEmpty(classXML))
            {
                IDbDataProviderForEEConnect dbProvider = (IDbDataProviderForEEConnect)DbProviderFactory.GetDbProvider(schoolId);
                dbProvider.EEConnectCourseSync(courseXML, classXML, departmentXML);
            }
            if (!String.IsNullOrEmpty(rosterXML))
            {
                IDbDataProviderForEEConnect dbProvider = (IDbDataProviderForEEConnect)DbProviderFactory.GetDbProvider(schoolId);
                dbProvider.EEConnectRosterSync(rosterXML);
            }
        }

        /// <summary>
        /// Unlinks a user from EEConnect
        /// </summary>
        public static void UnlinkUser(int schoolId, int repositoryId)
        {
            IDbDataProviderForEEConnect dbProvider = (IDbDataProviderForEEConnect)DbProviderFactory.GetDbProvider(schoolId);
            // Removes the EEConnect link for the given repository id through the school's
            // provider.
            dbProvider.EEUnlinkUser(repositoryId);
        }

        public static void LinkUsers(int schoolId, int eeId, int userId, int lastModifyId)
        {
            IDbDataProviderForEEConnect dbProvider = (IDbDataProviderForEEConnect)DbProviderFactory.GetDbProvider(schoolId);
            // Pairs EEConnect id eeId with local userId, recording lastModifyId as the modifying
            // user.
            dbProvider.EELinkUsers(eeId, userId, lastModifyId);
        }
        public void CreateUsers()
        {
            IDbDataProviderForEEConnect dbProvider = (IDbDataProviderForEEConnect)DbProviderFactory.GetDbProvider(this.school_id.Value);
            // The payload lists CreateUserList as object elements, and the modifying user comes
            // from BaseObj.
            dbProvider.EECreateUsers(BuildUserXml(), this.last_modify_user_id.Value);
        }

        #endregion Methods

        #region Helper Methods

        /// <summary>
        /// For CreateUserList [42, 57] this returns &lt;objects&gt;&lt;object
        /// object_data_id="42"/&gt;&lt;object object_data_id="57"/&gt;&lt;/objects&gt;. An empty
        /// list gives an empty objects element.
        /// </summary>
        protected string BuildUserXml()
        {
            StringBuilder reportXml = new StringBuilder();
            XmlWriter writer = null;
            XmlWriterSettings settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };

            writer = XmlWriter.Create(reportXml, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("objects");
            foreach (int userId in this.CreateUserList)
            {
                writer.WriteStartElement("object");
                writer.WriteAttributeString("object_data_id", userId.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Close flushes the buffered writer into the StringBuilder. Without it, ToString could
            // return a truncated document.
            writer.Close();
            return reportXml.ToString();
        }

        /// <summary>
        /// Writes one role element per entry in Roles, for example &lt;role role_id="3"
        /// selected="1"/&gt; when enabled_ind is true and selected="0" otherwise.
        /// </summary>
        protected string BuildRoleXML()
        {
            StringBuilder reportXml = new StringBuilder();
            XmlWriter writer = null;
            XmlWriterSettings settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };

            writer = XmlWriter.Create(reportXml, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("roles");
            foreach (Role role in this.Roles)
            {
                writer.WriteStartElement("role");
                writer.WriteAttributeString("role_id", role.role_id.ToString());
                if (role.enabled_ind)
                {
                    writer.WriteAttributeString("selected", "1");
                }
                else
                {
                    writer.WriteAttributeString("selected", "0");
                }

                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            return reportXml.ToString();
        }

        /// <summary>
        /// Always writes the same ten param elements in a fixed order, five string or number values
        /// followed by five flags, each as param_id plus param_data.
        /// </summary>
        protected string BuildParameterXML()
        {
            StringBuilder reportXml = new StringBuilder();
            XmlWriter writer = null;
            XmlWriterSettings settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };

            writer = XmlWriter.Create(reportXml, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("params");
            writer.WriteStartElement("param");
            writer.WriteAttributeString("param_id", EEConnectParameters.EEApiURL.ToString("D"));
            writer.WriteAttributeString("param_data", this.ApiUrl);
            writer.WriteEndElement();

            writer.WriteStartElement("param");
            writer.WriteAttributeString("param_id", EEConnectParameters.EEDatabaseKey.ToString("D"));
            writer.WriteAttributeString("param_data", this.DatabaseKey);
            writer.WriteEndElement();

            writer.WriteStartElement("param");
            writer.WriteAttributeString("param_id", EEConnectParameters.EEDatabaseID.ToString("D"));
            // DataBaseId is an int, so this entry is never empty. An unset id is written as "0".
            writer.WriteAttributeString("param_data", this.DataBaseId.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("param");
            writer.WriteAttributeString("param_id", EEConnectParameters.EEApiVendorID.ToString("D"));
            writer.WriteAttributeString("param_data", this.ApiVendorId);
            writer.WriteEndElement();

            writer.WriteStartElement("param");
            writer.WriteAttributeString("param_id", EEConnectParameters.EEApiVendorKey.ToString("D"));
            writer.WriteAttributeString("param_data", this.ApiVendorKey);
            writer.WriteEndElement();

            writer.WriteStartElement("param");
            writer.WriteAttributeString("param_id", EEConnectParameters.EESyncUsers.ToString("D"));
            // Flags are written as "1" or "0", the same encoding GetSettings treats as true or
            // false on reload.
            if (this.SyncUsers == true)
            {
                writer.WriteAttributeString("param_data", "1");
            }
            else
            {
                writer.WriteAttributeString("param_data", "0");
            }
            writer.WriteEndElement();

            writer.WriteStartElement("param");
            writer.WriteAttributeString("param_id", EEConnectParameters.EEUserSyncInd.ToString("D"));
            if (this.UserSyncInd == true)
            {
                writer.WriteAttributeString("param_data", "1");
            }
            else
            {
                writer.WriteAttributeString("param_data", "0");
            }
            writer.WriteEndElement();

            writer.WriteStartElement("param");
            writer.WriteAttributeString("param_id", EEConnectParameters.EESyncAcademics.ToString("D"));
            if (this.SyncCourses == true)
            {
                writer.WriteAttributeString("param_data", "1");
            }
            else
            {
                writer.WriteAttributeString("param_data", "0");
            }
            writer.WriteEndElement();

            writer.WriteStartElement("param");
            writer.WriteAttributeString("param_id", EEConnectParameters.EESyncAttendance.ToString("D"));
            if (this.SyncAttendance == true)
            {
                writer.WriteAttributeString("param_data", "1");
            }
            else
            {
                writer.WriteAttributeString("param_data", "0");
            }
            writer.WriteEndElement();

            writer.WriteStartElement("param");
            // SyncGrading is stored under the EESyncMPGrades id, matching the case GetSettings
            // uses to set it.
            writer.WriteAttributeString("param_id", EEConnectParameters.EESyncMPGrades.ToString("D"));
            if (this.SyncGrading == true)
            {
                writer.WriteAttributeString("param_data", "1");
            }
            else
            {
                writer.WriteAttributeString("param_data", "0");
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            return reportXml.ToString();
        }

        /// <summary>
        /// Writes one item per mapping with its type, the two field ids and the two descriptions,
        /// for example &lt;item mapping_type_id="1" wh_field_id="10" ee_field_id="20"
        /// wh_description="..." ee_description="..."/&gt;.
        /// </summary>
        protected string BuildMappingXML()
        {
            StringBuilder mappingXML = new StringBuilder();
            XmlWriter writer = null;
            XmlWriterSettings settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };

            writer = XmlWriter.Create(mappingXML, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("mappings");
            // SaveSettings calls this only after checking that Mappings is non-null.
            foreach (EEConnectMappings mapping in this.Mappings)
            {
                writer.WriteStartElement("item");
                writer.WriteAttributeString("mapping_type_id", mapping.MappingTypeId.ToString());
                writer.WriteAttributeString("wh_field_id", mapping.WHFieldId.ToString());
                writer.WriteAttributeString("ee_field_id", mapping.EEFieldId.ToString());
                writer.WriteAttributeString("wh_description", mapping.WHDescription);
                writer.WriteAttributeString("ee_description", mapping.EEDescription);
                writer.WriteEndElement();

            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            return mappingXML.ToString();
        }
        #endregion Helper Methods
    }
}
