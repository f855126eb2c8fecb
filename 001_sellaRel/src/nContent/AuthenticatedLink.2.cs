/*
 * Holds the integration, authentication and vendor ids that the resource-board provider returns
 * for one library resource. AuthenticatedLinkGet picks the school's provider and passes it the
 * user id, the client IP address and the resource id. cCBO.FillType then maps the result columns
 * into a new instance by their DALColumn names.
 */
using sellaRel.nCommon;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using quateBex.nDalExceptions;
using System.Data;
using sellaRel.nBlExceptions;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using System.Runtime.Serialization;

namespace sellaRel.nContent
{
    public class AuthenticatedLink : BaseObj
    {
        #region Instance Variables

        private int _integration_type_id;
        private int _vir_id;
        private int _authentication_type_id;
        private int _vendor_id;

        #endregion

        #region Data Members

        [DataMember]
        [DALColumn("integration_type_id")]
        public int IntegrationTypeId { get { return _integration_type_id; } set { _integration_type_id = value; } }
        [DALColumn("vir_id")]
        [DataMember]
        public int VirId { get { return _vir_id; } set { _vir_id = value; } }
        [DALColumn("authentication_type_id")]
        [DataMember]
        public int AutenticationTypeId { get { return _authentication_type_id; } set { _authentication_type_id = value; } }
        [DALColumn("vendor_id")]
        [DataMember]
        public int VendorId { get { return _vendor_id; } set { _vendor_id = value; } }

        #endregion

        #region Methods

        /// <summary>
        /// ipAddress is sent to the provider together with the user and the resource, so it takes
        /// part in the check. What is returned when nothing matches is decided by FillType.
        /// </summary>
        public static AuthenticatedLink AuthenticatedLinkGet(int schoolId, int userId, string ipAddress, int libraryResourceId)
        {
            IDataReader reader = null;
            IDbDataProviderForResourceBoard prov = DbProviderFactory.GetDbProvider(schoolId);

            reader = prov.AuthenicatedLinkCheck(userId, ipAddress, libraryResourceId);
            AuthenticatedLink obj = cCBO.FillType<AuthenticatedLink>(reader);
            return obj;
        }
        #endregion
    }
}
