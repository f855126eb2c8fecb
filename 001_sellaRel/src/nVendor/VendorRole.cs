/*
 * Reads the roles a vendor integration holds for one user. The user ID is checked before the
 * school's provider is called, and the provider's rows are mapped into VendorRole objects.
 */
using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System.Runtime.Serialization;
using System.Data;
using sellaRel.nBlExceptions;

namespace sellaRel.nVendor
{
    [DataContract]
    public class VendorRole : BaseObj
    {
        [DataMember]
        public int user_id { get; set; }
        
        [DataMember]
        public int role_id
        {
            // role_id reads and writes internal_id: a null internal_id reads as 0, and setting
            // role_id stores the value there.
            get { return (internal_id == null ? 0 : (int)internal_id); }
            set { internal_id = value; }
        }

        [DataMember]
        public cEnum.ParentRoleEnum parent_role_id { get; set; }

        [DataMember]
        public String external_id { get; set; }

        public static List<VendorRole> VendorRolesUserGet(int schoolId, int modUserId, cEnum.IntgVendor vendorId, int userId, cEnum.IntgIntegrationType intgTypeId)
        {
            // Zero and negative IDs are refused with an InvalidData cBLException before any
            // database call is made.
            if (userId <= 0) 
                throw new cBLException("userId must be greater than zero.", ExceptionCode.InvalidData);

            IDataReader dr = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).VendorRolesUserGet((int)vendorId, intgTypeId, userId);

            // A null reader gives null rather than an empty list.
            if (dr != null)
            {
                return cCBO.FillList<VendorRole>(dr);
            }
            return null;
        }
    }
}
