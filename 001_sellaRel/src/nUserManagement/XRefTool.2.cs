/*
 * Maps a user's cross-reference record into one XRefTool object with child lists, reading it per
 * school through the database provider. It also passes insert, update and delete calls for the
 * user's host-id entries to that same provider. GetXrefUserInfoView reads one reader holding
 * several result sets in a fixed order: core user columns first, then phones, addresses,
 * relationships, roles and user-info rows. Each set is filled into the matching row class below by
 * DALColumn name. The write methods return nothing and build no objects, and each takes a school
 * id to choose the provider.
 */
using System.Collections.Generic;
using System.Data;
using quateBex;
using clEnum;
using clEnum.cEnum;
using quateBex.nDalInterfaces;
using System.Security.Cryptography;

namespace sellaRel.nUserManagement
{
    public class XRefTool : BaseObj
    {
        private int _id;
        private string _prefix;
        private string _firstname;
        private string _middlename;
        private string _nickname;
        private string _maidenname;
        private string _lastname;
        private string _suffix;
        private string _grad_year;
        private string _gender;
        private string _email;
        private string _hostId;
        private string _schoolName;
        /// <summary>
        /// Only GetXrefUserInfoView fills these child lists. A list stays null when its result set
        /// is absent, so callers must test for null and not just for an empty list.
        /// </summary>
        public List<XRefToolPhone> PhoneList;
        public List<XRefToolAddress> AddressList;
        public List<XRefToolRelationship> Relationships;
        public List<XRefToolRole> Roles;
        public List<XRefToolUserInfo> UserInfo;

        [DALColumn("id")]
        [WebApiNotExposed()]
        public int ID { get { return _id; } set { _id = value; } }
        [DALColumn("prefix")]
        [WebApiNotExposed()]
        public string Prefix { get { return _prefix; } set { _prefix = value; } }
        [WebApiNotExposed()]
        [DALColumn("firstname")]
        public string FirstName { get { return _firstname; } set { _firstname = value; } }
        [WebApiNotExposed()]
        [DALColumn("middlename")]
        public string MiddleName { get { return _middlename; } set { _middlename = value; } }
        [WebApiNotExposed()]
        [DALColumn("nickname")]
        public string NickName { get { return _nickname; } set { _nickname = value; } }
        [DALColumn("maidenname")]
        [WebApiNotExposed()]
        public string MaidenName { get { return _maidenname; } set { _maidenname = value; } }
        [WebApiNotExposed()]
        [DALColumn("lastname")]
        public string LastName { get { return _lastname; } set { _lastname = value; } }
        [WebApiNotExposed()]
        [DALColumn("suffix")]
        public string Suffix { get { return _suffix; } set { _suffix = value; } }
        [WebApiNotExposed()]
        [DALColumn("grad_year")]
        public string GradYear { get { return _grad_year; } set { _grad_year = value; } }
        [WebApiNotExposed()]
        [DALColumn("gender")]
        public string Gender { get { return _gender; } set { _gender = value; } }
        [WebApiNotExposed()]
        [DALColumn("email")]
        public string Email { get { return _email; } set { _email = value; } }
        /// <summary>
        /// Reads column conversion_string. XRefToolUserInfo.HostId maps the same column name within
        /// its own result set.
        /// </summary>
        [WebApiNotExposed()]
        [DALColumn("conversion_string")]
        public string HostId { get { return _hostId; } set { _hostId = value; } }
        [WebApiNotExposed()]
        [DALColumn("school_id")]
        public int SchoolID { get { return (int)_school_id; } set { _school_id = (int)value; } }
        [WebApiNotExposed()]
        [DALColumn("school_name")]
        public string SchoolName { get { return _schoolName; } set { _schoolName = value; } }

        /// <summary>
        /// Returns null when the first result set has no row, and in that case no later result set
        /// is read. Each NextResult call moves one set forward, and the list it fills is picked by
        /// position, not by column content. So the sets must come as phone, address, relationships,
        /// roles, user info. Once NextResult returns false, every later list stays null.
        /// </summary>
        public static XRefTool GetXrefUserInfoView(int userId, int schoolId)
        {
            XRefTool obj = null;

            // The provider is chosen by schoolId; userId selects whose record is read.
            System.Data.IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).XrefUserInfoView(userId);
            using (dr)
            {
                // Read() positions the reader on the core row before FillType maps it. With no
                // row, obj stays null and none of the child lists are touched.
                if (dr.Read())
                {
                    // Get core user info
                    obj = cCBO.FillType<XRefTool>(dr, false);

                    // Get user phone info
                    if (dr.NextResult())
                        obj.PhoneList = cCBO.FillList<XRefToolPhone>(dr, false);

                    // Get user address info
                    if (dr.NextResult())
                        obj.AddressList = cCBO.FillList<XRefToolAddress>(dr, false);

                    // Get user relationships
                    if (dr.NextResult())
                        obj.Relationships = cCBO.FillList<XRefToolRelationship>(dr, false);

                    // Get user Roles
                    if (dr.NextResult())
                        obj.Roles = cCBO.FillList<XRefToolRole>(dr, false);

                    // Get all user Info
                    if (dr.NextResult())
                        obj.UserInfo = cCBO.FillList<XRefToolUserInfo>(dr);

                }
            }
            if (dr != null && !dr.IsClosed)
                dr.Close();

            return obj;
        }

