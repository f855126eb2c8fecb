/*
 * Groups import items under one student, with a display name and photo URL; LoadSaveItems takes
 * save items together with a school id.
 */
namespace quateBex.nBusObjInterfaces.nMedical.Import
{
    using System.Collections.Generic;

    public interface IMedicalImportRecordMatch
    {
        /// <summary>
        /// Not nullable here, unlike IMedicalImportItem.StudentId.
        /// </summary>
        int StudentId { get; set; }
        string StudentName { get; set; }
        string PhotoUrl { get; set; }
        List<IMedicalImportItem> ImportItems { get; set; }

        void LoadSaveItems(IEnumerable<IMedicalImportSaveItem> items, int schoolId);
    }
}
