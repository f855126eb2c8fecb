/*
 * Links a user, an address and an address type, and carries display details such as the type name,
 * sort order and sharing information. New links are written through the provider's AddressIndexAdd
 * and removed with AddressIndexDelete; they cannot be updated. Validation checks the user and the
 * address, then compares the requested types with the user's existing links to reject missing type
 * ids, more than one new primary link, and types the user already has. ByType turns a set of type
 * names into predicates for filtering link lists.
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
#pragma warning disable 1591

namespace sellaRel.nUserManagement {
	using System;
	using System.Data;
	using System.Collections.Generic;
	using quateBex;
	using quateBex.nBusObjInterfaces;
	using quateBex.nDalInterfaces;
	using clEnum;
	using sellaRel;
	using sellaRel.nBlExceptions;
	using System.Runtime.Serialization;
	
	[DataContract(Namespace = "")]
	public class AddressTypeLink : BaseObj, quateBex.nBusObjInterfaces.nUserManagement.IAddressTypeLink {
		[DataMember(Name = "TypeId")]
		public int? address_type_id { get { return this.internal_id; } set { this.internal_id = value; } }

		[DataMember(Name = "UserId")]
		public int? user_id { get; set; }

		[DataMember(Name = "AddressId")]
		public int? address_id { get; set; }

		[DataMember(Name = "IsPrimary")]
		public bool? primary_ind { get; set; }

		[DBNotExposed]
		[DataMember(Name = "Type")]
		public string address_type { get; set; }

		[DBNotExposed]
		[DataMember(Name = "SortOrder")]
		public int address_type_sort_order { get; set; }

		[DataMember]
		public Boolean Shared { get; set; }
		
		public Boolean DisplayShared { get; set; }
		
		[DataMember(Name = "SharedUser")]
		public string SharedUser { get; set; }
		
		[DataMember( Name = "SharedRelationShip")]
		public string SharedRelationShip { get; set; }

		/// <summary>
		/// school_id must be set, because .Value throws when it is null. The provider receives the
		/// whole link, and 0 is returned whatever the provider does.
		/// </summary>
		protected override int CreateObject(int loggedInUserId) {
			IDbDataProviderForAddress db = (IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(school_id.Value);
			db.AddressIndexAdd(loggedInUserId, this);
			return 0;
		}

		/// <summary>
		/// Links cannot be updated in place; only creation and AddressTypeLinkDelete change them.
		/// </summary>
		protected override int UpdateObject(int loggedInUserId) {
			throw new NotSupportedException();
		}

		public static void AddressTypeLinkDelete(int schoolId, int loggedInUserId, int userId, int addressId, int addressTypeId) {
			IDbDataProviderForAddress db = (IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId);
			db.AddressIndexDelete(userId, addressId, addressTypeId);
		}

		/// <summary>
		/// Turns a set of type names into predicates for List methods such as FindAll: Only keeps
		/// links whose address_type is in the set, and Except keeps the rest. The names are copied
		/// at construction and compared with exact, case-sensitive string equality.
		/// </summary>
		public class ByType {
			private System.Collections.Generic.List<string> _addressTypes;
			public ByType(System.Collections.Generic.IEnumerable<string> addressTypes) {
				this._addressTypes = new List<string>(addressTypes);
			}
			public Predicate<AddressTypeLink> Only {
				get { return this._Only; }
			}

			public bool _Only(AddressTypeLink link) {
				return this._addressTypes.Contains(link.address_type);
			}

			public Predicate<AddressTypeLink> Except {
				get { return this._Except; }
			}

			public bool _Except(AddressTypeLink link) {
				return !this._Only(link);
			}
		}

        /// <summary>
        /// The checks run in order: a positive user_id, an address_id, and an address the caller
        /// can load with edit permission. The link is then validated as a one-item batch against
        /// the user's existing links.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId) {
            if (user_id == null || user_id <= 0) { throw new cBLException("AddressTypeLink.user_id must be not null and greater than zero.", ExceptionCode.BOGUS_INPUTS); }
            if (address_id == null) { throw new cBLException("AddressTypeLink.address_id is required.", ExceptionCode.BOGUS_INPUTS); }
            if (Address.AddressGet(schoolId, loggedInUserId, null, (int)address_id, cEnum.eTypeOfPermission.edit) == null) { throw new cBLException("Must provide a valid address_id.", ExceptionCode.DBDataNotFoundEtc); }
            List<AddressTypeLink> addressTypeLinkList = new List<AddressTypeLink> { this };
            NewAddressTypeLinksValidation(schoolId, loggedInUserId, this.user_id.Value, addressTypeLinkList);
        }

		/// <summary>
		/// Validates a batch of new links for one user and normalizes them in place: a null
		/// primary_ind becomes false, and user_id is overwritten with userId. It throws on an empty
		/// or all-null batch, on two links marked primary, on a type id below 1, or on a type the
		/// user already has. For example, new types 2 and 3 both marked primary fail on the second,
		/// and a new type 2 fails as a duplicate when the user already has type 2.
		/// </summary>
		public static void NewAddressTypeLinksValidation(int schoolId, int loggedInUserId, int userId, List<AddressTypeLink> addressTypeLinksToCreate) {
			if (addressTypeLinksToCreate == null || addressTypeLinksToCreate.Count == 0) { throw new cBLException("Address Type(s) are required.", ExceptionCode.BOGUS_INPUTS); }

			// Existing links are loaded once, before the loop, with neither a type nor an address
			// given.
			List<AddressTypeLink> existingLinks = AddressTypeLinkGet(schoolId, userId, quateBex.cNull.NullInteger, quateBex.cNull.NullInteger);
			Boolean validPrimaryIndexFound = false;
			Boolean isValid = false;
			foreach (AddressTypeLink addressTypeLink in addressTypeLinksToCreate) {
				if (addressTypeLink != null) {  // just a safety checl for the foreach loop
					isValid = true;  // this addressTypeLink gets validated later

					if (addressTypeLink.primary_ind == null) { addressTypeLink.primary_ind = false; }

					addressTypeLink.user_id = userId;

					if (addressTypeLink.primary_ind == true) {
						if (validPrimaryIndexFound == true) { throw new cBLException("User cannot have multiple primary addresses.", ExceptionCode.DuplicateData); }
						validPrimaryIndexFound = true;
					}

					if (addressTypeLink.address_type_id == null || addressTypeLink.address_type_id < 1) {
						throw new cBLException("AddressTypeLink.address_type_id must be greater than zero.", ExceptionCode.BOGUS_INPUTS);
					}

					// Maps the primary_ind to all the existing links.  This is done in this order
					//   to prevent undesired behavior when adding multiple links that all have 
					//   the same primary_ind set to true
					foreach (AddressTypeLink existingLink in existingLinks) {
						if (existingLink.primary_ind == null) { existingLink.primary_ind = false; }

						if (existingLink.address_type_id == addressTypeLink.address_type_id) {
							throw new cBLException(string.Format("User {0} already has an address type of {1} ({2}).", userId, existingLink.address_type, existingLink.address_type_id), ExceptionCode.Duplicate);
						}
					}
				}
			}
			// isValid stays false only if every entry in the batch was null.
			if (!isValid) { throw new cBLException("Address Type(s) required.", ExceptionCode.BOGUS_INPUTS); }
		}

		/// <summary>
		/// A zero addressTypeId becomes NullInteger before the query, while addressId is passed
		/// unchanged. FillList maps the rows and closes the reader.
		/// </summary>
		public static List<AddressTypeLink> AddressTypeLinkGet(int schoolId, int userId, int addressTypeId, int addressId) {
			if (addressTypeId == 0) { 
				// SQL doesn't allow for a 0 value to be passed, so set it to a NULL value
				addressTypeId = quateBex.cNull.NullInteger; 
			}

			IDbDataProviderForAddress db = (IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId);
			IDataReader dr = db.AddressTypeGet(userId, addressTypeId, addressId);
			return cCBO.FillList<AddressTypeLink>(dr);
		}

	    // Members that only AddressTypeLink.2.cs had (that copy stays out of the build).
        public AddressTypeLink()
        {
        }
	}
}
