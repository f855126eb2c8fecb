/*
 * Checks uploaded files and stages their rows for import. ValidateFiles runs a column check on
 * each of the four files and returns all problems together in one list. StageRecords reads every
 * named file into typed items in a fixed order (summary, medication, allergy, condition) and
 * deletes the temporary files. It then passes the combined list and the CreateTableEntries flag to
 * the provider, and returns what the provider's StageData returns.
 */
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nMedical.Import;
using clEnum;
using System.Collections.Generic;
using System.Linq;
using sellaRel.nTools;

namespace sellaRel.nMedical.Import
{
    public partial class MedicalImportStager
    {
        public MedicalImportStager(IMedicalImportDataProvider dataProvider)
        {
            DataProvider = dataProvider;
        }

        private IMedicalImportDataProvider DataProvider { get; set; }

        public List<string> ValidateFiles(MedicalImportStageParameters parameters)
        {
            // The same list is passed to each check, so errors from all files are returned in a
            // single call.
            var errors = new List<string>();

            ValidateColumns<StudentMedicalSummaryImportItem>(parameters.SummaryFile, errors);
            ValidateColumns<StudentMedicationImportItem>(parameters.MedicationFile, errors);
            ValidateColumns<StudentMedicalAllergyImportItem>(parameters.AllergyFile, errors);
            ValidateColumns<StudentMedicalConditionImportItem>(parameters.ConditionFile, errors);

            return errors;
        }

        public int StageRecords(MedicalImportStageParameters parameters)
        {
            var importRecords = new List<IMedicalImportItem>();
            AddRecordsToList(importRecords, GetRecordsToImport<StudentMedicalSummaryImportItem>(parameters.SummaryFile));
            AddRecordsToList(importRecords, GetRecordsToImport<StudentMedicationImportItem>(parameters.MedicationFile));
            AddRecordsToList(importRecords, GetRecordsToImport<StudentMedicalAllergyImportItem>(parameters.AllergyFile));
            AddRecordsToList(importRecords, GetRecordsToImport<StudentMedicalConditionImportItem>(parameters.ConditionFile));

            // The files are read fully before they are deleted, because GetRecordsToImport calls
            // ToList and the rows are already in memory.
            DeleteTempFiles(parameters);
            return DataProvider.StageData(importRecords, parameters.CreateTableEntries);
        }

        private List<IMedicalImportItem> GetRecordsToImport<T>(string fileName) where T : IMedicalImportItem
        {
            // Returns null rather than an empty list for a missing file name; AddRecordsToList
            // ignores null.
            return !string.IsNullOrEmpty(fileName)
                ? DataProvider.GetRecordsToImport<T>(fileName).ToList()
                : null;
        }

        private void AddRecordsToList(List<IMedicalImportItem> list, List<IMedicalImportItem> subList)
        {
            if (subList != null)
            {
                list.AddRange(subList);
            }
        }

        private void DeleteTempFiles(MedicalImportStageParameters parameters)
        {
            // One FileUtility, scoped to the provider's school and user, deletes all four files;
            // names that are empty are skipped in DeleteTempFile.
            var fileWorker = new sellaRel.nTools.FileUtility(DataProvider.SchoolId, DataProvider.LoggedInUserId, null);
            DeleteTempFile(fileWorker, parameters.SummaryFile);
            DeleteTempFile(fileWorker, parameters.MedicationFile);
            DeleteTempFile(fileWorker, parameters.AllergyFile);
            DeleteTempFile(fileWorker, parameters.ConditionFile);
        }

        private void DeleteTempFile(sellaRel.nTools.FileUtility fileWorker, string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                fileWorker.fileFuncs.DeleteFromTemp(fileName);
            }
        }
    }
}
