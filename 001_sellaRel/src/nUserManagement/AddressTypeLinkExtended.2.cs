/*
 * Loads a user's address-type links and then, for each link, fetches its Address with a second
 * provider call and attaches it, so N links cost N + 1 queries.
 */
using System;

using System.Data;

namespace sellaRel.nUserManagement
{
    public class AddressTypeLinkExtended : AddressTypeLink
    {

        private Address _address;
        public Address address
        {
            get { return _address; }
            set { _address = value; }
        }

        //Get
        public static quateBex.cList<AddressTypeLinkExtended> AddressTypeLinkExtendedGet(int schoolId, int UserID)
        {
            // Logs the call before any data access.
            quateBex.cLogger.LogBLAction(schoolId, UserID, "AddressTypeLinkExtendedGet",
                clEnum.cEnum.ActionType.BusinessObjectMethod);
            IDataReader dr =
                ((quateBex.nDalInterfaces.IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId))
                    .AddressTypeGet(UserID,
                       quateBex.cNull.NullInteger, quateBex.cNull.NullInteger);
            // FillList closes this reader before the per-link address queries start.
            quateBex.cList<AddressTypeLinkExtended> returnList = cCBO.FillList<AddressTypeLinkExtended>(dr);

            foreach (AddressTypeLinkExtended type in returnList)
            {
                // Each address comes from a fresh reader, which FillType closes after reading its
                // first row.
                IDataReader dr2 = ((quateBex.nDalInterfaces.IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressGet(Convert.ToInt32(type.address_id.Value));
                type.address = cCBO.FillType<Address>(dr2);
            }
            return returnList;
        }
    }
}