        /// <summary>
        /// Passes user id, host id and user type id to the school's provider. Nothing is validated
        /// here, and any exception from the provider reaches the caller.
        /// </summary>
        public static void XrefUserInfoInsert(int schoolId, int userId, string hostId, int userTypeId)
        { DbProviderFactory.GetDbProvider(schoolId).XrefUserInfoInsert(userId, hostId, userTypeId); }

        /// <summary>
        /// Passes the previous host id and user type id alongside their replacements, so the caller
        /// must supply the values currently stored as well as the new ones.
        /// </summary>
        public static void XrefUserInfoUpdate(int schoolId, int userId, string hostId, string oldHostId, int userTypeId, int oldUserTypeId)
        { DbProviderFactory.GetDbProvider(schoolId).XrefUserInfoUpdate(userId, hostId, oldHostId, userTypeId, oldUserTypeId); }

        /// <summary>
        /// Passes user id, host id and user type id to the delete call of the provider for that
        /// school.
        /// </summary>
        public static void XrefUserInfoDelete(int schoolId, int userId, string hostId, int userTypeId)
        { DbProviderFactory.GetDbProvider(schoolId).XrefUserInfoDelete(userId, hostId, userTypeId); }

    }

    /// <summary>
    /// Holds one phone row from the second result set. PhoneType is read from that set's
    /// short_description column.
    /// </summary>
    public class XRefToolPhone
    {
        private string _phoneType;
        private string _phoneNumber;

        [WebApiNotExposed()]
        [DALColumn("short_description")]
        public string PhoneType
        {
            get { return _phoneType; }
            set { _phoneType = value; }
        }

        [DALColumn("phone_number")]
        [WebApiNotExposed()]
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }
    }

    /// <summary>
    /// Holds one address row from the third result set. AddressType reads short_description, the
    /// same column name PhoneType uses in its own set.
    /// </summary>
    public class XRefToolAddress
    {
        private string _addressType;
        private string _addressline1;
        private string _city;
        private string _stateShort;
        private string _zip;

        [DALColumn("short_description")]
        [WebApiNotExposed()]
        public string AddressType
        {
            get { return _addressType; }
            set { _addressType = value; }
        }

        [DALColumn("addressline1")]
        [WebApiNotExposed()]
        public string Addresss1
        {
            get { return _addressline1; }
            set { _addressline1 = value; }
        }

        [WebApiNotExposed()]
        [DALColumn("city")]
        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        [WebApiNotExposed()]
        [DALColumn("state_short")]
        public string StateShort
        {
            get { return _stateShort; }
            set { _stateShort = value; }
        }

        [DALColumn("zip")]
        [WebApiNotExposed()]
        public string Zip
        {
            get { return _zip; }
            set { _zip = value; }
        }
    }

    /// <summary>
    /// Holds one relationship row from the fourth result set: a relationship type id and label,
    /// plus the related user's text.
    /// </summary>
    public class XRefToolRelationship
    {
        private int _relationshipTypeId;
        private string _relationshipType;
        private string _relatedUser;

        [DALColumn("relationship_type_id")]
        [WebApiNotExposed()]
        public int RelationShipTypeId
        {
            get { return _relationshipTypeId; }
            set { _relationshipTypeId = value; }
        }

        [WebApiNotExposed()]
        [DALColumn("relationship_type")]
        public string RelationShipType
        {
            get { return _relationshipType; }
            set { _relationshipType = value; }
        }

        [DALColumn("related_user")]
        [WebApiNotExposed()]
        public string RelatedUser
        {
            get { return _relatedUser; }
            set { _relatedUser = value; }
        }
    }

    /// <summary>
    /// Holds one role row from the fifth result set, with role id and role name.
    /// </summary>
    public class XRefToolRole
    {
        private int _roleId;
        private string _roleName;

        [WebApiNotExposed()]
        [DALColumn("role_id")]
        public int RoleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }

        [WebApiNotExposed()]
        [DALColumn("role_name")]
        public string RoleName
        {
            get { return _roleName; }
            set { _roleName = value; }
        }

    }

    /// <summary>
    /// Holds one row of the sixth result set, the only list filled with FillList's single-argument
    /// form. It carries the user's host id, user type, school id and a podium flag with two
    /// description texts.
    /// </summary>
    public class XRefToolUserInfo
    {
        private int _userId;
        private string _hostId;
        private int _userTypeId;
        private string _podDesc;
        private string _oldDesc;
        private int _schoolId;
        private bool _podium;

        [DALColumn("user_id")]
        [WebApiNotExposed()]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        [DALColumn("conversion_string")]
        [WebApiNotExposed()]
        public string HostId
        {
            get { return _hostId; }
            set { _hostId = value; }
        }

        [DALColumn("user_type_id")]
        [WebApiNotExposed()]
        public int UserTypeId
        {
            get { return _userTypeId; }
            set { _userTypeId = value; }
        }

        [DALColumn("podiumdescription")]
        [WebApiNotExposed()]
        public string PodiumDescription
        {
            get { return _podDesc; }
            set { _podDesc = value; }
        }

        [WebApiNotExposed()]
        [DALColumn("olddescription")]
        public string OldDescription
        {
            get { return _oldDesc; }
            set { _oldDesc = value; }
        }

        [DALColumn("school_id")]
        [WebApiNotExposed()]
        public int SchoolId
        {
            get { return _schoolId; }
            set { _schoolId = value; }
        }

        [WebApiNotExposed()]
        [DALColumn("podium")]
        public bool Podium
        {
            get { return _podium; }
            set { _podium = value; }
        }

    }
}
