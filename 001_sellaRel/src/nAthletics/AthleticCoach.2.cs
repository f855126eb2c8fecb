/*
 * Represents a coach attached to a team and loads, creates, updates and deletes that link through
 * the school's database provider. It builds on User, so the coach's Id is the inherited user_id,
 * and every mapped setter marks the object dirty for the base save logic. Creating sends a small
 * XML description of the coach to AthleticCoachSave, may also grant the school's coach role, and
 * then runs an update to store head, appointed and bio. Updating first refills appointed and bio
 * from the stored row when they are unset, and the address and phone lists load lazily on first
 * read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Data;
using clEnum;

using quateBex;
using quateBex.nBusObjInterfaces.nAthletics;
using sellaRel.nUserManagement;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// Summary description for AthleticCoach
    /// </summary>
    public class AthleticCoach : User, IAthleticCoach
    {

        /// <summary>
        /// Stored in the section_id column through the TeamId property.
        /// </summary>
        private int _teamId;
        private string _appointed;
        private string _bio;
        private int _coachType;
        private bool _head;
        private bool _addUserToCoachRole;

        private List<AddressExtended> _addressList;
        private List<Phone> _phoneList;


        /// <summary>
        /// Passed by the lazy address and phone loaders; within this class only CreateObject
        /// assigns it, so otherwise it holds whatever the caller set.
        /// </summary>
        public int LoggedInUserId { get; set; }

        #region public properties

        [DALColumn("id")]
        public int Id
        {
            // A coach with no user_id reads as 0, which the validation methods treat as missing.
            get { return this.user_id ?? default(int); }
            set
            {
                this.MakeDirty();
                this.user_id = value;
            }
        }

        [DALColumn("section_id")]
        public int TeamId
        {
            get { return _teamId; }
            set
            {
                this.MakeDirty();
                _teamId = value;
            }
        }

        [DALColumn("appointed")]
        public string Appointed
        {
            get { return _appointed; }
            set
            {
                this.MakeDirty();
                _appointed = value;
            }
        }

        [DALColumn("bio")]
        public string Bio
        {
            get { return _bio; }
            set
            {
                this.MakeDirty();
                _bio = value;
            }
        }

        [DALColumn("role")]
        public int CoachType
        {
            get { return _coachType; }
            set
            {
                this.MakeDirty();
                _coachType = value;
            }
        }

        [DALColumn("head")]
        public bool Head
        {
            get { return _head; }
            set
            {
                this.MakeDirty();
                _head = value;
            }
        }

        // add designated role
        public bool AddUserToCoachRole 
        { 
            // Not mapped to a column; CreateObject reads it to decide whether to request the
            // school's coach role as part of the save.
            get { return _addUserToCoachRole;}
            set
            {
                this.MakeDirty();
                _addUserToCoachRole = value;
            }
        }

        [WebApiNotExposed]
        public List<AddressExtended> AddressList
        {
            get
            {
                // Loaded on first read only; assigning a list, even null, replaces it without
                // marking the object dirty, and a null triggers another load on the next read.
                if (_addressList == null)
                {
                    LoadAddressList();
                }
                return _addressList;
            }
            set
            {
                _addressList = value;
            }
        }

        [WebApiNotExposed]
        public List<Phone> PhoneList
        {
            get
            {
                // Same lazy pattern as AddressList.
                if (_phoneList == null)
                {
                    LoadPhoneList();
                }
                return _phoneList;
            }
            set
            {
                _phoneList = value;
            }
        }

        #endregion public properties

        /// <summary>
        /// Retrieves an athletic coach of a team
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="loggedInUserId">User Id of Logged In User</param>
        /// <param name="teamId">Team id</param>
        /// <param name="userId">User id</param>
        /// <returns>fully populated AthleticCoach Class</returns>
        public static AthleticCoach AthleticCoachGet(int schoolId, int loggedInUserId, int teamId, int userId)
        {
            // The log entry is written before the query, and reflection supplies the method name
            // AthleticCoachGet.
            cLogger.LogBLAction(schoolId, loggedInUserId,
                System.Reflection.MethodBase.GetCurrentMethod().Name, // Method identification.
                cEnum.ActionType.GetData);
            IDataReader results = DbProviderFactory.GetDbProvider(schoolId).
                AthleticCoachGet(teamId, userId);

            // FillType maps the reader's columns onto DALColumn properties. school_id and
            // last_modify_user_id are not in the result, so they are set here for later saves.
            // When FillType gives null, null is returned.
            AthleticCoach coach = cCBO.FillType<AthleticCoach>(results);
            if (coach != null)
            {
                coach.school_id = schoolId;
                coach.last_modify_user_id = loggedInUserId;
            }
            return coach;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId,
                "AthleticCoachDelete", // Method identification.
                cEnum.ActionType.Update);

            // Each check below throws cBLException with MissingParameters before the provider is
            // called, so an incomplete coach never reaches AthleticCoachDelete. A completed delete
            // always returns 0.
            if (TeamId <= 0)
                throw new nBlExceptions.cBLException("TeamId is Required for Create: " + this.GetType().Name,
                    nBlExceptions.ExceptionCode.MissingParameters);

            if (Id <= 0)
                throw new nBlExceptions.cBLException("Coach User Id is Required for Create: " + this.GetType().Name,
                    nBlExceptions.ExceptionCode.MissingParameters);

            if (user_id == null)
                throw new nBlExceptions.cBLException("user_id is Required for Create: " + this.GetType().Name,
                    nBlExceptions.ExceptionCode.MissingParameters);

            DbProviderFactory.GetDbProvider(school_id.Value).
                AthleticCoachDelete(this, loggedInUserId);

            return 0;
        }
        /// <summary>
        /// Creates a new Athletic Coach from the values of the current instance
        /// </summary>
        /// <param name="loggedInUserId">User Id of Logged In User</param>
        protected override int CreateObject(int loggedInUserId)
        {
            // Stored so the lazy list loaders and the Update call at the end see the same user.
            LoggedInUserId = loggedInUserId;

            cLogger.LogBLAction(school_id.Value, LoggedInUserId,
                this.GetType().Name + ".CreateObject", // Method identification.
                cEnum.ActionType.Update);

            // Builds XML of the form <Groupowners><Groupowner user_id="42" type="3" head="0"
            // /></Groupowners> for a coach with Id 42 and CoachType 3. A role attribute is added
            // below when a role should be granted.
            XmlDocument xmlAddCoach = new XmlDocument();
            XmlElement xmlRoot = xmlAddCoach.CreateElement("Groupowners");
            XmlElement xmlCoach = xmlAddCoach.CreateElement("Groupowner");

            XmlAttribute coachUserId = xmlAddCoach.CreateAttribute("user_id");
            coachUserId.Value = this.Id.ToString();
            xmlCoach.Attributes.Append(coachUserId);

            XmlAttribute role = xmlAddCoach.CreateAttribute("type");
            role.Value = CoachType.ToString();
            xmlCoach.Attributes.Append(role);

            XmlAttribute head = xmlAddCoach.CreateAttribute("head");
            // Head always goes in as 0 here; a true Head is written by the Update at the end of
            // this method.
            head.Value = "0";
            xmlCoach.Attributes.Append(head);
                

            // add the coach to the designated role when allowed and not yet assigned
            if (this.AddUserToCoachRole && this.UserCanHaveCoachRole())
            {
                // These queries run only when AddUserToCoachRole is set and the provider allows
                // it, because of short-circuit evaluation. If no school coach role is found,
                // GetSchoolCoachRole gives 0, and that value is what gets checked and sent.
                int schoolCoachRole = GetSchoolCoachRole();
                if (!this.HasCoachRole(this.Id, schoolCoachRole))
                {
                    // Reuses the role variable for a new attribute named role; the type attribute
                    // already appended stays in place.
                    role = xmlAddCoach.CreateAttribute("role");
                    role.Value = schoolCoachRole.ToString();
                    xmlCoach.Attributes.Append(role);
                }
            }
            // add the root node to the document
            xmlRoot.AppendChild(xmlCoach);
            xmlAddCoach.AppendChild(xmlRoot);

            // The full name of the logged-in user is passed to the save
            // as the performed-by text.
            User actionUser = User.UserDetailsGet(school_id.Value, LoggedInUserId,
                LoggedInUserId,cEnum.eTypeOfPermission.View);
            string actionPerformedBy = actionUser.firstname + " " + actionUser.lastname;


            // The provider returns the new id, which is written back to Id before the follow-up
            // update, so that update targets the new row.
            int newId = DbProviderFactory.GetDbProvider(school_id.Value).
            AthleticCoachSave(this, xmlAddCoach.OuterXml, LoggedInUserId,actionPerformedBy);

            Id = newId;

            // The insert carries only user, type and head 0, so the follow-up Update runs only
            // when there is something more to store.
            if (Head || !string.IsNullOrEmpty(Appointed) || !string.IsNullOrEmpty(Bio))
            {
                Update(LoggedInUserId);
            }
            return newId; // Return the ID of the newly created object
        }
        /// <summary>
        /// Updates an existing athletic coach from the values of the current instance.
        /// </summary>
        /// <param name="loggedInUserId">User Id of Logged In User</param>
        protected override int UpdateObject(int loggedInUserId)
        {
            // if we don't have appointed & bio set (because user didn't modify) - then don't clobber it!
            cLogger.LogBLAction(school_id.Value, loggedInUserId,
                this.GetType().Name + ".UpdateObject", // Method identification.
                cEnum.ActionType.Update);

            // The lookup runs when either field is null or empty, but only a null field is
            // refilled from the stored row; an empty string is kept and saved as empty.
            if (string.IsNullOrEmpty(Appointed) || string.IsNullOrEmpty(Bio))
            {
                using (IDataReader existingRecord = DbProviderFactory.GetDbProvider(school_id.Value).
                    AthleticCoachGet(this.TeamId, this.Id))
                {
                    if (existingRecord != null)
                    {
                        // The result of Read isn't checked, so the column reads below assume the
                        // coach row exists.
                        existingRecord.Read();

                        if (Appointed == null)
                            Appointed = cNull.CheckNull(existingRecord["appointed"]);

                        if (Bio == null)
                            Bio = cNull.CheckNull(existingRecord["bio"]);
                    }
                }
            }

            // The count returned by AthleticCoachUpdate becomes this method's result.
            int cnt = DbProviderFactory.GetDbProvider(school_id.Value).
                AthleticCoachUpdate(this, loggedInUserId);
            return cnt;
        }


        private bool UserCanHaveCoachRole()
        {
            // GroupOwnerAddPrep reports, for this user and team, whether adding to the role is
            // allowed. Only the first row is read, and no row means false.
            using (IDataReader existentRole = DbProviderFactory.GetDbProvider(school_id.Value).
                GroupOwnerAddPrep(this.Id.ToString(), this.TeamId, cEnum.OfferingTypeEnum.Team))
            {
                if (existentRole.Read())
                {
                    // The column is cast straight to bool, so it must hold a boolean.
                    return (bool)existentRole["allow_add_to_role"];
                }
            }
            return false;
        }

        private int GetSchoolCoachRole()
        {
            int coachRole = 0;
            // With no positive school id the role stays 0 and no query is made.
            if (this.school_id.Value > 0)
            {
                using (IDataReader existentSchoolRole = DbProviderFactory.GetDbProvider(school_id.Value).GroupOwnerRoleGet(cEnum.OfferingTypeEnum.Team))
                {
                    if (existentSchoolRole != null && existentSchoolRole.Read())
                    {
                        // CheckNullInteger converts role_id to an int, handling a null column.
                        coachRole = cNull.CheckNullInteger(existentSchoolRole["role_id"]);
                    }
                }
            }
            return coachRole;
        }

        //HasCoachRole
        //Whether the user has the coach role
        private bool HasCoachRole(int userId, int coachRole)
        {
            List<Role> Roles =
                Role.RoleGet(this.school_id.Value, userId);
            
            // Loads every role of the user and compares role_id, so this check costs one role
            // query.
            return Roles.Any(uRole => uRole.role_id == coachRole);
        }

        private void LoadAddressList()
        {
            // An object not loaded from the database gets an empty list and no query is made.
            if (this._loadedFromDb)
            {
                _addressList = AddressExtended.AddressPlusTypeGetByUser(this.school_id.Value, this.LoggedInUserId,
                    Id, cEnum.eTypeOfPermission.View);

            }
            else
            {
                _addressList = new List<AddressExtended>();
            }
        }

        private void LoadPhoneList()
        {
            if (this._loadedFromDb)
            {
                _phoneList = Phone.PhonePlusTypeGetByUser(this._school_id.Value, this.LoggedInUserId,
                    Id, cEnum.eTypeOfPermission.View);
            }
            else
            {
                _phoneList = new cList<Phone>();
            }
        }

        /// <summary>
        /// The same three requirements are enforced by UpdateRecordValidation and DeleteObject;
        /// each failure throws cBLException with MissingParameters.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            if (TeamId <= 0)
                throw new nBlExceptions.cBLException("TeamId is Required for Create: " + this.GetType().Name,
                    nBlExceptions.ExceptionCode.MissingParameters);

            if (Id <= 0)
                throw new nBlExceptions.cBLException("Coach User Id is Required for Create: " + this.GetType().Name,
                    nBlExceptions.ExceptionCode.MissingParameters);

            if (user_id == null)
                throw new nBlExceptions.cBLException("user_id is Required for Create: " + this.GetType().Name,
                    nBlExceptions.ExceptionCode.MissingParameters);

            return;
        }

        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if (TeamId <= 0)
                throw new nBlExceptions.cBLException("TeamId is Required for Create: " + this.GetType().Name,
                    nBlExceptions.ExceptionCode.MissingParameters);

            if (Id <= 0)
                throw new nBlExceptions.cBLException("Coach User Id is Required for Create: " + this.GetType().Name,
                    nBlExceptions.ExceptionCode.MissingParameters);

            if (user_id == null)
                throw new nBlExceptions.cBLException("user_id is Required for Create: " + this.GetType().Name,
                    nBlExceptions.ExceptionCode.MissingParameters);
        }
    }
}
