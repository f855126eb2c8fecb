/*
 * Reads a user's inbox messaging settings and works out whether Google inbox access applies to
 * them. GetInboxSettings maps one row from the message provider. Only when Google integration,
 * role access and the google_inbox_enabled value all allow it does it call CheckGoogleAccess. That
 * method matches the user's roles against the roles linked to the inbox integration.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nUserManagement;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nDalProvider;
using clEnum.cEnum;

namespace sellaRel.nP3Engine
{
    /// <summary>
    /// Used for the Inbox settings returned to the web app
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class InboxSettings
    {
        #region column mapping

        /// <summary>
        /// Have Individual Messaging
        /// </summary>
        [DALColumn("individual_message_enabled")]
        [DataMember]
        public bool IndividualMessageEnabled { get; set; }

        /// <summary>
        /// Have Bulk Messaging
        /// </summary>
        [DALColumn("bulk_message_enabled")]
        [DataMember]
        public bool BulkMessageEnabled { get; set; }

        /// <summary>
        /// Have Bulk Email
        /// </summary>
        [DALColumn("bulk_email_enabled")]
        [DataMember]
        public bool BulkEmailEnabled { get; set; }

        /// <summary>
        /// eScholar role based access
        /// </summary>
        [DALColumn("role_access_granted")]
        public bool RoleAccessGranted { get; set; }

        /// <summary>
        /// Is Google inbox feature enabled
        /// </summary>
        [DALColumn("google_integration_enabled")]
        public bool GoogleIntegrationEnabled { get; set; }

        /// <summary>
        /// Google button label
        /// </summary>
        [DALColumn("google_label")]
        [DataMember]
        public string GoogleLabel { get; set; }

        /// <summary>
        /// Google button link
        /// </summary>
        [DALColumn("google_url")]
        [DataMember]
        public string GoogleUrl { get; set; }

        /// <summary>
        /// INBOX_GOOGLE_INBOX_ENABLED
        /// </summary>
        [DALColumn("google_inbox_enabled")]
        public string GoogleInboxEnabled { get; set; }

        /// <summary>
        /// Computed rather than mapped; stays false unless GetInboxSettings sets it.
        /// </summary>
        [DataMember]
        public bool GoogleAccessGranted { get; set; }

        #endregion

        public static InboxSettings GetInboxSettings(int schoolId, int userId)
        {
            var retVal = cCBO.FillType<InboxSettings>(((IDbDataProviderForMessage)DbProviderFactory.GetDbProvider(schoolId)).InboxSettingsGet(userId));
            // if integrated and role has access determine if user has google access
            if (retVal != null && retVal.GoogleIntegrationEnabled && retVal.RoleAccessGranted && retVal.GoogleInboxEnabled != "0")
            {
                retVal.GoogleAccessGranted = CheckGoogleAccess(schoolId, userId);
            }
            return retVal;
        }

        /// <summary>
        /// Returns true when at least one role held by the user is also among the inbox integration
        /// roles for the given vendor; the two role lists are loaded separately and matched on
        /// role_id.
        /// </summary>
        internal static bool CheckGoogleAccess(int schoolId, int userId)
        {
            var userRoles = Role.RoleListGetByUserId(schoolId, userId);
            var inboxRoles = Role.RoleListVendorInstanceGet(schoolId, (int)Vendor.EscholarAgentVendor, IntgIntegrationType.Inbox);
            var integratedRoles = from r in inboxRoles
                                  from u in userRoles
                                  where r.role_id == u.role_id
                                  select r;
            // Count walks the whole join. For a user with roles 3 and 8 and inbox roles 8 and 12,
            // it yields one match, so access is granted.
            int access = integratedRoles.Count();
            return access > 0;
        }
    }
}
