/*
 * Contract for a contact block: email, wireless and home phone, and a postal address of up to
 * three lines with city, state, province, zip, country and region. HPhoneId and AddressId are
 * nullable, so the type allows phone or address text without an id.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions.Process
{
	public interface IContactInfo
	{
		int? UserId { get; set; }
		String EMail { get; set; }
		String WirelessPhone { get; set; }
        int? HPhoneId { get; set; }
        String HomePhone { get; set; }
        int? AddressId { get; set; }
        String AddressLine1 { get; set; }
        String AddressLine2 { get; set; }
        String AddressLine3 { get; set; }
        String City { get; set; }
        String State { get; set; }
        String Province { get; set; }
        String Zip { get; set; }
        String Country { get; set; }
        String Region { get; set; }
	}
}
