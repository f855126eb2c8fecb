/*
 * Reads import rows and header names from a temp file through CSVFileReader. It sends rows to the
 * database match search for the school given at construction, acting as the logged-in user.
 */
using System.Collections.Generic;
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials.Import;
using quateBex.nDalInterfaces;

namespace sellaRel.nFinancials.Import
{
    public class ChargeImportDataProvider : IChargeImportDataProvider
    {
        public ChargeImportDataProvider(int schoolId, int loggedInUserId)
        {
            SchoolId = schoolId;
            LoggedInUserId = loggedInUserId;

        }

        public int SchoolId { get; set; }
        public int LoggedInUserId { get; set; }

        public IEnumerable<IChargeImportItem> GetRecordsToImport<T>(string fileName) where T : IChargeImportItem
        {
            // Blank rows are skipped while reading. The reader's list of T is then cast to the
            // interface sequence the matcher consumes.
            var fileReader = new nTools.CSVFileReader { IgnoreBlankRows = true };
            return (IEnumerable<IChargeImportItem>)fileReader.FillListFromTempFile<T>(fileName);
        }

        public List<string> GetColumnNames(string fileName)
        {
            // A fresh reader with default settings is enough here, because only the header names
            // are returned.
            var fileReader = new nTools.CSVFileReader();
            return fileReader.GetColumnNamesFromTempFile(fileName);
        }

        public List<T> MatchRecords<T>(List<IChargeImportItem> list, clEnum.cEnum.ChargeImportType type) where T : IChargeImportResult
        {
            var importResults = new List<T>();
            // A null or empty list returns an empty result without opening a provider.
            if (list != null && list.Count > 0)
            {
                // All rows go into one XML document with root "students", and each item writes its
                // own attributes, so one search call covers the whole batch.
                var xml = list.ToXml("students", (writer, item) => item.AddXmlAttributes(writer));
                var provider = (IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(SchoolId);
                importResults = cCBO.FillList<T>(provider.GroupChargeImportSearch(LoggedInUserId, (int)type, xml));
            }
            return importResults;
        }
    }
}
