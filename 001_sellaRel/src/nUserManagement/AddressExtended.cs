/*
 * Extends Address with the address type name and a shared flag, both read from a provider query by
 * user or by address id. For view permission, the reader is wrapped in
 * Address.PublishedFieldsEnforcer, built from the fields the target user has published to the
 * caller, and cCBO reads the rows through that wrapper; other permissions read the provider's rows
 * directly. In the by-user list, only the first of each run of equal address_id values is kept.
 * The nested Factory lets code that cannot reference this class load one address by id.
 */
#pragma warning disable 1591

namespace sellaRel.nUserManagement {
	using System;
	using System.Collections.Generic;
	using System.Data;
	using quateBex;
	using quateBex.nBusObjInterfaces;
	using quateBex.nDalInterfaces;

	using clEnum;
	
	using sellaRel;
	using sellaRel.nBlExceptions;

	using System.Data.SqlClient;
	using System.Xml.XPath;
	using System.Xml.Serialization;
	using System.Runtime.Serialization;
	
	[DataContract]
	public class AddressExtended : Address {

		private string _address_type;

		[DataMember(Name = "address_type")]
		public string address_type { get { return this._address_type; } set { this._address_type = value; } }

		private bool _shared_ind;
        /// <summary>
        /// DALColumn maps this property to the column named shared rather than shared_ind.
        /// </summary>
        [DALColumn("shared")]
        [WebApiNotExposed]
		[DataMember]
		public bool shared_ind { get { return _shared_ind; } set { this._shared_ind = value; } }

        public AddressExtended() : base() { }

		protected override int CreateObject(int loggedInUserId) {
			// As a convenience to the UI layer, have Address.Create index the 
			// Address (in the IDC field_user_x_address_index) if Address.User_ID is supplied.
			base.UpdateObject(loggedInUserId, null);
			return this.address_id;
		}
		protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate) {
			// As a convenience to the UI layer, have Address.Update index the 
			// Address (in the IDC field_user_x_address_index) if Address.User_ID is supplied.
			base.UpdateObject(loggedInUserId, null);
			return this.address_id;
		}


        /// <summary>
        /// Requires a logged-in caller and a positive userId. FillList closes the reader it is
        /// given, and in the view branch the using block also disposes the enforcer.
        /// </summary>
        public static cList<AddressExtended> AddressPlusTypeGetByUser(int schoolId, int loggedInUserId, int userId, cEnum.eTypeOfPermission ePermission) {
            if (loggedInUserId < 1) {
                throw new cBLException("Not Logged in.", ExceptionCode.NotLoggedIn);
            }
            if (userId < 1) {
                throw new cBLException("User ID must be greater than zero.", ExceptionCode.NotLoggedIn);
            }

            IDataReader dr;
            cList<AddressExtended> list;
            if (ePermission == cEnum.eTypeOfPermission.view) {
                PublishedFieldsHelper permissions = new PublishedFieldsHelper(schoolId);
                nAuthorization.FieldAccess fa = permissions.GetPublishedFields(loggedInUserId, userId);
                IDataReader dr1 = ((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressPlusTypeGetByUser(userId, loggedInUserId, null);
                using (IDataReader dr2 = new Address.PublishedFieldsEnforcer(dr1, fa)) {
                    list = cCBO.FillList<AddressExtended>(dr2);
                }
            } else {
                dr = (IDataReader)((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressPlusTypeGetByUser(userId, loggedInUserId, null);
                list = cCBO.FillList<AddressExtended>(dr);
            }

            // Need to remove duplicates
            int maData = -1;
            cList<AddressExtended> listData = new cList<AddressExtended>();
            foreach (AddressExtended address in list) {
                if (address.address_id != maData) {
                    address.school_id = schoolId;
                    address.user_id = userId;
                    listData.Add(address);
                    maData = address.address_id;
                }
            }

            return listData;
        }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
		public static AddressExtended AddressPlusTypeGet(int schoolId, int loggedInUserId, int AddressID, cEnum.eTypeOfPermission ePermission) {

			if (AddressID < 1){ throw new cBLException("Address ID must be not null and greater than zero.", ExceptionCode.NotLoggedIn); }

            IDataReader dr;
            if (ePermission == cEnum.eTypeOfPermission.view) {
                IDataReader drAddressFirst = ((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressPlusTypeGet(AddressID);
                AddressExtended a = cCBO.FillType<AddressExtended>(drAddressFirst);
                if (a.user_id <= 0) { throw new cBLException("Address has no owner", ExceptionCode.NotLoggedIn); }

                int userId = a.user_id;
                PublishedFieldsHelper permissions = new PublishedFieldsHelper(schoolId);
                nAuthorization.FieldAccess fa = permissions.GetPublishedFields(loggedInUserId, userId);
                using (IDataReader dr1 = ((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressPlusTypeGet(AddressID)) {
                    dr = new Address.PublishedFieldsEnforcer(dr1, fa);
                    return cCBO.FillType<AddressExtended>(dr);
                }
            } else {
                dr = (IDataReader)((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressPlusTypeGet(AddressID);
            }

			return cCBO.FillType<AddressExtended>(dr);
		}

		#region Inner class: Factory
		/// <summary>
		///	For when different sellaRel classes need to refer to this class
		///		(especially classes like cBase that cannot refer to this class directly 
		///		because doing so would result in a circular reference).
		/// </summary>
		public class Factory : quateBex.nBusObjInterfaces.IBaseFactory<IBaseObj> {
			#region IBaseFactory Members
			/// <summary>
			/// Forwards to AddressPlusTypeGet, passing the permission through.
			/// </summary>
			public IBaseObj getById(int SchoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties) {
				return AddressExtended.AddressPlusTypeGet(SchoolId, loggedInUserId, objId, ePermission);
			}
			/// <summary>
			/// Only integer ids are supported.
			/// </summary>
			public IBaseObj getById(int SchoolId, int loggedInUserId, object objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties) {
				throw new NotSupportedException();
			}
			#endregion
		}
		#endregion
	}
}
