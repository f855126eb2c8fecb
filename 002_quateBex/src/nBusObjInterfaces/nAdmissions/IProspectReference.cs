/*
 * Describes one reference given for a prospect: who gave it, how long they have known the
 * candidate, how to reach them, a rating, an optional attachment and its checklist linkage.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface IProspectReference : IBaseObj
  {
    
    int ProspectInstanceId { get; set; }
    int? ReferenceId { get; set; }
    /// <summary>
    /// Unlike the other prospect record dates, this one is not nullable, so every reference carries
    /// a date.
    /// </summary>
    DateTime ReferenceDate { get; set; }
    string ReferenceName { get; set; }
    int? RelationshipYears { get; set; }
    int? RelationshipMonths { get; set; }
    byte? Rating { get; set; }
    string EmailAddress { get; set; }
    string PhoneNumber { get; set; }
    string AddressLine1 { get; set; }
    string AddressLine2 { get; set; }
    string City { get; set; }
    string State { get; set; }
    string Zip { get; set; }
    string Country { get; set; }
    IAttachmentFile AttachmentFile { get; set; }
    string Comment { get; set; }
    IReferenceType ReferenceType { get; set; }
		string ReferenceTypeDetail { get; set; }
		int? ChecklistItemId { get; set; }
		int? ChecklistItemStatus { get; set; }
  }
}
