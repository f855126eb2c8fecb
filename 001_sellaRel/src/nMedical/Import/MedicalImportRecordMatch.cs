/*
 * Holds a staged student match with its display name and photo URL scrubbed on assignment, plus
 * the decrypted items to be imported for that student. LoadSaveItems must run before the processor
 * reads ImportItems, since it builds the list from the stored save items.
 */
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nMedical.Import;
using clEnum;
using System.Collections.Generic;
using sellaRel.nTools;

namespace sellaRel.nMedical.Import
{
    public class MedicalImportRecordMatch : IMedicalImportRecordMatch
    {
        private string _studentName;
        private string _photoUrl;

        [DALColumn("student_id")]
        public int StudentId { get; set; }

        [DALColumn("student_name")]
        public string StudentName
        {
            get { return _studentName; }
            set { _studentName = StringUtility.ScrubText(value); }
        }

        [DALColumn("photo_url")]
        public string PhotoUrl
        {
            get { return _photoUrl; }
            set { _photoUrl = StringUtility.ScrubText(value); }
        }

        public List<IMedicalImportItem> ImportItems { get; set; }

        /// <summary>
        /// Replaces any existing items. SchoolId is set on each save item before ImportItem is
        /// read, because the getter uses it to derive the decryption salt and copies it onto the
        /// returned item.
        /// </summary>
        public void LoadSaveItems(IEnumerable<IMedicalImportSaveItem> saveItems, int schoolId)
        {
            ImportItems = new List<IMedicalImportItem>();
            foreach (var saveItem in saveItems)
            {
                saveItem.SchoolId = schoolId;
                ImportItems.Add(saveItem.ImportItem);
            }
        }
    }
}
