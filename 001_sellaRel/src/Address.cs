using System;
using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Xml.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nUserManagement;
using Address = sellaRel.nUserManagement.Address;
using AddressType = sellaRel.nUserManagement.AddressType;
using cFuncs = sellaRel.cFuncs;
using AddressTypeLink = sellaRel.nUserManagement.AddressTypeLink;
using quateBex.nDalInterfaces;
using nBlExceptions = sellaRel.nBlExceptions;
using AccessFuncs = sellaRel.nAuthorization.AccessFuncs;
using FieldAccess = sellaRel.nAuthorization.FieldAccess;
using sellaRel.nAuthorization;

namespace sellaRel
{
	namespace nUserManagement
	{
		[DataContract(Namespace = "")]
		public class Address : BaseObj, IAddress
		{
			public Address() { _useFieldsToNull = true; }

			/// <summary>
			/// the object primary key
			/// </summary>
			[DALColumn("id"),
			 DataMember(Name="AddressId")]
			public int address_id
			{
				get { return (internal_id ?? 0); }
				set { internal_id = value; }
			}

			/// <summary>
			/// the addressline1 property
			/// </summary>
			private string _addressline1 = null;
			[DataMember(Name="AddressLine1")]
			public string addressline1
			{
				get { return _addressline1; }
				set { MakeDirty(); _addressline1 = value; }
			}

			/// <summary>
			/// the addressline2 property
			/// </summary>
			private string _addressline2 = null;
			[DataMember(Name="AddressLine2")]
			public string addressline2
			{
				get { return _addressline2; }
				set { MakeDirty(); _addressline2 = value; }
			}

			/// <summary>
			/// the addressline3 property
			/// </summary>
			private string _addressline3 = null;
			[DataMember(Name="AddressLine3")]
			public string addressline3
			{
				get { return _addressline3; }
				set { MakeDirty(); _addressline3 = value; }
			}

			/// <summary>
			/// the city property
			/// </summary>
			private string _city = null;
			[DataMember(Name="City")]
			public string city
			{
				get { return _city; }
				set { MakeDirty(); _city = value; }
			}

			// the state_short property - not to be confused with state Directory Administration
			private string _state_short = null;
			[DataMember(Name="StateShort"),
			 DBColumn("state_short")]
			public string state_short
			{
				get { return _state_short; }
				set { MakeDirty(); _state_short = value; }
			}

			/// <summary>
			/// the zip property
			/// </summary>
			private string _zip = null;
			[DataMember(Name="ZipCode"),
			 DBColumn("zip")]
			public string zip
			{
				get { return _zip; }
				set { MakeDirty(); _zip = value; }
			}

			/// <summary>
			/// the country property
			/// </summary>
			private string _country = null;
			[DataMember(Name="Country")]
			public string country
			{
				get { return _country; }
				set { MakeDirty(); _country = value; }
			}

			/// <summary>
			/// the region property
			/// </summary>
			private string _region = null;
			[DataMember(Name="Region")]
			public string region
			{
				get { return _region; }
				set { MakeDirty(); _region = value; }
			}

			/// <summary>
			/// the b_or_h property
			/// </summary>
			private string _b_or_h = null;
			[DataMember(Name="BoardingOrHome"),
			 DBColumn("b_or_h")]
			public string b_or_h
			{
				get { return _b_or_h; }
				set { MakeDirty(); _b_or_h = value; }
			}

			/// <summary>
			/// the province property
			/// </summary>
			private string _province = null;
			[DataMember(Name="Province")]
			public string province
			{
				get { return _province; }
				set { MakeDirty(); _province = value; }
			}

			/// <summary>
			/// the mail_ind property
			/// </summary>
			private bool? _mail_ind = null;
			[DataMember(Name="IsMailingAddress"),
			 DBNotExposed,
			 WebApiNotExposed]
			public bool? mail_ind
			{
				get { return _mail_ind; }
				set { MakeDirty(); _mail_ind = value; }
			}
			[WebApiNotExposed]
			public int mail_ind_int
			{
				get
				{
					if (_mail_ind == null || _mail_ind == false)
						return 0;
					return 1;
				}
			}
			/// <summary>
			/// the label_salutation property
			/// </summary>
			private string _label_salutation = null;
			[DataMember(Name="LabelSalutation"),
			 DBColumn("label_salutation"),
			 WebApiNotExposed]
			public string label_salutation
			{
				get { return _label_salutation; }
				set { MakeDirty(); _label_salutation = value; }
			}

			/// <summary>
			/// the formal_salutation property
			/// </summary>
			private string _formal_salutation = null;
			[DataMember(Name="FormalSalutation"),
			 DBColumn("formal_salutation"),
			 WebApiNotExposed]
			public string formal_salutation
			{
				get { return _formal_salutation; }
				set { MakeDirty(); _formal_salutation = value; }
			}

			/// <summary>
			/// the household_salutation property
			/// </summary>
			private string _household_salutation = null;
			[DataMember(Name="HouseholdSalutation"),
			DBColumn("household_salutation"),
			WebApiNotExposed]
			public string household_salutation
			{
				get { return _household_salutation; }
				set { MakeDirty(); _household_salutation = value; }
			}

			/// <summary>
			/// the modified_date property overridden to MarkAsDirty on change
			/// </summary>
			[DataMember(Name="LastModifyDate"),
			 DBNotExposed]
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

