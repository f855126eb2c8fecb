/*
 * Holds one person's contact details for candidate form processing: email, wireless and home
 * phones, and a postal address with region. Nullable ids for the home phone and the address sit
 * alongside their text.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions.Process
{
  public interface IContactInfo
  {
    int? UserId { get; set; }
    string EMail { get; set; }
    string WirelessPhone { get; set; }
    int? HPhoneId { get; set; }
    string HomePhone { get; set; }
    int? AddressId { get; set; }
    string AddressLine1 { get; set; }
    string AddressLine2 { get; set; }
    string AddressLine3 { get; set; }
    string City { get; set; }
    string State { get; set; }
    string Province { get; set; }
    string Zip { get; set; }
    string Country { get; set; }
    string Region { get; set; }
   
  }
}
