/*
 * Contract for the data side of a medical record import, scoped by SchoolId and LoggedInUserId. It
 * reads rows and column names from a named file, stages items, serves countries, states, code
 * tables and medical security roles, and records exception rows. GetImportData, SaveExceptionItems
 * and GetExceptionItems are all keyed by an import id.
 */
namespace quateBex.nBusObjInterfaces.nMedical.Import
{
    using System.Collections.Generic;
    using nUserManagement;
    using clEnum;

    public interface IMedicalImportDataProvider
    {
        int SchoolId { get; set; }
        int LoggedInUserId { get; set; }

        /// <summary>
        /// T picks the concrete item type to read, but results come back typed as
        /// IMedicalImportItem, so callers who need T must cast.
        /// </summary>
        IEnumerable<IMedicalImportItem> GetRecordsToImport<T>(string fileName) where T : IMedicalImportItem;

        List<string> GetColumnNames(string fileName);

        /// <summary>
        /// The createTableEntries flag has the same name and type as the one
        /// IMedicalImportItem.Save takes.
        /// </summary>
        int StageData(List<IMedicalImportItem> list, bool createTableEntries);

        IMedicalImport GetImportData(int importId);

        List<ICountry> GetCountries();

        List<IStateProvince> GetStates();

        List<IMedicalTableEntry> GetCodeTable(cEnum.MedicalCodeTable codeTableId);

        int CreateTableEntry(cEnum.MedicalCodeTable codeTableId, string value);

        List<IMedicalSecurityRole> GetMedicalSecurityRoleList();

        // exception helpers
        void SaveExceptionItems(int importId, List<int> exceptionIds);

        List<IMedicalImportItem> GetExceptionItems(int importId, cEnum.MedicalImportType importTypeCode);

        IStudentMedication GetCurrentMedication(int studentId, int medicationId);
    }
}