			/// <summary>
			/// the primary_ind property
			/// </summary>
			[DataMember(Name="IsPrimary")]
			public bool? primary_ind { get; set; }

			/// <summary>
			/// the user_id property
			/// </summary>
			private int _user_id;
			[DataMember(Name="UserId"),
			 WebApiNotExposed,
			 DBNotExposed]
			public int user_id
			{
				get { return _user_id; }
				set { _user_id = value; }
			}

			/// <summary>
			/// the address_type_id property
			/// </summary>
			private int _address_type_id;
			[DataMember(Name="TypeId"),
			 DALColumn("address_type_id"),
			 WebApiNotExposed,
			 DBNotExposed]
			public int address_type_id
			{
				get { return _address_type_id; }
				set { MakeDirty(); _address_type_id = value; }
			}

			private List<AddressTypeLink> _addressTypeLinksToCreate = new List<AddressTypeLink>();
			///<summary>email addresses that are created should use this property</summary>
			[DALSubInfo(typeof(List<AddressTypeLink>)),
			 DataMember(Name="AddressTypeLink"),
			 WebApiNotExposed,
			 DBNotExposed(true)]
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

			private bool _runSilentlyFromInteg = false;
			[DBNotExposed, WebApiNotExposed]
			public bool RunSilentlyFromInteg
			{
				get { return _runSilentlyFromInteg; }
				set { _runSilentlyFromInteg = value; }
			}


