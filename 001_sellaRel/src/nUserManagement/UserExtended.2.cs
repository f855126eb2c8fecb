/*
 * Extends User with lazily loaded lists of addresses, roles, phones, occupations, education and
 * relationships, plus static operations to fetch, search, add, update and delete users through the
 * school's database provider. Each list getter loads its list on first read. A load queries the
 * provider only when _loadedFromDb is true, and otherwise yields a new empty list. Every list
 * query except the role query takes the viewer's id and permission, which
 * LoadReferencedProperties2 stores. Until that call they keep their defaults. For a viewer with
 * permission None, UserDetailByUserId fills the object through UserPublishedFieldsEnforcer, so
 * only published fields are read. UserVendor hides these lists with lists that start empty and are
 * never loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nUserManagement
{
    [KnownType(typeof (RelationshipExtended))]
    [KnownType(typeof (Education))]
    [DataContract(Namespace = "")]
    [KnownType(typeof (Phone))]
    [KnownType(typeof (Role))]
    [KnownType(typeof (Address))]
    [KnownType(typeof (AddressExtended))]
    [KnownType(typeof (Occupation))]
    public class UserExtended : User, IUserExtended
    {
        /// <summary>
        /// Viewer id and permission passed on by the Load methods. Only LoadReferencedProperties2
        /// sets them, so until that call they are 0 and the enum's zero value.
        /// </summary>
        private int _loggedInUserId;
        private eTypeOfPermission _loggedInUserPermission;
        private List<AddressExtended> _addressList;
        [DataMember(Name = "AddressList")]
        public List<AddressExtended> AddressList
        {
            get
            {
                // Loads only while the field is null. Setting the property to null makes the next
                // read query the provider again.
                if (_addressList == null)
                    LoadAddressList();
                return _addressList;
            }
            set { _addressList = value; }
        }

        /// <summary>
        /// Reads school_id.Value and user_id.Value when loading from the database, so both must be
        /// set before the first read.
        /// </summary>
        private void LoadAddressList()
        {
            if(_loadedFromDb)
                _addressList = AddressExtended.AddressPlusTypeGetByUser(school_id.Value, _loggedInUserId, user_id.Value, _loggedInUserPermission);
            else
                _addressList = new List<AddressExtended>();
        }



        #region ROLES

        private List<Role> _roleList;
        [DataMember(Name = "RoleList")]
        public List<Role> RoleList
        {
            get
            {
                // Same lazy pattern as AddressList: a null field triggers a load, and the setter
                // can replace or clear the list.
                if (_roleList == null)
                    LoadRoleList();
                return _roleList;
            }
            set { _roleList = value; }
        }

        /// <summary>
        /// Unlike the other lists, roles are fetched by school and user only, without the viewer or
        /// permission.
        /// </summary>
        private void LoadRoleList()
        {
            if(_loadedFromDb)
                _roleList = Role.RoleListGetByUserId(school_id.Value, user_id.Value);
            else
                _roleList = new List<Role>();
        }

        #endregion
        #region PHONES

        private List<Phone> _phoneList;
        [DataMember(Name = "PhoneList")]
        public List<Phone> PhoneList
        {
            get
            {
                if (_phoneList == null)
                    LoadPhoneList();
                return _phoneList;
            }
        }

        private void LoadPhoneList()
        {
            // This extra null check means a call from LoadReferencedProperties2 keeps an already
            // loaded phone list. The other Load methods replace their list every time they run.
            if (_phoneList == null)
            {
                if (_loadedFromDb)
                    _phoneList = Phone.PhonePlusTypeGetByUser(_school_id.Value, _loggedInUserId, user_id.Value, _loggedInUserPermission);
                else
                    _phoneList = new List<Phone>();
            }
        }
        #endregion

        #region OCCUPATION
        private List<Occupation> _occupationList;
        [DataMember(Name = "OccupationList")]
        public List<Occupation> OccupationList
        {
            get
            {
                if (_occupationList == null)
                    LoadOccupationList();
                return _occupationList;
            }
        }

        private void LoadOccupationList()
        {
            if (_loadedFromDb)
                _occupationList = Occupation.OccupationPlusTypeGetByUser(_school_id.Value, _loggedInUserId, user_id.Value, _loggedInUserPermission);
            else
                _occupationList = new List<Occupation>();
            
        }
        #endregion

        #region EDUCATION
        private List<Education> _educationList;
        [DataMember(Name = "EducationList")]
        public List<Education> EducationList
        {
            get
            {
                if (_educationList == null)
                    LoadEducationList();
                return _educationList;
            }
            set { _educationList = value; }
        }

        private void LoadEducationList()
        {
            // Like the other Load methods, this passes the stored viewer and permission; if they
            // were never set, it queries with 0 and the default permission.
            if(_loadedFromDb)
                _educationList = Education.EducationGetByUser(_school_id.Value, _loggedInUserId, user_id.Value, this._loggedInUserPermission);
            else
                _educationList = new List<Education>();
        }
        #endregion
        #region RELATIONSHIPS
        private List<RelationshipExtended> _relationshipList;
        /// <summary>
        /// Serialized under the name "Relationships" even though the property is named
        /// RelationshipList.
        /// </summary>
        [DataMember(Name = "Relationships")]
        public List<RelationshipExtended> RelationshipList
        {
            get
            {
                if (_relationshipList == null)
                    LoadRelationshipList();
                return _relationshipList;
            }
            set { _relationshipList = value; }
        }

        private void LoadRelationshipList()
        {
            if (_loadedFromDb)
                this._relationshipList = RelationshipExtended.RelationshipExtendedGetByUser(_school_id.Value, _loggedInUserId, user_id.Value, _loggedInUserPermission);
            else
                _relationshipList = new List<RelationshipExtended>();
        }
        #endregion

        #region REFERENCES
       
        /// <summary>
        /// Stores the viewer and permission first, because every Load method except LoadRoleList
        /// passes them on. It then loads each list whose flag is set. For example, Address|Role
        /// loads only those two, and None loads nothing. Every flagged list except phones is
        /// fetched again even if already loaded.
        /// </summary>
        public void LoadReferencedProperties2(int loggedInUserId, eTypeOfPermission ePermission, quateBex.eReferences.eFlags references)
        {
            _loggedInUserId = loggedInUserId;
            _loggedInUserPermission = ePermission;
            if (quateBex.eReferences.isFlagSet(references, quateBex.eReferences.eFlags.Address)) LoadAddressList();
            if (quateBex.eReferences.isFlagSet(references, quateBex.eReferences.eFlags.Phone)) LoadPhoneList();
            if (quateBex.eReferences.isFlagSet(references, quateBex.eReferences.eFlags.Occupation)) LoadOccupationList();
            if (quateBex.eReferences.isFlagSet(references, quateBex.eReferences.eFlags.Education)) LoadEducationList();
            if (quateBex.eReferences.isFlagSet(references, quateBex.eReferences.eFlags.Relationship)) LoadRelationshipList();
            if (quateBex.eReferences.isFlagSet(references, quateBex.eReferences.eFlags.Role)) LoadRoleList();
        }
        #endregion

        /// <summary>
        /// Adds no checks of its own beyond User's CommonValidation; update and new-record
        /// validation both go through here.
        /// </summary>
        private void CommonValidation()
        {
            base.CommonValidation();
        }

        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            CommonValidation();
        }

        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            // Requires a positive user_id before insert, so a new record must carry its id in
            // advance. CreateObject then stores whatever key the provider returns.
            if (this.user_id == null || user_id < 1)
            {
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.NeededValue);
            }
            CommonValidation();
        }

        /// <summary>
        /// Inserts only when the object is dirty. In every case the dirty state is then cleared and
        /// user_id.Value is returned, which after an insert is the provider's returned key.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "cUserInfo.Save", ActionType.Update);

            if (this.IsDirty())
            {
                this.NewRecordValidation(school_id.Value, loggedInUserId);
				
                // Add the record to the database and return the newly added key
                this.user_id = DbProviderFactory.GetDbProvider(school_id.Value).UserExtendedInsert(loggedInUserId, this);
            }

            this.ResetDirty();
            return user_id.Value;
        }

        /// <summary>
        /// Mirrors CreateObject: validates and saves only when dirty, and passes the whole object
        /// to UserUpdate.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "cUserInfo.Update", ActionType.Update);

            if (this.IsDirty())
            {
                this.UpdateRecordValidation(school_id.Value, loggedInUserId);

                // update the record in the database.
				DbProviderFactory.GetDbProvider(school_id.Value).UserUpdate(loggedInUserId, this);
   			}

            this.ResetDirty();
            return user_id.Value;
        }

        #region STATIC METHODS  *********************************************************

        /// <summary>
        /// Create an empty object that is marked as not saved.
        /// </summary>
        public static UserExtended CreateEmpty()
        {
            // The summary says the object is marked as not saved, so the lazy getters, which test
            // _loadedFromDb, return new empty lists and do not query the provider.
            var user = new UserExtended();
            user.NotLoadedFromDb();
            return user;
        }

        public static UserExtended UserDetailByUserId(int schoolId, int loggedInUserId,  int UserID, eTypeOfPermission ePermission)
        {
            // Fetches with eFlags.None, so no list is loaded up front; each list still loads on
            // first read.
            return UserDetailByUserId(schoolId, loggedInUserId, UserID, ePermission, quateBex.eReferences.eFlags.None);
        }

        /// <summary>
        /// Reader wrapper for viewers with permission None. On top of its base's privacy rules, it
        /// refuses any field the target user has not published.
        /// </summary>
        public class UserPublishedFieldsEnforcer : UserPrivacyFieldsEnforcer
        {
            private readonly FieldAccess _access;

            public UserPublishedFieldsEnforcer(IDataReader dataReader, FieldAccess access, int schoolId)
                : base(dataReader, schoolId)
            {
                _access = access;
            }
            
            protected override bool IsFieldAllowed(string name)
            {
                // If the reader is not open, every field passes.
                if (!_drIsReallyOpen) return true;

                // Identity and paging columns go straight to the base check. Any other name needs
                // publish view access in _access: for example, "firstname" skips the publish test,
                // while a column without publish access returns false.
                switch (name)
                {
                    case "firstname":
                    case "lastname":
                    case "user_id":
                    case "school_id":
                    case "modified_date":
                    case "page_size":
                    case "total_rows":
                    case "row_num":
                        break;

                    default:
                        var fieldFromString = FieldAccess.GetFieldFromString(name);
                        if (!_access.hasFieldViewAccess(fieldFromString, FieldAccess.FieldAccessType.publish))
                        {
                            return false;
                        }
                        break;
                }

                return base.IsFieldAllowed(name);
            }

            /// <summary>
            /// Accepts every record; only fields are filtered.
            /// </summary>
            protected override  bool isRecordAllowed()
            {
                return true;
            }
        }

        /// <summary>
        /// Validates the id, then reads the user detail. With permission None it reads through the
        /// published-fields enforcer; otherwise it maps all columns. A found user gets the school
        /// id and a cleared ssn, and then loads the lists named by eRefs using the viewer and
        /// permission.
        /// </summary>
        public static UserExtended UserDetailByUserId(int schoolId, int loggedInUserId, int UserID, eTypeOfPermission ePermission, quateBex.eReferences.eFlags eRefs)
        {
			cLogger.LogBLAction(schoolId, loggedInUserId, "UserDetailByUserId", ActionType.View);
            // Runs after logging, so rejected lookups are still logged.
            if (UserID < 1)
            {
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.NeededValue);
            }

            UserExtended result;
            if (ePermission == eTypeOfPermission.None)
            {
                var publishedFieldsHelper = new PublishedFieldsHelper(schoolId);
                // Works out which fields of UserID's record loggedInUserId may see when published.
                FieldAccess areFieldsPublished = publishedFieldsHelper.GetPublishedFields(loggedInUserId, UserID);
                var drUser = DbProviderFactory.GetDbProvider(schoolId).UserDetail(UserID, cNull.NullString);

                var enforcer = new UserPublishedFieldsEnforcer(drUser, areFieldsPublished, schoolId);


                // The mapping reads through the enforcer, not the raw reader.
                result = cCBO.FillType<UserExtended>(enforcer);
            }
            else
            {
                var drUser = DbProviderFactory.GetDbProvider(schoolId).UserDetail(UserID, cNull.NullString);
                result = cCBO.FillType<UserExtended>(drUser);
            }

            // A null result is returned as is, with no stamping and no list loading.
            if (result != null)
            {
                result.school_id = schoolId;
                // ssn is cleared on every returned user, whatever the permission.
                result.ssn = null;
                result.LoadReferencedProperties2
                    (loggedInUserId ,ePermission, eRefs);
            }

            return result;
        }

        public static IUserExtended UserDetailByHostID(int schoolId, int loggedInUserId, string hostId)
        {
			cLogger.LogBLAction(schoolId, 0, "UserDetailByHostID", ActionType.View);
			if (string.IsNullOrEmpty(hostId))
			{
                throw new cBLException("Host ID is required.", ExceptionCode.LogicalError);
			}
        
            throw new System.NotImplementedException("UserDetailByHostID is incomplete");
        }

        /// <summary>
        /// Gets a paged list of UserExtended given user name like configurations.
        /// </summary>
        public static ResultList<UserExtended> UserExtendedGet(int schoolId,
                                                                 string lastName,
                                                                 string firstName,
                                                                 string middlename,
                                                                 string email,
                                                                 string maidenname,
                                                                 string nickname,
                                                                 string gradYear,
                                                                 ResultPager pager)
        {
            // Logged with user 0, because this overload takes no viewer id.
            cLogger.LogBLAction(schoolId, 0, "UserExtendedGet", ActionType.View);

            // At least one of the seven name, email or grad-year criteria must be non-empty.
            if (string.IsNullOrEmpty(lastName)
                && string.IsNullOrEmpty(firstName)
                && string.IsNullOrEmpty(middlename)
                && string.IsNullOrEmpty(email)
                && string.IsNullOrEmpty(maidenname)
                && string.IsNullOrEmpty(nickname)
                && string.IsNullOrEmpty(gradYear))
            {
                throw new cBLException("Must supply at least one valid search criteria.", ExceptionCode.LogicalError);
            }
            // A null pager is replaced by new ResultPager(50), so PageIndex and PageSize can
            // always be read.
            if (pager == null)
                pager = new ResultPager(50);

            // Passes cNull.NullDate as the modified date to keep this a pure name search. The
            // overload below fills only the date.
            return cCBO.FillPagedList<UserExtended>(
                DbProviderFactory.GetDbProvider(schoolId).UserGet(lastName
                                                                , firstName
                                                                , middlename
                                                                , email
                                                                , maidenname
                                                                , nickname
                                                                , gradYear
                                                                , cNull.NullDate
                                                                , pager.PageIndex
                                                                , pager.PageSize
                                                                    ));
        }

        public static ResultList<IUserExtended> UserExtendedGet(int schoolId,
                                                                 DateTime modifiedDate,
                                                                 ResultPager pager)
        {
            cLogger.LogBLAction(schoolId, 0, "UserExtendedGet", ActionType.View);

            // A null date is rejected before any range check.
            if (cNull.IsNull(modifiedDate))
            {
                throw new cBLException("Modified Date is required.", ExceptionCode.LogicalError);
            }

            // TotalDays is fractional and uses local time. A date 30.5 days back fails, one 29.9
            // days back passes, and a future date gives a negative span and fails.
            var diffResult = DateTime.Now - modifiedDate;
            var totalDaysWithinRange = diffResult.TotalDays;
            if (!cNull.IsNull(modifiedDate)
                && (totalDaysWithinRange < 0 
                || totalDaysWithinRange > 30))
                throw new cBLException("ModifiedDate must be within 30 days of today."
                    , ExceptionCode.InvalidValue);

            if (pager == null)
                pager = new ResultPager(50);

            // All seven name criteria are null, so only the date and paging filter the results.
            return cCBO.FillPagedList<IUserExtended>(
                DbProviderFactory.GetDbProvider(schoolId).UserGet(null
                                                                , null
                                                                , null
                                                                , null
                                                                , null
                                                                , null
                                                                , null
                                                                , modifiedDate
                                                                , pager.PageIndex
                                                                , pager.PageSize
                                                                    ));
        }

        /// <summary>
        /// Save a record to add a new user to the database including AddressList, EducationList etc.
        /// Return new user_id
        /// </summary>
        public static int UserAdd(int schoolId, int modUserId, IUserExtended user)
        {
            // Only modUserId is passed on; the school comes from the user object itself, as
            // CreateObject reads school_id.Value.
            return user.Create(modUserId);
        }

        /// <summary>
        /// Save an existing user record such as address, phone etc. 
        /// </summary>
        public static void UserUpdate(int schoolId, int modUserId, IUserExtended user)
        {
            user.Update(modUserId);
        }

        /// <summary>
        /// Completely [remove] the entire user from the database along with all references.
        /// </summary>
        public static void UserDelete(int schoolId, int modUserId, int userId)
        {
			cLogger.LogBLAction(schoolId, modUserId, "UserDelete", ActionType.Update);

			// The range check comes first, so a non-positive id fails as InvalidValue even when it
			// equals modUserId.
			if (userId < 1){
                throw new cBLException ("User ID must be not null and greater than zero.", ExceptionCode.InvalidValue);
			}
            // Stops a user from deleting their own record, with SecurityViolation.
            if (userId == modUserId)
            {
                throw new cBLException ("You cannot delete your user.", ExceptionCode.SecurityViolation);
            }            
			DbProviderFactory.GetDbProvider(schoolId).UserDelete(modUserId,userId);
        }


              
        #endregion STATIC METHODS*********************************************************

        #region IBaseFactory
        /// <summary>
        /// Generic lookup entry for users: the int overload of getById loads the user with every
        /// referenced list (eFlags.All).
        /// </summary>
        public class Factory : quateBex.nBusObjInterfaces.IBaseFactory<quateBex.nBusObjInterfaces.IBaseObj>
        {
            public IBaseObj getById(int schoolId, int loggedInUserId, int objId, clEnum.cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                var foo = UserDetailByUserId(schoolId, loggedInUserId, objId, ePermission, quateBex.eReferences.eFlags.All);
                // A null result passes through; a found user already has school_id from
                // UserDetailByUserId.
                if (foo != null)
                    foo.school_id = schoolId;
                return foo;
            }

            public IBaseObj getById(int schoolId, int loggedInUserId, object objId, clEnum.cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                throw new System.NotImplementedException();
            }
        }
        #endregion
    }
}

namespace sellaRel.nUserManagement
{
    using System.Collections.Generic;

    using System.Runtime.Serialization;

    using quateBex.nBusObjInterfaces.nUserManagement;

    /// <summary>
    /// Vendor-facing shape of UserExtended. Its six list properties hide the base's lazy ones with
    /// lists created empty at construction and never loaded, so reads typed as UserVendor trigger
    /// no queries. Here relationships serialize as "RelationshipList", where the base uses
    /// "Relationships". Each property is get-only, so callers can add items but cannot replace a
    /// list.
    /// </summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(Education))]
    [KnownType(typeof(Occupation))]
    [KnownType(typeof(RelationshipExtended))]
    [KnownType(typeof(AddressExtended))]
    [KnownType(typeof(Address))]
    [KnownType(typeof(Phone))]
    [KnownType(typeof(Role))]
    public class UserVendor : UserExtended
    {
        private List<Occupation> OccupationListData = new List<Occupation>();
        [DataMember(Name = "OccupationList")]
        public List<Occupation> OccupationList
        {
            get
            {
                return OccupationListData;
            }
        }

        private List<AddressExtended> AddressExtendedData = new List<AddressExtended>();
        [DataMember(Name = "AddressList")]
        public List<AddressExtended> AddressList
        {
            get
            {
                return AddressExtendedData;
            }
        }

        private List<RelationshipExtended> RelationshipListData = new List<RelationshipExtended>();
        [DataMember(Name = "RelationshipList")]
        public List<RelationshipExtended> RelationshipList
        {
            get
            {
                return RelationshipListData;
            }
        }

        private List<Education> EducationListData = new List<Education>();
        [DataMember(Name = "EducationList")]
        public List<Education> EducationList
        {
            get
            {
                return EducationListData;
            }
        }

        private List<Phone> PhoneListData = new List<Phone>();
        [DataMember(Name = "PhoneList")]
        public List<Phone> PhoneList
        {
            get
            {
                return PhoneListData;
            }
        }

        private List<Role> RoleListData = new List<Role>();
        [DataMember(Name = "RoleList")]
        public List<Role> RoleList
        {
            get
            {
                return RoleListData;
            }
        }
    }
}
