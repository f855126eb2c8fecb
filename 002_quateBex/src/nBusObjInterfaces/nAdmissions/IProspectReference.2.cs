/*
 * Contract for a reference given for a prospect instance: the referee's name, email, phone and
 * postal address, a byte rating, and a ReferenceType object with free-text ReferenceTypeDetail.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectReference : IBaseObj
	{
		int ProspectInstanceId { get; set; }
		int? ReferenceId { get; set; }
		/// <summary>
		/// ReferenceDate is a non-nullable DateTime, so it always holds a value.
		/// </summary>
		DateTime ReferenceDate { get; set; }
		String ReferenceName { get; set; }
		/// <summary>
		/// The relationship length is split into nullable years and months, such as 2 and 6 for two
		/// and a half years.
		/// </summary>
		int? RelationshipYears { get; set; }
		int? RelationshipMonths { get; set; }
		byte? Rating { get; set; }
		
		String EmailAddress { get; set; }
		String PhoneNumber { get; set; }
		String AddressLine1 { get; set; }
		String AddressLine2 { get; set; }
		String City { get; set; }
		String State { get; set; }
		String Zip { get; set; }
		String Country { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
		String Comment { get; set; }
		
		IReferenceType ReferenceType { get; set; }
		String ReferenceTypeDetail { get; set; }
		
		int? ChecklistItemId { get; set; }
		int? ChecklistItemStatus { get; set; }
		
	}
}
