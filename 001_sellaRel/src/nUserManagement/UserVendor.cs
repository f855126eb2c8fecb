/*
 * Variant of UserExtended whose six lists are plain fields, each starting empty and never loaded
 * from the database. Each property reuses a UserExtended property name and hides the inherited
 * lazy-loading version. Code holding a UserVendor reference sees these lists, while code holding a
 * UserExtended reference still gets the base getters. All six are get-only, so callers fill them
 * by adding to the returned list.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;


using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using sellaRel.nTools;
using sellaRel.nBlExceptions;
using sellaRel.nAuthorization;

namespace sellaRel.nUserManagement
{
    [DataContract(Namespace = "")]
    [KnownType(typeof(Address))]
    [KnownType(typeof(AddressExtended))]
    [KnownType(typeof(RelationshipExtended))]
    [KnownType(typeof(Phone))]
    [KnownType(typeof(Role))]
    [KnownType(typeof(Occupation))]
    [KnownType(typeof(Education))]
    public class UserVendor : UserExtended
    {
        private List<Occupation> OccupationListData = new List<Occupation>();
        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "OccupationList")]
        public List<Occupation> OccupationList
        {
            get { return OccupationListData; }
        }

        /// <summary>
        /// Starts empty and is never replaced, so every read returns the same list instance.
        /// </summary>
        private List<AddressExtended> AddressExtendedData = new List<AddressExtended>();
        /// <summary>
        /// cAddress - not a proper list to be able to serialize, Only used in webmethods, not bus layer
        /// </summary>
        [DataMember(Name = "AddressList")]
        public List<AddressExtended> AddressList
        {
            get
            {
                return AddressExtendedData;
            }
        }

        private List<RelationshipExtended> RelationshipListData = new List<RelationshipExtended>();
        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "RelationshipList")]
        public List<RelationshipExtended> RelationshipList
        {
            get { return RelationshipListData; }
        }

        private List<Education> EducationListData = new List<Education>();
        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "EducationList")]
        public List<Education> EducationList
        {
            get { return EducationListData; }
        }

        private List<Phone> PhoneListData = new List<Phone>();
        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "PhoneList")]
        public List<Phone> PhoneList
        {
            get { return PhoneListData; }
        }

        /// <summary>
        /// These role entries are independent of the base role loader; reading this property never
        /// queries the school's roles.
        /// </summary>
        private List<Role> RoleListData = new List<Role>();
        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "RoleList")]
        public List<Role> RoleList
        {
            get { return RoleListData; }
        }
    }
}
