/*
 * A coach is a user attached to one team, with its Id tied to the inherited user_id.
 * AthleticCoachGet fills a coach from the data layer's row for a team and user and records the
 * school and the acting user on it. Creating one builds a small group-owner XML document for the
 * data layer. That document also carries the school's coach role when the caller asks for it, the
 * prep data allows it and the user doesn't hold the role yet. Creating then runs Update when head,
 * appointed or bio is set. Updating fills a null appointed or bio from the stored row before
 * saving. The address and phone lists load only when first read.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using clEnum;


using sellaRel.nBlExceptions;
using sellaRel.nUserManagement;
using quateBex;
using quateBex.nBusObjInterfaces.nAthletics;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// Serialized as a data contract; the DALColumn attributes tie properties to the columns of the
    /// coach row that cCBO.FillType maps.
    /// </summary>
    [DataContract]
    public class AthleticCoach : User, IAthleticCoach
    {
        #region Private Properties
        private int _teamId;
        private string _appointed;
        private string _bio;
        /// <summary>
        /// Read from the role column; on create it is sent as the group owner's type attribute.
        /// </summary>
        private int _coachType;
        private bool _head;
        /// <summary>
        /// Has no DALColumn, so a loaded coach starts with false; only CreateObject reads it.
        /// </summary>
        private bool _addUserToCoachRole;

        /// <summary>
        /// These stay null until AddressList or PhoneList is first read, and that null is what
        /// starts the lazy load.
        /// </summary>
        private List<AddressExtended> _addressList;
        private List<Phone> _phoneList;

        #endregion

        #region Public Properties

        /// <summary>
        /// This should NOT be exposed via web service to prevent potential ability to hack userId.
        /// However, the business layer uses it for permission checks.
        /// </summary>
        public int LoggedInUserId { get; set; }

        /// <summary>
        /// Reads and writes user_id, so the coach's key is the user's id. A null user_id reads as
        /// 0, which the validation rejects.
        /// </summary>
        [DALColumn("id")]
        [DataMember]
        public new int Id
        {
            // We set this id same as user_id.
            // The behavior of inherited user is different from what we need for the coach.
            // So we override Id to point to user_id.
            get { return user_id ?? 0; }
            set
            {
                MakeDirty();
                user_id = value;
            }
        }

        /// <summary>
        /// Stored in the section_id column.
        /// </summary>
        [DataMember]
        [DALColumn("section_id")]
        public int TeamId
        {
            get { return _teamId; }
            set
            {
                MakeDirty();
                _teamId = value;
            }
        }

        [DataMember]
        [DALColumn("appointed")]
        public string Appointed
        {
            get { return _appointed; }
            set
            {
                MakeDirty();
                _appointed = value;
            }
        }

        [DALColumn("bio")]
        [DataMember]
        public string Bio
        {
            get { return _bio; }
            set
            {
                MakeDirty();
                _bio = value;
            }
        }

        [DALColumn("role")]
        [DataMember]
        public int CoachType
        {
            get { return _coachType; }
            set
            {
                MakeDirty();
                _coachType = value;
            }
        }

        /// <summary>
        /// CreateObject always sends head as "0" in the group-owner XML; a true value here makes it
        /// call Update after the insert.
        /// </summary>
        [DALColumn("head")]
        [DataMember]
        public bool Head
        {
            get { return _head; }
            set
            {
                MakeDirty();
                _head = value;
            }
        }

        [DataMember]
        public bool AddUserToCoachRole
        {
            get { return _addUserToCoachRole; }
            set
            {
                MakeDirty();
                _addUserToCoachRole = value;
            }
        }

        /// <summary>
        /// Loads on the first get. The setter replaces the list without calling MakeDirty, so
        /// assigning only this leaves the dirty state unchanged.
        /// </summary>
        [WebApiNotExposed]
        [DataMember]
        public new List<AddressExtended> AddressList
        {
            get
            {
                if (_addressList == null)
                    LoadAddressList();
                return _addressList;
            }
            set
            {
                _addressList = value;
            }
        }

        /// <summary>
        /// Same lazy loading and setter rule as AddressList.
        /// </summary>
        [WebApiNotExposed]
        [DataMember]
        public new List<Phone> PhoneList
        {
            get
            {
                if (_phoneList == null)
                    LoadPhoneList();
                return _phoneList;
            }
            set
            {
                _phoneList = value;
            }
        }
        #endregion

        #region public events
        /// <summary>
        /// Fills the coach from the data layer's row for this team and user. When a coach is found,
        /// it sets school_id, which later saves use to pick the database, and sets
        /// last_modify_user_id to the acting user. A null result is returned unchanged.
        /// </summary>
        public static AthleticCoach AthleticCoachGet(int schoolId, int loggedInUserId, int teamId, int userId)
        {
            AthleticCoach ret = cCBO.FillType<AthleticCoach>(DbProviderFactory.GetDbProvider(schoolId).AthleticCoachGet(teamId, userId));
            if (ret != null)
            {
                ret.school_id = schoolId;
                ret.last_modify_user_id = loggedInUserId; 
            }
            return ret;
        }
        #endregion

        #region private methods and events
        /// <summary>
        /// Runs the same three checks as the validation overrides, then deletes through the data
        /// layer by passing the whole object; it always returns 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            if(TeamId <= 0)
                throw new cBLException("TeamId is Required for Create: " + GetType().Name + "", ExceptionCode.InvalidDataForMethod);

            if(Id <= 0)
                throw new cBLException("Coach User Id is Required for Create: " + GetType().Name + "", ExceptionCode.InvalidDataForMethod);

            if(!user_id.HasValue)
                throw new cBLException("user_id is Required for Create: " + GetType().Name + "", ExceptionCode.InvalidDataForMethod);

            DbProviderFactory.GetDbProvider(school_id.Value).AthleticCoachDelete(this, loggedInUserId);
            
            return 0;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Stored first so the user lookup, the save and the follow-up Update all run as the
            // same acting user.
            LoggedInUserId = loggedInUserId;

            // Create Groupowners Element
            XmlDocument groupOwnerDoc = new XmlDocument();

            // The result is <Groupowners><Groupowner user_id type head [role]/></Groupowners>,
            // with exactly one owner per create.
            XmlElement gElement = groupOwnerDoc.CreateElement("Groupowners");
            XmlElement gowner = groupOwnerDoc.CreateElement("Groupowner");

            XmlAttribute attr = groupOwnerDoc.CreateAttribute("user_id");
            attr.Value = Id.ToString();
            gowner.Attributes.Append(attr);

            attr = groupOwnerDoc.CreateAttribute("type");
            attr.Value = CoachType.ToString();
            gowner.Attributes.Append(attr);

            attr = groupOwnerDoc.CreateAttribute("head");
            // Head always goes in as "0"; a head coach is written later by the Update call.
            attr.Value = "0";
            gowner.Attributes.Append(attr);

            // The role attribute is added only when all three hold: the caller asked, the prep row
            // allows it, and the user lacks the school's coach role. Example: if the coach role is
            // 12 and the user already holds role 12, no role attribute is written.
            if (AddUserToCoachRole)
            {
                if (UserCanHaveCoachRole())
                {
                    int coachRole = GetSchoolCoachRole();
                    if (!HasCoachRole(Id, coachRole))
                    {
                        attr = groupOwnerDoc.CreateAttribute("role");
                        attr.Value = coachRole.ToString();
                        gowner.Attributes.Append(attr);
                    }
                }
            }

            gElement.AppendChild(gowner);
            groupOwnerDoc.AppendChild(gElement);

            int retId;
            // The acting user is loaded with modify permission; the first and last name joined by
            // a space are passed to the save as the display name of who made the change.
            User user = User.UserDetailsGet(school_id.Value, LoggedInUserId, LoggedInUserId, cEnum.eTypeOfPermission.modify);
            string username = user.firstname + " " + user.lastname;

            retId = DbProviderFactory.GetDbProvider(school_id.Value).AthleticCoachSave(this, groupOwnerDoc.OuterXml, LoggedInUserId, username);

            // Writing the returned id through Id sets user_id.
            Id = retId;

            // When any of head, appointed or bio is set, Update runs after the insert so that
            // AthleticCoachUpdate also gets these values.
            if(Head || !string.IsNullOrEmpty(Appointed) || !string.IsNullOrEmpty(Bio))
                Update(LoggedInUserId);
            
            return retId;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // A null or empty value in either field starts a read of the stored row, but only a
            // null value is replaced from it. Example: Appointed null and Bio "" gives Appointed
            // the stored value while Bio is saved as "".
            if(string.IsNullOrEmpty(Appointed) || string.IsNullOrEmpty(Bio))
            {
                using (IDataReader dr = DbProviderFactory.GetDbProvider(school_id.Value).AthleticCoachGet(TeamId, Id))
                {
                    if(dr != null)
                    {
                        dr.Read();

                        if(Appointed == null)
                            Appointed = cNull.CheckNull(dr["appointed"]);

                        if (Bio == null)
                            Bio = cNull.CheckNull(dr["bio"]);
                    }
                }

            }

            int retId;
            retId = DbProviderFactory.GetDbProvider(school_id.Value).AthleticCoachUpdate(this, loggedInUserId);
            
            return retId;
        }

        /// <summary>
        /// Reads only the first prep row for this user, team and athletics; no row gives false. The
        /// cast needs allow_add_to_role to hold a non-null bool.
        /// </summary>
        private bool UserCanHaveCoachRole()
        {
            using (IDataReader dr = DbProviderFactory.GetDbProvider(school_id.Value).GroupOwnerAddPrep(Id.ToString(), TeamId, cEnum.OfferingTypeEnum.athletics))
            {
                if (dr.Read())
                {
                    return (bool)dr["allow_add_to_role"];
                }
            }

            return false;
        }

        /// <summary>
        /// Returns 0 when school_id is not positive or when the data layer gives no row; school_id
        /// must have a value.
        /// </summary>
        private int GetSchoolCoachRole()
        {
            int schoolCoachRole = 0;

            if (school_id.Value > 0)
            {
                using (IDataReader dr = DbProviderFactory.GetDbProvider(school_id.Value).GroupOwnerRoleGet(cEnum.OfferingTypeEnum.athletics))
                {
                    if (dr != null && dr.Read())
                    {
                        schoolCoachRole = cNull.CheckNullInteger(dr["role_id"]);
                    }
                }
            }
            
            return schoolCoachRole;
        }

        /// <summary>
        /// Loads every role the user holds in the school and looks for a matching role_id.
        /// </summary>
        private bool HasCoachRole(int userId, int coachRole)
        {
            List<Role> userRoleList = Role.RoleGet(school_id.Value, userId);

            return userRoleList.Any(uRole => uRole.role_id == coachRole);
        }

        /// <summary>
        /// Only a coach loaded from the database has stored addresses to fetch, and the fetch runs
        /// as LoggedInUserId with modify permission; a new coach gets an empty list.
        /// </summary>
        private void LoadAddressList()
        {
            if (_loadedFromDb)
                _addressList = AddressExtended.AddressPlusTypeGetByUser(school_id.Value, LoggedInUserId, Id, cEnum.eTypeOfPermission.modify);
            else
                _addressList = new List<AddressExtended>();
        }

        private void LoadPhoneList()
        {
            if (_loadedFromDb)
                _phoneList = Phone.PhonePlusTypeGetByUser(_school_id.Value, LoggedInUserId, Id, cEnum.eTypeOfPermission.modify);
            else
                _phoneList = new cList<Phone>();
        }

        #region overrided methods & events

        /// <summary>
        /// Throws cBLException with InvalidDataForMethod unless the team id and the user id are
        /// positive and user_id has a value.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            if (TeamId <= 0)
                throw new cBLException("TeamId is Required for Create: " + GetType().Name + "", ExceptionCode.InvalidDataForMethod);

            if (Id <= 0)
                throw new cBLException("Coach User Id is Required for Create: " + GetType().Name + "", ExceptionCode.InvalidDataForMethod);

            if (!user_id.HasValue)
                throw new cBLException("user_id is Required for Create: " + GetType().Name + "", ExceptionCode.InvalidDataForMethod);
        }

        /// <summary>
        /// Runs the same checks as NewRecordValidation.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if (TeamId <= 0)
                throw new cBLException("TeamId is Required for Create: " + GetType().Name + "", ExceptionCode.InvalidDataForMethod);

            if (Id <= 0)
                throw new cBLException("Coach User Id is Required for Create: " + GetType().Name + "", ExceptionCode.InvalidDataForMethod);

            if (!user_id.HasValue)
                throw new cBLException("user_id is Required for Create: " + GetType().Name + "", ExceptionCode.InvalidDataForMethod);
        }
        #endregion
        #endregion

    }
}
