/*
 * Loads and saves one school's integration settings for the EE connection, and passes sync,
 * user-link and user-creation requests to the school's database provider. Settings are read as
 * vendor parameter rows, each keyed by a numeric param id from EEConnectParameters. They are
 * written back by turning the properties into XML strings: parameters, roles and, when present,
 * field mappings. GetBasicSettings and BuildParameterXML mirror each other, so a flag written as
 * "1" or a year list written as "2019,2020" reads back to the same values. Instance methods need
 * school_id and last_modify_user_id set, because they call .Value on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using quateBex;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using clEnum;
using quateBex.nDalInterfaces;
using System.Xml;
using sellaRel.nAuthorization;
using System.Data;
using System.Data.Common;
using sellaRel.nUserManagement;
using clCache;
using System.Web.UI.WebControls;

namespace sellaRel.nEEConnect
{
    [DataContract]
    public class EEConnectSettings : BaseObj
    {
        /// <summary>
        /// Each value is the param id stored with a vendor parameter row. The loader casts the
        /// row's id to this enum and the writer emits the number, so changing a value detaches the
        /// property from rows already saved. Declaration order has no effect.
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
            EEApiVendorKey = 120,
            EEYearsToUse = 128,
            EEUpdateOffering = 129,
            EEUpdateDept = 130,
            EEUseOnCampusAttendance = 131,
            EEUpdateUserNames = 132,
            EEUpdateHostID = 133
        }

        [DataMember, DALColumn("vendor_id")]
        public int VendorId { get; set; }
        /// <summary>
        /// Cast to cEnum.IntgIntegrationType when saving. The loader sets neither this nor
        /// VendorId, so a freshly loaded object holds 0 in both until the caller fills them.
        /// </summary>
        [DataMember, DALColumn("integration_type_id")]
        public int IntegrationType { get; set; }
        /// <summary>
        /// Must be non-null before SaveSettings, because BuildRoleXML iterates it without a check.
        /// The loaders never fill it.
        /// </summary>
        [DataMember]
        public List<nUserManagement.Role> Roles { get; set; }
        [DataMember, DALColumn("api_url")]
        public string ApiUrl { get; set; }
        [DataMember, DALColumn("database_key")]
        public string DatabaseKey { get; set; }
        [DataMember, DALColumn("database_id")]
        public int DataBaseId { get; set; }
        [DataMember, DALColumn("api_vendorid")]
        public string ApiVendorId { get; set; }
        [DataMember, DALColumn("api_vendorkey")]
        public string ApiVendorKey { get; set; }
        [DataMember]
        public String ResponseString { get; set; }
        [DataMember]
        public Boolean SyncUsers { get; set; }
        [DataMember]
        public Boolean UserSyncInd { get; set; }
        /// <summary>
        /// GetBasicSettings leaves this null and GetSettings fills it. When it is null,
        /// SaveSettings skips the mapping save entirely; an empty list sends an empty mappings
        /// element.
        /// </summary>
        [DataMember]
        public List<EEConnectMappings> Mappings { get; set; }
        /// <summary>
        /// Ids that BuildUserXml writes as object_data_id attributes for CreateUsers. Must be
        /// non-null before that call.
        /// </summary>
        [DataMember]
        public List<int> CreateUserList { get; set; }
        [DataMember]
        public Boolean SyncCourses { get; set; }
        [DataMember]
        public Boolean SyncAttendance { get; set; }
        [DataMember]
        public Boolean SyncGrading { get; set; }
        /// <summary>
        /// Passed straight to the vendor save. It is neither written as a parameter nor read back
        /// by the loader, so every loaded object has it false.
        /// </summary>
        [DataMember]
        public Boolean ForceRefresh { get; set; }
        /// <summary>
        /// Stored as one comma-joined parameter. GetBasicSettings always sets it to a list, which
        /// is empty when the parameter is blank or absent.
        /// </summary>
        [DataMember]
        public List<int> AcademicYears { get; set; }
        [DataMember]
        public Boolean UpdateCourses { get; set; }
        [DataMember]
        public Boolean UpdateDepartments { get; set; }
        [DataMember]
        public Boolean UseOCAttendace { get; set; }
        [DataMember]
        public Boolean UpdateUserName { get; set; }
        [DataMember]
        public Boolean UpdateHostId { get; set; }

        /// <summary>
        /// Saves the vendor settings in one call that carries the parameter and role XML. Then,
        /// only when Mappings is set, it saves the mappings through a second provider call. An
        /// exception from the mapping save arrives after the settings call has already returned.
        /// </summary>
        public void SaveSettings()
        {
            // The resource list, the authentication list and the empty vendor object settings are
            // fixed here and are the same on every save.
            Vendor.IntgVendorSettingsSave(school_id.Value, last_modify_user_id.Value, (cEnum.IntgVendor)VendorId, 
                (cEnum.IntgIntegrationType)IntegrationType, SyncUsers, BuildParameterXML(), "<resources/>", 
                BuildRoleXML(), "<authentications><authentication authentication_id=\"7\" selected=\"1\"/></authentications>", 
                new List<nVendor.VendorObjectSettings>(), ForceRefresh);
            if (Mappings != null)
            {
                DbProviderFactory.GetDbProvider(school_id.Value).EEConnectMappingsSave(BuildMappingXML());
            }
        }

        /// <summary>
        /// Builds settings from the parameter rows of one fixed vendor and integration type,
        /// leaving Mappings, Roles, VendorId and IntegrationType unset. Each row is matched on its
        /// param id, and ids with no case, such as EEAcademicSyncInd, are skipped. If an id appears
        /// twice, a later string replaces the earlier one, a flag that is already true stays true,
        /// and the years from both rows are appended.
        /// </summary>
        public static EEConnectSettings GetBasicSettings(int schoolId, int UserId)
        {
            // school_id is set so later instance calls can use it. last_modify_user_id is not set,
            // and SaveSettings or CreateUsers still need it.
            var settings = new EEConnectSettings() { school_id = schoolId };
            settings.AcademicYears = new List<int>();
            // The using block disposes the reader once the list is filled.
            using (var rd = DbProviderFactory.GetDbProvider(schoolId).VendorParametersGet((int)cEnum.IntgVendor.Educationeditor, cEnum.IntgIntegrationType.Opengradeselection, cEnum.IntgParam.unset, false))
            {
                var list = cCBO.FillList<nSchoolInfo.VendorParameter>(rd);
                foreach (var item in list)
                {
                    switch ((EEConnectParameters)item.param_id)
                    {
                        case EEConnectParameters.EEApiURL:
                            settings.ApiUrl = item.internal_value;
                            break;
                        case EEConnectParameters.EEDatabaseKey:
                            settings.DatabaseKey = item.internal_value;
                            break;
                        case EEConnectParameters.EEDatabaseID:
                            // A blank or non-numeric value leaves DataBaseId at 0, which makes
                            // IsConfigured false. For example, "12a" fails TryParse and is ignored
                            // rather than thrown.
                            if (!string.IsNullOrEmpty(item.internal_value))
                            {
                                int outint = 0;
                                if (Int32.TryParse(item.internal_value, out outint))
                                    settings.DataBaseId = outint;
                            }
                            break;
                        case EEConnectParameters.EEApiVendorID:
                            settings.ApiVendorId = item.internal_value;
                            break;
                        case EEConnectParameters.EEApiVendorKey:
                            settings.ApiVendorKey = item.internal_value;
                            break;
                        case EEConnectParameters.EESyncUsers:
                            // A flag becomes true only for the exact text "1"; "0", "true" or " 1"
                            // leave the default false. The flags below follow the same rule.
                            if (!string.IsNullOrEmpty(item.internal_value) && item.internal_value == "1")
                                settings.SyncUsers = true;
                            break;
                        case EEConnectParameters.EEUserSyncInd:
                            if (!string.IsNullOrEmpty(item.internal_value) && item.internal_value == "1")
                                settings.UserSyncInd = true;
                            break;
                        case EEConnectParameters.EESyncAcademics:
                            if (!string.IsNullOrEmpty(item.internal_value) && item.internal_value == "1")
                                settings.SyncCourses = true;
                            break;
                        case EEConnectParameters.EESyncAttendance:
                            if (!string.IsNullOrEmpty(item.internal_value) && item.internal_value == "1")
                                settings.SyncAttendance = true;
                            break;
                        case EEConnectParameters.EESyncMPGrades:
                            if (!string.IsNullOrEmpty(item.internal_value) && item.internal_value == "1")
                                settings.SyncGrading = true;
                            break;
                        case EEConnectParameters.EEYearsToUse:
                            if (!string.IsNullOrEmpty(item.internal_value))
                            {
                                // Empty entries are dropped, so "2019,,2020," gives 2019 and 2020.
                                // Convert.ToInt32 accepts surrounding spaces but throws
                                // FormatException on a piece such as "2019a", which aborts the
                                // whole load.
                                var choices = item.internal_value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (var i in choices)
                                {
                                    settings.AcademicYears.Add(Convert.ToInt32(i));
                                }
                            }
                            break;
                        case EEConnectParameters.EEUpdateOffering:
                            if (!string.IsNullOrEmpty(item.internal_value) && item.internal_value == "1")
                                settings.UpdateCourses = true;
                            break;
                        case EEConnectParameters.EEUpdateDept:
                            if (!string.IsNullOrEmpty(item.internal_value) && item.internal_value == "1")
                                settings.UpdateDepartments = true;
                            break;
                        case EEConnectParameters.EEUseOnCampusAttendance:
                            if (!string.IsNullOrEmpty(item.internal_value) && item.internal_value == "1")
                                settings.UseOCAttendace = true;
                            break;
                        case EEConnectParameters.EEUpdateUserNames:
                            if (!string.IsNullOrEmpty(item.internal_value) && item.internal_value == "1")
                                settings.UpdateUserName = true;
                            break;
                        case EEConnectParameters.EEUpdateHostID:
                            if (!string.IsNullOrEmpty(item.internal_value) && item.internal_value == "1")
                                settings.UpdateHostId = true;
                            break;
                    }
                }
            }
            return settings;
        }

        /// <summary>
        /// Same as GetBasicSettings, plus the stored field mappings from a second provider call.
        /// </summary>
        public static EEConnectSettings GetSettings(int schoolId, int UserId)
        {
            var settings = GetBasicSettings(schoolId, UserId);
            settings.Mappings = cCBO.FillList<EEConnectMappings>(DbProviderFactory.GetDbProvider(schoolId).EEConnectMappingsGet());
            return settings;
        }

        /// <summary>
        /// Runs up to three provider syncs in a fixed order: users, then courses, then rosters.
        /// Each group is skipped when the XML that gates it is null or empty, while its companion
        /// strings are passed as given. For example, addressXML goes unused when userXML is empty.
        /// An exception from one call stops the later ones.
        /// </summary>
        public static void SyncSave(int schoolId, string userXML, string addressXML, string courseXML, string rosterXML, string classXML, string departmentXML, 
            string deletedAddressXML, string contactXML, string relationshipXML, string employmentXML)
        {
            if (!String.IsNullOrEmpty(userXML))
                DbProviderFactory.GetDbProvider(schoolId).EEConnectUserSync(userXML, addressXML, deletedAddressXML, contactXML, relationshipXML);
            // Courses sync when either courseXML or classXML has content, for example classes
            // alone with an empty course string. departmentXML alone never triggers this sync.
            if (!String.IsNullOrEmpty(courseXML) || !String.IsNullOrEmpty(classXML))
                DbProviderFactory.GetDbProvider(schoolId).EEConnectCourseSync(courseXML, classXML, departmentXML);
            // employmentXML travels only with the roster sync, so it is dropped when rosterXML is
            // empty.
            if (!String.IsNullOrEmpty(rosterXML))
                DbProviderFactory.GetDbProvider(schoolId).EEConnectRosterSync(rosterXML, employmentXML);
        }

        public static void UnlinkUser(int schoolId, int repositoryId)
        {
            DbProviderFactory.GetDbProvider(schoolId).EEUnlinkUser(repositoryId);
        }

        public static void LinkUsers(int schoolId, int eeId, int userId, int lastModifyId)
        {
            DbProviderFactory.GetDbProvider(schoolId).EELinkUsers(eeId, userId, lastModifyId);
        }

        /// <summary>
        /// Sends CreateUserList as XML, with last_modify_user_id as the modifying user. Both must
        /// be set first.
        /// </summary>
        public void CreateUsers()
        {
            DbProviderFactory.GetDbProvider(school_id.Value).EECreateUsers(BuildUserXml(), last_modify_user_id.Value);
        }

        public static void LinkMismatchUser(int schoolId, int eeId, int userId, int lastModifyId)
        {
            DbProviderFactory.GetDbProvider(schoolId).EELinkMismatchUser(eeId, userId, lastModifyId);
        }

        public static void CreateMismatchUser(int schoolId, int eeId, int lastModifyId)
        {
            DbProviderFactory.GetDbProvider(schoolId).EECreateMismatchUser(eeId, lastModifyId);
        }

        /// <summary>
        /// Writes one object element per id under an objects root. For example, ids 12 and 40 give
        /// elements with object_data_id "12" and "40", and an empty list gives an empty objects
        /// element.
        /// </summary>
        public string BuildUserXml()
        {
            StringBuilder sb = new StringBuilder();

            // This is the same writer setup as the other builders. CheckCharacters makes the
            // writer throw on characters not allowed in XML. OmitXmlDeclaration keeps
            // WriteStartDocument from emitting a declaration, so the string starts with the root
            // element.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("objects");
                foreach (var index in CreateUserList)
                {
                    writer.WriteStartElement("object");
                    writer.WriteAttributeString("object_data_id", index.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Close flushes buffered output into sb, so sb must not be read before this point.
                writer.Close();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes every role with its role_id, and writes selected as "1" or "0" from enabled_ind.
        /// Disabled roles are therefore sent explicitly rather than left out.
        /// </summary>
        public string BuildRoleXML()
        {
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("roles");
                foreach (var role in Roles)
                {
                    writer.WriteStartElement("role");
                    writer.WriteAttributeString("role_id", role.role_id.ToString());
                    if (role.enabled_ind)
                        writer.WriteAttributeString("selected", "1");
                    else
                        writer.WriteAttributeString("selected", "0");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Always writes every setting as a param element. The id comes from ToString("D"), which
        /// gives the enum's number, so EEApiURL becomes param_id "116". Flags become "1" or "0",
        /// the form that GetBasicSettings reads back. Among the sync-indicator ids, only
        /// EEUserSyncInd is written.
        /// </summary>
        public String BuildParameterXML()
        {
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("params");

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EEApiURL.ToString("D"));
                writer.WriteAttributeString("param_data", ApiUrl);
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EEDatabaseKey.ToString("D"));
                writer.WriteAttributeString("param_data", DatabaseKey);
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EEDatabaseID.ToString("D"));
                // A DataBaseId of 0 is written as "0". It reads back as 0 and keeps IsConfigured
                // false.
                writer.WriteAttributeString("param_data", DataBaseId.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EEApiVendorID.ToString("D"));
                writer.WriteAttributeString("param_data", ApiVendorId);
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EEApiVendorKey.ToString("D"));
                writer.WriteAttributeString("param_data", ApiVendorKey);
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EESyncUsers.ToString("D"));
                if (SyncUsers)
                    writer.WriteAttributeString("param_data", "1");
                else
                    writer.WriteAttributeString("param_data", "0");
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EEUserSyncInd.ToString("D"));
                if (UserSyncInd)
                    writer.WriteAttributeString("param_data", "1");
                else
                    writer.WriteAttributeString("param_data", "0");
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EESyncAcademics.ToString("D"));
                if (SyncCourses)
                    writer.WriteAttributeString("param_data", "1");
                else
                    writer.WriteAttributeString("param_data", "0");
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EESyncAttendance.ToString("D"));
                if (SyncAttendance)
                    writer.WriteAttributeString("param_data", "1");
                else
                    writer.WriteAttributeString("param_data", "0");
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EESyncMPGrades.ToString("D"));
                if (SyncGrading)
                    writer.WriteAttributeString("param_data", "1");
                else
                    writer.WriteAttributeString("param_data", "0");
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EEYearsToUse.ToString("D"));
                // Years are comma-joined, so 2019 and 2020 give "2019,2020". A null or empty list
                // writes an empty string, which the loader skips, leaving an empty list.
                if (AcademicYears != null && AcademicYears.Count > 0)
                    writer.WriteAttributeString("param_data", string.Join(",", AcademicYears));
                else
                    writer.WriteAttributeString("param_data", "");
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EEUpdateOffering.ToString("D"));
                if (UpdateCourses)
                    writer.WriteAttributeString("param_data", "1");
                else
                    writer.WriteAttributeString("param_data", "0");
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EEUpdateDept.ToString("D"));
                if (UpdateDepartments)
                    writer.WriteAttributeString("param_data", "1");
                else
                    writer.WriteAttributeString("param_data", "0");
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EEUseOnCampusAttendance.ToString("D"));
                if (UseOCAttendace)
                    writer.WriteAttributeString("param_data", "1");
                else
                    writer.WriteAttributeString("param_data", "0");
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EEUpdateUserNames.ToString("D"));
                if (UpdateUserName)
                    writer.WriteAttributeString("param_data", "1");
                else
                    writer.WriteAttributeString("param_data", "0");
                writer.WriteEndElement();

                writer.WriteStartElement("param");
                writer.WriteAttributeString("param_id", EEConnectParameters.EEUpdateHostID.ToString("D"));
                if (UpdateHostId)
                    writer.WriteAttributeString("param_data", "1");
                else
                    writer.WriteAttributeString("param_data", "0");
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes one item per mapping with its type, both field ids, both descriptions and its
        /// sort order. Mappings must be non-null, which SaveSettings checks before calling.
        /// </summary>
        public String BuildMappingXML()
        {
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("mappings");

                foreach (var mapping in Mappings)
                {
                    writer.WriteStartElement("item");
                    writer.WriteAttributeString("mapping_type_id", mapping.MappingTypeId.ToString());
                    writer.WriteAttributeString("wh_field_id", mapping.WHFieldId.ToString());
                    writer.WriteAttributeString("ee_field_id", mapping.EEFieldId.ToString());
                    writer.WriteAttributeString("wh_description", mapping.WHDescription);
                    writer.WriteAttributeString("ee_description", mapping.EEDescription);
                    writer.WriteAttributeString("sort_order", mapping.SortOrder);
                    // user_type_id is omitted when it is 0 or negative, so a mapping without a
                    // user type sends no attribute instead of "0".
                    if (mapping.UserTypeId > 0)
                        writer.WriteAttributeString("user_type_id", mapping.UserTypeId.ToString());
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            return sb.ToString();
        }

        /// <summary>
        /// True only when ApiUrl, DatabaseKey and ApiVendorKey hold non-whitespace text and
        /// DataBaseId is above 0. ApiVendorId is not checked.
        /// </summary>
        public bool IsConfigured
        {
            get
            {
                return !String.IsNullOrWhiteSpace(ApiUrl) && (DataBaseId > 0) && !String.IsNullOrWhiteSpace(DatabaseKey) && !String.IsNullOrWhiteSpace(ApiVendorKey);
            }
        }

        // Members that only EEConnectSettings.2.cs had (that copy stays out of the build).
        public static void SyncSave(int schoolId, string userXML, string courseXML, string rosterXML, string classXML, string departmentXML)
        {
            if (!String.IsNullOrEmpty(userXML))
            {
                IDbDataProviderForEEConnect dbProvider = (IDbDataProviderForEEConnect)DbProviderFactory.GetDbProvider(schoolId);
                dbProvider.EEConnectUserSync(userXML);
            }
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
    }
}
