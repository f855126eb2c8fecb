/*
 * Holds one school's single sign-on settings for the outside tuition-payment service and decides
 * who may use them. SmartSsoSettingsGet reads a two-table data set, with the settings row first
 * and the role rows second, into one object with its Roles list. UpdateObject hands the whole
 * object back to the data provider to save. GenerateRolesXml flattens the roles into one XML
 * string, and UserHasRoleAccess checks a user's roles against the active configured roles.
 * SchoolId must be set before saving or checking access.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using sellaRel.nTools;
using sellaRel.nUserManagement;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions.SmartTuition;
using quateBex.nDalInterfaces;

namespace sellaRel.nAdmissions.SmartTuition
{
    [System.Runtime.Serialization.DataContract]
    public class SmartSso : BaseObj, ISmartSso
    {
        public const string appSsoUrl = "/app/sso/smart";
        public const string smartLiveUrl = "https://parent.smarttuition.com";
        public const string smartTestUrl = "https://cybertron.smarttuition.com/parentconstruct/default.aspx";
        /// <summary>
        /// ApiKey is compared with this key to pick between the test and live endpoints, in
        /// SmartUrl and in isTestApiKey.
        /// </summary>
        public const string testApiKey = "TEST-API-KEY-PLACEHOLDER";
        public const string testSecret = "TEST-SECRET-PLACEHOLDER";
        string _schoolCode;
        string _apiKey;
        string _secretKey;
        /// <summary>
        /// The constructor always replaces this null with an empty list, and the Roles getter
        /// re-creates the list if a caller later assigns null.
        /// </summary>
        List<SmartSsoRole> _roles = null;

        public SmartSso()
        {
            this._roles = new List<SmartSsoRole>();
        }

        #region [ Properties ]
        [DALColumn("school_id")]
        [System.Runtime.Serialization.DataMember]
        public int? SchoolId
        {
            get { return this.school_id; }
            set { this.school_id = value; }
        }

        [DALColumn("smart_school_code")]
        [System.Runtime.Serialization.DataMember]
        public string SmartSchoolCode
        {
            get { return _schoolCode; }
            set
            {
                this._schoolCode = value.ScrubText();
            }
        }

        [System.Runtime.Serialization.DataMember]
        public string AppSsoUrl
        {
            get { return appSsoUrl; }
        }

        [DALColumn("api_key")]
        [System.Runtime.Serialization.DataMember]
        public string ApiKey
        {
            get { return _apiKey; }
            set
            {
                this._apiKey = value.ScrubText();
            }
        }

        [DALColumn("secret_key")]
        [System.Runtime.Serialization.DataMember]
        public string SecretKey
        {
            get { return _secretKey; }
            set
            {
                this._secretKey = value.ScrubText();
            }

        }

        [DALColumn("active_ind")]
        [System.Runtime.Serialization.DataMember]
        public bool Active { set; get; }


        [System.Runtime.Serialization.DataMember]
        public List<SmartSsoRole> Roles
        {
            get
            {
                // Because of this lazy re-creation the getter never returns null, so Any and Count
                // calls on Roles are safe after Roles has been set to null.
                if (this._roles == null)
                {
                    this._roles = new List<SmartSsoRole>();
                }

                return this._roles;
            }
            set
            {
                this._roles = value;
            }
        }

        public string RolesXml
        {
            // The XML is rebuilt from the current Roles on every read, so later edits to the list
            // show up. It is null when there are no roles.
            get { return GenerateRolesXml(); }
        }


        public string SmartUrl
        {
            get
            {
                // Every key other than the test key, including a null key, selects the live site.
                // For example, a null ApiKey is not equal to testApiKey, so smartLiveUrl is
                // returned. This is the same test that isTestApiKey makes.
                return (this.ApiKey != testApiKey) ? smartLiveUrl : smartTestUrl;
            }
        }
        #endregion

        #region [ Functions ]
        public static SmartSso SmartSsoSettingsGet(int schoolId, int loggedInUserId)
        {
            SmartSso ssoSettings;
            // The provider must return the settings row in table 0 and the role rows in table 1.
            // If table 0 gives no object, null is returned and the roles are not read.
            using (DataSet dsSmartSsoSettings = ((IDbDataProviderForSmartTuition)DbProviderFactory.GetDbProvider(schoolId)).SmartSsoSettingsGet())
            {
                ssoSettings = cCBO.FillType<SmartSso>(dsSmartSsoSettings.Tables[0].CreateDataReader());

                if (ssoSettings != null)
                {
                    ssoSettings.Roles = cCBO.FillList<SmartSsoRole>(dsSmartSsoSettings.Tables[1].CreateDataReader());
                }
            }

            return ssoSettings;
        }

        /// <summary>
        /// school_id must have a value here. Reading Value on an empty nullable throws
        /// InvalidOperationException before anything is saved.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            ((IDbDataProviderForSmartTuition)DbProviderFactory.GetDbProvider(school_id.Value)).SmartSsoSettingsSave(this);

            return this.SchoolId.Value;
        }

        public bool UserHasRoleAccess(int loggedInUserId)
        {
            bool result = false;

            // SchoolId.Value throws if no school is set. If the user has no roles, or the list is
            // null, the result stays false.
            var userRoles = Role.RoleListGetByUserId(SchoolId.Value, loggedInUserId);

            if (userRoles != null && userRoles.Count > 0)
            {
                // Only active configured roles count. For example, if the user holds roles 3 and
                // 7, and 7 is configured but inactive while 3 is active, the result is true
                // through 3.
                result = userRoles.Any(ur => this.Roles.Any(r => r.Active && r.RoleId == ur.role_id));
            }

            return result;
        }

        public string GenerateRolesXml()
        {
            String xml = null;
            if (this.Roles != null && this.Roles.Count > 0)
            {
                var elements =
                    from r in Roles
                    select new XElement("role",
                            new XAttribute("id", r.RoleId),
                            new XAttribute("active", r.Active),
                            new XAttribute("export_id", r.ExportRoleId)
                        );
                // This gives one line such as <roles><role id="5" active="true" export_id="2"
                // /></roles>, with Active written as true or false.
                xml = new XElement("roles", elements).ToString(SaveOptions.DisableFormatting);
            }

            return xml;
        }

        public bool isTestApiKey()
        {
            return (this.ApiKey != null && this.ApiKey == testApiKey);
        }
        #endregion




    }
}
