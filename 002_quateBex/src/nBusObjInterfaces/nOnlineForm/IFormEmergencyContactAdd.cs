/*
 * Links an emergency contact entry on a form to contact records: form data, section item, ordinal
 * and block ids are required, while the user contact, phone index, relationship user, contact,
 * phone and email ids are nullable.
 */
namespace quateBex.nBusObjInterfaces.nOnlineForm
{
    public interface IFormEmergencyContactAdd : IBaseObj
    {
        int FormDataId { get; set; }
        int SectionItemId { get; set; }
        int Ordinal { get; set; }
        int BlockId { get; set; }
        int? UserContactId { get; set; }
        int? PhoneIndexId { get; set; }
        int? RelationshipUserId { get; set; }
        int? ContactId { get; set; }
        int? ContactPhoneId { get; set; }
        int? ContactEmailId { get; set; }
    }
}
