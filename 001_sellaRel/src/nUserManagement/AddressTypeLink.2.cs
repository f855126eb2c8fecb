/*
 * Represents the link that gives one of a user's addresses a type and an optional primary flag,
 * and validates such links before they are written. NewRecordValidation checks the link's user and
 * address ids and confirms the address can be read through Address.AddressGet. It then runs
 * NewAddressTypeLinksValidation, which compares the new links with the user's existing links
 * fetched by AddressTypeLinkGet. CreateObject logs the action and writes the link through the
 * provider's AddressIndexAdd, and a static method deletes a link by user, address and type ids.
 * The nested ByType class builds predicates that filter links by type name.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using sellaRel.nBlExceptions;
using sellaRel.nUserManagement;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nAuthorization;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nUserManagement;

namespace sellaRel.nUserManagement
{
    [DataContract(Namespace = "")]
    public class AddressTypeLink : BaseObj, IAddressTypeLink, IBaseObj
    {
        #region <summary>Variables...</summary>

        System.Nullable<int> int_user_id = null;
        System.Nullable<int> int_address_id = null;
        System.Nullable<bool> b_primary_ind = null;
        string s_address_type = null;

        int int_address_type_sort_order;
        bool bShared = false;
        bool bDisplayShared = false;
        string sSharedUser = null;
        string sSharedRelationShip = null;

        #endregion <summary>Variables...</summary>

        #region <summary>Public Props...</summary>

        /// <summary>
        /// Unlike AddressType.address_type_id, this property exposes internal_id as nullable. An
        /// unset type id therefore stays null, and the list validation rejects it.
        /// </summary>
        [DataMember(Name = "TypeId")]
        public System.Nullable<int> address_type_id
        {
            get { return internal_id; }
            set { internal_id = value; }
        }

        [DataMember(Name = "UserId")]
        public System.Nullable<int> user_id
        {
            get { return this.int_user_id; }
            set { this.int_user_id = value; }
        }

        [DataMember(Name = "AddressId")]
        public System.Nullable<int> address_id
        {
            get { return int_address_id; }
            set { int_address_id = value; }
        }

        [DataMember(Name = "IsPrimary")]
        public System.Nullable<bool> primary_ind
        {
            get { return this.b_primary_ind; }
            set { this.b_primary_ind = value; }
        }

        [DataMember(Name = "Type"), DBNotExposed]
        public string address_type
        {
            get { return this.s_address_type; }
            set { this.s_address_type = value; }
        }

        [DBNotExposed, DataMember(Name = "SortOrder")]
        public int address_type_sort_order
        {
            get { return this.int_address_type_sort_order; }
            set { this.int_address_type_sort_order = value; }
        }

        [DataMember]
        public bool Shared
        {
            get { return bShared; }
            set { bShared = value; }
        }

        /// <summary>
        /// DisplayShared has no DataMember attribute, so under the class's DataContract it is left
        /// out of serialization, unlike the other shared-address properties.
        /// </summary>
        public bool DisplayShared
        {
            get { return bDisplayShared; }
            set { bDisplayShared = value; }
        }

        [DataMember(Name = "SharedUser")]
        public string SharedUser
        {
            get { return sSharedUser; }
            set { sSharedUser = value; }
        }

        [DataMember(Name = "SharedRelationShip")]
        public string SharedRelationShip
        {
            get { return sSharedRelationShip; }
            set { sSharedRelationShip = value; }
        }

        #endregion <summary>Public Props...</summary>

        #region <summary>Protected & Public Methods...</summary>

        /// <summary>
        /// Logs the action and passes the whole object to AddressIndexAdd, then returns 0 rather
        /// than a new id. The (int) cast throws InvalidOperationException when school_id is null.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(
                (int)this.school_id, loggedInUserId,
                "AddressTypeLink.CreateObject",
                cEnum.ActionType.Create);
            DbProviderFactory.GetDbProvider((int)this.school_id).AddressIndexAdd(loggedInUserId, this);
            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Logs a Delete action and removes the link identified by the user, address and type ids.
        /// This method makes no existence check before the provider call.
        /// </summary>
        public static void AddressTypeLinkDelete(int schoolId, int loggedInUserId, int userId, int addressId,
            int addressTypeId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AddressTypeLink.AddressTypeLinkDelete", cEnum.ActionType.Delete);

            IDbDataProviderForAddress dbUser = DbProviderFactory.GetDbProvider(schoolId);
            dbUser.AddressIndexDelete(userId, addressId, addressTypeId);
        }

        /// <summary>
        /// The checks run in this order: user_id is present and positive, address_id is present,
        /// the address can be read by the caller with View permission, and then the list rules.
        /// Wrapping this link in a one-item list lets a single insert use the same primary and
        /// duplicate-type rules as the static list check.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            if (!user_id.HasValue || user_id <= 0)
                throw new cBLException("AddressTypeLink.user_id must be not null and greater than zero.",
                    ExceptionCode.ValidationError);

            if (this.address_id == null)
                throw new cBLException("AddressTypeLink.address_id is required.",
                    ExceptionCode.ValidationError);

            //make sure that the user's address already exists...
            if (Address.AddressGet(schoolId, loggedInUserId, null, (int)this.address_id, cEnum.eTypeOfPermission.View) == null)
                throw new cBLException(
                    "Must provide a valid address_id.", ExceptionCode.NoDataFound);

            var atl = new System.Collections.Generic.List<AddressTypeLink> { this };
            NewAddressTypeLinksValidation(schoolId, loggedInUserId, (int)this.user_id, atl);

        }

        /// <summary>
        /// Validates a list of links for one user and also changes them. Each non-null link gets
        /// primary_ind defaulted to false and user_id overwritten with userId. Null entries are
        /// skipped, but a list made only of nulls still fails at the end.
        /// </summary>
        public static void NewAddressTypeLinksValidation(int schoolId, int loggedInUserId, int userId,
            List<AddressTypeLink> addressTypeLinksToCreate)
        {
            if (addressTypeLinksToCreate == null || addressTypeLinksToCreate.Count == 0)
                throw new cBLException("Address Type(s) are required.",
                    ExceptionCode.ValidationError);

            bool bPrimaryFound = false;

            // The user's existing links are loaded once, with cNull.NullInteger passed for both
            // type and address, and every new link is compared against all of them.
            var userExisting =
                AddressTypeLinkGet(schoolId, userId, cNull.NullInteger, cNull.NullInteger);

            int iValidAddrIndexRecords = 0;
            foreach (var atlNew in addressTypeLinksToCreate)
            {
                if (atlNew == null)
                    continue;
                iValidAddrIndexRecords++;

                if (atlNew.primary_ind == null)
                    atlNew.primary_ind = false;

                atlNew.user_id = userId;

                //Check for multiple primary addresses...
                if (atlNew.primary_ind == true)
                {
                    if (bPrimaryFound)
                        throw new cBLException("User cannot have multiple primary addresses.",
                                           ExceptionCode.Duplicate);
                    bPrimaryFound = true;
                }

                //Check for valid address type...
                if (atlNew.address_type_id == null || atlNew.address_type_id < 1)
                    throw new cBLException("AddressTypeLink.address_type_id must be greater than zero.",
                            ExceptionCode.ValidationError);

                //Check that the user does not already have this address type...
                foreach (var atlExisting in userExisting)
                {
                    if (atlExisting.primary_ind == null)
                        atlExisting.primary_ind = false;
                    if (atlExisting.address_type_id.Value == atlNew.address_type_id.Value)
                        throw new cBLException(
                            string.Format("User {0} already has an address type of {1} ({2}).",
                            userId, atlExisting.address_type, atlExisting.address_type_id),
                            ExceptionCode.Duplicate);
                }
            }
            // Reached when no link was null-free, for example a list of [null, null]; the earlier
            // empty-list check does not catch this case.
            if (iValidAddrIndexRecords < 1)
                throw new cBLException("Address Type(s) required.", ExceptionCode.ValidationError);
        }

        /// <summary>
        /// Returns links filtered by user, type and address. A type id of 0 is turned into
        /// cNull.NullInteger before the query, while addressId is passed as given. The read is
        /// logged with userId in the acting-user position.
        /// </summary>
        public static List<AddressTypeLink> AddressTypeLinkGet(int schoolId, int userId, int addressTypeId, int addressId)
        {
            cLogger.LogBLAction(schoolId, userId, "AddressTypeLinkGet", cEnum.ActionType.Read);
            if (addressTypeId == 0)
                addressTypeId = cNull.NullInteger;

            //data...
            return cCBO.FillList<AddressTypeLink>(DbProviderFactory.GetDbProvider(schoolId)
                    .AddressTypeGet(userId, addressTypeId, addressId));
        }

        #endregion <summary>Protected & Public Methods...</summary>

        #region ctor...
        public AddressTypeLink()
        {
        }

        /// <summary>
        /// Builds predicates over address_type names for List methods such as FindAll or RemoveAll.
        /// The constructor copies the names, so later changes to the source sequence do not affect
        /// matching. A null sequence makes the List constructor throw ArgumentNullException.
        /// </summary>
        public class ByType
        {
            List<string> _addressTypes;

            public ByType(IEnumerable<string> addressTypes)
            {
                _addressTypes = new List<string>(addressTypes);
            }

            public Predicate<AddressTypeLink> Only { get { return new Predicate<AddressTypeLink>(_Only); } }

            /// <summary>
            /// Matching uses List.Contains with default string equality, so it is exact and
            /// case-sensitive. A link whose address_type is null matches only if null was among the
            /// names.
            /// </summary>
            public bool _Only(AddressTypeLink link)
            {
                return _addressTypes.Contains(link.address_type);
            }

            /// <summary>
            /// Each read of Only or Except builds a new delegate bound to this instance. Except is
            /// the negation of _Only, so every link falls under exactly one of the two.
            /// </summary>
            public Predicate<AddressTypeLink> Except { get { return new Predicate<AddressTypeLink>(_Except); } }

            public bool _Except(AddressTypeLink link)
            {
                return !_Only(link);
            }
        }        
        
        #endregion
    }
}
