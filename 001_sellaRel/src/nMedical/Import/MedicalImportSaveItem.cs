/*
 * Stores one staged import item as encrypted JSON and rebuilds the typed item from it. Encryption
 * uses KEY with a salt derived from the school id, the student id and a fixed label. Both
 * directions must see the same SchoolId and StudentId, so the school id has to be set before the
 * item is assigned or read.
 */
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nMedical.Import;
using clEnum;
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace sellaRel.nMedical.Import
{
    public class MedicalImportSaveItem : IMedicalImportSaveItem
    {
        [DALColumn("id")]
        public int Id { get; set; }

        public int SchoolId { get; set; }

        [DALColumn("student_id")]
        public int? StudentId { get; set; }

        [DALColumn("import_type_code")]
        public cEnum.MedicalImportType ImportTypeCode { get; set; }

        [DALColumn("data")]
        public string EncryptedData { get; set; }

        public IMedicalImportItem ImportItem
        {
            get
            {
                // An unmatched item has no student id, so int.MaxValue stands in for the salt; the
                // setter makes the same substitution so that the two directions agree.
                var studentId = StudentId ?? int.MaxValue;
                var importJson = cEncryption.DecryptRJ256(EncryptedData, KEY, MedicalCommon.GenerateEncryptionSalt(SchoolId, studentId, "MedicalImportItem.Data"));
                // ImportTypeCode chooses the concrete class to deserialize into, so it must match
                // the type that was stored.
                var retVal = (IMedicalImportItem)JsonConvert.DeserializeObject(importJson, MedicalImportCommon.GetImportItemType(ImportTypeCode));
                // The column values overwrite whatever the JSON held, which makes the stored row
                // the source of the item's id, student and school.
                retVal.Id = Id;
                retVal.StudentId = StudentId;
                retVal.SchoolId = SchoolId;
                return retVal;
            }
            set
            {
                // Null properties are left out of the JSON, so they come back as their defaults.
                var importJson = JsonConvert.SerializeObject(value, Formatting.None,
                    new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                // Uses the item's student id, so the row's StudentId must equal it when read back,
                // or the salt will differ.
                var studentId = value.StudentId ?? int.MaxValue;
                EncryptedData = cEncryption.EncryptRJ256(importJson, KEY, MedicalCommon.GenerateEncryptionSalt(SchoolId, studentId, "MedicalImportItem.Data"));
            }
        }

        internal static readonly byte[] KEY = new byte[]
        {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };
    }
}
