/*
 * Lists, saves and deletes contract types. Saving stamps the logged-in user as last modifier
 * before calling the provider. The comma-separated school years stored with a type are exposed to
 * clients as an array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nEnrollmentContract;

namespace sellaRel.nEnrollmentContract {
	#region ContractType
	[DataContract]
	public class ContractType : BaseObj, IContractType {
		[DataMember][DALColumn("contract_type_id")]
		public int? ContractTypeId { get; set; }
		[DataMember][DALColumn("category_id")]
		public int? CategoryId { get; set; }
		/// <summary>
		/// Name has no column mapping attribute, unlike the other stored fields.
		/// </summary>
		[DataMember]
		public string Name { get; set; }
		[DataMember][DALColumn("active_ind")]
		public bool? Active { get; set; }
		[DataMember][DALColumn("description")]
		public string Type { get; set; }
		[DataMember][DALColumn("in_use")]
		public bool InUse { get; set; }
		[DALColumn("related_school_years")]
		public string RelatedSchoolYears { get; set; }
		[DataMember]
		public string[] SchoolYears {
			// A null value gives an empty array, "A,B" gives ["A","B"], and an empty string gives
			// one empty entry.
			get {
				string[] result = new string[]{};
				if (this.RelatedSchoolYears != null) {
					result = this.RelatedSchoolYears.Split(',');
				}
				return result;
			}
		}

		public static List<ContractType> ContractTypeGet(
				int schoolId,
				int loggedInUserId,
				int? Id,
				bool? Active) {
			var conn = DbProviderFactory.GetDbProvider(schoolId);
			var auths = cCBO.FillList<ContractType>(
					((IDbDataProviderForEnrollmentContract)conn)
						.ContractTypeGet(Id, Active));
			return auths;
		}

		#region crud method overrides
		protected override int CreateObject(int loggedInUserId) {
			this.last_modify_user_id = loggedInUserId;
			// The id the provider returns is stored, so the same object can be updated next.
			this.ContractTypeId = ((IDbDataProviderForEnrollmentContract)DbProviderFactory
					.GetDbProvider(this.school_id.Value))
					.ContractTypeSave(this);
			return this.ContractTypeId.Value;
		}

		protected override int UpdateObject(int loggedInUserId) {
			this.last_modify_user_id = loggedInUserId;
			((IDbDataProviderForEnrollmentContract)DbProviderFactory
					.GetDbProvider(this.school_id.Value))
					.ContractTypeSave(this);
			// The save result is ignored here; ContractTypeId must already be set, or reading its
			// Value throws.
			return this.ContractTypeId.Value;
		}

		/// <summary>
		/// A static delete by id, separate from the instance overrides, so only the id is needed.
		/// </summary>
		public static void DeleteContractType(
				int schoolId,
				int loggedInUserId,
				int contractTypeId) {
			var conn = DbProviderFactory.GetDbProvider(schoolId);
			((IDbDataProviderForEnrollmentContract)conn)
					.ContractTypeDelete(contractTypeId);
		}

		#endregion
	}
	#endregion
}
