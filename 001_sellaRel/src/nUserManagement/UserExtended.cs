/*
 * Loads and saves a user's extended profile together with its address, phone, occupation,
 * education, relationship and role lists. A detail fetch reads the user row, filtering it column
 * by column through UserPublishedFieldsEnforcer when the viewer has Limited permission. It then
 * blanks ssn, records the viewer id and permission, and loads the lists the caller's flags
 * request. Any list not loaded then is fetched on the first read of its property, using the same
 * stored viewer and permission. Saves skip the database when nothing is dirty, and static helpers
 * cover searching, adding, updating and deleting users.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nBusObjInterfaces;
using clEnum;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;
using sellaRel.nAuthorization;
using quateBex.nBusObjInterfaces.nUserManagement;

namespace sellaRel.nUserManagement
{
    [DataContract(Namespace = "")]
    [KnownType(typeof(Phone))]
    [KnownType(typeof(Role))]
    [KnownType(typeof(Address))]
    [KnownType(typeof(AddressExtended))]
    [KnownType(typeof(Occupation))]
    [KnownType(typeof(Education))]
    [KnownType(typeof(RelationshipExtended))]
    public class UserExtended : User, IUserExtended
    {
        /// <summary>
        /// Reader wrapper for Limited viewers. Each column is checked against published-field
        /// access before the base privacy checks get their say, while every record is let through.
        /// </summary>
        public class UserPublishedFieldsEnforcer : UserPrivacyFieldsEnforcer
        {
            /// <summary>
            /// Published-field access for one viewer looking at one target user, as built by
            /// PublishedFieldsHelper.GetPublishedFields in UserDetailByUserId.
            /// </summary>
            private readonly FieldAccess _access;

            public UserPublishedFieldsEnforcer(IDataReader dataReader, FieldAccess access, int schoolId)
                : base(dataReader, schoolId)
            {
                _access = access;
            }

            protected override bool IsFieldAllowed(string name)
            {
                // When the reader is not really open there is nothing to filter, so every name is
                // allowed.
                if (!_drIsReallyOpen)
                {
                    return true;
                }                

                switch (name)
                {
                    // These identity, timestamp and paging columns skip the publish check, but
                    // they still go through the base check at the end.
                    case "firstname":
                    case "lastname":
                    case "user_id":
                    case "school_id":
                    case "modified_date":
                    case "row_num":
                    case "total_rows":
                    case "page_size":
                        //ignore the fields above because they are important to us.
                        break;
                    default:
                        // Any other column is mapped to its FieldAccess field. Without publish
                        // view access to that field, the column is refused at once and the base
                        // check is skipped.
                        FieldAccess.FieldList fl = FieldAccess.GetFieldFromString(name);
                        if (!_access.hasFieldViewAccess(fl, FieldAccess.FieldAccessType.publish))
                        {
                            return false;
                        }
                        break;
                }

                // A column that passes here can still be refused by the base privacy rules.
                return base.IsFieldAllowed(name);
            }

            /// <summary>
            /// Every record passes at this level; filtering happens per column only.
            /// </summary>
            protected override bool isRecordAllowed()
            {
                return true;
            }
        }

        /// <summary>
        /// Viewer id and permission used by the lazy loaders below. They are set only by
        /// LoadReferencedProperties2, so a list read before that call sends 0 and the permission
        /// enum's default.
        /// </summary>
        private int _loggedInUserId;
        private cEnum.eTypeOfPermission _loggedInUserPermission;

        private List<AddressExtended> _addressList = null;
        /// <summary>
        /// cAddress - not a proper list to be able to serialize, Only used in webmethods, not bus layer
        /// </summary>
        [DataMember(Name = "AddressList")]
        public List<AddressExtended> AddressList
        {
            get
            {
                // Only a null field triggers the load. A list assigned through the setter, even an
                // empty one, is kept and never reloaded.
                if (_addressList == null) LoadAddressList();
                return _addressList;
            }
            set { _addressList = value; }
        }

        private void LoadAddressList()
        {
            // Always stop loading if lazy loader is off - returns initialized but empty list
            if (!_loadedFromDb)
            {
                _addressList = new List<AddressExtended>();
                return;
            }

            // The stored viewer id and permission are sent along with the target user's id.
            _addressList = AddressExtended.AddressPlusTypeGetByUser(school_id.Value, _loggedInUserId, (int)user_id, _loggedInUserPermission);
        }
 
        private List<Role> _roleList = null;
        /// <summary>
        /// Only used in webmethods, not bus layer
        /// </summary>
        [DataMember(Name = "RoleList")]
        public List<Role> RoleList
        {
            get
            {
                if (_roleList == null) LoadRoleList();
                return _roleList;
            }
            set { _roleList = value; }
        }

        private void LoadRoleList()
        {
            // Always stop loading if lazy loader is off - returns initialized but empty list
            if (!_loadedFromDb) 
            {
                _roleList = new List<Role>();
                return; 
            }

            // Unlike the other lists, roles are fetched by school and user id alone, without the
            // viewer or permission.
            _roleList = Role.RoleListGetByUserId(school_id.Value, (int)user_id);
        }

        private List<Phone> _phoneList = null;
        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "PhoneList")]
        public List<Phone> PhoneList
        {
            get
            {
                // PhoneList and OccupationList have no setter, so only their loaders ever fill
                // them.
                if (_phoneList == null) LoadPhoneList();
                return _phoneList;
            }
        }

        private void LoadPhoneList()
        {
            // Only this loader checks for an existing list itself. Calling it again from
            // LoadReferencedProperties2 therefore keeps the phones already loaded.
            if (_phoneList != null) return;

            // Always stop loading if lazy loader is off - returns initialized but empty list
            if (!_loadedFromDb)
            {
                _phoneList = new List<Phone>();
                return;
            }

            _phoneList = Phone.PhonePlusTypeGetByUser(_school_id.Value, _loggedInUserId, (int)user_id, _loggedInUserPermission);

            return;
        }

        private List<Occupation> _occupationList = null;
        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "OccupationList")]
        public List<Occupation> OccupationList
        {
            get
            {
                if (_occupationList == null) LoadOccupationList();
                return _occupationList;
            }
        }

        private void LoadOccupationList()
        {
            // Always stop loading if lazy loader is off - returns initialized but empty list
            if (!_loadedFromDb)
            {
                _occupationList = new List<Occupation>();
                return;
            }

            _occupationList = Occupation.OccupationPlusTypeGetByUser(_school_id.Value, _loggedInUserId, (int)user_id, _loggedInUserPermission);
        }

        private List<Education> _educationList = null;
        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "EducationList")]
        public List<Education> EducationList
        {
            get
            {
                if (_educationList == null) LoadEducationList();
                return _educationList;
            }
            set { _educationList = value; }
        }

        private void LoadEducationList()
        {
            // Always stop loading if lazy loader is off - returns initialized but empty list
            if (!_loadedFromDb)
            {
                _educationList = new List<Education>();
                return;
            }
            _educationList = Education.EducationGetByUser(_school_id.Value, _loggedInUserId, (int)user_id, _loggedInUserPermission);
        }

        private List<RelationshipExtended> _relationshipList = null;
        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "Relationships")]
        public List<RelationshipExtended> RelationshipList
        {
            get
            {
                if (_relationshipList == null) LoadRelationshipList();
                return _relationshipList;
            }
            set { _relationshipList = value; }
        }

        private void LoadRelationshipList()
        {
            // Always stop loading if lazy loader is off - returns initialized but empty list
            if (!_loadedFromDb)
            {
                _relationshipList = new List<RelationshipExtended>();
                return;
            }
            _relationshipList = RelationshipExtended.RelationshipExtendedGetByUser(_school_id.Value, _loggedInUserId, (int)user_id, _loggedInUserPermission);
        }

        /// <summary>
        /// Records the viewer and permission for all later lazy loads, then eagerly loads each list
        /// whose flag is set. The address, occupation, education, relationship and role loaders
        /// replace any list already present. The profile photo is loaded whenever user_id has a
        /// value, whatever the flags.
        /// </summary>
        public void LoadReferencedProperties2(int loggedInUserId, cEnum.eTypeOfPermission ePermission, eReferences.eFlags references)
        {
            // These must be set before any loader runs, since every loader except the role one
            // sends them to the provider.
            _loggedInUserId = loggedInUserId;
            _loggedInUserPermission = ePermission;
            
            if (eReferences.isFlagSet(references, eReferences.eFlags.user_addressList)) LoadAddressList();
            if (eReferences.isFlagSet(references, eReferences.eFlags.user_phoneList)) LoadPhoneList();
            if (eReferences.isFlagSet(references, eReferences.eFlags.user_occupationList)) LoadOccupationList();
            if (eReferences.isFlagSet(references, eReferences.eFlags.user_educationList)) LoadEducationList();
            if (eReferences.isFlagSet(references, eReferences.eFlags.user_relationshipList)) LoadRelationshipList();
            if (eReferences.isFlagSet(references, eReferences.eFlags.user_roleList)) LoadRoleList();
            if (this.user_id != null)
            {
                LoadUserProfilePhoto(loggedInUserId, user_id.Value);
            }
        }

        /// <summary>
        /// Private hook called by both record validations; it only forwards to the base class's
        /// validation.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2222:DoNotDecreaseInheritedMemberVisibility")]
        private void CommonValidation()
        {
           base.CommonValidation();
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            this.CommonValidation();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            // A new record needs a caller-supplied user id of 1 or more. Null, 0 and negative ids
            // throw before the common checks run.
            if (this.user_id == null || this.user_id.Value < 1)
            {
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.CommandRequired);
            }
            this.CommonValidation();
        }

        /// <summary>
        /// 
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            // short circuit the call if not dirty
            if (this.IsDirty())
            {
                // Validation and insert run only when something is dirty. Otherwise the existing
                // user_id is returned untouched.
                NewRecordValidation((int)school_id, loggedInUserId);

                IDbDataProviderForUser provider = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider((int)school_id);
                // The id returned by the insert replaces the caller-supplied one.
                this.user_id = provider.UserExtendedInsert(loggedInUserId, this);
            }

            // Runs on both paths, so the object counts as clean afterwards even when no insert
            // happened.
            ResetDirty();
            return (int)this.user_id;
        }

        /// <summary>
        /// 
        /// </summary>
        protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
        {
            // short circuit the call if not dirty
            if (this.IsDirty())
            {
                // Unlike insert, update validation adds no user id check of its own.
                this.UpdateRecordValidation((int)this.school_id, loggedInUserId);

                IDbDataProviderForUser provider = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider((int)this.school_id);
                provider.UserUpdate(loggedInUserId, this);
            }
            ResetDirty();
            return (int)this.user_id;
        }

        /// <summary>
        /// 
        /// </summary>
        public static UserExtended CreateEmpty()
        {
            // The object is marked through NotLoadedFromDb before it is returned. The lazy loaders
            // hand back empty lists whenever _loadedFromDb is false.
            UserExtended result = new UserExtended();
            result.NotLoadedFromDb();
            return result;
        }

        /// <summary>
        /// 
        /// </summary>
        public static UserExtended UserDetailByUserId(int schoolId, int loggedInUserId, int UserID, cEnum.eTypeOfPermission ePermission)
        {
            // Passes eFlags.none, leaving every list to the lazy getters.
            return UserDetailByUserId(schoolId, loggedInUserId, UserID, ePermission, quateBex.eReferences.eFlags.none);
        }

        public static UserExtended UserDetailByUserId(int schoolId, int loggedInUserId, int UserID, cEnum.eTypeOfPermission ePermission, eReferences.eFlags eRefs)
        {
            // Ids below 1 throw before any database call.
            if (UserID < 1)
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.CommandRequired);

            UserExtended ue;

            // Limited viewers read the row through UserPublishedFieldsEnforcer, so columns they
            // may not see are refused during the fill. Any other permission reads the raw reader.
            if (ePermission == cEnum.eTypeOfPermission.Limited)
            {
                PublishedFieldsHelper pubFieldHelper = new PublishedFieldsHelper(schoolId);

                // Access is worked out for this viewer and this target user, then applied to each
                // column of the detail row.
                FieldAccess fa = pubFieldHelper.GetPublishedFields(loggedInUserId, UserID);
                IDataReader dr = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).UserDetail(UserID, cNull.NullString, null);
                // The using block disposes the enforcer once FillType has read the row.
                using (UserPublishedFieldsEnforcer drEnforce = new UserPublishedFieldsEnforcer(dr, fa, schoolId))
                {
                    ue = cCBO.FillType<UserExtended>(drEnforce);
                }
            }
            else
            {
                IDataReader dr = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).UserDetail(UserID, cNull.NullString, null);
                ue = cCBO.FillType<UserExtended>(dr);
            }
            
            // A null result is returned as is, with no lists loaded.
            if (ue != null)
            {
                ue.school_id = schoolId;
                // ssn is blanked for every permission level, so no object returned here carries
                // it.
                ue.ssn = null;
                ue.LoadReferencedProperties2(loggedInUserId, ePermission, eRefs);
            }
            return ue;
        }

        /// <summary>
        /// </summary>
        public static IUserExtended UserDetailByHostID(int schoolId, int loggedInUserId, string hostId)
        {
            if (String.IsNullOrEmpty(hostId))
                throw new cBLException("Host ID is required.", ExceptionCode.Missing);

            throw new NotImplementedException("UserDetailByHostID is incomplete");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static ResultList<UserExtended> UserExtendedGet(int schoolId, string lastName, string firstName, string middlename, string email, string maidenname, string nickname, string gradYear, ResultPager pager)
        {
            // Null and empty strings both count as missing; any one of the seven criteria is
            // enough.
            if ((String.IsNullOrEmpty(lastName) && String.IsNullOrEmpty(firstName))
                && String.IsNullOrEmpty(middlename) && String.IsNullOrEmpty(email)
                && String.IsNullOrEmpty(maidenname) && String.IsNullOrEmpty(nickname)
                && String.IsNullOrEmpty(gradYear))
            {
                throw new cBLException("Must supply at least one valid search criteria.", ExceptionCode.Missing);
            }

            if (pager == null)
            {
                // A null pager falls back to new ResultPager(50, 1, 1). Its PageIndex and PageSize
                // then go to the provider.
                pager = new ResultPager(50, 1, 1);
            }

            // Name search: the modified date is sent as cNull.NullDate, so the same provider call
            // serves both overloads.
            return cCBO.FillPagedList<UserExtended>(((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).UserGet(lastName, firstName, middlename, email, maidenname, nickname, gradYear, cNull.NullDate, pager.PageIndex, pager.PageSize));
        }

        /// <summary>
        /// 
        /// </summary>
        public static ResultList<IUserExtended> UserExtendedGet(int schoolId, DateTime modifiedDate, ResultPager pager)
        {
            if (cNull.IsNull(modifiedDate))
            {
                throw new cBLException("Modified Date is required.", ExceptionCode.Missing);
            } 
            
            // TotalDays keeps fractions. A date 10.5 days ago passes, one 30.2 days ago fails, and
            // any future date gives a negative value and fails.
            TimeSpan diff = DateTime.Now - modifiedDate;
            double days = diff.TotalDays;

            if (!cNull.IsNull(modifiedDate))
            {
                if (days < 0 || days > 30)
                {
                    throw new cBLException("ModifiedDate must be within 30 days of today.", ExceptionCode.NotSet);
                }
            }

            if (pager == null)
            {
                pager = new ResultPager(50, 1, 1);
            }

            // Modified-since search: every name criterion goes as null, and only the date filters.
            return cCBO.FillPagedList<IUserExtended>(((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).UserGet(null, null, null, null, null, null, null, modifiedDate, pager.PageIndex, pager.PageSize));
        }

        /// <summary>
        /// 
        /// </summary>
        public static int UserAdd(int schoolId, int modUserId, IUserExtended user)
        {
            // Creation is left to the object; the value returned is whatever its Create returns.
            return (user.Create(modUserId));
        }

        /// <summary>
        /// 
        /// </summary>
        public static void UserUpdate(int schoolId, int modUserId, IUserExtended user)
        {
            user.Update(modUserId, null);
        }

        /// <summary>
        /// 
        /// </summary>
        public static void UserDelete(int schoolId, int modUserId, int userId)
        {
            // Ids below 1 are refused, and a user cannot delete their own account. Both checks run
            // before the provider call.
            if (userId < 1)
            {
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.NotSet);                    
            }
            if (userId == modUserId)
            {
                throw new cBLException("You cannot delete your user.", ExceptionCode.UserDeleteOwner);
            }

            IDbDataProviderForUser provider = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            provider.UserDelete(modUserId, userId);
        }

        /// <summary>
        /// Factory reached through IBaseFactory; its integer getById loads a user together with
        /// every reference list.
        /// </summary>
        public class Factory : quateBex.nBusObjInterfaces.IBaseFactory<IBaseObj>
        {
            #region IBaseFactory<IBaseObj> Members

            public IBaseObj getById(int schoolId, int loggedInUserId, int objId, clEnum.cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                // Casting int.MaxValue sets every bit below the sign bit. Each list flag is
                // therefore requested and all lists load eagerly, unlike the shorter overload's
                // eFlags.none.
                UserExtended result = UserExtended.UserDetailByUserId(schoolId, loggedInUserId, objId, ePermission, (eReferences.eFlags)int.MaxValue);
                if (result != null)
                {
                    result.school_id = schoolId;
                }
                return result;
            }

            public IBaseObj getById(int schoolId, int loggedInUserId, object objId, clEnum.cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                throw new NotImplementedException();
            }

            #endregion
        }
    }
}
