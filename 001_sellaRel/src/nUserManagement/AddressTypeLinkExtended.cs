/*
 * Loads every address-type link for one user in a school, then fetches and attaches the full
 * address record for each link. Both calls go through the school's address data provider.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using Newtonsoft.Json.Linq;


namespace sellaRel.nUserManagement
{
    [DataContract]
    public class AddressTypeLinkExtended : AddressTypeLink
    {
        [System.Runtime.Serialization.DataMember]
        public Address address { get; set; }

        public static cList<AddressTypeLinkExtended> AddressTypeLinkExtendedGet(int schoolId, int UserID)
        {
            var reader = ((quateBex.nDalInterfaces.IDbDataProviderForAddress)sellaRel.DbProviderFactory.GetDbProvider(schoolId))
            .AddressTypeGet(UserID, quateBex.cNull.NullInteger, quateBex.cNull.NullInteger);
            var atlList = cCBO.FillList<AddressTypeLinkExtended>(reader);
            // Each link costs one more AddressGet call, so N links make N+1 provider calls in
            // total.
            foreach (var atl in atlList)
            {
                reader = ((quateBex.nDalInterfaces.IDbDataProviderForAddress)sellaRel.DbProviderFactory.GetDbProvider(schoolId))
                   .AddressGet(Convert.ToInt32(atl.address_id.Value));
                atl.address = cCBO.FillType<Address>(reader);
            }

            return atlList;
        }
    } // AddressTypeLinkExtended
} // namespace sellaRel.nUserManagement
