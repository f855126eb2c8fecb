/*
 * Represents one user address as a data-contract business object and holds the static operations
 * that load, create, share, link and delete addresses through the school's database provider. Most
 * property setters mark the object dirty. The create, update and validation overrides check
 * country and state or province against lookup tables, build an AddressIndex XML of type links,
 * run the edit access check and then call the provider. Loading by user rebuilds each address's
 * type links, including links shared with other users, from joined rows, then blanks fields the
 * caller may not view. The access checks set a per-thread IsAdmin flag that the field helpers read
 * afterwards, so one of those checks must run first on the same thread. The nested
 * PublishedFieldsEnforcer applies publish rules to a raw data reader, and the nested predicate
 * classes filter address lists by type or id.
 */
using System;
using System.Web.UI;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nUserManagement
{
	/// <summary>
	/// Serialized with an empty data-contract namespace, so the DataMember names form the wire
	/// names; for example, addressline1 travels as AddressLine1 and zip as ZipCode.
	/// </summary>
	[DataContract(Namespace = "")]
	public class Address : BaseObj, IAddress
	{
		/// <summary>
		/// The type of the row this object was filled from. AddressGetUserID keeps one object per
		/// (address id, type id) pair, so one address id can appear once for each of its types.
		/// </summary>
		private int _address_type_id;

		private int _user_id;

		private string _addressline1;

		private string _addressline2;

		private string _addressline3;

		private string _city;

		private string _state_short;

		private string _zip;
		
		private string _country;
		
		private string _region;

		private string _b_or_h;

		private string _province;

		/// <summary>
		/// Nullable so that "not given" and "hidden by the view access check" both show as null,
		/// separate from an explicit false.
		/// </summary>
		private bool? _mail_ind;

		private string _label_salutation;
	
		private string _formal_salutation;

		private string _household_salutation;

		private bool? _primary_ind;

		/// <summary>
		/// Starts as an empty list so callers can Add without a null check. On create, each entry
		/// becomes one Data element of the index XML. On load, the list holds the owner's link
		/// followed by any links shared with other users.
		/// </summary>
		private List<AddressTypeLink> _addressTypeLinksToCreate = new List<AddressTypeLink>();

		public Address()
		{
			_useFieldsToNull = true;
		}

		[DALColumn("id")]
		[DataMember(Name = "AddressId")]
		public int address_id
		{
			get
			{
				// internal_id lives in the base object and is nullable. An unsaved object reports
				// 0, which UpdateRecordValidation rejects because it requires at least 1.
				if (internal_id.HasValue)
					return internal_id.Value;
				else
					return 0;
			}
			set
			{
				internal_id = value;
			}
		}

		[DataMember(Name = "AddressLine1")]
		public string addressline1
		{
			get
			{
				return _addressline1;
			}
			set
			{
				// MakeDirty runs before the assignment even when the value doesn't change. Any set
				// therefore flags the object, including the nulling done by the view and edit
				// access checks.
				MakeDirty();
				_addressline1 = value;
			}
		}

		[DataMember(Name = "AddressLine2")]
		public string addressline2
		{
			get
			{
				return _addressline2;
			}
			set
			{
				MakeDirty();
				_addressline2 = value;
			}
		}

		[DataMember(Name = "AddressLine3")]
		public string addressline3
		{
			get
			{
				return _addressline3;
			}
			set
			{
				MakeDirty();
				_addressline3 = value;
			}
		}

		[DataMember(Name = "City")]
		public string city
		{
			get
			{
				return _city;
			}
			set
			{
				MakeDirty();
				_city = value;
			}
		}

		/// <summary>
		/// Kept only when the matched country is the United States. ValidCountryProvince clears it
		/// for any other matched country and keeps province instead.
		/// </summary>
		[DBColumn("state_short")]
		[DataMember(Name = "StateShort")]
		public string state_short
		{
			get
			{
				return _state_short;
			}
			set
			{
				MakeDirty();
				_state_short = value;
			}
		}

		[DataMember(Name = "ZipCode")]
		[DBColumn("zip")]
		public string zip
		{
			get
			{
				return _zip;
			}
			set
			{
				MakeDirty();
				_zip = value;
			}
		}

		[DataMember(Name="Country")]
		public string country
		{
			get
			{
				return _country;
			}
			set
			{
				MakeDirty();
				_country = value;
			}
		}

		[DataMember(Name = "Region")]
		public string region
		{
			get
			{
				return _region;
			}
			set
			{
				MakeDirty();
				_region = value;
			}
		}

		[DBColumn("b_or_h")]
		[DataMember(Name = "BoardingOrHome")]
		public string b_or_h
		{
			get
			{
				return _b_or_h;
			}
			set
			{
				MakeDirty();
				_b_or_h = value;
			}
		}

		/// <summary>
		/// Kept for matched countries other than the United States, and cleared for the United
		/// States. It is also cleared at the end of validation whenever state_short is non-empty
		/// too.
		/// </summary>
		[DataMember(Name = "Province")]
		public string province
		{
			get
			{
				return _province;
			}
			set
			{
				MakeDirty();
				_province = value;
			}
		}

		/// <summary>
		/// Not written to the database directly; mail_ind_int below carries it there.
		/// </summary>
		[DBNotExposed]
		[WebApiNotExposed]
		[DataMember(Name = "IsMailingAddress")]
		public bool? mail_ind
		{
			get
			{
				return _mail_ind;
			}
			set
			{
				MakeDirty();
				_mail_ind = value;
			}
		}
		[WebApiNotExposed]
		public int mail_ind_int
		{
			get
			{
				// Turns the nullable flag into an integer, so null and false both give 0 and only
				// true gives 1. A flag hidden by the access checks therefore reads the same as an
				// explicit "no".
				if (_mail_ind.HasValue && _mail_ind.Value)
					return 1;
				else
					return 0;
			}
		}

		[DBColumn("label_salutation")]
		[DataMember(Name = "LabelSalutation")]
		[WebApiNotExposed]
		public string label_salutation
		{
			get
			{
				return _label_salutation;
			}
			set
			{
				MakeDirty();
				_label_salutation = value;
			}
		}

		[DBColumn("formal_salutation")]
		[WebApiNotExposed]
		[DataMember(Name = "FormalSalutation")]
		public string formal_salutation
		{
			get
			{
				return _formal_salutation;
			}
			set
			{
				MakeDirty();
				_formal_salutation = value;
			}
		}

		[WebApiNotExposed]
		[DBColumn("household_salutation")]
		[DataMember(Name = "HouseholdSalutation")]
		public string household_salutation
		{
			get
			{
				return _household_salutation;
			}
			set
			{
				MakeDirty();
				_household_salutation = value;
			}
		}

		/// <summary>
		/// The only change from the base property is the MakeDirty call on set.
		/// </summary>
		[DataMember(Name = "LastModifyDate")]
		[DBNotExposed]
		public override DateTime? modified_date
		{
			get
			{
				return base.modified_date;
			}
			set
			{
				MakeDirty();
				base.modified_date = value;
			}
		}

		[DataMember(Name = "IsPrimary")]
		public bool? primary_ind
		{
			// Unlike most setters here, this one doesn't call MakeDirty. Changing only this flag
			// does not by itself mark the object changed.
			get { return _primary_ind; }
			set { _primary_ind = value; }
		}

		[DBNotExposed]
		[WebApiNotExposed]
		[DataMember(Name = "UserId")]
		public int user_id
		{
			get
			{
				return _user_id;
			}
			// No MakeDirty here either. AddressGetUserID assigns it from the requested user after
			// loading, and UpdateObject requires it to be above zero.
			set
			{
				_user_id = value;
			}
		}

		[WebApiNotExposed]
		[DBNotExposed]
		[DataMember(Name="TypeId")]
		[DALColumn("address_type_id")]
		public int address_type_id
		{
			get
			{
				return _address_type_id;
			}
			set
			{
				MakeDirty();
				_address_type_id = value;
			}
		}

        /// <summary>
        /// Fills from a sub-list of the data layer and is not written as a plain column.
        /// GenerateAddressIndexXML, GetAddressType and the view check all read it; the view check
        /// and GetAddressType use only entry 0 for the type name.
        /// </summary>
        [DALSubInfo(typeof(List<AddressTypeLink>))]
        [WebApiNotExposed]
        [DBNotExposed(true)]
        [DataMember(Name = "AddressTypeLink")]
		public List<AddressTypeLink> address_type_links_to_create
		{
			get
			{
				return _addressTypeLinksToCreate;
			}
			set
			{
				MakeDirty();
				_addressTypeLinksToCreate = value; 
			}
		}

		/// <summary>
		/// When true, ValidCountryProvince blanks an unknown country or province instead of
		/// throwing. This also applies through the parameterless overload used by CommonValidation,
		/// which passes false.
		/// </summary>
		[DBNotExposed]
		[WebApiNotExposed]
		public bool RunSilentlyFromInteg
		{
			get
			{
				return _runSilentlyFromInteg;
			}
			set
			{
				_runSilentlyFromInteg = value;
			}
		}
		bool _runSilentlyFromInteg = false;

		protected override int CreateObject(int loggedInUserId)
		{
			// school_id.Value throws if school_id was never set, so a school must be assigned
			// before saving.
			cLogger.LogBLAction(school_id.Value, loggedInUserId, "Address.CreateObject", ActionType.dataUpdate);
			// The XML is built before the access check. Building it also rejects a second primary
			// link and sets each link's null primary_ind to false on the link objects themselves.
			string strIndexXML = GenerateAddressIndexXML();
			if (String.IsNullOrEmpty(strIndexXML))
				throw new cBLException("Invalid Address Type(s).", ExceptionCode.invalidData);
			// Can null the salutation fields and mail_ind on this object before it goes to
			// AddressAdd. It also throws if no type name can be found from the first link or from
			// address_type_id.
			CheckEditAccessSecurity(loggedInUserId, user_id, school_id.Value);
			// The new id is stored back through address_id, so later calls on this object and the
			// returned value both refer to the created row.
			address_id = DbProviderFactory.GetDbProvider(school_id.Value).AddressAdd(loggedInUserId, this, strIndexXML);
			return address_id;
		}

		protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
		{
			cLogger.LogBLAction(school_id.Value, loggedInUserId, "Address.UpdateObject", ActionType.dataUpdate);
			// Update requires an owning user because the edit access check is evaluated against
			// that user.
			if (user_id <= 0)
				throw new cBLException("Null UserId.", ExceptionCode.invalidData);
			CheckEditAccessSecurity(loggedInUserId, user_id, school_id.Value);
			DbProviderFactory.GetDbProvider(school_id.Value).AddressUpdate(loggedInUserId, this);
			return address_id;
		}

		protected override int UpdateObject(int loggedInUserId)
		{
			// Forwards null as the property list.
			return UpdateObject(loggedInUserId,null);
		}

        private void CommonValidation()
        {
            // Only null is rejected; an empty string passes. Country and province are then checked
            // through the parameterless overload, which throws unless RunSilentlyFromInteg is set.
            if (addressline1 == null)
                throw new cBLException("Address Line 1 required.",
                                       ExceptionCode.requiredData);
            ValidCountryProvince();
        }

        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            // The user id must be checked first, because the link validation below and the later
            // edit check both depend on it.
            if (user_id <= 0)
                throw new cBLException(
                    "User ID is required and must be greater than zero.",
                    ExceptionCode.requiredData);
            // AddressTypeLink performs the link-specific validation for the new record, given the
            // school, the caller and the owner.
            AddressTypeLink.NewAddressTypeLinksValidation(schoolId, loggedInUserId, user_id, address_type_links_to_create);
            CommonValidation();
        }

        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            // A record with no id yet (address_id 0) can't be updated, so this catches objects
            // that were never created or loaded.
            if (address_id < 1)
                throw new cBLException("Address ID must be greater than zero.", ExceptionCode.invalidParameter);
            
            CommonValidation();
        }

        /// <summary>
        /// Validates country and state or province against the provider's lookup tables and
        /// normalises them. Passing true, or setting RunSilentlyFromInteg, blanks invalid values
        /// instead of throwing. It issues one country query, plus one state query only when a state
        /// or province value is present.
        /// </summary>
        public void ValidCountryProvince(bool runSilently)
		{
			Country countryObj = null;
			if (!string.IsNullOrEmpty(country))
			{
				// The first country whose full name or code equals the input wins, so both "United
				// States" and its code select the same entry.
				foreach (Country tmpCountryObj in CountryGet())
				{
					if (tmpCountryObj.country_name == country
						|| tmpCountryObj.country_code == country)
					{
						countryObj = tmpCountryObj;
						break;
					}
				}

				if (countryObj == null)
                {
                    // When running silently, an unknown country is blanked and the state or
                    // province checks below are skipped, because no country object was found.
                    if (runSilently || this.RunSilentlyFromInteg)
                        country = string.Empty;
                    else
                        throw new cBLException("Invalid country entered: " + country, ExceptionCode.requiredData);
                }
			}
			if (countryObj != null)
			{
                string shortStateOrRegion = "";
                // For example, a country that matches "United States" validates state_short "CA"
                // and clears province. A country such as "Canada" with province "Ontario"
                // validates the province and clears state_short. Both clears go through setters,
                // so they mark the object dirty.
                if (countryObj.country_name == "United States")
                {
                    shortStateOrRegion = state_short;
                    province = string.Empty;
                }
                else
                {
                    shortStateOrRegion = province;
                    state_short = string.Empty;
                }

				// The flag starts true, turns false on each non-matching entry, and turns true
				// again with a break on a match. It ends true only if some entry matches by code
				// or name, and it also stays true when the country has no entries at all.
				bool provinceIsValid = true;
				if (!String.IsNullOrEmpty(shortStateOrRegion))
				{
					foreach (StateProvince stateObj in StateProvinceGet(countryObj.country_code))
					{
                        if (stateObj.state_province_code == shortStateOrRegion || stateObj.state_province_name == shortStateOrRegion)
						{
							provinceIsValid = true;
							break;
						}
						provinceIsValid = false;
					}

					if (!provinceIsValid)
					{
                        // In silent mode, both state_short and province are cleared, whichever one
                        // was checked.
                        if (runSilently || this.RunSilentlyFromInteg)
                        {
                            province = string.Empty;
                            state_short = string.Empty;
                        }
                        else
                            throw new cBLException("Invalid province entered: " + shortStateOrRegion, ExceptionCode.requiredData);
					}
				}
			}
			// Also reached when the country is empty or was silently blanked. In that case no
			// clearing happened above, so this keeps state_short and drops province when both are
			// filled.
			if (!string.IsNullOrEmpty(this.state_short) && !string.IsNullOrEmpty(this.province))
				this.province = string.Empty;
		}

        private void ValidCountryProvince()
        {
            // Non-silent call, so only RunSilentlyFromInteg can stop it from throwing.
            this.ValidCountryProvince(false);
        }
		private cList<Country> CountryGet()
		{
			// Uses the instance's school id and logs the fetch with user 0. A new provider query
			// is made on every validation.
			cLogger.LogBLAction(this._school_id.Value, 0, "CountryGet", ActionType.dataFetch);
			return cCBO.FillList<Country>(DbProviderFactory.GetDbProvider(this._school_id.Value).CountryGet());
		}

		private cList<StateProvince> StateProvinceGet(string countryCode)
		{
			cLogger.LogBLAction(this._school_id.Value, 0, "StateProvinceGet", ActionType.dataFetch);
			return cCBO.FillList<StateProvince>(DbProviderFactory.GetDbProvider(this._school_id.Value).StateProvinceGet(countryCode));
		}

		/// <summary>
		/// Builds the AddressIndex XML that AddressAdd receives. For two links (user 7, type 2,
		/// primary true) and (user 7, type 3, primary null), the result is
		/// &lt;AddressIndex&gt;&lt;Data user_id="7" address_type_id="2" primary_ind="True"
		/// /&gt;&lt;Data user_id="7" address_type_id="3" primary_ind="False"
		/// /&gt;&lt;/AddressIndex&gt;.
		/// </summary>
		private string GenerateAddressIndexXML()
		{
			StringBuilder sb = new StringBuilder();
			bool foundPrimary = false;
			// This will determine corrupted XML and not allow submit

			XmlWriterSettings settings = new XmlWriterSettings();
			// CheckCharacters makes the writer throw on characters that XML doesn't allow, so bad
			// text never reaches the provider.
			settings.CheckCharacters = true;
			settings.CloseOutput = true;
			// Omitting the declaration leaves only the AddressIndex element in the string.
			settings.OmitXmlDeclaration = true;

			XmlWriter writer = XmlWriter.Create(sb, settings);
			writer.WriteStartDocument();

			writer.WriteStartElement("AddressIndex");

			foreach (AddressTypeLink addressTypeLink in address_type_links_to_create)
			{
				// If primary_ind isn't set, it defaults to false
				if (addressTypeLink.primary_ind == null)
					addressTypeLink.primary_ind = false;

				// The cast is safe because null was just replaced with false. Only the second link
				// marked primary throws, so at most one primary can be written.
				if ((bool)addressTypeLink.primary_ind == true)
				{
					if (foundPrimary == true)
						throw new cBLException("Multiple addressTypeLink objects marked as primary.", ExceptionCode.invalidData);
					foundPrimary = true;
				}

				writer.WriteStartElement("Data");
				writer.WriteAttributeString("user_id", addressTypeLink.user_id.ToString());
				writer.WriteAttributeString("address_type_id", addressTypeLink.address_type_id.ToString());
				writer.WriteAttributeString("primary_ind", addressTypeLink.primary_ind.ToString());
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
			writer.WriteEndDocument();
			// Close flushes the writer into the StringBuilder; reading sb before this point could
			// miss the buffered elements.
			writer.Close();

			return sb.ToString();
		}

		#region STATIC_METHODS

		public static Address CreateEmpty()
		{
			// NotLoadedFromDb marks the new object as not coming from the database, ready for the
			// create path.
			Address address = new Address();
			address.NotLoadedFromDb();
			return address;
		}
		
		/// <summary>
		/// Loads one address by id. Only the view permission adds checks: the owner comes from
		/// userId or, if that is null, from the loaded record, and it must be above zero. A view
		/// check that rejects the address turns the result into null.
		/// </summary>
		public static Address AddressGet(int schoolId, int loggedInUserId, int? userId, int AddressID, eTypeOfPermission ePermission)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "AddressGet", ActionType.dataFetch);
			if (AddressID < 1)
				throw new cBLException("Address ID must be not null and greater than zero.", ExceptionCode.invalidParameter);
			Address addressObj = cCBO.FillType<Address>( DbProviderFactory.GetDbProvider(schoolId).AddressGet(AddressID));
			if (ePermission == eTypeOfPermission.view)
			{
				// With a null userId (as Factory.getById passes), the address's own user_id is
				// used for the view check.
				if (userId == null && addressObj != null)
					userId = addressObj.user_id;
				if (userId == null || userId <= 0)
					throw new cBLException("userId must be not null and greater than zero.", ExceptionCode.invalidParameter);
				addressObj = CheckViewAccessSecurity(addressObj, loggedInUserId, (int)userId, schoolId);
			}
			// Sets the id from the requested value rather than relying on the filled column.
			if (addressObj != null) addressObj.address_id = AddressID;
			return addressObj;				
		}

		/// <summary>
		/// Loads all addresses of a user, rebuilding their type links from the joined rows.
		/// Duplicate (id, type) objects are removed, and with view permission the field masking is
		/// applied. loggedInUserId and UserID must both be at least 1.
		/// </summary>
		public static List<Address> AddressGetUserID(int schoolId, int loggedInUserId, int UserID, eTypeOfPermission ePermissions, int? addressId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "AddressGetUserID", ActionType.dataFetch);
			if (loggedInUserId < 1)
				throw new cBLException("Not Logged in.", ExceptionCode.invalidParameter);
			if (UserID < 1)
				throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.invalidParameter);
			cList<Address> addrObjColl = null;
			// The rows go into a DataTable so they can be read twice: once through
			// CreateDataReader to build Address objects, and again row by row to attach links. The
			// reader is disposed as soon as the table is loaded.
			DataTable dt = new DataTable();
			using (IDataReader idr = DbProviderFactory.GetDbProvider(schoolId).AddressPlusTypeGetByUser(UserID, loggedInUserId, addressId))
			{
				if (idr != null)
					dt.Load(idr);
			}

			// FillList builds one Address per row, so an address with several joined rows yields
			// several objects with the same id and type.
			addrObjColl = cCBO.FillList<Address>(dt.CreateDataReader(), false);
			
			// These hold the previous row's id, type and shared user. They are carried across the
			// whole nested scan and are not reset for each address object.
			int prevAddressId = -1;
			int prevAdTypeId = -1;
			int prevSharedId = -1;

			AddressTypeLink atlObj = null;
			foreach (Address addrObj in addrObjColl)
			{
				foreach (DataRow row in dt.Rows)
				{
					if ((int)row["id"] == addrObj.address_id && (int)row["address_type_id"] == addrObj.address_type_id)
					{
						// Adds the owner's link only on the first row of a run with the same id
						// and type. For rows (5,1,no sharer) then (5,1,sharer 9), the first row
						// adds the owner link and the second adds only a shared link.
						if ((int)row["id"] != prevAddressId
							|| (int)row["address_type_id"] != prevAdTypeId)
						{
							atlObj = new AddressTypeLink();
							atlObj.user_id = UserID;
							atlObj.address_type_id = addrObj.address_type_id;
							atlObj.address_type = row["address_type"].ToString();
							addrObj.address_type_links_to_create.Add(atlObj);
						}

						// A DBNull shared_user_id turns into an empty string and is skipped. A row
						// whose sharer is the requested user is skipped too, so the owner never
						// shows up as their own sharer.
						if (!String.IsNullOrEmpty(row["shared_user_id"].ToString())
							&& UserID != (int)row["shared_user_id"])
						{
							// A new shared link is created when the id, type or sharer differs
							// from the previous row. In the example above, the previous sharer is
							// -1 and the new one is 9, so user 9 gets a link with that row's
							// shared type, flags, name and relationship.
							if ((int)row["address_type_id"] != prevAdTypeId || prevAddressId != (int)row["id"] || prevSharedId != (int)row["shared_user_id"])
							{
								atlObj = new AddressTypeLink();
								atlObj.user_id = (int)row["shared_user_id"];
								atlObj.address_type = row["shared_address_type"].ToString();
								atlObj.address_type_id = (int)row["address_type_id"];
								atlObj.Shared = Convert.ToBoolean(row["shared"]);
								atlObj.DisplayShared = Convert.ToBoolean(row["display_shared"]);
								atlObj.SharedUser = row["shared_user"].ToString();
								atlObj.SharedRelationShip = row["shared_relationship"].ToString();
								addrObj.address_type_links_to_create.Add(atlObj);
							}
							else if( atlObj != null && Convert.ToBoolean(row["display_shared"])) // if we already added it, but it wasn't show shared yet, and its now a display_shared
							{
								atlObj.DisplayShared = true;
							}
						}
					}

					prevAddressId = (int)row["id"];
					prevAdTypeId = (int)row["address_type_id"];
					// A null sharer is stored as -1, which can't match a real user id in the
					// comparison above.
					prevSharedId = (row["shared_user_id"] != DBNull.Value) ? Convert.ToInt32(row["shared_user_id"]) : -1;
				}
			}
			// Keeps the first object of each run of the same (id, type) and sets school and owner
			// on it. Only neighbouring duplicates are dropped, so the rows must arrive grouped by
			// id and type.
			prevAddressId = -1;
			prevAdTypeId = -1;
			cList<Address> addrObjCollSieved = new cList<Address>();
			foreach (Address addrObj in addrObjColl)
			{
				if (addrObj.address_id != prevAddressId
					|| prevAdTypeId != addrObj.address_type_id)
				{
					addrObj.school_id = schoolId;
					addrObj.user_id = UserID;

					addrObjCollSieved.Add(addrObj);
					prevAddressId = addrObj.address_id;
					prevAdTypeId = addrObj.address_type_id;
				}
			}

			if (ePermissions == eTypeOfPermission.view)
			{
				// Addresses the caller can't see are dropped, and the rest have their hidden
				// fields nulled.
				addrObjColl = CheckViewAccessSecurity(addrObjCollSieved, loggedInUserId, UserID, schoolId);

			}
			else
			{
				addrObjColl = addrObjCollSieved;
			}
			return addrObjColl;
		}

		/// <summary>
		/// Don't put security on this bec the new address logic uses this to grab all types of address types to display 
		/// when adding new addresses
		/// </summary>
		[Obsolete("Use AddressType.GetTypes")]
		public static List<AddressType> AddressTypeGet(int schoolId)
		{
			// Fetches the provider's full address type list for the school, logged with user 0.
			cLogger.LogBLAction(schoolId, 0, "AddressTypeGet", ActionType.dataFetch);
			return cCBO.FillList<AddressType>(DbProviderFactory.GetDbProvider(schoolId).AddressTypeGet());
		}

		public static int AddressSharedCount(int schoolId, int AddressId)
		{
			cLogger.LogBLAction(schoolId, 0, "AddressSharedCount", ActionType.dataFetch);
			// AddressDelete switches to RemoveForAllUsers whenever this returns 1.
			return DbProviderFactory.GetDbProvider(schoolId).AddressSharedCount(AddressId);
		}

		/// <summary>
		/// ValidCountryProvince This validates the country and provinces entered against the definitive country_state_province tables for Address
		/// </summary>
		/// <returns>True when valid; invalid input throws</returns>
		/// <param name="address">The IAddress obj to validate against the definitive list of country/state/provinces</param>
		private static bool ValidCountryProvince(int schoolId, IAddress address)
		{
			// Stricter and read-only compared with the instance check. The country must match by
			// full name only. A United States state must match by code, and other countries'
			// provinces must match by name. Nothing on the address is changed; it returns true or
			// throws.
			Country countryObj = null;
			if (!string.IsNullOrEmpty(address.country))
			{
				foreach (Country tmpCountryObj in CountryGet(schoolId))
				{
					if (tmpCountryObj.country_name == address.country)
					{
						countryObj = tmpCountryObj;
						break;
					}
				}

				if (countryObj == null)
					throw new cBLException("Invalid country entered.", ExceptionCode.requiredData);
			}
			if (countryObj != null)
			{
				string shortStateOrProvince = "";
				bool isUs = false;
				if (countryObj.country_name == "United States")
				{
					shortStateOrProvince = address.state_short;
					isUs = true;
				}
				else
				{
					shortStateOrProvince = address.province;
				}


				bool provinceIsValid = true;
				if (!String.IsNullOrEmpty(shortStateOrProvince))
				{
					foreach (StateProvince stateObj in StateProvinceGet(schoolId, countryObj.country_code))
					{
						// Matches by code for the United States and by name elsewhere. With an
						// empty state list, the flag stays true and any value is accepted.
						if ((isUs && stateObj.state_province_code == shortStateOrProvince)
							|| (!isUs && stateObj.state_province_name == shortStateOrProvince))
						{
							provinceIsValid = true;
							break;
						}
						provinceIsValid = false;
					}

					if (!provinceIsValid)
						throw new cBLException("Invalid province entered.", ExceptionCode.requiredData);
				}
			}

			return true;
		}

		public static void AddressDelete(int schoolId, int loggedInUserId, int UserId, int AddressId, int AddressTypeId, DeleteMode deleteMode)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "AddressDelete", ActionType.dataUpdate);

			if (AddressId < 1)
				throw new cBLException("Address ID must be not null and greater than zero.", ExceptionCode.invalidParameter);

			// When the count is 1, the requested mode is replaced by RemoveForAllUsers before the
			// parameter checks, so a single-holder delete never needs the type or user id.
			int sharedCount = AddressSharedCount(schoolId, AddressId);
			if (sharedCount == 1)
				deleteMode = DeleteMode.RemoveForAllUsers;

			if (deleteMode == DeleteMode.RemoveForThisUserOnly)
			{
				// Removing for one user only needs both ids, because only that user's link of that
				// type is targeted.
				if (AddressTypeId < 1 || UserId < 1)
					throw new cBLException("addressTypeId and userId are required for DeleteMode.RemoveForThisUserOnly.", ExceptionCode.requiredData);
			}

			// In RemoveForAllUsers mode with UserId below 1, the check runs against the caller's
			// own id.
			CheckDeleteOrShareAccessSecurity(loggedInUserId, UserId, schoolId, AddressTypeId, deleteMode);
			DbProviderFactory.GetDbProvider(schoolId).AddressDelete(loggedInUserId, UserId, AddressId, AddressTypeId, (int)deleteMode);
		}
		
		public static void AddressIndexAdd(int schoolId, int loggedInUserId, IAddressTypeLink addressLink)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "AddressIndexAdd", ActionType.dataUpdate);
			// All three ids must be present and at least 1. A null primary flag is defaulted to
			// false before the duplicate check and the provider call.
			if (addressLink.user_id == null || addressLink.user_id < 1)
				throw new cBLException("addressLink.user_id must be not null and greater than zero.", ExceptionCode.requiredData);
			if (addressLink.address_id == null || addressLink.address_id < 1)
				throw new cBLException("addressLink.address_id must be not null and greater than zero.", ExceptionCode.requiredData);
			if (addressLink.address_type_id == null || addressLink.address_type_id < 1)
				throw new cBLException("addressLink.address_type_id must be not null and greater than zero.", ExceptionCode.requiredData);
			if (addressLink.primary_ind == null)
				addressLink.primary_ind = false;

			// Any link returned for this user and type blocks the add. The message names the type
			// of the first one found.
			List<AddressTypeLink> addressTypeLinkColl = AddressTypeLink.AddressTypeLinkGet(schoolId, addressLink.user_id.Value, addressLink.address_type_id.Value, cNull.NullInteger);
			if (addressTypeLinkColl.Count > 0)
				throw new cBLException("addressLink.address_type_id.  User " + addressLink.user_id.Value.ToString() + " already has an address of type " + addressTypeLinkColl[0].address_type, ExceptionCode.invalidData);

			// RemoveForAllUsers is passed only to pick the access rule; user_id is already known
			// to be at least 1 here.
			CheckDeleteOrShareAccessSecurity(loggedInUserId, (int)addressLink.user_id, schoolId, (int)addressLink.address_type_id, DeleteMode.RemoveForAllUsers);
			DbProviderFactory.GetDbProvider(schoolId).AddressIndexAdd(loggedInUserId, addressLink);
		}

		public static int AddressCopyShare(int schoolId, int loggedInUserId, int userId, int addressId, int addressTypeId, int copyShare)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "AddressCopyShare", ActionType.dataUpdate);
			if (userId < 1)
				throw new cBLException("userId must be not null and greater than zero.", ExceptionCode.requiredData);
			if (addressId < 1)
				throw new cBLException("addressId must be not null and greater than zero.", ExceptionCode.requiredData);
			if (addressTypeId < 1)
				throw new cBLException("addressTypeId must be not null and greater than zero.", ExceptionCode.requiredData);
			CheckDeleteOrShareAccessSecurity(loggedInUserId, userId, schoolId, addressTypeId, DeleteMode.RemoveForAllUsers);
			// copyShare is passed through as given, and the provider's integer result is returned
			// unchanged.
			int i = DbProviderFactory.GetDbProvider(schoolId).AddressCopyShare(loggedInUserId, userId, addressId, addressTypeId, copyShare);
			return i;

		}
		
		public static void AddressIndexDelete(int schoolId, int UserId, int addressId, int addressTypeId)
		{
			// Logged with user 0; it validates the three ids and hands them straight to the
			// provider.
			cLogger.LogBLAction(schoolId, 0, "AddressIndexDelete", ActionType.dataUpdate);
			if (UserId < 1)
				throw new cBLException("userId must be not null and greater than zero.", ExceptionCode.requiredData);
			if (addressId < 1)
				throw new cBLException("addressId must be not null and greater than zero.", ExceptionCode.requiredData);
			if (addressTypeId < 1)
				throw new cBLException("addressTypeId must be not null and greater than zero.", ExceptionCode.requiredData);
			DbProviderFactory.GetDbProvider(schoolId).AddressIndexDelete(UserId, addressId, addressTypeId);
		}

		public static cList<Country> CountryGet(int schoolId)
		{
			cLogger.LogBLAction(schoolId, 0, "CountryGet", ActionType.dataFetch);
			// Each call makes a new provider query; nothing is cached between calls.
			return cCBO.FillList<Country>(DbProviderFactory.GetDbProvider(schoolId).CountryGet());
		}

		public static cList<StateProvince> StateProvinceGet(int schoolId, string countryCode)
		{
			cLogger.LogBLAction(schoolId, 0, "StateProvinceGet", ActionType.dataFetch);
			return cCBO.FillList<StateProvince>(DbProviderFactory.GetDbProvider(schoolId).StateProvinceGet(countryCode));
		}

		/// <summary>
		/// Static form of the index XML builder. Before writing, it throws if the user already has
		/// a link of any requested type. For example, an existing type 2 link plus a request for
		/// type 2 fails with that type's name and id.
		/// </summary>
		private static string GenerateAddressIndexXML(int schoolId, int user_id, List<IAddressTypeLink> atColl)
		{
			StringBuilder sb = new StringBuilder();
			bool foundPrimary = false;

			// The two NullInteger arguments fetch all of the user's links, not those of one type
			// or address.
			List<AddressTypeLink> ati = AddressTypeLink.AddressTypeLinkGet(schoolId, user_id, cNull.NullInteger, cNull.NullInteger);
			foreach (AddressTypeLink tmpAt in ati)
			{
				foreach (IAddressTypeLink at in atColl)
				{
					if (tmpAt.address_type_id == at.address_type_id)
						throw new cBLException(string.Format("User {0} already has an address type of {1} ({2}).", user_id, tmpAt.address_type, tmpAt.address_type_id), ExceptionCode.invalidData);
				}
			}

			// This will determine corrupted XML and not allow submit
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.CheckCharacters = true;
			settings.CloseOutput = true;
			settings.OmitXmlDeclaration = true;

			XmlWriter writer = XmlWriter.Create(sb, settings);
			writer.WriteStartDocument();

			writer.WriteStartElement("AddressIndex");

			// The loop variable is AddressTypeLink, so every element of atColl must be an
			// AddressTypeLink at run time, or the foreach cast throws.
			foreach (AddressTypeLink addressTypeLink in atColl)
			{
				// If primary_ind isn't set, it defaults to false
				if (addressTypeLink.primary_ind == null)
					addressTypeLink.primary_ind = false;

				if (addressTypeLink.primary_ind == true)
				{
					if (foundPrimary == true)
						throw new cBLException("Multiple addressTypeLink objects marked as primary.", ExceptionCode.invalidData);
					foundPrimary = true;
				}

				writer.WriteStartElement("Data");
				writer.WriteAttributeString("user_id", addressTypeLink.user_id.ToString());
				writer.WriteAttributeString("address_type_id", addressTypeLink.address_type_id.ToString());
				writer.WriteAttributeString("primary_ind", addressTypeLink.primary_ind.ToString());
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Close();

			return sb.ToString();
		}
		#endregion
		#region FIELD_ACCESS

		private static cList<Address> CheckViewAccessSecurity(List<Address> addressList, int userId, int viewUserId, int schoolId)
		{
			// Builds a new list instead of editing the input; addresses for which the single check
			// returns null are left out.
			cList<Address> allowed = new cList<Address>();
			foreach (Address address in addressList)
			{
				Address checkedAddress = CheckViewAccessSecurity(address, userId, viewUserId, schoolId);
				if (checkedAddress != null)
					allowed.Add(checkedAddress);
			}
			return allowed;
		}

		private static Address CheckViewAccessSecurity(Address addressObj, int userId, int viewUserId, int schoolId)
		{
			if (addressObj == null)
				return null;

			FieldAccess access = new FieldAccess();
			// Loads the profile and publish field rules for the caller viewing viewUserId, then
			// sets the per-thread IsAdmin flag that CheckAccess and CheckAddressLabel read below.
			access.GetProfileFields(userId, viewUserId, schoolId);
			access.GetPublishFields(userId, viewUserId, schoolId);
			IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

			// An address with no type links can't be matched to field rules, so it is hidden
			// completely.
			if (addressObj.address_type_links_to_create == null || addressObj.address_type_links_to_create.Count < 1)
				return null;

			// Only the first link's type decides access, even when shared links with other type
			// names follow.
			string addressType = addressObj.address_type_links_to_create[0].address_type;
			// The address is dropped unless the block or one of line1–3, city, state or zip is
			// visible. Country, region and province alone don't make it visible.
			if (!CheckAddressLabel(addressType, access))
				return null;

			// Each hidden field is set to null through its setter, which also marks the returned
			// object dirty.
			if (!CheckAccess(addressType, FieldAccess.AddressFields.line1, access))
				addressObj.addressline1 = null;
			if (!CheckAccess(addressType, FieldAccess.AddressFields.line2, access))
				addressObj.addressline2 = null;
			if (!CheckAccess(addressType, FieldAccess.AddressFields.line3, access))
				addressObj.addressline3 = null;
			if (!CheckAccess(addressType, FieldAccess.AddressFields.city, access))
				addressObj.city = null;
			if (!CheckAccess(addressType, FieldAccess.AddressFields.province, access))
				addressObj.province = null;
			if (!CheckAccess(addressType, FieldAccess.AddressFields.state, access))
				addressObj.state_short = null;
			if (!CheckAccess(addressType, FieldAccess.AddressFields.zip, access))
				addressObj.zip = null;
			if (!CheckAccess(addressType, FieldAccess.AddressFields.region, access))
				addressObj.region = null;
			if (!CheckAccess(addressType, FieldAccess.AddressFields.country, access))
				addressObj.country = null;
			// mail_ind and primary_ind use general field rules, not the type-specific address
			// fields.
			if (!access.CheckViewAccess(FieldAccess.FieldList.mail_inc, UsePublishFields, IsAdmin))
				addressObj.mail_ind = null;
			if (!access.CheckViewAccess(FieldAccess.FieldList.preferred_address, UsePublishFields, IsAdmin))
				addressObj.primary_ind = null;

			foreach (AddressTypeLink link in addressObj.address_type_links_to_create)
			{
				// Non-admins see sharer name and relationship only for links flagged
				// DisplayShared; the other link data stays.
				if (!IsAdmin && !link.DisplayShared)
				{
					link.SharedUser = null;
					link.SharedRelationShip = null;
				}
			}
			return addressObj;
		}

		private void CheckEditAccessSecurity(int userId, int editUserId, int schoolId)
		{
			// Calls made as the external-system user skip every check, so no fields are cleared.
			if (userId == Relationship.UserIdForExternalSystem)
				return;

			FieldAccess access = new FieldAccess();
			access.GetProfileFields(userId, editUserId, schoolId);
			access.GetPublishFields(userId, editUserId, schoolId);
			// Sets the per-thread IsAdmin flag that CheckTypeAccess reads on the next line.
			IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

			// The type name comes from the first link if it has one, otherwise from
			// address_type_id. Without block edit access, the save stops here.
			if (!CheckTypeAccess(userId, schoolId, access, address_type_id, address_type_links_to_create))
				throw new cBLException("Address type not editable.", ExceptionCode.accessDenied);

			// The three salutations are kept or cleared together, all governed by the
			// label_salutation rights. Admins keep them; others need both view and profile access.
			if (!(IsAdmin || (access.hasFieldViewAccess(FieldAccess.FieldList.label_salutation, FieldAccess.FieldAccessType.publish_or_profile)
				&& access.hasProfileFieldAccess(FieldAccess.FieldList.label_salutation))))
			{
				label_salutation = null;
				household_salutation = null;
				formal_salutation = null;
			}

			// mail_ind follows the same admin-or-both rule, using the mail_inc field.
			if (!(IsAdmin || (access.hasFieldViewAccess(FieldAccess.FieldList.mail_inc, FieldAccess.FieldAccessType.publish_or_profile)
				&& access.hasProfileFieldAccess(FieldAccess.FieldList.mail_inc))))
			{
				mail_ind = null;
			}
		}

		private static void CheckDeleteOrShareAccessSecurity(int userId, int editUserId, int schoolId, int addressTypeId, DeleteMode deleteMode)
		{
			// This fallback is applied before the external-system bypass, and it only matters for
			// the access rules loaded below.
			if (deleteMode == DeleteMode.RemoveForAllUsers && editUserId < 1)
				editUserId = userId;

			if (userId == Relationship.UserIdForExternalSystem)
				return;

			FieldAccess access = new FieldAccess();
			access.GetProfileFields(userId, editUserId, schoolId);
			access.GetPublishFields(userId, editUserId, schoolId);
			IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

			// No link list is given, so the type name always comes from addressTypeId through
			// AddressType.GetTypes.
			if (!CheckTypeAccess(userId, schoolId, access, addressTypeId, null))
				throw new cBLException("Address type not editable.", ExceptionCode.accessDenied);
		}

		/// <summary>
		/// A field is visible if the whole address block of this type is visible or the field
		/// itself is. The static IsAdmin and UsePublishFields are read here, so a check must have
		/// set IsAdmin first on this thread.
		/// </summary>
		private static bool CheckAccess(string ati, FieldAccess.AddressFields field, FieldAccess access)
		{
			return access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.block), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile)
				|| access.CheckViewAccess(FieldAccess.GetAddressField(ati, field), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile);
		}

		/// <summary>
		/// Returns whether any part of an address of this type is visible: the block, line1–3,
		/// city, state or zip.
		/// </summary>
		private static bool CheckAddressLabel(string ati, FieldAccess access)
		{
			return access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.block), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile)
				|| access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.line1), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile)
				|| access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.line2), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile)
				|| access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.line3), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile)
				|| access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.city), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile)
				|| access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.state), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile)
				|| access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.zip), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile);
		}

		/// <summary>
		/// Uses the first link's type name when present. Otherwise it scans all types for the id;
		/// there is no break, so the last match wins. It throws if neither source is given or
		/// nothing matches.
		/// </summary>
		private static string GetAddressType(int loggedInUserId, int schoolId, int addressTypeId, List<AddressTypeLink> addressTypeList)
		{
			string addressType = null;
			if (addressTypeList != null && addressTypeList.Count > 0 && !string.IsNullOrEmpty(addressTypeList[0].address_type))
			{
				addressType = addressTypeList[0].address_type.ToString(CultureInfo.InvariantCulture);
			}
			else if (addressTypeId > 0)
			{
				foreach (AddressType type in AddressType.GetTypes(schoolId, loggedInUserId))
				{
					if (type.address_type_id == addressTypeId)
						addressType = type.address_type;
				}
			}
			else
			{
				throw new cBLException("No address type specified.", ExceptionCode.requiredData);
			}

			if (addressType == null)
				throw new cBLException("Cannot find address type.", ExceptionCode.requiredData);
			return addressType;
		}

		/// <summary>
		/// Admins pass. Others need both profile access and view access on the block field for that
		/// type name.
		/// </summary>
		private static bool CheckTypeAccess(int loggedInUserId, int schoolId, FieldAccess access, int addressTypeId, List<AddressTypeLink> addressTypeList)
		{
			string addressType = GetAddressType(loggedInUserId, schoolId, addressTypeId, addressTypeList);
			FieldAccess.FieldList blockField = FieldAccess.GetAddressField(addressType, FieldAccess.AddressFields.block);
			return IsAdmin
				|| (access.hasProfileFieldAccess(blockField)
					&& access.CheckViewAccess(blockField, UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile));
		}

		/// <summary>
		/// Fixed at true in this class and passed to every CheckViewAccess call.
		/// </summary>
		private static bool UsePublishFields = true;
		/// <summary>
		/// ThreadStatic, so each thread has its own value and one request's admin status doesn't
		/// reach another thread. Each check overwrites it before use; a thread that never ran a
		/// check reads the default false.
		/// </summary>
		[ThreadStatic]
		private static bool IsAdmin;

		/// <summary>
		/// Wraps a data reader and decides, per column and per record, what the publish rules
		/// allow, using the FieldAccess given to the constructor. Only publish access is consulted
		/// here, not profile access.
		/// </summary>
		public class PublishedFieldsEnforcer : PublishedFieldsDataReader
		{
			#region STUFF
			private readonly FieldAccess _access;

			public PublishedFieldsEnforcer(IDataReader dataReader, FieldAccess access)
				: base(dataReader)
			{
				_access = access;
			}
			// Salutation is all or nothing.

			protected override bool IsFieldAllowed(string name)
			{
				// While the underlying reader isn't really open, every field is allowed.
				if (!_drIsReallyOpen) return true;
				// Any column ending in _salutation is governed by the label_salutation publish
				// right, so the salutations are shown or hidden together.
				if (name.EndsWith("_salutation"))
				{
					return _access.hasFieldViewAccess(FieldAccess.FieldList.label_salutation, FieldAccess.FieldAccessType.publish);
				}
				// Key columns are always allowed, so records can still be identified and typed
				// when every other field is hidden.
				if (name.Equals("id") || name.Equals("address_type_id") || name.Equals("address_type"))
				{
					return true;
				}

				// Without an address_type column the type can't be resolved, so every other field
				// is refused.
				string ati = GetAddressType();
				if (string.IsNullOrEmpty(ati))
					return false;

				// They have access to the block
				if (_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.block), FieldAccess.FieldAccessType.publish))
					return true;

				// They don't have access to the block
				return _access.hasFieldViewAccess(FieldAccess.GetAddressFieldFromString(ati, name), FieldAccess.FieldAccessType.publish);
			}

			/// <summary>
			/// A record stays when the block of its type is published or any of nine single fields
			/// is. This list includes country, province and region, which the instance
			/// CheckAddressLabel doesn't consult.
			/// </summary>
			protected override bool isRecordAllowed()
			{
				string ati = GetAddressType();
				if (string.IsNullOrEmpty(ati))
					return false;

				// They have access to the block
				if (_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.block), FieldAccess.FieldAccessType.publish))
					return true;

				if (_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.city), FieldAccess.FieldAccessType.publish)
					|| _access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.country), FieldAccess.FieldAccessType.publish)
					|| _access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.line1), FieldAccess.FieldAccessType.publish)
					|| _access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.line2), FieldAccess.FieldAccessType.publish)
					|| _access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.line3), FieldAccess.FieldAccessType.publish)
					|| _access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.province), FieldAccess.FieldAccessType.publish)
					|| _access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.region), FieldAccess.FieldAccessType.publish)
					|| _access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.state), FieldAccess.FieldAccessType.publish)
					|| _access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.zip), FieldAccess.FieldAccessType.publish))
					return true;

				return false;
			}
			#endregion

			private string GetAddressType()
			{
				int atIdx = 0;
				try
				{
					// A missing column shows up as either ArgumentException or
					// IndexOutOfRangeException depending on the reader, so both are caught and
					// mapped to null.
					atIdx = _dr.GetOrdinal("address_type");
				}
				catch (ArgumentException) //Fields don't exist
				{
					return null;
				}
				catch (IndexOutOfRangeException)
				{
					return null;
				}

				// Reads the current record's type name, so the result changes as the reader moves
				// through records.
				var ati = _dr.GetString(atIdx);
				return ati;
			}
		}
		#endregion
		
		public class Factory : IBaseFactory<IBaseObj>
		{
			public IBaseObj getById(int SchoolId, int loggedInUserId, int objId, eTypeOfPermission ePermission, List<string> requestedProperties)
			{
				// Passes null as userId so that, with view permission, AddressGet checks access
				// against the address's own owner.
				return AddressGet(SchoolId, loggedInUserId, null, objId, ePermission);
			}

			public IBaseObj getById(int SchoolId, int loggedInUserId, object objId, eTypeOfPermission ePermission, List<string> requestedProperties)
			{
				// Only integer ids are supported; the object-id overload always throws.
				throw new NotSupportedException();
			}
		}

		#region Address Predicates

		/// <summary>
		/// Supplies predicates for List.Exists, FindAll and similar calls. An address counts as "of
		/// the type" when any of its links matches, including shared links.
		/// </summary>
		public class ByType
		{
			private string _address_types;

			public ByType(string address_types)
			{
				_address_types = address_types; 
			}

			public Predicate<Address> Only
			{
				get
				{
					return _Only;
				}
			}
			public bool _Only(Address addr)
			{
				// The stored string is wrapped as a single-element array, so it is treated as one
				// type value and is never split.
				return addr.address_type_links_to_create.Exists(new AddressTypeLink.ByType(new string[] { _address_types }).Only);
			}
			
			public Predicate<Address> Except
			{
				get
				{
					return _Except;
				}
			}
			public bool _Except(Address addr)
			{
				// Exact negation of _Only, so an address with no links is always kept by Except.
				return !_Only(addr);
			}
		}

		public class ById
		{
			private int _address_id;

			public ById(int address_id)
			{
				_address_id = address_id;
			}

			public Predicate<Address> Only
			{
				get
				{
					return _Only;
				}
			}
			public bool _Only(Address link)
			{
				// Compares against address_id, which reads 0 for an unsaved address, so ById(0)
				// matches every unsaved object.
				return link.address_id == _address_id;
			}
			public Predicate<Address> Except
			{
				get
				{
					return _Except;
				}
			}
			public bool _Except(Address link)
			{
				return !_Only(link);
			}
		}
		#endregion


	}
}
