/*
 * Describes a transfer school record: primary and secondary contacts, a postal address, a type id
 * and usage flags.
 */
namespace quateBex.nBusObjInterfaces.nSchoolInfo
{
    public interface ITransferSchool : IBaseObj
    {
        /// <summary>
        /// Id is nullable, so a record can exist without one.
        /// </summary>
        int? TransferSchoolId { get; set; }
        string Name { get; set; }
        /// <summary>
        /// Primary and secondary contacts each have the same five fields: name, title, phone, email
        /// and fax.
        /// </summary>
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
        /// <summary>
        /// The type id is nullable, and Province is kept apart from State.
        /// </summary>
        int? TransferSchoolTypeId { get; set; }
        string Province { get; set; }
        bool Inactive { get; set; }
        /// <summary>
        /// Flags for whether the school may be picked as chosen school or shown on the inquiry
        /// form.
        /// </summary>
        bool UseAsChosenSchool { get; set; }
        bool UseOnInquiryForm { get; set; }
        bool CanDelete { get; set; }
    }
}
