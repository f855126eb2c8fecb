/*
 * Declares a transfer school on IBaseObj with a name, primary and secondary contact details, and a
 * three-line address with city, state, province, zip and country. It also has an optional type id
 * and flags for inactive, chosen-school use, inquiry-form use and whether it can be deleted.
 */
namespace quateBex.nBusObjInterfaces.nSchoolInfo {
    public interface ITransferSchool : IBaseObj {
        /// <summary>
        /// The id is nullable, so a school object can exist before it has an id value.
        /// </summary>
        int? TransferSchoolId { get; set; }
        string Name { get; set; }
        string PrimaryContact { get; set; }
        string PrimaryContactTitle { get; set; }
        string PrimaryContactPhoneNumber { get; set; }
        string PrimaryContactEmailAddress { get; set; }
        string PrimaryContactFaxNumber { get; set; }
        string SecondaryContact { get; set; }
        string SecondaryContactTitle { get; set; }
        string SecondaryContactPhoneNumber { get; set; }
        string SecondaryContactEmailAddress { get; set; }
        string SecondaryContactFaxNumber { get; set; }
        string AddressLine1 { get; set; }
        string AddressLine2 { get; set; }
        string AddressLine3 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string Zip { get; set; }
        string Country { get; set; }
        int? TransferSchoolTypeId { get; set; }
        string Province { get; set; }
        bool Inactive { get; set; }
        bool UseAsChosenSchool { get; set; }
        bool UseOnInquiryForm { get; set; }
        bool CanDelete { get; set; }
    }
}
