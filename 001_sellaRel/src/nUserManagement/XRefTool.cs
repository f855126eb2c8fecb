/*
 * Loads one user's cross-reference profile for a school, and adds, changes or removes the link
 * between a user ID and a host ID. GetXrefUserInfoView reads one multi-result reader from the
 * school's data provider. The first result set fills the XRefTool itself through its
 * DALColumn-tagged properties, and each later result set fills, in a fixed order, the phone,
 * address, relationship, role and user info lists held as public fields. The small classes below
 * are the row shapes for those lists. The insert, update and delete methods each resolve the
 * school's provider and pass their arguments straight through, with no checks of their own.
 */
using System.Collections.Generic;
using quateBex;
using System.Data;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserManagement
{
    /// <summary>
    /// Root of the profile. DALColumn attributes map the column names of the first result set onto
    /// these properties. The five list fields stay null until GetXrefUserInfoView fills them.
    /// </summary>
    [DataContract]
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
        /// These lists are filled from result sets two to six in the order they are declared here.
        /// A list stays null when its result set is missing, so readers must test each one for null
        /// before using it.
        /// </summary>
        [DataMember]
        public List<XRefToolPhone> PhoneList;
        [DataMember]
        public List<XRefToolAddress> AddressList;
        [DataMember]
        public List<XRefToolRelationship> Relationships;
        [DataMember]
        public List<XRefToolRole> Roles;
        [DataMember]
        public List<XRefToolUserInfo> UserInfo;

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("id")]
        public int ID 
        {
            get { return _id; }
            set { _id = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("prefix")]
        public string Prefix 
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("firstname")]
        public string FirstName 
        {
            get { return _firstname; }
            set { _firstname = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("middlename")]
        public string MiddleName 
        {
            get { return _middlename; }
            set { _middlename = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("nickname")]
        public string NickName 
        {
            get { return _nickname; }
            set { _nickname = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("maidenname")]
        public string MaidenName 
        {
            get { return _maidenname; }
            set { _maidenname = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("lastname")]
        public string LastName 
        {
            get { return _lastname; }
            set { _lastname = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("suffix")]
        public string Suffix 
        {
            get { return _suffix; }
            set { _suffix = value; }
        }

        /// <summary>
        /// The graduation year is kept as a string and is never converted to a number.
        /// </summary>
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("grad_year")]
        public string GradYear 
        {
            get { return _grad_year; }
            set { _grad_year = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("gender")]
        public string Gender 
        {
            get { return _gender; }
            set { _gender = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("email")]
        public string Email 
        {
            get { return _email; }
            set { _email = value; }
        }

        /// <summary>
        /// HostId is read from the conversion_string column, the same column
        /// XRefToolUserInfo.HostId maps.
        /// </summary>
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("conversion_string")]
        public string HostId 
        {
            get { return _hostId; }
            set { _hostId = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("school_id")]
        public int SchoolID
        {
            get { return _school_id.Value; }
            set { _school_id = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("school_name")]
        public string SchoolName
        {
            get { return _schoolName; }
            set { _schoolName = value; }
        }

        /// <summary>
        /// Returns null when the first result set has no row, so callers must check the result
        /// before touching any list. The school ID only chooses the provider; the user is looked up
        /// by userId alone.
        /// </summary>
        public static XRefTool GetXrefUserInfoView(int userId,int schoolId)
        {
            XRefTool xrefUser = null;
            // The cast throws InvalidCastException if the school's provider does not implement
            // IDbDataProviderForUser.
            IDbDataProviderForUser dataProvider = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader reader = dataProvider.XrefUserInfoView(userId);
            // The using block disposes the reader on every path, including when a fill throws part
            // way through.
            using (reader)
            {
                // Read must return a row before anything is filled. With no user row the method
                // skips every result set and returns null.
                if (reader.Read())
                {
                    xrefUser = cCBO.FillType<XRefTool>(reader, false);
                    // Each NextResult moves to the next result set in turn, so phones, addresses,
                    // relationships, roles and user info must follow the order in which the
                    // provider returns its sets. Swapping two of these blocks would map rows onto
                    // the wrong class. When the provider returns fewer sets, NextResult returns
                    // false and the remaining lists stay null.
                    if (reader.NextResult())
                    {
                        xrefUser.PhoneList = cCBO.FillList<XRefToolPhone>(reader, false);
                    }
                    if (reader.NextResult())
                    {
                        xrefUser.AddressList = cCBO.FillList<XRefToolAddress>(reader, false);
                    }
                    if (reader.NextResult())
                    {
                        xrefUser.Relationships = cCBO.FillList<XRefToolRelationship>(reader, false);
                    }
                    if (reader.NextResult())
                    {
                        xrefUser.Roles = cCBO.FillList<XRefToolRole>(reader, false);
                    }
                    if (reader.NextResult())
                    {
                        // Unlike the four fills above, this one uses the FillList overload that
                        // takes only the reader.
                        xrefUser.UserInfo = cCBO.FillList<XRefToolUserInfo>(reader);
                    }
                }
            }
            if (reader != null && reader.IsClosed == false)
                reader.Close();

            return xrefUser;
        }

        // creates an xref for a user
        public static void XrefUserInfoInsert(int schoolId, int userId, string hostId,int userTypeId)
        {
            // hostId and userTypeId reach the provider exactly as given; nothing here checks them
            // for null, empty or range.
            IDbDataProviderForUser dataProvider = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            dataProvider.XrefUserInfoInsert(userId,hostId,userTypeId);
        }

        // updates an xref for a user
        public static void XrefUserInfoUpdate(int schoolId, int userId, string hostId,string oldHostId, int userTypeId, int oldUserTypeId)
        {
            // Both the previous and the new host ID and user type go to the provider, so callers
            // must know the values stored now, not only the new ones.
            IDbDataProviderForUser dataProvider = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            dataProvider.XrefUserInfoUpdate(userId, hostId,oldHostId, userTypeId, oldUserTypeId);
        }

        // deletes an existing xref for a given user
        public static void XrefUserInfoDelete(int schoolId, int userId, string hostId, int userTypeId)
        {
            // The user ID, host ID and user type are handed over together to name the xref to
            // delete.
            IDbDataProviderForUser dataProvider = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            dataProvider.XrefUserInfoDelete(userId, hostId, userTypeId);
        }
    }

    /// <summary>
    /// One row of the phone result set. PhoneType is read from the short_description column.
    /// </summary>
    [DataContract]
    public class XRefToolPhone
    {
        private string _phoneType;
        private string _phoneNumber;

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("short_description")]
        public string PhoneType 
        {
            get { return _phoneType; }
            set { _phoneType = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("phone_number")]
        public string PhoneNumber 
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }
    }

    /// <summary>
    /// One row of the address result set. AddressType also reads short_description, and the
    /// property Addresss1 maps the addressline1 column.
    /// </summary>
    [DataContract]
    public class XRefToolAddress
    {
        private string _addressType;
        private string _addressline1;
        private string _city;
        private string _stateShort;
        private string _zip;

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("short_description")]
        public string AddressType 
        {
            get { return _addressType; }
            set { _addressType = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("addressline1")]
        public string Addresss1 
        {
            get { return _addressline1; }
            set { _addressline1 = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("city")]
        public string City 
        {
            get { return _city; }
            set { _city = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("state_short")]
        public string StateShort 
        {
            get { return _stateShort; }
            set { _stateShort = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("zip")]
        public string Zip 
        {
            get { return _zip; }
            set { _zip = value; }
        }
    }

    /// <summary>
    /// One row of the relationship result set. It pairs a numeric relationship type ID with its
    /// text, and holds the related user as a string, not an ID.
    /// </summary>
    [DataContract]
    public class XRefToolRelationship
    {
        private int _relationshipTypeId;
        private string _relationshipType;
        private string _relatedUser;

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("relationship_type_id")]
        public int RelationShipTypeId 
        {
            get { return _relationshipTypeId; }
            set { _relationshipTypeId = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("relationship_type")]
        public string RelationShipType 
        {
            get { return _relationshipType; }
            set { _relationshipType = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("related_user")]
        public string RelatedUser 
        {
            get { return _relatedUser; }
            set { _relatedUser = value; }
        }
    }

    /// <summary>
    /// One row of the role result set: a role ID and its name.
    /// </summary>
    [DataContract]
    public class XRefToolRole
    {
        private int _roleId;
        private string _roleName;

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("role_id")]
        public int RoleId 
        {
            get { return _roleId; }
            set { _roleId = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("role_name")]
        public string RoleName 
        {
            get { return _roleName; }
            set { _roleName = value; }
        }
    }

    /// <summary>
    /// One row of the last result set, describing one host ID link for the user. It carries the
    /// user type, the school, two description texts and a Podium flag.
    /// </summary>
    [DataContract]
    public class XRefToolUserInfo
    {
        private int _userId;
        private string _hostId;
        private int _userTypeId;
        private string _podDesc;
        private string _oldDesc;
        private int _schoolId;
        private bool _podium;

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("user_id")]
        public int UserId 
        {
            get { return _userId; }
            set { _userId = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("conversion_string")]
        public string HostId 
        {
            get { return _hostId; }
            set { _hostId = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("user_type_id")]
        public int UserTypeId 
        {
            get { return _userTypeId; }
            set { _userTypeId = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("podiumdescription")]
        public string PodiumDescription 
        {
            get { return _podDesc; }
            set { _podDesc = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("olddescription")]
        public string OldDescription 
        {
            get { return _oldDesc; }
            set { _oldDesc = value; }
        }
                
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("school_id")]
        public int SchoolId 
        {
            get { return _schoolId; }
            set { _schoolId = value; }
        }
                
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("podium")]
        public bool Podium 
        {
            get { return _podium; }
            set { _podium = value; }
        }
    }
}
