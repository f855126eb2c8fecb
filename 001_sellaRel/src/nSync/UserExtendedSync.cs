/*
 * Loads user records for an integration vendor together with each user's addresses, phones,
 * occupations, education records, roles and relationships. Both entry methods first check their
 * required key. They then build a base URL from the current HTTP request, call the school's data
 * provider and hand the returned multi-result reader to UserExtendedBuilder. The builder reads
 * seven result sets in a fixed order and attaches each child row to the matching user object
 * through that user's list properties.
 */
namespace sellaRel.nSync
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Web;
    using System.Web.SessionState;
    using quateBex;
    using sellaRel.nUserManagement;
    using clEnum;

    /// <summary>The school extend user.</summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(Address))]
    [KnownType(typeof(RelationshipSync))]
    [KnownType(typeof(Phone))]
    [KnownType(typeof(Role))]
    [KnownType(typeof(RoleSync))]
    [KnownType(typeof(AddressExtended))]
    [KnownType(typeof(Occupation))]
    [KnownType(typeof(Education))]

    public class UserExtendedSync : User, quateBex.nBusObjInterfaces.nUserManagement.IUserExtended
    {
        /// <summary>
        /// The child lists start empty and are never replaced. UserExtendedBuilder can therefore
        /// add to them directly, and a user with no rows of a given kind still carries an empty
        /// list rather than null.
        /// </summary>
        private readonly List<Occupation> _occupationListData = new List<Occupation>();
        private readonly List<AddressExtended> _addressExtendedData = new List<AddressExtended>();
        private readonly List<RelationshipSync> _relationshipListData = new List<RelationshipSync>();
        private readonly List<Education> _educationListData = new List<Education>();
        private readonly List<Phone> _phoneListData = new List<Phone>();
        private readonly List<RoleSync> _roleListData = new List<RoleSync>();

        /// <summary>Gets a list of Employments for the User object.</summary>
        [DataMember(Name = "OccupationList")]
        public List<Occupation> OccupationList
        {
            get
            {
                return this._occupationListData;
            }
        }

        /// <summary>Gets a list of Addresses for the User object.</summary>
        [DataMember(Name = "AddressList")]
        public List<AddressExtended> AddressList
        {
            get
            {
                return this._addressExtendedData;
            }
        }
        /// <summary>Gets a list of Relationships for the User object.</summary>
        [DataMember(Name = "RelationshipList")]
        public List<RelationshipSync> RelationshipList
        {
            get
            {
                return this._relationshipListData;
            }
        }
        /// <summary>Gets a list of Education records for the User object.</summary>
        [DataMember(Name = "EducationList")]
        public List<Education> EducationList
        {
            get
            {
                return this._educationListData;
            }
        }
        ///<summary>Gets a list of phone numbers for the object.</summary>
        [DataMember(Name = "PhoneList")]
        public List<Phone> PhoneList 
        { 
            get 
            { 
                return this._phoneListData; 
            } 
        }
        /// <summary>Gets a list of Role objects for the User object.</summary>
        [DataMember(Name = "RoleList")]
        public List<RoleSync> RoleList
        {
            get
            {
                return this._roleListData;
            }
        }
        /// <summary> Gets or sets the religion of the User object. </summary>
        [DataMember(Name = "Religion")]
        public string Religion { get; set; }

        /// <summary> Gets or sets the eyhnicity of the User object. </summary>
        [DataMember(Name = "Ethnicity")]
        public string Ethnicity { get; set; }

        /// <summary>Gets or sets the profile URL for this record.</summary>
        [DataMember(Name = "ProfileUrl")]
        public string ProfileUrl { get; set; }

        /// <summary>"Auditing Data Property"</summary>
        /// <remarks>Gets or Sets the user Changed date.</remarks>
        [DALColumn("changed_date")]
        [DataMember]
        public DateTime AuditDate { get; set; }

        /// <summary>"Auditing Data Property"</summary>
        /// <remarks>Gets or Sets the user enroll date.</remarks>
        [DALColumn("enroll_date")]
        [DataMember]
        public DateTime EnrollDate { get; set; }
        [DataMember]
        [DALColumn("depart_date")]
        public DateTime DepartDate { get; set; }
        [DataMember]
        [DALColumn("last_sync_date")]
        public DateTime LastSyncDate { get; set; }
        /// <summary>
        /// Returns users that match the role filter between startDate and endDate for the given
        /// vendor and integration type, using the provider chosen by schoolId. Either roleId or
        /// baseRoleId must be non-null. If both are null, a VALIDATIONERROR cBLException is thrown
        /// before any database call.
        /// </summary>
        public static List<UserExtendedSync> UserChangedGet(int schoolId, int loggedInUserId, String roleId, string baseRoleId, DateTime startDate, DateTime endDate, cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType)
        {
            if (roleId == null && baseRoleId == null)
            {
                throw new sellaRel.nBlExceptions.cBLException("RoleId or BaseRoleId is required.", sellaRel.nBlExceptions.ExceptionCode.VALIDATIONERROR);
            }
            List<UserExtendedSync> userExtended = null;

            var baseUrl = System.Web.HttpContext.Current.Request.Url.Scheme + "://" + System.Web.HttpContext.Current.Request.Url.Host;

            // The using block disposes the reader only after the builder has consumed all of its
            // result sets.
            using (var reader = DbProviderFactory.GetDbProvider(schoolId).UserChangedGet(
                roleId
                , baseRoleId
                , startDate
                , endDate
                , vendor
                , integrationType
                , baseUrl
                ))
            {
                userExtended = UserExtendedSync.UserExtendedBuilder(reader, schoolId);
            }

            return userExtended;
        }
        /// <summary>
        /// Looks up users by their identifier in the vendor's system. A null externalUserId fails
        /// validation, while an empty string is passed on to the provider. The base URL and builder
        /// steps are the same as in UserChangedGet.
        /// </summary>
        public static List<UserExtendedSync> UserByExternalIdGet(int schoolId, int loggedInUserId, String externalUserId, cEnum.IntgVendor vendor, cEnum.IntgIntegrationType integrationType)
        {
            if (externalUserId == null)
            {
                throw new sellaRel.nBlExceptions.cBLException("ExternalUserId is required.", sellaRel.nBlExceptions.ExceptionCode.VALIDATIONERROR);
            }
            List<UserExtendedSync> userExtended = null;

            var baseUrl = System.Web.HttpContext.Current.Request.Url.Scheme + "://" + System.Web.HttpContext.Current.Request.Url.Host;

            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).UserByExternalIdGet(
                externalUserId
                , vendor
                , integrationType
                , baseUrl
                ))
            {
                userExtended = UserExtendedSync.UserExtendedBuilder(reader, schoolId);
            }

            return userExtended;
        }

        /// <summary>
        /// The reader must return its result sets in exactly this order: users, addresses, phones,
        /// occupations, education, roles, relationships. Each NextResult advances by one set, so
        /// adding or reordering a set in the provider shifts every later mapping. Each child row is
        /// matched by a linear scan of the user list, so the cost grows with users times rows in
        /// each set.
        /// </summary>
        public static List<UserExtendedSync> UserExtendedBuilder(IDataReader reader, int schoolId)
        {
            List<UserExtendedSync> userExt = cCBO.FillList<UserExtendedSync>(reader, false);

            reader.NextResult();

            List<AddressExtended> addressExt = cCBO.FillList<AddressExtended>(reader, false);
            foreach (var addressExtended in addressExt)
            {
                // A child row goes to the first user with the same user_id. Rows whose user is
                // absent from the first set are dropped silently. If a user_id appears twice in
                // the first set, the later copy keeps empty lists.
                var userExtended = userExt.Where(c => c.user_id == addressExtended.user_id)
                        .FirstOrDefault();

                if (userExtended != null)
                {
                    //add the address object to the user extended's address list...
                    userExtended.AddressList
                        .Add(addressExtended);
                }
            }

            reader.NextResult();

            List<Phone> phoneList = cCBO.FillList<Phone>(reader, false);
            foreach (var phone in phoneList)
            {
                var userExtended = userExt.Where(c => c.user_id == phone.user_id)
                        .FirstOrDefault();

                if (userExtended != null)
                {
                    //add the Phone object to the user extended's Phone list...
                    userExtended.PhoneList
                        .Add(phone);
                }
            }

            reader.NextResult();

            List<Occupation> occList = cCBO.FillList<Occupation>(reader, false);
            foreach (var occupation in occList)
            {
                var userExtended = userExt.Where(c => c.user_id == occupation.user_id).FirstOrDefault();
                if (userExtended != null)
                {
                    userExtended.OccupationList.Add(occupation);
                }
            }

            reader.NextResult();

            List<Education> educList = cCBO.FillList<Education>(reader, false);
            foreach (var education in educList)
            {
                var userExtended = userExt.Where(c => c.user_id == education.user_id).FirstOrDefault();
                if (userExtended != null)
                {
                    userExtended.EducationList.Add(education);
                }
            }

            reader.NextResult();

            List<RoleSync> roleList = cCBO.FillList<RoleSync>(reader, false);
            foreach (var role in roleList)
            {
                // Roles and relationships are matched on their UserId property instead of a
                // user_id field.
                var userExtended = userExt.Where(c => c.user_id == role.UserId).FirstOrDefault();
                if (userExtended != null)
                {
                    userExtended.RoleList.Add(role);
                }
            }

            reader.NextResult();

            List<RelationshipSync> relationList = cCBO.FillList<RelationshipSync>(reader, false);
            foreach (var relation in relationList)
            {
                var userExtended = userExt.Where(c => c.user_id == relation.UserId).FirstOrDefault();
                if (userExtended != null)
                {
                    userExtended.RelationshipList.Add(relation);
                }
            }

            return userExt;
        }

    }
}
