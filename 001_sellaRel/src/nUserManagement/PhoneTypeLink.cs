/*
 * Links a user, a phone and a phone type, and is serialized under the short data-contract names
 * given below. PhoneTypeLinkGet reads a school's links through the database provider and maps the
 * rows into objects. NewPhoneTypeLinksValidation reuses it to load every existing link of the
 * user, then rejects any requested type the user already has. NewRecordValidation checks the ids
 * and that the phone can be read before it runs that batch check, and CreateObject then writes the
 * link through PhoneIndexAdd. ByType turns a list of type names into predicates for filtering
 * lists of links.
 */
using System;
using System.Collections.Generic;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using quateBex;
using System.Data;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using clEnum;
using clEmail;

namespace sellaRel.nUserManagement 
{
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class PhoneTypeLink : BaseObj, quateBex.nBusObjInterfaces.nUserManagement.IPhoneTypeLink
    {
        private string _phoneType;
        
        [System.Runtime.Serialization.DataMemberAttribute(Name = "TypeId")]
        public int? phone_type_id { get; set; }

        /// <summary>
        /// The setter stores the result of ScrubText, not the raw value, so ByType compares the
        /// scrubbed text.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Type")]
        public string phone_type { get { return _phoneType; } set { this._phoneType = sellaRel.nTools.StringUtility.ScrubText(value); } }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name = "PhoneId")]
        public int? phone_id { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="UserId")]
        public int? user_id { get; set;}

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool Shared { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so unlike Shared it is left out of serialization.
        /// </summary>
        public bool DisplayShared { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "SharedUser")]
        public string SharedUser { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "SharedRelationShip")]
        public string SharedRelationShip { get; set; }

        /// <summary>
        /// Only and Except hold delegates to the instance methods so they can be passed to methods
        /// such as List.FindAll. Matching uses List.Contains with the default string comparer,
        /// which is exact and case-sensitive. For example, with the types {"Home"}, a "Home" link
        /// passes Only and a "Cell" link passes Except.
        /// </summary>
        public class ByType
        {
            private List<string> _phone_types;
            public Predicate<PhoneTypeLink> Only;
            public Predicate<PhoneTypeLink> Except;

            public ByType()
            {
                Only = _Only;
                Except = _Except;
                _phone_types = new List<string>();
            }

            public ByType(IEnumerable<string> phoneTypes)
            {
                Only = _Only;
                Except = _Except;
                // Copies the sequence, so later changes to the caller's collection do not change
                // the filter.
                _phone_types = new List<string>(phoneTypes);
            }

            public bool _Only(PhoneTypeLink link)
            {
                return _phone_types.Contains(link.phone_type);
            }

            public bool _Except(PhoneTypeLink link)
            {
                return !_Only(link);
            }
        }

        public static List<PhoneTypeLink> PhoneTypeLinkGet(int schoolId, int userId, int phoneTypeId, int phoneId)
        {
            // Zero is sent to the provider as cNull.NullInteger, the same value the batch
            // validation passes for type and phone. A phoneId of zero is passed on unchanged.
            if (phoneTypeId == 0)
            {
                phoneTypeId = cNull.NullInteger;
            }

            System.Data.IDataReader dataTable = DbProviderFactory.GetDbProvider(schoolId).PhoneTypeGet(userId, phoneTypeId, phoneId);

            return cCBO.FillList<PhoneTypeLink>(dataTable);
        }

        /// <summary>
        /// Runs the cheap id checks first, then the phone lookup, then the duplicate-type check
        /// against stored links.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            // Validates:  1. That the userId is valid.
            // Validates:  2. That the phone id is valid.
            // Validates:  3. Verifies that links do not already exist.

            if (!this.user_id.HasValue || this.user_id.Value <= 0)
            {
                throw new cBLException("PhoneTypeLink.user_id must be greater than zero.", ExceptionCode.Invalid_Parameter);
            }

            if (!this.phone_id.HasValue || this.phone_id.Value <= 0)
            {
                throw new cBLException("PhoneTypeLink.Phone_id must be greater than zero.", ExceptionCode.Invalid_Parameter);
            }

            // A null result from a lookup with read permission is treated as a missing phone.
            if (Phone.PhoneGet(schoolId, loggedInUserId, Convert.ToInt32(phone_id.Value), clEnum.cEnum.eTypeOfPermission.read) == null)
            {
                throw new cBLException("Must provide a valid phone_id.", ExceptionCode.Item_Not_Found);
            }

            // Wraps this link in a one-item list so the batch check can be reused; that check also
            // overwrites user_id with the same value.
            List<PhoneTypeLink> phoneTypeLinksToCreate = new List<PhoneTypeLink>() { this };

            PhoneTypeLink.NewPhoneTypeLinksValidation(schoolId, loggedInUserId, Convert.ToInt32(this.user_id.Value), phoneTypeLinksToCreate);
        }

        public static void NewPhoneTypeLinksValidation(int schoolId, int loggedInUserId, int userId, List<PhoneTypeLink> phoneTypeLinksToCreate)
        {
            if (phoneTypeLinksToCreate == null || phoneTypeLinksToCreate.Count == 0)
            {
                throw new cBLException("Phone Type(s) are required.", ExceptionCode.Invalid_Parameter);
            }
            // Catches a list that holds only null entries, which passes the Count check.
            bool validationHasAtLeastOneValue = false;

            //  Does the user already have this type of phone number?
            List<PhoneTypeLink> allPhoneTypeLinksForUser = PhoneTypeLinkGet(schoolId, userId, cNull.NullInteger, cNull.NullInteger);
            // Existing links are loaded once, before the loop. Each new link is compared only with
            // links already stored.
            foreach (PhoneTypeLink link in phoneTypeLinksToCreate)
            {
                if (link == null)
                {
                    continue;
                }
                validationHasAtLeastOneValue = true;

                // Type ids below 1 are rejected, so 0 or null throws.
                if (!link.phone_type_id.HasValue || link.phone_type_id.Value < 1)
                {
                    throw new cBLException("PhoneTypeLink.phone_type_id must be greater than zero.", ExceptionCode.Invalid_Parameter);
                }
                //  by forcing the intended userId on the link, we will not have to repetedly tell ourselves hey... don't forget this!  This way...
                //  we are sure we are referring to the correct user.
                link.user_id = userId;

                foreach (PhoneTypeLink existingLink in allPhoneTypeLinksForUser)
                {
                    // If the user already has type 2 stored, a request for type 2 throws with code
                    // Duplicate.
                    if (link.phone_type_id.Value == existingLink.phone_type_id.Value)
                    {
                        //  found a match.  User already has a phone of this type.
                        throw new cBLException(String.Format("User {0} already has a phone type of {1} ({2}).", userId, existingLink.phone_type, existingLink.phone_type_id),
                            ExceptionCode.Duplicate);
                    }
                }

            }
            if (!validationHasAtLeastOneValue)
            {
                throw new cBLException("Phone Type(s) required.", ExceptionCode.Invalid_Parameter);
            }
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Always returns 0 rather than an id from the provider.
            DbProviderFactory.GetDbProvider(Convert.ToInt32(this.school_id.Value)).PhoneIndexAdd(loggedInUserId, this);
            return 0;
        }

        public static void PhoneTypeLinkDelete(int schoolId, int loggedInUserId, int userId, int phoneId, int phoneTypeId)
        {
            // The provider takes userId, phoneTypeId, phoneId, which is a different order from
            // this method's own phoneId, phoneTypeId parameters.
            DbProviderFactory.GetDbProvider(schoolId).PhoneIndexDelete(userId, phoneTypeId, phoneId);
        }
        public PhoneTypeLink() {}

        // Members that only PhoneTypeLink.2.cs had (that copy stays out of the build).
        protected override int UpdateObject(int loggedInUserId)
        {
            throw new NotImplementedException();
        }
    }
}