			protected override int CreateObject(int loggedInUserId)
			{
				// Get the list of address and address type links in xml format
				// we will use this when we call the db to create the address object
				string xml = GenerateAddressIndexXML();

				// if there are no address type's associated with the addresss then throw an exception
				if (String.IsNullOrEmpty(xml))
					throw new nBlExceptions.cBLException("Invalid Address Type(s).", nBlExceptions.ExceptionCode.INVALID_OBJ_MEMBER);

				// logged in user must be have access to user_id to add addresses
				CheckEditAccessSecurity(loggedInUserId, user_id, (int)school_id);

				address_id = ((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider((int)school_id)).AddressAdd(loggedInUserId, this, xml);

				return address_id;
			}

			/// <summary>
			/// Updates the object in the database via the DAL.
			/// </summary>
			/// <returns>
			///	<para>Type: <see cref="int" /></para>
			///	<para>The id of the updated item.</para>
			/// </returns>
			protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
			{
				if (user_id <= 0)
					throw new nBlExceptions.cBLException("Null UserId.", nBlExceptions.ExceptionCode.INVALID_OBJ_MEMBER);

				// logged in user must be have access to user_id to edit addresses
				CheckEditAccessSecurity(loggedInUserId, user_id, (int)school_id);

				((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider((int)school_id)).AddressUpdate(loggedInUserId, this);
				return address_id;
			}
			protected override int UpdateObject(int loggedInUserId)
			{
				return UpdateObject(loggedInUserId, null);
			}

			private void CommonValidation()
			{
				if (addressline1 == null)
					throw new nBlExceptions.cBLException("Address Line 1 required.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);

				ValidCountryProvince();
			}

			protected override void NewRecordValidation(int schoolId, int loggedInUserId)
			{
				if (user_id <= 0)
					throw new nBlExceptions.cBLException("User ID is required and must be greater than zero.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);

				// Validate the addressTypeLinks
				AddressTypeLink.NewAddressTypeLinksValidation(schoolId, loggedInUserId, user_id, address_type_links_to_create);

				CommonValidation();
			}

			protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
			{
				if (address_id < 1)
					throw new nBlExceptions.cBLException("Address ID must be greater than zero.", nBlExceptions.ExceptionCode.INVALID_OBJ_ID);

				CommonValidation();
			}
			#region valid country
			public void ValidCountryProvince(bool runSilently)
			{
				Country c = null;
				if (!String.IsNullOrEmpty(country))
				{
					foreach (Country cty in CountryGet())
					{
						if (cty.country_name == country || cty.country_code == country)
						{
							c = cty;
							break;
						}
					}
					if (c == null)
						if (runSilently || this.RunSilentlyFromInteg)
							country = string.Empty;
						else
							throw new nBlExceptions.cBLException("Invalid country entered: " + country, nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);
				}

				if (c != null) {
					string prov = "";
					// if the selected country is US then use the state_short prop to validate else use the province
					if (c.country_name == "United States")
					{
						prov = state_short;
						province = String.Empty;
					}
					else
					{
						prov = province;
						state_short = String.Empty;
					}

					bool validState = true;
					if (!String.IsNullOrEmpty(prov)) {
						foreach (StateProvince sp in StateProvinceGet(c.country_code)) {
                            
							if (sp.state_province_code == prov || sp.state_province_name == prov)
							{
								validState = true;
								break;
							}
							else
								validState = false;
						}
						if (!validState) {
							if (runSilently || this.RunSilentlyFromInteg)
							{
								province = string.Empty;
								state_short = string.Empty;
							}
							else
								throw new nBlExceptions.cBLException("Invalid province entered: " + prov, nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);
						}
					}
				}
				if (!string.IsNullOrEmpty(state_short) && !string.IsNullOrEmpty(province))
				{
					province = string.Empty;
				}
			} 

			private void ValidCountryProvince()
			{
				ValidCountryProvince(false);
			}
			#endregion
			#region helper functions
			private List<Country> CountryGet()
			{
				return cCBO.FillList<Country>(((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider((int)_school_id)).CountryGet());
			}
			private List<StateProvince> StateProvinceGet(string countryCode)
			{
				return cCBO.FillList<StateProvince>(((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider((int)_school_id)).StateProvinceGet(countryCode));
			}
			private string GenerateAddressIndexXML()
			{
				StringBuilder sb = new StringBuilder();
				bool primaryAdded = false;

				XmlWriterSettings settings = new XmlWriterSettings();
				settings.CheckCharacters = true;
				settings.CloseOutput = true;
				settings.OmitXmlDeclaration = true;
				using (XmlWriter writer = XmlWriter.Create(sb,settings))
				{
					writer.WriteStartDocument();
					writer.WriteStartElement("AddressIndex");
					foreach (AddressTypeLink ad in this.address_type_links_to_create)
					{
						if (ad.primary_ind == null)
							ad.primary_ind = false;

						if ((bool)ad.primary_ind)
						{
							if (primaryAdded)
								throw new nBlExceptions.cBLException("Multiple addressTypeLink objects marked as primary.", nBlExceptions.ExceptionCode.INVALID_OBJ_MEMBER);
							primaryAdded = true;
						}

						writer.WriteStartElement("Data");
						writer.WriteAttributeString("user_id", ad.user_id.ToString());
						writer.WriteAttributeString("address_type_id", ad.address_type_id.ToString());
						writer.WriteAttributeString("primary_ind", ad.primary_ind.ToString());
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
					writer.WriteEndDocument();
					writer.Close();
				}
				return sb.ToString();
			}
			#endregion
			#region create empty
			public static Address CreateEmpty()
			{
				Address address = new Address();
				address.NotLoadedFromDb();
				return address;
			}
			#endregion

			#region static methods
			public static Address AddressGet(int schoolId, int loggedInUserId, int? userId, int AddressID, clEnum.cEnum.eTypeOfPermission ePermission)
			{
				if (AddressID < 1)
					throw new nBlExceptions.cBLException("Address ID must be not null and greater than zero.", nBlExceptions.ExceptionCode.INVALID_OBJ_ID);

				Address address = cCBO.FillType<Address>(((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressGet(AddressID));

				// user must be part of the query to check view access to address
				if (ePermission == clEnum.cEnum.eTypeOfPermission.richProfileOnly)
				{
					if (userId == null && address != null)
						userId = address.user_id;
					if (userId == null || userId <= 0)
						throw new nBlExceptions.cBLException("userId must be not null and greater than zero.", nBlExceptions.ExceptionCode.INVALID_OBJ_ID);
					address = CheckViewAccessSecurity(address, loggedInUserId, (int)userId, schoolId);
				}

				if (address != null)
					address.address_id = AddressID;
				return address;
			}
			public static List<Address> AddressGetUserID(int schoolId, int loggedInUserId, int UserID, clEnum.cEnum.eTypeOfPermission ePermissions, int? addressId)
			{
				if (loggedInUserId < 1)
					throw new nBlExceptions.cBLException("Not Logged in.", nBlExceptions.ExceptionCode.INVALID_OBJ_ID);
				if (UserID < 1)
					throw new nBlExceptions.cBLException("User ID must be not null and greater than zero.", nBlExceptions.ExceptionCode.INVALID_OBJ_ID);

				List<Address> addrColl = null;
				using (DataTable datatable = new DataTable())
				{
					using (IDataReader dr = ((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressPlusTypeGetByUser(UserID, loggedInUserId, addressId))
					{
						if (dr != null)
							datatable.Load(dr);
					}

					// take the table and stuff it in sorted by the address ID and then the address type ID
					addrColl = cCBO.FillList<Address>(datatable.CreateDataReader(), false);

					int previousAddressId = -1;
					int previousAddressTypedId = -1;
					int previousSharedId = -1;

					AddressTypeLink atl = null;
					// now add inthe AddressTypeLinks
					foreach (Address a in addrColl)
					{
						// look for rows with same address ID (1:1 for users and addresses)
						foreach (DataRow r in datatable.Rows)
						{
							if ((int)r["id"] == a.address_id && (int)r["address_type_id"] == a.address_type_id)
							{
								// add a new address type to the address (when the ID's used to differ)
								if ((int)r["id"] != previousAddressId || (int)r["address_type_id"] != previousAddressTypedId)
								{
									atl = new AddressTypeLink();
									atl.user_id = UserID;
									atl.address_type_id = a.address_type_id;
									atl.address_type = r["address_type"].ToString();
									a.address_type_links_to_create.Add(atl);
								}
								// if the address type has changed and there is a shared user for that address than add the shared user else continue
								if (!String.IsNullOrEmpty(r["shared_user_id"].ToString()) && UserID != (int)r["shared_user_id"])
								{
									// multiple addresses can be shared IE email + home with roomate.
									if ((int)r["address_type_id"] != previousAddressTypedId ||
										previousAddressId != (int)r["id"] ||
										previousSharedId != (int)r["shared_user_id"])
									{
										atl = new AddressTypeLink();
										atl.user_id = (int)r["shared_user_id"];
										atl.address_type = r["shared_address_type"].ToString();
										atl.address_type_id = (int)r["address_type_id"];
										atl.Shared = Convert.ToBoolean(r["shared"]);
										atl.DisplayShared = Convert.ToBoolean(r["display_shared"]);
										atl.SharedUser = r["shared_user"].ToString();
										atl.SharedRelationShip = r["shared_relationship"].ToString();
										a.address_type_links_to_create.Add(atl);
									}
									else
									{
										if (atl != null && Convert.ToBoolean(r["display_shared"]))
											atl.DisplayShared = true;
									}
								}
							}
							previousAddressId = (int)r["id"];
							previousAddressTypedId = (int)r["address_type_id"];
							previousSharedId = r["shared_user_id"] != DBNull.Value ? Convert.ToInt32(r["shared_user_id"]) : -1;
						}
					}

					previousAddressId = -1;
					previousAddressTypedId = -1;

					// now merge the collection and remove any duplicated addresses and address types (this was originally done with an oracle merge all)
					// we now need to remove any duplicated addresses and address types!!!
					cList<Address> tmpAddrColl = new cList<Address>();
					foreach (Address a in addrColl)
					{
						// if the address Id or the address type Id are different then this is a unique address so add it
						if (a.address_id != previousAddressId || previousAddressTypedId != a.address_type_id)
						{
							// match the school ID and the userID or else the display will be broken.  make sure that everyone knows
							// that the user_id may not be changed after retrieval
							a.school_id = schoolId;
							a.user_id = UserID;

							// add unique addresses and record the ID's for matching next loop
							tmpAddrColl.Add(a);
							previousAddressId = a.address_id;
							previousAddressTypedId = a.address_type_id;
						}
					}
					// lastly check the view security and return the data
					if (ePermissions == clEnum.cEnum.eTypeOfPermission.richProfileOnly)
						addrColl = CheckViewAccessSecurity(tmpAddrColl, loggedInUserId, UserID, schoolId);
					else
						addrColl = tmpAddrColl;
				}

				return addrColl;
			}

			/// <summary>
			/// Retreives a fully populated collection of Address objects from the database.
			/// <para>USES:  Need a list of all available address types (user does not know them all yet and they are configurable, etc...)</para>
			/// </summary>
			/// <returns>
			/// All existing objects of this type in the database.
			/// </returns>
			[Obsolete("Use AddressType.GetTypes")]
			public static List<AddressType> AddressTypeGet(int schoolId)
			{
				List<AddressType> typeColl = cCBO.FillList<AddressType>(((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressTypeGet());
				return typeColl;
			}

			/// <summary>
			/// Get the count of users associated with the provided family (address) ID
			/// </summary>
			/// <param name="schoolId"></param>
			/// <param name="AddressId"></param>
			/// <returns></returns>
			public static int AddressSharedCount(int schoolId, int AddressId)
			{
				return ((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressSharedCount(AddressId);
			}
			#region valid country
			private static bool ValidCountryProvince(int schoolId, IAddress address)
			{
				Country c = null;
				if (!String.IsNullOrEmpty(address.country))
				{
					foreach (Country cty in CountryGet(schoolId))
					{
						if (cty.country_name == address.country)
						{
							c = cty;
							break;
						}
					}
					if (c == null)
						throw new nBlExceptions.cBLException("Invalid country entered.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);
				}

				if (c != null)
				{
					string prov = "";
					// if the selected country is US then use the state_short prop to validate else use the province
					bool useSsp = false;
					if (c.country_name == "United States")
					{
						prov = address.state_short;
						useSsp = true;
					}
					else 
						prov = address.province;

					bool validState = true;
					if (!String.IsNullOrEmpty(prov))
					{
						foreach (StateProvince sp in StateProvinceGet(schoolId, c.country_code))
						{
							if (useSsp)
							{
								if (sp.state_province_code == prov)
								{
									validState = true;
									break;
								}
								else
									validState = false;
							}
							else
							{
								if (sp.state_province_name == prov)
								{
									validState = true;
									break;
								}
								else
									validState = false;
							}
						}
						if (!validState)
							throw new nBlExceptions.cBLException("Invalid province entered.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);
					}
				}
				return true;
			}
			#endregion
			/// <summary>
			/// Deletes an address type (and possibly the address too) from the database
			/// </summary>
			/// <param name="schoolId">id of current school database</param>
			/// <param name="loggedInUserId">id of currently logged in user (role based security)</param>
			/// <param name="UserId">the user to delete the address and typeId for (if mode is RemoveForThisUserOnly this id will be used as the address search criteria)</param>
			/// <param name="AddressId">the id of the address to delete (the type is taken from the address type ID obtained from show profile call as it contains the type that was used to get this address)</param>
			/// <param name="AddressTypeId">the type of address that is being deleted</param>
			/// <param name="deleteMode">define how much to remove</param>
			public static void AddressDelete(int schoolId, int loggedInUserId, int UserId, int AddressId, int AddressTypeId, clEnum.cEnum.DeleteMode deleteMode)
			{
				if (AddressId < 1)
					throw new nBlExceptions.cBLException("Address ID must be not null and greater than zero.", nBlExceptions.ExceptionCode.INVALID_OBJ_ID);

				// if the shared count is 1 then then delete mode may only be RemoveForAllUsers
				int shared = AddressSharedCount(schoolId, AddressId);
				if (shared == 1)
					deleteMode = clEnum.cEnum.DeleteMode.RemoveForAllUsers;

				// need UserId to tell who we are checking edit access to.
				if (deleteMode == clEnum.cEnum.DeleteMode.RemoveForThisUserOnly)
					if (AddressTypeId < 1 || UserId < 1)
						throw new nBlExceptions.cBLException("addressTypeId and userId are required for DeleteMode.RemoveForThisUserOnly.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);

				// check security
				CheckDeleteOrShareAccessSecurity(loggedInUserId, UserId, schoolId, AddressTypeId, deleteMode);

				((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressDelete(loggedInUserId, UserId, AddressId, AddressTypeId, (int)deleteMode);
			}

			/// <summary>
			/// Add a new address type (links UserId to AddressId) by associated the address to the provide user with the addressType admin provided
			/// </summary>
			/// <param name="schoolId">id of current school database</param>
			/// <param name="loggedInUserId">id of currently logged in user (role based security)</param>
			/// <param name="addressLink">information to add</param>
			public static void AddressIndexAdd(int schoolId, int loggedInUserId, IAddressTypeLink addressLink)
			{
				if (addressLink.user_id == null || addressLink.user_id < 1)
					throw new nBlExceptions.cBLException("addressLink.user_id must be not null and greater than zero.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);
				if (addressLink.address_id == null || addressLink.address_id < 1)
					throw new nBlExceptions.cBLException("addressLink.address_id must be not null and greater than zero.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);
				if (addressLink.address_type_id == null || addressLink.address_type_id < 1)
					throw new nBlExceptions.cBLException("addressLink.address_type_id must be not null and greater than zero.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);

				if (addressLink.primary_ind == null)
					addressLink.primary_ind = false;


				// rats!  we don't do any server side business validation, now we need to make sure the user doesn't already have an address of this type (no mulitple addresses per type)
				List<AddressTypeLink> atL = AddressTypeLink.AddressTypeLinkGet(schoolId, (int)addressLink.user_id, (int)addressLink.address_type_id, cNull.NullInteger);
				if (atL.Count > 0)
					throw new nBlExceptions.cBLException("addressLink.address_type_id.  User " + addressLink.user_id + " already has an address of type " + atL[0].address_type, nBlExceptions.ExceptionCode.INVALID_OBJ_MEMBER);

				// check security
				CheckDeleteOrShareAccessSecurity(loggedInUserId, (int)addressLink.user_id, schoolId, (int)addressLink.address_type_id, clEnum.cEnum.DeleteMode.RemoveForAllUsers);

				((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressIndexAdd(loggedInUserId, addressLink);
			}

			/// <summary>
			/// Marks an address as shared meaning that it is associatied with more than one user ID
			/// </summary>
			public static int AddressCopyShare(int schoolId, int loggedInUserId, int userId, int addressId, int addressTypeId, int copyShare)
			{
				if (userId < 1)
					throw new nBlExceptions.cBLException("userId must be not null and greater than zero.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);
				if (addressId < 1)
					throw new nBlExceptions.cBLException("addressId must be not null and greater than zero.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);
				if (addressTypeId < 1)
					throw new nBlExceptions.cBLException("addressTypeId must be not null and greater than zero.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);

				CheckDeleteOrShareAccessSecurity(loggedInUserId, userId, schoolId, addressTypeId, clEnum.cEnum.DeleteMode.RemoveForAllUsers);

				int retu = ((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressCopyShare(loggedInUserId, userId, addressId, addressTypeId, copyShare);
				return retu;
			}

			/// <summary>
			/// Remove an address type association with respect to user ID
			/// </summary>
			/// <param name="schoolId">id of current school database</param>
			/// <param name="UserId">user ID part of the association</param>
			/// <param name="addressId">address ID part of the association</param>
			public static void AddressIndexDelete(int schoolId, int UserId, int addressId, int addressTypeId)
			{
				if (UserId < 1)
					throw new nBlExceptions.cBLException("userId must be not null and greater than zero.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);
				if (addressId < 1)
					throw new nBlExceptions.cBLException("addressId must be not null and greater than zero.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);
				if (addressTypeId < 1)
					throw new nBlExceptions.cBLException("addressTypeId must be not null and greater than zero.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);

				((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressIndexDelete(UserId, addressId, addressTypeId);
			}

			public static cList<Country> CountryGet(int schoolId)
			{
				return cCBO.FillList<Country>(((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).CountryGet());
			}
			public static cList<StateProvince> StateProvinceGet(int schoolId, string countryCode)
			{
				return cCBO.FillList<StateProvince>(((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).StateProvinceGet(countryCode));
			}
			private static string GenerateAddressIndexXML(int schoolId, int user_id, List<IAddressTypeLink> atColl)
			{
				StringBuilder sb = new StringBuilder();
				bool primaryAdded = false;

				// disallow duplicate address type XREFS, we need to prevent this on the mid tier, DB schema does not
				List<AddressTypeLink> atLinks = AddressTypeLink.AddressTypeLinkGet(schoolId, user_id, cNull.NullInteger, cNull.NullInteger);
				foreach (AddressTypeLink atl in atLinks)
					foreach (IAddressTypeLink typeAdd in atColl)
						if ((int)atl.address_type_id == (int)typeAdd.address_type_id)
							throw new nBlExceptions.cBLException(string.Format("User {0} already has an address type of {1} ({2}).", user_id, atl.address_type, atl.address_type_id), nBlExceptions.ExceptionCode.INVALID_OBJ_MEMBER);

				XmlWriterSettings settings = new XmlWriterSettings();
				settings.CheckCharacters = true;
				settings.CloseOutput = true;
				settings.OmitXmlDeclaration = true;
				using (XmlWriter writer = XmlWriter.Create(sb, settings))
				{
					writer.WriteStartDocument();
					writer.WriteStartElement("AddressIndex");
					foreach (IAddressTypeLink ad in atColl)
					{
						if (ad.primary_ind == null)
							ad.primary_ind = false;

						if ((bool)ad.primary_ind)
						{
							if (primaryAdded)
								throw new nBlExceptions.cBLException("Multiple addressTypeLink objects marked as primary.", nBlExceptions.ExceptionCode.INVALID_OBJ_MEMBER);
							primaryAdded = true;
						}

						writer.WriteStartElement("Data");
						writer.WriteAttributeString("user_id", ad.user_id.ToString());
						writer.WriteAttributeString("address_type_id", ad.address_type_id.ToString());
						writer.WriteAttributeString("primary_ind", ad.primary_ind.ToString());
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
					writer.WriteEndDocument();
					writer.Close();
				}
				return sb.ToString();
			}

			private static bool UsePublishFields = true;
			[ThreadStatic]
			private static bool IsAdmin;
			private static cList<Address> CheckViewAccessSecurity(List<Address> addressList, int userId, int viewUserId, int schoolId)
			{
				cList<Address> colleln = new cList<Address>();
				foreach (Address address in addressList)
				{
					Address addr = CheckViewAccessSecurity(address, userId, viewUserId, schoolId);
					if (addr != null)
						colleln.Add(addr);
				}
				return colleln;
			}
			/// <summary>
			/// checks the passed profile of user to see what fields logged in user has access to.  tweaks the view based
			/// on those fields accordingly (all schools)
			/// </summary>
			private static Address CheckViewAccessSecurity(Address addressObj, int userId, int viewUserId, int schoolId)
			{
				// some DB commands will return null (DB logic will supress recordsets of this type for logged in user.
				if (addressObj == null)
					return null;

				FieldAccess access = new FieldAccess();
				access.GetProfileFields(userId, viewUserId, schoolId);
				access.GetPublishFields(userId, viewUserId, schoolId);
				IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

				// check each type for addresses to which user has NOT access
				if (addressObj.address_type_links_to_create == null || addressObj.address_type_links_to_create.Count < 1)
					return null;
				if (!CheckAddressLabel(addressObj.address_type_links_to_create[0].address_type, access))
					return null;

				#region check the address line 1
				{
					if (!CheckAccess(addressObj.address_type_links_to_create[0].address_type, FieldAccess.AddressFields.line1, access))
						addressObj.addressline1 = null;
				}
				#endregion

				#region check addressline2
				{
					if (!CheckAccess(addressObj.address_type_links_to_create[0].address_type, FieldAccess.AddressFields.line2, access))
						addressObj.addressline2 = null;
				}
				#endregion

				#region check addressline3
				{
					if (!CheckAccess(addressObj.address_type_links_to_create[0].address_type, FieldAccess.AddressFields.line3, access))
						addressObj.addressline3 = null;
				}
				#endregion

				#region check city
				{
					if (!CheckAccess(addressObj.address_type_links_to_create[0].address_type, FieldAccess.AddressFields.city, access))
						addressObj.city = null;
				}
				#endregion

				#region check province
				{
					if (!CheckAccess(addressObj.address_type_links_to_create[0].address_type, FieldAccess.AddressFields.province, access))
						addressObj.province = null;
				}
				#endregion

				#region check state short
				{
					if (!CheckAccess(addressObj.address_type_links_to_create[0].address_type, FieldAccess.AddressFields.state, access))
						addressObj.state_short = null;
				}
				#endregion

				#region check zip
				{
					if (!CheckAccess(addressObj.address_type_links_to_create[0].address_type, FieldAccess.AddressFields.zip, access))
						addressObj.zip = null;
				}
				#endregion

				#region check region
				{
					if (!CheckAccess(addressObj.address_type_links_to_create[0].address_type, FieldAccess.AddressFields.region, access))
						addressObj.region = null;
				}
				#endregion

				#region check country
				{
					if (!CheckAccess(addressObj.address_type_links_to_create[0].address_type, FieldAccess.AddressFields.country, access))
						addressObj.country = null;
				}
				#endregion

				#region check country
				{
					if (!CheckAccess(addressObj.address_type_links_to_create[0].address_type, FieldAccess.AddressFields.country, access))
						addressObj.country = null;
				}
				#endregion

				#region other fields
				if (!access.CheckViewAccess(FieldAccess.FieldList.mail_inc, UsePublishFields, IsAdmin))
					addressObj.mail_ind = null;
				if (!access.CheckViewAccess(FieldAccess.FieldList.preferred_address, UsePublishFields, IsAdmin))
					addressObj.primary_ind = null;

				foreach (AddressTypeLink atl in addressObj.address_type_links_to_create)
				{
					if (!IsAdmin && !atl.DisplayShared)
					{
						atl.SharedUser = null;
						atl.SharedRelationShip = null;
					}
				}
				#endregion
				return addressObj;
			}

			/// <summary>
			/// check the security for editing addresses (non-admin only) - make sure we can edit this type for the edit user
			/// </summary>
			/// <param name="schoolId">school database</param>
			/// <param name="userId">the currently logged in user id</param>
			/// <param name="editUserId">the user whose profile we are editing</param>
			private void CheckEditAccessSecurity(int userId, int editUserId, int schoolId)
			{
				if (userId != 100045) // means its not from integration
				{
                	// security only applies to non-admin
					FieldAccess access = new FieldAccess();
					access.GetProfileFields(userId, editUserId, schoolId);
					access.GetPublishFields(userId, editUserId, schoolId);
					IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

					if (!CheckTypeAccess(userId, schoolId, access, address_type_id, address_type_links_to_create))
						throw new nBlExceptions.cBLException("Address type not editable.", nBlExceptions.ExceptionCode.ACCESS_DENIED);

					// meh, to handle the asymetrical salutation profile fields, just delete the salutation if they supplied for defect 33281
					if (!IsAdmin && (!access.hasFieldViewAccess(FieldAccess.FieldList.label_salutation, FieldAccess.FieldAccessType.publish_or_profile) || !access.hasProfileFieldAccess(FieldAccess.FieldList.label_salutation)))
					{
						label_salutation = null;
						household_salutation = null;
						formal_salutation = null;
					}

					// The publish field is symetrical and NOT a security field
					if (!IsAdmin && (!access.hasFieldViewAccess(FieldAccess.FieldList.mail_inc, FieldAccess.FieldAccessType.publish_or_profile) || !access.hasProfileFieldAccess(FieldAccess.FieldList.mail_inc)))
						mail_ind = null;
				}
			}
			/// <summary>
			/// check the security for deleting addresses (non-admin only) - make sure we can delete this type for the delete user
			/// </summary>
			/// <param name="userId">the currently logged in user id</param>
			/// <param name="editUserId">the user whose profile we are deleting</param>
			/// <param name="schoolId">school database</param>
			/// <param name="addressTypeId">type of address to delete</param>
			/// <param name="deleteMode">determines, whether, once the address type is removed for this user, the address is completely deleted</param>
			private static void CheckDeleteOrShareAccessSecurity(int userId, int editUserId, int schoolId, int addressTypeId, clEnum.cEnum.DeleteMode deleteMode)
			{
				if (deleteMode == clEnum.cEnum.DeleteMode.RemoveForAllUsers && editUserId < 1)
					editUserId = userId;
				if (userId != 100045) // means its not from integration
				{
					// security only applies to non-admin
					FieldAccess access = new FieldAccess();
					access.GetProfileFields(userId, editUserId, schoolId);
					access.GetPublishFields(userId, editUserId, schoolId);
					IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

					if (!CheckTypeAccess(userId, schoolId, access, addressTypeId, null))
						throw new nBlExceptions.cBLException("Address type not editable.", nBlExceptions.ExceptionCode.ACCESS_DENIED);
				}
			}
			/// <summary>
			/// check that user has view access to this address type
			/// </summary>
			/// <param name="ati">address type</param>
			/// <param name="field">whether access to a user is allowed for this field</param>
			/// <param name="access">profile field access properties</param>
			/// <returns></returns>
			private static bool CheckAccess(string ati, FieldAccess.AddressFields field, FieldAccess access)
			{
				bool retu = false;
				// check the block of addresses associated with the address type first and the certain address type - they are the same in most cases
				retu = access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.block), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile) ||
					access.CheckViewAccess(FieldAccess.GetAddressField(ati, field), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile);
				return retu;
			}
			/// <summary>
			/// check that user has view access to this address type
			/// </summary>
			/// <param name="ati">address type</param>
			/// <param name="access">profile field access properties</param>
			/// <returns></returns>
			private static bool CheckAddressLabel(string ati, FieldAccess access)
			{
				bool retu = false;
				// check the block of addresses associated with the address type first and the certain address type - they are the same in most cases
				retu = access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.block), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile) ||
					access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.line1), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile) ||
					access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.line2), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile) ||
					access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.line3), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile) ||
					access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.city), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile) ||
					access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.state), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile) ||
					access.CheckViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.zip), UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile);
				return retu;
			}
			/// <summary>
			/// invokes the aquiring of an address type from a passed type or a passed ID.  We don't want any profile time hits for lookups
			/// so we keep a static reference here to address tpes in the address class
			/// </summary>
			private static string GetAddressType(int loggedInUserId, int schoolId, int addressTypeId, List<AddressTypeLink> addressTypeList)
			{
				string ati = null;
				if (addressTypeList != null && addressTypeList.Count > 0 && !String.IsNullOrEmpty(addressTypeList[0].address_type))
					ati = addressTypeList[0].address_type.ToString(System.Globalization.CultureInfo.InvariantCulture);
				else if (addressTypeId > 0)
				{
					List<AddressType> types = AddressType.GetTypes(schoolId, loggedInUserId);
					foreach (AddressType at in types)
						if (at.address_type_id == addressTypeId)
							ati = at.address_type;
				}
				else
					throw new nBlExceptions.cBLException("No address type specified.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);
				if (ati == null)
					throw new nBlExceptions.cBLException("Cannot find address type.", nBlExceptions.ExceptionCode.REQ_FIELD_MISSING);
				return ati;
			}
			/// <summary>
			/// private create address type security check method
			/// </summary>
			/// <param name="loggedInUserId">the currently logged in user id</param>
			/// <param name="schoolId">the school database</param>
			/// <param name="access">profile access object</param>
			/// <param name="addressTypeId">passed id or typeId object from Address class</param>
			/// <param name="addressTypeList">passed typeId object from Address class</param>
			/// <returns>true if user has access, false if user does not have access</returns>
			private static bool CheckTypeAccess(int loggedInUserId, int schoolId, FieldAccess access, int addressTypeId, List<AddressTypeLink> addressTypeList)
			{
				string ati = GetAddressType(loggedInUserId, schoolId, addressTypeId, addressTypeList);
				FieldAccess.FieldList flti = 0;
				// first try to get the block permission which, depending on the local configuration will allow posting to all address types in that category (email, address, phone)
				flti = FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.block);
				if (IsAdmin || access.hasProfileFieldAccess(flti) && access.CheckViewAccess(flti, UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile))
					return true;
				return false;
			}
			#endregion

			public class PublishedFieldsEnforcer : PublishedFieldsDataReader
			{
				private readonly FieldAccess _access;
				public PublishedFieldsEnforcer(IDataReader dataReader, FieldAccess access)
					: base(dataReader)
				{
					_access = access;
				}

				protected override bool IsFieldAllowed(string name)
				{
					if (!_drIsReallyOpen)
						return true;
					if (name.EndsWith("_salutation"))
						return _access.hasFieldViewAccess(FieldAccess.FieldList.label_salutation, FieldAccess.FieldAccessType.publish);

					if (name.Equals("id") || name.Equals("address_type_id") || name.Equals("address_type"))
						return true;

					string ati = GetAddressType();
					if (string.IsNullOrEmpty(ati))
						return false;

					if (_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.block), FieldAccess.FieldAccessType.publish))
						return true;

					return _access.hasFieldViewAccess(FieldAccess.GetAddressFieldFromString(ati, name), FieldAccess.FieldAccessType.publish);
				}

				protected override bool isRecordAllowed()
				{
					string ati = GetAddressType();
					if (string.IsNullOrEmpty(ati))
						return false;

					if (_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.block), FieldAccess.FieldAccessType.publish))
						return true;

					return (_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.city), FieldAccess.FieldAccessType.publish) ||
							_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.country), FieldAccess.FieldAccessType.publish) ||
							_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.line1), FieldAccess.FieldAccessType.publish) ||
							_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.line2), FieldAccess.FieldAccessType.publish) ||
							_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.line3), FieldAccess.FieldAccessType.publish) ||
							_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.province), FieldAccess.FieldAccessType.publish) ||
							_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.region), FieldAccess.FieldAccessType.publish) ||
							_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.state), FieldAccess.FieldAccessType.publish) ||
							_access.hasFieldViewAccess(FieldAccess.GetAddressField(ati, FieldAccess.AddressFields.zip), FieldAccess.FieldAccessType.publish)
							);
				}

				private string GetAddressType()
				{
					int atIdx;
					try
					{
						atIdx = _dr.GetOrdinal("address_type");
					}
					catch (ArgumentException)
					{
						return null;
					}
					catch (IndexOutOfRangeException)
					{
						return null;
					}
					string ati = _dr.GetString(atIdx);
					return ati;
				}
			}

			#region factory
			public class Factory : quateBex.nBusObjInterfaces.IBaseFactory<quateBex.nBusObjInterfaces.IBaseObj>
			{
				public quateBex.nBusObjInterfaces.IBaseObj getById(int SchoolId, int loggedInUserId, int objId, clEnum.cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
				{
					return Address.AddressGet(SchoolId, loggedInUserId, null, objId, ePermission);
				}

				public quateBex.nBusObjInterfaces.IBaseObj getById(int SchoolId, int loggedInUserId, object objId, clEnum.cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
				{
					throw new NotSupportedException();
				}
			}
			#endregion

			#region filters
			// need a filter to return only addresses that come with a matching relationship attached, all addresses in this database
			// from the integration partners will have a relationship (dduble phone or email or address <me>)
			public class ByType
			{
				private string _address_types = null;
				public ByType(string address_types)
				{
					_address_types = address_types;
				}
				public Predicate<Address> Only
				{
					get { return _Only; }
				}

				public bool _Only(Address addr)
				{
					bool found = false;
					found = addr.address_type_links_to_create.Exists(new AddressTypeLink.ByType(new string[] { _address_types }).Only);
					return found;
				}
				public Predicate<Address> Except
				{
					get { return _Except; }
				}

				public bool _Except(Address addr)
				{
					return !_Only(addr);
				}
			}
			public class ById
			{
				private int _address_id = 0;
				/// <summary>
				/// Filter relationship by the address link
				/// </summary>
				/// <param name="address_id"></param>
				public ById(int address_id)
				{
					_address_id = address_id;
				}
				public Predicate<Address> Only
				{
					get { return _Only; }
				}

				public bool _Only(Address link)
				{
					return (link.address_id == _address_id);
				}
				public Predicate<Address> Except
				{
					get { return _Except; }
				}

				public bool _Except(Address link)
				{
					return !_Only(link);
				}
			}
			#endregion
		}
	}
}
