/*
 * Loads the signature blocks for one contract, identified by form and key, and saves a parent's
 * signature on it. Saving is allowed only when the logged-in user is the signature's own UserId.
 * Otherwise a security exception is thrown before the database is reached.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using quateBex.nDalInterfaces;

namespace sellaRel.nEnrollmentContract {
	#region ContractSignature
	/// <summary>
	/// The empty namespace keeps serialized elements free of a data contract namespace.
	/// </summary>
	[DataContract(Namespace = "")]
	public class ContractSignature : BaseObj, IContractSignature {
		[DataMember][DALColumn("si_adm_contract_signature_id")]
		public int? ContractSignatureId { get; set; }
		[DataMember][DALColumn("key_id")]
		public int KeyId { get; set; }
		[DataMember][DALColumn("user_id")]
		public int UserId { get; set; }
		[DataMember][DALColumn("oa_application_form_id")]
		public int ApplicationFormId { get; set; }
		[DataMember][DALColumn("signed_text")]
		public string SignedText { get; set; }
		[DataMember][DALColumn("signed_date")]
		public DateTime SignedDate { get; set; }
		[DataMember][DALColumn("firstname")]
		public string FirstName { get; set; }
		[DataMember][DALColumn("lastname")]
		public string LastName { get; set; }
		[DataMember][DALColumn("middlename")]
		public string MiddleName { get; set; }
		[DataMember][DALColumn("prefix")]
		public string Prefix { get; set; }
		[DataMember][DALColumn("suffix")]
		public string Suffix { get; set; }
		[DataMember][DALColumn("accepted_ind")]
		public bool IsAccepted { get; set; }
		[DataMember]
		public bool IsSigned {
			get {
				// A signature counts as signed only with both a saved row and acceptance. An
				// accepted block without an id, or a saved but unaccepted one, is unsigned.
				return this.ContractSignatureId != null & this.IsAccepted;
			}
		}
		[DataMember][DALColumn("rel_id")]
		public int RelId { get; set; }
		[DataMember][DALColumn("oa_block_id")]
		public int BlockId { get; set; }
		[DataMember][DALColumn("signature_label")]
		public string SignatureLabel { get; set; }
		[DataMember][DALColumn("date_label")]
		public string DateLabel { get; set; }

		/// <summary>
		/// Maps the provider's rows for the form and key onto signatures. loggedInUserId is not
		/// used, so no ownership check applies when reading.
		/// </summary>
		public static List<ContractSignature> ContractSignaturesRenderGet(
				int schoolId,
				int loggedInUserId,
				int applicationFormId,
				int keyId) {
			var conn = DbProviderFactory.GetDbProvider(schoolId);
			var sigs = cCBO.FillList<ContractSignature>(
					((IDbDataProviderForEnrollmentContract)conn)
						.ContractSignaturesRenderGet(
						applicationFormId,
						keyId));
			return sigs;
		}

		#region crud method overrides
		protected override int CreateObject(int loggedInUserId) {
			// The id comparison blocks saving a signature for another user; school_id must also
			// have a value.
			if (loggedInUserId == this.UserId) {
				int id = ((IDbDataProviderForEnrollmentContract)DbProviderFactory
						.GetDbProvider(this.school_id.Value))
					.ContractSignatureSave(this);
				// Storing the new id makes IsSigned true once IsAccepted is also set.
				this.ContractSignatureId = id;
				return id;
			} else {
				throw new cBLException(
					"Signature does not match the current user",
						ExceptionCode.SecurityException);
			}
		}

		protected override int UpdateObject(int loggedInUserId) {
			if (loggedInUserId == this.UserId) {
				int id = ((IDbDataProviderForEnrollmentContract)DbProviderFactory
						.GetDbProvider(this.school_id.Value))
					.ContractSignatureSave(this);
				// Unlike create, the returned id is not stored back on the object.
				return id;
			} else {
				throw new cBLException(
					"Signature does not match the current user",
						ExceptionCode.SecurityException);
			}
		}
		#endregion

	    // Members that only ContractSignature.2.cs had (that copy stays out of the build).
        private int _contractId;
        [DALColumn("contract_id"),
         DataMember]
        public int ContractId {
            get { return _contractId; }
            set { _contractId = value; }
        }
	}
	#endregion
}
