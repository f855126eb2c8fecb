/*
 * Checks whether a user at a given IP address may open a library resource through an authenticated
 * link. The school's provider returns the resource's integration type, authentication type and
 * vendor ids.
 */
using quateBex;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;

namespace sellaRel.nContent
{
    [DataContract]
    public class AuthenticatedLink : BaseObj  
    {
        [DataMember, DALColumn("integration_type_id")]
        public int IntegrationTypeId { get; set; }

        [DataMember, DALColumn("vir_id")]
        public int VirId { get; set; }

        [DataMember, DALColumn("authentication_type_id")]
        public int AutenticationTypeId { get; set; }

        [DataMember, DALColumn("vendor_id")]
        public int VendorId { get; set; }


        public static AuthenticatedLink AuthenticatedLinkGet(int schoolId, int userId, string ipAddress, int libraryResourceId)
        {
            IDbDataProviderForResourceBoard provider = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForResourceBoard;

            // The provider's check result is mapped by DALColumn names into a single link object.
            var reader = provider.AuthenicatedLinkCheck(userId, ipAddress, libraryResourceId);

            return cCBO.FillType<AuthenticatedLink>(reader);

        }
    }
}
