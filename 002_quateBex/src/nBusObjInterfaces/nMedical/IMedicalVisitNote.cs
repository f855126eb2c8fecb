/*
 * Contract for a note added to an existing visit, with encrypted text, an optional time out and
 * outcome, and an invalid flag.
 */
using System;
using clEnum;

namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalVisitNote : quateBex.nBusObjInterfaces.IBaseObj
    {
        Nullable<int> Id { get; set; }
        int MedicalVisitId { get; set; }
        string NotesEncrypted { get; set; }  
        Nullable<TimeSpan> TimeOut { get; set; }
        Nullable<int>MedicalVisitOutcomeId { get; set; }
        bool Invalid { get; set; }
    }


}
