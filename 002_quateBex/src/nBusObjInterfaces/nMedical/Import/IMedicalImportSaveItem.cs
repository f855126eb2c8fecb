/*
 * Stored form of an import item: a string payload in EncryptedData, plus school, optional student
 * and a read-only type code, with a reference to its IMedicalImportItem.
 */
namespace quateBex.nBusObjInterfaces.nMedical.Import
{
    using clEnum;

    public interface IMedicalImportSaveItem
    {
        /// <summary>
        /// Non-nullable, unlike IMedicalImportItem.Id.
        /// </summary>
        int Id { get; set; }
        int SchoolId { get; set; }
        int? StudentId { get; set; }
        cEnum.MedicalImportType ImportTypeCode { get; }
        string EncryptedData { get; set; }
        IMedicalImportItem ImportItem { get; set; }
    }
}
