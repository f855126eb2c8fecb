/*
 * Saves every staged item of an import and marks the ones that fail. The processor walks each
 * record match and saves its summary first, then its medications, allergies and conditions. Each
 * save is isolated so that one failure does not stop the others. After all records, the ids of the
 * failed items are written back in one call, and the count of records with at least one saved item
 * is returned.
 */
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nMedical.Import;
using clEnum;
using System;
using System.Collections.Generic;
using System.Linq;

namespace sellaRel.nMedical.Import
{
    public class MedicalImportProcessor
    {
        public MedicalImportProcessor(IMedicalImportDataProvider dataProvider, IMedicalImport import, int loggedInUserId)
        {
            DataProvider = dataProvider;
            Import = import;
            LoggedInUserId = loggedInUserId;
        }

        private IMedicalImportDataProvider DataProvider { get; set; }
        private IMedicalImport Import { get; set; }
        private int LoggedInUserId { get; set; }

        /// <summary>
        /// A record counts once no matter how many of its items saved; records whose items all
        /// failed are not counted.
        /// </summary>
        public int ProcessRecords()
        {
            var counter = 0;
            foreach (var record in Import.RecordList)
            {
                if (ProcessRecord(record))
                {
                    counter++;
                }
            }
            SaveExceptionItems();
            return counter;
        }

        private bool ProcessRecord(IMedicalImportRecordMatch record)
        {
            // Only the last summary in a record is saved, so any earlier summaries are neither
            // saved nor marked as exceptions.
            var itemSaved = ProcessImportItem(record.ImportItems.LastOrDefault(i => i.ImportTypeCode == cEnum.MedicalImportType.StudentSummary));
            // The call comes before "|| itemSaved" so that it always runs; reversing the operands
            // would skip the later lists once anything had saved.
            itemSaved = ProcessImportItemList(record.ImportItems.Where(i => i.ImportTypeCode == cEnum.MedicalImportType.StudentMedication)) || itemSaved;
            itemSaved = ProcessImportItemList(record.ImportItems.Where(i => i.ImportTypeCode == cEnum.MedicalImportType.StudentAllergy)) || itemSaved;
            itemSaved = ProcessImportItemList(record.ImportItems.Where(i => i.ImportTypeCode == cEnum.MedicalImportType.StudentCondition)) || itemSaved;
            return itemSaved;
        }

        private bool ProcessImportItemList(IEnumerable<IMedicalImportItem> list)
        {
            var retVal = false;
            if (list != null)
            {
                foreach (var item in list)
                {
                    retVal = ProcessImportItem(item) || retVal;
                }
            }
            return retVal;
        }

        private bool ProcessImportItem(IMedicalImportItem item)
        {
            if (item != null)
            {
                // Any exception from Save is caught and stored on the item, so the loop continues
                // with the next item and record.
                try
                {
                    item.DataProvider = DataProvider;
                    item.Save(LoggedInUserId, Import.CreateTableEntries);
                    return true;
                }
                catch (Exception e)
                {
                    item.ExceptionMessage = e.Message;
                    item.IsException = true;
                }
            }
            return false;
        }

        private void SaveExceptionItems()
        {
            // Failed items are collected from the in-memory records, so this must run after every
            // record is processed. Id.Value requires each failed item to carry its staged id.
            var exceptionItems = Import.RecordList.SelectMany(r => r.ImportItems).Where(i => i.IsException).ToList();
            if (exceptionItems.Count > 0)
            {
                DataProvider.SaveExceptionItems(Import.Id, exceptionItems.Select(i => i.Id.Value).ToList());
            }
        }
    }
}
