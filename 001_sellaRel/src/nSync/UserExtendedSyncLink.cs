/*
 * Returns the pairs of internal ID and external ID for users linked to one integration vendor and
 * integration type, filling each pair from the id and external_id columns.
 */
namespace sellaRel.nSync
{
    using System;
    using System.Data;
    using System.Runtime.Serialization;
    using sellaRel;
    using sellaRel.nUserManagement;
    using quateBex;
    using System.Collections.Generic;
    using clEnum;

    public class UserExtendedSyncLink
    {
        #region Public Properties - 

        /// <summary>Gets or sets the ID of the object.</summary>
        [DataMember]
        [DALColumn("id")]
        public int ID { get; set; }

        /// <summary>Gets or sets the ExternalID of the object.</summary>
        [DataMember]
        [DALColumn("external_id")]
        public String ExternalID { get; set; }

        #endregion

        /// <summary>
        /// As in the other sync queries, the provider receives the scheme and host of the current
        /// request as its base URL, so HttpContext.Current must exist.
        /// </summary>
        public static List<UserExtendedSyncLink> UserLinkedGet(int schoolId, int loggedInUserId, cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType)
        {
            var baseUrl = System.Web.HttpContext.Current.Request.Url.Scheme + "://" + System.Web.HttpContext.Current.Request.Url.Host;

            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).UserLinkedGet(
                vendor
                , integrationType
                , baseUrl
                );

            return cCBO.FillList<UserExtendedSyncLink>(reader);
        }
    }
}
