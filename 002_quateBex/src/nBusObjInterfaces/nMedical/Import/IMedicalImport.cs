/*
 * Contract for one import run: whether to create table entries, the matched records and the types
 * left unmatched.
 */
using quateBex.nBusObjInterfaces.nCommon;
using System.Collections.Generic;

namespace quateBex.nBusObjInterfaces.nMedical.Import
{
    public interface IMedicalImport 
    {
        int Id { get; set; }
        bool CreateTableEntries { get; set; }
        List<IMedicalImportRecordMatch> RecordList { get; set; }
        List<IMedicalImportUnmatchedType> UnmatchedTypes { get; set; }
    }
}
