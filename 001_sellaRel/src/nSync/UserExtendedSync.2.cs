using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using sellaRel.nBlExceptions;
using sellaRel.nUserManagement;
using quateBex;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using clEnum;
using clEnum.Integration;
using clEnum.Utility;

namespace sellaRel.nSync
{
    /// <summary>
    /// This object is for extracts to allow full user changes
    /// to be retrieved in one extract.
    /// </summary>
    /// 
    [DataContract(Namespace = "")]
    [KnownType(typeof(Education))]
    [KnownType(typeof(Phone))]
    [KnownType(typeof(Role))]
    [KnownType(typeof(Occupation))]
    [KnownType(typeof(RoleSync))]
    [KnownType(typeof(Address))]
    [KnownType(typeof(AddressExtended))]
    [KnownType(typeof(RelationshipSync))]
    public class UserExtendedSync : User, IUserExtended
    {
        private readonly List<Occupation> _occupationListData = new List<Occupation>();
        [DataMember(Name = "OccupationList")]
        public List<Occupation> OccupationList
        {
            get { return _occupationListData; }
        }

        private readonly List<AddressExtended> _addressExtendedData = new List<AddressExtended>();
        [DataMember(Name = "AddressList")]
        public List<AddressExtended> AddressList
        {
            get { return _addressExtendedData; }
        }

        private readonly List<RelationshipSync> _relationshipListData = new List<RelationshipSync>();
        [DataMember(Name = "RelationshipList")]
        public List<RelationshipSync> RelationshipList
        {
            get { return _relationshipListData; }
        }

        private readonly List<Education> _educationListData = new List<Education>();
        [DataMember(Name = "EducationList")]
        public List<Education> EducationList
        {
            get { return _educationListData; }
        }

        private readonly List<Phone> _phoneListData = new List<Phone>();
        [DataMember(Name = "PhoneList")]
        public List<Phone> PhoneList
        {
            get { return _phoneListData; }
        }

        private readonly List<RoleSync> _roleListData = new List<RoleSync>();
        [DataMember(Name = "RoleList")]
        public List<RoleSync> RoleList
        {
            get { return _roleListData; }
        }

        [DataMember(Name = "Religion")]
        public string Religion { get; set; }

        [DataMember(Name = "Ethnicity")]
        public string Ethnicity { get; set; }

        [DataMember(Name = "ProfileUrl")]
        public string ProfileUrl { get; set; }

        [DataMember]
        [DALColumn("changed_date")]
        public System.DateTime AuditDate { get; set; }

        [DataMember]
        [DALColumn("enroll_date")]
        public System.DateTime EnrollDate { get; set; }

        [DataMember]
        [DALColumn("depart_date")]
        public System.DateTime DepartDate { get; set; }

        [DataMember]
        [DALColumn("last_sync_date")]
        public System.DateTime LastSyncDate { get; set; }

        /// <summary>
        /// This subroutine will retrieve all changed users based on
        /// roleId and baseRoleId for the given date range.
        /// </summary>
        /// <param name="roleId">Either roleId or baseRoleId is required. Both are
        /// not required in case you want to receive a count of modified users for all statuses.</param>
        /// <param name="baseRoleId">Either roleId or baseRoleId is required. Both are
        /// not required in case you want to receive a count of modified users for all statuses.</param>
        /// <param name="startDate">The Start Date is required. The granularity to the second.</param>
        /// <param name="endDate">The End Date is OPTIONAL. If not included, by default
        /// it will go through to post the most recent transaction to that date. If included, it will
        /// limit the earliest date to the date that is passed in.</param>
        public static List<UserExtendedSync> UserChangedGet(int schoolId, int loggedInUserId, string roleId, string baseRoleId, System.DateTime startDate, System.DateTime endDate, cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "UserChangedGet");

            //Ensure data exist
            if (roleId == null && baseRoleId == null)
            {
                throw new cBLException("RoleId or BaseRoleId is required.", sellaRel.nBlExceptions.ExceptionCode.MissingParams);
            }

            List<UserExtendedSync> userExtendedList = null;
            string appRoot = HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Host;
            using (IDataReader dr = (DbProviderFactory.GetDbProvider(schoolId)).UserChangedGet(roleId, baseRoleId, startDate, endDate, vendor, integrationType, appRoot))
            {
                userExtendedList = UserExtendedBuilder(dr, schoolId);
            }

            return userExtendedList;
        }

        /// <summary>
        /// This subroutine will retrieve the users that match the given external user id.
        /// </summary>
        /// <param name="externalUserId">external user id for external sync user. For example student id from the veteran data</param>
        public static List<UserExtendedSync> UserByExternalIdGet(int schoolId, int loggedInUserId, string externalUserId, cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "UserByExternalIdGet");

            //Ensure data exist
            if (externalUserId == null)
            {
                throw new cBLException("ExternalUserId is required.", sellaRel.nBlExceptions.ExceptionCode.MissingParams);
            }

            List<UserExtendedSync> userExtendedList = null;
            string appRoot = HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Host;
            using (IDataReader dr = (DbProviderFactory.GetDbProvider(schoolId)).UserByExternalIdGet(externalUserId, vendor, integrationType, appRoot))
                userExtendedList = UserExtendedBuilder(dr, schoolId);

            return userExtendedList;
        }

        public static List<UserExtendedSync> UserExtendedBuilder(IDataReader reader, int schoolId)
        {
            List<UserExtendedSync> userExtendList = FillList<UserExtendedSync>(reader, false);
            reader.NextResult();
            List<AddressExtended> AddressList = FillList<AddressExtended>(reader, false);

            foreach (AddressExtended addressExt in AddressList)
            {
                UserExtendedSync user = userExtendList.FirstOrDefault(c => c.user_id == addressExt.user_id);
                if (user != null)
                {
                    user.AddressList.Add(addressExt);
                }
            }

            reader.NextResult();

            List<Phone> Phones = FillList<Phone>(reader, false);
            
            foreach (Phone phone in Phones)
            {
                UserExtendedSync user = userExtendList.FirstOrDefault(c => c.user_id == phone.user_id);
                if (user != null)
                {
                    user.PhoneList.Add(phone);
                }
            }

            reader.NextResult();
            List<Occupation> OccupationList = FillList<Occupation>(reader, false);
            foreach (Occupation occupation in OccupationList)
            {
                UserExtendedSync user = userExtendList.FirstOrDefault(c => c.user_id == occupation.user_id);
                if (user != null )
                {
                    user.OccupationList.Add(occupation);
                }
            }

            reader.NextResult();
            List<Education> EducationList = FillList<Education>(reader, false);
            foreach (Education education in EducationList)
            {
                UserExtendedSync user = userExtendList.FirstOrDefault(c => c.user_id == education.user_id);
                if (user != null)
                {
                    user.EducationList.Add(education);
                }
            }

            reader.NextResult();
            List<RoleSync> RoleList = FillList<RoleSync>(reader, false);
            foreach (RoleSync role in RoleList)
            {
                UserExtendedSync user = userExtendList.FirstOrDefault(c => c.user_id == role.UserId);
                if (user != null)  
                {
                    user.RoleList.Add(role);
                }
            }

            reader.NextResult();
            List<RelationshipSync> RelationshipList = FillList<RelationshipSync>(reader, false);
            foreach (RelationshipSync relation in RelationshipList)
            {
                UserExtendedSync user = userExtendList.FirstOrDefault(c => c.user_id == relation.UserId);
                if (user != null)
                {
                    user.RelationshipList.Add(relation);
                }
            }

            return userExtendList;
        }
    }


}
