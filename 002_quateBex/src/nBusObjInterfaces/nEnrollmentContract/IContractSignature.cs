/*
 * Records one contract signature: an optional id, a key, the user and application form, the signed
 * text and date, the signer's name parts, and whether it was accepted.
 */
using System;

namespace quateBex.nBusObjInterfaces.nEnrollmentContract
{
	public interface IContractSignature : IBaseObj
	{
		int? ContractSignatureId { get; set; }

		int KeyId { get; set; }

		int UserId { get; set; }

		int ApplicationFormId { get; set; }

		string SignedText { get; set; }
		
		/// <summary>
		/// SignedDate is not nullable, so every signature object carries a date.
		/// </summary>
		DateTime SignedDate { get; set; }

		string FirstName { get; set; }

		string LastName { get; set; }

		string MiddleName { get; set; }

		string Prefix { get; set; }

		string Suffix { get; set; }

		bool IsAccepted { get; set; }

		int ContractId { get; set; }
	}
}
