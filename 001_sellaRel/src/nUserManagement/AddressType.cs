/*
 * Represents an address type row with its id, type name and primary flag, and lists every type the
 * school's provider returns. GetTypes passes the provider's reader to cCBO.FillList, which maps
 * the rows and closes the reader.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nAuthorization;
using quateBex.nBusObjInterfaces.nUserManagement;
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

	using System.Runtime.Serialization;
	
	[DataContract(Namespace="")]
	public class AddressType : BaseObj, quateBex.nBusObjInterfaces.nUserManagement.IAddressType {
		/// <summary>
		/// The id is stored in internal_id, and a missing id reads as 0.
		/// </summary>
		[DataMember(Name="TypeId")]
		public int address_type_id { get { return this.internal_id ?? 0; } set { this.internal_id = value; } }

		[DBNotExposed]
		[DataMember(Name="Type")]
		public string address_type { get; set; }

		[DataMember(Name="IsPrimary")]
		public bool primary_ind { get; set; }

		public static System.Collections.Generic.List<AddressType> GetTypes(int schoolId, int loggedInUserId) {
			IDataReader dr = (IDataReader)((IDbDataProviderForAddress)DbProviderFactory.GetDbProvider(schoolId)).AddressTypeGet();
			return cCBO.FillList<AddressType>(dr);
		}


	    // Members that only AddressType.2.cs had (that copy stays out of the build).
        public AddressType()
        {
        }
	}
}
