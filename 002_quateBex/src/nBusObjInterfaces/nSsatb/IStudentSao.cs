/*
 * One student's application data for a folio and registration, with optional ids and its
 * ISchoolStudent.
 */
namespace quateBex.nBusObjInterfaces.nSsatb
{
    public interface IStudentSao : IBaseObj
    {
        int? SaoId { get; set; }
        int LogId { get; set; }
        string FolioId { get; set; }
        string RegistrationId { get; set; }
        string ApplicationData { get; set; }
        int? ApplicationDataId { get; set; }
        ISchoolStudent SchoolStudent { get; set; }
    }
}
