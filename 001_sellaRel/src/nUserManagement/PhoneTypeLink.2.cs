/*
 * Links a user's phone to a phone type. The class serializes through a data contract and validates
 * new links before saving them through the data provider. PhoneTypeLinkGet reads existing links.
 * NewRecordValidation checks a single new link and then reuses NewPhoneTypeLinksValidation, which
 * also serves batch callers. That shared check rejects any type the user already has. ByType
 * supplies predicates for filtering lists of links by type name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

using quateBex;
using quateBex.cBusObj;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using clEnum;
using clEnum.nEnum;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using sellaRel.nBlExceptions;


namespace sellaRel.nUserManagement
{
    /// <summary>
    /// The empty namespace keeps serialized element names unqualified. DisplayShared has no
    /// DataMember attribute, so the data contract serializer leaves it out.
    /// </summary>
    [DataContractAttribute(Namespace = "")]
    public class PhoneTypeLink : BaseObj, IPhoneTypeLink
    {

        private string _phoneType;

        [DataMemberAttribute(Name="TypeId")]
        public int? phone_type_id { get; set; }

        [DataMemberAttribute(Name = "Type")]
        public string phone_type
        {
            get
            {
                return _phoneType;
            }
            // Every assigned type name passes through StringUtility.ScrubText before it is stored.
            set
            {
                _phoneType = StringUtility.ScrubText(value);
            }
        }

        [DataMemberAttribute(Name="PhoneId")]
        public int? phone_id { get; set; }

        [DataMemberAttribute(Name = "UserId")]
        public int? user_id { get; set; }

        [DataMemberAttribute]
        public bool Shared { get; set; }

        public bool DisplayShared { get; set; }

        [DataMemberAttribute(Name = "SharedUser")]
        public string SharedUser { get; set; }

        [DataMemberAttribute(Name = "SharedRelationShip")]
        public string SharedRelationShip { get; set; }


        #region Static Methods

        /// <summary>
        /// A phoneTypeId of 0 becomes cNull.NullInteger before the query. The user and phone ids
        /// are passed unchanged. The log entry uses user id 0.
        /// </summary>
        public static List<PhoneTypeLink> PhoneTypeLinkGet(int schoolId, int userId, int phoneTypeId, int phoneId)
        {
            cLogger.LogBLAction(schoolId, 0, "PhoneTypeGet", cEnum.ActionType.Read);

            if (phoneTypeId == 0)
            {
                phoneTypeId = cNull.NullInteger;
            }

            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).PhoneTypeGet(userId, phoneTypeId, phoneId);

            return cCBO.FillList<PhoneTypeLink>(dr);
        }

        #endregion Static Methods

        #region class ByType

        /// <summary>
        /// Builds Only and Except predicates over a fixed set of type names, for use with methods
        /// such as List.FindAll. Names match with List.Contains, which uses exact, case-sensitive
        /// string equality. With the default constructor the set is empty, so Only matches nothing
        /// and Except matches everything.
        /// </summary>
        public class ByType
        {
            private List<string> _phone_types;

            public System.Predicate<PhoneTypeLink> Only;
            public System.Predicate<PhoneTypeLink> Except;

            public ByType()
            {
                this.Only = new System.Predicate<PhoneTypeLink>(_Only);
                this.Except = new System.Predicate<PhoneTypeLink>(_Except);
                this._phone_types = new List<string>();
            }

            public ByType(IEnumerable<string> phoneTypes)
            {
                this.Only = new System.Predicate<PhoneTypeLink>(_Only);
                this.Except = new System.Predicate<PhoneTypeLink>(_Except);
                this._phone_types = new List<string>(phoneTypes);
            }

            public bool _Only(PhoneTypeLink link)
            {
                return _phone_types.Contains(link.phone_type);
            }

            public bool _Except(PhoneTypeLink link)
            {
                return (!this._Only(link));
            }
        }
        #endregion

        /// <summary>
        /// user_id and phone_id must both be above zero, and the phone must be readable through
        /// Phone.PhoneGet. The link is then wrapped in a one-item list so the shared batch check
        /// also covers the type rules.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            if (user_id == null || user_id <= 0)
            {
                throw new cBLException("PhoneTypeLink.user_id must be greater than zero.", nBlExceptions.ExceptionCode.DataValidation);
            }

            if (phone_id == null || phone_id <= 0)
            {
                throw new cBLException("PhoneTypeLink.Phone_id must be greater than zero.", nBlExceptions.ExceptionCode.DataValidation);
            }

            if (Phone.PhoneGet(schoolId, loggedInUserId, Convert.ToInt32(phone_id), cEnum.eTypeOfPermission.Read) == null)
            {
                throw new cBLException("Must provide a valid phone_id.", nBlExceptions.ExceptionCode.NotFound);
            }

            List<PhoneTypeLink> phoneTypes = new List<PhoneTypeLink>()
            {
                this
            };

            NewPhoneTypeLinksValidation(schoolId, loggedInUserId, Convert.ToInt32(user_id), phoneTypes);
        }

        /// <summary>
        /// A null or empty list is rejected, and so is a list made only of nulls. The user's
        /// existing links are fetched once. Each non-null link needs phone_type_id of 1 or more and
        /// must not repeat a type the user already has.
        /// </summary>
        public static void NewPhoneTypeLinksValidation(int schoolId, int loggedInUserId, int userId, List<PhoneTypeLink> phoneTypeLinksToCreate)
        {
            if (phoneTypeLinksToCreate == null || phoneTypeLinksToCreate.Count == 0)
            {
                throw new cBLException("Phone Type(s) are required.", nBlExceptions.ExceptionCode.DataValidation);
            }

            bool foundNonNullLink = false;

            List<PhoneTypeLink> existingTypesForUser = PhoneTypeLinkGet(schoolId, userId, cNull.NullInteger, cNull.NullInteger);

            foreach (PhoneTypeLink phoneTypeLink in phoneTypeLinksToCreate)
            {
                if (phoneTypeLink == null)
                {
                    continue;
                }

                foundNonNullLink = true;

                if (phoneTypeLink.phone_type_id == null || phoneTypeLink.phone_type_id < 1)
                {
                    throw new cBLException("PhoneTypeLink.phone_type_id must be greater than zero.", nBlExceptions.ExceptionCode.DataValidation);
                }

                // This overwrites user_id on the caller's objects. Links checked before a later
                // failure keep the new value even though the call throws.
                phoneTypeLink.user_id = userId;

                foreach (PhoneTypeLink p in existingTypesForUser)
                {
                    if (phoneTypeLink.phone_type_id == p.phone_type_id)
                    {
                        throw new cBLException(string.Format(@"User {0} already has a phone type of {1} ({2}).", userId, p.phone_type, p.phone_type_id), nBlExceptions.ExceptionCode.DataValidation);
                    }
                }
            }

            if (foundNonNullLink == false)
            {
                throw new cBLException("Phone Type(s) required.", nBlExceptions.ExceptionCode.DataValidation);
            }

        }

        /// <summary>
        /// Saves the link through PhoneIndexAdd and always returns 0, not a new key.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(Convert.ToInt32(school_id), loggedInUserId, "PhoneTypeLink.CreateObject", cEnum.ActionType.Add);

            DbProviderFactory.GetDbProvider(Convert.ToInt32(school_id)).PhoneIndexAdd(loggedInUserId, this);

            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            throw new NotImplementedException();
        }

        #region Delete

        /// <summary>
        /// The provider call takes the user, type and phone ids in that order, which differs from
        /// this method's parameter order.
        /// </summary>
        public static void PhoneTypeLinkDelete(int schoolId, int loggedInUserId, int userId, int phoneId, int phoneTypeId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "PhoneTypeLink.PhoneTypeLinkDelete", cEnum.ActionType.Add);

            DbProviderFactory.GetDbProvider(schoolId).PhoneIndexDelete(userId, phoneTypeId, phoneId);
        }

        #endregion Delete
    }
}
