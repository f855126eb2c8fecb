/*
 * One row of a medical import, with nullable Id and StudentId, a read-only type code and data
 * object, an exception flag with its message, and a Save method.
 */
namespace quateBex.nBusObjInterfaces.nMedical.Import
{
    using System.Collections.Generic;
    using clEnum;

    public interface IMedicalImportItem
    {
        int? Id { get; set; }
        int SchoolId { get; set; }
        int? StudentId { get; set; }
        IBaseObj DataObject { get; }
        IMedicalImportDataProvider DataProvider { get; set; }
        cEnum.MedicalImportType ImportTypeCode { get; }
        List<IMedicalImportItem> SampleRecords { get; }
        bool IsException { get; set; }
        string ExceptionMessage { get; set; }

        /// <summary>
        /// Takes the same user id and createTableEntries flag that IMedicalImportDataProvider
        /// exposes as LoggedInUserId and on StageData.
        /// </summary>
        void Save(int loggedInUserId, bool createTableEntries);
    }
}
