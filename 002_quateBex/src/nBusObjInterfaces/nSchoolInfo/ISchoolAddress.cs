/*
 * Postal and contact details for one school level, keyed by SchoolLevelId, with separate State and
 * Province fields and a school code.
 */
namespace quateBex.nBusObjInterfaces.nSchoolInfo
{
    public interface ISchoolAddress : IBaseObj
    {
        int SchoolLevelId { get; set; }
        string AddressLine1 { get; set; }
        string AddressLine2 { get; set; }
        string AddressLine3 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string Zip { get; set; }
        string Country { get; set; }
        string Province { get; set; }
        string Phone { get; set; }
        string Website { get; set; }
        string Fax { get; set; }
        string SchoolCode { get; set; }
    }
}
